// Stand-in for Unity's rendering types (Unity's engine is not here): renderers, materials and textures keep
// their state; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31 }

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new Shader with that name here. Unity's Shader.Find returns null when
		/// no shader of that name exists.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	/// <summary>Named colours, textures, floats and texture offsets and scales, as a shader's properties.</summary>
	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source) : this(source.shader) { name = source.name; CopyFrom(source); }

		void CopyFrom(Material source)
		{
			colors = new Dictionary<string, Color>(source.colors);
			textures = new Dictionary<string, Texture>(source.textures);
			floats = new Dictionary<string, float>(source.floats);
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
		}
		internal override void AfterClone() { CopyFrom(this); }

		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		public Color GetColor(string propertyName) { return colors.TryGetValue(propertyName, out Color c) ? c : Color.white; }
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public Texture GetTexture(string propertyName) { return textures.TryGetValue(propertyName, out Texture t) ? t : null; }
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
		public float GetFloat(string propertyName) { return floats.TryGetValue(propertyName, out float f) ? f : 0; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public Vector2 GetTextureOffset(string propertyName) { return offsets.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.zero; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureScale(string propertyName) { return scales.TryGetValue(propertyName, out Vector2 v) ? v : new Vector2(1, 1); }
		public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
	}

	public class Renderer : Component
	{
		Material[] mats = new Material[0];

		public bool enabled { get { return enabledSelf; } set { enabledSelf = value; } }
		/// <summary>Seen when enabled on an active object; the stand-in has no view frustum.</summary>
		public bool isVisible { get { return enabledSelf && gameObject.active; } }

		/// <summary>
		/// Both materials and sharedMaterials return this same array and its Material objects. In
		/// Unity, the materials getter gives this renderer its own copies of the shared materials,
		/// so edits made through it never reach other renderers.
		/// </summary>
		public Material[] materials { get { return mats; } set { mats = value ?? new Material[0]; } }
		public Material[] sharedMaterials { get { return mats; } set { materials = value; } }
		public Material material
		{
			// Returns the first material itself, and creates a new Diffuse material when the array
			// is empty. Unity's material getter instead returns a copy made for this renderer,
			// while sharedMaterial returns the shared one.
			get
			{
				if (mats.Length == 0) mats = new[] { new Material(Shader.Find("Diffuse")) };
				return mats[0];
			}
			set
			{
				if (mats.Length == 0) mats = new Material[1];
				mats[0] = value;
			}
		}
		public Material sharedMaterial { get { return material; } set { material = value; } }

		/// <summary>A copy gets its own materials, so changing one leaves the original as it was.</summary>
		internal override void AfterClone()
		{
			for (int i = 0; i < mats.Length; i++) if (mats[i] != null) mats[i] = new Material(mats[i]);
		}
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer
	{
		public float time { get; set; }
		public float startWidth { get; set; }
		public float endWidth { get; set; }
	}

	public class Mesh : Object { }

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; } = new Mesh();
	}

	public class Light : Behaviour { }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public int anisoLevel { get; set; } = 1;
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Cubemap : Texture { }

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
	}

	/// <summary>Pixels in memory: LoadImage takes a PNG's size, EncodeToPNG writes a real PNG of the pixels.</summary>
	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.format = format;
			Resize(width, height);
		}

		void Resize(int w, int h)
		{
			base.width = w;
			base.height = h;
			pixels = new Color[Math.Max(0, w * h)];
		}

		public TextureFormat format { get; private set; }

		/// <summary>Takes the image's size from a PNG's header (the pixels stay blank); false for data that is no PNG.</summary>
		public bool LoadImage(byte[] data)
		{
			// Only PNG data is accepted here. Unity's LoadImage also reads JPG data, but this
			// returns false for it.
			byte[] sig = { 137, 80, 78, 71, 13, 10, 26, 10 };
			if (data == null || data.Length < 24) return false;
			for (int i = 0; i < 8; i++) if (data[i] != sig[i]) return false;
			Resize(BigEndian(data, 16), BigEndian(data, 20));
			return true;
		}
		static int BigEndian(byte[] d, int at) { return d[at] << 24 | d[at + 1] << 16 | d[at + 2] << 8 | d[at + 3]; }

		public Color GetPixel(int x, int y)
		{
			if (pixels.Length == 0) return Color.clear;
			// Out-of-range coordinates are always clamped here, whatever wrapMode is set. Unity
			// repeats them when the wrap mode is Repeat.
			x = Mathf.Clamp(x, 0, width - 1);
			y = Mathf.Clamp(y, 0, height - 1);
			return pixels[y * width + x];
		}
		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color;
		}

		public Color GetPixelBilinear(float u, float v)
		{
			if (pixels.Length == 0) return Color.clear;
			float x = u * width - 0.5f, y = v * height - 0.5f;
			int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
			float fx = x - x0, fy = y - y0;
			Color bottom = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx);
			Color top = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx);
			return Color.Lerp(bottom, top, fy);
		}

		/// <summary>Copies from the screen, which the stand-in never draws on: the area becomes blank.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.black);
		}

		/// <summary>
		/// Both do nothing here. Unity's Apply uploads the pixels to the GPU and Compress switches
		/// the texture to a compressed format, but in this stub format keeps the value set in the
		/// constructor.
		/// </summary>
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		public void Compress(bool highQuality) { }

		/// <summary>An 8-bit RGBA PNG of the pixels, top row first.</summary>
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[y * width + x];
					raw.WriteByte(ToByte(c.r)); raw.WriteByte(ToByte(c.g)); raw.WriteByte(ToByte(c.b)); raw.WriteByte(ToByte(c.a));
				}
			}
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var ihdr = new byte[13];
			PutBigEndian(ihdr, 0, width); PutBigEndian(ihdr, 4, height);
			ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static byte ToByte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255); }
		static void PutBigEndian(byte[] d, int at, int v) { d[at] = (byte)(v >> 24); d[at + 1] = (byte)(v >> 16); d[at + 2] = (byte)(v >> 8); d[at + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			var head = new byte[8];
			PutBigEndian(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head);
			s.Write(data);
			var crc = new byte[4];
			PutBigEndian(crc, 0, (int)Crc(head, 4, data));
			s.Write(crc);
		}
		static uint Crc(byte[] head, int from, byte[] data)
		{
			uint c = 0xFFFFFFFF;
			void Add(byte b) { c ^= b; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1; }
			for (int i = from; i < head.Length; i++) Add(head[i]);
			foreach (byte b in data) Add(b);
			return c ^ 0xFFFFFFFF;
		}
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; }
		public static Material skybox { get; set; }
	}

	public static class QualitySettings
	{
		public static string[] names { get; } = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		/// <summary>
		/// Always level 3 in this stub; Unity returns the quality level currently in use.
		/// </summary>
		public static int GetQualityLevel() { return 3; }
	}
}
