using UnityEngine;

/// <summary>
/// ヒットマークの種類. Indexes the hit mark table (HITMARK_TBL) of Player.
/// </summary>
public enum HMK_KIND
{
	HMK_NONE = 0,	// 標準
	HMK_S,			// 小
	HMK_L,			// 大
}
