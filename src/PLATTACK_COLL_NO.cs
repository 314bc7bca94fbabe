using UnityEngine;

/// <summary>
/// 自機攻撃コリジョン位置.
/// One value per entry of PLATTACK_COLL_BONE_NAME.name, in the same order, since the value picks
/// the bone name there.
/// </summary>
public enum PLATTACK_COLL_NO
{
	PLATTACK_COLL_ARM_L = 0,	// 左手
	PLATTACK_COLL_FINGER_L,		// 左手指先
	PLATTACK_COLL_ARM_R,		// 右手
	PLATTACK_COLL_FINGER_R,		// 右手指先
	PLATTACK_COLL_BODY,			// おなか
	PLATTACK_COLL_HEAD,			// 顔
	PLATTACK_COLL_LEG_L,		// 左足
	PLATTACK_COLL_FOOT_L,		// 左足先
	PLATTACK_COLL_LEG_R,		// 右足
	PLATTACK_COLL_FOOT_R,		// 右足先
}
