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
		static Dictionary<string, int> sInts;
		static Dictionary<string, float> sFloats;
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
			if (sInts != null && sLoadedFrom == path) return;
			sInts = new Dictionary<string, int>();
			sFloats = new Dictionary<string, float>();
			sStrings = new Dictionary<string, string>();
			sLoadedFrom = path;
			if (!File.Exists(path)) return;
			try
			{
				JsonObject root = JsonNode.Parse(File.ReadAllText(path)) as JsonObject;
				if (root == null) return;
				if (root["int"] is JsonObject io) foreach (KeyValuePair<string, JsonNode> kv in io) sInts[kv.Key] = kv.Value.GetValue<int>();
				if (root["float"] is JsonObject fo) foreach (KeyValuePair<string, JsonNode> kv in fo) sFloats[kv.Key] = kv.Value.GetValue<float>();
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
			JsonObject io = new JsonObject(), fo = new JsonObject(), so = new JsonObject();
			foreach (KeyValuePair<string, int> kv in sInts) io[kv.Key] = kv.Value;
			foreach (KeyValuePair<string, float> kv in sFloats) fo[kv.Key] = kv.Value;
			foreach (KeyValuePair<string, string> kv in sStrings) so[kv.Key] = kv.Value;
			root["int"] = io;
			root["float"] = fo;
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
			sInts = null;
			sFloats = null;
			sStrings = null;
			sLoadedFrom = null;
		}

		static void Remove(string key)
		{
			sInts.Remove(key);
			sFloats.Remove(key);
			sStrings.Remove(key);
		}

		public static void SetString(string key, string value) { Ensure(); Remove(key); sStrings[key] = value ?? string.Empty; Save(); }

		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { Ensure(); string v; return sStrings.TryGetValue(key, out v) ? v : defaultValue; }
	}
}
