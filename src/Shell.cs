using UnityEngine;

/// <summary>
/// 弾(飛び道具).
/// A projectile fired by a fighter's special: it flies straight at mSpeed per frame and hits once
/// with its hit data, whose sphere is centred on mPos (plus the data's offset).
/// </summary>
public class Shell
{
	public Vector3			mPos;			// 位置
	public PlayerAttackWork	mAttackData;	// 攻撃ワーク

	private float			mSpeed;			// 1フレームの移動量
	private int				mLife;			// 残りフレーム

	public Shell(Vector3 pos, float speed, int life, PLATTACK_DATA hit) {
		mPos	= pos;
		mSpeed	= speed;
		mLife	= life;
		mAttackData = new PlayerAttackWork();
		PLATTACK_SEQ[] seq = { new PLATTACK_SEQ(0.0f, life / 30.0f, 0.0f, PLAYER_MOTION.PLMOTION_NORMAL, 0, 0, 0, 0, 0, 0) };
		mAttackData.LoadAttackCollision(null, seq, new PLATTACK_DATA[]{ hit });
		mAttackData.StartAttack(hit.mAttackID);
	}

	/// <summary>
	/// Moves one frame; false once the shell has hit or its life is over.
	/// </summary>
	public bool Move(float dt) {
		mPos.x += mSpeed;
		mAttackData.Step(dt);
		return (--mLife > 0) && mAttackData.CheckAttackCollision();
	}
}
