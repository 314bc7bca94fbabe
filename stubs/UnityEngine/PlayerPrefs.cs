// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in a JSON file (env PLAYERPREFS_PATH, default
// ~/.fightgame/playerprefs.json), written on every set and on Save(). Not the real engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		static Dictionary<string, string> sStrings;
		static string sLoadedFrom;

		/// <summary>The file in use.</summary>
		public static string FilePath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".fightgame", "playerprefs.json");
				return p;
			}
		}

		static void Ensure()
		{
			string path = FilePath;
			if (sStrings != null && sLoadedFrom == path) return;
			sStrings = new Dictionary<string, string>();
			sLoadedFrom = path;
			if (!File.Exists(path)) return;
			try
			{
				JsonObject root = JsonNode.Parse(File.ReadAllText(path)) as JsonObject;
				if (root == null) return;
				if (root["string"] is JsonObject so) foreach (KeyValuePair<string, JsonNode> kv in so) sStrings[kv.Key] = kv.Value.GetValue<string>();
			}
			catch (Exception e)
			{
				Debug.LogError("PlayerPrefs: cannot read " + path + ": " + e.Message);
			}
		}

		public static void Save()
		{
			Ensure();
			JsonObject root = new JsonObject();
			JsonObject so = new JsonObject();
			foreach (KeyValuePair<string, string> kv in sStrings) so[kv.Key] = kv.Value;
			root["string"] = so;
			string path = FilePath;
			string dir = Path.GetDirectoryName(Path.GetFullPath(path));
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			string tmp = path + ".tmp";
			File.WriteAllText(tmp, root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
			File.Move(tmp, path, true);
		}

		/// <summary>Drops the in-memory copy; the next access reads the file again (tests).</summary>
		internal static void ResetMemory()
		{
			sStrings = null;
			sLoadedFrom = null;
		}

		public static void SetString(string key, string value) { Ensure(); sStrings[key] = value ?? string.Empty; Save(); }

		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { Ensure(); string v; return sStrings.TryGetValue(key, out v) ? v : defaultValue; }
	}
}
