using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 攻撃ワーク.
/// Holds the attack tables of one fighter (or of one shell) and runs the move in progress: a move is
/// every live step of the sequence table whose hit data carries the move's attack id. A step's hit
/// sphere (bone, offset, radius) is active from mStartTime to mEndTime of the move time, and each
/// step hits once. The move ends cRECOVER seconds after its last step.
/// </summary>
public class PlayerAttackWork
{
	// 最終ステップ終了から技終了までの硬直(秒)
	private const float cRECOVER = 0.25f;

	public Vector3		mOldPushPos;	// 押し合い判定前の位置
	public int			mPiyoGauge;		// ピヨりゲージ

	private Transform		mRoot;
	private Transform[]		mBone;
	private PLATTACK_SEQ[]	mSeq = new PLATTACK_SEQ[0];
	private PLATTACK_DATA[]	mHit = new PLATTACK_DATA[0];
	private List<int>		mStep = new List<int>();	// 実行中の技のステップ
	private List<bool>		mStepHit = new List<bool>();
	private float			mTime;
	private float			mLength;
	private bool			mHitFlag;		// 実行中の技が当たった

	/// <summary>
	/// Takes the tables and looks up the bones under root by the names of PLATTACK_COLL_BONE_NAME.
	/// A null root (a shell) or a missing bone places the sphere at the position passed to FindHit.
	/// </summary>
	public void LoadAttackCollision(Transform root, PLATTACK_SEQ[] seq, PLATTACK_DATA[] hit) {
		mRoot = root;
		mSeq = (seq != null) ? seq : new PLATTACK_SEQ[0];
		mHit = (hit != null) ? hit : new PLATTACK_DATA[0];
		mBone = new Transform[PLATTACK_COLL_BONE_NAME.name.Length];
		if (root != null) {
			for (int i = 0; i < mBone.Length; i++) {
				mBone[i] = find_bone(root, PLATTACK_COLL_BONE_NAME.name[i]);
			}
		}
		StopAttack();
	}

	private static Transform find_bone(Transform t, string name) {
		for (int i = 0; i < t.childCount; i++) {
			Transform c = t.GetChild(i);
			if (c.name == name) {
				return c;
			}
			c = find_bone(c, name);
			if (c != null) {
				return c;
			}
		}
		return null;
	}

	/// <summary>
	/// Starts the move whose hit data has this attack id; false when the table has no such move.
	/// </summary>
	public bool StartAttack(int attackId) {
		StopAttack();
		for (int i = 0; i < mSeq.Length; i++) {
			PLATTACK_DATA h = GetData(i);
			if (h != null && h.mAttackID == attackId && mSeq[i].mStartTime >= 0.0f) {
				mStep.Add(i);
				mStepHit.Add(false);
				if (mSeq[i].mEndTime + cRECOVER > mLength) {
					mLength = mSeq[i].mEndTime + cRECOVER;
				}
			}
		}
		return mStep.Count > 0;
	}

	public void StopAttack() {
		mStep.Clear();
		mStepHit.Clear();
		mTime = 0.0f;
		mLength = 0.0f;
		mHitFlag = false;
	}

	public bool IsAttack() {
		return mStep.Count > 0;
	}

	public bool IsEnd() {
		return mTime >= mLength;
	}

	// 技のモーション
	public PLAYER_MOTION GetMotion() {
		return (mStep.Count > 0) ? mSeq[mStep[0]].mAnmNo : PLAYER_MOTION.PLMOTION_NORMAL;
	}

	// 当たった後にキャンセル可能
	public bool IsCancel() {
		if (!mHitFlag) {
			return false;
		}
		foreach (int i in mStep) {
			if (mSeq[i].mCancelFlag != 0) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Advances the move time. Returns the hit data of a shell step that starts within this frame,
	/// else null.
	/// </summary>
	public PLATTACK_DATA Step(float dt) {
		if (mStep.Count == 0) {
			return null;
		}
		float old = mTime;
		mTime += dt;
		PLATTACK_DATA shell = null;
		foreach (int i in mStep) {
			if (mSeq[i].mActionNo == 1 && mSeq[i].mStartTime >= old && mSeq[i].mStartTime < mTime) {
				shell = GetData(i);
			}
		}
		return shell;
	}

	/// <summary>
	/// True while a hit sphere of the move is active and has not hit yet.
	/// </summary>
	public bool CheckAttackCollision() {
		for (int k = 0; k < mStep.Count; k++) {
			if (is_active(k)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The hit data of the step that hits next (active now or still to come), else null.
	/// </summary>
	public PLATTACK_DATA SearchNextHit() {
		for (int k = 0; k < mStep.Count; k++) {
			PLATTACK_SEQ s = mSeq[mStep[k]];
			if (!mStepHit[k] && s.mActionNo != 1 && mTime <= s.mEndTime) {
				return GetData(mStep[k]);
			}
		}
		return null;
	}

	/// <summary>
	/// Looks for an active sphere touching vs. The offset is turned by the facing (dirSign 1 faces
	/// +x): z is forward, y up. Returns the step slot, or -1.
	/// </summary>
	public int FindHit(Vector3 basePos, int dirSign, Player vs) {
		for (int k = 0; k < mStep.Count; k++) {
			if (!is_active(k)) {
				continue;
			}
			PLATTACK_DATA h = GetData(mStep[k]);
			Vector3 pos = basePos;
			int bone = (int)h.mAttackBone;
			if (mRoot != null && bone >= 0 && bone < mBone.Length && mBone[bone] != null) {
				pos = mBone[bone].position;
			}
			pos += new Vector3(h.mAttackOffset.z * dirSign, h.mAttackOffset.y, h.mAttackOffset.x);
			if (vs.CheckBodyHit(pos, h.mAttackRadius)) {
				return k;
			}
		}
		return -1;
	}

	// ステップの攻撃データ
	public PLATTACK_DATA GetHitData(int k) {
		return GetData(mStep[k]);
	}

	// ステップを当たり済みにする
	public void SetHit(int k) {
		mStepHit[k] = true;
		mHitFlag = true;
	}

	// 攻撃IDの攻撃データ
	public PLATTACK_DATA SearchAttackID(int attackId) {
		foreach (PLATTACK_DATA h in mHit) {
			if (h.mAttackID == attackId) {
				return h;
			}
		}
		return null;
	}

	private PLATTACK_DATA GetData(int i) {
		int no = mSeq[i].mAttackNo;
		return (no >= 0 && no < mHit.Length) ? mHit[no] : null;
	}

	private bool is_active(int k) {
		PLATTACK_SEQ s = mSeq[mStep[k]];
		return !mStepHit[k] && s.mActionNo != 1 && mTime >= s.mStartTime && mTime <= s.mEndTime;
	}
}
