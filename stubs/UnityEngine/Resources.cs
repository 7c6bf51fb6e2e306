// Stand-in for UnityEngine.Resources, TextAsset, WWW, AssetBundle and Caching (Unity's engine is not here):
// assets are files under the Resources folder of the build output; WWW reads file:// and has no network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public byte[] bytes { get { return Encoding.UTF8.GetBytes(text); } }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		// The Resources folder of the build output.
		static readonly string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>A text asset from &lt;path&gt;.txt, a prefab from &lt;path&gt;.prefab, a texture from &lt;path&gt;.png;
		/// missing art is a blank texture named after the path.</summary>
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = Path.Combine(Root, path);
			string key = systemTypeInstance.Name + ":" + path;
			if (loaded.TryGetValue(key, out Object cached) && cached) return cached;
			Object asset = null;
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file + ".txt"))
				asset = new TextAsset { text = File.ReadAllText(file + ".txt"), name = Path.GetFileName(path) };
			else if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab"))
				asset = Prefab.Load(file + ".prefab");
			else if (systemTypeInstance.IsAssignableFrom(typeof(Texture2D)) || systemTypeInstance == typeof(Texture))
			{
				var tex = new Texture2D(2, 2) { name = Path.GetFileName(path) };
				if (File.Exists(file + ".png")) tex.LoadImage(File.ReadAllBytes(file + ".png"));
				asset = tex;
			}
			if (asset != null) loaded[key] = asset;
			return asset;
		}

		internal static void ClearCache() { loaded.Clear(); }

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation(null) { isDone = true, progress = 1 };
		}
	}

	public class AssetBundle : Object { }

	public static class Caching
	{
		public static bool CleanCache() { return true; }
	}

	/// <summary>A request for a URL: file:// is read at once; any other scheme ends with an error, as this
	/// machine has no network.</summary>
	public class WWW
	{
		byte[] data;

		public WWW(string url)
		{
			this.url = url;
			if (url != null && url.StartsWith("file://"))
			{
				string path = Uri.UnescapeDataString(url.Substring("file://".Length));
				if (File.Exists(path)) data = File.ReadAllBytes(path);
				else error = "Couldn't open file " + path;
			}
			else error = "Could not resolve host: no network here (" + url + ")";
			isDone = true;
		}

		public string url { get; private set; }
		public bool isDone { get; private set; }
		public float progress { get { return isDone ? 1 : 0; } }
		public string error { get; private set; }
		public byte[] bytes { get { return data ?? new byte[0]; } }
		public string text { get { return data == null ? "" : Encoding.UTF8.GetString(data); } }
		public Texture2D texture
		{
			get
			{
				var tex = new Texture2D(2, 2);
				if (data != null) tex.LoadImage(data);
				return tex;
			}
		}
		public AssetBundle assetBundle { get { return null; } }
		public void LoadImageIntoTexture(Texture2D tex) { if (data != null) tex.LoadImage(data); }
		public void Dispose() { data = null; }
	}
}
