/*
 * Runs one fight, from loading assets to the result, as a state machine stepped once per frame.
 * Update picks the handler for single, VS or challenge play, and that handler switches on the
 * static pair sRNo: sRNo[0] is the phase and sRNo[1] the step inside it. Phases hand over through
 * SetRNo, and mTime is the frame countdown shared by whichever step is active. Loading runs as a
 * coroutine that sets the step to ERROR when a read fails, and Term tears down the static players,
 * camera and stage. In Bluetooth VS the two devices trade comma-separated 'M' messages to align
 * phases and share HP, gauges and results, and only the server decides each round.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ゲーム管理クラス
/// </summary>
public class GameManager : MonoBehaviour
{
	/// <summary>
	/// ゲーム管理用シーケンスNO.
	/// </summary>
	public enum eRNO
	{
		/// <summary>
		/// The first five values serve both as phase codes in sRNo[0] and as step codes in sRNo[1].
		/// The names are also sent as text in Bluetooth STATE messages and read back with
		/// Enum.Parse, so renaming a member changes what goes over the link.
		/// </summary>
		INIT = 0,
		MOVE,
		TERM,
		LOAD,
		ERROR,

		RESTART = 9,
		OPEN,
		APPEAR,
		ROUND,
		FINISH,
		WINLOSE,
		CLOSE,
		RESULT,
		OPEN2,
		CLOSE2,
		
		PAUSE = 99
	};
	/// <summary>
	/// sRNo[0] is the phase that the mode handlers switch on, and sRNo[1] is the step within it.
	/// SetRNo writes both at once, while most phase methods write sRNo[1] directly to reach their
	/// next step. Start resets both to INIT.
	/// </summary>
	public static eRNO[] sRNo = new eRNO[2];

	public enum eINSTAGEID
	{
		/// <summary>
		/// Slots 0 to 3 of soStageWork hold the stage pieces read from the stage bundle, so the two
		/// prefab slots start at 4. MAX, which is 6, sizes the array and bounds the cleanup loop in
		/// Term.
		/// </summary>
		SP = 4,
		KO,

		MAX
	};

	/// <summary>
	/// プレイヤー情報.
	/// </summary>
	public const int	ciPLAYERHPMAX = 400;
	public const int	ciPLAYERSPGAUGEONE = 200;
	public const int	ciPLAYERSPMAX = 3;
	/// <summary>
	/// Three gauge units of 200 each, so 600.
	/// </summary>
	public const int	ciPLAYERSPGAUGEMAX = (ciPLAYERSPGAUGEONE * 3);
	/// <summary>
	/// Besides combo timing, GameFinishInit uses this as the length in frames of the slowed KO
	/// sequence.
	/// </summary>
	public const int	ciPLAYERCOMBOTIME = 60;

	/// <summary>
	/// 対戦ラウンド数.
	/// </summary>
	public static int sRound;
	/// <summary>
	/// sRoundMax is the number of round wins that ends the match: 2 in single and VS play, and 1 or
	/// the duel count in challenge play. sRound counts the rounds played and goes up only when
	/// another round follows.
	/// </summary>
	public static int sRoundMax;

	/// <summary>
	/// 勝敗情報.
	/// </summary>
	[System.FlagsAttribute]
	public enum eWINLOSE
	{
		/// <summary>
		/// The flags describe one round's outcome. The low four bits hold the decision itself, and
		/// CLEARMASK covers exactly those four; the higher bits say how the round ended. The names
		/// travel as text in Bluetooth RESULT messages, so renaming a member changes what goes over
		/// the link.
		/// </summary>
		FIGHTING   = 0x0000,
		WIN1P      = 0x0001,
		WIN2P      = 0x0002,
		TIMEUP     = 0x0004,
		PERFECT    = 0x0008,
		CLEARMASK  = 0x000f,
		SUPER      = 0x0010,
		EX         = 0x0020,
		FLYING     = 0x0040,
		GUARDBREAK = 0x0080,
		PERFECTC   = 0x0100,
	};
	/// <summary>
	/// The move handlers build this up during a round, and on a Bluetooth client it is also filled
	/// by received RESULT messages. It is reset to FIGHTING whenever a fight or a round opens.
	/// </summary>
	public static eWINLOSE	sWinLose;

	/// <summary>
	/// チャレンジミッションのクリアチェックビットテーブル.
	/// </summary>
	public static int sClrHit;

	/// <summary>
	/// ゲームオブジェクト.
	/// </summary>
	public static EffectManager		sEffMgr;
	public static GameCamera		soCamera;
	public static Light				soLight;
	/// <summary>
	/// Index 0 is the 1P player and index 1 the 2P player. PlayerStageInit creates both and Term
	/// nulls them, so code running before loading completes or after Term must not index them.
	/// </summary>
	public static Player[]			soPlayer;
	public static GameObject[]		soStageWork;
	public static GameObject		soPunchBG;
	public static GameObject		soCancelUI;
	
	/// <summary>
	/// Handle of the BGM that is started at the end of loading and stopped by Term.
	/// </summary>
	private PlaySoundScript cBGM;
	/// <summary>
	/// Each timed step sets this when it begins and lowers it by one per Update. It is reused by
	/// every phase, so its value only has meaning inside the step that set it.
	/// </summary>
	private	int				mTime;
	
	/// <summary>
	/// ブルートゥースマネージャー.
	/// </summary>
	public static BluetoothManager sBluetoothManager = null;
	/// <summary>
	/// Holds the last phase name received from the peer in a STATE message. GameVSOpen waits until
	/// this reads APPEAR, and GameVSFriendFinish resets it to INIT so that the next round needs a
	/// new handshake.
	/// </summary>
	public static eRNO sRNoVs;
	
	/// <summary>
	/// 位置補正データ.
	/// </summary>
	private struct PositionCorrection
	{
		/// <summary>
		/// Pad receive counter at the moment the sample was taken; it is paired with the matching
		/// remote sample.
		/// </summary>
		public int   mFrameCounter;
		/// <summary>
		/// X position of the opponent's player.
		/// </summary>
		public float mPosition;
	}
	
	/// <summary>
	/// ローカルで記録した位置補正データ.
	/// </summary>
	private Queue<PositionCorrection> mLocalCorrection;

	/// <summary>
	/// 相手から受信した位置補正データ.
	/// </summary>
	private Queue<PositionCorrection> mNetworkCorrection;

	/// <summary>
	/// 最後に送信した時の受信カウント値.
	/// </summary>
	private int mPrevRecvCounter;

	/// <summary>
	/// 勝敗決着後にサーバー側が送信した回数.<br/>
	/// 指定した回数だけサーバー側から送信を行う.
	/// </summary>
	private int mResultSendCounter;

	/// <summary>
	/// Error window shown by GameVSError. mWindowBaseScript points at its component so that the
	/// step can poll IsDead.
	/// </summary>
	private GameObject mWindowObject;
	private WindowBaseScript mWindowBaseScript;

	/// <summary>
	/// Both are created only when sQuality is not 0, and Term releases and destroys them.
	/// </summary>
	private RenderTexture mRenderTex;
	private GameObject mRenderTarget;
	
	/// <summary>
	/// チャレンジミッション時のゲーム進行.
	/// </summary>
	private void GameChallenge()
	{
		// Challenge play follows the shared phase chain with its own move, finish and result
		// steps. INIT loads the assets, OPEN and APPEAR show both fighters, ROUND counts in and
		// MOVE is the fight. FINISH and WINLOSE show the decision. After that, CLOSE2 and OPEN2
		// loop to another round, or CLOSE, RESULT and TERM leave for the menu.
		switch (sRNo[0]) {
		case eRNO.INIT:
			Init();
			break;
		case eRNO.RESTART:
			GameRestart();
			break;
		case eRNO.OPEN:
			GameOpen(eRNO.APPEAR);
			break;
		case eRNO.APPEAR:
			GameAppear();
			break;
		case eRNO.ROUND:
			GameRound();
			break;
		case eRNO.MOVE:
			GameChallengeMove();
			break;
		case eRNO.FINISH:
			GameChallengeFinish();
			break;
		case eRNO.WINLOSE:
			GameWinLose();
			break;
		case eRNO.CLOSE:
			GameClose(eRNO.RESULT);
			break;
		case eRNO.RESULT:
			GameChallengeResult();
			// GameChallengeResult has already moved the phase to TERM; this line only picks the
			// result screen that the menu will show.
			SysManager.sUINo = MenuManager.eMENUUI.MENU_RESULT_C_;
			break;
		case eRNO.TERM:
			Term();
			// Term runs once here, and control returns to the system state machine at MENU.
			SysManager.SetRNo(SysManager.eRNO.MENU, SysManager.eRNO.BOOT);
			break;
		case eRNO.CLOSE2:
			GameClose(eRNO.OPEN2);
			break;
		case eRNO.OPEN2:
			GameOpen(eRNO.ROUND);
			break;
		}
	}
	
	/// <summary>
	/// ステージ変数の初期化.
	/// </summary>
	private void StageVarInitChallenge()
	{
		// Bit 0x8000 marks a duel, in which muiClearPtr gives the number of round wins needed; for
		// example, 2 means the first side to win two rounds.
		if ((SysManager.sChallengeInfo.muiClear & 0x8000) != 0) {	// デュエルフラグチェック
			sRoundMax = (int)SysManager.sChallengeInfo.muiClearPtr;	// デュエルの勝利ラウンド数をクリア情報から取得する
		} else {
			// １回勝利でクリア
			sRoundMax = 1;
		}
		sWinLose = eWINLOSE.FIGHTING;
		sRound = 0;
		sClrHit = 0;

		for (int i = 0; i < 2; i++) {
			SysManager.sPlayer[i].miWin = 0;
			SysManager.sPlayer[i].miSpGauge = 0;
		}
		SysManager.sPlayer[0].miHPMax = ciPLAYERHPMAX;
		SysManager.sPlayer[0].miHP	  = SysManager.sPlayer[0].miHPMax;
		// The 1P attack is 100 plus 20 per item in slot 0; for example, 2 items give 140.
		int at = 100;
		at += SysManager.sUseItem[0] * 20;	// アイテム効果
		SysManager.sPlayer[0].miAT	  = at;

		// Bit 0x00400000 in either enemy setting word makes that word's Ptr a percentage of the
		// normal HP. Set 0 takes priority over set 1, and if neither bit is set the value is 100.
		if ((SysManager.sChallengeInfo.muiEmSet0 & 0x00400000) != 0) {	// 敵のHP
			at = (int)SysManager.sChallengeInfo.muiEmSet0Ptr;
		} else if ((SysManager.sChallengeInfo.muiEmSet1 & 0x00400000) != 0) {
			at = (int)SysManager.sChallengeInfo.muiEmSet1Ptr;
		} else {
			at = 100;
		}
		// For example, 150 percent gives 150 * 400 / 100 = 600 HP; integer math truncates any
		// fraction.
		SysManager.sPlayer[1].miHPMax = at * ciPLAYERHPMAX / 100;

		// The same lookup with bit 0x00800000 gives the enemy attack percentage, which is stored
		// in miAT as is.
		if ((SysManager.sChallengeInfo.muiEmSet0 & 0x00800000) != 0) {	// 敵のAT
			at = (int)SysManager.sChallengeInfo.muiEmSet0Ptr;
		} else if ((SysManager.sChallengeInfo.muiEmSet1 & 0x00800000) != 0) {
			at = (int)SysManager.sChallengeInfo.muiEmSet1Ptr;
		} else {
			at = 100;
		}
		SysManager.sPlayer[1].miAT	  = at;

		// All result totals are cleared here, including sScore, which single play keeps.
		SysManager.sResult			  = SysManager.eRESULT.RESET;
		SysManager.sResultHP		  = 0;
		SysManager.sResultPerfect	  = 0;
		SysManager.sResultTime		  = 0;
		SysManager.sScore			  = 0;
		
		SysManager.sButtonDisable	  = 0;
		// Bit 0x00200000 bans one move. The Ptr, masked to the range 0 to 31, is the bit number
		// set in sButtonDisable; for example, 5 sets the value 32. Each of the two setting words
		// can add one bit.
		if ((SysManager.sChallengeInfo.muiPlSet0 & 0x00200000) != 0) {	// PLAYER1の禁止技
			SysManager.sButtonDisable |= (1 << ((int)SysManager.sChallengeInfo.muiPlSet0Ptr & 31));
		}
		if ((SysManager.sChallengeInfo.muiPlSet1 & 0x00200000) != 0) {	// PLAYER2の禁止技
			SysManager.sButtonDisable |= (1 << ((int)SysManager.sChallengeInfo.muiPlSet1Ptr & 31));
		}
	}
	
	/// <summary>
	/// ラウンド変数の初期化.
	/// </summary>
	private void RoundVarInitChallenge()
	{
		// Only the four decision bits are cleared, so bits recording how an earlier round ended
		// remain.
		sWinLose &= ~eWINLOSE.CLEARMASK;
		for (int i = 0; i < 2; i++) {
			SysManager.sPlayer[i].miCombo	   = 0;
			SysManager.sPlayer[i].miComboTime  = 0;
			SysManager.sPlayer[i].miReCombo	   = 0;
			SysManager.sPlayer[i].miReComboTime= 0;
		}

		// 1P starts each round invincible for 300 frames per item in slot 2: n is items * 10 and
		// the time is n * 30, so 1 item gives 300 frames.
		int n = 0;
		n += (SysManager.sUseItem[2] * 10); // アイテム効果
		SysManager.sPlayer[0].miInvinTime = n * 30;

		// Only the enemy's HP is refilled each round. The 1P HP is set once in
		// StageVarInitChallenge, so damage taken carries over into later rounds.
		SysManager.sPlayer[1].miHP		  = SysManager.sPlayer[1].miHPMax;
		SysManager.sPlayer[1].miInvinTime = 0;

		// The clock is the mission's seconds plus 10 per item in slot 1, times 30 ticks per
		// second; for example, 60 seconds and 1 item give 70 * 30 = 2100.
		n = (int)SysManager.sChallengeInfo.miTime;
		n += (SysManager.sUseItem[1] * 10); // アイテム効果
		SysManager.sGameTime	= n * 30;
		SysManager.sGameTimeMax	= SysManager.sGameTime;
	}

	/// <summary>
	/// チャレンジミッション時の本処理.
	/// </summary>
	private void GameChallengeMove()
	{
		if (SysManager.IsPause()) {
			return;
		}

		// In a challenge, time-up always counts as a 2P win, whatever the HP of either side.
		if (SysManager.sGameTime <= 0) {
			SysManager.sGameTime = 0;
			SysManager.sPlayer[1].miWin++;
			sWinLose |= (eWINLOSE.WIN2P | eWINLOSE.TIMEUP);
			SetRNo(eRNO.FINISH, eRNO.INIT);
			return;
		}
		
		// ゲーム内時間のカウント
		if (!soCamera.IsShadowOffCamera()) {	// 影ありの場合
			SysManager.sGameTime--;	
			SysManager.SetPauseVisible(true);
		} else {
			SysManager.SetPauseVisible(false);
		}
		
		// 勝利判定(クリア)
		CheckChallengeClrHit();
		// CheckChallengeClrHit first records any combo goals reached so far. In a combo mission
		// (bit 0x1000) the enemy is healed to full every frame, so it cannot be knocked out; the
		// round ends only when 1P reaches muiClearPtr hits or the time runs out.
		if ((SysManager.sChallengeInfo.muiClear & 0x00001000) != 0) {	// コンボフラグチェック
			SysManager.sPlayer[1].miHP = SysManager.sPlayer[1].miHPMax;	// 敵回復
			if (SysManager.sPlayer[0].miCombo >= SysManager.sChallengeInfo.muiClearPtr) {
				SysManager.sPlayer[0].miWin++;
				sWinLose |= eWINLOSE.WIN1P;
				SetRNo(eRNO.FINISH, eRNO.INIT);
				return;
			}
		}

		// コンボタイムのカウント
		ComboTimeCount();
				
		// 無敵時間のカウント
		if (--SysManager.sPlayer[0].miInvinTime < 0) {
			SysManager.sPlayer[0].miInvinTime = 0;
		}
		
		// 勝利判定(KO)
		if ((SysManager.sPlayer[0].miHP <= 0) ||
			(SysManager.sPlayer[1].miHP <= 0)) {
			// Either fighter at 0 HP or less ends the round, and GetWinner compares the clamped
			// HP. A 1P win at full HP also sets PERFECTC, which GameChallengeResult checks.
			eWINLOSE is_win = GetWinner();
			switch (is_win) {
			case eWINLOSE.WIN1P:
				SysManager.sPlayer[0].miWin++;
				if (SysManager.sPlayer[0].miHP == SysManager.sPlayer[0].miHPMax) {
					sWinLose |= (eWINLOSE.PERFECT | eWINLOSE.PERFECTC);
				}
				break;
			case eWINLOSE.WIN2P:
				SysManager.sPlayer[1].miWin++;
				if (SysManager.sPlayer[1].miHP == SysManager.sPlayer[1].miHPMax) {
					sWinLose |= (eWINLOSE.PERFECT);
				}
				break;
			// A draw, with both flags set, gives each side a round.
			default:
				SysManager.sPlayer[0].miWin++;
				SysManager.sPlayer[1].miWin++;
				break;
			}
			sWinLose |= is_win;
			SetRNo(eRNO.FINISH, eRNO.INIT);
			return;
		}
	}
	
	/// <summary>
	/// チャレンジミッション時の終了.
	/// </summary>
	private void GameChallengeFinish()
	{
		switch (sRNo[1]) {
		case eRNO.INIT:
			GameFinishInit();
			break;
		case eRNO.MOVE:
			GameFinishMove();
			break;
		case eRNO.TERM:
			// The step waits out mTime and then also waits until both players raise mFinishFlag
			// before deciding anything.
			if (mTime <= 0) {
				if (soPlayer[0].mFinishFlag && soPlayer[1].mFinishFlag) {
					// Any round won by the enemy fails the mission at once, even in a duel.
					if (SysManager.sPlayer[1].miWin > 0) {	// 敵の勝利
						SysManager.sResult = SysManager.eRESULT.WIN2P;
						SetRNo(eRNO.WINLOSE, eRNO.INIT);
					} else {
						bool is_win = true;
						// With bit 0x2000 a 1P round only counts if it ended in the way chosen by
						// muiClearPtr, from 0 to 3. Any other Ptr value leaves is_win false and
						// fails the mission.
						if ((SysManager.sChallengeInfo.muiClear & 0x00002000) != 0) {	// ノーダメージコンテニューフラグチェック
							is_win = false;
							switch (SysManager.sChallengeInfo.muiClearPtr) {
							case 0:	// SUPER決着で勝利
								is_win = ((sWinLose & eWINLOSE.SUPER) != 0);
								break;
							case 1:	// EX決着で勝利
								is_win = ((sWinLose & eWINLOSE.EX) != 0);
								break;
							case 2:	// 起き上がり不可能で勝利
								is_win = ((sWinLose & eWINLOSE.FLYING) != 0);
								break;
							case 3:	// ガードブレイクで勝利
								is_win = ((sWinLose & eWINLOSE.GUARDBREAK) != 0);
								break;
							}
						}
						if (!is_win) {
							SysManager.sResult = SysManager.eRESULT.WIN2P;
							SetRNo(eRNO.WINLOSE, eRNO.INIT);
							break;
						}

						// For example, with sRoundMax 2 and one win so far, sRound goes up and
						// CLOSE2 leads through OPEN2 into a new round.
						if (SysManager.sPlayer[0].miWin >= sRoundMax) {
							SysManager.sResult = SysManager.eRESULT.WIN1P;
							SetRNo(eRNO.WINLOSE, eRNO.INIT);
						} else {
							sRound++;
							SetRNo(eRNO.CLOSE2, eRNO.INIT);
						}
					}
				}
			} else {
				mTime--;
			}
			break;
		}
	}

	/// <summary>
	/// チャレンジミッション時の結果.
	/// </summary>
	private void GameChallengeResult()
	{
		// TERM is set first, so both a loss and a win leave through TERM on the next frame.
		SetRNo(eRNO.TERM, eRNO.INIT);
		if ((SysManager.sResult & SysManager.eRESULT.WIN2P) != 0) {
			// 敗北は遷移先に進まない
			return;
		}
		
		// i is the extra-mission index passed to SetExAdvance, and c is that mission's bit in
		// sClrHit. Both advance only for entries with mExist set, exactly as in
		// CheckChallengeClrHit, so bit n and index n refer to the same entry.
		uint i = 0;
		int  c = 1;
		foreach (SysManager.CHALLENGEEXINFO pex in SysManager.sChallengeExInfo) {
			if (pex.mExist == 0) {
				continue;
			}
			// A combo goal counts if it was reached at any frame during the fight, as recorded in
			// sClrHit, not only at the end.
			if ((pex.muiClear & 0x00001000) != 0) {	// 指定したコンボ数以上でクリア
				if ((sClrHit & c) != 0) {
					SysManager.SetExAdvance((uint)SysManager.sChallengeAreaNo, i);
				}
			} else if ((pex.muiClear & 0x00002000) != 0) {	// ノーダメージ
				switch (pex.muiClearPtr) {
				case 0:	// SUPER決着
					if ((sWinLose & eWINLOSE.SUPER) != 0) {
						SysManager.SetExAdvance((uint)SysManager.sChallengeAreaNo, i);
					}
					break;
				case 1:	// EX決着
					if ((sWinLose & eWINLOSE.EX) != 0) {
						SysManager.SetExAdvance((uint)SysManager.sChallengeAreaNo, i);
					}
					break;
				case 2:	// 起き上がり不可能
					if ((sWinLose & eWINLOSE.FLYING) != 0) {
						SysManager.SetExAdvance((uint)SysManager.sChallengeAreaNo, i);
					}
					break;
				case 3:	// ガードブレイク
					if ((sWinLose & eWINLOSE.GUARDBREAK) != 0) {
						SysManager.SetExAdvance((uint)SysManager.sChallengeAreaNo, i);
					}
					break;
				}
			} else if ((pex.muiClear & 0x00004000) != 0) {	// 指定した秒数以上残してクリア
				// Time left is compared in ticks; for example, a Ptr of 20 needs sGameTime of at
				// least 600.
				if (SysManager.sGameTime >= (pex.muiClearPtr * 30)) {
					SysManager.SetExAdvance((uint)SysManager.sChallengeAreaNo, i);
				}
			} else if ((pex.muiClear & 0x00010000) != 0) {	// チャレンジ専用パーフェクトでクリア
				if ((sWinLose & eWINLOSE.PERFECTC) != 0) {
					SysManager.SetExAdvance((uint)SysManager.sChallengeAreaNo, i);
				}
			} else {
				// 指定キャラクターでクリア
				if ((pex.muiPlSet0 & 0x02000000) != 0 &&
					(int)SysManager.sPlayer[0].miPlID == pex.muiPlSet0Ptr) {
					// In the character rule, either setting word with bit 0x02000000 names a 1P
					// character id. If both words match, SetExAdvance is called twice for the same
					// index.
					SysManager.SetExAdvance((uint)SysManager.sChallengeAreaNo, i);
				}
				if ((pex.muiPlSet1 & 0x02000000) != 0 &&
					(int)SysManager.sPlayer[0].miPlID == pex.muiPlSet1Ptr) {
					SysManager.SetExAdvance((uint)SysManager.sChallengeAreaNo, i);
				}
			}
			++i;
			c <<= 1;
		}
	}
	
	/// <summary>
	/// 勝利条件のコンボ数を超えたかのチェック.
	/// </summary>
	private void CheckChallengeClrHit()
	{
		// This runs every fight frame and only ever sets bits, so a goal reached once stays
		// reached even after the combo drops.
		int c = 1;
		foreach (SysManager.CHALLENGEEXINFO pex in SysManager.sChallengeExInfo) {
			if (pex.mExist == 0) {
				continue;
			}
			if ((pex.muiClear & 0x00001000) != 0) {	// 指定したコンボ数以上でクリア
				if (SysManager.sPlayer[0].miCombo >= pex.muiClearPtr) {
					sClrHit |= c;
				}
			}
			c <<= 1;
		}
	}
	
	/// <summary>
	/// 初期化処理.
	/// </summary>
	private void Start()
	{
		// Starts at the loading phase; from then on Update drives everything.
		sRNo[0]		= eRNO.INIT;
		sRNo[1]		= eRNO.INIT;
		sWinLose	= eWINLOSE.FIGHTING;
	}
	
	/// <summary>
	/// メインループ.
	/// </summary>
	private void Update()
	{
		// Runs one step of the active mode's state machine per frame; any other game mode does
		// nothing here.
		switch (SysManager.sGameMode) {
		case SysManager.eGAMEMODE.SINGLE:
			GameSingle();
			break;
		case SysManager.eGAMEMODE.VS:
			GameVS();
			break;
		case SysManager.eGAMEMODE.CHALLENGE:
			GameChallenge();
			break;
		}
	}
	
	/// <summary>
	/// インスタンス化.
	/// </summary>
	public static void Create()
	{
		// Sets the system step and spawns the game UI prefab kept in SysManager.sManager;
		// PlayerStageInit later reads GameUI from that object.
		SysManager.sRNo[1]	= SysManager.eRNO.MENU;

		// Prefab読み込み
		SysManager.sManager	= Instantiate(Resources.Load("Game/Prefabs/Game_UI")) as GameObject;
	}
	
	/// <summary>
	/// UI_CancelがClickされた.
	/// </summary>
	public void OnCancelClick()
	{
		// 通信対戦中はキャンセルボタンを無効にする
		if (SysManager.sGameMode != SysManager.eGAMEMODE.VS ||
			SysManager.sGameSubMode != SysManager.eGAMESUBMODE.VS_FRIEND) {
			// During the APPEAR intro, once its first step has run RoundVarInit, a tap skips to
			// the round count-in at LOAD. This bypasses ROUND's INIT without losing the round
			// setup, and both players leave their intro pose.
			if (sRNo[0] == eRNO.APPEAR && sRNo[1] != eRNO.INIT) {
				SetRNo(eRNO.ROUND, eRNO.LOAD);
				GameManager.soPlayer[0].ResetPlayer();
				GameManager.soPlayer[1].ResetPlayer();
			}
		}
	}

	/// <summary>
	/// エラーダイアログ.
	/// </summary>
	public void OnErrorTouch()
	{
		// Closes the error dialog, tears the fight down and restarts the system from BOOT.
		FadeManager.CloseDialog();
		Term();
		SysManager.SetRNo(SysManager.eRNO.BOOT, SysManager.eRNO.BOOT);
	}
	
	/// <summary>
	/// 初期化.
	/// </summary>
	private void Init()
	{
		switch (sRNo[1]) {
		case eRNO.INIT:
			InitInit();
			break;
		case eRNO.MOVE:
			InitMove();
			break;
		// LOAD waits while PlayerStageInit runs; the coroutine itself moves on to OPEN or sets
		// ERROR.
		case eRNO.LOAD:
			break;
		case eRNO.ERROR:
			// TERM is set first so that the dialog and its click handler are set up only once;
			// TERM then idles until OnErrorTouch runs.
			sRNo[1] = eRNO.TERM;
			UISprite			spr		= FadeManager.GetDialog();
			UIEventTrigger		eve		= spr.GetComponent<UIEventTrigger>();
			eve.onClick.Add(new EventDelegate(this, "OnErrorTouch"));
			FadeManager.OpenDialog();
			break;
		case eRNO.TERM:
			break;
		}
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	private void InitInit()
	{
		StageVarInit();

		SysManager.sUINo = MenuManager.eMENUUI.MENU_TITLE____;

		// CancelUI is a child of this object. GameRound hides it when the fight starts and
		// GameFinishInit shows it again.
		soCancelUI = transform.Find("CancelUI").gameObject;
		// パンチング背景
		GameObject	pobj = Instantiate(Resources.Load("Menu/Prefabs/PunchingBGPrefab")) as GameObject;
		// The camera on the prefab's first child draws the wipe at depth 85. Its child is the
		// sliding panel kept in soPunchBG, and the VS label with both character names is parented
		// under that panel.
		Transform	vobj = pobj.transform.GetChild(0);
		vobj.camera.depth = 85.0f;
		vobj = vobj.GetChild(0);
		soPunchBG = vobj.gameObject;
		GameObject vsobj = Instantiate(Resources.Load("Game/Prefabs/VsText")) as GameObject;
		vsobj.transform.parent		= vobj;
		vsobj.transform.localScale	= Vector3.one;
		vobj = vsobj.transform.Find("p1");
		vobj.GetComponent<UILabel>().text = GameUI.GetCharacterName(0);
		vobj = vsobj.transform.Find("p2");
		vobj.GetComponent<UILabel>().text = GameUI.GetCharacterName(1);

		// InitMove waits 10 frames before loading starts, while the fade from black runs for 20/60
		// of a second.
		sRNo[1]	= eRNO.MOVE;
		mTime	= 10;

		sEffMgr = GetComponent<EffectManager>();

		FadeManager.Set(Color.black, Color.clear, 20.0f/60.0f);
	}

	/// <summary>
	/// 初期化時の描画表示.
	/// </summary>
	private void InitMove()
	{
		// The step moves to LOAD before the coroutine is started, so it is started only once.
		if (mTime <= 0) {
			sRNo[1]	= eRNO.LOAD;
			StartCoroutine(PlayerStageInit());
		} else {
			--mTime;
		}
	}
	
	/// <summary>
	/// 開ける.
	/// </summary>
	private void GameOpen(eRNO r0)
	{
		// Works in three steps: INIT prepares the players, LOAD waits, and the last step slides
		// the panel away over 8 frames.
		if (sRNo[1] == eRNO.INIT) {
			sWinLose = eWINLOSE.FIGHTING;
			// APPEAR starts the 1P intro pose and camera, while ROUND, used between rounds, only
			// resets both players.
			if (r0 == eRNO.APPEAR) {
				GameManager.soPlayer[0].SetupAppear();
				GameManager.soCamera.SetupAppearCamera(GameManager.soPlayer[0]);
			} else if (r0 == eRNO.ROUND) {
				if (soPlayer[0] != null) {
					soPlayer[0].ResetPlayer();
				}
				if (soPlayer[1] != null) {
					soPlayer[1].ResetPlayer();
				}
			}
			sRNo[1]	= eRNO.LOAD;
			// APPEAR moves on at once, while a new round first waits 8 * 60 / 20 + 1 = 25 frames.
			mTime	= ((r0 == eRNO.APPEAR) ? (0) : ((8 * 60 / 20)+1));	// カウントダウンで表示する為、１秒(1000/600)+アニメーション時間分
		} else if (sRNo[1] == eRNO.LOAD) {
			if (mTime <= 0) {
				sRNo[1] = eRNO.MOVE;
				// Sets up the 8 frames used by the slide in the next step.
				mTime   = 8;
			} else {
				--mTime;
			}
		} else {
			if (mTime <= 0) {
				// When the slide ends, the panel's first child, if there is one, is destroyed and
				// the panel is hidden.
				if (soPunchBG.transform.childCount > 0) {
					Transform punch_per_bg = soPunchBG.transform.GetChild(0);
					Destroy(punch_per_bg.gameObject);
				}
				soPunchBG.SetActive(false);
				SoundManager.CallSe("Se/System/sys_006_se");
				SetRNo(r0, eRNO.INIT);
			} else {
				--mTime;
			}
			// The panel's y position is 480 * (8 - mTime) / 8: 0 at mTime 8, 240 at 4 and 480 at
			// 0.
			soPunchBG.transform.localPosition = new Vector3(0.0f, 480.0f * (8.0f - mTime) / 8.0f, 0.0f);
		}
	}

	/// <summary>
	/// PLAYER Stage Model Init.
	/// </summary>
	private	IEnumerator PlayerStageInit()
	{
		// Cleared while loading and set true at the very end, once all assets exist.
		SysManager.sLoadFlag = false;

		GameObject pobj;
		string     path;
		DLSTAT     stat;
		int		   i;
		int		   id;
		
		// アイコン読み込み
		path = "Menu/PlIconAtlas";
		// Every bundle follows the same steps: open it, poll decode until the status leaves
		// UNKNOWN (yielding one frame per poll), poll each read the same way, and close it. A
		// failure sets sRNo[1] to ERROR and stops, which makes Init show the error dialog.
		if (DLManager.ResourcesOpen(path) != DLSTAT.OK) {
			DLManager.ResourcesClose(path);
			sRNo[1] = eRNO.ERROR;
			yield break;
		}
		pobj = null;
		while ((stat = DLManager.ResourcesDecode(path)) == DLSTAT.UNKNOWN) {
			yield return null;
		}
		if (stat != DLSTAT.ERROR) {
			while ((stat = DLManager.ResourcesRead(path, "PlIconAtlas", out pobj)) == DLSTAT.UNKNOWN) {
				yield return null;
			}
		}
		DLManager.ResourcesClose(path);
		if (stat == DLSTAT.ERROR) {
			sRNo[1] = eRNO.ERROR;
			yield break;
		}
		UIAtlas atlas;
		// A null read leaves the face icons without an atlas instead of failing the load.
		if (pobj != null) {
			atlas = pobj.GetComponent<UIAtlas>();
		} else {
			atlas = null;
		}
		GameUI game_ui = SysManager.sManager.GetComponent<GameUI>();
		for (i = 0; i < 2; ++i) {
			game_ui.ssPlayer[i].moFace.atlas = atlas;
		}

		// SE Load
		string[] se_tbl = new string[]{
			"sys_001_se",
			"sys_002_se",
			"sys_003_se",
			"sys_004_se",
			"sys_005_se",
			"sys_006_se",
		};
		path = "Sound/sys_se";
		if (DLManager.ResourcesOpen(path) != DLSTAT.OK) {
			DLManager.ResourcesClose(path);
			sRNo[1] = eRNO.ERROR;
			yield break;
		}
		while ((stat = DLManager.ResourcesDecode(path)) == DLSTAT.UNKNOWN) {
			yield return null;
		}
		if (stat != DLSTAT.ERROR) {
			foreach (string name in se_tbl) {
				AudioClip clip = null;
				while ((stat = DLManager.ResourcesRead(path, name, out clip)) == DLSTAT.UNKNOWN) {
					yield return null;
				}
				// Clips go into the shared SE table under the prefix plus the name, for example
				// "Se/System/sys_006_se", which GameOpen and GameClose later play.
				SoundManager.sSEList.Add("Se/System/" + name, clip);
			}
		}
		DLManager.ResourcesClose(path);
		if (stat == DLSTAT.ERROR) {
			sRNo[1] = eRNO.ERROR;
			yield break;
		}

		// SE Load
		string[] hit = new string[]{
			"btl_002_se",
			"btl_004_se",
			"btl_005_se",
			"btl_006_se",
			"btl_007_se",
			"btl_008_se",
			"btl_011_se",
			"btl_012_se",
			"btl_013_se",
			"btl_014_se",
			"btl_015_se",
			"btl_016_se",
			"btl_018_se",
			"btl_019_se",
			"btl_020_se",
			"btl_021_se",
			"btl_023_se",
			"btl_024_se",
			"btl_026_se",
			"btl_027_se",
			"btl_028_se",
			"btl_029_se",
			"btl_030_se",
			"btl_031_se",
			"btl_032_se",
			"btl_033_se",
			"btl_034_se",
			"btl_036_se",
			"btl_038_se",
			"btl_039_se",
			"btl_041_se",
			"btl_046_se",
			"btl_049_se",
			"btl_050_se",
			"btl_053_se",
			"btl_056_se",
			"btl_057_se",
			"btl_063_se",
			"btl_071_se",
			"btl_072_se",
			"btl_073_se",
			"btl_074_se",
		};
		path = "Sound/btl_se";
		if (DLManager.ResourcesOpen(path) != DLSTAT.OK) {
			DLManager.ResourcesClose(path);
			sRNo[1] = eRNO.ERROR;
			yield break;
		}
		while ((stat = DLManager.ResourcesDecode(path)) == DLSTAT.UNKNOWN) {
			yield return null;
		}
		if (stat != DLSTAT.ERROR) {
			foreach (string name in hit) {
				AudioClip clip = null;
				while ((stat = DLManager.ResourcesRead(path, name, out clip)) == DLSTAT.UNKNOWN) {
					yield return null;
				}
				SoundManager.sSEList.Add("Se/Battle/" + name, clip);
			}
		}
		DLManager.ResourcesClose(path);
		if (stat == DLSTAT.ERROR) {
			sRNo[1] = eRNO.ERROR;
			yield break;
		}

		// Load Voice
		for (i = 0; i < 2; ++i) {
			id = (int)SysManager.sPlayer[i].miPlID;
			// For example, id 3 gives "Sound/id03_voice".
			path = "Sound/id" + id.ToString().PadLeft(2, '0') + "_voice";
			if (DLManager.ResourcesOpen(path) != DLSTAT.OK) {
				DLManager.ResourcesClose(path);
				sRNo[1] = eRNO.ERROR;
				yield break;
			}
			while (DLManager.ResourcesDecode(path) == DLSTAT.UNKNOWN) {
				yield return null;
			}
			DLAsset ref_d = null;
			// The voice bundle is not read clip by clip: every AudioClip in the opened asset is
			// loaded at once.
			while ((stat = (ref_d = DLManager.IsOpen(path)).stat) == DLSTAT.UNKNOWN) {
				yield return null;
			}
			if (stat != DLSTAT.ERROR) {
				UnityEngine.Object[] assets = ref_d.asset.LoadAll(typeof(AudioClip));
				foreach (AudioClip clip in assets) {
					// Keys look like "Voice/Battle/PL0003/<clip name>". The ContainsKey check
					// skips clips that are already present, as happens when both sides use the
					// same character.
					string add_path = "Voice/Battle/PL" + id.ToString().PadLeft(4, '0') + "/" + clip.name;
					if (!SoundManager.sSEList.ContainsKey(add_path)) {
						SoundManager.sSEList.Add(add_path, clip);
					}
				}
			}
			DLManager.ResourcesClose(path);
			if (stat == DLSTAT.ERROR) {
				sRNo[1] = eRNO.ERROR;
				yield break;
			}
		}

		// エフェクトローディング
		path = "Game/EFCOM";
		if (DLManager.ResourcesOpen(path) != DLSTAT.OK) {
			DLManager.ResourcesClose(path);
			sRNo[1] = eRNO.ERROR;
			yield break;
		}
		int	num;

		// 共有エフェクト読み込み
		num = 35;
		// There are 35 shared effects, read by index; for example, i = 7 reads "ef_90007".
		sEffMgr.EffectObject = new GameObject[num];
		sEffMgr.EffectPlayerObject = Resources.Load("Game/Prefabs/Effect/PlayEffectObject") as GameObject;
		pobj = null;
		for (i = 0; i < num; ++i) {
			string ef_index = string.Format("ef_9{0:D4}", i);
			while ((stat = DLManager.ResourcesRead(path, ef_index, out pobj)) == DLSTAT.UNKNOWN) {
				yield return null;
			}
			sEffMgr.EffectObject[i] = pobj;
		}
		DLManager.ResourcesClose(path);
		if (stat == DLSTAT.ERROR) {
			sRNo[1] = eRNO.ERROR;
			yield break;
		}

		pobj = Instantiate(Resources.Load("Game/Prefabs/MainCamera")) as GameObject;
		GameManager.soCamera = pobj.AddComponent<GameCamera>();

		soPlayer = new Player[2];

		id = (int)SysManager.sPlayer[0].miPlID;

		// モデル読み込み
		path = "Game/PA" + id.ToString().PadLeft(4, '0');
		// For example, id 12 opens "Game/PA0012" and reads the model "PPL0012".
		if (DLManager.ResourcesOpen(path) != DLSTAT.OK) {
			DLManager.ResourcesClose(path);
			sRNo[1] = eRNO.ERROR;
			yield break;
		}
		string mdl_name = "PPL" + id.ToString().PadLeft(4, '0');
		while ((stat = DLManager.ResourcesRead(path, mdl_name, out pobj)) == DLSTAT.UNKNOWN) {
			yield return null;
		}
		// 1P is placed at x = -8, turned 90 degrees about Y and put on the PLAYER1 layer.
		pobj = Instantiate(pobj, new Vector3(-8.0f, 0.0f, 0.0f), Quaternion.Euler(0.0f, 90.0f, 0.0f)) as GameObject;
		pobj.name = "Player1";
		EtcUtilScript.SetLayerRecursively(pobj, "PLAYER1");
		GameManager.soPlayer[0] = pobj.GetComponent<Player>();

		TextAsset txa;
		// The attack sequence and hit data are JSON text assets, for example "PL_0012.seq" and
		// "PL_0012.hit", and they become the player's attack collision setup.
		string    txd_name = string.Format("PL_{0:D4}.seq", id);
		string    htd_name = string.Format("PL_{0:D4}.hit", id);
		while ((stat = DLManager.ResourcesRead(path, txd_name, out txa)) == DLSTAT.UNKNOWN) {
			yield return null;
		}
		var seq_data = PlayerData.Json2PLATTACK_SEQ(txa.text);
		while ((stat = DLManager.ResourcesRead(path, htd_name, out txa)) == DLSTAT.UNKNOWN) {
			yield return null;
		}
		var hit_data = PlayerData.Json2PLATTACK_DATA(txa.text);
		GameManager.soPlayer[0].mAttackData.LoadAttackCollision(GameManager.soPlayer[0].transform, seq_data, hit_data);

		// 武器モデル
		if (Weapon.IsWeaponModel(id)) {
			// Characters that have a weapon model get "PPL<id>_WEP0" from the same bundle; a null
			// read just leaves the player without a weapon.
			string wep_name = string.Format("PPL{0:D4}_WEP0", id);
			UnityEngine.Object model;
			while ((stat = DLManager.ResourcesRead(path, wep_name, out model)) == DLSTAT.UNKNOWN) {
				yield return null;
			}
			if (model != null) {
				GameManager.soPlayer[0].mWeapon.mWeaponMdl = Instantiate(model, Vector3.zero, Quaternion.identity) as GameObject;
			}
		}
		DLManager.ResourcesClose(path);
		if (stat == DLSTAT.ERROR) {
			sRNo[1] = eRNO.ERROR;
			yield break;
		}

		// エフェクトローディング
		path = "Game/EF" + id.ToString().PadLeft(4, '0');
		if (DLManager.ResourcesOpen(path) != DLSTAT.OK) {
			DLManager.ResourcesClose(path);
			sRNo[1] = eRNO.ERROR;
			yield break;
		}
		
		// プレイヤー
		num = Player.GetEffectLifetimeTbl()[id].Length;
		// Per-character effects come from the lifetime table row for the id. Each entry gives the
		// effect number used in the name, so id 12 with number 3 gives "pef_1203", and its
		// lifetime is stored in the same slot.
		GameManager.soPlayer[0].mEffMgr.EffectObject		= new GameObject[num];
		GameManager.soPlayer[0].mEffMgr.EffectLifeTime		= new float[num];
		GameManager.soPlayer[0].mEffMgr.EffectPlayerObject	= Resources.Load("Game/Prefabs/Effect/PlayEffectObject") as GameObject;
		for (i = 0; i < num; ++i) {
			string ef_index = string.Format("pef_{0:D2}{1:D2}", id, Player.GetEffectLifetimeTbl()[id][i].mNo);
			while ((stat = DLManager.ResourcesRead(path, ef_index, out pobj)) == DLSTAT.UNKNOWN) {
				yield return null;
			}
			GameManager.soPlayer[0].mEffMgr.EffectObject[i]  = pobj;
			GameManager.soPlayer[0].mEffMgr.EffectLifeTime[i]= Player.GetEffectLifetimeTbl()[id][i].mLifeTime;
		}
		DLManager.ResourcesClose(path);
		if (stat == DLSTAT.ERROR) {
			sRNo[1] = eRNO.ERROR;
			yield break;
		}

		// ループモーションローディング
		path = "Game/PACOM";
		if (DLManager.ResourcesOpen(path) != DLSTAT.OK) {
			DLManager.ResourcesClose(path);
			sRNo[1] = eRNO.ERROR;
			yield break;
		}
		// 共有部分
		num = Player.GetMotionResourceLength();
		// Motions are split by GetMotionResourceType. Type -1 comes from the shared PACOM bundle
		// and every other type from the character's own "Game/PM<id>" bundle, so each motion index
		// is looked up exactly once across the two loops. Null clips are skipped.
		AnimationClip clip_a;
		for (i = 0; i < num; ++i) {
			if (Player.GetMotionResourceType(i) == -1) {
				string ani_name;
				ani_name = Player.GetMotionAnimName((Player.PLAYER_TYPE)id, (PLAYER_MOTION)i);
				while ((stat = DLManager.ResourcesRead(path, ani_name, out clip_a)) == DLSTAT.UNKNOWN) {
					yield return null;
				}
				if (clip_a != null) {
					GameManager.soPlayer[0].mAnimation.AddClip(clip_a, ani_name);
					GameManager.soPlayer[0].mAnimName.Add(i, ani_name);
				}
			}
		}
		DLManager.ResourcesClose(path);
		if (stat == DLSTAT.ERROR) {
			sRNo[1] = eRNO.ERROR;
			yield break;
		}

		// キャラクター別
		path = "Game/PM" + id.ToString().PadLeft(4, '0');
		if (DLManager.ResourcesOpen(path) != DLSTAT.OK) {
			DLManager.ResourcesClose(path);
			sRNo[1] = eRNO.ERROR;
			yield break;
		}
		num = Player.GetMotionResourceLength();
		for (i = 0; i < num; ++i) {
			if (Player.GetMotionResourceType(i) != -1) {
				string ani_name;
				ani_name = Player.GetMotionAnimName((Player.PLAYER_TYPE)id, (PLAYER_MOTION)i);
				while ((stat = DLManager.ResourcesRead(path, ani_name, out clip_a)) == DLSTAT.UNKNOWN) {
					yield return null;
				}
				if (clip_a != null) {
					GameManager.soPlayer[0].mAnimation.AddClip(clip_a, ani_name);
					GameManager.soPlayer[0].mAnimName.Add(i, ani_name);
				}
			}
		}
		DLManager.ResourcesClose(path);
		if (stat == DLSTAT.ERROR) {
			sRNo[1] = eRNO.ERROR;
			yield break;
		}

		// 2P
		id = (int)SysManager.sPlayer[1].miPlID;

		// モデル読み込み
		path = "Game/PA" + id.ToString().PadLeft(4, '0');
		// 2P repeats the same loading steps with its own id, on the PLAYER2 layer and turned -90
		// degrees.
		if (DLManager.ResourcesOpen(path) != DLSTAT.OK) {
			DLManager.ResourcesClose(path);
			sRNo[1] = eRNO.ERROR;
			yield break;
		}
		mdl_name = "PPL" + id.ToString().PadLeft(4, '0');
		while ((stat = DLManager.ResourcesRead(path, mdl_name, out pobj)) == DLSTAT.UNKNOWN) {
			yield return null;
		}
		pobj = Instantiate(pobj, new Vector3(-8.0f, 0.0f, 0.0f), Quaternion.Euler(0.0f, -90.0f, 0.0f)) as GameObject;
		pobj.name = "Player2";
		EtcUtilScript.SetLayerRecursively(pobj, "PLAYER2");
		GameManager.soPlayer[1] = pobj.GetComponent<Player>();

		// When both sides use the same character, the 2P copy replaces every material whose name
		// has '0' as its sixth character with Material2P, so the two sides look different.
		if (Player.SameCharacterCheck((int)GameManager.soPlayer[0].mPlType, (int)GameManager.soPlayer[1].mPlType)) {
			foreach (SkinnedMeshRenderer r0 in pobj.GetComponentsInChildren<SkinnedMeshRenderer>()) {
				if (r0.material.name.Substring(5, 1) == "0") {
					r0.material = GameManager.soPlayer[1].Material2P;
				}
			}
			foreach (MeshRenderer r1 in pobj.GetComponentsInChildren<MeshRenderer>()) {
				if (r1.material.name.Substring(5, 1) == "0") {
					r1.material = GameManager.soPlayer[1].Material2P;
				}
			}
		}

		txd_name = string.Format("PL_{0:D4}.seq", id);
		htd_name = string.Format("PL_{0:D4}.hit", id);
		while ((stat = DLManager.ResourcesRead(path, txd_name, out txa)) == DLSTAT.UNKNOWN) {
			yield return null;
		}
		seq_data = PlayerData.Json2PLATTACK_SEQ(txa.text);
		while ((stat = DLManager.ResourcesRead(path, htd_name, out txa)) == DLSTAT.UNKNOWN) {
			yield return null;
		}
		hit_data = PlayerData.Json2PLATTACK_DATA(txa.text);
		GameManager.soPlayer[1].mAttackData.LoadAttackCollision(GameManager.soPlayer[1].transform, seq_data, hit_data);

		// 武器モデル
		if (Weapon.IsWeaponModel(id)) {
			string wep_name = string.Format("PPL{0:D4}_WEP0", id);
			UnityEngine.Object model;
			while ((stat = DLManager.ResourcesRead(path, wep_name, out model)) == DLSTAT.UNKNOWN) {
				yield return null;
			}
			if (model != null) {
				GameManager.soPlayer[1].mWeapon.mWeaponMdl = Instantiate(model, Vector3.zero, Quaternion.identity) as GameObject;
			}
		}
		DLManager.ResourcesClose(path);
		if (stat == DLSTAT.ERROR) {
			sRNo[1] = eRNO.ERROR;
			yield break;
		}

		// エフェクトローディング
		path = "Game/EF" + id.ToString().PadLeft(4, '0');
		if (DLManager.ResourcesOpen(path) != DLSTAT.OK) {
			DLManager.ResourcesClose(path);
			sRNo[1] = eRNO.ERROR;
			yield break;
		}

		// プレイヤー
		num = Player.GetEffectLifetimeTbl()[id].Length;
		GameManager.soPlayer[1].mEffMgr.EffectObject		= new GameObject[num];
		GameManager.soPlayer[1].mEffMgr.EffectLifeTime		= new float[num];
		GameManager.soPlayer[1].mEffMgr.EffectPlayerObject	= Resources.Load("Game/Prefabs/Effect/PlayEffectObject") as GameObject;
		for (i = 0; i < num; ++i) {
			string ef_index = string.Format("pef_{0:D2}{1:D2}", id, Player.GetEffectLifetimeTbl()[id][i].mNo);
			while ((stat = DLManager.ResourcesRead(path, ef_index, out pobj)) == DLSTAT.UNKNOWN) {
				yield return null;
			}
			GameManager.soPlayer[1].mEffMgr.EffectObject[i]  = pobj;
			GameManager.soPlayer[1].mEffMgr.EffectLifeTime[i]= Player.GetEffectLifetimeTbl()[id][i].mLifeTime;
		}
		DLManager.ResourcesClose(path);
		if (stat == DLSTAT.ERROR) {
			sRNo[1] = eRNO.ERROR;
			yield break;
		}

		// ループモーションローディング
		path = "Game/PACOM";
		if (DLManager.ResourcesOpen(path) != DLSTAT.OK) {
			DLManager.ResourcesClose(path);
			sRNo[1] = eRNO.ERROR;
			yield break;
		}
		// 共有部分
		num = Player.GetMotionResourceLength();
		for (i = 0; i < num; ++i) {
			if (Player.GetMotionResourceType(i) == -1) {
				string ani_name;
				ani_name = Player.GetMotionAnimName((Player.PLAYER_TYPE)id, (PLAYER_MOTION)i);
				while ((stat = DLManager.ResourcesRead(path, ani_name, out clip_a)) == DLSTAT.UNKNOWN) {
					yield return null;
				}
				if (clip_a != null) {
					GameManager.soPlayer[1].mAnimation.AddClip(clip_a, ani_name);
					GameManager.soPlayer[1].mAnimName.Add(i, ani_name);
				}
			}
		}
		DLManager.ResourcesClose(path);
		if (stat == DLSTAT.ERROR) {
			sRNo[1] = eRNO.ERROR;
			yield break;
		}

		// キャラクター別
		path = "Game/PM" + id.ToString().PadLeft(4, '0');
		if (DLManager.ResourcesOpen(path) != DLSTAT.OK) {
			DLManager.ResourcesClose(path);
			sRNo[1] = eRNO.ERROR;
			yield break;
		}
		num = Player.GetMotionResourceLength();
		for (i = 0; i < num; ++i) {
			if (Player.GetMotionResourceType(i) != -1) {
				string ani_name;
				ani_name = Player.GetMotionAnimName((Player.PLAYER_TYPE)id, (PLAYER_MOTION)i);
				while ((stat = DLManager.ResourcesRead(path, ani_name, out clip_a)) == DLSTAT.UNKNOWN) {
					yield return null;
				}
				if (clip_a != null) {
					GameManager.soPlayer[1].mAnimation.AddClip(clip_a, ani_name);
					GameManager.soPlayer[1].mAnimName.Add(i, ani_name);
				}
			}
		}
		DLManager.ResourcesClose(path);
		if (stat == DLSTAT.ERROR) {
			sRNo[1] = eRNO.ERROR;
			yield break;
		}

		// Each player is linked to the other through mVsPlayer. 2P is flagged as the enemy except
		// in Bluetooth VS.
		GameManager.soPlayer[0].mPlID		= 0;
		GameManager.soPlayer[0].mVsPlayer	= GameManager.soPlayer[1];
		GameManager.soPlayer[0].mEnemyFlag	= false;
		GameManager.soPlayer[1].mPlID		= 1;
		GameManager.soPlayer[1].mVsPlayer	= GameManager.soPlayer[0];
		GameManager.soPlayer[1].mEnemyFlag	= true;

		// VSの場合はコンピュータ操作にしない
		if (SysManager.sGameMode == SysManager.eGAMEMODE.VS &&
			SysManager.sGameSubMode == SysManager.eGAMESUBMODE.VS_FRIEND) {
			GameManager.soPlayer[1].mEnemyFlag	= false;
		}

		id = SysManager.sStageNo;

		GameManager.soStageWork = new GameObject[(int)eINSTAGEID.MAX];
		path = "Game/bg" + id.ToString().PadLeft(3, '0');
		if (DLManager.ResourcesOpen(path) != DLSTAT.OK) {
			DLManager.ResourcesClose(path);
			sRNo[1] = eRNO.ERROR;
			yield break;
		}

		pobj = null;
		// Both passes of i read the same two names, for example "pbg002_1" and "pbg002_2" for
		// stage 2, so slots 0 to 3 hold two instances of each piece. num is reused here as the
		// inner counter.
		for (i = 0; i < 2; ++i) {
			for (num = 0; num < 2; ++num) {
				string pbg_name = "pbg" + id.ToString().PadLeft(3, '0') + "_" + (num + 1);
				while ((stat = DLManager.ResourcesRead(path, pbg_name, out pobj)) == DLSTAT.UNKNOWN) {
					yield return null;
				}
				GameManager.soStageWork[i * 2 + num] = Instantiate(pobj, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.Euler(0.0f, 0.0f, 0.0f)) as GameObject;
			}
		}
		DLManager.ResourcesClose(path);
		if (stat == DLSTAT.ERROR) {
			sRNo[1] = eRNO.ERROR;
			yield break;
		}

		// プレハブ読み込み
		path = "Game/Prefabs/Stage/sp000";
		// Slots 4 and 5 hold the fixed prefabs. Slot 5's children KoCamera and polySurface3 are
		// used by the render target and by the KO slow motion.
		GameManager.soStageWork[(int)eINSTAGEID.SP] = Instantiate(Resources.Load(path), new Vector3(0.0f, 0.0f, 0.0f), Quaternion.Euler(0.0f, 0.0f, 0.0f)) as GameObject;
		path = "Game/Prefabs/Stage/ko000";
		GameManager.soStageWork[(int)eINSTAGEID.KO] = Instantiate(Resources.Load(path), new Vector3(0.0f, 0.0f, 0.0f), Quaternion.Euler(0.0f, 0.0f, 0.0f)) as GameObject;
		
		// This creates a default directional light; its color and intensity are overwritten from
		// the stage settings further down.
		GameObject lobj = new GameObject();
		lobj.name = "Directional light";
		GameManager.soLight = lobj.AddComponent<Light>();
		GameManager.soLight.type = LightType.Directional;
		GameManager.soLight.transform.position = new Vector3(0.0f, 40.0f, -50.0f);
		GameManager.soLight.transform.rotation = Quaternion.Euler(new Vector3(32.91007f, -50.00003f, 0));
		GameManager.soLight.intensity = 0.84f;
		// 影設定1P
		pobj = GameManager.soPlayer[0].gameObject;
		Transform		tobj = pobj.transform.Find("Body");
		GameObject		cobj = Instantiate(Resources.Load("Game/Prefabs/Player/shadow")) as GameObject;
		cobj.name				= "Shadow1";
		cobj.transform.parent	= tobj.transform;
		cobj.transform.localScale	 = Vector3.one;
		cobj.transform.localPosition = Vector3.zero;
		EtcUtilScript.SetLayerRecursively(cobj, "PLAYER1");
		// The shadow gets its own copy of the material, so recoloring it leaves the prefab's
		// material unchanged. 2P's shadow object is cloned from the 1P one.
		Material mShadow = Instantiate(cobj.renderer.material) as Material;
		mShadow.color = new Color(0.125f, 0.125f, 0.125f);
		cobj.renderer.material = mShadow;
		// 影設定2P
		pobj = GameManager.soPlayer[1].gameObject;
		tobj = pobj.transform.Find("Body");
		cobj = Instantiate(cobj) as GameObject;
		cobj.name				= "Shadow2";
		cobj.transform.parent	= tobj.transform;
		cobj.transform.localScale	 = Vector3.one;
		cobj.transform.localPosition = Vector3.zero;
		EtcUtilScript.SetLayerRecursively(cobj, "PLAYER2");

		// 画質が中以上
		if (SysManager.sQuality != 0) {
			// レンダリングターゲット設定
			Camera  camS = GameManager.soCamera.GetComponent<Camera>();
			// The main and KO cameras both draw into a texture 400 pixels wide whose height
			// follows the camera aspect: 400 / 1.777 + 0.5 = 225.5, truncated to 225. A UITexture
			// anchored to this object's edges shows the result.
			float	tw	 = 400.0f;
			float	th	 = tw / camS.aspect + 0.5f;
			RenderTexture tex = new RenderTexture((int)tw, (int)th, 16, RenderTextureFormat.ARGB32);
			tex.name				= "RTTexture";
			tex.antiAliasing		= 2;				// アンチエイリアス
			tex.anisoLevel			= 1;				// 異方性フィルタリング
			tex.Create();
			mRenderTex				= tex;
			camS.targetTexture		= tex;
			camS					= GameManager.soStageWork[(int)eINSTAGEID.KO].transform.Find("KoCamera").gameObject.GetComponent<Camera>();
			camS.targetTexture		= tex;

			GameObject	uitg		= Instantiate(Resources.Load("Game/RenderTarget")) as GameObject;
			UITexture	uits		= uitg.GetComponent<UITexture>();
			uits.topAnchor.Set(transform, 1.0f, 0.0f);
			uits.bottomAnchor.Set(transform, 0.0f, 0.0f);
			uits.leftAnchor.Set(transform, 0.0f, 0.0f);
			uits.rightAnchor.Set(transform, 1.0f, 0.0f);
			uits.mainTexture		= tex;
			mRenderTarget			= uitg;
		}
		
		// ステージによって変更
		StageLight stgLight = GameManager.soStageWork[0].GetComponent<StageLight>();
		// Stage piece 0 carries the StageLight settings for the light, shadow and ambient colors.
		GameManager.soLight.color		= stgLight.LightColor;
		GameManager.soLight.intensity	= stgLight.Intensity;
		mShadow.color					= stgLight.ShadowColor;
		RenderSettings.ambientLight		= stgLight.AmbColor;

		// BGM再生
		switch (SysManager.sGameMode) {
		// The BGM is picked by the single-play opponent index or by the challenge kind; any other
		// value plays the default track.
		case SysManager.eGAMEMODE.SINGLE:
			if (SysManager.sSingleIndex == 7) {	// ジャオウ
				cBGM = SoundManager.CallBgm("Bgm/003_bgm_03");
			} else if (SysManager.sSingleIndex == 6) {	// ブロッケン
				cBGM = SoundManager.CallBgm("Bgm/002_bgm_02");
			} else {
				cBGM = SoundManager.CallBgm("Bgm/005_bgm_05");
			}
			break;
		case SysManager.eGAMEMODE.VS:
			cBGM = SoundManager.CallBgm("Bgm/005_bgm_05");
			break;
		case SysManager.eGAMEMODE.CHALLENGE:
			if (SysManager.sChallengeInfo.mKind == 2) {	// ANSWERスフィニクス
				cBGM = SoundManager.CallBgm("Bgm/003_bgm_03");
			} else if (SysManager.sChallengeInfo.mKind == 1) {	// GUARDゴグマゴーグ
				cBGM = SoundManager.CallBgm("Bgm/002_bgm_02");
			} else {
				cBGM = SoundManager.CallBgm("Bgm/005_bgm_05");
			}
			break;
		}
		
		// Only at this point does the phase move on from Init's LOAD wait.
		SetRNo(eRNO.OPEN, eRNO.INIT);
		SysManager.sLoadFlag = true;
	}

	/// <summary>
	/// 終了.
	/// </summary>
	private void Term()
	{
		// Destroys what the fight created and nulls the statics so that a later fight starts
		// clean. Every step is guarded, so Term also works after a load that stopped partway.
		this.gameObject.SetActive(false);
		if (soPunchBG != null) {
			// soPunchBG sits two levels below the instantiated wipe prefab, so this destroys the
			// whole prefab.
			Destroy(soPunchBG.transform.parent.parent.gameObject);
			soPunchBG = null;
		}
		if (GameManager.soCamera != null) {
			GameManager.soCamera.Exit();
			Destroy(GameManager.soCamera.gameObject);
			GameManager.soCamera = null;
		}
		if (GameManager.soLight != null) {
			Destroy(GameManager.soLight.gameObject);
			GameManager.soLight = null;
		}
		if (soPlayer != null) {
			if (soPlayer[0] != null) {
				soPlayer[0].Exit();
				Destroy(soPlayer[0].gameObject);
				soPlayer[0] = null;
			}
			if (soPlayer[1] != null) {
				soPlayer[1].Exit();
				Destroy(soPlayer[1].gameObject);
				soPlayer[1] = null;
			}
			soPlayer = null;
		}
		if (soStageWork != null) {
			for (int i = 0; i < (int)eINSTAGEID.MAX; ++i) {
				if (soStageWork[i] != null) {
					Destroy(soStageWork[i]);
					soStageWork[i] = null;
				}
			}
			soStageWork = null;
		}
		if (cBGM != null) {
			cBGM.PlayStop();
			cBGM = null;
		}
		if (mRenderTarget != null) {
			Destroy(mRenderTarget);
			mRenderTarget = null;
		}
		if (mRenderTex != null) {
			mRenderTex.Release();
			Destroy(mRenderTex);
			mRenderTex = null;
		}
		// The ambient light is set back to a fixed grey, because loading replaced it with the
		// stage value.
		RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f);
		SysManager.SetPauseVisible(false);
	}

	/// <summary>
	/// ステージ変数の初期化.
	/// </summary>
	private void StageVarInit()
	{
		// Every mode except challenge uses the single-play setup, VS included.
		if (SysManager.sGameMode != SysManager.eGAMEMODE.CHALLENGE) {
			StageVarInitSingle();
		} else {
			StageVarInitChallenge();
		}
	}

	/// <summary>
	/// ラウンド変数の初期化.
	/// </summary>
	private void RoundVarInit()
	{
		if (SysManager.sGameMode != SysManager.eGAMEMODE.CHALLENGE) {
			RoundVarInitSingle();
		} else {
			RoundVarInitChallenge();
		}
	}

	/// <summary>
	/// 再開.
	/// </summary>
	private void GameRestart()
	{
		// Resets the match counters and jumps to OPEN2, which resets both players again and opens
		// a new round.
		StageVarInit();

		if (soPlayer[0] != null) {
			soPlayer[0].ResetPlayer();
		}
		if (soPlayer[1] != null) {
			soPlayer[1].ResetPlayer();
		}
		SetRNo(eRNO.OPEN2, eRNO.INIT);
	}

	/// <summary>
	/// アピール.
	/// </summary>
	private void GameAppear()
	{
		// INIT sets the round values for the first round. MOVE waits until IsStopInSpCamera is
		// false for 2P and then starts the 2P intro. TERM waits the same way for 1P and hands over
		// to ROUND at LOAD, skipping ROUND's INIT so that RoundVarInit does not run twice.
		switch (sRNo[1]) {
		case eRNO.INIT:
			sRNo[1] = eRNO.MOVE;
			RoundVarInit();
			break;
		case eRNO.MOVE:
			if (!GameManager.soCamera.IsStopInSpCamera(GameManager.soPlayer[1])) {
				sRNo[1] = eRNO.TERM;
				GameManager.soPlayer[1].SetupAppear();
				GameManager.soCamera.SetupAppearCamera(GameManager.soPlayer[1]);
			}
			break;
		case eRNO.TERM:
			if (!GameManager.soCamera.IsStopInSpCamera(GameManager.soPlayer[0])) {
				GameManager.soCamera.SetupNormalCamera();
				GameManager.soPlayer[0].ResetPlayer();
				GameManager.soPlayer[1].ResetPlayer();
				SetRNo(eRNO.ROUND, eRNO.LOAD);
			}
			break;
		}
	}

	/// <summary>
	/// ラウンド.
	/// </summary>
	private void GameRound()
	{
		// INIT, entered from OPEN2 between rounds, sets the round values. LOAD spawns the round
		// banner and waits 120 frames, after which the fight phase starts.
		switch (sRNo[1]) {
		case eRNO.INIT:
			RoundVarInit();
			sRNo[1] = eRNO.LOAD;
			break;
		case eRNO.LOAD:
			sRNo[1]	= eRNO.MOVE;
			mTime	= 120;

			// Prefab読み込み
			GameObject	w = Instantiate(Resources.Load("Game/Prefabs/RoundUI")) as GameObject;
			w.transform.parent			= this.transform;
			w.transform.localPosition	= new Vector3(0.0f, 0.0f, -10.0f);
			w.transform.localScale		= Vector3.one;

			// ステージカメラに
			soCamera.SetupNormalCamera();
			break;
		case eRNO.MOVE:
			if (mTime <= 0) {
				// The pause button stays hidden in Bluetooth VS, and the cancel button is disabled
				// from this point until GameFinishInit shows it again.
				SetRNo(eRNO.MOVE, eRNO.INIT);
				// オンラインモードの時はPauseボタンを表示しない
				if (SysManager.sGameMode != SysManager.eGAMEMODE.VS ||
					SysManager.sGameSubMode != SysManager.eGAMESUBMODE.VS_FRIEND) {
					SysManager.SetPauseVisible(true);
				}
				// ゲームが開始になったらキャンセルボタン非活性にする
				soCancelUI.SetActive(false);
			} else {
				--mTime;
			}
			break;
		}
	}
	
	/// <summary>
	/// 終了.
	/// </summary>
	private void GameFinishInit()
	{
		// 勝敗が決まり次第キャンセルボタンを活性化
		soCancelUI.SetActive(true);

		sRNo[1]	= eRNO.MOVE;
		mTime	= ciPLAYERCOMBOTIME;
		
		// Prefab読み込み
		GameObject w = Instantiate(Resources.Load("Game/Prefabs/FinishUI")) as GameObject;
		w.transform.parent				= this.transform;
		w.transform.localPosition		= new Vector3(0.0f, 0.0f, -10.0f);
		w.transform.localScale			= Vector3.one;

		// A KO runs 60 frames at a time scale of 0.25, with the KO animator set four times faster
		// to make up for it. A time-up skips the slow motion and goes straight to the 90-frame
		// wait.
		if ((sWinLose & eWINLOSE.TIMEUP) != eWINLOSE.TIMEUP) {
			Time.timeScale	= 0.25f;
			Transform obj = soStageWork[(int)eINSTAGEID.KO].transform;
			obj = obj.Find("polySurface3");
			Animator ani = obj.GetComponent<Animator>();
			ani.speed = 4.0f;
		} else {
			sRNo[1]	= eRNO.TERM;
			mTime	= 90;
		}
		
		SysManager.SetPauseVisible(false);
	}

	/// <summary>
	/// 終了時の描画.
	/// </summary>
	private void GameFinishMove()
	{
		// The game is unpaused only when mTime is a multiple of 4 (60, 56, 52 and so on), so game
		// logic advances one frame in four. At 0, normal speed and the normal KO animator speed
		// are restored and the 90-frame wait begins.
		if ((mTime >= 0) && ((mTime & 3) == 0)) {
			SysManager.SetPause(false);
		} else {
			SysManager.SetPause(true);
		}
		if (mTime <= 0) {
			sRNo[1]		= eRNO.TERM;
			mTime		= 90;
			Time.timeScale = 1.0f;
			SysManager.SetPause(false);
			Transform obj = soStageWork[(int)eINSTAGEID.KO].transform;
			obj = obj.Find("polySurface3");
			Animator ani = obj.GetComponent<Animator>();
			ani.speed = 1.0f;
		} else {
			--mTime;
		}
	}

	/// <summary>
	/// 勝敗時の描画.
	/// </summary>
	private void GameWinLose()
	{
		// Spawns the win/lose banner, shows it for 90 frames and then closes.
		if (sRNo[1] == eRNO.INIT) {
			sRNo[1]	= eRNO.MOVE;
			mTime	= 90;
			
			// Prefab読み込み
			GameObject w = Instantiate(Resources.Load("Game/Prefabs/WinLoseUI")) as GameObject;
			w.transform.parent			= this.transform;
			w.transform.localPosition	= new Vector3(0.0f, 0.0f, -10.0f);
			w.transform.localScale		= Vector3.one;
		} else if (mTime <= 0) {
			SetRNo(eRNO.CLOSE, eRNO.INIT);
		} else {
			--mTime;
		}
	}
	
	/// <summary>
	/// 閉じる.
	/// </summary>
	private void GameClose(eRNO r0)
	{
		// Shows the wipe panel and slides it down over 8 frames: y = 480 * mTime / 8 goes 480, 420
		// and so on down to 0. It then moves to r0, which is RESULT or OPEN2.
		if (sRNo[1] == eRNO.INIT) {
			soPunchBG.SetActive(true);
			sRNo[1]	= eRNO.MOVE;
			mTime	= 8;
		} else {
			if (mTime <= 0) {
				SetRNo(r0, eRNO.INIT);
				SoundManager.CallSe("Se/System/sys_006_se");
			} else {
				--mTime;
			}
			soPunchBG.transform.localPosition = new Vector3(0.0f, 480.0f * mTime / 8.0f, 0.0f);
		}
	}

	/// <summary>
	/// リザルト参照数値を加算(残りHP分).
	/// </summary>
	private void AddResult()
	{
		// For example, 250 HP left adds 25000, and 1350 ticks (45 seconds) add 45 * 200 = 9000.
		// The integer division drops partial seconds.
		SysManager.sResultHP += SysManager.sPlayer[0].miHP * 100;
		SysManager.sResultTime += (SysManager.sGameTime / 30) * ciPLAYERSPGAUGEONE;
	}

	/// <summary>
	/// リザルト参照数値を加算(パーフェクト).
	/// </summary>
	private void AddResultPerfect()
	{
		// A flat bonus, added once per perfect round won by 1P.
		SysManager.sResultPerfect += 10000;
	}

	/// <summary>
	/// コンボカウンターの制御.
	/// </summary>
	private void ComboTimeCount()
	{
		for (int i = 0; i < 2; ++i) {
			// Both combo timers count down by one per frame and stop at 0.
			if (--SysManager.sPlayer[i].miComboTime <= 0) {
				SysManager.sPlayer[i].miComboTime = 0;
			}
			if (--SysManager.sPlayer[i].miReComboTime <= 0) {
				SysManager.sPlayer[i].miReComboTime = 0;
			}
		}
	}
	
	/// <summary>
	/// Moves to phase r0 with step r1 in a single call; it is public and static, so it can be
	/// called without an instance.
	/// </summary>
	public static void SetRNo(eRNO r0, eRNO r1)
	{
		sRNo[0]	= r0;
		sRNo[1] = r1;
	}

	/// <summary>
	/// 勝者を決める処理(体力が0の場合は0になる).
	/// </summary>
	public static eWINLOSE GetWinner()
	{
		// HP below 0 counts as 0, so -20 against 0 is a draw and returns WIN1P | WIN2P. Callers
		// handle that combined value in their default case.
		eWINLOSE ret;
		int      hp1p = SysManager.sPlayer[0].miHP;
		if (hp1p < 0) {
			hp1p = 0;
		}
		int      hp2p = SysManager.sPlayer[1].miHP;
		if (hp2p < 0) {
			hp2p = 0;
		}

		int hp = hp1p - hp2p;
		if (hp > 0) {
			ret = eWINLOSE.WIN1P;
		} else if (hp < 0) {
			ret = eWINLOSE.WIN2P;
		} else {
			ret = eWINLOSE.WIN1P | eWINLOSE.WIN2P;
		}
		return ret;
	}

	/// <summary>
	/// 対戦モード時のゲーム進行.
	/// </summary>
	private void GameSingle()
	{
		// Single play uses the shared phase chain, with its own result step that picks the winner
		// from the round wins.
		switch (sRNo[0]) {
		case eRNO.INIT:
			Init();
			break;
		case eRNO.RESTART:
			GameRestart();
			break;
		case eRNO.OPEN:
			GameOpen(eRNO.APPEAR);
			break;
		case eRNO.APPEAR:
			GameAppear();
			break;
		case eRNO.ROUND:
			GameRound();
			break;
		case eRNO.MOVE:
			GameSingleMove();
			break;
		case eRNO.FINISH:
			GameSingleFinish();
			break;
		case eRNO.WINLOSE:
			GameWinLose();
			break;
		case eRNO.CLOSE:
			GameClose(eRNO.RESULT);
			break;
		case eRNO.RESULT:
			// 1P needs strictly more round wins, so a tie is recorded as WIN2P.
			if (SysManager.sPlayer[0].miWin > SysManager.sPlayer[1].miWin) {	// 勝者の判断
				SysManager.sResult = SysManager.eRESULT.WIN1P;
			} else {
				SysManager.sResult = SysManager.eRESULT.WIN2P;
			}
			// Losing any round clears sSingleNoLose.
			if (SysManager.sPlayer[1].miWin > 0) {
				SysManager.sSingleNoLose = false;
			}
			SetRNo(eRNO.TERM, eRNO.INIT);
			SysManager.sUINo = MenuManager.eMENUUI.MENU_RESULT_S_;
			break;
		case eRNO.TERM:
			Term();
			SysManager.SetRNo(SysManager.eRNO.MENU, SysManager.eRNO.BOOT);
			break;
		case eRNO.CLOSE2:
			GameClose(eRNO.OPEN2);
			break;
		case eRNO.OPEN2:
			GameOpen(eRNO.ROUND);
			break;
		}
	}
	
	/// <summary>
	/// 対戦モード用ステージ変数の初期化.
	/// </summary>
	private void StageVarInitSingle()
	{
		sRound = 0;
		// The first side to reach 2 round wins takes the match.
		sRoundMax = 2;

		for (int i = 0; i < 2; i++) {
			SysManager.sPlayer[i].miHPMax	= ciPLAYERHPMAX;
			SysManager.sPlayer[i].miAT		= 100;
			SysManager.sPlayer[i].miWin		= 0;
			SysManager.sPlayer[i].miSpGauge	= 0;
		}
		SysManager.sResult			 = SysManager.eRESULT.RESET;
		SysManager.sResultHP		 = 0;
		SysManager.sResultPerfect	 = 0;
		SysManager.sResultTime		 = 0;
		// sScore is reset only in VS; single play leaves it unchanged.
		if (SysManager.sGameMode == SysManager.eGAMEMODE.VS) {
			SysManager.sScore		 = 0;
		}
		SysManager.sButtonDisable	 = 0;
	}

	/// <summary>
	/// 対戦モード用ラウンド変数の初期化.
	/// </summary>
	private void RoundVarInitSingle()
	{
		sWinLose = eWINLOSE.FIGHTING;
		for (int i = 0; i < 2; i++) {
			SysManager.sPlayer[i].miHP			= SysManager.sPlayer[i].miHPMax;
			SysManager.sPlayer[i].miInvinTime	= 0;
			SysManager.sPlayer[i].miCombo		= 0;
			SysManager.sPlayer[i].miComboTime	= 0;
			SysManager.sPlayer[i].miReCombo		= 0;
			SysManager.sPlayer[i].miReComboTime	= 0;
		}
		SysManager.sGameTime	= 99 * 30;		// 99秒
		SysManager.sGameTimeMax	= SysManager.sGameTime;
	}

	/// <summary>
	/// 対戦モード用時の本処理.
	/// </summary>
	private void GameSingleMove()
	{
		if (SysManager.IsPause()) {
			return;
		}

		// On time-up the side with more HP wins, and equal HP is a draw that gives both sides a
		// round.
		if (SysManager.sGameTime <= 0) {
			SysManager.sGameTime = 0;
			eWINLOSE is_win = GetWinner();
			switch (is_win) {
			case eWINLOSE.WIN1P:
				SysManager.sPlayer[0].miWin++;
				break;
			case eWINLOSE.WIN2P:
				SysManager.sPlayer[1].miWin++;
				break;
			default:
				SysManager.sPlayer[0].miWin++;
				SysManager.sPlayer[1].miWin++;
				break;
			}
			sWinLose |= is_win | eWINLOSE.TIMEUP;
			SetRNo(eRNO.FINISH, eRNO.INIT);
			return;
		}
		
		// ゲーム内時間のカウント
		if (!soCamera.IsShadowOffCamera()) {	// 影ありの場合
			SysManager.sGameTime--;	
			SysManager.SetPauseVisible(true);
		} else {
			SysManager.SetPauseVisible(false);
		}
		
		// コンボタイムのカウント
		ComboTimeCount();
				
		// 勝利判定
		if ((SysManager.sPlayer[0].miHP <= 0) ||
			(SysManager.sPlayer[1].miHP <= 0)) {
			// Only 1P wins add to the result totals, with the perfect bonus added on top when 1P
			// still has full HP.
			eWINLOSE is_win = GetWinner();
			switch (is_win) {
			case eWINLOSE.WIN1P:
				SysManager.sPlayer[0].miWin++;
				AddResult();
				if (SysManager.sPlayer[0].miHP == SysManager.sPlayer[0].miHPMax) {
					sWinLose |= eWINLOSE.PERFECT;
					AddResultPerfect();
				}
				break;
			case eWINLOSE.WIN2P:
				SysManager.sPlayer[1].miWin++;
				if (SysManager.sPlayer[1].miHP == SysManager.sPlayer[1].miHPMax) {
					sWinLose |= eWINLOSE.PERFECT;
				}
				break;
			default:
				SysManager.sPlayer[0].miWin++;
				SysManager.sPlayer[1].miWin++;
				break;
			}
			sWinLose |= is_win;
			SetRNo(eRNO.FINISH, eRNO.INIT);
			return;
		}
	}
	
	/// <summary>
	/// 対戦モード時の終了.
	/// </summary>
	private void GameSingleFinish()
	{
		switch (sRNo[1]) {
		case eRNO.INIT:
			GameFinishInit();
			break;
		case eRNO.MOVE:
			GameFinishMove();
			break;
		case eRNO.TERM:
			if (mTime <= 0) {
				// After the wait, and once both finish flags are set, the match ends as soon as
				// either side has sRoundMax wins. A draw can give both sides their final win in
				// the same round.
				if (soPlayer[0].mFinishFlag && soPlayer[1].mFinishFlag) {
					if ((SysManager.sPlayer[0].miWin >= sRoundMax) ||
						(SysManager.sPlayer[1].miWin >= sRoundMax)) {
						SetRNo(eRNO.WINLOSE, eRNO.INIT);
					} else {
						sRound++;
						SetRNo(eRNO.CLOSE2, eRNO.INIT);
					}
				}
			} else {
				--mTime;
			}
			break;
		}
	}
	
	/// <summary>
	/// 対戦モード時のゲーム進行.
	/// </summary>
	private void GameVS()
	{
		switch (sRNo[0]) {
		case eRNO.INIT:
			Init();
			// Init runs every frame during INIT, so the null check makes sure the receive handler
			// is subscribed only once per fight; the TERM phase removes it.
			if (SysManager.sGameSubMode == SysManager.eGAMESUBMODE.VS_FRIEND) {
				// Bluetoothゲームの場合
				if (sBluetoothManager == null) {
					sBluetoothManager = BluetoothManager.Instance;
					BluetoothManager.onBluetoothReceiveMessageEvent += onBluetoothReceiveMessage;
					sRNoVs = eRNO.INIT;
				}
			}
			break;

		case eRNO.ERROR:
			GameVSError();
			break;
			
		case eRNO.RESTART:
			GameRestart();
			break;

		case eRNO.OPEN:
			GameVSOpen(eRNO.APPEAR);
			break;

		case eRNO.APPEAR:
			GameAppear();
			break;

		case eRNO.ROUND:
			GameRound();
			break;

		case eRNO.MOVE:
			if (SysManager.sGameSubMode == SysManager.eGAMESUBMODE.VS_FRIEND) {
				GameVSFriendMove();
			} else {
				GameVSComMove();
			}
			break;

		case eRNO.FINISH:
			// Bluetooth play has its own finish step that also resends the result, while computer
			// VS uses the single-play finish.
			if (SysManager.sGameSubMode == SysManager.eGAMESUBMODE.VS_FRIEND) {
				GameVSFriendFinish();
			} else {
				GameSingleFinish();
			}
			break;

		case eRNO.WINLOSE:
			GameWinLose();
			break;

		case eRNO.CLOSE:
			GameClose(eRNO.RESULT);
			break;

		case eRNO.RESULT:
			if (SysManager.sPlayer[0].miWin > SysManager.sPlayer[1].miWin) {	// 勝者の判断
				SysManager.sResult = SysManager.eRESULT.WIN1P;
			} else {
				SysManager.sResult = SysManager.eRESULT.WIN2P;
			}
			SetRNo(eRNO.TERM, eRNO.INIT);
			// VS goes on to the winner's talk screen instead of a score result.
			SysManager.sUINo = MenuManager.eMENUUI.MENU_WIN_TALK_;
			break;

		case eRNO.TERM:
			Term();
			if (SysManager.sGameSubMode == SysManager.eGAMESUBMODE.VS_FRIEND) {
				// Bluetoothゲームの場合
				BluetoothManager.onBluetoothReceiveMessageEvent -= onBluetoothReceiveMessage;
				sBluetoothManager = null;
			}
			SysManager.SetRNo(SysManager.eRNO.MENU, SysManager.eRNO.BOOT);
			break;

		case eRNO.CLOSE2:
			GameClose(eRNO.OPEN2);
			break;

		case eRNO.OPEN2:
			GameVSOpen(eRNO.ROUND);
			break;
		}
	}

	/// <summary>
	/// 開ける(ブルートゥース通信用).
	/// </summary>
	private void GameVSOpen(eRNO r0)
	{
		// ブルートゥースが切断されている場合はエラーを表示
		if ((SysManager.sGameSubMode == SysManager.eGAMESUBMODE.VS_FRIEND) &&
			(sBluetoothManager.isDisconnect())) {
			// A lost Bluetooth link at any step of the opening goes straight to the error phase.
			SetRNo(eRNO.ERROR, eRNO.INIT);
			return;
		}
		
		if (sRNo[1] == eRNO.INIT) {
			sWinLose = eWINLOSE.FIGHTING;
			if (r0 == eRNO.APPEAR) {
				GameManager.soPlayer[0].SetupAppear();
				GameManager.soCamera.SetupAppearCamera(GameManager.soPlayer[0]);
			} else if (r0 == eRNO.ROUND) {
				if (soPlayer[0] != null) {
					soPlayer[0].ResetPlayer();
				}
				if (soPlayer[1] != null) {
					soPlayer[1].ResetPlayer();
				}
			}
			sRNo[1]	= eRNO.LOAD;
			mTime	= ((r0 == eRNO.APPEAR) ? (0) : ((8 * 60 / 20)+1));	// カウントダウンで表示する為、１秒(1000/600)+アニメーション時間分
		} else if (sRNo[1] == eRNO.LOAD) {
			if (mTime <= 0) {
				sRNo[1] = eRNO.MOVE;
				mTime   = 8;
			} else {
				--mTime;
			}
		} else {
			if (SysManager.sGameSubMode == SysManager.eGAMESUBMODE.VS_FRIEND) {
				// In the last step each frame sends "M,STATE,APPEAR" and holds the slide until the
				// peer's own STATE message has set sRNoVs to APPEAR, so both devices open
				// together. The correction queues and counters are then recreated for the round.
				String command = 'M' + ",STATE";
				command += ("," + eRNO.APPEAR.ToString());
				sBluetoothManager.sendMessage(command);

				if (sRNoVs != eRNO.APPEAR) {
					return;
				}

				mLocalCorrection = new Queue<PositionCorrection>();
				mNetworkCorrection = new Queue<PositionCorrection>();
				mPrevRecvCounter = 0;
				mResultSendCounter = 0;
			}

			if (mTime <= 0) {
				if (soPunchBG.transform.childCount > 0) {
					Transform punch_per_bg = soPunchBG.transform.GetChild(0);
					Destroy(punch_per_bg.gameObject);
				}
				soPunchBG.SetActive(false);
				SoundManager.CallSe("Se/System/sys_006_se");
				SetRNo(r0, eRNO.INIT);
			} else {
				--mTime;
			}
			soPunchBG.transform.localPosition = new Vector3(0.0f, 480.0f * (8.0f - mTime) / 8.0f, 0.0f);
		}
	}

	/// <summary>
	/// INIT opens a window showing the localized BLUETOOTH_ERROR text. MOVE waits until the window
	/// reports IsDead and then destroys it. TERM then ends the fight through the TERM phase.
	/// </summary>
	private void GameVSError()
	{
		switch (sRNo[1]) {
		case eRNO.INIT:
			mWindowObject = Instantiate(Resources.Load("Menu/Prefabs/WindowLabelPrefab")) as GameObject;
			if (mWindowObject != null) {
				sRNo[1] = eRNO.MOVE;
				WindowLabel windowLabel = mWindowObject.GetComponent<WindowLabel>();
				string errorString = Localization.Get("BLUETOOTH_ERROR");
				windowLabel.SetLabelString(errorString);
				mWindowBaseScript = windowLabel;
			} else {
				// 恐らくあり得ない
				sRNo[1] = eRNO.TERM;
			}
			break;
		case eRNO.MOVE:
			if (mWindowBaseScript.IsDead()) {
				sRNo[1] = eRNO.TERM;

				mWindowObject.SetActive(false);
				Destroy(mWindowObject);
				mWindowObject = null;
				mWindowBaseScript = null;
			}
			break;
		case eRNO.TERM:
			SetRNo(eRNO.TERM, eRNO.INIT);
			break;
		}
	}
	
	/// <summary>
	/// 対戦モード時の本処理.
	/// </summary>
	private void GameVSComMove()
	{
		// Same flow as GameSingleMove: a time-up or KO scores the round, and a 1P KO win adds to
		// the result totals.
		if (SysManager.IsPause()) {
			return;
		}

		if (SysManager.sGameTime <= 0) {
			SysManager.sGameTime = 0;
			eWINLOSE is_win = GetWinner();
			switch (is_win) {
			case eWINLOSE.WIN1P:
				SysManager.sPlayer[0].miWin++;
				break;
			case eWINLOSE.WIN2P:
				SysManager.sPlayer[1].miWin++;
				break;
			default:
				SysManager.sPlayer[0].miWin++;
				SysManager.sPlayer[1].miWin++;
				break;
			}
			sWinLose |= is_win | eWINLOSE.TIMEUP;
			SetRNo(eRNO.FINISH, eRNO.INIT);
			return;
		}
		
		// ゲーム内時間のカウント
		if (!soCamera.IsShadowOffCamera()) {	// 影ありの場合
			SysManager.sGameTime--;	
			SysManager.SetPauseVisible(true);
		} else {
			SysManager.SetPauseVisible(false);
		}
		
		// コンボタイムのカウント
		ComboTimeCount();
				
		// 勝利判定
		if ((SysManager.sPlayer[0].miHP <= 0) ||
			(SysManager.sPlayer[1].miHP <= 0)) {
			eWINLOSE is_win = GetWinner();
			switch (is_win) {
			case eWINLOSE.WIN1P:
				SysManager.sPlayer[0].miWin++;
				AddResult();
				if (SysManager.sPlayer[0].miHP == SysManager.sPlayer[0].miHPMax) {
					sWinLose |= eWINLOSE.PERFECT;
					AddResultPerfect();
				}
				break;
			case eWINLOSE.WIN2P:
				SysManager.sPlayer[1].miWin++;
				if (SysManager.sPlayer[1].miHP == SysManager.sPlayer[1].miHPMax) {
					sWinLose |= eWINLOSE.PERFECT;
				}
				break;
			default:
				SysManager.sPlayer[0].miWin++;
				SysManager.sPlayer[1].miWin++;
				break;
			}
			sWinLose |= is_win;
			SetRNo(eRNO.FINISH, eRNO.INIT);
			return;
		}
	}

	/// <summary>
	/// ネットワーク対戦モード時の本処理.
	/// </summary>
	private void GameVSFriendMove()
	{
		// The disconnect and pause checks come first, and the fight does not advance on any frame
		// where the pad input is not synchronized.
		if (sBluetoothManager.isDisconnect()) {
			SetRNo(eRNO.ERROR, eRNO.INIT);
			return;
		}

		if (SysManager.IsPause()) {
			return;
		}

		// 入力の同期が取れていない場合は処理しない
		if (!GameIO.sNetworkPad_Syncronize) {
			return;
		}

		// サーバー・クライアントに勝利判定・状態更新ができたことを伝える。
		GameIO.sNetworkPos_Syncronize = true;

		// Step INIT plays the round, but only the server decides results: it scores the round,
		// sets sWinLose and moves to MOVE. The client keeps running until a RESULT message puts a
		// WIN bit into sWinLose, then counts the wins from those bits and finishes.
		switch (sRNo[1]) {
		case eRNO.INIT:
			// At time-up the client stops the clock at 0 and waits for the server's decision.
			if (SysManager.sGameTime <= 0) {
				SysManager.sGameTime = 0;
				if (sBluetoothManager.isServer()) {
					eWINLOSE is_win = GetWinner();
					switch (is_win) {
					case eWINLOSE.WIN1P:
						SysManager.sPlayer[0].miWin++;
						break;
					case eWINLOSE.WIN2P:
						SysManager.sPlayer[1].miWin++;
						break;
					default:
						SysManager.sPlayer[0].miWin++;
						SysManager.sPlayer[1].miWin++;
						break;
					}
					sWinLose |= is_win | eWINLOSE.TIMEUP;
					sRNo[1] = eRNO.MOVE;
					return;
				}
			} else {
				// ゲーム内時間のカウント
				if (!soCamera.IsShadowOffCamera()) {	// 影ありの場合
					SysManager.sGameTime--;	
				}
			}

			// コンボタイムのカウント
			ComboTimeCount();

			// 勝敗判断はサーバーのみ行う
			if (sBluetoothManager.isServer()) {
				// 勝利判定
				if ((SysManager.sPlayer[0].miHP <= 0) ||
					(SysManager.sPlayer[1].miHP <= 0)) {
					eWINLOSE is_win = GetWinner();
					switch (is_win) {
					case eWINLOSE.WIN1P:
						SysManager.sPlayer[0].miWin++;
						AddResult();
						if (SysManager.sPlayer[0].miHP == SysManager.sPlayer[0].miHPMax) {
							sWinLose |= eWINLOSE.PERFECT;
							AddResultPerfect();
						}
						break;
					case eWINLOSE.WIN2P:
						SysManager.sPlayer[1].miWin++;
						if (SysManager.sPlayer[1].miHP == SysManager.sPlayer[1].miHPMax) {
							sWinLose |= eWINLOSE.PERFECT;
						}
						break;
					default:
						SysManager.sPlayer[0].miWin++;
						SysManager.sPlayer[1].miWin++;
						break;
					}
					sWinLose |= is_win;
					sRNo[1] = eRNO.MOVE;
					return;
				}
			}
			// クライアント側はサーバーから勝利情報が送信されてきた場合は処理を終了
			else {
				if (((sWinLose & eWINLOSE.WIN1P) != 0) ||
					((sWinLose & eWINLOSE.WIN2P) != 0)) {
					if ((sWinLose & eWINLOSE.WIN1P) != 0) {
						SysManager.sPlayer[0].miWin++;
					}
					if ((sWinLose & eWINLOSE.WIN2P) != 0) {
						SysManager.sPlayer[1].miWin++;
					}
					SetRNo(eRNO.FINISH, eRNO.INIT);
				}
			}
			break;

		case eRNO.MOVE:
			// 勝敗情報をStringに置き換え送信する
			String command = 'M' + ",RESULT";
			// Sends the flags once as their enum names, for example "M,RESULT,WIN1P, PERFECT", and
			// then finishes; GameVSFriendFinish keeps resending them.
			command += "," + sWinLose.ToString();
			sBluetoothManager.sendMessage(command);
			SetRNo(eRNO.FINISH, eRNO.INIT);
			break;
		}

		// Whenever the receive count is a multiple of 30, a LIFE message sends
		// "M,LIFE,counter,hp1,hp2,sp,piyo,x" for this device's own player. The opponent's x
		// position is queued locally under the same counter. mPrevRecvCounter prevents a resend
		// while the count stays at, say, 60 for several frames, and a count of 0 at the start is
		// not sent.
		int recv_counter = GameIO.sNetworkPad_RecvCounter;
		if (recv_counter % 30 == 0 && recv_counter != mPrevRecvCounter) {
			String sendData = 'M' + ",LIFE";
			sendData += "," + recv_counter;
			sendData += ("," + SysManager.sPlayer[0].miHP);
			sendData += ("," + SysManager.sPlayer[1].miHP);
			sendData += ("," + SysManager.sPlayer[GameIO.sGamePad_PadID].miSpGauge);
			sendData += ("," + soPlayer[GameIO.sGamePad_PadID].mAttackData.mPiyoGauge);
			// The invariant culture keeps '.' as the decimal mark, matching how the receiver
			// parses the value.
			sendData += ("," + soPlayer[GameIO.sGamePad_PadID].mPos.x.ToString(System.Globalization.CultureInfo.InvariantCulture));
			sBluetoothManager.sendMessage(sendData);

			PositionCorrection localCorrection;
			localCorrection.mFrameCounter = recv_counter;
			localCorrection.mPosition     = soPlayer[GameIO.sEnemyPad_PadID].mPos.x;
			mLocalCorrection.Enqueue(localCorrection);

			mPrevRecvCounter = recv_counter;
		}

		// 補正データを取り出す
		if ((mLocalCorrection.Count > 0) && (mNetworkCorrection.Count > 0)) {
			PositionCorrection localCorrection   = mLocalCorrection.Dequeue();
			PositionCorrection serverCorrection  = mNetworkCorrection.Dequeue();
		}
	}

	/// <summary>
	/// 終了->通信プレイ用.
	/// </summary>
	private void GameVSFriendFinish()
	{
		// Runs the shared finish steps. On the server it also resends the result every 10th frame
		// of the finish, at counts 10, 20, 30 and so on. It then closes the position sync and
		// clears the peer state for the next handshake.
		GameSingleFinish();

		if (sBluetoothManager.isServer()) {
			// 勝敗情報を定期的に送信する
			if (++ mResultSendCounter % 10 == 0) {
				String command = 'M' + ",RESULT";
				command += "," + sWinLose.ToString();
				sBluetoothManager.sendMessage(command);
			}
		}

		GameIO.sNetworkPos_Syncronize = false;
		sRNoVs = eRNO.INIT;
	}

	/// <summary>
	/// メッセージ受信イベント.
	/// </summary>
	/// <param name="message">メッセージ.</param>
	private void onBluetoothReceiveMessage(String message) {
		// 接続通信用プロトコル以外の場合は何もしない
		if (string.IsNullOrEmpty(message) || message[0] != 'M') {
			// Only messages starting with 'M' are handled. Fields are separated by commas, and
			// field 1 holds the message type.
			return;
		}
		
		// プロトコルを解析し状態通知
		String[] category = message.Split(',');
		if (category.Length < 2) {
			return;
		}
		if (category[1].Equals("STATE")) {
			if (category.Length < 3) {
				return;
			}
			try {
				// Unknown or malformed names are ignored, and sRNoVs keeps its previous value.
				sRNoVs = (eRNO)Enum.Parse(typeof(eRNO), category[2]);
			} catch (ArgumentException) {
			} catch (OverflowException) {
			}
		}

		// 取得したHP情報を確認し、小さいほうを採用する(ステータスによってずれるのを防ぐため)
		else if (category[1].Equals("LIFE")) {
			// The message needs all eight fields and every one must parse; any bad number drops
			// the whole message.
			if (category.Length < 8 || soPlayer == null) {
				return;
			}
			int counter;
			int serverHP1;
			int serverHP2;
			int serverSp;
			int serverPiyo;
			float serverPos;
			if (!int.TryParse(category[2], out counter) ||
				!int.TryParse(category[3], out serverHP1) ||
				!int.TryParse(category[4], out serverHP2) ||
				!int.TryParse(category[5], out serverSp) ||
				!int.TryParse(category[6], out serverPiyo) ||
				!float.TryParse(category[7], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out serverPos)) {
				return;
			}

			// Each HP keeps the smaller of the local and received values: local 300 against a
			// received 280 becomes 280, while local 250 stays 250.
			if (SysManager.sPlayer[0].miHP > serverHP1) {
				SysManager.sPlayer[0].miHP = serverHP1;
			}

			if (SysManager.sPlayer[1].miHP > serverHP2) {
				SysManager.sPlayer[1].miHP = serverHP2;
			}
			
			// The opponent's SP and piyo gauges are taken from the peer as sent. A full piyo gauge
			// starts SetupPiyo unless the player is already in the damage, piyo, dead or nagerare
			// state.
			SysManager.sPlayer[GameIO.sEnemyPad_PadID].miSpGauge = serverSp;
			Player targetPlayer = soPlayer[GameIO.sEnemyPad_PadID];
			if (targetPlayer == null) {
				return;
			}
			targetPlayer.mAttackData.mPiyoGauge = serverPiyo;
			if ((targetPlayer.mAttackData.mPiyoGauge >= PlayerData.PIYO_MAX) &&
				(targetPlayer.mMoveStatus != Player.MOVESTATUS.MOVESTATUS_DAMAGE) &&
			    (targetPlayer.mMoveStatus != Player.MOVESTATUS.MOVESTATUS_PIYO) &&
			    (targetPlayer.mMoveStatus != Player.MOVESTATUS.MOVESTATUS_DEAD) &&
			    (targetPlayer.mMoveStatus != Player.MOVESTATUS.MOVESTATUS_NAGERARE)) {
				targetPlayer.SetupPiyo();
			}

			PositionCorrection networkCorrection;
			networkCorrection.mFrameCounter = counter;
			networkCorrection.mPosition = serverPos;
			// The queue is null until GameVSOpen creates it, so samples that arrive earlier are
			// dropped.
			if (mNetworkCorrection != null) {
				mNetworkCorrection.Enqueue(networkCorrection);
			}
		}

		// 取得した相手の勝利情報をenumに戻しローカルで保持
		else if (category[1].Equals("RESULT")) {
			// Results are accepted only during the fight phase. Every field from index 2 on is
			// parsed and OR'd in, because a value with several flags is written as a comma list
			// and arrives split, for example as "WIN1P" and " PERFECT".
			if (sRNo[0] == eRNO.MOVE) {
				for (int i = 2; i < category.Length; i++) {
					try {
						sWinLose |= (eWINLOSE)Enum.Parse(typeof(eWINLOSE), category[i]);
					} catch (ArgumentException) {
					} catch (OverflowException) {
					}
				}
			}
		}

		// 通常技であるSPと投げがリクエストで来た場合の処理
		else if (category[1].Equals("SP")) {
			int playerIndex;
			// The index must parse and lie inside soPlayer, and a player already in the EXSP state
			// ignores a repeated request.
			if (category.Length < 3 || !int.TryParse(category[2], out playerIndex) ||
				soPlayer == null || playerIndex < 0 || playerIndex >= soPlayer.Length) {
				return;
			}
			Player receivePosPlayer = soPlayer[playerIndex];

			// サーバー・クライアント側の通信ラグの為、同じ処理を受けとった場合は無視。
			if (receivePosPlayer != null &&
				receivePosPlayer.mMoveStatus != Player.MOVESTATUS.MOVESTATUS_EXSP) {
				receivePosPlayer.SetupExSP(false);
			}
		} else if (category[1].Equals("NAGE")) {
			int playerIndex;
			// playerIndex ^ 1 is the other player, since 0 and 1 swap. The throw is skipped if the
			// target is already in the nagerare state.
			if (category.Length < 3 || !int.TryParse(category[2], out playerIndex) ||
				soPlayer == null || playerIndex < 0 || playerIndex >= soPlayer.Length ||
				(playerIndex ^ 1) >= soPlayer.Length) {
				return;
			}
			Player receivePosPlayer = soPlayer[playerIndex];
			Player targetPlayer = soPlayer[playerIndex ^ 1];
			if (receivePosPlayer != null && targetPlayer != null &&
				targetPlayer.mMoveStatus != Player.MOVESTATUS.MOVESTATUS_NAGERARE) {
				receivePosPlayer.SetupNageSuccess(true);
				targetPlayer.SetupNagerare();
			}
		}
	}
}
