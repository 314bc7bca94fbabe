using UnityEngine;

/// <summary>
/// 敵思考データの一行. Each value is a percentage that PlayerEnemy rolls against Random.Range(0,100).
/// </summary>
public class EnemyDataTbl
{
	public int mAttackFar;		// 遠距離攻撃
	public int mAttackMiddle;	// 中距離攻撃
	public int mAttackNear;		// 近距離攻撃
	public int mAttackAbsolute;	// 確定攻撃
	public int mGuard;			// ガード
	public int mNoGuard;		// ガードしない
	public int mAtemi;			// 当て身
	public int mEye;			// 迎撃
	public int mIdle;			// 待機
	public int mUkemi;			// 受身
}
