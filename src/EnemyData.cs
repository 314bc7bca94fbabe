using UnityEngine;

/// <summary>
/// 敵思考データ. Read from Game/Prefabs/Enemy/Single/se… or Challenge/ce… by PlayerEnemy.
/// </summary>
public class EnemyData
{
	public int				mNando;			// 難度
	public int				mType;			// 攻撃テーブル番号(Game/Prefabs/Enemy/PLnnnn の配列位置)
	/// <summary>
	/// Indexed [time quarter][HP quarter], 4x4 at least; each value is an index into mEmDataTbl.
	/// </summary>
	public int[][]			mEmTransition;	// 移動遷移
	public EnemyDataTbl[]	mEmDataTbl;		// 思考データ
}
