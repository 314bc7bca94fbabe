/*
 * Drives a computer-controlled fighter: it loads per-opponent behaviour weights and per-character
 * attack lists from JSON text assets, then on each ThinkEnemy call turns the match situation into
 * button bits written to the parent Player's mPress and mTrigger. LoadEnemy and InitEnemy must
 * both run before ThinkEnemy, because the first fills mEmData and mEmTypeTbl and the second sets
 * mParent. ThinkEnemy measures the distance to the opponent, decides whether an incoming hit needs
 * answering and picks a row of weights from the remaining time and health. It then runs small
 * state machines for reversal, waiting, interception, guarding, idling and attacking, each keeping
 * its step in its own Rno field. All of them share mEmTimer and the difficulty value mNowNando,
 * which AddNando moves during the match; it scales reaction delays and the chance that a chosen
 * attack is actually sent.
 */
using UnityEngine;

using MiniJSON;
using System.Collections.Generic;

/// <summary>
/// プレイヤー敵関連クラス
/// </summary>
public class PlayerEnemy {
	//------------------------------------------------------------
	// テーブル
	//------------------------------------------------------------
	static int[] sDiffcultAddPer =
	{
		50,		// ０：普通
		60,		// １：やや普通Ｐ
		70,		// ２：やや強い
		80,		// ３：やや強いＰ
		90,		// ４：とても強い
		100,	// ５：とても強いＰ
		100,	// ６：神
		100,	// ７：上上
		100,	// ８：上下
		110,	// ９：鬼
		110		// Ａ：裏
	};


	//------------------------------------------------------------
	// プレイヤーオブジェクトへのリンク
	//------------------------------------------------------------
	private Player mParent;


	//------------------------------------------------------------
	// フィールド
	//------------------------------------------------------------
	private int			mEmOldIO;			// キー情報
	/// <summary>
	/// Single countdown in seconds shared by every sub-state machine; whichever step is active
	/// subtracts Time.deltaTime from it, so starting a new timed step overwrites any other pending
	/// countdown.
	/// </summary>
	private float		mEmTimer;			// タイマー

	/// <summary>
	/// Step numbers of the sub-state machines. 0 is the entry step that rolls a new decision, and
	/// every attack setter zeroes all of them, so the next idle pass starts fresh. mEmWaitRno 2
	/// means the pause is finished, and wait_check then passes straight through.
	/// </summary>
	private int			mEmMoveRno;			// 移動情報
	private int			mEmAtckRno;			// 攻撃情報
	/// <summary>
	/// Guard steps: 1 chose not to guard, 2 and 3 are guard holds (3 keeps bit 4 pressed), 4 hands
	/// the decision to EmCheckGuard's projectile test, and 5 and 6 hold the counter input chosen in
	/// gurad_check.
	/// </summary>
	private int			mEmGuardRno;		// 防御情報
	/// <summary>
	/// eye_check rolls only while this is 0 and then moves it to 1, so there is one interception
	/// roll per reset of the sub-states.
	/// </summary>
	private int			mEmEyeRno;			// 迎撃情報
	private int			mEmWaitRno;			// 溜め情報

	/// <summary>
	/// Horizontal distance to the opponent, recomputed at the start of each ThinkEnemy pass; every
	/// distance band in attack_check, eye_check and the setters compares against it.
	/// </summary>
	private float		mNowLength;			// 距離情報
	/// <summary>
	/// Last id drawn by a setter. -1 is a table entry meaning no attack, which the callers answer
	/// with a forward jump. It keeps its old value whenever a setter returns before drawing.
	/// </summary>
	private int			mAttackID;			// 攻撃ID
	/// <summary>
	/// Set from outside by SetReversal and cleared at the end of each ThinkEnemy pass that reaches
	/// the state switch, so reversal_check sees it for exactly one thinking pass in the MOVE phase.
	/// </summary>
	private bool		mReversalFlag;		// リバーサルチェック要求フラグ
	/// <summary>
	/// True when this pass should react to the opponent's attack; ThinkEnemy recomputes it before
	/// any sub-state runs.
	/// </summary>
	private bool		mAttackCheck;		// 攻撃チェック状態
	/// <summary>
	/// Next hit of the opponent's current attack, or null; its mGuardOk value selects which guard
	/// hold is used.
	/// </summary>
	private PLATTACK_DATA mNextData;		// 相手の攻撃データ情報

	/// <summary>
	/// Index into sDiffcultAddPer, so it must stay within 0 to 10.
	/// </summary>
	private int			mSysNando;			// 敵難度（システムが決めたもの）
	/// <summary>
	/// Difficulty times 100, clamped to 0..25500; the code divides by 100 to get a level of 0..255.
	/// Example: mNando 30 in the data gives 3000, which is level 30.
	/// </summary>
	private int			mNowNando;			// 敵難度（初期値+プレイヤーの立ち回り結果）

	/// <summary>
	/// Row index into mEmData.mEmDataTbl, chosen by calc_transition on every pass.
	/// </summary>
	private int			mNowTransition;		// 現在の移動遷移
	private EnemyData	mEmData;			// 敵データ
	/// <summary>
	/// Per-character attack id lists, indexed by mEmData.mType.
	/// </summary>
	private EnemyTypeTbl[]	mEmTypeTbl;		// 敵キャラクター別　撃データ
	private Player.MOVESTATUS mOldMoveStatus;// 前回の行動状態


	/// <summary>
	/// コンストラクタ
	/// </summary>
	public PlayerEnemy() {
	}


	//****************************************************************
	/// <summary>
	/// 敵思考情報を読み込む
	/// </summary>
	/// <param name="parent">親プレイヤーのクラス</param>
	//****************************************************************
	public void LoadEnemy( Player parent ) {
		// Only enemy-controlled players load behaviour data; for the others mEmData stays null,
		// and ThinkEnemy reads it through calc_transition.
		if( !parent.mEnemyFlag ) return;

		// Filename
		string path, file;
		TextAsset	text;
		// In challenge mode the behaviour file is named by the challenge's enemy type in seven
		// digits, so type 12 loads ce0000012.
		if( SysManager.sGameMode == SysManager.eGAMEMODE.CHALLENGE ) {
			// 挑戦ファイル
			path = "Game/Prefabs/Enemy/Challenge/";
			file = path + string.Format( "ce{0:D7}", SysManager.sChallengeInfo.miEmType );
			text = Resources.Load( file, typeof( TextAsset ) ) as TextAsset;
			// A missing asset falls back to the ce0000000 default, and text.text is read below
			// without a further check.
			if( text == null ) {
				// NoData
				file = path + "ce0000000";
				text = Resources.Load( file, typeof( TextAsset ) ) as TextAsset;
			}
		} else {
			// 戦ファイル
			path = "Game/Prefabs/Enemy/Single/";
			int cpuType;
			// Opponent index 7 is replaced by 8 when this player is PL0001, so that pairing loads
			// the index 8 file instead.
			if ( SysManager.sSingleIndex == 7 && parent.mPlType == Player.PLAYER_TYPE.PL0001 )	// ケンの敵にケンが出るので代用
				cpuType = 8;
			else
				cpuType = SysManager.sSingleIndex;

			// The name joins the difficulty index in four digits and the opponent index in three:
			// sDiffIndex 2 with cpuType 5 gives se0002005.
			file = path + string.Format( "se{0:D4}{1:D3}", SysManager.sDiffIndex, cpuType );
			text = Resources.Load( file, typeof( TextAsset ) ) as TextAsset;
			if( text == null ) {
				// NoData
				file = path + "se0000000";
				text = Resources.Load( file, typeof( TextAsset ) ) as TextAsset;
			}
		}
		mEmData = Json2EnemyData( text.text );


		// 攻撃データ
		path = "Game/Prefabs/Enemy/";
		// Attack lists are chosen by the player's own type number, so type 1 loads PL0001.
		file = path + string.Format( "PL{0:D4}", ( int ) parent.mPlType );
		text = Resources.Load( file, typeof( TextAsset ) ) as TextAsset;
		mEmTypeTbl = Json2EnemyTypeTbl( text.text );


		// 敵の強さを格納
		if( SysManager.sGameMode == SysManager.eGAMEMODE.CHALLENGE ) {
			// mSysNando later indexes sDiffcultAddPer in AddNando, so these sources must yield
			// 0..10.
			mSysNando = SysManager.sChallengeInfo.miDiffIndex;
		} else {
			mSysNando = SysManager.sDifficult;
		}
		// Difficulty is stored times 100 so that AddNando can add fractions of a level. Clamping
		// keeps the level mNowNando / 100 within 0..255, the range the jump roll and the delay
		// sine are built for.
		mNowNando = mEmData.mNando * 100;
		if( mNowNando > 25500 ) mNowNando = 25500;
		if( mNowNando < 0 ) mNowNando = 0;
	}


	//****************************************************************
	/// <summary>
	/// 敵の初期化
	/// </summary>
	/// <param name="parent">親プレイヤーのクラス</param>
	//****************************************************************
	public void InitEnemy( Player parent ) {
		// mParent is stored even for players without mEnemyFlag, and LoadEnemy does not set it, so
		// InitEnemy has to run before the first ThinkEnemy.
		mParent = parent;

		// Clears every sub-state so the first thinking pass starts from the entry steps. mNowNando
		// and the loaded data are not touched, so calling this again keeps the difficulty reached
		// so far.
		mEmTimer = 0.0f;
		mEmOldIO = 0;
		mEmMoveRno = 0;
		mEmAtckRno = 0;
		mEmGuardRno = 0;
		mEmEyeRno = 0;
		mEmWaitRno = 0;
		mAttackID = 0;
		mNowTransition = 0;

		if( !parent.mEnemyFlag ) return;
	}


	//****************************************************************
	/// <summary>
	/// 敵思考実行
	/// </summary>
	//****************************************************************
	public void ThinkEnemy() {

		// コマンドのリセット
		mParent.mPress = 0;
		mParent.mTrigger = 0;
		// Outside the MOVE phase nothing else runs: the buttons stay cleared and mReversalFlag
		// survives until the next MOVE pass.
		if ( GameManager.sRNo[0] != GameManager.eRNO.MOVE )
			return;


		// プレイヤーとの距離を計測する
		mNowLength = 0;
		if( mParent.mVsPlayer != null ) {
			// Only the x axis counts, so height differences during jumps do not change the
			// distance bands.
			mNowLength = Mathf.Abs( mParent.mPos.x - mParent.mVsPlayer.mPos.x );
		}


		// 攻撃チェックを行う
		mAttackCheck = false;
		mNextData = null;
		// The check runs only while the opponent is attacking. It becomes true when a hit is still
		// coming, or when a roll of 0..99 exceeds level + 50. At level 0 that happens on 49 of 100
		// rolls; from level 49 up the roll never exceeds it, so only a pending hit counts.
		if( mParent.mVsPlayer.mAttackFlag ) {
			if( mParent.mVsPlayer.mAttackData != null ) {
				mNextData = mParent.mVsPlayer.mAttackData.SearchNextHit();
			}
			if( mNowNando / 100 + 50 < UnityEngine.Random.Range( 0, 100 ) ) {
				mAttackCheck = true;
			} else if( mNextData != null ) {
				mAttackCheck = true;
			}
		}


		// 状況確認して、移動状態を判定する
		calc_transition();


		// 状態別の処理
		switch( mParent.mMoveStatus ) {
		//--------------------------------------------
		// 自分も対戦相手も動けない時の状態
		//--------------------------------------------
		case Player.MOVESTATUS.MOVESTATUS_PIYO:
		case Player.MOVESTATUS.MOVESTATUS_DEAD:
		case Player.MOVESTATUS.MOVESTATUS_APPEAR:
		case Player.MOVESTATUS.MOVESTATUS_WIN:
		case Player.MOVESTATUS.MOVESTATUS_LOSE:
		default:
			// Stunned, dead, entry and round-end states cancel every plan and mark the wait
			// finished (2), so idle thinking resumes without an extra pause.
			mEmTimer = 0.0f;
			mEmOldIO = 0;
			mEmMoveRno = 0;
			mEmAtckRno = 0;
			mEmGuardRno = 0;
			mEmEyeRno = 0;
			mEmWaitRno = 2;
			break;


		//--------------------------------------------
		// 権限を持ってない状態行動可能
		//--------------------------------------------
		case Player.MOVESTATUS.MOVESTATUS_DAMAGE:
			// Taking damage cancels any plan in progress the same way, again skipping the next
			// pause.
			mEmTimer = 0.0f;
			mEmOldIO = 0;
			mEmMoveRno = 0;
			mEmAtckRno = 0;
			mEmGuardRno = 0;
			mEmEyeRno = 0;
			mEmWaitRno = 2;
			break;


		//--------------------------------------------
		// 権限を持ってる状態
		//--------------------------------------------
		case Player.MOVESTATUS.MOVESTATUS_IDLE:
			// In idle the checks run in priority order, and the first that returns true ends the
			// pass. gurad_check and eye_check can also change their step and return false, which
			// lets the later checks still act in the same pass.
			if( reversal_check() ) break;
			if( wait_check() ) break;
			if( eye_check() ) break;		// リバーサル推測型
			if( gurad_check() ) break;
			if( move_check() ) break;
			if( attack_check() ) break;
			break;

		// While walking only interception, guarding and attack_check run; attack_check continues
		// whichever attack step is active, such as the walking steps 10, 11, 23, 25 and 33.
		case Player.MOVESTATUS.MOVESTATUS_WALK:
			if( eye_check() ) break;		// リバーサル推測型
			if( gurad_check() ) break;
			if( attack_check() ) break;
			break;

		// Steps get no thinking at all; the attack steps that follow a step or jump wait for idle
		// inside attack_check.
		case Player.MOVESTATUS.MOVESTATUS_FSTEP:
			break;

		case Player.MOVESTATUS.MOVESTATUS_BSTEP:
			break;

		case Player.MOVESTATUS.MOVESTATUS_DASH:
			// During a dash only attack_check runs, which is where the dash steps 22 and 32 count
			// down.
			if( attack_check() ) break;
			break;

		case Player.MOVESTATUS.MOVESTATUS_JUMP:
			// At the top of a jump an attack is tried with chance level/256, since haba must be
			// below the level. Within 15 units it adds 16, within 25 adds 32; haba under 128 then
			// adds 64 and the parent's jump attack command, and 128..159 adds 128. Example: level
			// 200, haba 140 and distance 20 give 32 | 128.
			if( mParent.CheckJumpTop() ) {
				int haba = UnityEngine.Random.Range( 0, 256 );
				if( mNowNando / 100 > haba ) {
					if( mNowLength <= 15 ) {
						mParent.mTrigger |= 16;
					} else if( mNowLength <= 25 ) {
						mParent.mTrigger |= 32;
					}
					if( haba < 128 ) {
						mParent.mTrigger |= 64;
						mParent.mPress |= mParent.SetCommandJpAttack();											// コマンドでは難易度が関係ない
						// The delay is the sine of an integer angle 90 * (255 - level) / 255
						// degrees: level 0 gives 90° and 1.0 s, level 127 gives 45° and about 0.71
						// s, and level 255 gives 0 s. Every thinking delay below uses this formula
						// with its own scale factor.
						mEmTimer = 1.0f * Mathf.Sin( 90 * ( 255 - mNowNando / 100 ) / 255 * Mathf.Deg2Rad );	// 思考時間の変更
					} else if( haba < 160 ) {
						mParent.mTrigger |= 128;																// 必殺技ジャンプ攻撃（その他）
						mEmTimer = 1.0f * Mathf.Sin( 90 * ( 255 - mNowNando / 100 ) / 255 * Mathf.Deg2Rad );	// 思考時間の変更
					}
				}
			}
			break;			//switch文中の[case文]から抜ける
		case Player.MOVESTATUS.MOVESTATUS_HOVER:
			// Within 20 units the fighter only presses bit 2 (mDir 0) or bit 8. Farther away, once
			// the timer runs out it rolls 0..8: 16 for 0-3, 32 for 4-6, 64 for 7 and 128 for 8.
			mEmTimer -= Time.deltaTime;
			if( mNowLength < 20.0f ) {
				if( mParent.mDir == 0 ) {
					mParent.mPress |= 2;
				} else {
					mParent.mPress |= 8;
				}
			} else if( mEmTimer <= 0.0f ) {
				switch( UnityEngine.Random.Range( 0, 9 ) ) {
				default:
				case 0:
					mParent.mTrigger |= 16;
					break;
				case 1:
					mParent.mTrigger |= 16;
					break;
				case 2:
					mParent.mTrigger |= 16;
					break;
				case 3:
					mParent.mTrigger |= 16;
					break;
				case 4:
					mParent.mTrigger |= 32;
					break;
				case 5:
					mParent.mTrigger |= 32;
					break;
				case 6:
					mParent.mTrigger |= 32;
					break;
				case 7:
					mParent.mTrigger |= 64;
					break;
				case 8:
					mParent.mTrigger |= 128;
					break;
				}
				mEmTimer = 1.0f * Mathf.Sin( 90 * ( 255 - mNowNando / 100 ) / 255 * Mathf.Deg2Rad );	// 思考時間の変更
			} else {
				// While the timer is still running, the sub-states are cleared on each pass and
				// nothing is pressed.
				mEmOldIO = 0;
				mEmMoveRno = 0;
				mEmAtckRno = 0;
				mEmGuardRno = 0;
				mEmEyeRno = 0;
				mEmWaitRno = 0;
			}
			break;			//switch文中の[case文]から抜ける

		case Player.MOVESTATUS.MOVESTATUS_ATTACK:
		case Player.MOVESTATUS.MOVESTATUS_SPECIAL:
		case Player.MOVESTATUS.MOVESTATUS_EXSP:
		case Player.MOVESTATUS.MOVESTATUS_SUPER:
			// During the fighter's own attacks the timer gates the follow-up buttons; until it
			// runs out the sub-states are cleared and nothing is pressed.
			mEmTimer -= Time.deltaTime;
			if( mEmTimer <= 0.0f ) {
				// This follow-up roll during attacks gives 16 in 6/16 of cases, 32 in 6/16, and
				// one case each for 18, 24, 34 and 40. The cooldown here is six times the base sine.
				switch( UnityEngine.Random.Range( 0, 16 ) ) {
				default:
				case 0:
					mParent.mTrigger |= 16;				// 革命の小パンチ（通常弱攻撃）
					break;
				case 1:
					mParent.mTrigger |= 16;				// ない？
					break;
				case 2:
					mParent.mTrigger |= 16;				// ない？
					break;
				case 3:
					mParent.mTrigger |= 16;				// 革命の小パンチ（通常弱攻撃）
					break;
				case 4:
					mParent.mTrigger |= 16;				// ない？
					break;
				case 5:
					mParent.mTrigger |= 16;				// ない？
					break;
				case 6:
					mParent.mTrigger |= 18;				// 革命の小キック（通常強攻撃）
					break;
				case 7:
					mParent.mTrigger |= 24;				// ない？△＋×（リーチ標準全体モードチェンジ構え）
					break;			  
				case 8:
					mParent.mTrigger |= 32;				// 浸しの革命拳：必　特射出技（通常中攻撃）
					break;
				case 9:
					mParent.mTrigger |= 32;				// ない？
					break;
				case 10:
					mParent.mTrigger |= 32;				// ない？
					break;
				case 11:
					mParent.mTrigger |= 32;				// ない？
					break;
				case 12:
					mParent.mTrigger |= 32;				// ない？
					break;
				case 13:
					mParent.mTrigger |= 32;				// ない？
					break;
				case 14:
					mParent.mTrigger |= 34;				// 裁きの革命拳：必　特射出技（通常強攻撃）
					break;
				case 15:
					mParent.mTrigger |= 40;				// 革命の軌跡：必　特射出技（通常必殺技）
					break;
				}
				mEmTimer = 6.0f * Mathf.Sin( 90 * ( 255 - mNowNando / 100 ) / 255 * Mathf.Deg2Rad );	// 思考時間の変更
			} else {
				mEmOldIO = 0;
				mEmMoveRno = 0;
				mEmAtckRno = 0;
				mEmGuardRno = 0;
				mEmEyeRno = 0;
				mEmWaitRno = 0;
			}
			break;			//switch文中の[case文]から抜ける

		case Player.MOVESTATUS.MOVESTATUS_JATTACK:
		case Player.MOVESTATUS.MOVESTATUS_GCRUSH:
		case Player.MOVESTATUS.MOVESTATUS_ATEMI:
		case Player.MOVESTATUS.MOVESTATUS_NAGE:
			// These statuses cancel all plans and leave mEmWaitRno at 0, so back in idle
			// wait_check rolls a fresh pause first.
			mEmTimer = 0.0f;
			mEmOldIO = 0;
			mEmMoveRno = 0;
			mEmAtckRno = 0;
			mEmGuardRno = 0;
			mEmEyeRno = 0;
			mEmWaitRno = 0;
			break;			//switch文中の[case文]から抜ける

		// While guarding against an incoming attack, mGuardOk picks the hold: 1 holds bit 4 (step
		// 3), other values below 3 hold nothing (step 2), and 3 switches to the projectile check
		// (step 4) and breaks with mPress still at its cleared 0. A null mNextData also leaves
		// mPress at 0.
		case Player.MOVESTATUS.MOVESTATUS_GUARD:
			if( mAttackCheck ) {
				if( mNextData == null ) break;
				if( mNextData.mGuardOk == 1 ) {
					mEmOldIO = 4;
					mEmGuardRno = 3;
				} else if( mNextData.mGuardOk < 3 ) {
					mEmOldIO = 0;
					mEmGuardRno = 2;
				} else if( mNextData.mGuardOk == 3 ) {
					mEmGuardRno = 4;
					break;
				}
			} else {
				// With no attack to react to, the guard is kept only in step 4 while EmCheckGuard
				// still sees a colliding projectile; otherwise everything resets with the wait
				// marked finished.
				if( mEmGuardRno != 4 || !EmCheckGuard() ) {
					mEmTimer = 0.0f;
					mEmOldIO = 0;
					mEmMoveRno = 0;
					mEmAtckRno = 0;
					mEmGuardRno = 0;
					mEmEyeRno = 0;
					mEmWaitRno = 2;
				}
			}
			// Only bit 4 of the stored pattern reaches the buttons, replacing mPress entirely.
			mParent.mPress = mEmOldIO & 4;
			break;			//switch文中の[case文]から抜ける
		}

		// Clearing here gives a SetReversal request exactly one thinking pass. The status is
		// recorded before the next call.
		mReversalFlag = false;
		mOldMoveStatus = mParent.mMoveStatus;
	}


	//****************************************************************
	/// <summary>
	/// （UI用）敵難度値の情報を取得する
	/// </summary>
	//****************************************************************
	public int GetNando() {
		// Returns the scaled value, level times 100, not the level itself.
		return mNowNando;
	}


	//****************************************************************
	/// <summary>
	/// 敵難度値を増減する
	/// </summary>
	//****************************************************************
	public void AddNando( int addNando ) {

		// The change is scaled by the percentage for the system difficulty with integer division
		// before clamping. +200 at mSysNando 1 (60) adds 120; -3 at mSysNando 0 (50) gives -150 /
		// 100 = -1. An mSysNando outside 0..10 throws IndexOutOfRangeException.
		mNowNando += addNando * sDiffcultAddPer[ mSysNando ] / 100;

		if ( mNowNando > 25500 )
			mNowNando = 25500;
		else if ( mNowNando < 0 )
			mNowNando = 0;
	}


	//****************************************************************
	/// <summary>
	/// リバーサルチェックフラグを立てる
	/// プレイヤーオブジェクトから連絡を受けて付与される
	/// </summary>
	//****************************************************************
	public void SetReversal() {
		// Read only by reversal_check in the idle branch; ThinkEnemy clears it after its next pass
		// through the state switch.
		mReversalFlag = true;
	}


	//****************************************************************
	/// <summary>
	/// 移動遷移状態を確認する
	/// </summary>
	//****************************************************************
	private void calc_transition() {
		// 時間・体力取得
		int timeMax = SysManager.sGameTimeMax;
		// Remaining time and this player's own health are each split into quarters with integer
		// division, 0 meaning more than three quarters left. Example: timeMax 99 and timeNow 80
		// give a first cut of 74, so i = 0; hpMax 1000 and hpNow 400 give cuts 750, 500 and 250,
		// so j = 2.
		int timeNow = SysManager.sGameTime;

		int hpMax = SysManager.sPlayer[mParent.mPlID].miHPMax;
		int hpNow = SysManager.sPlayer[mParent.mPlID].miHP;

		// 時間・体力の段階確認
		int i, j;
		if( timeNow > ( timeMax * 3 / 4 ) ) {
			i = 0;
		} else if( timeNow > ( timeMax * 2 / 4 ) ) {
			i = 1;
		} else if( timeNow > ( timeMax / 4 ) ) {
			i = 2;
		} else {
			i = 3;
		}

		if( hpNow > ( hpMax * 3 / 4 ) ) {
			j = 0;
		} else if( hpNow > ( hpMax * 2 / 4 ) ) {
			j = 1;
		} else if( hpNow > ( hpMax / 4 ) ) {
			j = 2;
		} else {
			j = 3;
		}
		// Time selects the row and health the column, so mEmTransition needs at least four rows of
		// four entries, and each stored value must be a valid index into mEmDataTbl.
		mNowTransition = mEmData.mEmTransition[ i ][ j ];
	}


	//****************************************************************
	/// <summary>
	/// 次へのチェック
	/// </summary>
	//****************************************************************
	private bool wait_check() {
		// Step 0 rolls a pause of up to half the base sine delay: up to 0.5 s at level 0, while
		// level 255 always gives 0 and skips to step 2. While paused the method returns true, so
		// the lower-priority idle checks do not run.
		switch( mEmWaitRno ) {
		case 0:
			float timer = ( 0.5f * Mathf.Sin( 90 * ( 255 - mNowNando / 100 ) / 255 * Mathf.Deg2Rad ) ) * UnityEngine.Random.Range( 0.0f, 1.0f );
			if( timer > 0 ) {
				mEmWaitRno = 1;
				mEmTimer = timer;
				mEmOldIO = 0;
				mEmOldIO = 4;
				return true;
			}
			// No pause: the wait is marked finished and the other sub-states are cleared.
			mEmWaitRno = 2;
			mEmTimer = 0.0f;
			mEmOldIO = 0;
			mEmMoveRno = 0;
			mEmAtckRno = 0;
			mEmGuardRno = 0;
			mEmEyeRno = 0;
			break;

		case 1:
			// Counts the pause down. On expiry it returns false, so the same idle pass goes on to
			// the later checks.
			mEmTimer -= Time.deltaTime;
			if( mEmTimer < 0.0f ) {
				mEmWaitRno = 2;
				mEmTimer = 0.0f;
				mEmOldIO = 0;
				mEmMoveRno = 0;
				mEmAtckRno = 0;
				mEmGuardRno = 0;
				mEmEyeRno = 0;
			} else {
				return true;
			}
			break;

		// Step 2 is the finished state; only an attack setter or a ThinkEnemy branch that sets
		// mEmWaitRno to 0 re-arms the pause.
		case 2:
			break;
		}
		return false;
	}


	//****************************************************************
	/// <summary>
	/// ニュートラルの思考
	/// </summary>
	//****************************************************************
	private bool move_check() {
		// With chance mIdle percent the fighter stands still for 0.8 s; mIdle 30 means 30 of 100
		// rolls. Step 1 returns true on every pass, including the one where the timer expires, so
		// the next roll comes one pass later.
		switch( mEmMoveRno ) {
		case 0:
			int r = UnityEngine.Random.Range( 0, 100 );
			if( r < mEmData.mEmDataTbl[ mNowTransition ].mIdle ) {
				mEmMoveRno = 1;
				mEmTimer = 0.8f;
				return true;
			}
			break;

		case 1:
			mEmTimer -= Time.deltaTime;
			if( mEmTimer < 0.0f ) {
				mEmMoveRno = 0;
				mEmTimer = 0.0f;
			}
			return true;

		}
		return false;
	}


	//****************************************************************
	/// <summary>
	/// 攻撃開始の思考
	/// </summary>
	//****************************************************************
	private bool attack_check() {
		// The roll 0..99 is split by the cumulative weights of the current row. With mAttackFar
		// 40, mAttackMiddle 30 and mAttackNear 20, rolls 0-39 pick the far plan, 40-69 the middle,
		// 70-89 the near and 90-99 the direct attack at the end. A second roll then picks the move
		// inside the plan by distance.
		switch( mEmAtckRno ) {
		case 0:
			int id = UnityEngine.Random.Range( 0, 100 );
			if( id < mEmData.mEmDataTbl[ mNowTransition ].mAttackFar ) {
				id = UnityEngine.Random.Range( 0, 100 );
				// From 30 units: half the time attack at once, otherwise walk forward for 0.5 s in
				// step 10.
				if( mNowLength >= 30.0f ) {
					if( id < 50 ) {									// 遠い間合い突っ込む選択率変更
						attack_f_set();
						// An id of -1 makes the fighter jump forward and attack by distance once
						// idle again, in step 30.
						if( mAttackID == -1 ) {
							mEmAtckRno = 30;
							jump_f_set();
						} else {
							return true;
						}
					} else {
						mEmAtckRno = 10;
						mEmTimer = 0.5f;
						walk_f_set();
					}
				} else if( mNowLength >= 20.0f ) {
					if( id < 70 ) {									// 遠い間合い突っ込む選択率変更
						attack_f_set();
						if( mAttackID == -1 ) {
							mEmAtckRno = 30;
							jump_f_set();
						} else {
							return true;
						}
					} else {
						mEmAtckRno = 11;
						mEmTimer = 1.0f;
						walk_b_set();
					}
				} else {
					if( id < 30 ) {									// 遠い間合い突っ込む選択率変更
						attack_f_set();
						if( mAttackID == -1 ) {
							mEmAtckRno = 30;
							jump_f_set();
						} else {
							return true;
						}
					} else if( id < 70 ) {							// 遠い間合い突っ込む選択率変更
						mEmAtckRno = 12;
						step_b_set();
					} else {
						mEmAtckRno = 13;
						jump_b_set();
					}
				}
				// A plan that only moves returns false, so later idle checks see no action; its
				// step carries the follow-up into later passes.
				return false;
			} else if( id < ( mEmData.mEmDataTbl[ mNowTransition ].mAttackFar + mEmData.mEmDataTbl[ mNowTransition ].mAttackMiddle ) ) {
				id = UnityEngine.Random.Range( 0, 100 );
				// From 30: jump, step or dash forward at 30% each, walk 10%. From 16 to 30: jump
				// 20%, dash 40%, walk 40%. Under 16: middle attack at 80%, otherwise retreat by a
				// back step or a 0.5 s back walk.
				if( mNowLength >= 30.0f ) {
					if( id < 30 ) {
						mEmAtckRno = 20;
						jump_f_set();
					} else if( id < 60 ) {
						mEmAtckRno = 21;
						step_f_set();
					} else if( id < 90 ) {
						mEmAtckRno = 22;
						mEmTimer = 0.5f;
						dash_f_set();
					} else {
						mEmAtckRno = 23;
						mEmTimer = 0.5f;
						walk_f_set();
					}
				} else if( mNowLength >= 16.0f ) {
					if( id < 20 ) {
						mEmAtckRno = 20;
						jump_f_set();
					} else if( id < 60 ) {
						mEmAtckRno = 22;
						mEmTimer = 0.5f;
						dash_f_set();
					} else {
						mEmAtckRno = 23;
						mEmTimer = 0.5f;
						walk_f_set();
					}
				} else {
					if( id < 80 ) {
						attack_m_set();
						return true;
					} else if( id < 90 ) {
						mEmAtckRno = 24;
						step_b_set();
					} else {
						mEmAtckRno = 25;
						mEmTimer = 0.5f;
						walk_b_set();
					}
				}
				return false;
			} else if( id < ( mEmData.mEmDataTbl[ mNowTransition ].mAttackFar + mEmData.mEmDataTbl[ mNowTransition ].mAttackMiddle + mEmData.mEmDataTbl[ mNowTransition ].mAttackNear ) ) {
				// From 20: jump 30%, step 30%, 1 s dash 30%, 1 s walk 10%. From 12 to 20: a 0.75 s
				// walk replaces the dash and the last 10% is a vertical jump. Closer in, attack at
				// 90% with a vertical jump otherwise.
				id = UnityEngine.Random.Range( 0, 100 );
				if( mNowLength >= 20.0f ) {
					if( id < 30 ) {
						mEmAtckRno = 30;
						jump_f_set();
					} else if( id < 60 ) {
						mEmAtckRno = 31;
						step_f_set();
					} else if( id < 90 ) {
						mEmAtckRno = 32;
						mEmTimer = 1.0f;
						dash_f_set();
					} else {
						mEmAtckRno = 33;
						mEmTimer = 1.0f;
						walk_f_set();
					}
				} else if( mNowLength >= 12.0f ) {
					if( id < 30 ) {
						mEmAtckRno = 30;
						jump_f_set();
					} else if( id < 60 ) {
						mEmAtckRno = 31;
						step_f_set();
					} else if( id < 90 ) {
						mEmAtckRno = 33;
						mEmTimer = 0.75f;
						walk_f_set();
					} else {
						mEmAtckRno = 34;
						jump_u_set();
					}
				} else if( mNowLength >= 9.0f ) {
					if( id < 90 ) {
						attack_n_set();
						return true;
					} else {
						mEmAtckRno = 34;
						jump_u_set();
					}
				} else {
					if( id < 90 ) {
						attack_c_set();
						return true;
					} else {
						mEmAtckRno = 34;
						jump_u_set();
					}
				}
				return false;
			} else {
				// The rest of the roll attacks at once by distance and opponent state and always
				// returns true. From 16 it uses the far list, jumping when the id is -1. From 12
				// to 16: anti-air against a jumping opponent, guard crush against one idle or
				// guarding, otherwise middle.
				if( mNowLength >= 16.0f ) {
					attack_f_set();
					if( mAttackID == -1 ) {
						mEmAtckRno = 30;
						jump_f_set();
					} else {
						return true;
					}
					return true;

				} else if( mNowLength >= 12.0f ) {
					if( mParent.mVsPlayer.mJumpFlag ) {
						attack_taiku_set();
					} else if( mParent.mVsPlayer.mMoveStatus == Player.MOVESTATUS.MOVESTATUS_IDLE || mParent.mVsPlayer.mMoveStatus == Player.MOVESTATUS.MOVESTATUS_GUARD ) {
						attack_gc_set();
					} else {
						attack_m_set();
					}
					return true;

				} else {
					// Under 12: anti-air against a jump, attack_nage_set under 8, and against an
					// idle or guarding opponent attack_gedan_set when it is not sitting and
					// attack_cyudan_set when it is; otherwise near from 9, else close.
					if( mParent.mVsPlayer.mJumpFlag ) {
						attack_taiku_set();
					} else if( mNowLength < 8.0f ) attack_nage_set();
					else if( mParent.mVsPlayer.mMoveStatus == Player.MOVESTATUS.MOVESTATUS_IDLE || mParent.mVsPlayer.mMoveStatus == Player.MOVESTATUS.MOVESTATUS_GUARD ) {
						if( !mParent.mVsPlayer.mSitFlag ) {
							attack_gedan_set();
						} else {
							attack_cyudan_set();
						}
					} else if( mNowLength >= 9 ) {
						attack_n_set();
					} else {
						attack_c_set();
					}
					return true;
				}
			}
		// ----------------------------------
		case 10:
			// Keeps walking forward each pass until within 30 units or until the 0.5 s runs out,
			// then attacks by the shared bands used by every follow-up below: far from 16, middle
			// from 12, near from 9, close under 9.
			walk_f_set();
			mEmTimer -= Time.deltaTime;
			if( mNowLength < 30.0f || mEmTimer < 0.0f ) {
				if( mNowLength >= 16.0f ) {
					attack_f_set();
					if( mAttackID == -1 ) {
						mEmAtckRno = 30;
						jump_f_set();
					} else {
						return true;
					}
				} else if( mNowLength >= 12.0f ) {
					attack_m_set();
					return true;
				} else if( mNowLength >= 9.0f ) {
					attack_n_set();
					return true;
				} else {
					attack_c_set();
					return true;
				}
			}
			break;
		// ----------------------------------
		case 11:
			// Walks back until under 20 units or until the 1 s timer expires.
			walk_b_set();
			mEmTimer -= Time.deltaTime;
			if( mNowLength < 20.0f || mEmTimer < 0.0f ) {
				if( mNowLength >= 16.0f ) {
					attack_f_set();
					if( mAttackID == -1 ) {
						mEmAtckRno = 30;
						jump_f_set();
					} else {
						return true;
					}
				} else if( mNowLength >= 12.0f ) {
					attack_m_set();
					return true;
				} else if( mNowLength >= 9.0f ) {
					attack_n_set();
					return true;
				} else {
					attack_c_set();
					return true;
				}
			}
			break;
		// ----------------------------------
		case 12:
			// Steps 12, 13, 20, 21, 24, 30, 31 and 34 press nothing until the fighter is idle
			// again after its step or jump, then attack by the shared bands.
			if( mParent.mMoveStatus == Player.MOVESTATUS.MOVESTATUS_IDLE ) {
				if( mNowLength >= 16.0f ) {
					attack_f_set();
					if( mAttackID == -1 ) {
						mEmAtckRno = 30;
						jump_f_set();
					} else {
						return true;
					}
				} else if( mNowLength >= 12.0f ) {
					attack_m_set();
					return true;
				} else if( mNowLength >= 9.0f ) {
					attack_n_set();
					return true;
				} else {
					attack_c_set();
					return true;
				}
			}
			break;
		// ----------------------------------
		case 13:
			if( mParent.mMoveStatus == Player.MOVESTATUS.MOVESTATUS_IDLE ) {
				if( mNowLength >= 16.0f ) {
					attack_f_set();
					if( mAttackID == -1 ) {
						mEmAtckRno = 30;
						jump_f_set();
					} else {
						return true;
					}
				} else if( mNowLength >= 12.0f ) {
					attack_m_set();
					return true;
				} else if( mNowLength >= 9.0f ) {
					attack_n_set();
					return true;
				} else {
					attack_c_set();
					return true;
				}
			}
			break;
		// ----------------------------------
		case 20:
			if( mParent.mMoveStatus == Player.MOVESTATUS.MOVESTATUS_IDLE ) {
				if( mNowLength >= 16.0f ) {
					attack_f_set();
					if( mAttackID == -1 ) {
						mEmAtckRno = 30;
						jump_f_set();
					} else {
						return true;
					}
				} else if( mNowLength >= 12.0f ) {
					attack_m_set();
					return true;
				} else if( mNowLength >= 9.0f ) {
					attack_n_set();
					return true;
				} else {
					attack_c_set();
					return true;
				}
			}
			break;
		// ----------------------------------
		case 21:
			if( mParent.mMoveStatus == Player.MOVESTATUS.MOVESTATUS_IDLE ) {
				if( mNowLength >= 16.0f ) {
					attack_f_set();
					if( mAttackID == -1 ) {
						mEmAtckRno = 30;
						jump_f_set();
					} else {
						return true;
					}
				} else if( mNowLength >= 12.0f ) {
					attack_m_set();
					return true;
				} else if( mNowLength >= 9.0f ) {
					attack_n_set();
					return true;
				} else {
					attack_c_set();
					return true;
				}
			}
			break;
		// ----------------------------------
		case 22:
			// Dash steps count down and keep pressing forward until within 20 units here (12 in
			// step 32) or until time-out; after that they wait for idle, pressing nothing
			// meanwhile.
			mEmTimer -= Time.deltaTime;
			if( mNowLength < 20.0f || mEmTimer < 0.0f ) {
				if( mParent.mMoveStatus == Player.MOVESTATUS.MOVESTATUS_IDLE ) {
					if( mNowLength >= 16.0f ) {
						attack_f_set();
						if( mAttackID == -1 ) {
							mEmAtckRno = 30;
							jump_f_set();
						} else {
							return true;
						}
					} else if( mNowLength >= 12.0f ) {
						attack_m_set();
						return true;
					} else if( mNowLength >= 9.0f ) {
						attack_n_set();
						return true;
					} else {
						attack_c_set();
						return true;
					}
				}
			} else {
				walk_f_set();
			}
			break;
		// ----------------------------------
		case 23:
			// Walks forward until under 20 units or until the timer expires.
			walk_f_set();
			mEmTimer -= Time.deltaTime;
			if( mNowLength < 20.0f || mEmTimer < 0.0f ) {
				if( mNowLength >= 16.0f ) {
					attack_f_set();
					if( mAttackID == -1 ) {
						mEmAtckRno = 30;
						jump_f_set();
					} else {
						return true;
					}
				} else if( mNowLength >= 12.0f ) {
					attack_m_set();
					return true;
				} else if( mNowLength >= 9.0f ) {
					attack_n_set();
					return true;
				} else {
					attack_c_set();
					return true;
				}
			}
			break;
		// ----------------------------------
		case 24:
			if( mParent.mMoveStatus == Player.MOVESTATUS.MOVESTATUS_IDLE ) {
				if( mNowLength >= 16.0f ) {
					attack_f_set();
					if( mAttackID == -1 ) {
						mEmAtckRno = 30;
						jump_f_set();
					} else {
						return true;
					}
				} else if( mNowLength >= 12.0f ) {
					attack_m_set();
					return true;
				} else if( mNowLength >= 9.0f ) {
					attack_n_set();
					return true;
				} else {
					attack_c_set();
					return true;
				}
			}
			break;
		// ----------------------------------
		case 25:
			// Walks back for up to 0.5 s or until under 20 units.
			walk_b_set();
			mEmTimer -= Time.deltaTime;
			if( mNowLength < 20.0f || mEmTimer < 0.0f ) {
				if( mNowLength >= 16.0f ) {
					attack_f_set();
					if( mAttackID == -1 ) {
						mEmAtckRno = 30;
						jump_f_set();
					} else {
						return true;
					}
				} else if( mNowLength >= 12.0f ) {
					attack_m_set();
					return true;
				} else if( mNowLength >= 9.0f ) {
					attack_n_set();
					return true;
				} else {
					attack_c_set();
					return true;
				}
			}
			break;
		// ----------------------------------
		case 30:
			// Step 30 is also where a -1 id leads, so repeated -1 draws keep the fighter jumping
			// forward until an attack id comes up.
			if( mParent.mMoveStatus == Player.MOVESTATUS.MOVESTATUS_IDLE ) {
				if( mNowLength >= 16.0f ) {
					attack_f_set();
					if( mAttackID == -1 ) {
						mEmAtckRno = 30;
						jump_f_set();
					} else {
						return true;
					}
				} else if( mNowLength >= 12.0f ) {
					attack_m_set();
					return true;
				} else if( mNowLength >= 9.0f ) {
					attack_n_set();
					return true;
				} else {
					attack_c_set();
					return true;
				}
			}
			break;
		// ----------------------------------
		case 31:
			if( mParent.mMoveStatus == Player.MOVESTATUS.MOVESTATUS_IDLE ) {
				if( mNowLength >= 16.0f ) {
					attack_f_set();
					if( mAttackID == -1 ) {
						mEmAtckRno = 30;
						jump_f_set();
					} else {
						return true;
					}
				} else if( mNowLength >= 12.0f ) {
					attack_m_set();
					return true;
				} else if( mNowLength >= 9.0f ) {
					attack_n_set();
					return true;
				} else {
					attack_c_set();
					return true;
				}
			}
			break;
		// ----------------------------------
		case 32:
			mEmTimer -= Time.deltaTime;
			if( mNowLength < 12.0f || mEmTimer < 0.0f ) {
				if( mParent.mMoveStatus == Player.MOVESTATUS.MOVESTATUS_IDLE ) {
					if( mNowLength >= 16.0f ) {
						attack_f_set();
						if( mAttackID == -1 ) {
							mEmAtckRno = 30;
							jump_f_set();
						} else {
							return true;
						}
					} else if( mNowLength >= 12.0f ) {
						attack_m_set();
						return true;
					} else if( mNowLength >= 9.0f ) {
						attack_n_set();
						return true;
					} else {
						attack_c_set();
						return true;
					}
				}
			} else {
				walk_f_set();
			}
			break;
		// ----------------------------------
		case 33:
			// Like step 23, but it closes to under 12 units.
			walk_f_set();
			mEmTimer -= Time.deltaTime;
			if( mNowLength < 12.0f || mEmTimer < 0.0f ) {
				if( mNowLength >= 16.0f ) {
					attack_f_set();
					if( mAttackID == -1 ) {
						mEmAtckRno = 30;
						jump_f_set();
					} else {
						return true;
					}
				} else if( mNowLength >= 12.0f ) {
					attack_m_set();
					return true;
				} else if( mNowLength >= 9.0f ) {
					attack_n_set();
					return true;
				} else {
					attack_c_set();
					return true;
				}
			}
			break;
		// ----------------------------------
		case 34:
			if( mParent.mMoveStatus == Player.MOVESTATUS.MOVESTATUS_IDLE ) {
				if( mNowLength >= 16.0f ) {
					attack_f_set();
					if( mAttackID == -1 ) {
						mEmAtckRno = 30;
						jump_f_set();
					} else {
						return true;
					}
				} else if( mNowLength >= 12.0f ) {
					attack_m_set();
					return true;
				} else if( mNowLength >= 9.0f ) {
					attack_n_set();
					return true;
				} else {
					attack_c_set();
					return true;
				}
			}
			break;

		}

		return false;
	}


	//****************************************************************
	/// <summary>
	/// 攻撃命令をセットする（距離：無限～１６ｍ）
	/// </summary>
	//****************************************************************
	private void attack_f_set() {
		// Against an opponent already in damage with a nonzero mMutekiTimer the setter does
		// nothing at all, keeping the current steps and the old mAttackID.
		if( mParent.mVsPlayer.mMoveStatus == Player.MOVESTATUS.MOVESTATUS_DAMAGE && mParent.mVsPlayer.mMutekiTimer != 0 ) return;		// 連続ダメージ回避

		// Clearing every step ends the current plan and re-arms wait_check, so the next idle pass
		// starts with a fresh pause roll.
		mEmTimer = 0.0f;
		mEmOldIO = 0;
		mEmMoveRno = 0;
		mEmAtckRno = 0;
		mEmGuardRno = 0;
		mEmEyeRno = 0;
		mEmWaitRno = 0;

		// 難易度によって着地ハメの失敗を誘う
		if( mNowNando / 100 + 50 < UnityEngine.Random.Range( 0, 100 ) )
			return;

		// The roll before this line skips the attack when 0..99 exceeds level + 50: level 0 misses
		// 49 of 100, level 30 misses 19, and from level 49 up nothing misses. Past it an id is
		// drawn at random from this type's far list.
		int ra = UnityEngine.Random.Range( 0, mEmTypeTbl[ mEmData.mType ].mFarAttack.Length );
		mAttackID = mEmTypeTbl[ mEmData.mType ].mFarAttack[ ra ];

		// 特殊爆発系は飛んで行う
		if( mAttackID >= 6 && mAttackID <= 9 ) {
			// Ids 6 to 9 are not sent as commands; the fighter jumps instead, forward when farther
			// than 12 units and straight up otherwise.
			if ( mNowLength > 12 ) {
				jump_f_set();
			} else {
				jump_u_set();
			}
			return;
		}

		// コマンドをセットする
		if( mAttackID != -1 &&  !mParent.SetCommandFromAttackID( mAttackID ) ) {
		}
	}


	//****************************************************************
	/// <summary>
	/// 攻撃命令をセットする（距離：１６～１２ｍ）
	/// </summary>
	//****************************************************************
	private void attack_m_set() {
		if( mParent.mVsPlayer.mMoveStatus == Player.MOVESTATUS.MOVESTATUS_DAMAGE && mParent.mVsPlayer.mMutekiTimer != 0 ) return;		// 連続ダメージ回避

		mEmTimer = 0.0f;
		mEmOldIO = 0;
		mEmMoveRno = 0;
		mEmAtckRno = 0;
		mEmGuardRno = 0;
		mEmEyeRno = 0;
		mEmWaitRno = 0;

		// 難易度によって着地ハメの失敗を誘う
		if( mNowNando / 100 + 50 < UnityEngine.Random.Range( 0, 100 ) )
			return;

		int ra = UnityEngine.Random.Range( 0, mEmTypeTbl[ mEmData.mType ].mMiddleAttack.Length );
		// Same sequence as attack_f_set, drawing from the middle list.
		mAttackID = mEmTypeTbl[ mEmData.mType ].mMiddleAttack[ ra ];

		// 特殊爆発系は飛んで行う
		if( mAttackID >= 6 && mAttackID <= 9 ) {
			if ( mNowLength > 12 ) {
				jump_f_set();
			} else {
				jump_u_set();
			}
			return;
		}

		// コマンドをセットする
		if( mAttackID != -1 &&  !mParent.SetCommandFromAttackID( mAttackID ) ) {
		}
	}


	//****************************************************************
	/// <summary>
	/// 攻撃命令をセットする（距離：９～１２ｍ）
	/// </summary>
	//****************************************************************
	private void attack_n_set() {
		if( mParent.mVsPlayer.mMoveStatus == Player.MOVESTATUS.MOVESTATUS_DAMAGE && mParent.mVsPlayer.mMutekiTimer != 0 ) return;		// 連続ダメージ回避

		mEmTimer = 0.0f;
		mEmOldIO = 0;
		mEmMoveRno = 0;
		mEmAtckRno = 0;
		mEmGuardRno = 0;
		mEmEyeRno = 0;
		mEmWaitRno = 0;

		// 難易度によって着地ハメの失敗を誘う
		if( mNowNando / 100 + 50 < UnityEngine.Random.Range( 0, 100 ) )
			return;

		int ra = UnityEngine.Random.Range( 0, mEmTypeTbl[ mEmData.mType ].mNearAttack.Length );
		// Same sequence, drawing from the near list.
		mAttackID = mEmTypeTbl[ mEmData.mType ].mNearAttack[ ra ];

		// 特殊爆発系は飛んで行う
		if( mAttackID >= 6 && mAttackID <= 9 ) {
			if ( mNowLength > 12 ) {
				jump_f_set();
			} else {
				jump_u_set();
			}
			return;
		}

		// コマンドをセットする
		if( mAttackID != -1 && !mParent.SetCommandFromAttackID( mAttackID ) ) {
		}
	}


	//****************************************************************
	/// <summary>
	/// 攻撃命令をセットする（距離：９ｍ～０ｍ）
	/// </summary>
	//****************************************************************
	private void attack_c_set() {
		if( mParent.mVsPlayer.mMoveStatus == Player.MOVESTATUS.MOVESTATUS_DAMAGE && mParent.mVsPlayer.mMutekiTimer != 0 ) return;		// 連続ダメージ回避

		mEmTimer = 0.0f;
		mEmOldIO = 0;
		mEmMoveRno = 0;
		mEmAtckRno = 0;
		mEmGuardRno = 0;
		mEmEyeRno = 0;
		mEmWaitRno = 0;

		// 難易度によって着地ハメの失敗を誘う
		if( mNowNando / 100 + 50 < UnityEngine.Random.Range( 0, 100 ) )
			return;

		int ra = UnityEngine.Random.Range( 0, mEmTypeTbl[ mEmData.mType ].mCloseAttack.Length );
		// Same sequence, drawing from the close list.
		mAttackID = mEmTypeTbl[ mEmData.mType ].mCloseAttack[ ra ];

		// 特殊爆発系は飛んで行う
		if( mAttackID >= 6 && mAttackID <= 9 ) {
			if ( mNowLength > 12 ) {
				jump_f_set();
			} else {
				jump_u_set();
			}
			return;
		}

		// コマンドをセットする
		if( mAttackID != -1 && !mParent.SetCommandFromAttackID( mAttackID ) ) {
		}
	}


	//****************************************************************
	/// <summary>
	/// 攻撃命令をセットする（弾迎撃専用）
	/// </summary>
	//****************************************************************
	private void attack_shell_set() {
		if( mParent.mVsPlayer.mMoveStatus == Player.MOVESTATUS.MOVESTATUS_DAMAGE && mParent.mVsPlayer.mMutekiTimer != 0 ) return;		// 連続ダメージ回避

		mEmTimer = 0.0f;
		mEmOldIO = 0;
		mEmMoveRno = 0;
		mEmAtckRno = 0;
		mEmGuardRno = 0;
		mEmEyeRno = 0;
		mEmWaitRno = 0;

		// 難易度によって着地ハメの失敗を誘う
		if( mNowNando / 100 + 50 < UnityEngine.Random.Range( 0, 100 ) )
			return;

		int ra = UnityEngine.Random.Range( 0, mEmTypeTbl[ mEmData.mType ].mBulletAttack.Length );
		// Same sequence with the bullet list, but ids 6 to 9 always give a forward jump.
		mAttackID = mEmTypeTbl[ mEmData.mType ].mBulletAttack[ ra ];

		// 特殊爆発系は飛んで行う
		if( mAttackID >= 6 && mAttackID <= 9 ) {
			// 弾迎撃専用なので前ジャンプ固定
			jump_f_set();
			return;
		}

		// コマンドをセットする
		if(mAttackID != -1 &&  !mParent.SetCommandFromAttackID( mAttackID ) ) {
		}
	}


	//****************************************************************
	/// <summary>
	/// 攻撃命令をセットする（対空）
	/// </summary>
	//****************************************************************
	private void attack_taiku_set() {
		if( mParent.mVsPlayer.mMoveStatus == Player.MOVESTATUS.MOVESTATUS_DAMAGE && mParent.mVsPlayer.mMutekiTimer != 0 ) return;		// 連続ダメージ回避

		mEmTimer = 0.0f;
		mEmOldIO = 0;
		mEmMoveRno = 0;
		mEmAtckRno = 0;
		mEmGuardRno = 0;
		mEmEyeRno = 0;
		mEmWaitRno = 0;

		// 難易度によって着地ハメの失敗を誘う
		if( mNowNando / 100 + 50 < UnityEngine.Random.Range( 0, 100 ) )
			return;

		int ra = UnityEngine.Random.Range( 0, mEmTypeTbl[ mEmData.mType ].mVsAirAttack.Length );
		// Same sequence, drawing from the anti-air list mVsAirAttack.
		mAttackID = mEmTypeTbl[ mEmData.mType ].mVsAirAttack[ ra ];

		// 特殊爆発系は飛んで行う
		if( mAttackID >= 6 && mAttackID <= 9 ) {
			if ( mNowLength > 12 ) {
				jump_f_set();
			} else {
				jump_u_set();
			}
			return;
		}

		// コマンドをセットする
		if( mAttackID != -1 && !mParent.SetCommandFromAttackID( mAttackID ) ) {
		}
	}


	//****************************************************************
	/// <summary>
	/// 攻撃命令をセットする（下段攻撃）
	/// </summary>
	//****************************************************************
	private void attack_gedan_set() {
		if( mParent.mVsPlayer.mMoveStatus == Player.MOVESTATUS.MOVESTATUS_DAMAGE && mParent.mVsPlayer.mMutekiTimer != 0 ) return;		// 連続ダメージ回避

		mEmTimer = 0.0f;
		mEmOldIO = 0;
		mEmMoveRno = 0;
		mEmAtckRno = 0;
		mEmGuardRno = 0;
		mEmEyeRno = 0;
		mEmWaitRno = 0;

		// 難易度によって着地ハメの失敗を誘う
		if( mNowNando / 100 + 50 < UnityEngine.Random.Range( 0, 100 ) )
			return;

		int ra = UnityEngine.Random.Range( 0, mEmTypeTbl[ mEmData.mType ].mGedanAttack.Length );
		// Same sequence, drawing from mGedanAttack.
		mAttackID = mEmTypeTbl[ mEmData.mType ].mGedanAttack[ ra ];

		// 特殊爆発系は飛んで行う
		if( mAttackID >= 6 && mAttackID <= 9 ) {
			if ( mNowLength > 12 ) {
				jump_f_set();
			} else {
				jump_u_set();
			}
			return;
		}

		// コマンドをセットする
		if( mAttackID != -1 && !mParent.SetCommandFromAttackID( mAttackID ) ) {
		}
	}


	//****************************************************************
	/// <summary>
	/// 攻撃命令をセットする（中段攻撃）
	/// </summary>
	//****************************************************************
	private void attack_cyudan_set() {
		if( mParent.mVsPlayer.mMoveStatus == Player.MOVESTATUS.MOVESTATUS_DAMAGE && mParent.mVsPlayer.mMutekiTimer != 0 ) return;		// 連続ダメージ回避

		mEmTimer = 0.0f;
		mEmOldIO = 0;
		mEmMoveRno = 0;
		mEmAtckRno = 0;
		mEmGuardRno = 0;
		mEmEyeRno = 0;
		mEmWaitRno = 0;

		// 難易度によって着地ハメの失敗を誘う
		if( mNowNando / 100 + 50 < UnityEngine.Random.Range( 0, 100 ) )
			return;

		int ra = UnityEngine.Random.Range( 0, mEmTypeTbl[ mEmData.mType ].mTyuudanAttack.Length );
		// Same sequence, drawing from mTyuudanAttack.
		mAttackID = mEmTypeTbl[ mEmData.mType ].mTyuudanAttack[ ra ];

		// 特殊爆発系は飛んで行う
		if( mAttackID >= 6 && mAttackID <= 9 ) {
			if ( mNowLength > 12 ) {
				jump_f_set();
			} else {
				jump_u_set();
			}
			return;
		}

		// コマンドをセットする
		if( mAttackID != -1 &&  !mParent.SetCommandFromAttackID( mAttackID ) ) {
		}
	}


	//****************************************************************
	/// <summary>
	/// 攻撃命令をセットする（投げ）
	/// </summary>
	//****************************************************************
	private void attack_nage_set() {
		// An opponent in damage with mMutekiTimer at 0 gets attack_c_set instead of a draw from
		// the throw list; with a nonzero timer nothing is done.
		if( mParent.mVsPlayer.mMoveStatus == Player.MOVESTATUS.MOVESTATUS_DAMAGE && mParent.mVsPlayer.mMutekiTimer == 0 ) {
			// チャンスなので近距離攻撃
			attack_c_set();
			return;
		} else if( mParent.mVsPlayer.mMoveStatus == Player.MOVESTATUS.MOVESTATUS_DAMAGE && mParent.mVsPlayer.mMutekiTimer != 0 ) return;		// 連続ダメージ回避

		mEmTimer = 0.0f;
		mEmOldIO = 0;
		mEmMoveRno = 0;
		mEmAtckRno = 0;
		mEmGuardRno = 0;
		mEmEyeRno = 0;
		mEmWaitRno = 0;

		// 難易度によって着地ハメの失敗を誘う
		if( mNowNando / 100 + 50 < UnityEngine.Random.Range( 0, 100 ) )
			return;

		int ra = UnityEngine.Random.Range( 0, mEmTypeTbl[ mEmData.mType ].mNageAttack.Length );
		// Unlike the distance setters, ids 6 to 9 from this list go straight to
		// SetCommandFromAttackID.
		mAttackID = mEmTypeTbl[ mEmData.mType ].mNageAttack[ ra ];

		// コマンドをセットする
		if( mAttackID != -1 &&  !mParent.SetCommandFromAttackID( mAttackID ) ) {
		}
	}


	//****************************************************************
	/// <summary>
	/// 攻撃命令をセットする（ガードクラッシュ）
	/// </summary>
	//****************************************************************
	private void attack_gc_set() {
		if( mParent.mVsPlayer.mMoveStatus == Player.MOVESTATUS.MOVESTATUS_DAMAGE && mParent.mVsPlayer.mMutekiTimer != 0 ) return;		// 連続ダメージ回避

		mEmTimer = 0.0f;
		mEmOldIO = 0;
		mEmMoveRno = 0;
		mEmAtckRno = 0;
		mEmGuardRno = 0;
		mEmEyeRno = 0;
		mEmWaitRno = 0;

		// 難易度によって着地ハメの失敗を誘う
		if( mNowNando / 100 + 50 < UnityEngine.Random.Range( 0, 100 ) )
			return;

		int ra = UnityEngine.Random.Range( 0, mEmTypeTbl[ mEmData.mType ].mGCAttack.Length );
		// As with the throw list, ids 6 to 9 are sent as commands rather than turned into jumps.
		mAttackID = mEmTypeTbl[ mEmData.mType ].mGCAttack[ ra ];

		// コマンドをセットする
		if( mAttackID != -1 &&  !mParent.SetCommandFromAttackID( mAttackID ) ) {
		}
	}


	//****************************************************************
	/// <summary>
	/// 攻撃命令をダイレクトにセットする
	/// </summary>
	//****************************************************************
	private void attack_direct_set( int id ) {
		if( mParent.mVsPlayer.mMoveStatus == Player.MOVESTATUS.MOVESTATUS_DAMAGE && mParent.mVsPlayer.mMutekiTimer != 0 ) return;		// 連続ダメージ回避

		mEmTimer = 0.0f;
		mEmOldIO = 0;
		mEmMoveRno = 0;
		mEmAtckRno = 0;
		mEmGuardRno = 0;
		mEmEyeRno = 0;
		mEmWaitRno = 0;

		// 難易度によって着地ハメの失敗を誘う
		if( mNowNando / 100 + 50 < UnityEngine.Random.Range( 0, 100 ) )
			return;

		// The given id is used as-is, with no table draw, after the same skip and difficulty
		// checks.
		mAttackID = id;

		// コマンドをセットする
		if( mAttackID != -1 && !mParent.SetCommandFromAttackID( mAttackID ) ) {
		}
	}


	//****************************************************************
	/// <summary>
	/// 移動命令をセットする　Walk
	/// </summary>
	//****************************************************************
	private void walk_f_set() {
		// With mDirNow 0, forward is bit 8 and back is bit 2; the other facing swaps them. Walks
		// overwrite mPress rather than adding to it.
		if( mParent.mDirNow == 0 ) {
			mParent.mPress = 8;
		} else {
			mParent.mPress = 2;
		}
	}
	private void walk_b_set() {
		if( mParent.mDirNow == 0 ) {
			mParent.mPress = 2;
		} else {
			mParent.mPress = 8;
		}
	}


	//****************************************************************
	/// <summary>
	/// 移動命令をセットする　Dash
	/// </summary>
	//****************************************************************
	private void dash_f_set() {
		int press;
		if( mParent.mDirNow == 0 ) {
			press = 8;
		} else {
			press = 2;
		}
		mParent.mPress = press;
		// Besides the current press, the first two entries of the parent's mOldPrs are set to 0
		// and the same direction, so the recorded input history holds that pair.
		mParent.mOldPrs[ 0 ] = 0;
		mParent.mOldPrs[ 1 ] = press;
	}


	//****************************************************************
	/// <summary>
	/// 移動命令をセットする　Step
	/// </summary>
	//****************************************************************
	private void step_f_set() {
		// A forward step is the dash pattern with bit 4 added (12 = 8 | 4, 6 = 2 | 4); a back step
		// is the same pattern with the backward bit alone.
		int press;
		if( mParent.mDirNow == 0 ) {
			press = 12;
		} else {
			press = 6;
		}
		mParent.mPress = press;
		mParent.mOldPrs[ 0 ] = 0;
		mParent.mOldPrs[ 1 ] = press;
	}
	private void step_b_set() {
		int press;
		if( mParent.mDirNow == 0 ) {
			press = 2;
		} else {
			press = 8;
		}
		mParent.mPress = press;
		mParent.mOldPrs[ 0 ] = 0;
		mParent.mOldPrs[ 1 ] = press;
	}


	//****************************************************************
	/// <summary>
	/// 移動命令をセットする　Jump
	/// </summary>
	//****************************************************************
	private void jump_f_set() {
		// Jumps add bit 1 to the forward or backward bit (9 = 8 | 1, 3 = 2 | 1); jump_u_set
		// presses bit 1 alone.
		if( mParent.mDirNow == 0 ) {
			mParent.mPress = 9;
		} else {
			mParent.mPress = 3;
		}
	}
	private void jump_u_set() {
		mParent.mPress = 1;
	}
	private void jump_b_set() {
		if( mParent.mDirNow == 0 ) {
			mParent.mPress = 3;
		} else {
			mParent.mPress = 9;
		}
	}


	//------------------------------------------------------------
	// ガードチェックを行う
	//------------------------------------------------------------
	public bool EmCheckGuard() {
		// False outside the MOVE phase or when both fighters share mDir. Steps 2 and 3 always
		// count as guarding; step 4 counts only while one of the opponent's first eight shell
		// slots reports a collision.
		if ( GameManager.sRNo[0] != GameManager.eRNO.MOVE )
			return false;

		// 同じ向きならガードできない
		if ( mParent.mDir == mParent.mVsPlayer.mDir ) {
			return false;
		}

		// ガード完了度合いを判定する
		if ( mEmGuardRno == 2 || mEmGuardRno == 3 ) {
			return true;
		} else if ( mEmGuardRno == 4 ) {
			for ( int i = 0; i < 8; i++ ) {
				if ( mParent.mVsPlayer.mShellWork[ i ] != null && mParent.mVsPlayer.mShellWork[ i ].mAttackData != null && mParent.mVsPlayer.mShellWork[ i ].mAttackData.CheckAttackCollision() ) {
					return true;
				}
			}
		}
		return false;
	}


	//****************************************************************
	/// <summary>
	/// ガードする？
	/// </summary>
	//****************************************************************
	private bool gurad_check() {
		// Only step 0 decides, and only while an attack is being checked. A roll under mNoGuard
		// skips guarding until the check clears. The next mAtemi percent, within 18 units, sends
		// one pattern to both mPress and mTrigger. Example: mNoGuard 20 and mAtemi 10 give 0-19 no
		// guard and 20-29 counter; beyond 18 units, 20-29 go to the guard check.
		switch( mEmGuardRno ) {
		case 0:
			if( mAttackCheck ) {
					int rd = UnityEngine.Random.Range( 0, 100 );
					if( rd < mEmData.mEmDataTbl[ mNowTransition ].mNoGuard ) {
						mEmGuardRno = 1;
						return false;
					} else if( rd < ( mEmData.mEmDataTbl[ mNowTransition ].mNoGuard + mEmData.mEmDataTbl[ mNowTransition ].mAtemi ) && mNowLength <= 18.0f ) {
						// The pattern is bit 64 plus bit 2 or 8 chosen by mDir, with bit 4 added
						// when the opponent is sitting: 66 = 64 | 2 and 70 = 64 | 4 | 2.
						if( !mParent.mVsPlayer.mSitFlag ) {
							mEmGuardRno = 5;
							if( mParent.mDir == 0 ) {
								mEmOldIO = 66;
							} else {
								mEmOldIO = 72;
							}
						} else {
							mEmGuardRno = 6;
							if( mParent.mDir == 0 ) {
								mEmOldIO = 70;
							} else {
								mEmOldIO = 76;
							}
						}
						mParent.mPress = mEmOldIO;
						mParent.mTrigger = mEmOldIO;
						return true;
					} else {
						// A result of 0 or 3 hands off to the projectile check in step 4 and
						// returns false; 1 and 2 enter a guard hold, and 2 presses bit 4.
						switch( gurad_check_sub() ) {
						case 0:
						case 3:
							mEmGuardRno = 4;		// exに渡す
							mEmOldIO = 0;
							return false;
						case 1:
							mEmGuardRno = 2;		// 投げ確認へ
							mEmOldIO = 0;
							break;
						case 2:
							mEmGuardRno = 3;
							mEmOldIO = 4;
							break;
						}
						mParent.mPress = mEmOldIO;
						return true;
					}
			}
			break;
			
		// Steps 1 and 4 let later checks run. Steps 2, 3, 5 and 6 return true, so nothing else
		// acts while they hold, and they write no new input. All of them go back to step 0 once
		// mAttackCheck clears.
		case 1:
		case 4:
			if( !mAttackCheck ) {
				mEmGuardRno = 0;
			}
			break;

		case 2:
		case 3:
		case 5:
		case 6:
			if( !mAttackCheck ) {
				mEmGuardRno = 0;
			}
			return true;
		}
		return false;
	}


	//****************************************************************
	/// <summary>
	/// ガードチェックを行う
	/// </summary>
	//****************************************************************
	private int gurad_check_sub() {
		// 攻撃データのガードチェック
			if( mAttackCheck ) {
				// With an attack check, the next hit decides: mGuardOk 1 gives 2, 3 gives 3, other
				// values below 3 give 1, and null gives 0. Values above 3, or no attack check,
				// fall through to the shell scan, where any colliding shell gives 1.
				if( mNextData == null ) return 0;
				if( mNextData.mGuardOk == 1 ) {
					return 2;
				} else if( mNextData.mGuardOk < 3 ) {
					return 1;
				} else if( mNextData.mGuardOk == 3 ) {
					return 3;
				}
			}

		// 特殊処理ガードチェック
		for( int i = 0; i < 8; i++ ) {
			if( mParent.mVsPlayer.mShellWork[ i ] != null && mParent.mVsPlayer.mShellWork[ i ].mAttackData != null && mParent.mVsPlayer.mShellWork[ i ].mAttackData.CheckAttackCollision() ) {
				return 1;
			}
		}

		return 0;
	}


	//****************************************************************
	/// <summary>
	/// 迎撃
	/// </summary>
	//****************************************************************
	private bool eye_check() {
		// One roll under mEye per re-arm: every path that does not return true advances to step 1,
		// which does nothing until a setter or ThinkEnemy clears it back to 0.
		switch( mEmEyeRno ) {
		case 0:
			int r = UnityEngine.Random.Range( 0, 100 );
			if( r < mEmData.mEmDataTbl[ mNowTransition ].mEye ) {

				// 弾迎撃チェック
				for( int i = 0; i < 8; i++ ) {
					// Only shells in front count: with mDirNow 0 a shell to the left is skipped,
					// otherwise one to the right, and vec becomes the forward distance. Beyond 30
					// the fighter attacks the shell, from 25 to 30 it jumps forward, and closer it
					// hands off to guard step 4.
					Shell shell = mParent.mVsPlayer.mShellWork[ i ];
					if( shell != null && shell.mAttackData != null && shell.mAttackData.CheckAttackCollision() ) {
						// 方向確認
						float vec = shell.mPos.x - mParent.mPos.x;
						if( mParent.mDirNow == 0 ) {
							if( vec < 0 ) continue;
						} else {
							if( vec > 0 ) continue;
							vec = -vec;
						}
						// 迎撃処理へ
						if( vec > 30.0f ) {
							attack_shell_set();
							return true;
						} else if( vec > 25.0f ) {
							jump_f_set();
							return true;
						} else {
							mEmGuardRno = 4;
							return true;
						}
					}
				}

				// 通常迎撃：遠距離
				if( mNowLength > 20.0f ) {
					attack_f_set();
					if( mAttackID != -1 ) {
						return true;
					}
				} else if( mNowLength > 12.0f ) {
					if( mParent.mVsPlayer.mJumpFlag ) {
						attack_taiku_set();
					} else if( mParent.mVsPlayer.mMoveStatus == Player.MOVESTATUS.MOVESTATUS_IDLE || mParent.mVsPlayer.mMoveStatus == Player.MOVESTATUS.MOVESTATUS_GUARD ) {
						attack_gc_set();
					} else {
						attack_m_set();
					}
					return true;
				} else {
					if( mParent.mVsPlayer.mJumpFlag ) {
						attack_taiku_set();
					} else if( mNowLength < 8.0f ) attack_nage_set();
					else if( mParent.mVsPlayer.mMoveStatus == Player.MOVESTATUS.MOVESTATUS_IDLE || mParent.mVsPlayer.mMoveStatus == Player.MOVESTATUS.MOVESTATUS_GUARD ) {
						if( !mParent.mVsPlayer.mSitFlag ) {
							attack_gedan_set();
						} else {
							attack_cyudan_set();
						}
					} else if( mNowLength > 9.0f ) {
						attack_n_set();
					} else {
						attack_c_set();
					}
					return true;
				}
			}
			++mEmEyeRno;
			break;

		case 1:
			break;
		}
		return false;
	}


	//****************************************************************
	/// <summary>
	/// リバーサルチェック
	/// </summary>
	//****************************************************************
	private bool reversal_check() {
		// Acts only in the pass after SetReversal. Rows with mIdle 100 never reverse, and the same
		// level + 50 roll used by the setters can drop the reversal.
		if( mReversalFlag ) {
			// 待機100%の思考ではリバーサルを行わない
			if( mEmData.mEmDataTbl[ mNowTransition ].mIdle == 100 ) return false;

			// 攻撃を延々としない様に、難易度に準ずる確率
			if( mNowNando / 100 + 50 < UnityEngine.Random.Range( 0, 100 ) )
				return false;

			// 特殊処理ガードチェック・迎撃
			for( int i = 0; i < 8; i++ ) {
				// Shell handling matches eye_check: only shells in front, fire beyond 30, jump
				// forward from 25 to 30, guard step 4 closer.
				Shell shell = mParent.mVsPlayer.mShellWork[ i ];
				if( shell != null && shell.mAttackData != null && shell.mAttackData.CheckAttackCollision() ) {
					// 方向確認
					float vec = shell.mPos.x - mParent.mPos.x;
					if( mParent.mDirNow == 0 ) {
						if( vec < 0 ) continue;
					} else {
						if( vec > 0 ) continue;
						vec = -vec;
					}
					// 迎撃処理へ
					if( vec > 30.0f ) {
						attack_shell_set();
						return true;
					} else if( vec > 25.0f ) {
						jump_f_set();
						return true;
					} else {
						mEmGuardRno = 4;
						return true;
					}
				}
			}

			// 通常ガードチェック
			if( mAttackCheck ) {
				// A pending attack goes straight to guard step 2 instead of a counterattack.
				mEmGuardRno = 2;		// 投げ確認から開始
				return true;
			}

			// 通常迎撃
			if( mNowLength < 12.0f ) {
				// Close reversals happen only under 12 units; from 12 on the method returns false
				// and the idle checks go on. Under 8 the roll 0..7 gives attack_nage_set for 0-3,
				// attack id 0 for 4-6 and a vertical jump for 7.
				if( mParent.mVsPlayer.mJumpFlag ) {
					attack_taiku_set();
				} else if( mNowLength < 8.0f ) {
					// 投げばかりにならないようにする
					int id = UnityEngine.Random.Range( 0, 8 );
					switch( id ) {
					default:
					case 0:
					case 1:
					case 2:
					case 3:
						attack_nage_set();
						break;
					case 4:
					case 5:
					case 6:
						attack_direct_set( 0 );
						break;
					case 7:
						jump_u_set();
						break;
					}

				} else if( mParent.mVsPlayer.mMoveStatus == Player.MOVESTATUS.MOVESTATUS_IDLE || mParent.mVsPlayer.mMoveStatus == Player.MOVESTATUS.MOVESTATUS_GUARD ) {
					if( !mParent.mVsPlayer.mSitFlag ) {
						attack_gedan_set();
					} else {
						attack_cyudan_set();
					}
				} else {
					attack_n_set();
				}

				return true;
			}
		}
		return false;
	}


	//****************************************************************
	/// <summary>
	/// 受身のチェック
	/// </summary>
	//****************************************************************
	public bool EmCheckUkemi() {
		// False outside the MOVE phase. Otherwise it must pass the level + 50 roll and then
		// succeeds with chance mUkemi percent of the current row. Example: level 30 passes 81 of
		// 100 rolls, so mUkemi 50 gives about 0.81 × 0.5 ≈ 40%.
		if ( GameManager.sRNo[0] != GameManager.eRNO.MOVE )
			return false;

		if( mNowNando/ 100 + 50 < UnityEngine.Random.Range( 0, 100 ) )
			return false;
		int r = UnityEngine.Random.Range( 0, 100 );
		if( r < mEmData.mEmDataTbl[ mNowTransition ].mUkemi ) {
			return true;
		}

		return false;
	}

	/**********************************************//**
	* @brief Json->EnemyData
	* @param str:jsonファイルを格納したString
	* @return hash
	**************************************************/
	public static EnemyData Json2EnemyData(string jsonStr){

		//Json文字列のデコード
		Dictionary<string,object> hash = Json.Deserialize(jsonStr.ToString()) as Dictionary<string,object>;

		//Jsonか判定
		if(hash==null){
			// Text whose top level is not a JSON object gives null here, and LoadEnemy reads
			// mNando from the result straight after.
			Debug.Log("Json2EnemyData : Json string Error.");
			return null;
		}


		// Each field is read by key and converted with ToString and int.Parse, so a missing key
		// throws KeyNotFoundException and a fractional number throws FormatException.
		EnemyData enemyData = new EnemyData();

		// "mNando" : 30
		enemyData.mNando = int.Parse(hash["mNando"].ToString());
		// "mType" : 5
		enemyData.mType = int.Parse(hash["mType"].ToString());
		// "mEmTransition"
		List<object> list_mEmTransition = hash["mEmTransition"] as List<object>;
		// mEmTransition becomes a jagged array built row by row, and every element must itself be
		// an array, because the foreach casts each one to List<object>. Rows may differ in length,
		// but calc_transition reads four rows of four.
		int[][] temp_mEmTransition = new int[list_mEmTransition.Count][];
		int mEmTransition_cnt = 0;
		foreach(List<object> r in list_mEmTransition){
			temp_mEmTransition[mEmTransition_cnt] = new int[r.Count];

			for (int cnt=0;cnt < r.Count;cnt++){
				temp_mEmTransition[mEmTransition_cnt][cnt] = int.Parse(r[cnt].ToString());
			}
			mEmTransition_cnt++;
		}

		enemyData.mEmTransition = temp_mEmTransition;


		// "mEmDataTbl"
		List<object> list_mEmDataTbl = hash["mEmDataTbl"] as List<object>;
		// Every row object needs all ten keys. mNoGuard, mAtemi, mEye, mIdle and mUkemi are
		// compared against rolls of 0..99, and the far, middle and near weights are summed
		// cumulatively in attack_check.
		EnemyDataTbl[] temp_mEmDataTbl = new EnemyDataTbl[list_mEmDataTbl.Count];
		for (int cnt=0;cnt < list_mEmDataTbl.Count;cnt++) {
			Dictionary<string,object> work = list_mEmDataTbl[cnt] as Dictionary<string,object>;
			temp_mEmDataTbl[cnt] = new EnemyDataTbl();
			// "mAttackFar" : 100,
			temp_mEmDataTbl[cnt].mAttackFar = int.Parse(work["mAttackFar"].ToString());
			// "mAttackMiddle" : 0,
			temp_mEmDataTbl[cnt].mAttackMiddle = int.Parse(work["mAttackMiddle"].ToString());
			// "mAttackNear" : 0,
			temp_mEmDataTbl[cnt].mAttackNear = int.Parse(work["mAttackNear"].ToString());
			// "mAttackAbsolute" : 0,
			temp_mEmDataTbl[cnt].mAttackAbsolute = int.Parse(work["mAttackAbsolute"].ToString());
			// "mGuard" : 0,
			temp_mEmDataTbl[cnt].mGuard = int.Parse(work["mGuard"].ToString());
			// "mNoGuard" : 0,
			temp_mEmDataTbl[cnt].mNoGuard = int.Parse(work["mNoGuard"].ToString());
			// "mAtemi" : 0,
			temp_mEmDataTbl[cnt].mAtemi = int.Parse(work["mAtemi"].ToString());
			// "mEye" : 0,
			temp_mEmDataTbl[cnt].mEye = int.Parse(work["mEye"].ToString());
			// "mIdle" : 100,
			temp_mEmDataTbl[cnt].mIdle = int.Parse(work["mIdle"].ToString());
			// "mUkemi" : 0
			temp_mEmDataTbl[cnt].mUkemi = int.Parse(work["mUkemi"].ToString());
		}
		enemyData.mEmDataTbl = temp_mEmDataTbl;

		return enemyData;

	}


	/**********************************************//**
	* @brief Json->EnemyTypeTbl
	* @param str:jsonファイルを格納したString
	* @return hash
	**************************************************/
	public static EnemyTypeTbl[] Json2EnemyTypeTbl(string jsonStr){

		//Json文字列のデコード
		List<object> list = Json.Deserialize(jsonStr.ToString()) as List<object>;

		//Jsonか判定
		if(list==null){
			Debug.Log("Json2EnemyData : Json string Error.");
			return null;
		}

		// The array keeps JSON order, so an entry's position is the mType value that selects it.
		EnemyTypeTbl[] enemyTypeTbl = new EnemyTypeTbl[list.Count];

		int json_cnt = 0;
		// Each element must be an object containing all ten attack lists. A list may be empty in
		// the JSON, but the setters then throw when they pick from it.
		foreach(Dictionary<string,object> entry in list){
			enemyTypeTbl[json_cnt] = new EnemyTypeTbl();

			// Each list becomes an int array of the same length and order, and the setters draw an
			// index from 0 to its length minus one.
			List<object> work = entry["mCloseAttack"] as List<object>;
			enemyTypeTbl[json_cnt].mCloseAttack = new int[work.Count];
			for (int cnt=0;cnt < work.Count;cnt++){
				enemyTypeTbl[json_cnt].mCloseAttack[cnt] = int.Parse(work[cnt].ToString());
			}

			work = entry["mNearAttack"] as List<object>;
			enemyTypeTbl[json_cnt].mNearAttack = new int[work.Count];
			for (int cnt=0;cnt < work.Count;cnt++){
				enemyTypeTbl[json_cnt].mNearAttack[cnt] = int.Parse(work[cnt].ToString());
			}
			work = entry["mMiddleAttack"] as List<object>;
			enemyTypeTbl[json_cnt].mMiddleAttack = new int[work.Count];
			for (int cnt=0;cnt < work.Count;cnt++){
				enemyTypeTbl[json_cnt].mMiddleAttack[cnt] = int.Parse(work[cnt].ToString());
			}
			work = entry["mFarAttack"] as List<object>;
			enemyTypeTbl[json_cnt].mFarAttack = new int[work.Count];
			for (int cnt=0;cnt < work.Count;cnt++){
				enemyTypeTbl[json_cnt].mFarAttack[cnt] = int.Parse(work[cnt].ToString());
			}
			work = entry["mVsAirAttack"] as List<object>;
			enemyTypeTbl[json_cnt].mVsAirAttack = new int[work.Count];
			for (int cnt=0;cnt < work.Count;cnt++){
				enemyTypeTbl[json_cnt].mVsAirAttack[cnt] = int.Parse(work[cnt].ToString());
			}
			work = entry["mGedanAttack"] as List<object>;
			enemyTypeTbl[json_cnt].mGedanAttack = new int[work.Count];
			for (int cnt=0;cnt < work.Count;cnt++){
				enemyTypeTbl[json_cnt].mGedanAttack[cnt] = int.Parse(work[cnt].ToString());
			}
			work = entry["mTyuudanAttack"] as List<object>;
			enemyTypeTbl[json_cnt].mTyuudanAttack = new int[work.Count];
			for (int cnt=0;cnt < work.Count;cnt++){
				enemyTypeTbl[json_cnt].mTyuudanAttack[cnt] = int.Parse(work[cnt].ToString());
			}
			work = entry["mNageAttack"] as List<object>;
			enemyTypeTbl[json_cnt].mNageAttack = new int[work.Count];
			for (int cnt=0;cnt < work.Count;cnt++){
				enemyTypeTbl[json_cnt].mNageAttack[cnt] = int.Parse(work[cnt].ToString());
			}
			work = entry["mGCAttack"] as List<object>;
			enemyTypeTbl[json_cnt].mGCAttack = new int[work.Count];
			for (int cnt=0;cnt < work.Count;cnt++){
				enemyTypeTbl[json_cnt].mGCAttack[cnt] = int.Parse(work[cnt].ToString());
			}
			work = entry["mBulletAttack"] as List<object>;
			enemyTypeTbl[json_cnt].mBulletAttack = new int[work.Count];
			for (int cnt=0;cnt < work.Count;cnt++){
				enemyTypeTbl[json_cnt].mBulletAttack[cnt] = int.Parse(work[cnt].ToString());
			}
			json_cnt++;
		}

		return enemyTypeTbl;
	}
}
