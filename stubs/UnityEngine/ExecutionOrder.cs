// Stand-in for the Unity engine (UnityEngine): the project's script execution order setting. The order is read from
// Resources/ScriptExecutionOrder.txt ("ClassName order" a line, '#' comments); lower runs first, unlisted scripts are
// 0, and scripts of equal order keep their usual order. Not the real engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	static class ExecutionOrder
	{
		static Dictionary<string, int> sByName;
		static readonly Dictionary<Type, int> sByType = new Dictionary<Type, int>();
		static string sLoadedFrom;

		internal static void Reset()
		{
			sByName = null;
			sLoadedFrom = null;
			sByType.Clear();
		}

		static void Ensure()
		{
			string file = Path.Combine(Resources.RootPath, "ScriptExecutionOrder.txt");
			if (sByName != null && sLoadedFrom == file) return;
			sByName = new Dictionary<string, int>(StringComparer.Ordinal);
			sByType.Clear();
			sLoadedFrom = file;
			if (!File.Exists(file)) return;
			foreach (string raw in File.ReadAllLines(file))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line[0] == '#') continue;
				string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				int n;
				if (w.Length == 2 && int.TryParse(w[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out n)) sByName[w[0]] = n;
				else Debug.LogError("ScriptExecutionOrder.txt: expected \"ClassName order\", got " + line);
			}
		}

		static int Of(Type t)
		{
			int n;
			if (sByType.TryGetValue(t, out n)) return n;
			if (!sByName.TryGetValue(t.Name, out n)) n = 0;
			sByType[t] = n;
			return n;
		}

		/// <summary>The scripts in the order their messages run this frame (a stable sort by execution order).</summary>
		internal static Behaviour[] Sort(Behaviour[] a)
		{
			Ensure();
			if (sByName.Count == 0) return a;
			int[] keys = new int[a.Length];
			int[] index = new int[a.Length];
			for (int i = 0; i < a.Length; i++) { keys[i] = Of(a[i].GetType()); index[i] = i; }
			Array.Sort(index, (x, y) => keys[x] != keys[y] ? keys[x].CompareTo(keys[y]) : x.CompareTo(y));
			Behaviour[] r = new Behaviour[a.Length];
			for (int i = 0; i < a.Length; i++) r[i] = a[index[i]];
			return r;
		}
	}
}
