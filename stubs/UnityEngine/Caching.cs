// Stand-in for the Unity engine (UnityEngine): Caching, the store of downloaded asset bundles, kept in
// memory for the run and keyed by URL and version. Not the real engine.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Caching
	{
		static readonly Dictionary<string, byte[]> sStore = new Dictionary<string, byte[]>();

		static string Key(string url, int version) { return version + "|" + url; }

		/// <summary>True when the bundle of this URL and version is cached.</summary>
		public static bool MarkAsUsed(string url, int version)
		{
			lock (sStore) return sStore.ContainsKey(Key(url, version));
		}

		public static bool CleanCache()
		{
			lock (sStore) sStore.Clear();
			return true;
		}

		internal static byte[] Get(string url, int version)
		{
			byte[] b;
			lock (sStore) sStore.TryGetValue(Key(url, version), out b);
			return b;
		}

		internal static void Put(string url, int version, byte[] data)
		{
			lock (sStore) sStore[Key(url, version)] = data;
		}
	}
}
