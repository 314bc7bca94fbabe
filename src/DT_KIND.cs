using UnityEngine;

/// <summary>
/// ダメージ属性.
/// </summary>
public enum DT_KIND
{
	DT_NONE = 0,	// のけぞり
	DT_DOWN,		// ダウン
}
