using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

// JSON文字列リスト
// A list of strings read from a Resources JSON text (one array, e.g. the staff roll's pairs of
// style and text).
public class JsonStrSub
{
	private List<object>		mList;

	// 生成 (読めなければnull)
	public static JsonStrSub Create(string path)
	{
		TextAsset textAsset = Resources.Load<TextAsset>(path);
		if (textAsset == null)
		{
			Debug.LogError("JsonStrSub: cannot load " + path);
			return null;
		}
		List<object> list = Json.Deserialize(textAsset.text) as List<object>;
		Resources.UnloadAsset(textAsset);
		if (list == null)
		{
			Debug.LogError("JsonStrSub: not a JSON list " + path);
			return null;
		}
		JsonStrSub jss = new JsonStrSub();
		jss.mList = list;
		return jss;
	}

	// 要素数
	public int GetJsonCount()
	{
		return (mList != null) ? mList.Count : 0;
	}

	// 文字列取得 (範囲外・nullはnull)
	public string GetStr(int i)
	{
		if (mList == null || i < 0 || i >= mList.Count || mList[i] == null)
		{
			return null;
		}
		return mList[i].ToString();
	}

	// 解放
	public void Term()
	{
		mList = null;
	}
}
