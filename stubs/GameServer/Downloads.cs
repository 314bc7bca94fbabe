// Stand-in for the game's download server (part of the game server stand-in): serves the download
// list DLList0a.txt and one asset bundle per key folder under content/, in the stand-in bundle
// format that the engine stand-in's AssetBundle reads. Not the real server.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

public static class Downloads
{
	const string cLIST   = "DLList0a.txt";
	const string cBUNDLE = "a.unity3d";

	// path: the request path, under any folder, e.g. "/dl/DLList0a.txt" or "/Develop/Game/PA0005a.unity3d".
	public static bool TryServe(string path, out byte[] body)
	{
		body = null;
		if (path == null) {
			return false;
		}
		int q = path.IndexOfAny(new char[] { '?', '#' });
		if (q >= 0) {
			path = path.Substring(0, q);
		}
		path = Uri.UnescapeDataString(path);
		string root = ContentDir();
		if (root == null) {
			return false;
		}
		List<string> keys = Keys(root);
		if (path.EndsWith("/" + cLIST, StringComparison.Ordinal)) {
			body = Encode(Encoding.UTF8.GetBytes(List()));
			return true;
		}
		string name = keys.Find(k => path.EndsWith("/" + k + cBUNDLE, StringComparison.Ordinal));
		if (name == null) {
			return false;
		}
		body = MakeBundle(Path.Combine(root, name), name);
		return true;
	}

	// The download list before encoding: "key,1,0" a line for every key.
	public static string List()
	{
		StringBuilder sb = new StringBuilder();
		foreach (string key in Keys(ContentDir())) {
			sb.Append(key).Append(",1,0\n");
		}
		return sb.ToString();
	}

	// The content folder: GAME_CONTENT, else the first "content" folder found walking up from
	// the program's folder, then from the current folder.
	static string ContentDir()
	{
		string env = Environment.GetEnvironmentVariable("GAME_CONTENT");
		if (!string.IsNullOrEmpty(env)) {
			return Directory.Exists(env) ? env : null;
		}
		foreach (string start in new string[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() }) {
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent) {
				string c = Path.Combine(d.FullName, "content");
				if (Directory.Exists(c)) {
					return c;
				}
			}
		}
		return null;
	}

	// One key per folder content/<group>/<name>/; "Sound" keys first (the client checks that
	// the list starts with "Sound"), then the rest, each part in ordinal order.
	static List<string> Keys(string root)
	{
		List<string> sound = new List<string>();
		List<string> other = new List<string>();
		foreach (string g in Directory.GetDirectories(root)) {
			string group = Path.GetFileName(g);
			foreach (string k in Directory.GetDirectories(g)) {
				string key = group + "/" + Path.GetFileName(k);
				(group == "Sound" ? sound : other).Add(key);
			}
		}
		sound.Sort(StringComparer.Ordinal);
		other.Sort(StringComparer.Ordinal);
		sound.AddRange(other);
		return sound;
	}

	// A ZIP of "Type/name" entries: the files under <Type>/ (their bytes), then the blank entries
	// listed in blank.txt ("Type name" a line). With the marker file "encrypted", that ZIP is
	// XOR-encoded and carried as the only entry (a TextAsset, the main asset) of an outer ZIP,
	// which is what the client's ResourcesDecode expects.
	static byte[] MakeBundle(string dir, string key)
	{
		List<KeyValuePair<string, byte[]>> entries = new List<KeyValuePair<string, byte[]>>();
		string[] types = Directory.GetDirectories(dir);
		Array.Sort(types, StringComparer.Ordinal);
		foreach (string t in types) {
			string[] files = Directory.GetFiles(t);
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string f in files) {
				entries.Add(new KeyValuePair<string, byte[]>(Path.GetFileName(t) + "/" + Path.GetFileName(f), File.ReadAllBytes(f)));
			}
		}
		string blank = Path.Combine(dir, "blank.txt");
		if (File.Exists(blank)) {
			foreach (string line in File.ReadAllLines(blank)) {
				string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (w.Length == 2) {
					entries.Add(new KeyValuePair<string, byte[]>(w[0] + "/" + w[1], new byte[0]));
				}
			}
		}
		byte[] zip = Zip(entries);
		if (!File.Exists(Path.Combine(dir, "encrypted"))) {
			return zip;
		}
		entries.Clear();
		entries.Add(new KeyValuePair<string, byte[]>("TextAsset/" + key.Substring(key.LastIndexOf('/') + 1), Encode(zip)));
		return Zip(entries);
	}

	static byte[] Zip(List<KeyValuePair<string, byte[]>> entries)
	{
		MemoryStream ms = new MemoryStream();
		using (ZipArchive za = new ZipArchive(ms, ZipArchiveMode.Create, true)) {
			foreach (KeyValuePair<string, byte[]> e in entries) {
				ZipArchiveEntry ze = za.CreateEntry(e.Key, CompressionLevel.Optimal);
				ze.LastWriteTime = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
				using (Stream s = ze.Open()) {
					s.Write(e.Value, 0, e.Value.Length);
				}
			}
		}
		return ms.ToArray();
	}

	// The download encoding: byte i is XOR-ed with (89 * (i + 1)) & 0xFF.
	static byte[] Encode(byte[] src)
	{
		byte[] dst = new byte[src.Length];
		byte k = 0;
		for (int i = 0; i < src.Length; i++) {
			k += 89;
			dst[i] = (byte)(src[i] ^ k);
		}
		return dst;
	}
}
