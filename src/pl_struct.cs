using UnityEngine;

// 自機攻撃コリジョン位置とボーン名の対応テーブル
public static class PLATTACK_COLL_BONE_NAME {
	/// <summary>
	/// Entry order must follow the PLATTACK_COLL_NO values, since a slot number picks its bone name
	/// here; ten entries, and adding a slot means adding a name at the same position.
	/// </summary>
	public static readonly string[] name = {
		"Skl_arm2_L",       // 左手
		"Skl_finger_L",     // 左手指先
		"Skl_arm2_R",       // 右手
		"Skl_finger_R",     // 右手指先
		"Skl_spine1",       // おなか
		"Skl_head",         // 顔
		"Skl_leg2_L",       // 左足
		"Skl_foot1_L",      // 左足先
		"Skl_leg2_R",       // 右足
		"Skl_foot1_R"       // 右足先
	};
};

//自機攻撃データ構造体
public class PLATTACK_SEQ{
	public float mStartTime;		// 攻撃発生シーケンス開始時刻
	public float mEndTime;			// 攻撃発生シーケンス終了時刻
	public float mBlendFrame;		// ブレンドフレーム数
	public PLAYER_MOTION mAnmNo;	// 攻撃時のアニメ
	/// <summary>
	/// Index into the attack data table, so it must stay within that table's length.
	/// </summary>
	public int mAttackNo;			// 攻撃データ参照インデックス(多分配列位置)
	public int mCommandOk;			// 攻撃中の移行攻撃(Cancel等)へのリンク情報
	public int mCancelFlag;			// キャンセルフラグ
	public int mEffectNo;			// エフェクト番号
	/// <summary>
	/// Index into the sound table, checked against its length the same way as mAttackNo.
	/// </summary>
	public int mSoundNo;			// 攻撃発生時に再生する効果音の参照インデックス
	public int mActionNo;			// マークステータス変化を起こす行動番号
	
	// デフォルトコンストラクタ
	public PLATTACK_SEQ(){Initialize();}

	// コンストラクタ
	public PLATTACK_SEQ(float StartTime, float EndTime, float BlendFrame, PLAYER_MOTION AnmNo, int AttackNo, int CommandOk, int CancelFlag, int EffectNo, int SoundNo, int ActionNo){
		mStartTime		=	StartTime;
		mEndTime		=	EndTime;
		mBlendFrame		=	BlendFrame;
		mAnmNo			=	AnmNo;
		mAttackNo		=	AttackNo;
		mCommandOk		=	CommandOk;
		mCancelFlag		=	CancelFlag;
		mEffectNo		=	EffectNo;
		mSoundNo		=	SoundNo;
		mActionNo		=	ActionNo;
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Initialize(){
		// A start time of -1 marks an unused step, as it lies before any real sequence time;
		// entries built with the full constructor must use zero or more to be live.
		mStartTime	= -1.0f;
		mEndTime		= 0.0f;
		mBlendFrame	= 0.0f;
		mAnmNo	= PLAYER_MOTION.PLMOTION_NORMAL;
		mAttackNo		= 0;
		mCommandOk		= 0;
		mCancelFlag		= 0;
		mEffectNo		= 0;
		mSoundNo		= 0;
		mActionNo		= 0;
	}
}

/// <summary>
/// 自機攻撃の攻撃力を格納したデータ構造体.
/// </summary>
public class PLATTACK_DATA{

	public int mAttackPow;							// 攻撃力→当たり判定の強さ。
	public DT_KIND mDamageType;						// ダメージ属性→衝撃属性の追加 等
	public int mHitStopMy;							// 自機のヒットストップ
	
	public int mHitStopVs;							// 相手のヒットストップ
	public HMK_KIND mHitMark;						// ヒットマーク
	public int mHitBack;							// 後退力
	public int mHitBackGuard;						// ガード時の後退力。
	public int mHitVec;								// ベクトル
	public int mPiyoPow;							// 浮遊力→どのくらい浮くか、という後の計算に使われる値。
	public int mCombo;								// コンボ受付。
	
	public int mQueke;								// キュケ
	public int mKezuri;								// けずり→余力けずり。
	public int mGuardOk;							// ガード可能。
	public int mSPpoint;							// 敵に当たったら必ず加算されるバレットゲージ
	public int mSPnohit;							// 敵に当たってもバレットゲージが加算されないポイント→必殺技用の抜け値。
	public int mAttackID;							// 攻撃ID
	public PLATTACK_COLL_NO mAttackBone;			// 攻撃対応ボーン
	public float mAttackRadius;						// 攻撃半径
	public Vector3 mAttackOffset;					// 攻撃位置オフセット

	// デフォルトコンストラクタ
	public PLATTACK_DATA(){Initialize();}

	// コンストラクタ
	public PLATTACK_DATA(int AttackPow,	DT_KIND DamageType,int HitStopMy, int HitStopVs, HMK_KIND HitMark, int HitBack,
	                     int HitBackGuard, int HitVec, int PiyoPow,	int Combo, int Queke, int Kezuri,
	                     int GuardOk, int SPpoint, int SPnohit, int AttackID, PLATTACK_COLL_NO AttackBone, float AttackRadius, Vector3 AttackOffset)
	{
		mAttackPow		 = AttackPow;								// 攻撃力
		mDamageType		 = DamageType;                              // ダメージ属性→衝撃属性の追加 等
		mHitStopMy		 = HitStopMy;								// 自機のヒットストップ
		mHitStopVs		 = HitStopVs;								// 相手のヒットストップ
		mHitMark	 	 = HitMark;									// ヒットマーク
		mHitBack		 = HitBack;									// 後退力
		mHitBackGuard	 = HitBackGuard;							// ガード時の後退力。
		mHitVec			 = HitVec;									// ベクトル
		mPiyoPow		 = PiyoPow;									// 浮遊力
		mCombo			 = Combo;									// コンボ受付。
		mQueke			 = Queke;									// キュケ
		mKezuri			 = Kezuri;									// けずり
		mGuardOk	 	 = GuardOk;									// ガード可能
		mSPpoint 	 	 = SPpoint;									// 敵に当たったら必ず加算されるバレットゲージ
		mSPnohit	 	 = SPnohit;									// 敵に当たってもバレットゲージが加算されないポイント
		mAttackID		 = AttackID;								// 攻撃ID
		mAttackBone		 = AttackBone;								// 攻撃対象ボーン
		mAttackRadius	 = AttackRadius;							// 攻撃半径
		mAttackOffset	 = AttackOffset;							// 攻撃位置オフセット
	}

	/// <summary>
	/// Resets to a neutral attack: no power, no damage type, no hit mark and no hitstop, so a
	/// default-constructed entry does nothing on contact.
	/// </summary>
	public void Initialize(){
		mAttackPow		= 0;											// 攻撃力
		mDamageType		= DT_KIND.DT_NONE;								// ダメージ属性
		mHitStopMy		= 0;											// 自機のヒットストップ
		mHitStopVs		= 0;											// 相手のヒットストップ
		mHitMark		= HMK_KIND.HMK_NONE; 							// ヒットマーク
		mHitBack		= 0;											// 後退力
		mHitBackGuard	= 0;											// ガード時の後退力。
		mHitVec			= 0;											// ベクトル
		mPiyoPow		= 0;											// 浮遊力
		mCombo			= 0;											// コンボ受付。
		mQueke			= 0;											// キュケ
		mKezuri			= 0;											// けずり
		mGuardOk		= 0;											// ガード可能
		mSPpoint		= 0;											// 敵に当たったら必ず加算されるバレットゲージ
		mSPnohit		= 0;											// 敵に当たってもバレットゲージが加算されないポイント。
		mAttackID		= 0;											// 攻撃ID
		// Zero-valued fields would still place the hitbox on the left hand, so the bone is set
		// here explicitly.
		mAttackBone		= PLATTACK_COLL_NO.PLATTACK_COLL_ARM_L;         // 左手に付ける
		// Radius defaults to 1 rather than 0, so an entry whose radius is never set still has a
		// usable sphere; the offset is measured from the chosen bone.
		mAttackRadius	= 1.0f;											// 攻撃半径
		mAttackOffset	= Vector3.zero;									// 攻撃位置オフセット
	}
}

/// <summary>
/// 敵に当たった時のエフェクトや音についてのテーブル.
/// </summary>
public struct HITMARK_TBL{
	/// <summary>
	/// A struct copies by value, so a table entry changed after lookup does not alter the stored
	/// row.
	/// </summary>
	public EffectManager.EFCNO mHitNo;						// ヒットのエフェクト番号。
	/// <summary>
	/// Sound effects are referenced by name string, not by index, unlike the effect numbers.
	/// </summary>
	public string mHitSe;									// 当たった時のSE。
	public EffectManager.EFCNO mGuradNo;					// ガードエフェクト番号。
	public string mGuardSe;									// ガード時のSE。

	public HITMARK_TBL(EffectManager.EFCNO HitNo, string HitSe, EffectManager.EFCNO GuradNo, string GuardSe){
		mHitNo		= HitNo;
		mHitSe		= HitSe;
		mGuradNo	= GuradNo;
		mGuardSe	= GuardSe;
	}
}
