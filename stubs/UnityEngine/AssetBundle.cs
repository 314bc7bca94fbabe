// Stand-in for the Unity engine (UnityEngine): AssetBundle (Unity 4 API) reading the stand-in's bundle
// format: a ZIP whose entries are "Type/name" (TextAsset entries hold their bytes; other art is blank),
// the first entry being the main asset. A GameObject named N is built from the prefab table row
// "Bundle/N", else blank. Not the real engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		sealed class Entry
		{
			public Type type;
			public string name;
			public byte[] data;
			public Object asset;
		}

		List<Entry> mEntries;

		AssetBundle(List<Entry> entries) { mEntries = entries; }

		/// <summary>Whether the bytes read as a bundle (any thread: no objects are made).</summary>
		internal static bool IsBundle(byte[] binary) { return Read(binary) != null; }

		static List<Entry> Read(byte[] binary)
		{
			if (binary == null) return null;
			try
			{
				List<Entry> l = new List<Entry>();
				using (ZipArchive za = new ZipArchive(new MemoryStream(binary, false), ZipArchiveMode.Read))
				{
					foreach (ZipArchiveEntry ze in za.Entries)
					{
						int slash = ze.FullName.IndexOf('/');
						if (slash <= 0 || slash == ze.FullName.Length - 1) continue;
						Entry e = new Entry();
						string type = ze.FullName.Substring(0, slash);
						e.type = typeof(Object).Assembly.GetType("UnityEngine." + type);
						if (e.type == null || !typeof(Object).IsAssignableFrom(e.type)) continue;
						e.name = ze.FullName.Substring(slash + 1);
						MemoryStream ms = new MemoryStream();
						using (Stream s = ze.Open()) s.CopyTo(ms);
						e.data = ms.ToArray();
						l.Add(e);
					}
				}
				return l;
			}
			catch (InvalidDataException)
			{
				return null;
			}
		}

		public static AssetBundle CreateFromMemoryImmediate(byte[] binary)
		{
			List<Entry> l = Read(binary);
			return l == null ? null : new AssetBundle(l);
		}

		public Object mainAsset
		{
			get { return mEntries == null || mEntries.Count == 0 ? null : Make(mEntries[0]); }
		}

		public Object Load(string name, Type type)
		{
			if (mEntries == null) return null;
			foreach (Entry e in mEntries)
				if (e.name == name && Fits(e, type)) return Make(e);
			return null;
		}

		public Object[] LoadAll(Type type)
		{
			List<Object> l = new List<Object>();
			if (mEntries != null)
				foreach (Entry e in mEntries)
					if (Fits(e, type)) l.Add(Make(e));
			return l.ToArray();
		}

		/// <summary>Frees the bundle; with true the objects loaded from it are destroyed as well.</summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (mEntries == null) return;
			if (unloadAllLoadedObjects)
				foreach (Entry e in mEntries)
					if (e.asset != null) DestroyImmediate(e.asset);
			mEntries = null;
		}

		static bool Fits(Entry e, Type type)
		{
			return type == null || type.IsAssignableFrom(e.type);
		}

		// One object per entry, made on first load.
		static Object Make(Entry e)
		{
			if (!IsNull(e.asset)) return e.asset;
			Object o;
			if (e.type == typeof(GameObject)) o = PrefabTable.BuildBundleObject(e.name);
			else if (e.type == typeof(TextAsset)) o = TextAsset.Create(e.name, e.data);
			else
			{
				try { o = (Object)Activator.CreateInstance(e.type, true); }
				catch (MissingMethodException) { return null; }
				o.name = e.name;
			}
			return e.asset = o;
		}
	}
}
