/*
 * Static helpers for challenge maps: they look up grid sprite names by grid type, find the map
 * root under a named object's Camera/Challenge child, find the first valid "areaN" child, and load
 * the "area" list from a JSON resource. The map root and JSON lookups log an error and return null
 * on failure.
 */
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public struct GRIDSPR
{
	public string disable;

	public string normal;

	public int size;

	public GRIDSPR(string d, string n, int s)
	{
		this.disable = d;
		this.normal = n;
		this.size = s;
	}
}

public class ChallengeTools : MonoBehaviour
{
    public const int ciBOSSGRIDNO = 1000;

	public static string sMAPFOLDER = "Menu/Prefabs/Challenge";

	private static GRIDSPR[] mGridSpr = new GRIDSPR[]
	{
		new GRIDSPR("cha_off", "cha_std", 98),
		new GRIDSPR("cha_off", "cha_challenge", 118),
		new GRIDSPR("cha_BossPiece_Off", "cha_BossPiece_On", 154),
		new GRIDSPR("cha_lockPiece_Off", "cha_lockPiece_On", 180)
	};

	public static GRIDSPR GridSpr(eGRIDTYPE tp)
	{
		// The enum value is used directly as an index, so only values 0 to 3 match the four
		// entries.
		return ChallengeTools.mGridSpr[(int)tp];
	}

	public static GameObject GetMapRoot(string root)
	{
		GameObject map;
		if ((map = GameObject.Find(root)) != null)
		{
			Transform node = map.transform.Find("Camera");
			// map is cleared so that a missing Camera or Challenge child results in null.
			map = null;
			if (node != null)
			{
				if ((node = node.Find("Challenge")) != null)
				{
					map = node.gameObject;
				}
			}
		}
		if (map == null)
		{
			UnityEngine.Debug.LogError("マップ作成用のシーンを読み込んで下さい");
		}
		return map;
	}

	public static string GetArea(GameObject map, out UIWidget area, out int areano)
	{
		for (int i = 0; i < map.transform.childCount; i++)
		{
			GameObject child = map.transform.GetChild(i).gameObject;
            // Names shorter than five characters are skipped, so the number after "area" has at
            // least one character.
            if(child.name.Length < 5)
            {
                continue;
            }
			if (child.name.Substring(0, 4) == "area")
			{
				// For example, "area12" gives 12 and the path "Menu/Prefabs/Challenge/a12", while
				// numbers outside 1 to 999 are skipped.
				int no = int.Parse(child.name.Substring(4));
				if (1 <= no && no <= 999)
				{
					string result = ChallengeTools.sMAPFOLDER + "/a" + no;
					area = child.GetComponent<UIWidget>();
					areano = no;
					return result;
				}
			}
		}
		area = null;
		areano = 0;
		return null;
	}

	public static List<object> OpenJSON(string name)
	{
		TextAsset textAsset = Resources.Load<TextAsset>(name);
		if (textAsset == null)
		{
			UnityEngine.Debug.LogError("ファイルを読み込めません(" + name + ")");
			return null;
		}
		Dictionary<string, object> dictionary = Json.Deserialize(textAsset.text) as Dictionary<string, object>;
		// The text asset is unloaded once its text has been parsed.
		Resources.UnloadAsset(textAsset);
		if (dictionary == null)
		{
			UnityEngine.Debug.LogError("ファイルを解析できません(" + name + ")");
			return null;
		}
		object areaData;
		// The top-level "area" key must hold a JSON array, otherwise null is returned.
		List<object> list = dictionary.TryGetValue("area", out areaData) ? areaData as List<object> : null;
		if (list == null)
		{
			UnityEngine.Debug.LogError("areaデータがありません(" + name + ")");
			return null;
		}
		return list;
	}
}
