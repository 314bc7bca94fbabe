/*
 * Simulates one fighter frame by frame and settles hits against the opponent mVsPlayer. Update
 * does nothing until loading and init_check are done, while paused, while a friend match waits for
 * synced input, or while the opponent's special camera holds this fighter. Otherwise it reads
 * input, turns toward the opponent, runs the handler for mMoveStatus and moves shells unless hit
 * stop is counting down. It then checks the round end, tests its own attack and shells against the
 * opponent, resolves pushing and stage limits, and records input history for double taps. HP, SP
 * gauge and combo live in SysManager.sPlayer at index mPlID.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 自機クラス.
/// One fighter. Each frame it takes its input bits (its pad, or the CPU brain PlayerEnemy), walks,
/// steps, dashes, jumps, crouches, guards and attacks, and applies the hits its moves and shells land
/// on mVsPlayer. Positions are in stage units (x across, y up; the ground is y 0). mDir 0 faces +x,
/// 1 faces -x. The input bits are those of GameIO: 1 up, 2 left, 4 down, 8 right, 16 punch,
/// 32 kick, 64 EX, 128 SP.
/// </summary>
public class Player : MonoBehaviour
{
	public enum MOVESTATUS
	{
		MOVESTATUS_IDLE = 0,	// 立ち・しゃがみ
		MOVESTATUS_WALK,		// 歩き
		MOVESTATUS_FSTEP,		// 前ステップ
		MOVESTATUS_BSTEP,		// 後ろステップ
		MOVESTATUS_DASH,		// ダッシュ
		MOVESTATUS_JUMP,		// ジャンプ
		MOVESTATUS_HOVER,		// 空中浮遊
		MOVESTATUS_ATTACK,		// 通常攻撃
		MOVESTATUS_JATTACK,		// ジャンプ攻撃
		MOVESTATUS_SPECIAL,		// 必殺技
		MOVESTATUS_EXSP,		// SPゲージ技
		MOVESTATUS_SUPER,		// 超必殺技
		MOVESTATUS_GUARD,		// ガード
		MOVESTATUS_GCRUSH,		// ガードクラッシュ
		MOVESTATUS_ATEMI,		// 当て身
		MOVESTATUS_NAGE,		// 投げ
		MOVESTATUS_NAGERARE,	// 投げられ
		MOVESTATUS_DAMAGE,		// やられ
		MOVESTATUS_PIYO,		// ピヨり
		MOVESTATUS_DEAD,		// KO
		MOVESTATUS_WIN,			// 勝利
		MOVESTATUS_LOSE,		// 敗北
		MOVESTATUS_APPEAR,		// 登場
	};

	/// <summary>
	/// キャラクター種別. The number is the fighter id (SysManager.ePlID).
	/// </summary>
	public enum PLAYER_TYPE
	{
		PL0000 = 0, PL0001, PL0002, PL0003, PL0004, PL0005, PL0006, PL0007, PL0008, PL0009,
		PL0010, PL0011, PL0012, PL0013, PL0014, PL0015, PL0016, PL0017, PL0018, PL0019,
		PL0020, PL0021, PL0022, PL0023, PL0024, PL0025, PL0026, PL0027, PL0028, PL0029,
		PL0030, PL0031, PL0032, PL0033, PL0034, PL0035, PL0036, PL0037, PL0038, PL0039,
		PL0040, PL0041, PL0042, PL0043, PL0044, PL0045, PL0046, PL0047, PL0048, PL0049,
		PL0050,
	};

	//------------------------------------------------------------
	// 定数
	//------------------------------------------------------------
	private const float	cFRAME		= 1.0f / 30.0f;	// 1フレームの時間
	/// <summary>
	/// Speeds are stage units per frame: 30 frames of walking forward cover 12 units.
	/// </summary>
	private const float	cWALK_F		= 0.4f;			// 前歩き速度
	private const float	cWALK_B		= 0.3f;			// 後ろ歩き速度
	private const float	cDASH		= 0.9f;			// ダッシュ速度
	private const float	cSTEP		= 0.8f;			// ステップ速度
	private const float	cJUMP_VX	= 0.4f;			// ジャンプ横速度
	private const float	cJUMP_VY	= 1.2f;			// ジャンプ初速
	/// <summary>
	/// Taken from the upward speed every frame; starting from cJUMP_VY 1.2, the speed runs out
	/// after about 15 frames, and that is the frame CheckJumpTop reports.
	/// </summary>
	private const float	cGRAVITY	= 0.08f;		// 重力
	private const float	cSTART_X	= 10.0f;		// ラウンド開始位置
	private const float	cSTAGE_X	= 40.0f;		// ステージ端
	/// <summary>
	/// push_check keeps the fighters at most this far apart.
	/// </summary>
	private const float	cVS_MAX		= 32.0f;		// 対戦相手との最大距離
	/// <summary>
	/// Standing bodies closer than this on x are pushed apart by push_check.
	/// </summary>
	private const float	cPUSH_W		= 4.0f;			// 押し合い幅
	private const float	cBODY_R		= 2.0f;			// やられ判定半径
	private const float	cBODY_H		= 10.0f;		// やられ判定高さ(立ち)
	private const float	cSIT_H		= 6.0f;			// やられ判定高さ(しゃがみ)
	private const float	cNAGE_LEN	= 8.0f;			// 投げ間合い
	private const float	cSHELL_SPEED= 0.9f;			// 弾速
	private const int	cSHELL_LIFE	= 45;			// 弾の寿命
	private const int	cSHELL_MAX	= 8;			// 弾の数
	/// <summary>
	/// After a direction is released, pressing it again within about this many frames counts as a
	/// double tap.
	/// </summary>
	private const int	cTAP_TIME	= 10;			// 二度押し受付
	private const int	cSTEP_TIME	= 8;			// ステップ時間
	private const int	cDASH_TIME	= 20;			// ダッシュ最大時間
	private const int	cATEMI_TIME	= 15;			// 当て身時間
	/// <summary>
	/// On a caught throw, damage lands on this frame and the thrower returns to idle at cNAGE_TIME.
	/// </summary>
	private const int	cNAGE_HIT	= 20;			// 投げダメージ発生
	private const int	cNAGE_TIME	= 40;			// 投げ時間
	private const int	cDOWN_TIME	= 30;			// ダウン時間
	private const int	cUKEMI_TIME	= 10;			// 受身時のダウン時間
	private const int	cWAKE_MUTEKI= 10;			// 起き上がり無敵
	private const int	cPIYO_TIME	= 60;			// ピヨり時間
	/// <summary>
	/// Guarded hits in a row that cause a guard crush; the fourth one breaks the guard.
	/// </summary>
	private const int	cGCRUSH_CNT	= 4;			// ガードクラッシュまでのガード回数
	private const int	cGCRUSH_TIME= 40;			// ガードクラッシュ時間
	private const int	cFINISH_TIME= 45;			// 勝敗モーション時間

	// 攻撃ID (PL_nnnn.hit の mAttackID)
	private const int	cATK_PUNCH	= 0;
	private const int	cATK_KICK	= 1;
	private const int	cATK_SPECIAL= 2;
	private const int	cATK_NAGE	= 3;
	private const int	cATK_EXSP	= 4;

	private const int	cPAD_U		= (int)GameIO.PAD.PAD_U;
	private const int	cPAD_L		= (int)GameIO.PAD.PAD_L;
	private const int	cPAD_D		= (int)GameIO.PAD.PAD_D;
	private const int	cPAD_R		= (int)GameIO.PAD.PAD_R;
	private const int	cBTN_P		= (int)GameIO.BUTTON.BUTTON_PUNCH;
	private const int	cBTN_K		= (int)GameIO.BUTTON.BUTTON_KICK;
	private const int	cBTN_EX		= (int)GameIO.BUTTON.BUTTON_EX;
	private const int	cBTN_SP		= (int)GameIO.BUTTON.BUTTON_SP;

	//------------------------------------------------------------
	// テーブル
	//------------------------------------------------------------
	// キャラクター別エフェクト(Game/EFnnnn の pef_{id:D2}{mNo:D2}); Weapon が光玉を呼び出す
	static EFFECT_LIFETIME_TBL[][] sEffectLifetimeTbl = create_effect_lifetime_tbl();

	static EFFECT_LIFETIME_TBL[][] create_effect_lifetime_tbl() {
		// One slot per fighter id, each empty at first; fighters left out have no table effects,
		// so CallEffectFromTable returns null for them.
		EFFECT_LIFETIME_TBL[][] tbl = new EFFECT_LIFETIME_TBL[(int)PLAYER_TYPE.PL0050 + 1][];
		for (int i = 0; i < tbl.Length; i++) {
			tbl[i] = new EFFECT_LIFETIME_TBL[0];
		}
		// 光玉: a negative life time keeps it until the weapon removes it
		tbl[(int)PLAYER_TYPE.PL0000] = new EFFECT_LIFETIME_TBL[]{ new EFFECT_LIFETIME_TBL(27, -1.0f) };
		tbl[(int)PLAYER_TYPE.PL0001] = new EFFECT_LIFETIME_TBL[]{ new EFFECT_LIFETIME_TBL(27, -1.0f) };
		tbl[(int)PLAYER_TYPE.PL0002] = new EFFECT_LIFETIME_TBL[]{ new EFFECT_LIFETIME_TBL(33, -1.0f) };
		tbl[(int)PLAYER_TYPE.PL0005] = new EFFECT_LIFETIME_TBL[]{ new EFFECT_LIFETIME_TBL(27, -1.0f) };
		tbl[(int)PLAYER_TYPE.PL0009] = new EFFECT_LIFETIME_TBL[]{ new EFFECT_LIFETIME_TBL(32, -1.0f) };
		tbl[(int)PLAYER_TYPE.PL0028] = new EFFECT_LIFETIME_TBL[]{ new EFFECT_LIFETIME_TBL(27, -1.0f) };
		tbl[(int)PLAYER_TYPE.PL0038] = new EFFECT_LIFETIME_TBL[]{ new EFFECT_LIFETIME_TBL(27, -1.0f) };
		return tbl;
	}

	// ヒットマーク(HMK_KIND 順)
	static HITMARK_TBL[] sHitMarkTbl = {
		new HITMARK_TBL(EffectManager.EFCNO.HitMark_S, "Se/Battle/btl_002_se", EffectManager.EFCNO.HitGuard_S, "Se/Battle/btl_011_se"),
		new HITMARK_TBL(EffectManager.EFCNO.HitMark_S, "Se/Battle/btl_004_se", EffectManager.EFCNO.HitGuard_S, "Se/Battle/btl_011_se"),
		new HITMARK_TBL(EffectManager.EFCNO.HitMark_L, "Se/Battle/btl_005_se", EffectManager.EFCNO.HitGuard_L, "Se/Battle/btl_012_se"),
	};

	//------------------------------------------------------------
	// フィールド
	//------------------------------------------------------------
	public PLAYER_TYPE		mPlType;		// キャラクター(プレハブで設定)
	/// <summary>
	/// Also the index into SysManager.sPlayer and into the GameIO pad arrays.
	/// </summary>
	public int				mPlID;			// 0:1P 1:2P
	public int				mDir;			// 向き 0:+x 1:-x
	public int				mDirNow;		// 相手のいる向き
	public int				mPress;			// 入力
	public int				mTrigger;		// 入力(押した瞬間)
	public int[]			mOldPrs;		// 方向入力履歴 [0]:前フレーム [1]:その前に押していた方向
	public Vector3			mPos;			// 位置
	public MOVESTATUS		mMoveStatus;	// 状態
	public bool				mEnemyFlag;		// コンピュータ操作
	public bool				mFinishFlag;	// 勝敗モーション終了
	/// <summary>
	/// Recomputed at the end of each Update; the opponent's is_threat reads it to decide whether a
	/// guard stance is possible.
	/// </summary>
	public bool				mAttackFlag;	// 攻撃中
	public bool				mJumpFlag;		// 空中
	public bool				mSitFlag;		// しゃがみ
	/// <summary>
	/// While above 0, is_hittable refuses every hit.
	/// </summary>
	public int				mMutekiTimer;	// 無敵時間
	public Shell[]			mShellWork;		// 弾
	public PlayerAttackWork	mAttackData;	// 攻撃ワーク
	public Weapon			mWeapon;		// 武器
	public Dictionary<int, string> mAnimName;	// モーション番号→クリップ名
	public Material			Material2P;		// 同キャラ対戦時の2P用マテリアル

	public Player			mVsPlayer	{ get; set; }	// 対戦相手
	public EffectManager	mEffMgr		{ get; set; }	// キャラクター別エフェクト
	public Animation		mAnimation	{ get; set; }	// モーション

	private PlayerEnemy		mEnemy;			// 敵思考
	private bool			mInit;
	private int				mTapTimer;		// 方向入力の継続フレーム
	/// <summary>
	/// Frames since the last set_status; hit, down and guard reactions start it below 0, so it
	/// reaches 0 when the reaction ends.
	/// </summary>
	private int				mTimer;			// 状態のフレーム
	/// <summary>
	/// While above 0, a frame only counts it down: state, shells, mTimer and the invincibility
	/// timer stay frozen, but round, hit and push checks still run.
	/// </summary>
	private int				mHitStop;		// ヒットストップ
	private Vector3			mVel;			// 移動量
	/// <summary>
	/// Frames of knockback slide left; a hit or guarded hit sets 6.
	/// </summary>
	private int				mPushTimer;		// のけぞり移動フレーム
	private bool			mDown;			// ダウン中
	private bool			mJumpTop;		// このフレームがジャンプ頂点
	private bool			mNageSuccess;	// 投げ成立
	private bool			mFinishSet;		// 勝敗状態へ移行済み
	/// <summary>
	/// Cleared once more than 60 neutral frames pass after the last guarded hit.
	/// </summary>
	private int				mGuardCount;	// 連続ガード回数
	private int				mGuardTimer;	// 最後のガードからのフレーム
	private PLAYER_MOTION	mMotion;
	private string			mAnimNameNow = "";

	//------------------------------------------------------------
	// 静的関数
	//------------------------------------------------------------
	public static EFFECT_LIFETIME_TBL[][] GetEffectLifetimeTbl() {
		return sEffectLifetimeTbl;
	}

	public static int GetMotionResourceLength() {
		return (int)PLAYER_MOTION.PLMOTION_MAX;
	}

	// モーションの読み込み先(-1:Game/PACOM 共有, 0:Game/PMnnnn キャラクター別)
	public static int GetMotionResourceType(int i) {
		return (i < (int)PLAYER_MOTION.PLMOTION_APPEAR) ? -1 : 0;
	}

	/// <summary>
	/// Clip name of a motion: shared motions are "com_&lt;motion&gt;", per-fighter ones
	/// "plNNNN_&lt;motion&gt;" (the motion name without PLMOTION_, lower case).
	/// </summary>
	public static string GetMotionAnimName(PLAYER_TYPE type, PLAYER_MOTION motion) {
		// PLMOTION_WALK_F gives com_walk_f, and PLMOTION_WIN for fighter 3 gives pl0003_win.
		string name = motion.ToString().Substring("PLMOTION_".Length).ToLower();
		if (GetMotionResourceType((int)motion) == -1) {
			return "com_" + name;
		}
		return string.Format("pl{0:D4}_{1}", (int)type, name);
	}

	// 同じキャラクター(同じモデル)か
	public static bool SameCharacterCheck(int a, int b) {
		return a == b;
	}

	//------------------------------------------------------------
	// 初期化
	//------------------------------------------------------------
	private void Awake() {
		// The prefab may lack EffectManager or Animation; each missing one is added so that later
		// calls always find it.
		mPos		= transform.position;
		mOldPrs		= new int[2];
		mShellWork	= new Shell[cSHELL_MAX];
		mAttackData	= new PlayerAttackWork();
		mWeapon		= new Weapon();
		mAnimName	= new Dictionary<int, string>();
		mEnemy		= new PlayerEnemy();
		mEffMgr		= GetComponent<EffectManager>();
		if (mEffMgr == null) {
			mEffMgr = gameObject.AddComponent<EffectManager>();
		}
		mAnimation	= GetComponent<Animation>();
		if (mAnimation == null) {
			mAnimation = gameObject.AddComponent<Animation>();
		}
	}

	/// <summary>
	/// Runs once GameManager has loaded both fighters (effects, weapon model, opponent link).
	/// </summary>
	private bool init_check() {
		// Until the opponent is linked every caller gets false and does nothing; the first success
		// sets up the brain, the start position and the weapon, and mInit keeps that from
		// happening again.
		if (mInit) {
			return true;
		}
		if (mVsPlayer == null) {
			return false;
		}
		mInit = true;
		mEnemy.InitEnemy(this);
		mEnemy.LoadEnemy(this);
		setup_start();
		mWeapon.InitWeapon(this);
		return true;
	}

	public void Exit() {
		mWeapon.ExitWeapon();
		for (int i = 0; i < cSHELL_MAX; i++) {
			mShellWork[i] = null;
		}
	}

	// ラウンド開始状態
	public void ResetPlayer() {
		if (init_check()) {
			setup_start();
		}
	}

	private void setup_start() {
		mAttackData.StopAttack();
		mAttackData.mPiyoGauge = 0;
		for (int i = 0; i < cSHELL_MAX; i++) {
			mShellWork[i] = null;
		}
		// 1P starts at x -10 facing +x, and 2P at x +10 facing -x.
		mPos = new Vector3((mPlID == 0) ? -cSTART_X : cSTART_X, 0.0f, 0.0f);
		mAttackData.mOldPushPos = mPos;
		mDir = mDirNow = (mPlID == 0) ? 0 : 1;
		mVel = Vector3.zero;
		mPress = mTrigger = 0;
		mOldPrs[0] = mOldPrs[1] = 0;
		mTapTimer = mHitStop = mPushTimer = mMutekiTimer = 0;
		mGuardCount = mGuardTimer = 0;
		mJumpFlag = mSitFlag = mAttackFlag = mFinishFlag = false;
		mDown = mJumpTop = mNageSuccess = mFinishSet = false;
		set_status(MOVESTATUS.MOVESTATUS_IDLE, PLAYER_MOTION.PLMOTION_NORMAL);
		mEnemy.InitEnemy(this);
		sync_transform();
	}

	public void SetupAppear() {
		if (init_check()) {
			setup_start();
			set_status(MOVESTATUS.MOVESTATUS_APPEAR, PLAYER_MOTION.PLMOTION_APPEAR);
		}
	}

	//------------------------------------------------------------
	// 外部から呼ばれる状態変更
	//------------------------------------------------------------
	public void SetupPiyo() {
		mAttackData.StopAttack();
		mAttackData.mPiyoGauge = 0;
		mSitFlag = false;
		set_status(MOVESTATUS.MOVESTATUS_PIYO, PLAYER_MOTION.PLMOTION_PIYO);
	}

	/// <summary>
	/// Starts the SP-gauge move and spends one stock. isSend: tell the peer in a friend match
	/// ("M,SP,id"); false when the peer's message started it.
	/// </summary>
	public void SetupExSP(bool isSend) {
		// Spends one stock and floors at 0: with a stock of 100, a gauge of 250 leaves 150 and a
		// gauge of 60 leaves 0.
		int sp = SysManager.sPlayer[mPlID].miSpGauge - GameManager.ciPLAYERSPGAUGEONE;
		SysManager.sPlayer[mPlID].miSpGauge = (sp > 0) ? sp : 0;
		start_move(cATK_EXSP, MOVESTATUS.MOVESTATUS_EXSP);
		if (GameManager.soCamera != null) {
			GameManager.soCamera.SetupSpCamera(this);
		}
		if (isSend) {
			send_message("SP");
		}
	}

	/// <summary>
	/// The throw has caught the opponent. isRecv: started by the peer's "M,NAGE" message, so it is
	/// not sent back.
	/// </summary>
	public void SetupNageSuccess(bool isRecv) {
		mAttackData.StopAttack();
		mNageSuccess = true;
		set_status(MOVESTATUS.MOVESTATUS_NAGE, PLAYER_MOTION.PLMOTION_NAGE);
		if (!isRecv) {
			send_message("NAGE");
		}
	}

	/// <summary>
	/// Puts the thrown fighter on the ground and stops it; in this state push_check pushes neither
	/// fighter and is_hittable refuses hits.
	/// </summary>
	public void SetupNagerare() {
		mAttackData.StopAttack();
		mSitFlag = false;
		mJumpFlag = false;
		mPos.y = 0.0f;
		mVel = Vector3.zero;
		set_status(MOVESTATUS.MOVESTATUS_NAGERARE, PLAYER_MOTION.PLMOTION_NAGERARE);
	}

	/// <summary>
	/// Starts a move by its attack id (0 punch, 1 kick, 2 special, 3 throw, 4 SP move); false when
	/// the fighter cannot act now or the move is not possible.
	/// </summary>
	public bool SetCommandFromAttackID(int attackId) {
		if (!init_check()) {
			return false;
		}
		bool air = mJumpFlag;
		// Only neutral, walk, dash, jump, a guard whose stun has ended, or an attack in its cancel
		// window accept a new move.
		switch (mMoveStatus) {
		case MOVESTATUS.MOVESTATUS_IDLE:
		case MOVESTATUS.MOVESTATUS_WALK:
		case MOVESTATUS.MOVESTATUS_DASH:
		case MOVESTATUS.MOVESTATUS_JUMP:
			break;
		case MOVESTATUS.MOVESTATUS_GUARD:
			// ガード硬直中は出せない
			if (mTimer <= 0 || mPushTimer > 0) {
				return false;
			}
			break;
		case MOVESTATUS.MOVESTATUS_ATTACK:
			if (!mAttackData.IsCancel()) {
				return false;
			}
			break;
		default:
			return false;
		}
		// In the air only punch, kick and special are allowed, and each plays as a jump attack.
		if (air) {
			if (attackId > cATK_SPECIAL) {
				return false;
			}
			return start_move(attackId, MOVESTATUS.MOVESTATUS_JATTACK);
		}
		switch (attackId) {
		case cATK_SPECIAL:
			return start_move(attackId, MOVESTATUS.MOVESTATUS_SPECIAL);
		case cATK_NAGE:
			return start_move(attackId, MOVESTATUS.MOVESTATUS_NAGE);
		case cATK_EXSP:
			// A gauge below one stock refuses the SP move.
			if (SysManager.sPlayer[mPlID].miSpGauge < GameManager.ciPLAYERSPGAUGEONE) {
				return false;
			}
			SetupExSP(true);
			return true;
		}
		return start_move(attackId, MOVESTATUS.MOVESTATUS_ATTACK);
	}

	// ジャンプ攻撃のコマンド(相手に向かう方向)
	public int SetCommandJpAttack() {
		return dir_fwd();
	}

	public bool CheckJumpTop() {
		return mJumpTop;
	}

	public string GetAnimNameNow() {
		return mAnimNameNow;
	}

	/// <summary>
	/// Plays the fighter's voice or sound number no, when its clip was loaded
	/// ("Voice/Battle/PLnnnn/plnnnn_vNN").
	/// </summary>
	public void CallSound(int no) {
		// With mPlType 3 and no 5 the key is Voice/Battle/PL0003/pl0003_v05; clips that were never
		// loaded are skipped without sound.
		string key = string.Format("Voice/Battle/PL{0:D4}/pl{0:D4}_v{1:D2}", (int)mPlType, no);
		if (SoundManager.sSEList.ContainsKey(key)) {
			SoundManager.CallVoice(key);
		}
	}

	/// <summary>
	/// Calls the effect whose number (mNo of the effect table) is no at the fighter's position.
	/// </summary>
	public PlayEffectScript CallEffectFromTable(int no) {
		// Calls the first table entry whose mNo equals no, at that entry's index, and only when
		// mEffMgr has an object there.
		EFFECT_LIFETIME_TBL[] tbl = sEffectLifetimeTbl[(int)mPlType];
		for (int i = 0; i < tbl.Length; i++) {
			if (tbl[i].mNo == no && mEffMgr.EffectObject != null && i < mEffMgr.EffectObject.Length) {
				return mEffMgr.CallEffect(i, mPos);
			}
		}
		return null;
	}

	/// <summary>
	/// True when a sphere (centre, radius) touches the body: an upright segment from the feet up to
	/// the standing or crouching height, of radius cBODY_R.
	/// </summary>
	public bool CheckBodyHit(Vector3 pos, float r) {
		// The sphere centre's height is clamped onto the body segment, and the x and y gaps are
		// compared with the sum of the radii. Standing at x 0, a sphere at (3, 12) of radius 1
		// clamps to y 10, so dx 3 and dy 2 give 13, more than 3 squared, and there is no hit.
		float top = mPos.y + (mSitFlag ? cSIT_H : cBODY_H);
		float y = pos.y;
		if (y < mPos.y) {
			y = mPos.y;
		} else if (y > top) {
			y = top;
		}
		float dx = pos.x - mPos.x;
		float dy = pos.y - y;
		float len = r + cBODY_R;
		return dx * dx + dy * dy <= len * len;
	}

	//------------------------------------------------------------
	// 毎フレーム
	//------------------------------------------------------------
	private void Update() {
		if (!SysManager.sLoadFlag || !init_check()) {
			return;
		}
		if (SysManager.IsPause()) {
			return;
		}
		// 通信対戦は両端の入力が揃ったフレームだけ進める
		if (is_friend_match() && !GameIO.sNetworkPad_Syncronize) {
			return;
		}
		// 相手の演出カメラ中は止まる
		if (GameManager.soCamera != null && GameManager.soCamera.IsStopInSpCamera(this)) {
			return;
		}

		read_input();
		mAttackData.mOldPushPos = mPos;
		// The 0.01 margin keeps the facing when both fighters share the same x, for example when
		// one is jumping over the other.
		if (mVsPlayer.mPos.x > mPos.x + 0.01f) {
			mDirNow = 0;
		} else if (mVsPlayer.mPos.x < mPos.x - 0.01f) {
			mDirNow = 1;
		}
		// Set again by move_air only on the frame the jump turns downward.
		mJumpTop = false;

		if (mHitStop > 0) {
			--mHitStop;
		} else {
			++mTimer;
			move_status();
			move_shell();
			if (mMutekiTimer > 0) {
				--mMutekiTimer;
			}
		}
		// Round end and hits are checked even during hit stop; pushing runs after all movement, so
		// the pair ends the frame apart and inside the stage.
		check_round();
		check_attack();
		push_check();
		// The history is written after this frame's handlers have read it, so move_neutral
		// compares the new press with earlier frames.
		update_old_prs();

		mAttackFlag = is_attack_status() && mAttackData.IsAttack();
		sync_transform();
		mWeapon.MoveWeapon();
	}

	private void read_input() {
		// A CPU fighter gets its input from its brain; a human's pad is read only in the MOVE
		// phase, and otherwise the input is cleared so that no move starts.
		if (mEnemyFlag) {
			mEnemy.ThinkEnemy();
		} else if (GameManager.sRNo[0] == GameManager.eRNO.MOVE) {
			mPress	 = GameIO.sGamePad_Press[mPlID];
			mTrigger = GameIO.sGamePad_Trigger[mPlID];
		} else {
			mPress = mTrigger = 0;
		}
	}

	// 方向入力履歴(二度押し判定用). An old direction is forgotten after cTAP_TIME frames.
	private void update_old_prs() {
		// Only the four direction bits are tracked, so buttons never affect taps.
		int dir = mPress & 0x0f;
		// Double tap on right: press gives [0]=8; release gives [0]=0 and [1]=8; pressing again
		// within cTAP_TIME frames lets move_neutral see 8 over 0 over 8 and start a dash.
		if (dir != mOldPrs[0]) {
			mOldPrs[1] = mOldPrs[0];
			mOldPrs[0] = dir;
			mTapTimer = 0;
		} else if (++mTapTimer > cTAP_TIME) {
			mOldPrs[1] = mOldPrs[0];
		}
	}

	private void move_status() {
		switch (mMoveStatus) {
		case MOVESTATUS.MOVESTATUS_IDLE:
		case MOVESTATUS.MOVESTATUS_WALK:
			move_neutral();
			break;
		case MOVESTATUS.MOVESTATUS_FSTEP:
		case MOVESTATUS.MOVESTATUS_BSTEP:
			// A step keeps its fixed speed for cSTEP_TIME frames: 8 frames at 0.8 cover 6.4 units.
			mPos.x += mVel.x;
			if (mTimer >= cSTEP_TIME) {
				set_idle();
			}
			break;
		case MOVESTATUS.MOVESTATUS_DASH:
			if (check_button()) {
				break;
			}
			// The dash goes on while forward is held, for frames 1 to 19 of the state, up to 17.1
			// units before the stage clamp.
			if ((mPress & dir_fwd()) != 0 && mTimer < cDASH_TIME) {
				mPos.x += cDASH * dir_sign();
			} else {
				set_idle();
			}
			break;
		case MOVESTATUS.MOVESTATUS_JUMP:
			// A punch in the air gives a jump punch, and a kick or EX gives a jump kick.
			if ((mTrigger & (cBTN_P | cBTN_K | cBTN_EX)) != 0) {
				SetCommandFromAttackID(((mTrigger & cBTN_P) != 0) ? cATK_PUNCH : cATK_KICK);
			}
			move_air();
			break;
		case MOVESTATUS.MOVESTATUS_JATTACK:
			move_attack();
			move_air();
			break;
		case MOVESTATUS.MOVESTATUS_ATTACK:
		case MOVESTATUS.MOVESTATUS_SPECIAL:
		case MOVESTATUS.MOVESTATUS_EXSP:
		case MOVESTATUS.MOVESTATUS_SUPER:
			move_attack();
			break;
		case MOVESTATUS.MOVESTATUS_NAGE:
			// A throw that has not caught plays as an ordinary attack; a caught throw follows the
			// fixed cNAGE_HIT and cNAGE_TIME timeline.
			if (!mNageSuccess) {
				move_attack();
			} else {
				if (mTimer == cNAGE_HIT) {
					mVsPlayer.nage_damage(this, mAttackData.SearchAttackID(cATK_NAGE));
				}
				if (mTimer >= cNAGE_TIME) {
					mNageSuccess = false;
					set_idle();
				}
			}
			break;
		case MOVESTATUS.MOVESTATUS_NAGERARE:
			// 投げた側が倒れさせる; a throw broken off ends here
			if (mTimer >= cNAGE_TIME + 10) {
				set_idle();
			}
			break;
		case MOVESTATUS.MOVESTATUS_ATEMI:
			if (mTimer >= cATEMI_TIME) {
				set_idle();
			}
			break;
		case MOVESTATUS.MOVESTATUS_GUARD:
			mSitFlag = (mPress & cPAD_D) != 0;
			if (mPushTimer > 0) {
				--mPushTimer;
				mPos.x += mVel.x;
			} else if (mTimer > 0 && (!is_threat() || !want_guard())) {
				set_idle();
			} else if (mTimer > 0) {
				check_button();
			}
			break;
		case MOVESTATUS.MOVESTATUS_GCRUSH:
			if (mTimer >= cGCRUSH_TIME) {
				set_idle();
			}
			break;
		case MOVESTATUS.MOVESTATUS_DAMAGE:
			move_damage();
			break;
		case MOVESTATUS.MOVESTATUS_PIYO:
			if (mTimer >= cPIYO_TIME) {
				set_idle();
			}
			break;
		case MOVESTATUS.MOVESTATUS_DEAD:
			// While falling, mTimer is held at 0, so the 45-frame finish count starts on landing.
			if (mJumpFlag) {
				move_fall();
				mTimer = 0;
			} else if (mTimer >= cFINISH_TIME) {
				mFinishFlag = true;
			}
			break;
		case MOVESTATUS.MOVESTATUS_WIN:
		case MOVESTATUS.MOVESTATUS_LOSE:
			if (mTimer >= cFINISH_TIME) {
				mFinishFlag = true;
			}
			break;
		}
	}

	// 立ち・歩き
	private void move_neutral() {
		mDir = mDirNow;
		mSitFlag = (mPress & cPAD_D) != 0;
		// The stun gauge drains by one each neutral frame.
		if (mAttackData.mPiyoGauge > 0) {
			--mAttackData.mPiyoGauge;
		}
		if (++mGuardTimer > 60) {
			mGuardCount = 0;
		}
		if (check_button()) {
			return;
		}
		// The guard stance needs an incoming attack or shell, guard input, and the two fighters
		// facing opposite ways.
		if (is_threat() && want_guard() && mDir != mVsPlayer.mDir) {
			set_status(MOVESTATUS.MOVESTATUS_GUARD, mSitFlag ? PLAYER_MOTION.PLMOTION_SIT_GUARD : PLAYER_MOTION.PLMOTION_GUARD);
			return;
		}

		int fwd = dir_fwd();
		int back = dir_back();
		// 二度押し: previous frame released, the one before held the same direction
		int dir = mPress & 0x0f;
		if (dir != 0 && dir != mOldPrs[0] && mOldPrs[0] == 0 && mOldPrs[1] == dir) {
			// A double tap on down-forward gives a forward step, on forward alone a dash, and on
			// back alone a back step; any other double tap falls through to the moves below.
			if ((dir & fwd) != 0 && (dir & cPAD_D) != 0) {
				mVel.x = cSTEP * dir_sign();
				set_status(MOVESTATUS.MOVESTATUS_FSTEP, PLAYER_MOTION.PLMOTION_STEP_F);
				return;
			} else if (dir == fwd) {
				set_status(MOVESTATUS.MOVESTATUS_DASH, PLAYER_MOTION.PLMOTION_DASH);
				return;
			} else if (dir == back) {
				mVel.x = -cSTEP * dir_sign();
				set_status(MOVESTATUS.MOVESTATUS_BSTEP, PLAYER_MOTION.PLMOTION_STEP_B);
				return;
			}
		}
		if ((mPress & cPAD_U) != 0) {
			mSitFlag = false;
			mJumpFlag = true;
			mVel.y = cJUMP_VY;
			// Jump drift follows the held direction: +0.4 toward the opponent for forward, -0.4
			// for back, and 0 for neither.
			mVel.x = ((mPress & fwd) != 0) ? cJUMP_VX * dir_sign() : ((mPress & back) != 0) ? -cJUMP_VX * dir_sign() : 0.0f;
			set_status(MOVESTATUS.MOVESTATUS_JUMP, PLAYER_MOTION.PLMOTION_JUMP);
			return;
		}
		// Crouching blocks walking.
		if (!mSitFlag && (mPress & fwd) != 0) {
			mPos.x += cWALK_F * dir_sign();
			// set_status_keep keeps mTimer and the motion while the walk goes on.
			set_status_keep(MOVESTATUS.MOVESTATUS_WALK, PLAYER_MOTION.PLMOTION_WALK_F);
		} else if (!mSitFlag && (mPress & back) != 0) {
			mPos.x -= cWALK_B * dir_sign();
			set_status_keep(MOVESTATUS.MOVESTATUS_WALK, PLAYER_MOTION.PLMOTION_WALK_B);
		} else {
			set_status_keep(MOVESTATUS.MOVESTATUS_IDLE, mSitFlag ? PLAYER_MOTION.PLMOTION_SIT : PLAYER_MOTION.PLMOTION_NORMAL);
		}
	}

	// ボタン入力から技を出す
	private bool check_button() {
		// Only buttons that went down this frame start moves.
		int btn = mTrigger & (cBTN_P | cBTN_K | cBTN_EX | cBTN_SP);
		if (btn == 0) {
			return false;
		}
		int dirs = (mPress | mTrigger) & 0x0f;
		// Priority runs SP, then EX (with back, the counter stance; otherwise the special), then
		// punch (forward within throw range gives a throw), then kick. An SP that fails falls
		// through to the others.
		if ((btn & cBTN_SP) != 0 && SetCommandFromAttackID(cATK_EXSP)) {
			return true;
		}
		if ((btn & cBTN_EX) != 0) {
			if ((dirs & dir_back()) != 0 && can_act()) {
				mAttackData.StopAttack();
				set_status(MOVESTATUS.MOVESTATUS_ATEMI, PLAYER_MOTION.PLMOTION_ATEMI);
				return true;
			}
			return SetCommandFromAttackID(cATK_SPECIAL);
		}
		if ((btn & cBTN_P) != 0) {
			// At 7 units apart with forward held, a punch becomes a throw attempt, which catches
			// only if its hit box connects in check_attack.
			if ((dirs & dir_fwd()) != 0 && Mathf.Abs(mVsPlayer.mPos.x - mPos.x) <= cNAGE_LEN) {
				return SetCommandFromAttackID(cATK_NAGE);
			}
			return SetCommandFromAttackID(cATK_PUNCH);
		}
		if ((btn & cBTN_K) != 0) {
			return SetCommandFromAttackID(cATK_KICK);
		}
		return false;
	}

	/// <summary>
	/// Unlike SetCommandFromAttackID, this allows the guard state without checking guard stun.
	/// </summary>
	private bool can_act() {
		return mMoveStatus == MOVESTATUS.MOVESTATUS_IDLE || mMoveStatus == MOVESTATUS.MOVESTATUS_WALK ||
			mMoveStatus == MOVESTATUS.MOVESTATUS_DASH || mMoveStatus == MOVESTATUS.MOVESTATUS_GUARD;
	}

	private bool start_move(int attackId, MOVESTATUS status) {
		if (!mAttackData.StartAttack(attackId)) {
			return false;
		}
		mSitFlag = false;
		// Jump attacks use the shared jump-attack motion; other moves use the motion from their
		// attack data.
		set_status(status, (status == MOVESTATUS.MOVESTATUS_JATTACK) ? PLAYER_MOTION.PLMOTION_JATTACK : mAttackData.GetMotion());
		return true;
	}

	// 技の進行
	private void move_attack() {
		// Advances the move by one frame of time; a non-null result is shell data to fire now.
		PLATTACK_DATA shell = mAttackData.Step(cFRAME);
		if (shell != null) {
			fire_shell(shell);
		}
		// Only normal attacks can be cancelled into another move, and only inside their cancel
		// window.
		if (mMoveStatus == MOVESTATUS.MOVESTATUS_ATTACK && mAttackData.IsCancel() && check_button()) {
			return;
		}
		if (mAttackData.IsEnd()) {
			mAttackData.StopAttack();
			// A move that ends in the air goes back to the jump, so move_air lands it.
			if (mJumpFlag) {
				set_status(MOVESTATUS.MOVESTATUS_JUMP, PLAYER_MOTION.PLMOTION_JUMP);
			} else {
				set_idle();
			}
		}
	}

	// 空中移動
	private void move_air() {
		float vy = mVel.y;
		move_fall();
		// The top is the frame on which the vertical speed turns from positive to not positive.
		if (vy > 0.0f && mVel.y <= 0.0f) {
			mJumpTop = true;
		}
		// Landing ends any jump attack at once.
		if (!mJumpFlag) {
			mAttackData.StopAttack();
			set_idle();
		}
	}

	private void move_fall() {
		mPos.x += mVel.x;
		mPos.y += mVel.y;
		mVel.y -= cGRAVITY;
		// Landing puts the fighter on the ground and clears both speeds.
		if (mPos.y <= 0.0f) {
			mPos.y = 0.0f;
			mVel = Vector3.zero;
			mJumpFlag = false;
		}
	}

	// やられ
	private void move_damage() {
		// A fighter hit in the air falls first and goes down on landing.
		if (mJumpFlag) {
			move_fall();
			if (!mJumpFlag) {
				setup_down();
			}
			return;
		}
		if (mPushTimer > 0) {
			--mPushTimer;
			mPos.x += mVel.x;
		}
		// mTimer counts up from minus the reaction (or down) time
		if (mTimer >= 0) {
			set_idle();
		}
	}

	private void setup_down() {
		mDown = true;
		int time = cDOWN_TIME;
		// A CPU fighter can recover quickly: 10 frames down instead of 30.
		if (mEnemyFlag && mEnemy.EmCheckUkemi()) {
			time = cUKEMI_TIME;
		}
		mTimer = -time;
		// Invincible through the down and 10 frames more: 30 + 10 = 40 frames after a normal down.
		mMutekiTimer = time + cWAKE_MUTEKI;
		play_motion(PLAYER_MOTION.PLMOTION_DOWN);
	}

	private void set_idle() {
		// Coming out of a hit, stun, throw or guard crush ends the opponent's combo, and a CPU
		// fighter is told it may counterattack.
		bool wake = mMoveStatus == MOVESTATUS.MOVESTATUS_DAMAGE || mMoveStatus == MOVESTATUS.MOVESTATUS_PIYO ||
			mMoveStatus == MOVESTATUS.MOVESTATUS_NAGERARE || mMoveStatus == MOVESTATUS.MOVESTATUS_GCRUSH;
		mVel = Vector3.zero;
		mPushTimer = 0;
		mDown = false;
		mDir = mDirNow;
		set_status(MOVESTATUS.MOVESTATUS_IDLE, PLAYER_MOTION.PLMOTION_NORMAL);
		if (wake) {
			// 相手のコンボ終了
			SysManager.sPlayer[mVsPlayer.mPlID].miReCombo = 0;
			if (mEnemyFlag) {
				mEnemy.SetReversal();
			}
		}
	}

	// 勝敗
	private void check_round() {
		GameManager.eRNO r0 = GameManager.sRNo[0];
		// Only the MOVE and FINISH phases decide KO and win poses.
		if (r0 != GameManager.eRNO.MOVE && r0 != GameManager.eRNO.FINISH) {
			return;
		}
		if (SysManager.sPlayer[mPlID].miHP <= 0 && mMoveStatus != MOVESTATUS.MOVESTATUS_DEAD) {
			setup_dead();
		}
		// The win or lose pose is set once, and only from idle, walk or guard outside hit stop; a
		// fighter in the middle of a move gets it after returning to idle.
		if (r0 == GameManager.eRNO.FINISH && !mFinishSet && mHitStop == 0 &&
			(mMoveStatus == MOVESTATUS.MOVESTATUS_IDLE || mMoveStatus == MOVESTATUS.MOVESTATUS_WALK ||
			 mMoveStatus == MOVESTATUS.MOVESTATUS_GUARD)) {
			mFinishSet = true;
			GameManager.eWINLOSE win = (mPlID == 0) ? GameManager.eWINLOSE.WIN1P : GameManager.eWINLOSE.WIN2P;
			if ((GameManager.sWinLose & win) != 0) {
				set_status(MOVESTATUS.MOVESTATUS_WIN, PLAYER_MOTION.PLMOTION_WIN);
			} else {
				set_status(MOVESTATUS.MOVESTATUS_LOSE, PLAYER_MOTION.PLMOTION_LOSE);
			}
		}
	}

	private void setup_dead() {
		mAttackData.StopAttack();
		mSitFlag = false;
		mFinishSet = true;
		// Upward speed is cut, so a fighter knocked out while rising falls at once.
		if (mJumpFlag && mVel.y > 0.0f) {
			mVel.y = 0.0f;
		}
		set_status(MOVESTATUS.MOVESTATUS_DEAD, PLAYER_MOTION.PLMOTION_DOWN);
	}

	//------------------------------------------------------------
	// 攻撃判定
	//------------------------------------------------------------
	private void check_attack() {
		// Attacks and shells can hit only during the MOVE phase.
		if (GameManager.sRNo[0] != GameManager.eRNO.MOVE) {
			return;
		}
		if (mAttackData.IsAttack() && is_attack_status()) {
			int k = mAttackData.FindHit(mPos, dir_sign(), mVsPlayer);
			if (k >= 0 && mVsPlayer.is_hittable()) {
				PLATTACK_DATA hit = mAttackData.GetHitData(k);
				mAttackData.SetHit(k);
				// During a throw, hit-box contact catches only a throwable opponent; otherwise
				// nothing happens.
				if (mMoveStatus == MOVESTATUS.MOVESTATUS_NAGE) {
					if (mVsPlayer.is_throwable()) {
						SetupNageSuccess(false);
						mVsPlayer.SetupNagerare();
					}
				} else {
					mVsPlayer.damage(this, hit, false);
				}
			}
		}
		for (int i = 0; i < cSHELL_MAX; i++) {
			Shell s = mShellWork[i];
			if (s == null) {
				continue;
			}
			// Shell direction is +1 when the shell is left of the opponent, whichever way the
			// thrower faces.
			int k = s.mAttackData.FindHit(s.mPos, (s.mPos.x < mVsPlayer.mPos.x) ? 1 : -1, mVsPlayer);
			if (k >= 0 && mVsPlayer.is_hittable()) {
				mVsPlayer.damage(this, s.mAttackData.GetHitData(k), true);
				// A shell is used up by its first hit.
				mShellWork[i] = null;
			}
		}
	}

	private bool is_hittable() {
		if (mMutekiTimer > 0) {
			return false;
		}
		switch (mMoveStatus) {
		case MOVESTATUS.MOVESTATUS_DEAD:
		case MOVESTATUS.MOVESTATUS_NAGERARE:
		case MOVESTATUS.MOVESTATUS_WIN:
		case MOVESTATUS.MOVESTATUS_LOSE:
		case MOVESTATUS.MOVESTATUS_APPEAR:
			return false;
		}
		return true;
	}

	private bool is_throwable() {
		return !mJumpFlag && mMoveStatus != MOVESTATUS.MOVESTATUS_DAMAGE && mMoveStatus != MOVESTATUS.MOVESTATUS_NAGE;
	}

	private bool is_attack_status() {
		switch (mMoveStatus) {
		case MOVESTATUS.MOVESTATUS_ATTACK:
		case MOVESTATUS.MOVESTATUS_JATTACK:
		case MOVESTATUS.MOVESTATUS_SPECIAL:
		case MOVESTATUS.MOVESTATUS_EXSP:
		case MOVESTATUS.MOVESTATUS_SUPER:
			return true;
		case MOVESTATUS.MOVESTATUS_NAGE:
			// Once the throw has caught, its hit boxes are no longer checked.
			return !mNageSuccess;
		}
		return false;
	}

	// 相手の攻撃が迫っている
	private bool is_threat() {
		// Any live shell of the opponent counts, however far away it is.
		if (mVsPlayer.mAttackFlag) {
			return true;
		}
		foreach (Shell s in mVsPlayer.mShellWork) {
			if (s != null) {
				return true;
			}
		}
		return false;
	}

	// ガード入力(後ろ・下); the CPU also asks its brain
	private bool want_guard() {
		if ((mPress & (dir_back() | cPAD_D)) != 0) {
			return true;
		}
		return mEnemyFlag && mEnemy.EmCheckGuard();
	}

	private bool is_guard(Player attacker, PLATTACK_DATA hit) {
		// Unguardable hits, hits in the air and hits while facing the same way as the attacker
		// cannot be guarded.
		if (hit.mGuardOk == 0 || mJumpFlag || mDir == attacker.mDir) {
			return false;
		}
		if (mMoveStatus != MOVESTATUS.MOVESTATUS_GUARD) {
			// Outside the guard state, only idle or walking with guard input held can guard.
			if ((mMoveStatus != MOVESTATUS.MOVESTATUS_IDLE && mMoveStatus != MOVESTATUS.MOVESTATUS_WALK) || !want_guard()) {
				return false;
			}
		}
		// 1:しゃがみガードのみ 2:立ちガードのみ 3:どちらでも
		switch (hit.mGuardOk) {
		case 1:
			return mSitFlag;
		case 2:
			return !mSitFlag;
		}
		return true;
	}

	/// <summary>
	/// Takes a hit of the attacker: guarded (chip damage), countered (ATEMI) or a clean hit that
	/// takes mAttackPow from HP, fills the attacker's SP gauge, counts the combo and builds the stun
	/// gauge.
	/// </summary>
	private void damage(Player attacker, PLATTACK_DATA hit, bool isShell) {
		int a = attacker.mPlID;
		int at = SysManager.sPlayer[a].miAT;
		// Knockback goes away from the attacker; an equal x counts as pushing toward +x.
		float away = (mPos.x >= attacker.mPos.x) ? 1.0f : -1.0f;
		// A hit mark out of range falls back to entry 0.
		HITMARK_TBL mark = sHitMarkTbl[((int)hit.mHitMark >= 0 && (int)hit.mHitMark < sHitMarkTbl.Length) ? (int)hit.mHitMark : 0];

		// 当て身
		if (mMoveStatus == MOVESTATUS.MOVESTATUS_ATEMI && !isShell && hit.mGuardOk != 0 && mTimer >= 2 && mTimer <= cATEMI_TIME - 3) {
			attacker.setup_damage(30, 0.0f, false);
			call_effect(EffectManager.EFCNO.AtemiMark);
			set_idle();
			return;
		}

		int dmg;
		if (is_guard(attacker, hit)) {
			// Chip damage is the attacker's AT percent of mKezuri with integer division: mKezuri
			// 10 at AT 120 gives 12. The attacker gets half the SP.
			dmg = hit.mKezuri * at / 100;
			add_sp(a, hit.mSPpoint / 2);
			mAttackData.StopAttack();
			mGuardTimer = 0;
			// The fourth guarded hit in a row breaks the guard instead of blocking.
			if (++mGuardCount >= cGCRUSH_CNT) {
				mGuardCount = 0;
				set_status(MOVESTATUS.MOVESTATUS_GCRUSH, PLAYER_MOTION.PLMOTION_DAMAGE);
				call_effect(EffectManager.EFCNO.GuradBreak_S);
			} else {
				set_status(MOVESTATUS.MOVESTATUS_GUARD, mSitFlag ? PLAYER_MOTION.PLMOTION_SIT_GUARD : PLAYER_MOTION.PLMOTION_GUARD);
				// Guard stun lasts the opponent's hit stop, and mHitBackGuard is spread over a
				// 6-frame slide.
				mTimer = -hit.mHitStopVs;
				mPushTimer = 6;
				mVel.x = away * hit.mHitBackGuard / 6.0f;
			}
			call_effect(mark.mGuradNo);
			SoundManager.CallSe(mark.mGuardSe);
		} else {
			// mAttackPow 50 at AT 100 takes 50 HP.
			dmg = hit.mAttackPow * at / 100;
			add_sp(a, hit.mSPpoint);
			if (SysManager.sPlayer[a].miComboTime <= 0) {
				SysManager.sPlayer[a].miReCombo = 0;
			}
			SysManager.AddCombo(a, 1);
			mAttackData.mPiyoGauge += hit.mPiyoPow;
			// A hit becomes a down when its type says so or when it lands in the air.
			bool down = hit.mDamageType == DT_KIND.DT_DOWN || mJumpFlag;
			// The reaction lasts 12 frames plus the hit stop, and the push is mHitBack away from
			// the attacker.
			setup_damage(12 + hit.mHitStopVs, away * hit.mHitBack, down);
			call_effect(mark.mHitNo);
			SoundManager.CallSe(mark.mHitSe);
		}

		// アイテムの無敵はダメージを受けない
		if (SysManager.sPlayer[mPlID].miInvinTime <= 0) {
			SysManager.sPlayer[mPlID].miHP -= dmg;
		}
		// Both sides freeze, each for its own hit stop time.
		attacker.mHitStop = hit.mHitStopMy;
		mHitStop = hit.mHitStopVs;

		if (SysManager.sPlayer[mPlID].miHP <= 0) {
			set_finish_kind(attacker, isShell);
			setup_dead();
			if (GameManager.soCamera != null) {
				GameManager.soCamera.SetupKoCamera();
			}
		} else if (mAttackData.mPiyoGauge >= PlayerData.PIYO_MAX && mMoveStatus == MOVESTATUS.MOVESTATUS_DAMAGE && !mJumpFlag && !mDown) {
			SetupPiyo();
			call_effect(EffectManager.EFCNO.Piyo);
		}
	}

	// 投げのダメージ(投げた側から)
	private void nage_damage(Player attacker, PLATTACK_DATA hit) {
		if (mMoveStatus != MOVESTATUS.MOVESTATUS_NAGERARE) {
			return;
		}
		int a = attacker.mPlID;
		// A missing hit entry does no damage, but the combo still counts.
		int dmg = (hit != null) ? hit.mAttackPow * SysManager.sPlayer[a].miAT / 100 : 0;
		if (hit != null) {
			add_sp(a, hit.mSPpoint);
		}
		SysManager.AddCombo(a, 1);
		if (SysManager.sPlayer[mPlID].miInvinTime <= 0) {
			SysManager.sPlayer[mPlID].miHP -= dmg;
		}
		SoundManager.CallSe(sHitMarkTbl[(int)HMK_KIND.HMK_L].mHitSe);
		if (SysManager.sPlayer[mPlID].miHP <= 0) {
			setup_dead();
			if (GameManager.soCamera != null) {
				GameManager.soCamera.SetupKoCamera();
			}
			return;
		}
		// A throw that does not KO always ends in a down.
		set_status(MOVESTATUS.MOVESTATUS_DAMAGE, PLAYER_MOTION.PLMOTION_DOWN);
		setup_down();
	}

	private void setup_damage(int time, float push, bool down) {
		mAttackData.StopAttack();
		mSitFlag = false;
		set_status(MOVESTATUS.MOVESTATUS_DAMAGE, down ? PLAYER_MOTION.PLMOTION_DOWN : PLAYER_MOTION.PLMOTION_DAMAGE);
		mTimer = -time;
		mPushTimer = 6;
		mVel.x = push / 6.0f;
		// On the ground the push is spread over 6 frames, so a hit back of 6 moves 1 unit per
		// frame; in the air the push is divided by 15 and a 0.5 rise is added, since move_fall
		// keeps applying x until landing.
		if (mJumpFlag || (down && mPos.y > 0.0f)) {
			// 空中では落下中ずっと流れるので弱める
			mJumpFlag = true;
			mVel.x = push / 15.0f;
			mVel.y = 0.5f;
		} else if (down) {
			setup_down();
		}
	}

	// KOの決まり方(チャレンジの条件)
	private void set_finish_kind(Player attacker, bool isShell) {
		// Flags how the KO happened: SP move, special or shell, in the air, or during a guard
		// crush.
		if (attacker.mMoveStatus == MOVESTATUS.MOVESTATUS_EXSP) {
			GameManager.sWinLose |= GameManager.eWINLOSE.SUPER;
		} else if (isShell || attacker.mMoveStatus == MOVESTATUS.MOVESTATUS_SPECIAL) {
			GameManager.sWinLose |= GameManager.eWINLOSE.EX;
		}
		if (mPos.y > 0.0f) {
			GameManager.sWinLose |= GameManager.eWINLOSE.FLYING;
		}
		if (mMoveStatus == MOVESTATUS.MOVESTATUS_GCRUSH) {
			GameManager.sWinLose |= GameManager.eWINLOSE.GUARDBREAK;
		}
	}

	/// <summary>
	/// The gauge is capped at its maximum.
	/// </summary>
	private static void add_sp(int p, int v) {
		int sp = SysManager.sPlayer[p].miSpGauge + v;
		SysManager.sPlayer[p].miSpGauge = (sp < GameManager.ciPLAYERSPGAUGEMAX) ? sp : GameManager.ciPLAYERSPGAUGEMAX;
	}

	//------------------------------------------------------------
	// 弾
	//------------------------------------------------------------
	private void fire_shell(PLATTACK_DATA hit) {
		// The first free slot of eight is used; when all eight are busy the shell is not fired.
		for (int i = 0; i < cSHELL_MAX; i++) {
			if (mShellWork[i] == null) {
				// The shell starts 4 units ahead and 6 units up.
				Vector3 pos = new Vector3(mPos.x + 4.0f * dir_sign(), mPos.y + 6.0f, 0.0f);
				mShellWork[i] = new Shell(pos, cSHELL_SPEED * dir_sign(), cSHELL_LIFE, hit);
				return;
			}
		}
	}

	private void move_shell() {
		for (int i = 0; i < cSHELL_MAX; i++) {
			// A shell is removed when Move reports its end or it is more than 50 units from the
			// centre.
			if (mShellWork[i] != null && (!mShellWork[i].Move(cFRAME) || Mathf.Abs(mShellWork[i].mPos.x) > cSTAGE_X + 10.0f)) {
				mShellWork[i] = null;
			}
		}
	}

	//------------------------------------------------------------
	// 位置
	//------------------------------------------------------------
	// 押し合いと移動範囲
	private void push_check() {
		float dx = mPos.x - mVsPlayer.mPos.x;
		// No pushing when one fighter's feet are at or above the other's standing height.
		bool over = mPos.y >= mVsPlayer.mPos.y + cBODY_H || mVsPlayer.mPos.y >= mPos.y + cBODY_H;
		if (!over && Mathf.Abs(dx) < cPUSH_W && mVsPlayer.mMoveStatus != MOVESTATUS.MOVESTATUS_NAGERARE &&
			mMoveStatus != MOVESTATUS.MOVESTATUS_NAGERARE) {
			// At an equal x the side comes from the facing.
			float side = (dx > 0.0f || (dx == 0.0f && mDir == 1)) ? 1.0f : -1.0f;
			// Each fighter moves half the overlap: at 1 unit apart each moves 1.5, leaving 4.
			float half = (cPUSH_W - Mathf.Abs(dx)) * 0.5f;
			mPos.x += side * half;
			mVsPlayer.mPos.x -= side * half;
			mVsPlayer.clamp_pos();
		}
		clamp_pos();
		// The maximum distance moves only this fighter, after the stage clamp.
		if (mPos.x - mVsPlayer.mPos.x > cVS_MAX) {
			mPos.x = mVsPlayer.mPos.x + cVS_MAX;
		} else if (mVsPlayer.mPos.x - mPos.x > cVS_MAX) {
			mPos.x = mVsPlayer.mPos.x - cVS_MAX;
		}
	}

	private void clamp_pos() {
		mPos.x = Mathf.Clamp(mPos.x, -cSTAGE_X, cSTAGE_X);
	}

	private void sync_transform() {
		transform.position = mPos;
		transform.rotation = Quaternion.Euler(0.0f, (mDir == 0) ? 90.0f : -90.0f, 0.0f);
	}

	//------------------------------------------------------------
	// 補助
	//------------------------------------------------------------
	private int dir_sign() {
		// dir_sign follows mDir, the facing of the current move, while dir_fwd and dir_back follow
		// mDirNow, where the opponent is; they can differ in the middle of a move.
		return (mDir == 0) ? 1 : -1;
	}

	private int dir_fwd() {
		return (mDirNow == 0) ? cPAD_R : cPAD_L;
	}

	private int dir_back() {
		return (mDirNow == 0) ? cPAD_L : cPAD_R;
	}

	private static bool is_friend_match() {
		return SysManager.sGameMode == SysManager.eGAMEMODE.VS && SysManager.sGameSubMode == SysManager.eGAMESUBMODE.VS_FRIEND;
	}

	// 通信対戦の相手に通知(手元で操作している側だけ)
	private void send_message(string kind) {
		// Sent only by the fighter this device controls, so each event crosses the link once.
		if (is_friend_match() && mPlID == GameIO.sGamePad_PadID && GameManager.sBluetoothManager != null) {
			GameManager.sBluetoothManager.sendMessage("M," + kind + "," + mPlID);
		}
	}

	private void set_status(MOVESTATUS status, PLAYER_MOTION motion) {
		mMoveStatus = status;
		mTimer = 0;
		play_motion(motion);
	}

	// 同じ状態なら経過フレームを保つ
	private void set_status_keep(MOVESTATUS status, PLAYER_MOTION motion) {
		if (mMoveStatus != status) {
			mMoveStatus = status;
			mTimer = 0;
		}
		if (mMotion != motion) {
			play_motion(motion);
		}
	}

	/// <summary>
	/// A clip plays only when its name was registered in mAnimName; otherwise only the derived name
	/// is stored for GetAnimNameNow.
	/// </summary>
	private void play_motion(PLAYER_MOTION motion) {
		mMotion = motion;
		string name;
		if (mAnimName.TryGetValue((int)motion, out name)) {
			mAnimation.Play(name);
		} else {
			name = GetMotionAnimName(mPlType, motion);
		}
		mAnimNameNow = name;
	}

	private void call_effect(EffectManager.EFCNO no) {
		EffectManager mgr = GameManager.sEffMgr;
		// The effect plays only when the shared manager has loaded an object for no; it appears 6
		// units above the feet.
		if (mgr != null && mgr.EffectPlayerObject != null && mgr.EffectObject != null && (int)no >= 0 && (int)no < mgr.EffectObject.Length) {
			mgr.CallEffect(mgr.EffectObject[(int)no], 0.5f, new Vector3(mPos.x, mPos.y + 6.0f, 0.0f));
		}
	}
}
