// Stand-in for the Facebook service behind the SDK for Unity 6.x: the signed-in user, friends and app requests
// come from a small JSON file, facebook.json, in the folder of the PlayerPrefs file (env PLAYERPREFS_PATH, default
// ~/.fightgame/playerprefs.json). Not the real service.
//   { "id": "100000000000001", "name": "Local Player",
//     "friends": [ {"id": "...", "name": "..."} ],                     (optional "picture": url)
//     "apprequests": [ {"id": "...", "message": "...", "data": "{\"type\":N}",
//                       "from": {"id": "...", "name": "..."}, "created_time": "yyyy-MM-ddTHH:mm:ss+0000"} ],
//     "feed": [...], "sent_apprequests": [...] }                       (written here: what the game sent)
using System;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

internal static class FBStore
{
	public const string DEFAULT_ID = "100000000000001";
	public const string DEFAULT_NAME = "Local Player";

	private static readonly JsonSerializerOptions sOptions = new JsonSerializerOptions
	{
		WriteIndented = true,
		Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
	};

	public static string FilePath
	{
		get
		{
			string dir = Path.GetDirectoryName(Path.GetFullPath(UnityEngine.PlayerPrefs.FilePath));
			return Path.Combine(dir, "facebook.json");
		}
	}

	public static JsonObject Load()
	{
		string path = FilePath;
		JsonObject store = null;
		if (File.Exists(path))
		{
			store = JsonNode.Parse(File.ReadAllText(path)) as JsonObject;
		}
		return store ?? new JsonObject();
	}

	public static void Save(JsonObject store)
	{
		string path = FilePath;
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, store.ToJsonString(sOptions));
	}

	public static string Get(JsonObject store, string key, string fallback)
	{
		JsonNode n = store[key];
		return n == null ? fallback : n.ToString();
	}

	/// <summary>The array under key, made if absent.</summary>
	public static JsonArray List(JsonObject store, string key)
	{
		JsonArray a = store[key] as JsonArray;
		if (a == null)
		{
			a = new JsonArray();
			store[key] = a;
		}
		return a;
	}

	public static string Text(JsonNode node)
	{
		return node.ToJsonString(new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
	}
}
