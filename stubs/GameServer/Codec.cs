// Stand-in for the game server (part of the game server stand-in): the envelope the game's
// NetScript speaks. Request dt2 = base64(1 byte, SHA-1(q), 1 byte, zlib(q)); reply body =
// base64(22 bytes, zlib(JSON)). Not the real server.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

public static class Codec
{
	const int cHASH = 20;
	const int cJUNK = 22;

	/// <summary>
	/// The query text q carried by a dt2 value (already URL-decoded), or null when it is not
	/// base64, too short, not zlib, or its SHA-1 does not match.
	/// </summary>
	public static string DecodeDt2(string dt2)
	{
		byte[] packet;
		try {
			packet = Convert.FromBase64String(dt2.Trim().Replace(' ', '+').Replace('-', '+').Replace('_', '/'));
		} catch (FormatException) {
			return null;
		}
		if (packet.Length < cHASH + 2) {
			return null;
		}
		byte[] hash = new byte[cHASH];
		Array.Copy(packet, 1, hash, 0, cHASH);
		int zstart = cHASH + 2;
		byte[] plain;
		if (packet.Length == zstart) {
			// The game sends an empty q as no zlib data at all.
			plain = new byte[0];
		} else {
			try {
				using (MemoryStream src = new MemoryStream(packet, zstart, packet.Length - zstart))
				using (ZLibStream z = new ZLibStream(src, CompressionMode.Decompress))
				using (MemoryStream dst = new MemoryStream()) {
					z.CopyTo(dst);
					plain = dst.ToArray();
				}
			} catch (InvalidDataException) {
				return null;
			}
		}
		byte[] check = SHA1.HashData(plain);
		for (int i = 0; i < cHASH; i++) {
			if (check[i] != hash[i]) {
				return null;
			}
		}
		return Encoding.UTF8.GetString(plain);
	}

	/// <summary>The reply body for a JSON text.</summary>
	public static string EncodeReply(string json)
	{
		MemoryStream ms = new MemoryStream();
		byte[] junk = new byte[cJUNK];
		Random.Shared.NextBytes(junk);
		ms.Write(junk, 0, junk.Length);
		using (ZLibStream z = new ZLibStream(ms, CompressionLevel.Optimal, true)) {
			byte[] b = Encoding.UTF8.GetBytes(json);
			z.Write(b, 0, b.Length);
		}
		return Convert.ToBase64String(ms.ToArray());
	}

	/// <summary>
	/// The fields of q ("?a=1&amp;b=2"): split on '&amp;' and the first '='; values are taken as
	/// they are (the game does not URL-encode them).
	/// </summary>
	public static Dictionary<string, string> ParseQuery(string q)
	{
		Dictionary<string, string> d = new Dictionary<string, string>();
		if (q.StartsWith("?")) {
			q = q.Substring(1);
		}
		foreach (string part in q.Split('&')) {
			if (part.Length == 0) {
				continue;
			}
			int eq = part.IndexOf('=');
			if (eq < 0) {
				d[part] = string.Empty;
			} else {
				d[part.Substring(0, eq)] = part.Substring(eq + 1);
			}
		}
		return d;
	}

	/// <summary>The fields of an application/x-www-form-urlencoded body.</summary>
	public static Dictionary<string, string> ParseForm(string body)
	{
		Dictionary<string, string> d = new Dictionary<string, string>();
		foreach (string part in body.Split('&')) {
			if (part.Length == 0) {
				continue;
			}
			int eq = part.IndexOf('=');
			string k = (eq < 0) ? part : part.Substring(0, eq);
			string v = (eq < 0) ? string.Empty : part.Substring(eq + 1);
			d[Unescape(k)] = Unescape(v);
		}
		return d;
	}

	static string Unescape(string s)
	{
		return Uri.UnescapeDataString(s.Replace('+', ' '));
	}
}
