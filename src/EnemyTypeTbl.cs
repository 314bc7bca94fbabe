using UnityEngine;

/// <summary>
/// 敵キャラクター別攻撃テーブル. Each list holds attack ids (Player.SetCommandFromAttackID); -1 means
/// "close in by jumping", and PlayerEnemy picks one entry at random, so no list may be empty.
/// </summary>
public class EnemyTypeTbl
{
	public int[] mCloseAttack;		// 密着
	public int[] mNearAttack;		// 近距離
	public int[] mMiddleAttack;		// 中距離
	public int[] mFarAttack;		// 遠距離
	public int[] mVsAirAttack;		// 対空
	public int[] mGedanAttack;		// 下段
	public int[] mTyuudanAttack;	// 中段
	public int[] mNageAttack;		// 投げ
	public int[] mGCAttack;			// ガードクラッシュ
	public int[] mBulletAttack;		// 弾
}
