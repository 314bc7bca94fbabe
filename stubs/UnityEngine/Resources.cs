// Stand-in for the Unity engine (UnityEngine): Resources. Text assets are the files Resources/<path>.* at the
// repository root (or env GAME_RESOURCES); GameObject prefabs are blank placeholders built from the prefab table
// Resources/prefabs.txt; art (clips, textures, materials, ...) is blank. Not the real engine.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public sealed class Resources
	{
		static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>();
		static string sRoot;
		static bool sRootFromEnv = true;

		/// <summary>The folder Resources.Load reads: env GAME_RESOURCES, else the nearest folder named Resources
		/// holding prefabs.txt found walking up from the program's folder (then from the working folder).</summary>
		public static string RootPath
		{
			get
			{
				if (sRoot != null) return sRoot;
				string env = Environment.GetEnvironmentVariable("GAME_RESOURCES");
				if (!string.IsNullOrEmpty(env)) return sRoot = Path.GetFullPath(env);
				foreach (string start in new string[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
				{
					for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					{
						string p = Path.Combine(d.FullName, "Resources");
						if (File.Exists(Path.Combine(p, "prefabs.txt"))) return sRoot = p;
					}
				}
				return sRoot = Path.Combine(Directory.GetCurrentDirectory(), "Resources");
			}
			set { sRoot = value; sRootFromEnv = value == null; ResetCache(); sRoot = value; }
		}

		internal static void ResetCache()
		{
			if (sRootFromEnv) sRoot = null;
			sCache.Clear();
			PrefabTable.Reset();
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path)) return null;
			Type type = systemTypeInstance ?? typeof(Object);
			path = path.Replace('\\', '/').Trim('/');
			string key = path + "|" + type.FullName;
			Object cached;
			if (sCache.TryGetValue(key, out cached) && !Object.IsNull(cached)) return cached;
			Object r = LoadUncached(path, type);
			if (r != null) sCache[key] = r;
			return r;
		}

		static Object LoadUncached(string path, Type type)
		{
			bool untyped = type == typeof(Object);
			if (untyped || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				if (PrefabTable.Has(path))
				{
					GameObject g = LoadTemplate(path);
					if (untyped || type == typeof(GameObject)) return g;
					return EngineLoop.GetExisting(g, type);
				}
				if (!untyped) return null;
			}
			if (untyped || type == typeof(TextAsset))
			{
				string file = FindFile(path);
				if (file != null) return TextAsset.Create(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
				return null;
			}
			if (!type.IsAbstract && typeof(Object).IsAssignableFrom(type))
			{
				// Art is absent: a blank asset of the asked type.
				try
				{
					// Unity's Resources.Load returns null when no asset exists at the path; here
					// any path yields an asset of a concrete type.
					Object o = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Activator.CreateInstance(type, true);
					o.mName = LastSegment(path);
					return o;
				}
				catch (MissingMethodException) { return null; }
			}
			return null;
		}

		static GameObject LoadTemplate(string path)
		{
			string key = path + "|" + typeof(GameObject).FullName;
			Object cached;
			if (sCache.TryGetValue(key, out cached) && !Object.IsNull(cached)) return (GameObject)cached;
			GameObject g = PrefabTable.Build(path);
			sCache[key] = g;
			return g;
		}

		internal static string LastSegment(string path)
		{
			int i = path.LastIndexOf('/');
			return i < 0 ? path : path.Substring(i + 1);
		}

		/// <summary>The file Resources/&lt;path&gt;.* (any extension), or null.</summary>
		public static string FindFile(string path)
		{
			string full = Path.Combine(RootPath, path.Replace('/', Path.DirectorySeparatorChar));
			string dir = Path.GetDirectoryName(full);
			string name = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			List<string> hits = new List<string>();
			foreach (string f in Directory.GetFiles(dir))
			{
				string fn = Path.GetFileName(f);
				if (fn.StartsWith(name + ".", StringComparison.Ordinal) && fn.IndexOf('.', name.Length + 1) < 0 && !fn.EndsWith(".meta")) hits.Add(f);
			}
			if (hits.Count == 0) return null;
			hits.Sort(StringComparer.Ordinal);
			return hits[0];
		}

		/// <summary>Every object of the type, including inactive ones, templates and assets.</summary>
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
			{
				List<Object> l = new List<Object>();
				foreach (Object o in EngineLoop.AllObjects(type))
				{
					Component c = o as Component;
					if (c != null && (c.mGameObject == null || c.mGameObject.mDestroyed)) continue;
					l.Add(o);
				}
				return l.ToArray();
			}
			return EngineLoop.AllObjects(type).ToArray();
		}

		/// <summary>
		/// Nothing is unloaded here, unlike Unity, which frees assets that are no longer
		/// referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		public static void UnloadAsset(Object assetToUnload)
		{
			if ((object)assetToUnload == null) return;
			List<string> keys = new List<string>();
			foreach (KeyValuePair<string, Object> kv in sCache) if (ReferenceEquals(kv.Value, assetToUnload)) keys.Add(kv.Key);
			foreach (string k in keys) sCache.Remove(k);
		}
	}
}
