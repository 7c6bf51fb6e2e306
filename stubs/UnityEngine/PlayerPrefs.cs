// Stand-in for UnityEngine.PlayerPrefs (Unity's engine is not here): typed values kept in a file in the folder
// the host chooses, so they last between runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;
		static bool dirty;

		/// <summary>Keeps the values in &lt;folder&gt;/PlayerPrefs.json from now on, reading what is there.</summary>
		public static void UseFolder(string folder)
		{
			Directory.CreateDirectory(folder);
			file = Path.Combine(folder, "PlayerPrefs.json");
			values = new Dictionary<string, object>();
			if (!File.Exists(file)) return;
			foreach (var pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)))
			{
				string kind = pair.Value.GetProperty("t").GetString();
				JsonElement v = pair.Value.GetProperty("v");
				values[pair.Key] = kind == "i" ? v.GetInt32() : kind == "f" ? v.GetSingle() : (object)v.GetString();
			}
		}

		/// <summary>Writes the file if anything changed; the engine calls it after every frame.</summary>
		public static void Flush()
		{
			if (!dirty || file == null) return;
			dirty = false;
			var doc = new Dictionary<string, object>();
			foreach (var pair in values)
				doc[pair.Key] = new Dictionary<string, object> { { "t", pair.Value is int ? "i" : pair.Value is float ? "f" : "s" }, { "v", pair.Value } };
			File.WriteAllText(file, JsonSerializer.Serialize(doc));
		}

		static void Set(string key, object value) { values[key] = value; dirty = true; }
		static T Get<T>(string key, T defaultValue) { return values.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { dirty |= values.Remove(key); }
		public static void DeleteAll() { values.Clear(); dirty = true; }
	}
}
