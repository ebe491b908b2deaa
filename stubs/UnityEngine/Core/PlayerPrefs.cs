// Stand-in for Unity's PlayerPrefs: keys kept in one JSON file so progress outlives a restart.
// The file is the setting GAME_PLAYERPREFS, or PlayerPrefs.json in Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;

		static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_PLAYERPREFS");
				return string.IsNullOrEmpty(path) ? Path.Combine(Application.persistentDataPath, "PlayerPrefs.json") : path;
			}
		}

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (!File.Exists(FilePath)) return prefs;
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
					foreach (JsonProperty p in doc.RootElement.EnumerateObject())
					{
						// Each value is stored as [kind, value]: "i" int, "f" float, "s" string.
						string kind = p.Value[0].GetString();
						JsonElement v = p.Value[1];
						prefs[p.Name] = kind == "i" ? v.GetInt32() : kind == "f" ? (float)v.GetDouble() : (object)v.GetString();
					}
				return prefs;
			}
		}

		/// Forgets what is in memory, so the next read comes from the file.
		public static void Reload() { prefs = null; }

		public static void Save()
		{
			// With nothing read or set since start or the last Reload, nothing is held in memory
			// and the file is left as it is.
			if (prefs == null) return;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			var typed = new Dictionary<string, object[]>();
			// Each value goes out as the [kind, value] pair that the reader in Prefs expects, so
			// an int comes back as an int and a float as a float after a restart.
			foreach (var p in prefs) typed[p.Key] = new object[] { p.Value is int ? "i" : p.Value is float ? "f" : "s", p.Value };
			File.WriteAllText(FilePath, JsonSerializer.Serialize(typed));
		}

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { Prefs.Remove(key); }
		public static void SetInt(string key, int value) { Prefs[key] = value; }
		public static void SetFloat(string key, float value) { Prefs[key] = value; }
		public static void SetString(string key, string value) { Prefs[key] = value ?? ""; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			if (!Prefs.TryGetValue(key, out object v)) return defaultValue;
			return v is float f ? f : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
	}
}
