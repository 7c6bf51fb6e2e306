// Stand-in for UnityEngine.Application and AsyncOperation (Unity's engine is not here): folders the host sets,
// URLs kept instead of opened, and level loads that run the scene builders the host registered.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public static class Application
	{
		static AsyncOperation loading;

		/// <summary>The game's data folder; branding/ and the downloadable data file sit next to it.</summary>
		public static string dataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Data");
		public static string temporaryCachePath { get; set; } = Path.GetTempPath();
		public static string persistentDataPath { get; set; } = Path.GetTempPath();
		/// <summary>The phone plug-ins here are the Android ones.</summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static int targetFrameRate { get; set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>The last URL the game asked to open.</summary>
		public static string LastOpenedURL { get; private set; }

		public static void OpenURL(string url)
		{
			LastOpenedURL = url;
			Debug.Log("OpenURL: " + url);
		}

		/// <summary>Writes the screen as a PNG; the stand-in draws nothing, so the picture is blank.</summary>
		public static void CaptureScreenshot(string filename)
		{
			string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
			File.WriteAllBytes(path, new Texture2D(Screen.width, Screen.height).EncodeToPNG());
		}

		/// <summary>Loads over a few frames, so progress climbs before isDone.</summary>
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			loading = new AsyncOperation(levelName);
			if (!Engine.HasScene(levelName)) Debug.LogError("Level '" + levelName + "' couldn't be loaded because it has not been added to the build settings.");
			return loading;
		}

		internal static void Tick()
		{
			if (loading == null || !Engine.HasScene(loading.level)) return;
			loading.progress = Math.Min(1f, loading.progress + 0.25f);
			if (loading.progress >= 1f)
			{
				loading.isDone = true;
				Engine.RequestLevel(loading.level);
				loading = null;
			}
		}

		internal static void ResetState() { loading = null; loadedLevelName = ""; LastOpenedURL = null; Time.timeScale = 1; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal readonly string level;
		internal AsyncOperation(string level) { this.level = level; }
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}
}
