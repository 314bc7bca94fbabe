// Stand-in for the NGUI UI library: Localization, the text table read from Resources/Localization
// (CSV: KEY,English,Indonesian). Not the real library.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static Dictionary<string, string[]> sTable;
	static string[] sLanguages;
	static int sColumn;
	static string sLanguage;

	/// <summary>The selected column by its header name ("English", "Indonesian"). Setting it re-localizes the live UILocalize labels.</summary>
	public static string language
	{
		get
		{
			Load();
			return sLanguage;
		}
		set
		{
			Load();
			for (int i = 0; i < sLanguages.Length; i++)
			{
				if (sLanguages[i] == value)
				{
					sColumn = i;
					sLanguage = value;
					break;
				}
			}
			Object[] locs = Object.FindObjectsOfType(typeof(UILocalize));
			foreach (Object o in locs) ((UILocalize)o).OnLocalize();
		}
	}

	/// <summary>The text of key in the selected language; the key itself when the table lacks it.</summary>
	public static string Get(string key)
	{
		Load();
		string[] vals;
		if (key != null && sTable.TryGetValue(key, out vals) && sColumn < vals.Length) return vals[sColumn];
		return key;
	}

	static void Load()
	{
		if (sTable != null) return;
		sTable = new Dictionary<string, string[]>();
		sLanguages = new string[] { "English" };
		TextAsset asset = Resources.Load("Localization", typeof(TextAsset)) as TextAsset;
		if (asset == null)
		{
			Debug.LogError("Localization: Resources/Localization not found");
		}
		else
		{
			bool header = true;
			foreach (string line in asset.text.Split('\n'))
			{
				string l = line.TrimEnd('\r');
				if (l.Length == 0) continue;
				List<string> cells = SplitCsv(l);
				if (header)
				{
					header = false;
					sLanguages = cells.GetRange(1, cells.Count - 1).ToArray();
					continue;
				}
				string[] vals = new string[cells.Count - 1];
				for (int i = 1; i < cells.Count; i++) vals[i - 1] = cells[i].Replace("\\n", "\n");
				sTable[cells[0]] = vals;
			}
		}
		sColumn = 0;
		sLanguage = sLanguages.Length > 0 ? sLanguages[0] : "English";
	}

	/// <summary>One CSV line: cells split on commas, a quoted cell may hold commas and doubled quotes.</summary>
	static List<string> SplitCsv(string line)
	{
		List<string> cells = new List<string>();
		StringBuilder sb = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (quoted)
			{
				if (c == '"')
				{
					if (i + 1 < line.Length && line[i + 1] == '"') { sb.Append('"'); i++; }
					else quoted = false;
				}
				else sb.Append(c);
			}
			else if (c == '"') quoted = true;
			else if (c == ',') { cells.Add(sb.ToString()); sb.Length = 0; }
			else sb.Append(c);
		}
		cells.Add(sb.ToString());
		return cells;
	}
}
