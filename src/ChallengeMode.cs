/*
 * Runs the challenge-mode menu screen as a two-level state machine. Update dispatches on mRNo0 to
 * one phase handler per frame, and each handler steps mRNo1 through its own enum of substeps. A
 * normal visit flows from etcCheck (history sync and notice) to areaSelect, then to challengeMove,
 * where areaPrepare builds the tappable stage map from a JSON asset and a tapped cell leads
 * through a contents window, a server time check and an action-point check. It ends in term, which
 * hands the chosen stage to character select or returns to mode select. After a battle,
 * nextDemoMove records clears, plays unlock animations and awards prizes before rejoining the map;
 * errorDisp and connectQ show a message and then route into term. mWindowObject holds the current
 * popup, mHitBan doubles as the input lock while a popup or transition runs, and mbBack decides
 * whether term goes backward or forward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class ChallengeMode : WindowBaseScript
{
	/// <summary>
	/// One reward slot of a boss. areaPrepare presets all four values to -1 and fills the first
	/// three from a getitem row. checkGetItem treats mKind 0 in slot 0 as a character identified by
	/// mPtr, and adds every slot with mKind 1 to the inventory as item kind mPtr with count mNum.
	/// </summary>
	public struct PRIZEINFO
	{
		public int		mKind;
		public int		mPtr;
		public int		mNum;
		public int		padding;
	}

	/// <summary>
	/// Bits collected into mDemoFlag when returning from a battle. nextDemoMove visits them in the
	/// order STAGE, EX, BOSS, GET and jumps past each step whose bit is clear.
	/// </summary>
	[Flags]
	public enum eOPENDEMO : uint
	{
		DEMO_STAGE		= (1),
		DEMO_EX___		= (1 << 1),
		DEMO_BOSS_		= (1 << 2),
		DEMO_GET__		= (1 << 3),
	}

	/// <summary>
	/// Substeps of areaSelect. INIT_0 to INIT_1 to MOVE_0, and TERM_0 to TERM_1, are reached with
	/// mRNo1++, so these members must stay adjacent and in this order.
	/// </summary>
	enum eR1AreaSel : int
	{
		R1_ASEL_INIT_0__ = 0,
		R1_ASEL_INIT_1__,
		R1_ASEL_MOVE_0__,
		R1_ASEL_TERM_0__,
		R1_ASEL_TERM_1__,
		R1_ASEL_MAX_____,
	}

	/// <summary>
	/// Substeps of etcCheck. NET_1 is reached as NET_0 + 1, so the first two members must stay
	/// adjacent.
	/// </summary>
	enum eR1Ck : int
	{
		R1_CHK_NET_0_ = 0,
		R1_CHK_NET_1_,
		R1_CHK_NOTIC0,
		R1_CHK_NOTIC1,
		R1_CHK_NOTIC2,
		R1_CHK_TERM_0,
	}

	/// <summary>
	/// Substeps of errorDisp: show the message, wait for it to close, then hand over to term.
	/// </summary>
	enum eR1Err : int
	{
		R1_ERR_INIT_0_ = 0,
		R1_ERR_MOVE_0_,
		R1_ERR_TERM_0_,
		R1_ERR_MAX____,
	}

	/// <summary>
	/// Substeps of nextDemoMove. Transitions assign members by name, and MOVE_00, MOVE_10 and
	/// MOVE_20 pass on to the next demo with goto case when their flag is absent.
	/// </summary>
	enum eR1MapDemo : int
	{
		R1_DEMO_INIT_0__ = 0,
		R1_DEMO_INIT_1__,
		R1_DEMO_INIT_2__,
		R1_DEMO_INIT_3__,
		R1_DEMO_MOVE_00_,
		R1_DEMO_MOVE_01_,
		R1_DEMO_MOVE_02_,
		R1_DEMO_TUTO_00_,
		R1_DEMO_TUTO_01_,
		R1_DEMO_TUTO_02_,
		R1_DEMO_TUTO_021,
		R1_DEMO_TUTO_03_,
		R1_DEMO_TUTO_04_,
		R1_DEMO_TUTO_05_,
		R1_DEMO_TUTO_06_,
		R1_DEMO_MOVE_10_,
		R1_DEMO_MOVE_11_,
		R1_DEMO_MOVE_12_,
		R1_DEMO_MOVE_20_,
		R1_DEMO_MOVE_30_,
		R1_DEMO_MOVE_31_,
		R1_DEMO_MOVE_32_,
		R1_DEMO_TERM_00_,
		R1_DEMO_TERM_01_,
	}

	/// <summary>
	/// Substeps of challengeMove. MOVE_4 advances into MOVE_5 with mRNo1++, so those two must stay
	/// adjacent; nextDemoMove also enters this phase directly at MOVE_0.
	/// </summary>
	enum eR1MapSel : int
	{
		R1_MAP_INIT_0__ = 0,
		R1_MAP_INIT_1__,
		R1_MAP_INIT_2__,
		R1_MAP_INIT_3__,
		R1_MAP_TUTO_0__,
		R1_MAP_TUTO_1__,
		R1_MAP_TUTO_2__,
		R1_MAP_MOVE_0__,
		R1_MAP_MOVE_1__,
		R1_MAP_MOVE_1_1,
		R1_MAP_MOVE_1_2,
		R1_MAP_MOVE_2__,
		R1_MAP_MOVE_2_1,
		R1_MAP_MOVE_3__,
		R1_MAP_MOVE_4__,
		R1_MAP_MOVE_5__,
		R1_MAP_MOVE_6__,
		R1_MAP_MOVE_7__,
		R1_MAP_MOVE_7_1,
		R1_MAP_MOVE_8__,
		R1_MAP_MOVE_8_1,
		R1_MAP_ERROR_1_,
		R1_MAP_ERROR_2_,
		R1_MAP_ERROR_3_,
		R1_MAP_CHECK_0_,
		R1_MAP_CHECK_1_,
		R1_MAP_CHECK_2_,
		R1_MAP_TERM_0__,
		R1_MAP_TERM_1__,
		R1_MAP_MAX_____,
	}

	/// <summary>
	/// Substeps of connectQ, which follows the same show, wait and terminate pattern as errorDisp
	/// but offers a connect button.
	/// </summary>
	enum eR1Q : int
	{
		R1_Q_INIT_0_ = 0,
		R1_Q_MOVE_0_,
		R1_Q_TERM_0_,
		R1_ERR_MAX____,
	}

	/// <summary>
	/// Substeps of term. INIT advances with mRNo1++ and INIT_1 moves on as INIT_1 + 1, so the first
	/// three members must keep this order.
	/// </summary>
	enum eR1Term : int
	{
		R1_TERM_INIT___ = 0,
		R1_TERM_INIT_1_,
		R1_TERM_TERM_0_,
		R1_TERM_TERM_1_,
		R1_TERM_MAX____,
	}

	/// <summary>
	/// Top-level phases dispatched by Update. Any value without its own case, including
	/// R0_TERM____, runs term.
	/// </summary>
	enum eRNo0 : int
	{
		R0_CHECK___ = 0,
		R0_AREA_SEL,
		R0_CHG_MAP_,
		R0_CHG_DEMO,
		R0_DISP_ERR,
		R0_CONNECTQ,
		R0_TERM____,
		R0_MAX_____,
	}

	/// <summary>
	/// Reward slots per boss; areaPrepare reads exactly eight kind, pointer and count triples (24
	/// values) from each getitem row to fill them.
	/// </summary>
	public const int PRIZE_NUM		= 8;
	public const int ITEM_PER_ATTACK	= 20;
	public const int ITEM_PER_TIME__	= 10;
	public const int ITEM_PER_MUTEKI	= 10;


	/// <summary>
	/// Grid keys used by the area 0 tutorial. Reaching key 3 shows the EX list message and also
	/// gates PressExList; reaching key 5 shows the lock message.
	/// </summary>
	public const int TUTO_STG_EX__		= 3;
	public const int TUTO_STG_LOCK		= 5;

	/// <summary>
	/// Vertical offset that places the player icon above a grid cell. It is used both when the map
	/// is built and when the icon tweens to the next cell.
	/// </summary>
	const float DIS_ICON_Y		= 80.0f;

	/// <summary>
	/// Current phase and its substep. Most phase changes also reset mRNo1 to 0, but a few jump
	/// straight into a later substep of the new phase, so the value must always be read with the
	/// enum of the phase in mRNo0.
	/// </summary>
	eRNo0			mRNo0;
	int				mRNo1;
	/// <summary>
	/// Frame-time counter and its limit for the short waits in challengeMove and nextDemoMove; each
	/// wait resets mTimer to 0 and sets mWaitTime before it starts counting.
	/// </summary>
	float			mTimer;
	float			mWaitTime;
	/// <summary>
	/// eOPENDEMO bits for the demo run in progress, rebuilt from 0 at the start of nextDemoMove.
	/// </summary>
	uint			mDemoFlag;
	/// <summary>
	/// The current popup window and its script. The steps that wait on a popup deactivate it,
	/// destroy it and clear both fields once IsDead reports it closed.
	/// </summary>
	GameObject		mWindowObject = null;
	WindowBaseScript	mWindowBaseScript = null;
	Camera			mCamera;
	UIPanel			mPanel;
	GameObject		mBG;
	GameObject		mCommon;
	GameObject		mAreaSel;
	GameObject		mStageSel;
	GameObject		mBackButton;
	GameObject		mVital;
	GameObject		mMail;
	GameObject		mEventInfo;
	/// <summary>
	/// Full-screen blocker. Its active state is also what PressBackButton, PressExList, onGridTouch
	/// and the Escape check test before accepting input.
	/// </summary>
	GameObject		mHitBan;
	/// <summary>
	/// Second blocker, raised and lowered only by the area 0 tutorial steps.
	/// </summary>
	GameObject		mTutoHitBan;
	/// <summary>
	/// Direction flag for term: true returns toward mode select and false proceeds to character
	/// select. Inside challengeMove it also records whether the closed window was cancelled.
	/// </summary>
	bool			mbBack;
	/// <summary>
	/// Set when a cleared lock cell moves the player on to the next area, so the map TERM step
	/// rebuilds the map instead of leaving.
	/// </summary>
	bool			mbNextArea;
	/// <summary>
	/// When true, areaPrepare places the cursor and scroll on the player's furthest stage instead
	/// of on the stage last played.
	/// </summary>
	bool			mbCalcStage;
	/// <summary>
	/// Ends the icon tween wait early. SetClearDemoEnd sets it, and MOVE_00 leaves it true when
	/// there is no icon tween to wait for.
	/// </summary>
	bool			mbDemoEnd;
	/// <summary>
	/// Set by errorDisp and connectQ so that term skips the history sync when leaving after a
	/// failure.
	/// </summary>
	bool			mbNetError;
	/// <summary>
	/// 0 while the EX list panel is closed and 1 while it is open; PressExList toggles it with XOR.
	/// </summary>
	int				mExListDisp;
	/// <summary>
	/// Grid key of the tapped cell. Keys of 1000 and above are bosses and are indexed in the boss
	/// tables as key - 1000.
	/// </summary>
	int				mSelStageIx;
	/// <summary>
	/// Grid key where the player icon rests; setCursorEff falls back to it for invalid keys.
	/// </summary>
	int				mPlDispStageIx;
	PlaySoundScript	mBGM;
	TextAsset		mJson;
	/// <summary>
	/// mInfo is indexed directly by grid key, mBossInfo and the first index of mPrize by boss index
	/// (key - 1000), and mExInfo by row order in challenge_content.
	/// </summary>
	SysManager.CHALLENGEINFO[]	mInfo			= new SysManager.CHALLENGEINFO[256];
	SysManager.CHALLENGEINFO[]	mBossInfo		= new SysManager.CHALLENGEINFO[32];
	SysManager.CHALLENGEEXINFO[]	mExInfo		= new SysManager.CHALLENGEEXINFO[32];
	PRIZEINFO[,]	mPrize						= new PRIZEINFO[32, PRIZE_NUM];
	GameObject		mAreaPrefab;
	UIWidget		mAreaWidget;
	Vector3			mPosDrag;
	UILabel			mAreaName;
	GameObject		mIcon;
	GameObject		mCurEff;
	int				mCurStageIx;
	GameObject		mUnlockLock;
	/// <summary>
	/// Objects created for each area map and destroyed by releaseAreaData: unlock badges on boss
	/// cells and one list row per EX challenge.
	/// </summary>
	GameObject[]	mUnlockBoss						= new GameObject[32];
	GameObject[]	mExListPrefab					= new GameObject[32];
	/// <summary>
	/// Map cells keyed by grid number: non-boss cells from 1 and boss cells from 1000, as assigned
	/// in areaPrepare.
	/// </summary>
	Dictionary<int, GRIDINFO> mGridInfo;
	/// <summary>
	/// Cell and key that the STAGE demo opens next, set by checkComaOpenDemo.
	/// </summary>
	GRIDINFO		mNextStage;
	int				mNextKey;
	/// <summary>
	/// One bit per boss index for the bosses the BOSS demo will open, set by checkUnlocks.
	/// </summary>
	uint			mBossOpenFlag;

	UIScrollView	mScrollViewEx;
	GameObject		mGridObjectEx;
	UIGrid			mGridEx;
	UIScrollBar		mScrollBarEx;
	GameObject		mExListBG;
	GameObject		mButtonFrame;
	UILabel			mButtonLabel;
	bool			mbCommonInit;

	/// <summary>
	/// Localization key that errorDisp shows; an empty value falls back to NET_ERR.
	/// </summary>
	string 			mErrMsgKey;
	/// <summary>
	/// Tutorial bit currently being shown, ORed into sTutoFlag when its message closes. While it is
	/// nonzero during the area 0 tutorial, onGridTouch ignores taps.
	/// </summary>
	uint			mTutoNo;

	/// <summary>
	/// Every UITweener under this screen, selected by tweenGroup: 0 in commonTweenInit, 15 for the
	/// icon move, 18 for the boss demo, 20 for the EX list panel and 25 for the cursor effect.
	/// </summary>
	UITweener[]		mTweener;

	/// <summary>
	/// Set when the reconnect window closes with mFree 0. termExit then destroys this screen and
	/// restarts from BOOT instead of going to mode select.
	/// </summary>
	bool			mbTryConnect;

	/// <summary>
	/// Number of areas. The lock-cell step compares the next area number against it to decide
	/// whether another area exists.
	/// </summary>
	uint			mAreaMax;

	//=========================================================================================================
	void Start()
	{
		// Start runs after Awake, so the references checked below were looked up there. If any is
		// missing, the screen goes straight to term without building anything.
		mRNo1 = 0;

		bool	err = false;
		if( mCamera == null || mPanel == null || mCommon == null || mHitBan == null || mAreaSel == null || mStageSel == null ||
			mScrollViewEx == null || mGridObjectEx == null || mGridEx == null || mExListBG == null || mTutoHitBan == null)
		{
			err = true;
		}
		if( err)
		{
			mRNo0 = eRNo0.R0_TERM____;
			return;
		}
		mRNo0 = eRNo0.R0_CHECK___;

		// Event mode loads its own background and starts with one area. areaPrepare later replaces
		// the area count with the number of non-boss cells in the event map.
		if( SysManager.sGameSubMode == SysManager.eGAMESUBMODE.CHALLENGE_EVENT)
		{
			mBG = Instantiate( Resources.Load( "Menu/Prefabs/Challenge/ChallengeEventBGPrefab")) as GameObject;
			SysManager.sEvAreaMax = 1;
			mAreaMax = (uint)SysManager.sEvAreaMax;
		}
		else
		{
			mBG = Instantiate( Resources.Load( "Menu/Prefabs/Challenge/ChallengeBGPrefab")) as GameObject;
			mAreaMax = (uint)SysManager.sAreaMax;
		}

		mbBack = false;
		mJson = null;
		mbCalcStage = false;
		mGridInfo = null;
		mAreaPrefab = null;
		mExListDisp = 0;
		mbNextArea = false;
		mErrMsgKey = string.Empty;
		mTutoNo = 0;
		mbNetError = false;
		// The icon and cursor start on grid key 1, the first non-boss key.
		mPlDispStageIx = 1;
		mCurStageIx = 1;
		mbTryConnect = false;

		mUnlockLock = null;
		for( int i = 0; i < 32; i++)
		{
			mUnlockBoss[i] = null;
		}
		for( int i = 0; i < 32; i++)
		{
			mExListPrefab[i] = null;
		}

		// Cleared so that the first phase that shows the menu plays the group 0 tweens once.
		mbCommonInit = false;
		mCommon.SetActive( true);
		mAreaSel.SetActive( false);
		mStageSel.SetActive( false);

		mBGM = SoundManager.CallBgm( "Bgm/006_bgm_06");

		// Collected with includeInactive set, so tweens under hidden panels are rewound too. All
		// start at factor 0 and disabled, so nothing animates until a phase enables its group.
		mTweener = transform.GetComponentsInChildren<UITweener>( true);
		foreach( UITweener tw in mTweener)
		{
			tw.tweenFactor = 0.0f;
			tw.enabled = false;
		}

		mVital = NGUITools.AddChild( mCommon, Resources.Load( "Menu/Prefabs/VitalButtonPrefab") as GameObject);
		if( mVital != null)
		{
			mVital.transform.localPosition = new Vector3( 320.0f, 130.0f, 0.0f);
		}

		mMail = NGUITools.AddChild( mCommon, Resources.Load( "Menu/Prefabs/MailButtonPrefab") as GameObject);
		if( mMail != null)
		{
			mMail.transform.localPosition = new Vector3( 320.0f, 60.0f, 0.0f);
		}

		mScrollViewEx.ResetPosition();
	}

	//=========================================================================================================
	void Awake()
	{
		// Looks up child objects by fixed hierarchy paths. Start later checks the required ones
		// and aborts the screen if any is null.
		mCamera = this.transform.Find( "Camera").gameObject.GetComponent<Camera>();
		mPanel = this.GetComponent<UIPanel>();
		mCommon = this.transform.Find( "Camera/Common").gameObject;
		if( mCommon != null)
		{
			mBackButton = mCommon.transform.FindChild( "btn_back").gameObject;
		}

		mAreaSel = this.transform.Find( "Camera/AreaSel").gameObject;
		mStageSel = this.transform.Find( "Camera/Challenge").gameObject;
		GameObject	obj = this.transform.Find( "Camera/Challenge/area_name/no").gameObject;
		if( obj != null)
		{
			mAreaName = obj.GetComponent<UILabel>();
		}

		obj = this.transform.Find( "Camera/Challenge/ex_list/bg/ScrollView").gameObject;
		if( obj != null)
		{
			mScrollViewEx = obj.GetComponent<UIScrollView>();
			mGridObjectEx = obj.transform.Find( "Grid").gameObject;
			if( mGridObjectEx != null)
			{
				mGridEx = mGridObjectEx.GetComponent<UIGrid>();
			}
		}
		obj = this.transform.Find( "Camera/Challenge/ex_list/bg/VerticalScrollBar").gameObject;
		if( obj != null)
		{
			mScrollBarEx = obj.GetComponent<UIScrollBar>();
		}
		mExListBG = this.transform.Find( "Camera/Challenge/ex_list/bg").gameObject;
		mButtonFrame = this.transform.Find( "Camera/Challenge/ex_list/bg/button/frame").gameObject;
		obj = this.transform.Find( "Camera/Challenge/ex_list/bg/button/Label").gameObject;
		if( obj != null)
		{
			mButtonLabel = obj.GetComponent<UILabel>();
		}

		mHitBan = this.transform.Find( "Camera/hit_ban").gameObject;
		mTutoHitBan = this.transform.Find( "Camera/tuto_hit_ban").gameObject;
		mIcon = this.transform.Find( "Camera/Challenge/Icon").gameObject;
		mCurEff = this.transform.Find( "Camera/Challenge/cur_eff").gameObject;

		mEventInfo = this.transform.Find( "Camera/Challenge/event_info").gameObject;
		mEventInfo.SetActive( false);
		// In event mode the EX list is hidden, the title sprite is swapped and resized, and the
		// event name and date range from the first sEventListInfo entry are shown.
		if( SysManager.sGameSubMode == SysManager.eGAMESUBMODE.CHALLENGE_EVENT)
		{
			obj = this.transform.Find( "Camera/Challenge/ex_list").gameObject;
			if( obj != null)
			{
				obj.SetActive( false);
			}
			obj = this.transform.Find( "Camera/Common/title").gameObject;
			if( obj != null)
			{
				UISprite	sp = obj.GetComponent<UISprite>();
				if( sp != null)
				{
					sp.spriteName = "text_event";
					sp.width = 143;
					obj.transform.localPosition = new Vector3(-281.0f, 200.0f, 0.0f);
				}
			}

			obj = this.transform.Find( "Camera/Challenge/event_info/title").gameObject;
			if( obj != null)
			{
				UILabel	title = obj.GetComponent<UILabel>();
				if( title != null)
				{
					title.text = SysManager.sEventListInfo[0].mEventName;
				}
			}
			obj = this.transform.Find( "Camera/Challenge/event_info/date").gameObject;
			if( obj != null)
			{
				UILabel	date = obj.GetComponent<UILabel>();
				if( date != null)
				{
					date.text = SysManager.sEventListInfo[0].mStartTime.ToString( "yyyy/MM/dd") + " - " + SysManager.sEventListInfo[0].mEndTime.ToString( "yyyy/MM/dd");
				}
			}
			mEventInfo.SetActive( true);
		}
	}

	//=========================================================================================================
	void Update()
	{
		// Runs exactly one substep of the current phase per frame. Phases hand over by changing
		// mRNo0 and mRNo1, so the new phase starts on the next frame.
		switch( mRNo0)
		{
		case eRNo0.R0_CHECK___:
			etcCheck();
			break;
		case eRNo0.R0_AREA_SEL:
			areaSelect();
			break;
		case eRNo0.R0_CHG_MAP_:
			challengeMove();
			break;
		case eRNo0.R0_CHG_DEMO:
			nextDemoMove();
			break;
		case eRNo0.R0_DISP_ERR:
			errorDisp();
			break;
		case eRNo0.R0_CONNECTQ:
			connectQ();
			break;
		default:
			term();
			break;
		}
	}

	//=========================================================================================================
	public static string GetClearRuleStr( uint rule_w, uint settei_w, uint settei_w2, bool ex_f = false)
	{
		// Builds the clear-condition text. The bits selected by BIT_CONDITIONS hold the parameter,
		// and the flag bits are tested in the order HIT, FINISH, TM_REST, ROUNDS, NO_MISS, with
		// the first match winning. For example, a HIT rule with parameter 3 gives the CLG_HIT text
		// with '#' replaced by "3". With no flag the result stays CLG_DEFEAT, unless ex_f is set.
		string	clrRuleString, plSetString;
		uint	rulePtr = rule_w & SysManager.BIT_CONDITIONS;

		clrRuleString = Localization.Get( "CLG_DEFEAT");

		if( (rule_w & (uint)SysManager.eCRULE.HIT_____) != 0)
		{
			clrRuleString = Localization.Get( "CLG_HIT");
			if( clrRuleString != null)
			{
				clrRuleString = clrRuleString.Replace( "#", rulePtr.ToString( "0"));
			}
		}
		else if( ( rule_w & (uint)SysManager.eCRULE.FINISH__) != 0)
		{
			// A parameter outside 0 to 3 matches no case and leaves the CLG_DEFEAT text in place.
			switch( rulePtr)
			{
			case 0:		// SP技
				clrRuleString = Localization.Get( "CLG_FINISH_SP");
				break;
			case 1:		// 投げ抜け
				clrRuleString = Localization.Get( "CLG_FINISH_NAGE");
				break;
			case 2:		// 投げ(リフト等)
				clrRuleString = Localization.Get( "CLG_FINISH_LIFT");
				break;
			case 3:		// ガードブレイク
				clrRuleString = Localization.Get( "CLG_FINISH_GB");
				break;
			default:	break;
			}
		}
		else if( ( rule_w & (uint)SysManager.eCRULE.TM_REST_) != 0)
		{
			clrRuleString = Localization.Get( "CLG_REST_TIME");
			if( clrRuleString != null)
			{
				clrRuleString = clrRuleString.Replace( "#", rulePtr.ToString( "0"));
			}
		}
		else if( ( rule_w & (uint)SysManager.eCRULE.ROUNDS__) != 0)
		{
			clrRuleString = Localization.Get( "CLG_RENSEN");
			if( clrRuleString != null)
			{
				clrRuleString = clrRuleString.Replace( "#", rulePtr.ToString( "0"));
			}
		}
		else if( ( rule_w & (uint)SysManager.eCRULE.NO_MISS_) != 0)
		{
			clrRuleString = Localization.Get( "CLG_NOMISS");
		}
		else if( ex_f)
		{
			// With ex_f set and no rule flag, the result is the two setting texts joined, and it
			// is empty when neither setting word carries a known flag.
			clrRuleString = string.Empty;
			plSetString = GetSetteiStr( settei_w);
			if( plSetString != string.Empty)
			{
				clrRuleString += plSetString;
			}
			plSetString = GetSetteiStr( settei_w2);
			if( plSetString != string.Empty)
			{
				clrRuleString += plSetString;
			}
		}
		return clrRuleString;
	}

	//=========================================================================================================
	public static string GetSetteiStr( uint settei_w)
	{
		// Returns the text for one setting word, or an empty string when neither ACTLIMIT nor
		// CHAR_ID is set. ACTLIMIT is tested first and wins when both are present.
		string	plSetString;
		uint	setPtr = settei_w & SysManager.BIT_CONDITIONS;

		plSetString = string.Empty;
		if( ( settei_w & (uint)SysManager.eCRULE.ACTLIMIT) != 0)
		{
			switch( setPtr)
			{
			case 0:		// 通常技のみ
				plSetString = Localization.Get( "CLG_NO_P");
				break;
			case 1:		// 必殺技のみ
				plSetString = Localization.Get( "CLG_NO_K");
				break;
			case 2:		// EXのみ
				plSetString = Localization.Get( "CLG_NO_EX");
				break;
			case 3:		// SPのみ
				plSetString = Localization.Get( "CLG_NO_SP");
				break;
			default:	break;
			}
		}
		else if( ( settei_w & (uint)SysManager.eCRULE.CHAR_ID_) != 0)
		{
			// For CHAR_ID the parameter bits are cast to a player ID. Its display name replaces
			// '#', and the raw number is used when no name comes back.
			plSetString = Localization.Get( "CLG_LCHAR");
			if( plSetString != null)
			{
				string chrName = GameUI.GetCharacterNameDelCR( (SysManager.ePlID)(int)setPtr);
				if( chrName != null)
				{
					plSetString = plSetString.Replace( "#", chrName);
				}
				else
				{
					plSetString = plSetString.Replace( "#", setPtr.ToString( "0"));
				}
			}
		}
		return plSetString;
	}

	//=========================================================================================================
	public static void ReceiveUnlockKey()
	{
		// Iterates over a copy of the request list because matching requests are deleted inside
		// the loop. A request counts only when its data parses as the UNLOCK mail type, its
		// message is a non-negative area number and that area is not yet unlocked. The sender is
		// then recorded as the helper for that area, and the request is removed.
		int		areaNo;
		foreach( FacebookManager.AppRequest req in FacebookManager.Instance.AppRequestList.ToArray())
		{
			if( (MailDisp.eMailType)Enum.Parse( typeof( MailDisp.eMailType), req._data) == MailDisp.eMailType.UNLOCK && int.TryParse( req._message, out areaNo) && areaNo >= 0 && SysManager.GetUnlockFlag( areaNo) == 0)
			{
				SysManager.SetLockHelpFriend( areaNo, req._fromUserId);
				FacebookManager.Instance.delAppRequest( req._id, null, null);
			}
		}
	}

	//=========================================================================================================
	public void HitbanOnClick()
	{

	}

	//=========================================================================================================
	public void PressBackButton()
	{
		// Back is honored only in the area select and map phases and only while no blocker is up.
		// It jumps to that phase's TERM substep with mbBack set, and raises the blocker so nothing
		// else starts meanwhile.
		bool	bPress = false;
		if( mHitBan.activeSelf == false)
		{
			switch( mRNo0)
			{
			case eRNo0.R0_AREA_SEL:
				mRNo1 = (int)eR1AreaSel.R1_ASEL_TERM_0__;
				bPress = true;
				break;
			case eRNo0.R0_CHG_MAP_:
				mRNo1 = (int)eR1MapSel.R1_MAP_TERM_0__;
				bPress = true;
				break;
			}
			if( bPress)
			{
				mbBack = true;
				MenuManager.MenuSECancel();
				mHitBan.SetActive( true);
			}
		}
	}

	//=========================================================================================================
	public void PressExList()
	{
		// During the area 0 tutorial the list cannot open until stage 3 has been advanced. Each
		// accepted press flips the panel state and plays the group 20 tweens forward to open or
		// backward to close.
		if( mHitBan.activeSelf == false)
		{
			// 最初は開けない
			if( SysManager.sGameSubMode == SysManager.eGAMESUBMODE.CHALLENGE_NORMAL && SysManager.sChallengeAreaNo == 0 && SysManager.sTutoFlag != SysManager.TUTO_FINISH)
			{
				if( SysManager.GetAreaStageAdvance( 0, TUTO_STG_EX__) == 0)
				{
					return;
				}
			}
			mExListDisp ^= 1;

			foreach( UITweener tw in mTweener)
			{
				if( tw.tweenGroup == 20)
				{
					tw.enabled = true;
					if( mExListDisp != 0)
					{
						tw.Play( true);
					}
					else
					{
						tw.Play( false);
					}
				}
			}
		}
	}

	//=========================================================================================================
	public void SetClearDemoEnd()
	{
		mbDemoEnd = true;
	}

	//=========================================================================================================
	bool checkEventFinish()
	{
		// True only in event mode once sEvent is 0; the event period check in challengeMove, for
		// one, clears it when server time falls outside the event.
		bool	ckRet = false;

		if( SysManager.sGameSubMode == SysManager.eGAMESUBMODE.CHALLENGE_EVENT)
		{
			if( SysManager.sEvent == 0)
			{
				ckRet = true;
			}
		}
		return ckRet;
	}

	//=========================================================================================================
	void commonTweenInit()
	{
		// Rewinds the group 0 tweens to factor 0 and plays them forward.
		foreach( UITweener tw in mTweener)
		{
			if( tw.tweenGroup == 0)
			{
				tw.tweenFactor = 0.0f;
				tw.enabled = true;
				tw.Play( true);
			}
		}
	}

	//=========================================================================================================
	void onGridTouch( object obj)
	{
		// obj is the grid key bound to the cell by changeNormalComa. Taps count only on the idle
		// map substep with no blocker. Event stages first fetch their contents from the server
		// (MOVE_7), and normal stages wait briefly before their window (MOVE_1). The cursor moves
		// to the tapped cell, and the blocker stays up until the window flow ends.
		if( mHitBan.activeSelf == false && mRNo0 == eRNo0.R0_CHG_MAP_ && mRNo1 == (int)eR1MapSel.R1_MAP_MOVE_0__)
		{
			mSelStageIx = (int)obj;
			// 最初のチュートリアルは任意の場所に移動不可
			if( SysManager.sGameSubMode == SysManager.eGAMESUBMODE.CHALLENGE_NORMAL && SysManager.sChallengeAreaNo == 0 && SysManager.sTutoFlag != SysManager.TUTO_FINISH)
			{
				if( mTutoNo != 0)
				{
					return;
				}
			}
			MenuManager.MenuSEDecide();
			if( SysManager.sGameSubMode == SysManager.eGAMESUBMODE.CHALLENGE_EVENT)
			{
				mRNo1 = (int)eR1MapSel.R1_MAP_MOVE_7__;
			}
			else
			{
				mRNo1 = (int)eR1MapSel.R1_MAP_MOVE_1__;
			}
			setCursorEff( mSelStageIx);
			mHitBan.SetActive( true);
		}
	}

	//=========================================================================================================
	void onGridPress()
	{
		// Records the press point in panel-local coordinates as the reference for the next drag
		// delta.
		Vector3	tmpPos = mCamera.ScreenToWorldPoint( Input.mousePosition);
		mPosDrag = mPanel.worldToLocal * (Vector4)tmpPos;
	}

	//=========================================================================================================
	void onGridDrag()
	{
		// Moves the map vertically by the pointer's change since the last event and clamps it to
		// plus or minus (height / 2 - 240); for a 1000-unit map the limit is 260. It then updates
		// which cells are active.
		Vector3	tmpPos = mCamera.ScreenToWorldPoint( Input.mousePosition);
		tmpPos = mPanel.worldToLocal * (Vector4)tmpPos;
		float	dis = tmpPos.y - mPosDrag.y;

		mPosDrag = tmpPos;
		tmpPos = mAreaWidget.transform.localPosition;
		tmpPos.y += dis;
		if( tmpPos.y > (mAreaWidget.height/2 - 240.0f))
		{
			tmpPos.y = (mAreaWidget.height/2 - 240.0f);
		}
		if( tmpPos.y < -(mAreaWidget.height/2 - 240.0f))
		{
			tmpPos.y = -(mAreaWidget.height/2 - 240.0f);
		}
		mAreaWidget.transform.localPosition = tmpPos;
		checkComaActive();
	}

	//=========================================================================================================
	void checkComaActive()
	{
		// Culls cells on maps taller than 480 units: a cell stays active only while its negated
		// local y lies strictly within 500 units of the map's current y. With the map at y 260 the
		// window is -240 to 760, so a cell at local y -600 (600 after negation) stays active and
		// one at -800 is hidden. Shorter maps are left untouched.
		if( mAreaWidget.height > 480.0f)
		{
			float uyPos = mAreaWidget.transform.localPosition.y - 500.0f;
			float dnPos = mAreaWidget.transform.localPosition.y + 500.0f;

			foreach( KeyValuePair<int, GRIDINFO> pair in mGridInfo)
			{
				float	posY = -pair.Value.spr.gameObject.transform.localPosition.y;
				if( uyPos < posY && dnPos > posY)
				{
					pair.Value.spr.gameObject.SetActive( true);
				}
				else
				{
					pair.Value.spr.gameObject.SetActive( false);
				}
			}
		}
	}

	//=========================================================================================================
	void releaseAreaData()
	{
		// Undoes what areaPrepare built. The icon and cursor effect are moved back under mStageSel
		// first, because areaPrepare parented them to the map widget and destroying the map would
		// take them with it. The JSON asset is unloaded, the cell table is dropped, badges and EX
		// rows are destroyed, and the EX scrollbar is reset before the map itself is destroyed.
		if( mIcon != null)
		{
			mIcon.transform.parent = mStageSel.transform;
		}
		if( mCurEff != null)
		{
			mCurEff.transform.parent = mStageSel.transform;
		}
		if( mJson != null)
		{
			Resources.UnloadAsset( mJson);
			mJson = null;
		}
		if( mGridInfo != null)
		{
			mGridInfo = null;
		}
		if( mUnlockLock != null)
		{
			mUnlockLock.SetActive( false);
			NGUITools.Destroy( mUnlockLock);
			mUnlockLock = null;
		}
		for( int i = 0; i < 32; i++)
		{
			if( mUnlockBoss[i] != null)
			{
				mUnlockBoss[i].SetActive( false);
				NGUITools.Destroy( mUnlockBoss[i]);
				mUnlockBoss[i] = null;
			}
		}
		for( int i = 0; i < 32; i++)
		{
			if( mExListPrefab[i] != null)
			{
				mExListPrefab[i].SetActive( false);
				NGUITools.Destroy( mExListPrefab[i]);
				mExListPrefab[i] = null;
			}
		}
		if( mScrollBarEx != null)
		{
			mScrollBarEx.value = 0.0f;
		}
		if( mAreaPrefab != null)
		{
			mAreaPrefab.SetActive( false);
			NGUITools.Destroy( mAreaPrefab);
			mAreaPrefab = null;
		}
	}

	//=========================================================================================================
	void setDispExListFrame()
	{
		// Shows the EX list button frame only when the cursor cell (mCurStageIx) is a CHALLENGE
		// cell; that key must exist in mGridInfo.
		if( mButtonFrame != null)
		{
			if( mGridInfo[mCurStageIx].type != eGRIDTYPE.CHALLENGE)
			{
				mButtonFrame.SetActive( false);
			}
			else
			{
				mButtonFrame.SetActive( true);
			}
		}
	}
	
	//=========================================================================================================
	void term()
	{
		// Leaves the screen. INIT fades to black unless the screen is already black, and when
		// backing out with no network failure and any bit of mask 11 set in sNetAction it starts
		// the history sync, which INIT_1 keeps pumping while the fade runs. TERM_0 frees the
		// background, BGM and buttons. It then either goes back, with TERM_1 waiting for the sync
		// before termExit, or copies the chosen stage into SysManager and opens character select.
		switch( (eR1Term)mRNo1)
		{
		case eR1Term.R1_TERM_INIT___:
			if( FadeManager.GetCurrntColor() == Color.black)
			{
				mRNo1 = (int)eR1Term.R1_TERM_TERM_0_;
			}
			else
			{
				mRNo1++;
				FadeManager.Set( Color.clear, Color.black, 0.5f);
			}
			if( mbBack && !mbNetError)
			{
				if( (SysManager.sNetAction & 11) != 0)
				{
					SysManager.sLoadIndicator.SetLoadingIndicator();
					SysManager.sNet.HistoryClear();
					SysManager.sNet.HistoryProc();
				}
			}
			break;
		case eR1Term.R1_TERM_INIT_1_:
			if( mbBack && !mbNetError)
			{
				if( (SysManager.sNetAction & 11) != 0)
				{
					SysManager.sNet.HistoryProc();
				}
			}
			if( FadeManager.IsFinished())
			{
				// INIT_1 + 1 is TERM_0.
				mRNo1 = (int)eR1Term.R1_TERM_INIT_1_ + 1;
			}
			break;
		case eR1Term.R1_TERM_TERM_0_:
			mRNo1 = (int)eR1Term.R1_TERM_TERM_1_;
			if( mBG != null)
			{
				mBG.SetActive( false);
				GameObject.Destroy( mBG);
				mBG = null;
			}
			if( mBGM != null)
			{
				mBGM.PlayStop();
				mBGM = null;
			}
			if( mVital != null)
			{
				mVital.SetActive( false);
				NGUITools.Destroy( mVital);
				mVital = null;
			}
			if( mMail != null)
			{
				mMail.SetActive( false);
				MailButton	mailBtn = mMail.GetComponent<MailButton>();
				if( mailBtn != null)
				{
					mailBtn.Term();
				}
				NGUITools.Destroy( mMail);
				mMail = null;
			}

			// 戻りなら一つ前の画面へ
			if( mbBack)
			{
				mRNo1 = (int)eR1Term.R1_TERM_TERM_1_;
				if( !mbNetError && (SysManager.sNetAction & 11) != 0)
				{
					SysManager.sNet.HistoryProc();
				}
				else
				{
					termExit();
				}
			}
			// 戻りではないなら、対象ステージをセットして移動
			else
			{
				// Going forward, the stage data is copied into SysManager, and snapshots of the
				// area, boss and EX progress are taken before the battle. nextDemoMove compares
				// against them afterwards; the EX snapshot is what checkExComaDemo XORs with.
				SysManager.InitChallengeExInfo();
				int		bx;
				switch( mGridInfo[mSelStageIx].type)
				{
				case eGRIDTYPE.STANDARD:	// 通常
					SysManager.sChallengeInfo = mInfo[mSelStageIx];
					SysManager.sOldArea = SysManager.GetClearArea( (uint)SysManager.sChallengeAreaNo, (uint)mSelStageIx/32);
					break;
				case eGRIDTYPE.CHALLENGE:	// チャレンジ
					SysManager.sChallengeInfo = mInfo[mSelStageIx];
					SysManager.sOldArea = SysManager.GetClearArea( (uint)SysManager.sChallengeAreaNo, (uint)mSelStageIx/32);
					for( int i = 0; i < 32; i++)
					{
						// Challenge cells carry the whole EX table into the battle.
						SysManager.sChallengeExInfo[i] = mExInfo[i];
					}
					break;
				case eGRIDTYPE.BOSS:	// ボス
					// Boss keys start at 1000; the clamp keeps a lower key from indexing below 0.
					bx = mSelStageIx - 1000;
					if( bx < 0) bx = 0;
					SysManager.sChallengeInfo = mBossInfo[bx];
					SysManager.sOldArea = SysManager.GetClearArea( (uint)SysManager.sChallengeAreaNo, 0);
					break;
				default:
					break;
				}
				SysManager.sOldBoss  = SysManager.GetClearBoss( (uint)SysManager.sChallengeAreaNo);
				SysManager.sOldChEx  = SysManager.GetExAdvance( (uint)SysManager.sChallengeAreaNo);
				SysManager.sChallengeStageNo = mSelStageIx;

				// Difficulty, opponent ID and enemy type for the battle are taken from the stage
				// data just copied.
				SysManager.sDifficult = (short)SysManager.sChallengeInfo.miDiffIndex;	// 念の為指定確認
				SysManager.sPlayer[(int)SysManager.ePlNO.NO_2P].miPlID = SysManager.sChallengeInfo.miEmID;
				SysManager.miEmType = (short)SysManager.sChallengeInfo.miEmType;

				releaseAreaData();
				SysManager.sUINo = MenuManager.eMENUUI.MENU_CHAR_SEL_;
				MenuManager.GotoNextUI( this.gameObject, SysManager.sUINo);
			}
			break;
		case eR1Term.R1_TERM_TERM_1_:
			// TERM_1 repeats every frame until HistoryProc returns true, then stops the loading
			// indicator.
			if( !mbNetError)
			{
				if( (SysManager.sNetAction & 11) != 0)
				{
					if( !SysManager.sNet.HistoryProc())
					{
						break;
					}
					SysManager.sLoadIndicator.StopLoadingIndicator();
				}
			}
			termExit();
			break;
		default:
			break;
		}
	}

	//=========================================================================================================
	void termExit()
	{
		// Saves before leaving. After a reconnect request the whole screen is destroyed and the
		// system restarts at BOOT; otherwise the menu moves on to mode select.
		releaseAreaData();
		SysManager.SaveVar();
		if( mbTryConnect)
		{
			this.gameObject.SetActive( false);
			GameObject.Destroy( this.gameObject);
			SysManager.SetRNo( SysManager.eRNO.BOOT, SysManager.eRNO.BOOT);
		}
		else
		{
			SysManager.sUINo = MenuManager.eMENUUI.MENU_MODE_SEL_;
			MenuManager.GotoNextUI( this.gameObject, MenuManager.eMENUUI.MENU_MODE_SEL_);
		}
	}

	//=========================================================================================================
	void etcCheck()
	{
		// Entry checks. Without a connection it switches to connectQ, and a finished event routes
		// to the error message. With any bit of mask 11 in sNetAction it starts a history sync,
		// and NET_1 polls it until HistoryProc returns true, then maps the error code to a message
		// key: MENTE_2 for SERVER, ID_ERR for ERRID and NET_ERR otherwise. The notice substeps
		// show the event text or NOTICE_CHA, and TERM_0 picks the next phase.
		switch( (eR1Ck)mRNo1)
		{
		case eR1Ck.R1_CHK_NET_0_:
			// チャレンジへの再開モード、一旦閉じる
			if( SysManager.sConnectOK == false)
			{
				mRNo0 = eRNo0.R0_CONNECTQ;
				mRNo1 = 0;
				mbBack = true;
				mErrMsgKey = "NET_ERR2";
				break;
			}

			mbBack = false;

			if( checkEventFinish())
			{
				mRNo1 = (int)eR1Ck.R1_CHK_TERM_0;
				mbBack = true;
				mErrMsgKey = "NET_ERR";
				break;
			}
			if( (SysManager.sNetAction & 11) != 0)
			{
				mRNo1 = (int)eR1Ck.R1_CHK_NET_0_ + 1;
				SysManager.sLoadIndicator.SetLoadingIndicator();
				SysManager.sNet.HistoryClear();
				SysManager.sNet.HistoryProc();
			}
			else
			{
				setCheckNext();
			}
			break;
		case eR1Ck.R1_CHK_NET_1_:
			if( SysManager.sNet.HistoryProc())
			{
				NetScript.eERROR	err = SysManager.sNet.GetErrorCode();
				if( err == NetScript.eERROR.NONE)
				{
					mRNo1 = (int)eR1Ck.R1_CHK_NOTIC0;
					mbBack = false;
					SysManager.SaveVar( false);
				}
				else if( err == NetScript.eERROR.SERVER)
				{
					mRNo1 = (int)eR1Ck.R1_CHK_TERM_0;
					mbBack = true;
					mErrMsgKey = "MENTE_2";
				}
				else if( err == NetScript.eERROR.ERRID)
				{
					mRNo1 = (int)eR1Ck.R1_CHK_TERM_0;
					mbBack = true;
					mErrMsgKey = "ID_ERR";
				}
				else
				{
					mRNo1 = (int)eR1Ck.R1_CHK_TERM_0;
					mbBack = true;
					mErrMsgKey = "NET_ERR";
				}
			}
			break;
		// The sync succeeded; setCheckNext decides whether the notice is shown.
		case eR1Ck.R1_CHK_NOTIC0:
			SysManager.sLoadIndicator.StopLoadingIndicator();
			setCheckNext();
			break;
		case eR1Ck.R1_CHK_NOTIC1:
			if( FadeManager.IsFinished() == false)
			{
				break;
			}
			mWindowObject = Instantiate( Resources.Load("Menu/Prefabs/WindowLabelPrefab")) as GameObject;
			if( mWindowObject != null)
			{
				mRNo1 = (int)eR1Ck.R1_CHK_NOTIC2;
				mHitBan.SetActive( true);
				WindowLabel	scp = mWindowObject.GetComponent<WindowLabel>();
				string str;
				if( SysManager.sGameSubMode == SysManager.eGAMESUBMODE.CHALLENGE_EVENT)
				{
					str = SysManager.sEventListInfo[0].mEventInfo;
				}
				else
				{
					str = Localization.Get( "NOTICE_CHA");
				}
				scp.SetLabelString( str);
				scp.SetScrollBarValue( 0.0f);
				
				mWindowBaseScript = scp;
			}
			else
			{
				mRNo1 = (int)eR1Ck.R1_CHK_TERM_0;
				mHitBan.SetActive( false);
			}
			break;
		case eR1Ck.R1_CHK_NOTIC2:
			if( mWindowBaseScript.IsDead() == true)
			{
				mRNo1 = (int)eR1Ck.R1_CHK_TERM_0;
				mHitBan.SetActive( true);
				mWindowObject.SetActive( false);
				GameObject.Destroy( mWindowObject);
				mWindowObject = null;
				mWindowBaseScript = null;
			}
			break;
		// On success the phase follows the menu ID: MENU_CHLNG_MAP resumes the map, MENU_CHLNG_NXT
		// runs the post-battle demo, and any other ID opens area select.
		case eR1Ck.R1_CHK_TERM_0:
			if( mbBack)
			{
				mRNo0 = eRNo0.R0_DISP_ERR;
			}
			else
			{
				mRNo0 = eRNo0.R0_AREA_SEL;
				if( mMenuManagerScript != null)
				{
					if( mMenuManagerScript.GetNowMenuID() == MenuManager.eMENUUI.MENU_CHLNG_MAP)
					{
						mRNo0 = eRNo0.R0_CHG_MAP_;
					}
					else if( mMenuManagerScript.GetNowMenuID() == MenuManager.eMENUUI.MENU_CHLNG_NXT)
					{
						mRNo0 = eRNo0.R0_CHG_DEMO;
					}
				}
			}
			mRNo1 = 0;
			break;
		default:
			break;
		}
	}

	//=========================================================================================================
	void setCheckNext()
	{
		// The notice is shown only when the current menu is MENU_CHLNG_ARS. The fade-in starts
		// here so that NOTIC1 can wait for it; any other menu goes straight to TERM_0.
		mRNo1 = (int)eR1Ck.R1_CHK_TERM_0;
		if( mMenuManagerScript != null && mMenuManagerScript.GetNowMenuID() == MenuManager.eMENUUI.MENU_CHLNG_ARS)
		{
			mRNo1 = (int)eR1Ck.R1_CHK_NOTIC1;
			FadeManager.Set( Color.black, Color.clear, 0.5f);
		}
	}
	
	//=========================================================================================================
	void areaSelect()
	{
		// Area picker. INIT_0 shows the area panel and fades in if the screen is black, and INIT_1
		// creates the picker window once the fade ends, or terminates if the window lacks a
		// WindowBaseScript. MOVE_0 waits for the window to close and reads the chosen area from
		// mFree. TERM_0 destroys the window and fades out, and TERM_1 opens the map with
		// mbCalcStage set, or leaves when the area is negative or back was pressed.
		switch( (eR1AreaSel)mRNo1)
		{
		case eR1AreaSel.R1_ASEL_INIT_0__:
			mRNo1++;
			if( FadeManager.GetCurrntColor() == Color.black)
			{
				FadeManager.Set( Color.black, Color.clear, 0.5f);
			}
			mCommon.SetActive( true);
			mAreaSel.SetActive( true);
			mStageSel.SetActive( false);
			mTutoHitBan.SetActive( false);
			mBackButton.SetActive( false);
			mbBack = false;
			if( mbCommonInit == false)
			{
				commonTweenInit();
				mbCommonInit = true;
			}
			SysManager.CreateBanner();
			break;
		case eR1AreaSel.R1_ASEL_INIT_1__:
			if( FadeManager.IsFinished())
			{
				bool	bErr = true;
				mWindowObject = Instantiate( Resources.Load("Menu/Prefabs/Challenge/AreaSelPrefab")) as GameObject;
				if( mWindowObject != null)
				{
					// Incremented before the script check; a failed check then overrides it by
					// switching to term.
					mRNo1++;
					mWindowBaseScript = mWindowObject.GetComponent<WindowBaseScript>();
					if( mWindowBaseScript != null)
					{
						bErr = false;
						mHitBan.SetActive( true);
					}
					ChallengeAreaSelect	scp = mWindowObject.GetComponent<ChallengeAreaSelect>();
					if( scp != null)
					{
						scp.SetMenuManager( mMenuManagerScript);
					}
				}
				if( bErr)
				{
					mRNo0 = eRNo0.R0_TERM____;
					mRNo1 = 0;
				}
			}
			break;
		case eR1AreaSel.R1_ASEL_MOVE_0__:
			if( mWindowBaseScript.IsDead() == true)
			{
				mRNo1 = (int)eR1AreaSel.R1_ASEL_MOVE_0__ + 1;
				SysManager.sChallengeAreaNo = mWindowBaseScript.mFree;
				mHitBan.SetActive( true);
			}
			break;
		case eR1AreaSel.R1_ASEL_TERM_0__:
			mRNo1++;
			if( mWindowObject != null)
			{
				mWindowObject.SetActive( false);
				GameObject.Destroy( mWindowObject);
				mWindowObject = null;
				mWindowBaseScript = null;
			}
			FadeManager.Set( Color.clear, Color.black, 0.5f);
			break;
		case eR1AreaSel.R1_ASEL_TERM_1__:
			if( FadeManager.IsFinished())
			{
				// A negative area number from the picker is treated the same as pressing back.
				if( SysManager.sChallengeAreaNo < 0 || mbBack)	// 戻り
				{
					mRNo0 = eRNo0.R0_TERM____;
					mbBack = true;
				}
				else
				{
					mRNo0 = eRNo0.R0_CHG_MAP_;
					mbCalcStage = true;
					SysManager.DeleteBanner();
				}
				mRNo1 = 0;
			}
			break;
		default:
			break;
		}
	}


	//=========================================================================================================
	void challengeMove()
	{
		// Stage map. INIT builds the map, runs two safety passes over saved flags and pulls unlock
		// keys, then fades in and may start the area 0 tutorial. From the idle MOVE_0 a tap leads
		// to the contents window, and confirming it runs the time check (CHECK_0, CHECK_1) and the
		// action point check (MOVE_4 to MOVE_6) before TERM. Event stages first go through two
		// server requests (MOVE_7 to MOVE_8_1). TERM fades out and routes by mbBack and
		// mbNextArea.
		switch( (eR1MapSel)mRNo1)
		{
		case eR1MapSel.R1_MAP_INIT_0__:
			mCommon.SetActive( true);
			mAreaSel.SetActive( false);
			mStageSel.SetActive( true);
			mBackButton.SetActive( true);
			mbBack = false;
			mbNextArea = false;
			mSelStageIx = 0;
			mTutoNo = 0;
			mTutoHitBan.SetActive( false);

			// If the area cannot be built, the flow goes to TERM with mbBack set, which leads back
			// to area select unless the event has ended.
			if( areaPrepare( SysManager.sChallengeAreaNo) == false)
			{
				mRNo1 = (int)eR1MapSel.R1_MAP_TERM_0__;
				mbBack = true;
				break;
			}

			// 保険処理加味
			// ボスに勝っているのに広告ミッションを受けていない場合の処理
			foreach( KeyValuePair<int, GRIDINFO> pair in mGridInfo)
			{
				// Safety pass: for each boss already beaten whose first prize has kind 0 and is
				// not yet recorded in the save, the prize pointer is recorded now.
				if( pair.Value.type == eGRIDTYPE.BOSS)
				{
					int	bx = pair.Key - 1000;
					if( SysManager.GetClearBoss( (uint)SysManager.sChallengeAreaNo, (uint)bx) != 0)	// ボス勝ってた
					{
						if( mPrize[bx, 0].mKind == 0 && SysManager.GetSaveSelableID( (ushort)mPrize[bx, 0].mPtr) == 0)	// 広告有
						{
							SysManager.SetSaveSelableID( (ushort)mPrize[bx, 0].mPtr);
						}
					}
				}
			}

			// Second safety pass: any boss whose unlock requirement is positive and no larger than
			// the number of cleared EX challenges gets its advance flag. For example, a
			// requirement of 3 with 4 EX challenges cleared opens it.
			int		exClearCount = getExClearCount();
			// 解放フラグの保険処理--------------------------------------
			for( int j = 0; j < 32; j++)
			{
				if( mBossInfo[j].miUnLock > 0 && mBossInfo[j].miUnLock <= exClearCount && SysManager.GetBossAdvance( (uint)SysManager.sChallengeAreaNo, (uint)j) == 0)
				{
					SysManager.SetBossAdvance( (uint)SysManager.sChallengeAreaNo, (uint)j);
				}
			}

			// When logged in, app requests are fetched, and INIT_1 waits for them before applying
			// unlock keys.
			if( FacebookManager.Instance.IsLoggedIn)
			{
				mRNo1 = (int)eR1MapSel.R1_MAP_INIT_1__;
				FacebookManager.Instance.getAppRequest();
			}
			else
			{
				mRNo1 = (int)eR1MapSel.R1_MAP_INIT_2__;
			}
			break;
		case eR1MapSel.R1_MAP_INIT_1__:
			if( FacebookManager.Instance.IsAppRequestWait)
			{
				break;
			}
			mRNo1 = (int)eR1MapSel.R1_MAP_INIT_2__;
			ReceiveUnlockKey();
			break;
		case eR1MapSel.R1_MAP_INIT_2__:
			mRNo1 = (int)eR1MapSel.R1_MAP_INIT_3__;
			FadeManager.Set( Color.black, Color.clear, 0.5f);
			mbBack = false;
			if( mbCommonInit == false)
			{
				commonTweenInit();
				mbCommonInit = true;
			}
			break;
		case eR1MapSel.R1_MAP_INIT_3__:
			if( FadeManager.IsFinished())
			{
				mRNo1 = (int)eR1MapSel.R1_MAP_MOVE_0__;
				// チュートリアルON
				if( SysManager.sGameSubMode == SysManager.eGAMESUBMODE.CHALLENGE_NORMAL && SysManager.sChallengeAreaNo == 0 && SysManager.sTutoFlag != SysManager.TUTO_FINISH)
				{
					// The area 0 tutorial starts with the TUTO_0 message when the TUTO_00 bit is
					// not yet in sTutoFlag.
					if( (SysManager.sTutoFlag & (uint)SysManager.eTUTO.TUTO_00) == 0)
					{
						mRNo1 = (int)eR1MapSel.R1_MAP_TUTO_0__;
						mTutoNo = (uint)SysManager.eTUTO.TUTO_00;
						mTutoHitBan.SetActive( true);
					}
				}
				mHitBan.SetActive( false);
			}
			break;
		case eR1MapSel.R1_MAP_TUTO_0__:
			mWindowObject = Instantiate( Resources.Load("Menu/Prefabs/WindowLabelPrefab")) as GameObject;
			if( mWindowObject != null)
			{
				mRNo1 = (int)eR1MapSel.R1_MAP_TUTO_1__;
				mHitBan.SetActive( true);
				WindowLabel	scp = mWindowObject.GetComponent<WindowLabel>();
				string str;
				str = Localization.Get( "TUTO_0");
				scp.SetLabelString( str);
				scp.SetScrollBarValue( 0.0f);
				
				mWindowBaseScript = scp;
			}
			else
			{
				mRNo1 = (int)eR1MapSel.R1_MAP_MOVE_0__;
				mHitBan.SetActive( false);
			}
			break;
		case eR1MapSel.R1_MAP_TUTO_1__:
			if( mWindowBaseScript.IsDead() == true)
			{
				mRNo1 = (int)eR1MapSel.R1_MAP_MOVE_0__;
				mHitBan.SetActive( false);
				SysManager.sTutoFlag |= mTutoNo;
				mTutoNo = 0;
				mTutoHitBan.SetActive( false);
				mWindowObject.SetActive( false);
				GameObject.Destroy( mWindowObject);
				mWindowObject = null;
				mWindowBaseScript = null;
			}
			break;
		case eR1MapSel.R1_MAP_MOVE_0__:
			// On Android and in the Windows editor, the Escape key acts as the back button while
			// no blocker is up and back is not disabled.
			if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
			{
				if( mHitBan.activeSelf == false && SysManager.sBackDisable == false && Input.GetKeyUp( KeyCode.Escape) == true)
				{
					PressBackButton();
				}
			}
			break;
		case eR1MapSel.R1_MAP_MOVE_1__:
			// Waits 0.5 seconds of frame time between the tap and the window.
			mRNo1 = (int)eR1MapSel.R1_MAP_MOVE_1_1;
			mTimer = 0.0f;
			mWaitTime = 0.5f;
			break;
		case eR1MapSel.R1_MAP_MOVE_1_1:
			mTimer += Time.deltaTime;
			if( mTimer > mWaitTime)
			{
				mRNo1 = (int)eR1MapSel.R1_MAP_MOVE_1_2;
			}
			break;
		case eR1MapSel.R1_MAP_MOVE_1_2:
			// b stays true when no window could be set up, which returns to the idle map.
			bool b = true;
			mWindowObject = null;
			mbNextArea = false;
			switch( mGridInfo[mSelStageIx].type)
			{
			case eGRIDTYPE.STANDARD:	// 通常
			case eGRIDTYPE.CHALLENGE:	// チャレンジ
			case eGRIDTYPE.BOSS:		// ボス
				mWindowObject = Instantiate( Resources.Load("Menu/Prefabs/Challenge/ContentsDispPrefab")) as GameObject;
				break;
			// A cleared lock cell moves straight to the next area when one exists and has been
			// advanced, and on the last area it shows a label window instead. If the next area
			// exists but is not yet advanced, no window is made and the step returns to idle. An
			// uncleared lock first applies any pending unlock keys and then shows the lock window.
			case eGRIDTYPE.LOCK:		// 解除
				if( SysManager.GetClearAreaStage( (uint)SysManager.sChallengeAreaNo, (uint)mSelStageIx) != 0)
				{
					mWindowObject = null;
					// エリアマックスチェック
					if( SysManager.sChallengeAreaNo + 1 < mAreaMax)
					{
						if( SysManager.GetAreaAdvance( (uint)(SysManager.sChallengeAreaNo + 1), 0) != 0)
						{
							SysManager.sChallengeAreaNo ++;
							mbBack = false;
							mbNextArea = true;
							mRNo1 = (int)eR1MapSel.R1_MAP_TERM_0__;
							return;
						}
					}
					// Maxなら通常通り終了
					else
					{
						mWindowObject = Instantiate( Resources.Load("Menu/Prefabs/WindowLabelPrefab")) as GameObject;
					}
				}
				else
				{
					if( FacebookManager.Instance.IsLoggedIn)
					{
						ReceiveUnlockKey();
					}
					mWindowObject = Instantiate( Resources.Load("Menu/Prefabs/Challenge/LockDispPrefab")) as GameObject;
				}
				break;
			default:
				break;
			}
			if( mWindowObject != null)
			{
				mWindowBaseScript = mWindowObject.GetComponent<WindowBaseScript>();
				if( mWindowBaseScript != null)
				{
					mRNo1 = (int)eR1MapSel.R1_MAP_MOVE_2__;
					b = false;
				}
			}
			if( b)
			{
				mRNo1 = (int)eR1MapSel.R1_MAP_MOVE_0__;
				mHitBan.SetActive( false);
			}
			else
			{
				mRNo1 = (int)eR1MapSel.R1_MAP_MOVE_2__;
				ChallengeContentsDisp	scp;
				// Configures the window just created. A boss window receives its first prize only
				// while the boss is unbeaten, and a cleared lock uses MOVE_2_1 with the
				// AREA_OPEN_STOP text.
				switch( mGridInfo[mSelStageIx].type)
				{
				case eGRIDTYPE.CHALLENGE:	// チャレンジ
					if( mButtonFrame != null)
					{
						mButtonFrame.SetActive( true);
					}
					scp = mWindowObject.GetComponent<ChallengeContentsDisp>();
					if( scp != null)
					{
						scp.SetDispData( mInfo[mSelStageIx], -1, -1, -1);
						scp.SetMenuManager( mMenuManagerScript);
					}
					break;
				case eGRIDTYPE.STANDARD:	// 通常
					setDispExListFrame();
					scp = mWindowObject.GetComponent<ChallengeContentsDisp>();
					if( scp != null)
					{
						scp.SetDispData( mInfo[mSelStageIx], -1, -1, -1);
						scp.SetMenuManager( mMenuManagerScript);
					}
					break;
				case eGRIDTYPE.BOSS:		// ボス
					setDispExListFrame();
					int	bx = mSelStageIx - 1000;
					if( bx < 0) bx = 0;
					scp = mWindowObject.GetComponent<ChallengeContentsDisp>();
					if( scp != null)
					{
						// Once the boss is beaten, -1 is passed for the prize kind and pointer.
						if( SysManager.GetClearBoss( (uint)SysManager.sChallengeAreaNo, (uint)bx) == 0)	// ボス負けてた
						{
							scp.SetDispData( mBossInfo[bx], mPrize[bx, 0].mKind, mPrize[bx, 0].mPtr, bx);
						}
						else
						{
							scp.SetDispData( mBossInfo[bx], -1, -1, bx);
						}
						scp.SetMenuManager( mMenuManagerScript);
					}
					break;
				case eGRIDTYPE.LOCK:		// 解除
					setDispExListFrame();
					if( SysManager.GetClearAreaStage( (uint)SysManager.sChallengeAreaNo, (uint)mSelStageIx) != 0)
					{
						mRNo1 = (int)eR1MapSel.R1_MAP_MOVE_2_1;
						WindowLabel	ssc = mWindowObject.GetComponent<WindowLabel>();
						string		str = Localization.Get( "AREA_OPEN_STOP");
						ssc.SetLabelString( str);
					}
					else
					{
						ChallengeLockDisp	scpl = mWindowObject.GetComponent<ChallengeLockDisp>();
						if( scpl != null)
						{
							scpl.SetUnlockData( SysManager.sChallengeAreaNo, mSelStageIx, mInfo[mSelStageIx].miUnLock, getExClearCount());
							scpl.SetMenuManager( mMenuManagerScript);
						}
					}
					break;
				default:
					break;
				}
			}
			break;
		case eR1MapSel.R1_MAP_MOVE_2__:	// 開始待ちループ、どちらかが押されたら閉じる準備
			// When the window closes, a lock that is cleared by then records the unlock: history
			// is marked pending in sNetAction, the next area's first stage is advanced when the
			// area number is below 128, the unlock flag is set, and a running tutorial ends. A
			// lock always returns to the map; for other cells a nonzero mFree means cancel and
			// zero means start.
			if( mWindowBaseScript.IsDead() == true)
			{
				mRNo1 = (int)eR1MapSel.R1_MAP_MOVE_3__;
				if( mGridInfo[mSelStageIx].type == eGRIDTYPE.LOCK)		// 解放可能なグリッドがきた
				{
					if( SysManager.GetClearAreaStage( (uint)SysManager.sChallengeAreaNo, (uint)mSelStageIx) != 0)		// 解放
					{
						// 念の為アクションチェック
						SysManager.sNetAction |= (uint)SysManager.eNETACT.NETACT_HIS;

						mGridInfo[mSelStageIx].spr.spriteName = ChallengeTools.GridSpr( eGRIDTYPE.LOCK).normal;
						if( SysManager.sChallengeAreaNo + 1 < 128)
						{
							SysManager.SetAreaStageAdvance( (uint)(SysManager.sChallengeAreaNo + 1), 1);
						}
						SysManager.SetUnlockFlag( SysManager.sChallengeAreaNo);
						// 最初のチュートリアルは戻れない、解除は選択可能
						if( SysManager.sGameSubMode == SysManager.eGAMESUBMODE.CHALLENGE_NORMAL && SysManager.sChallengeAreaNo == 0 && SysManager.sTutoFlag != SysManager.TUTO_FINISH)
						{
							// Clearing the lock in area 0 ends the tutorial outright: the tutorial
							// bits are replaced by TUTO_FINISH and saved, and the cursor effect is
							// hidden.
							SysManager.sTutoFlag = SysManager.TUTO_FINISH;
							if( mCurEff != null)
							{
								mCurEff.SetActive( false);
							}
							SysManager.SaveVar();
						}
					}
					mbBack = true;
				}
				else if( mWindowBaseScript.mFree != 0)
				{
					mbBack = true;
				}
				else
				{
					mbBack = false;
				}
				setDispExListFrame();
			}
			break;
		case eR1MapSel.R1_MAP_MOVE_2_1:	// ローカルの「ひょうのちず」は決定ボタンなしで確定閉じ
			if( mWindowBaseScript.IsDead())
			{
				mRNo1 = (int)eR1MapSel.R1_MAP_MOVE_3__;
				mbBack = true;
			}
			break;
		// Destroys the window and either returns to idle or goes on to the checks with input
		// blocked.
		case eR1MapSel.R1_MAP_MOVE_3__:
			if( mbBack)
			{
				mRNo1 = (int)eR1MapSel.R1_MAP_MOVE_0__;
				mHitBan.SetActive( false);
			}
			else
			{
				mRNo1 = (int)eR1MapSel.R1_MAP_CHECK_0_;
				mHitBan.SetActive( true);
			}
			if( mWindowObject != null)
			{
				mWindowObject.SetActive( false);
				GameObject.Destroy( mWindowObject);
				mWindowObject = null;
				mWindowBaseScript = null;
			}

			break;
		// Bosses read their cost from mBossInfo and other cells from mInfo. With too few action
		// points the recovery window opens (MOVE_5), and if it cannot be set up the map returns to
		// idle. With enough points the stage starts.
		case eR1MapSel.R1_MAP_MOVE_4__:	// 移動先アクション消費チェック
		{
			int		action;
			if( mGridInfo[mSelStageIx].type == eGRIDTYPE.BOSS)
			{
				int	bx = mSelStageIx - 1000;
				if( bx < 0) bx = 0;
				action = mBossInfo[bx].mAct;
			}
			else
			{
				action = mInfo[mSelStageIx].mAct;
			}
			if( SysManager.CheckActPoint( action) == false)
			{
				b = true;
				mWindowObject = Instantiate( Resources.Load("Menu/Prefabs/ActRecoveryPrefab")) as GameObject;
				if( mWindowObject != null)
				{
					mWindowBaseScript = mWindowObject.GetComponent<WindowBaseScript>();
					if( mWindowBaseScript != null)
					{
						ActRecover Actre = mWindowObject.GetComponent<ActRecover>();
						if( Actre != null)
						{
							Actre.SetRecoverKind( ActRecover.eKind.KIND_RCVR_NO_);
							b = false;
							mHitBan.SetActive( true);
						}
					}
				}
				if( b)
				{
					mRNo1 = (int)eR1MapSel.R1_MAP_MOVE_0__;
					mHitBan.SetActive( false);
				}
				else
				{
					mRNo1++;
				}
			}
			else
			{
				mRNo1 = (int)eR1MapSel.R1_MAP_TERM_0__;
			}
			}
			break;
		case eR1MapSel.R1_MAP_MOVE_5__:
			if( mWindowBaseScript.IsDead() == true)
			{
				mRNo1 = (int)eR1MapSel.R1_MAP_MOVE_6__;
				mHitBan.SetActive( true);
			}
			break;
		// After the recovery window closes, the cost is checked again, so the stage starts only if
		// enough points are now available.
		case eR1MapSel.R1_MAP_MOVE_6__:
		{
			if( mWindowObject != null)
			{
				mWindowObject.SetActive( false);
				GameObject.Destroy( mWindowObject);
				mWindowObject = null;
				mWindowBaseScript = null;
			}
			int		action = 0;
			if( mGridInfo[mSelStageIx].type == eGRIDTYPE.BOSS)
			{
				int	bx = mSelStageIx - 1000;
				if( bx < 0) bx = 0;
				action = mBossInfo[bx].mAct;
			}
			else
			{
				action = mInfo[mSelStageIx].mAct;
			}
			if( SysManager.CheckActPoint( action) == false)
			{
				mRNo1 = (int)eR1MapSel.R1_MAP_MOVE_0__;
				mHitBan.SetActive( false);
			}
			else
			{
				mRNo1 = (int)eR1MapSel.R1_MAP_TERM_0__;
			}
			}
			break;
		case eR1MapSel.R1_MAP_MOVE_7__:		// ポリシー回避処理
			{
				// Event period check: start and end are converted to UTC and compared with the
				// server time. Outside the period, sEvent is cleared and the screen leaves;
				// otherwise the cell's contents are requested from the server.
				DateTime start = TimeZoneInfo.ConvertTimeToUtc( SysManager.sEventListInfo[0].mStartTime);
				DateTime end   = TimeZoneInfo.ConvertTimeToUtc( SysManager.sEventListInfo[0].mEndTime);
				DateTime now   = SysManager.sNet.GetServerTime();
				if( start > now || now > end)
				{
					mRNo0 = eRNo0.R0_TERM____;
					mRNo1 = 0;
					mbBack = true;
					SysManager.sEvent = 0;
				}
				// 接続
				else
				{
					mRNo1 = (int)eR1MapSel.R1_MAP_MOVE_7_1;
					SysManager.sNet.Clear();
					SysManager.sNet.SendEventMassInfo( mSelStageIx);
					SysManager.sLoadIndicator.SetLoadingIndicator();
					break;
				}
			}
			break;
		// Waits for the request to finish. A reply whose mMassId is not -1 rewrites this cell's
		// mInfo with the server values and zeroes the setting words, with the opponent set to
		// ID_QUESTION___ until the battle start reply. Any other outcome shows MENTE_2 or NET_ERR
		// and leaves.
		case eR1MapSel.R1_MAP_MOVE_7_1:
			if( SysManager.sNet.GetSendStatus() == NetScript.eSTATUS.DONE)
			{
				SysManager.sLoadIndicator.StopLoadingIndicator();
				NetScript.eERROR	err = SysManager.sNet.GetErrorCode();
				// サーバーエラー
				if( err == NetScript.eERROR.SERVER)
				{
					mRNo0 = eRNo0.R0_DISP_ERR;
					mRNo1 = 0;
					mbBack = true;
					mErrMsgKey = "MENTE_2";
					break;
				}
				// 送信結果成功
				else if( err == NetScript.eERROR.NONE)
				{
					// チャレンジイベントデータ受信有?
					if( SysManager.sEventMassInfo.mMassId != -1)
					{
						mInfo[mSelStageIx].miEmID = SysManager.ePlID.ID_QUESTION___;
						mInfo[mSelStageIx].mKind = 0;
						mInfo[mSelStageIx].mAct = SysManager.sEventMassInfo.mUseActionPoint;
						mInfo[mSelStageIx].miDiffIndex = 1;
						mInfo[mSelStageIx].miEmType = 1000;
						mInfo[mSelStageIx].muiClear = SysManager.sEventMassInfo.mClearCondition;
						mInfo[mSelStageIx].muiClearPtr = SysManager.sEventMassInfo.mClearParam;
						mInfo[mSelStageIx].miTime = SysManager.sEventMassInfo.mTimeLimit;
						mInfo[mSelStageIx].muiPlSet0 = 0;
						mInfo[mSelStageIx].muiPlSet0Ptr = 0;
						mInfo[mSelStageIx].muiPlSet1 = 0;
						mInfo[mSelStageIx].muiPlSet1Ptr = 0;
						mInfo[mSelStageIx].muiEmSet0 = 0;
						mInfo[mSelStageIx].muiEmSet0Ptr = 0;
						mInfo[mSelStageIx].muiEmSet1 = 0;
						mInfo[mSelStageIx].muiEmSet1Ptr = 0;
						mInfo[mSelStageIx].miUnLock = -1;
					}
					// 取得データ無
					else
					{
						mRNo0 = eRNo0.R0_DISP_ERR;
						mRNo1 = 0;
						mbBack = true;
						mErrMsgKey = "NET_ERR";
						break;
					}
				}
				// 送信都合失敗
				else
				{
					mRNo0 = eRNo0.R0_DISP_ERR;
					mRNo1 = 0;
					mbBack = true;
					mErrMsgKey = "NET_ERR";
					break;
				}
				mRNo1 = (int)eR1MapSel.R1_MAP_MOVE_8__;
			}
			break;
		// Second request: battle start for the same cell. On success the enemy reply's difficulty
		// and AI type are stored, and the flow continues at MOVE_1, the same window path as a
		// normal stage.
		case eR1MapSel.R1_MAP_MOVE_8__:
			mRNo1 = (int)eR1MapSel.R1_MAP_MOVE_8_1;
			SysManager.sNet.Clear();
			SysManager.sNet.SendEventBattleStart( mSelStageIx);
			SysManager.sLoadIndicator.SetLoadingIndicator();
			break;
		case eR1MapSel.R1_MAP_MOVE_8_1:
			if( SysManager.sNet.GetSendStatus() == NetScript.eSTATUS.DONE)
			{
				SysManager.sLoadIndicator.StopLoadingIndicator();
				NetScript.eERROR	err = SysManager.sNet.GetErrorCode();
				// サーバーエラー
				if( err == NetScript.eERROR.SERVER)
				{
					mRNo0 = eRNo0.R0_DISP_ERR;
					mRNo1 = 0;
					mbBack = true;
					mErrMsgKey = "MENTE_2";
					break;
				}
				// 送信結果成功
				else if( err == NetScript.eERROR.NONE)
				{
					if( SysManager.sEventEnemyInfo.mId != -1)
					{
						mInfo[mSelStageIx].mKind = 0;
						mInfo[mSelStageIx].mAct = SysManager.sEventMassInfo.mUseActionPoint;
						mInfo[mSelStageIx].miDiffIndex = SysManager.sEventEnemyInfo.mNando;
						mInfo[mSelStageIx].miEmType = SysManager.sEventEnemyInfo.mAI;
						mInfo[mSelStageIx].muiClear = SysManager.sEventMassInfo.mClearCondition;
						mInfo[mSelStageIx].muiClearPtr = SysManager.sEventMassInfo.mClearParam;
						mInfo[mSelStageIx].miTime = SysManager.sEventMassInfo.mTimeLimit;
						mInfo[mSelStageIx].muiPlSet0 = 0;
						mInfo[mSelStageIx].muiPlSet0Ptr = 0;
						mInfo[mSelStageIx].muiPlSet1 = 0;
						mInfo[mSelStageIx].muiPlSet1Ptr = 0;
						mInfo[mSelStageIx].miUnLock = -1;
					}
					// 取得データ無
					else
					{
						mRNo0 = eRNo0.R0_DISP_ERR;
						mRNo1 = 0;
						mbBack = true;
						mErrMsgKey = "NET_ERR";
						break;
					}
				}
				// 送信都合失敗
				else
				{
					mRNo0 = eRNo0.R0_DISP_ERR;
					mRNo1 = 0;
					mbBack = true;
					mErrMsgKey = "NET_ERR";
					break;
				}
				mRNo1 = (int)eR1MapSel.R1_MAP_MOVE_1__;
			}
			break;
		// Time check: LifeIrregularCheck runs first, then UTC is sent and CHECK_1 waits for the
		// reply.
		case eR1MapSel.R1_MAP_CHECK_0_:		// 不正カウントチェック
			// 正常通過項目
			mRNo1 = (int)eR1MapSel.R1_MAP_CHECK_1_;
			SysManager.LifeIrregularCheck();

			SysManager.sNet.Clear();
			SysManager.sNet.SendUTC();
			break;
		case eR1MapSel.R1_MAP_CHECK_1_:
			if( SysManager.sNet.GetSendStatus() == NetScript.eSTATUS.DONE)
			{
				NetScript.eERROR	err = SysManager.sNet.GetErrorCode();
				// サーバーエラー
				if( err == NetScript.eERROR.SERVER)
				{
					mRNo0 = eRNo0.R0_DISP_ERR;
					mRNo1 = 0;
					mbBack = true;
					mErrMsgKey = "MENTE_2";
					break;
				}
				// 送信結果成功
				else if( err == NetScript.eERROR.NONE)
				{
					// 時間チェック------------------------------------------------------------------
					TimeSpan	span = SysManager.sNet.mServerDateTime.Subtract( TimeZoneInfo.ConvertTimeToUtc( System.DateTime.Now));
					Debug.Log( "Time Subtract : " + span.TotalMinutes.ToString());
					// The server time is compared with the device clock in UTC. A difference
					// beyond 10 minutes either way costs 5 action points but does not stop the
					// flow; for example, a device 15 minutes behind gives +15 and the penalty.
					if( span.TotalMinutes > 10 || span.TotalMinutes < -10)
					{
						Debug.Log( "Time Error!");
						SysManager.SubActPoint( 5);
					}
					// ----------------------------------------------------------------------------
				}
				// 送信都合失敗
				else
				{
					mRNo0 = eRNo0.R0_DISP_ERR;
					mRNo1 = 0;
					mbBack = true;
					mErrMsgKey = "NET_ERR";
					break;
				}
				mRNo1 = (int)eR1MapSel.R1_MAP_MOVE_4__;
			}
			break;
		case eR1MapSel.R1_MAP_CHECK_2_:
			break;
		// For event stages the opponent ID comes from the enemy reply, and attack or HP modifiers
		// are added only when those values differ from 100.
		case eR1MapSel.R1_MAP_TERM_0__:
			mRNo1 = (int)eR1MapSel.R1_MAP_TERM_1__;
			// チャレンジイベントの敵のパラメータを上書き
			if( SysManager.sGameSubMode == SysManager.eGAMESUBMODE.CHALLENGE_EVENT)
			{
				mInfo[mSelStageIx].miEmID = (SysManager.ePlID)SysManager.sEventEnemyInfo.mType;
				if( SysManager.sEventEnemyInfo.mAttack != 100)
				{
					mInfo[mSelStageIx].muiEmSet0 = (uint)SysManager.eCRULE.INC_ATK_;
					mInfo[mSelStageIx].muiEmSet0Ptr = SysManager.sEventEnemyInfo.mAttack;
				}
				if( SysManager.sEventEnemyInfo.mHP != 100)
				{
					mInfo[mSelStageIx].muiEmSet1 = (uint)SysManager.eCRULE.INC_HP__;
					mInfo[mSelStageIx].muiEmSet1Ptr = SysManager.sEventEnemyInfo.mHP;
				}
			}
			FadeManager.Set( Color.clear, Color.black, 0.5f);
			break;
		case eR1MapSel.R1_MAP_TERM_1__:
			// Routes after the fade. A finished event shows NET_ERR, back returns to area select,
			// a next-area move rebuilds the map with mbCalcStage set, and anything else leaves
			// through term toward character select. The EX panel is snapped back to its tween
			// start and its tweens rewound, so it reappears closed.
			if( FadeManager.IsFinished())
			{
				if( checkEventFinish())
				{
					mRNo0 = eRNo0.R0_DISP_ERR;
					mbBack = true;
					mErrMsgKey = "NET_ERR";
				}
				else if( mbBack)	// 戻り
				{
					mRNo0 = eRNo0.R0_AREA_SEL;
					releaseAreaData();
				}
				// 次エリアへ
				else if( mbNextArea)
				{
					mRNo0 = eRNo0.R0_CHG_MAP_;
					releaseAreaData();
					mbCalcStage = true;
				}
				else
				{
					mRNo0 = eRNo0.R0_TERM____;
				}
				mRNo1 = 0;
				TweenPosition tPos = mExListBG.GetComponent<TweenPosition>();
				if( tPos != null)
				{
					Vector3 pos = mExListBG.transform.localPosition;
					pos.y = tPos.from.y;
					mExListBG.transform.localPosition = pos;
				}
				// 挿入後のために出す表示を閉じた状態にしておく
				mExListDisp = 0;
				foreach( UITweener tw in mTweener)
				{
					if( tw.tweenGroup == 20)
					{
						tw.tweenFactor = 0.0f;
						tw.enabled = false;
					}
				}
				// ----------------------
			}
			break;
		}
	}

	//=========================================================================================================
	void nextDemoMove()
	{
		// Post-battle demo. INIT_0 rebuilds the map, decides which demos apply from the type of
		// the cell just played and writes the clear flag; the demo checks run before that write,
		// so a first clear is still seen as uncleared. The demos then play in order: the icon move
		// to the next cell with optional tutorial messages, the newly cleared EX list, boss
		// opening and the prize window. startDemoResult finishes with a history sync whose result
		// picks the next phase.
		switch( (eR1MapDemo)mRNo1)
		{
		case eR1MapDemo.R1_DEMO_INIT_0__:
			mbDemoEnd = false;
			mHitBan.SetActive( true);
			mCommon.SetActive( true);
			mAreaSel.SetActive( false);
			mStageSel.SetActive( true);
			mBackButton.SetActive( true);
			mbBack = false;
			mSelStageIx = 1;

			// If the map cannot be built, the demos are skipped and only the result sync runs.
			if( areaPrepare( SysManager.sChallengeAreaNo) == false)
			{
				startDemoResult();
				break;
			}

			if( FacebookManager.Instance.IsLoggedIn)
			{
				mRNo1 = (int)eR1MapDemo.R1_DEMO_INIT_1__;
				FacebookManager.Instance.getAppRequest();
			}
			else
			{
				mRNo1 = (int)eR1MapDemo.R1_DEMO_INIT_2__;
			}
			// デモの有無チェック---------
			mDemoFlag = 0;
			mBossOpenFlag = 0;
			switch( mGridInfo[SysManager.sChallengeStageNo].type)
			{
			case eGRIDTYPE.STANDARD:	// 通常
				// 次のステージ変化チェック
				checkComaOpenDemo();
				// 解放チェック
				checkUnlocks();
				break;
			case eGRIDTYPE.CHALLENGE:	// チャレンジ
				// 次のステージ変化チェック
				checkComaOpenDemo();
				// EX解放チェック
				checkExComaDemo();
				// 解放チェック
				checkUnlocks();
				break;
			case eGRIDTYPE.BOSS:		// ボス
				// 広告有チェック
				checkBossComaDemo();
				break;
			default:
				break;
			}
			// クリアフラグ書き込み
			setClearFlag( SysManager.sChallengeAreaNo, SysManager.sChallengeStageNo);
			// Saved before any demo plays.
			SysManager.SaveVar();
			break;
		case eR1MapDemo.R1_DEMO_INIT_1__:
			if( FacebookManager.Instance.IsAppRequestWait)
			{
				break;
			}
			mRNo1 = (int)eR1MapDemo.R1_DEMO_INIT_2__;
			ReceiveUnlockKey();
			break;
		case eR1MapDemo.R1_DEMO_INIT_2__:
			mRNo1 = (int)eR1MapDemo.R1_DEMO_INIT_3__;
			FadeManager.Set( Color.black, Color.clear, 0.5f);
			mbBack = false;
			if( mbCommonInit == false)
			{
				commonTweenInit();
				mbCommonInit = true;
			}
			break;
		case eR1MapDemo.R1_DEMO_INIT_3__:
			if( FadeManager.IsFinished())
			{
				// デモがあるか
				if( mDemoFlag != 0)
				{
					mRNo1 = (int)eR1MapDemo.R1_DEMO_MOVE_00_;
				}
				// 無い場合はさっさと移動
				else
				{
					// Without demos, the map is entered directly at its idle substep.
					mRNo0 = eRNo0.R0_CHG_MAP_;
					mRNo1 = (int)eR1MapSel.R1_MAP_MOVE_0__;
					mHitBan.SetActive( false);
					mTutoHitBan.SetActive( false);
				}
			}
			break;
		case eR1MapDemo.R1_DEMO_MOVE_00_:
			// Icon move demo. The group 15 tween runs from the icon's position to DIS_ICON_Y above
			// the next cell, and only the first tween of that group is started. If there is no
			// icon or tween position, mbDemoEnd stays true and MOVE_01 goes on at once; otherwise
			// MOVE_01 waits for SetClearDemoEnd or 1.5 seconds.
			if( (mDemoFlag & (uint)eOPENDEMO.DEMO_STAGE) == 0)
			{
				goto case eR1MapDemo.R1_DEMO_MOVE_10_;
			}
			mRNo1 = (int)eR1MapDemo.R1_DEMO_MOVE_01_;
			mbDemoEnd = true;
			// アイコンを移動
			if( mIcon != null)
			{
				TweenPosition tPos = mIcon.GetComponent<TweenPosition>();
				if( tPos != null)
				{
					Vector3 pos = mIcon.transform.localPosition;
					tPos.from = pos;
					pos = mNextStage.spr.gameObject.transform.localPosition;
					pos.y += DIS_ICON_Y;
					tPos.to   = pos;
					mbDemoEnd = false;
					foreach( UITweener tw in mTweener)
					{
						if( tw.tweenGroup == 15)
						{
							tw.enabled = true;
							tw.Play( true);
							break;
						}
					}
					mTimer = 0.0f;
					mWaitTime = 1.5f;
				}
			}
			// 次のライン発光準備
			GameObject	lObj = mGridInfo[SysManager.sChallengeStageNo].spr.gameObject.transform.FindChild( "line").gameObject;
			if( lObj != null)
			{
				LineRenderer	line = lObj.GetComponent<LineRenderer>();
				if( line != null)
				{
					line.SetColors( Color.white, Color.white);
				}
			}
			break;
		case eR1MapDemo.R1_DEMO_MOVE_01_:
			if( mbDemoEnd)
			{
				mRNo1 = (int)eR1MapDemo.R1_DEMO_MOVE_02_;
			}
			else
			{
				mTimer += Time.deltaTime;
				if( mTimer > mWaitTime)
				{
					mRNo1 = (int)eR1MapDemo.R1_DEMO_MOVE_02_;
				}
			}
			break;
		// Opens the next cell, with a lock keeping its current sprite, advances it in the save,
		// and moves the cursor and icon key there. In the area 0 tutorial, reaching key 3 or key 5
		// while its tutorial bit is unset inserts the matching message.
		case eR1MapDemo.R1_DEMO_MOVE_02_:
			MenuManager.MenuSECountDown();
			if( mNextStage.type != eGRIDTYPE.LOCK)
			{
				changeNormalComa( mNextKey);
			}
			else
			{
				changeNormalComa( mNextKey, false);
			}
			// クリアフラグ書き込み
			setClearFlag( SysManager.sChallengeAreaNo, SysManager.sChallengeStageNo);
			SysManager.SetAreaStageAdvance( (uint)SysManager.sChallengeAreaNo, (uint)mNextKey);
			setCursorEff( mNextKey);
			mPlDispStageIx = mNextKey;
			setDispExListFrame();
			mRNo1 = (int)eR1MapDemo.R1_DEMO_MOVE_10_;
			// 最初のチュートリアルか?
			if( SysManager.sGameSubMode == SysManager.eGAMESUBMODE.CHALLENGE_NORMAL && SysManager.sChallengeAreaNo == 0 && SysManager.sTutoFlag != SysManager.TUTO_FINISH)
			{
				if( mNextKey == TUTO_STG_EX__ && (SysManager.sTutoFlag & (uint)SysManager.eTUTO.TUTO_01) == 0)
				{
					mRNo1 = (int)eR1MapDemo.R1_DEMO_TUTO_00_;			// 印明示
				}
				else if( mNextKey == TUTO_STG_LOCK && (SysManager.sTutoFlag & (uint)SysManager.eTUTO.TUTO_04) == 0)
				{
					mRNo1 = (int)eR1MapDemo.R1_DEMO_TUTO_04_;			// ひょうのちずは押して
				}
			}
			break;
		// Tutorial chain for the EX list. The TUTO_1 message is shown first; with the tutorial
		// blocker up, the player must then open the list, which records TUTO_02 once mExListDisp
		// becomes nonzero. After 1.5 seconds the TUTO_2 message follows. Each step ORs its bit
		// into sTutoFlag and falls back to MOVE_10 if a window cannot be made.
		case eR1MapDemo.R1_DEMO_TUTO_00_:
			mWindowObject = Instantiate( Resources.Load("Menu/Prefabs/WindowLabelPrefab")) as GameObject;
			if( mWindowObject != null)
			{
				mRNo1 = (int)eR1MapDemo.R1_DEMO_TUTO_01_;
				WindowLabel	scp = mWindowObject.GetComponent<WindowLabel>();
				string str;
				mTutoNo = (uint)SysManager.eTUTO.TUTO_01;
				str = Localization.Get( "TUTO_1");
				scp.SetLabelString( str);
				scp.SetScrollBarValue( 0.0f);
				
				mWindowBaseScript = scp;
			}
			else
			{
				mRNo1 = (int)eR1MapDemo.R1_DEMO_MOVE_10_;
			}
			break;
		case eR1MapDemo.R1_DEMO_TUTO_01_:
			if( mWindowBaseScript.IsDead() == true)
			{
				mRNo1 = (int)eR1MapDemo.R1_DEMO_TUTO_02_;
				SysManager.sTutoFlag |= mTutoNo;
				mTutoNo = (uint)SysManager.eTUTO.TUTO_02;
				mTutoHitBan.SetActive( true);
				mHitBan.SetActive( false);
				mWindowObject.SetActive( false);
				GameObject.Destroy( mWindowObject);
				mWindowObject = null;
				mWindowBaseScript = null;
			}
			break;
		case eR1MapDemo.R1_DEMO_TUTO_02_:	// 開くのを待つ
			if( mExListDisp != 0)
			{
				mRNo1 = (int)eR1MapDemo.R1_DEMO_TUTO_021;
				SysManager.sTutoFlag |= mTutoNo;
				mTutoNo = (uint)SysManager.eTUTO.TUTO_03;
				mTimer = 0.0f;
				mWaitTime = 1.5f;
			}
			break;
		case eR1MapDemo.R1_DEMO_TUTO_021:	// 開けるようになるのを待つ
			mTimer += Time.deltaTime;
			if( mTimer > mWaitTime)
			{
				mWindowObject = Instantiate( Resources.Load("Menu/Prefabs/WindowLabelPrefab")) as GameObject;
				if( mWindowObject != null)
				{
					mRNo1 = (int)eR1MapDemo.R1_DEMO_TUTO_03_;
					mHitBan.SetActive( true);
					mTutoHitBan.SetActive( false);
					WindowLabel	scp = mWindowObject.GetComponent<WindowLabel>();
					string str;
					str = Localization.Get( "TUTO_2");
					scp.SetLabelString( str);
					scp.SetScrollBarValue( 0.0f);
					
					mWindowBaseScript = scp;
				}
				else
				{
					mRNo1 = (int)eR1MapDemo.R1_DEMO_MOVE_10_;
				}
			}
			break;
		case eR1MapDemo.R1_DEMO_TUTO_03_:
			if( mWindowBaseScript.IsDead() == true)
			{
				mRNo1 = (int)eR1MapDemo.R1_DEMO_MOVE_10_;
				SysManager.sTutoFlag |= mTutoNo;
				mTutoNo = 0;
				mWindowObject.SetActive( false);
				GameObject.Destroy( mWindowObject);
				mWindowObject = null;
				mWindowBaseScript = null;
			}
			break;
		// Lock tutorial: shows TUTO_3 and records TUTO_04 when it closes.
		case eR1MapDemo.R1_DEMO_TUTO_04_:
			mWindowObject = Instantiate( Resources.Load("Menu/Prefabs/WindowLabelPrefab")) as GameObject;
			if( mWindowObject != null)
			{
				mRNo1 = (int)eR1MapDemo.R1_DEMO_TUTO_05_;
				WindowLabel	scp = mWindowObject.GetComponent<WindowLabel>();
				string str;
				str = Localization.Get( "TUTO_3");
				scp.SetLabelString( str);
				scp.SetScrollBarValue( 0.0f);
				
				mWindowBaseScript = scp;
				mTutoNo = (uint)SysManager.eTUTO.TUTO_04;
			}
			else
			{
				mRNo1 = (int)eR1MapDemo.R1_DEMO_MOVE_10_;
			}
			break;
		case eR1MapDemo.R1_DEMO_TUTO_05_:
			if( mWindowBaseScript.IsDead() == true)
			{
				mRNo1 = (int)eR1MapDemo.R1_DEMO_MOVE_10_;
				SysManager.sTutoFlag |= mTutoNo;
				mTutoNo = 0;
				mWindowObject.SetActive( false);
				GameObject.Destroy( mWindowObject);
				mWindowObject = null;
				mWindowBaseScript = null;
			}
			break;
		// EX demo. The bits that differ between the current EX progress and the pre-battle
		// snapshot are the newly cleared entries; for example, old 0101 and new 0111 give 0010, so
		// only entry 1 is listed. If the window cannot be set up, the boss demo runs in the same
		// frame.
		case eR1MapDemo.R1_DEMO_MOVE_10_:	// EX開放のお知らせ
			bool	cont = true;
			if( (mDemoFlag & (uint)eOPENDEMO.DEMO_EX___) == 0)
			{
				goto case eR1MapDemo.R1_DEMO_MOVE_20_;
			}
			mWindowObject = Instantiate( Resources.Load("Menu/Prefabs/Challenge/ExClearDispPrefab")) as GameObject;
			if( mWindowObject != null)
			{
				mRNo1 = (int)eR1MapDemo.R1_DEMO_MOVE_11_;
				mWindowBaseScript = mWindowObject.GetComponent<WindowBaseScript>();
				if( mWindowBaseScript != null)
				{
					ChallengeExClearDisp	scp = mWindowObject.GetComponent<ChallengeExClearDisp>();
					if( scp != null)
					{
						uint	wk_u;
						uint	newExAdvance = SysManager.GetExAdvance( (uint)SysManager.sChallengeAreaNo);
						wk_u = newExAdvance ^ SysManager.sOldChEx;
						for( int i = 0; i < 32; i++)
						{
							if( (wk_u & 1 << i) != 0)
							{
								scp.ExClearListAdd( i, mExInfo[i]);
							}
						}
						cont = false;
						mHitBan.SetActive( true);
					}
				}
			}
			if( cont)
			{
				goto case eR1MapDemo.R1_DEMO_MOVE_20_;
			}
			break;
		case eR1MapDemo.R1_DEMO_MOVE_11_:
			if( mWindowBaseScript.IsDead() == true)
			{
				mRNo1 = (int)eR1MapDemo.R1_DEMO_MOVE_12_;
				mHitBan.SetActive( true);
			}
			break;
		case eR1MapDemo.R1_DEMO_MOVE_12_:
			mRNo1 = (int)eR1MapDemo.R1_DEMO_MOVE_20_;
			if( mWindowObject != null)
			{
				mWindowObject.SetActive( false);
				GameObject.Destroy( mWindowObject);
				mWindowObject = null;
				mWindowBaseScript = null;
			}
			break;
		// Boss demo: each boss bit in mBossOpenFlag is written to the save and its cell made
		// tappable, then the group 18 tweens and a sound play.
		case eR1MapDemo.R1_DEMO_MOVE_20_:	// ボス解放
			if( (mDemoFlag & (uint)eOPENDEMO.DEMO_BOSS_) == 0)
			{
				goto case eR1MapDemo.R1_DEMO_MOVE_30_;
			}
			mRNo1 = (int)eR1MapDemo.R1_DEMO_MOVE_30_;
			for( int i = 0; i < 32; i++)
			{
				if( (mBossOpenFlag & (1 << i)) != 0)
				{
					// クリアフラグ書き込み
					SysManager.SetBossAdvance( (uint)SysManager.sChallengeAreaNo, (uint)i);
					// Boss index i maps back to grid key 1000 + i.
					changeNormalComa( 1000 + i);
				}
			}
			foreach( UITweener tw in mTweener)
			{
				if( tw.tweenGroup == 18)
				{
					tw.enabled = true;
					tw.Play( true);
				}
			}
			MenuManager.MenuSECountDown();
			break;
		// Prize demo. checkGetItem returns true when it made no window, and the demo then goes
		// straight to the result sync.
		case eR1MapDemo.R1_DEMO_MOVE_30_:	// 必要なら獲得報酬画面挿入
			if( (mDemoFlag & (uint)eOPENDEMO.DEMO_GET__) == 0)
			{
				startDemoResult();
				break;
			}
			cont = checkGetItem();
			if( cont)
			{
				startDemoResult();
				break;
			}
			mRNo1 = (int)eR1MapDemo.R1_DEMO_MOVE_31_;
			mHitBan.SetActive( true);
			break;
		case eR1MapDemo.R1_DEMO_MOVE_31_:
			if( mWindowBaseScript.IsDead() == true)
			{
				mRNo1 = (int)eR1MapDemo.R1_DEMO_MOVE_32_;
				mHitBan.SetActive( true);
			}
			break;
		case eR1MapDemo.R1_DEMO_MOVE_32_:
			if( mWindowObject != null)
			{
				mWindowObject.SetActive( false);
				GameObject.Destroy( mWindowObject);
				mWindowObject = null;
				mWindowBaseScript = null;
			}
			startDemoResult();
			break;
		// Polls the history sync started by startDemoResult until HistoryProc returns true. A
		// finished event or any error code shows its message and leaves, and success saves and
		// enters the map at its idle substep.
		case eR1MapDemo.R1_DEMO_TERM_00_:
			if( SysManager.sNet.HistoryProc() == false)
			{
				break;
			}
			SysManager.sLoadIndicator.StopLoadingIndicator();
			// チャレンジイベントが正常に続いているか?
			if( checkEventFinish())
			{
				mRNo0 = eRNo0.R0_DISP_ERR;
				mRNo1 = 0;
				mbBack = true;
				mErrMsgKey = "NET_ERR";
			}
			else
			{
				NetScript.eERROR	err = SysManager.sNet.GetErrorCode();
				if( err == NetScript.eERROR.NONE)
				{
					mRNo0 = eRNo0.R0_CHG_MAP_;
					mRNo1 = (int)eR1MapSel.R1_MAP_MOVE_0__;
					mHitBan.SetActive( false);
					mTutoHitBan.SetActive( false);
					SysManager.SaveVar();
				}
				else if( err == NetScript.eERROR.SERVER)
				{
					mRNo0 = eRNo0.R0_DISP_ERR;
					mRNo1 = 0;
					mbBack = true;
					mErrMsgKey = "MENTE_2";
				}
				else
				{
					mRNo0 = eRNo0.R0_DISP_ERR;
					mRNo1 = 0;
					mbBack = true;
					mErrMsgKey = "NET_ERR";
				}
			}
			break;
		default:
			break;
		}
	}

	//=========================================================================================================
	// デモの終了チェック及び結果送信
	void startDemoResult()
	{
		// Ends the demo phase by starting the history sync that TERM_00 polls; several demo steps
		// call it.
		mRNo1 = (int)eR1MapDemo.R1_DEMO_TERM_00_;
		SysManager.sLoadIndicator.SetLoadingIndicator();
		SysManager.sNet.HistoryClear();
		SysManager.sNet.HistoryProc();
	}

	//=========================================================================================================
	void setClearFlag( int area_no, int stage_no)
	{
		// Boss keys record a boss clear under key - 1000, and every other cell records an area
		// stage clear under its own key.
		if( mGridInfo[stage_no].type != eGRIDTYPE.BOSS)
		{
			SysManager.SetClearAreaStage( (uint)area_no, (uint)stage_no);
		}
		else
		{
			int		bx = stage_no - 1000;
			if( bx < 0) bx = 0;
			SysManager.SetClearBoss( (uint)area_no, (uint)bx);
		}
	}

	//=========================================================================================================
	void checkComaOpenDemo()
	{
		// Looks at the key after the played one. A following normal or challenge cell is opened by
		// the demo when the played stage was not yet cleared or the next one not yet advanced. A
		// following lock is already advanced here and only flagged for the demo, which then opens
		// it without changing its sprite. No demo is set when the next key is absent.
		int		nextStage_key = SysManager.sChallengeStageNo + 1;
		if( mGridInfo.TryGetValue( nextStage_key, out mNextStage))
		{
			if( mNextStage.type == eGRIDTYPE.STANDARD || mNextStage.type == eGRIDTYPE.CHALLENGE)	// 通常orチャレンジ
			{
				if( SysManager.GetClearAreaStage( (uint)SysManager.sChallengeAreaNo, (uint)SysManager.sChallengeStageNo) == 0 || (SysManager.GetAreaStageAdvance( (uint)SysManager.sChallengeAreaNo, (uint)nextStage_key) == 0))
				{
					mNextKey = nextStage_key;
					mDemoFlag |= (uint)eOPENDEMO.DEMO_STAGE;
				}
			}
			// 解除はここではなく、演出ではgridy情報だけ書き換える
			else if( mNextStage.type == eGRIDTYPE.LOCK)
			{
				if( SysManager.GetAreaStageAdvance( (uint)SysManager.sChallengeAreaNo, (uint)nextStage_key) == 0)
				{
					SysManager.SetAreaStageAdvance( (uint)SysManager.sChallengeAreaNo, (uint)nextStage_key);
					mNextKey = nextStage_key;

					mDemoFlag |= (uint)eOPENDEMO.DEMO_STAGE;
				}
			}
		}
	}

	//=========================================================================================================
	int		getExClearCount()
	{
		// Counts the set bits in the area's 32-bit EX progress; for example, 1011 gives 3.
		uint	newExAdvance = SysManager.GetExAdvance( (uint)SysManager.sChallengeAreaNo);
		int		exClearCount = 0;
		for( int i = 0; i < 32; i++)
		{
			if( (newExAdvance & (1 << i)) != 0)
			{
				exClearCount ++;
			}
		}
		return exClearCount;
	}

	//=========================================================================================================
	void checkExComaDemo()
	{
		// Flags the EX demo when any EX bit changed since the pre-battle snapshot.
		uint	wk_u;
		uint	newExAdvance = SysManager.GetExAdvance( (uint)SysManager.sChallengeAreaNo);
		wk_u = newExAdvance ^ SysManager.sOldChEx;
		if( wk_u != 0)
		{
			mDemoFlag |= (uint)eOPENDEMO.DEMO_EX___;
		}
	}

	//=========================================================================================================
	void checkUnlocks()
	{
		// Scans every cell. The last lock cell visited that is not yet advanced becomes the
		// candidate, and each boss not yet advanced whose positive unlock requirement is met by
		// the EX clear count is queued for the boss demo. The lock opens only if the key just
		// before it exists and is cleared; for example, lock key 5 opens when key 4 is cleared,
		// and it keeps its sprite.
		int		exClearCount = getExClearCount();
		int		bx;
		int		unlockKey = -1;
		foreach( KeyValuePair<int, GRIDINFO> pair in mGridInfo)
		{
			if( pair.Value.type == eGRIDTYPE.LOCK)	// 解除ボス
			{
				if( SysManager.GetAreaStageAdvance( (uint)SysManager.sChallengeAreaNo, (uint)pair.Key) == 0)
				{
					unlockKey = pair.Key;
				}
			}
			else if( pair.Value.type == eGRIDTYPE.BOSS)	// ライバルボス
			{
				bx = pair.Key - 1000;
				if( bx < 0) bx = 0;
				// 次のステージが開いていない場合、且つ、解放可能なら開始
				if( SysManager.GetBossAdvance( (uint)SysManager.sChallengeAreaNo, (uint)bx) == 0 && (mBossInfo[bx].miUnLock > 0 && mBossInfo[bx].miUnLock <= exClearCount))
				{
					mDemoFlag |= (uint)eOPENDEMO.DEMO_BOSS_;	// ボス解放演出
					// The mask keeps the shift within 0 to 31.
					mBossOpenFlag |= (uint)(1 << (bx & 0x1F));	// 開けたボス番号にビットを立てる
				}
			}
		}
		if( unlockKey > 0 && mGridInfo.ContainsKey( unlockKey-1) && SysManager.GetClearAreaStage( (uint)SysManager.sChallengeAreaNo, (uint)(unlockKey-1)) != 0)
		{
			SysManager.SetAreaStageAdvance( (uint)SysManager.sChallengeAreaNo, (uint)unlockKey);
			changeNormalComa( unlockKey, false);
		}
	}

	//=========================================================================================================
	void checkBossComaDemo()
	{
		// The GET demo applies only while the boss is not yet recorded as beaten. On the first win
		// that holds, because INIT_0 writes the clear flag after this check.
		int		bx = SysManager.sChallengeStageNo - 1000;
		if( bx < 0) bx = 0;
		if( SysManager.GetClearBoss( (uint)SysManager.sChallengeAreaNo, (uint)bx) == 0)	// ボス勝ってた
		{
			mDemoFlag |= (uint)eOPENDEMO.DEMO_GET__;
		}
	}

	//=========================================================================================================
	void changeNormalComa( int key, bool name_change = true)
	{
		// Makes a cell tappable. It optionally switches to the normal sprite, adds a square
		// collider of the type's size, and binds onGridTouch by name with the cell key as its
		// single argument.
		GRIDSPR		gsp = ChallengeTools.GridSpr( mGridInfo[key].type);

		if( name_change)
		{
			mGridInfo[key].spr.spriteName = gsp.normal;
		}

		BoxCollider	col = mGridInfo[key].spr.gameObject.AddComponent<BoxCollider>();
		col.size = new Vector3( (float)gsp.size, (float)gsp.size);

		UIEventTrigger	trigger = mGridInfo[key].spr.gameObject.AddComponent<UIEventTrigger>();

		EventDelegate	tEventDelegate;
		tEventDelegate = new EventDelegate( this, "onGridTouch");
		EventDelegate.Parameter	iParameter;
		// The delegate's first parameter is given the key, so onGridTouch receives it as its
		// object argument.
		iParameter = tEventDelegate.parameters[0];
		iParameter.value = key;
		trigger.onClick.Add( tEventDelegate);
	}

	//=========================================================================================================
	bool checkGetItem()
	{
		// Returns true when no window was created. A kind 0 prize in slot 0 is given once and
		// recorded in the save, and if it is already recorded, items from the other slots are
		// given instead. A non-zero kind with pointer 0 gives the VS mode item once, again falling
		// back to the other slots when one is already held. Any other prize gives every kind 1
		// slot from 0 to 7. The save is written only when a window was shown.
		bool	isNext = true;
		int bx = SysManager.sChallengeStageNo - 1000;
		if( bx < 0) bx = 0;
		if( mPrize[bx, 0].mKind == 0)			// キャラ
		{
			if( SysManager.GetSaveSelableID( (ushort)mPrize[bx, 0].mPtr) == 0)	// 広告受け取り済?
			{
				mWindowObject = Instantiate( Resources.Load("Menu/Prefabs/Challenge/NewCharDispPrefab")) as GameObject;
				if( mWindowObject != null)
				{
					mWindowBaseScript = mWindowObject.GetComponent<WindowBaseScript>();
					if( mWindowBaseScript != null)
					{
						ChallengeNewCharDisp	scp = mWindowObject.GetComponent<ChallengeNewCharDisp>();
						if( scp != null)
						{
							scp.SetBustUpID( mPrize[bx, 0].mPtr);
							SysManager.SetSaveSelableID( (ushort)mPrize[bx, 0].mPtr);
							isNext = false;
						}
					}
				}
			}
			else
			{
				isNext = setSubstituteItem( bx);
			}
		}
		else if( mPrize[bx, 0].mPtr == 0)		// アイテム
		{
			if( SysManager.GetItems( SysManager.eITEMKIND.ITEM_VSMODE) == 0)
			{
				mWindowObject = Instantiate( Resources.Load("Menu/Prefabs/Challenge/GetItemDispPrefab")) as GameObject;
				if( mWindowObject != null)
				{
					mWindowBaseScript = mWindowObject.GetComponent<WindowBaseScript>();
					if( mWindowBaseScript != null)
					{
						ChallengeGetItemDisp	scp = mWindowObject.GetComponent<ChallengeGetItemDisp>();
						if( scp != null)
						{
							scp.GetItemListAdd( 0, mPrize[bx, 0]);
							SysManager.AddItems( SysManager.eITEMKIND.ITEM_VSMODE, 1);
							isNext = false;
						}
					}
				}
			}
			else
			{
				isNext = setSubstituteItem( bx);
			}
		}
		else
		{
			mWindowObject = Instantiate( Resources.Load("Menu/Prefabs/Challenge/GetItemDispPrefab")) as GameObject;
			if( mWindowObject != null)
			{
				mWindowBaseScript = mWindowObject.GetComponent<WindowBaseScript>();
				if( mWindowBaseScript != null)
				{
					ChallengeGetItemDisp	scp = mWindowObject.GetComponent<ChallengeGetItemDisp>();
					if( scp != null)
					{
						isNext = false;
						for( int i = 0; i < PRIZE_NUM; i++)
						{
							if( mPrize[bx, i].mKind == 1)
							{
								scp.GetItemListAdd( i, mPrize[bx, i]);
								SysManager.AddItems( (SysManager.eITEMKIND)mPrize[bx, i].mPtr, mPrize[bx, i].mNum);
							}
						}
					}
				}
			}
		}
		if( isNext == false)
		{
			SysManager.SaveVar();
		}
		return isNext;
	}

	//=========================================================================================================
	bool	setSubstituteItem( int _boss_ix)
	{
		// Fallback reward: lists and adds the kind 1 items from slots 1 to 7, skipping slot 0. It
		// returns false once the window is set up, even if no slot qualified.
		bool	ret_f = true;
		int		i;

		mWindowObject = Instantiate( Resources.Load("Menu/Prefabs/Challenge/GetItemDispPrefab")) as GameObject;
		if( mWindowObject != null)
		{
			mWindowBaseScript = mWindowObject.GetComponent<WindowBaseScript>();
			if( mWindowBaseScript != null)
			{
				ChallengeGetItemDisp	scp = mWindowObject.GetComponent<ChallengeGetItemDisp>();
				if( scp != null)
				{
					for( i = 1; i < PRIZE_NUM; i++)
					{
						if( mPrize[_boss_ix, i].mKind == 1)
						{
							scp.GetItemListAdd( i, mPrize[_boss_ix, i]);
							SysManager.AddItems( (SysManager.eITEMKIND)mPrize[_boss_ix, i].mPtr, mPrize[_boss_ix, i].mNum);
						}
					}
					ret_f = false;
				}
			}
		}
		return ret_f;
	}

	//=========================================================================================================
	void errorDisp()
	{
		// Shows the mErrMsgKey message, then leaves through term with mbBack set; mbNetError stops
		// term from starting a history sync. If the window cannot be made, it goes straight to
		// term.
		switch( (eR1Err)mRNo1)
		{
		case eR1Err.R1_ERR_INIT_0_:
			mbNetError = true;
			mCommon.SetActive( true);
			mAreaSel.SetActive( false);
			mStageSel.SetActive( false);
			mBackButton.SetActive( false);
			if( FadeManager.GetCurrntColor() == Color.black)
			{
				FadeManager.Set( Color.black, Color.clear, 0.5f);
			}

			mWindowObject = Instantiate( Resources.Load("Menu/Prefabs/WindowLabelPrefab")) as GameObject;
			if( mWindowObject != null)
			{
				mRNo1 = (int)eR1Err.R1_ERR_MOVE_0_;
				mHitBan.SetActive( true);
				WindowLabel	scp = mWindowObject.GetComponent<WindowLabel>();
				string		str;
				
				if( mErrMsgKey == string.Empty)
				{
					mErrMsgKey = "NET_ERR";
				}
				str = Localization.Get( mErrMsgKey);
				scp.SetLabelString( str);
				mWindowBaseScript = scp;
			}
			else
			{
				mRNo1 = (int)eR1Err.R1_ERR_TERM_0_;
			}
			break;
		case eR1Err.R1_ERR_MOVE_0_:
			if( mWindowBaseScript.IsDead() == true)
			{
				mRNo1 = (int)eR1Err.R1_ERR_TERM_0_;
				mWindowObject.SetActive( false);
				GameObject.Destroy( mWindowObject);
				mWindowObject = null;
				mWindowBaseScript = null;
			}
			break;
		case eR1Err.R1_ERR_TERM_0_:		// 処理を終了する
			mRNo0 = eRNo0.R0_TERM____;
			mRNo1 = 0;
			mbBack = true;
			break;
		default:
			break;
		}
	}

	//=========================================================================================================
	void connectQ()
	{
		// Shows NET_ERR2 with button 0 labelled CONNECT. When the window closes with mFree 0,
		// mbTryConnect is set and termExit restarts from BOOT; any other result leaves to mode
		// select.
		switch( (eR1Q)mRNo1)
		{
		case eR1Q.R1_Q_INIT_0_:
			mbNetError = true;
			mCommon.SetActive( true);
			mAreaSel.SetActive( false);
			mStageSel.SetActive( false);
			mBackButton.SetActive( false);
			if( FadeManager.GetCurrntColor() == Color.black)
			{
				FadeManager.Set( Color.black, Color.clear, 0.5f);
			}

			mWindowObject = Instantiate( Resources.Load("Menu/Prefabs/WindowLabelItemPrefab")) as GameObject;
			if( mWindowObject != null)
			{
				mRNo1 = (int)eR1Q.R1_Q_MOVE_0_;
				mHitBan.SetActive( true);
				WindowLabel	scp = mWindowObject.GetComponent<WindowLabel>();
				string str;

				str = Localization.Get( "NET_ERR2");
				scp.SetLabelString( str);
				WindowLabelItem	itemText = mWindowObject.GetComponent<WindowLabelItem>();
				itemText.SetButtonStr( 0, "CONNECT");
				mWindowBaseScript = scp;
			}
			else
			{
				mRNo1 = (int)eR1Q.R1_Q_TERM_0_;
			}
			break;
		case eR1Q.R1_Q_MOVE_0_:
			if( mWindowBaseScript.IsDead() == true)
			{
				mRNo1 = (int)eR1Q.R1_Q_TERM_0_;
				if( mWindowBaseScript.mFree == 0)
				{
					mbTryConnect = true;
				}
				mWindowObject.SetActive( false);
				GameObject.Destroy( mWindowObject);
				mWindowObject = null;
				mWindowBaseScript = null;
			}
			break;
		case eR1Q.R1_Q_TERM_0_:		// 処理を終了する
			mRNo0 = eRNo0.R0_TERM____;
			mRNo1 = 0;
			mbBack = true;
			break;
		default:
			break;
		}
	}

	//=========================================================================================================
	void setCursorEff( int ix)
	{
		// Moves the cursor ring onto a cell and records it in mCurStageIx, with a negative or
		// unknown key falling back to the icon's key. Locks use 128 units and other cells their
		// sprite size times 1.3, so a size of 100 gives 130. The group 25 tweens are played
		// forward on each call.
		if( mCurEff != null)
		{
			if( ix < 0 || mGridInfo.ContainsKey( ix) == false)
			{
				ix = mPlDispStageIx;
			}
			mCurStageIx = ix;
			mCurEff.SetActive( true);
			Transform	eTr = mCurEff.transform;
			eTr.localPosition = mGridInfo[ix].spr.gameObject.transform.localPosition;
			// サイズ取ってくる有
			UISprite	sp = mCurEff.GetComponent<UISprite>();
			if( sp != null)
			{
				float	size;
				if( mGridInfo[ix].type == eGRIDTYPE.LOCK)
				{
					size = 128.0f;
				}
				else
				{
					GRIDSPR	gsp = ChallengeTools.GridSpr( mGridInfo[ix].type);
					size = (float)gsp.size;
					size *= 1.3f;
				}
				sp.width = sp.height = (int)size;
			}
			foreach( UITweener tw in mTweener)
			{
				if( tw.tweenGroup == 25)
				{
					tw.enabled = true;
					tw.Play( true);
				}
			}
		}
	}

	//=========================================================================================================
	bool areaPrepare( int org_area_no)
	{
		// Builds the map of one area. Asset numbers are one-based, so area 0 loads a1 and area1,
		// and event areas come from their own folder. It returns false when the event has ended,
		// when the map prefab, its widget or the JSON asset is missing, or when a section does not
		// deserialize as a list. Otherwise all stage tables are reset, cells are keyed and
		// configured, the EX list is filled, and the icon, cursor and scroll position are placed.
		string		jsonPath;
		string		mapPath;
		string		gridSprPath;
		int			loadAreaNo;
		List<object>	area = null;
		List<object>	normal = null;
		List<object>	challenge = null;
		List<object>	challengeContent = null;
		List<object>	boss = null;
		List<object>	locks = null;
		List<object>	secret = null;
		List<object>	getItems = null;

		loadAreaNo = org_area_no + 1;

		mPlDispStageIx = 1;
		mCurStageIx = 1;
		if( SysManager.sGameSubMode == SysManager.eGAMESUBMODE.CHALLENGE_EVENT)
		{
			if( checkEventFinish())
			{
				return false;
			}

			jsonPath = "Menu/Prefabs/Event2/a" + loadAreaNo.ToString();
			mapPath  = "Menu/Prefabs/Event2/area" + loadAreaNo.ToString();
		}
		else
		{
			jsonPath = ChallengeTools.sMAPFOLDER + "/a" + loadAreaNo.ToString();
			mapPath  = ChallengeTools.sMAPFOLDER + "/area" + loadAreaNo.ToString();
		}
		gridSprPath = ChallengeTools.sMAPFOLDER + "/BallIconPrefab";

		string str = Localization.Get( "AREA");
		if( mAreaName != null)
		{
			mAreaName.text = str + loadAreaNo.ToString();
		}

		mAreaPrefab = NGUITools.AddChild( mStageSel, Resources.Load( mapPath) as GameObject);

		if( mAreaPrefab == null)
		{
			return false;
		}
		mAreaWidget = mAreaPrefab.GetComponent<UIWidget>();
		if( mAreaWidget == null)
		{
			return false;
		}

		mJson = Resources.Load<TextAsset>( jsonPath);
		if( mJson == null)
		{
			return false;
		}

		// Json.Deserialize yields integers as long, so every value read below is unboxed as long
		// before narrowing.
		Dictionary<string, object> json = Json.Deserialize( mJson.text) as Dictionary<string, object>;
		if( json == null)
		{
			return false;
		}
		area = json["area"] as List<object>;
		if( area == null)
		{
			return false;
		}
		normal = json["normal"] as List<object>;
		if( normal == null)
		{
			return false;
		}
		challenge = json["challenge"] as List<object>;
		if( challenge == null)
		{
			return false;
		}
		challengeContent = json["challenge_content"] as List<object>;
		if( challengeContent == null)
		{
			return false;
		}
		boss = json["boss"] as List<object>;
		if( boss == null)
		{
			return false;
		}
		locks = json["lock"] as List<object>;
		if( locks == null)
		{
			return false;
		}
		secret = json["secret"] as List<object>;
		if( secret == null)
		{
			return false;
		}
		getItems = json["getitem"] as List<object>;
		if( getItems == null)
		{
			return false;
		}

		// Resets every table so that no entry from a previously loaded area remains.
		for( int i = 0; i < 256; i++)		// 初期化
		{
			mInfo[i].miEmID = SysManager.ePlID.ID_BIMAX_FLAME;
			mInfo[i].mKind = 0;
			mInfo[i].mAct = 0;
			mInfo[i].miDiffIndex = 0;
			mInfo[i].miEmType = 0;
			mInfo[i].muiClear = 0;
			mInfo[i].muiClearPtr = 0;
			mInfo[i].miTime = 0;
			mInfo[i].muiPlSet0 = 0;
			mInfo[i].muiPlSet0Ptr = 0;
			mInfo[i].muiPlSet1 = 0;
			mInfo[i].muiPlSet1Ptr = 0;
			mInfo[i].muiEmSet0 = 0;
			mInfo[i].muiEmSet0Ptr = 0;
			mInfo[i].muiEmSet1 = 0;
			mInfo[i].muiEmSet1Ptr = 0;
			mInfo[i].miUnLock = -1;
		}

		for( int i = 0; i < 32; i++)		// 初期化
		{
			mBossInfo[i].miEmID = SysManager.ePlID.ID_BIMAX_FLAME;
			mBossInfo[i].mKind = 0;
			mBossInfo[i].mAct = 0;
			mBossInfo[i].miDiffIndex = 0;
			mBossInfo[i].miEmType = 0;
			mBossInfo[i].muiClear = 0;
			mBossInfo[i].muiClearPtr = 0;
			mBossInfo[i].miTime = 0;
			mBossInfo[i].muiPlSet0 = 0;
			mBossInfo[i].muiPlSet0Ptr = 0;
			mBossInfo[i].muiPlSet1 = 0;
			mBossInfo[i].muiPlSet1Ptr = 0;
			mBossInfo[i].muiEmSet0 = 0;
			mBossInfo[i].muiEmSet0Ptr = 0;
			mBossInfo[i].muiEmSet1 = 0;
			mBossInfo[i].muiEmSet1Ptr = 0;
			mBossInfo[i].miUnLock = -1;
		}

		for( int i = 0; i < 32; i++)		// 初期化
		{
			mExInfo[i].mExist = 0;
			mExInfo[i].miSecret = 0;
			mExInfo[i].muiClear = 0;
			mExInfo[i].muiClearPtr = 0;
			mExInfo[i].muiPlSet0 = 0;
			mExInfo[i].muiPlSet0Ptr = 0;
			mExInfo[i].muiPlSet1 = 0;
			mExInfo[i].muiPlSet1Ptr = 0;
		}

		for( int i = 0; i < 32; i++)									// 初期化
		{
			for( int j = 0; j < PRIZE_NUM; j++)
			{
				mPrize[i, j].mKind = -1;
				mPrize[i, j].mPtr = -1;
				mPrize[i, j].mNum = -1;
				mPrize[i, j].padding = -1;
			}
		}

		int		bossKey = 1000;
		Transform	tr;

		int		normKey = 1;

		mGridInfo = new Dictionary<int, GRIDINFO>();
		// Each area entry is [type, index into that type's list]. Non-boss entries take keys from
		// 1 and bosses from 1000, in list order, matching child objects named by those numbers,
		// and an entry whose child is missing still consumes its key. For example, [normal,
		// normal, boss, lock] yields keys 1, 2, 1000 and 3.
		foreach( List<object> ls in area)
		{
			eGRIDTYPE	type = (eGRIDTYPE)(int)(long)ls[0];
			int			ix   = (int)(long)ls[1];
			if( type != eGRIDTYPE.BOSS)
			{
				tr = mAreaWidget.transform.Find( normKey.ToString());
				if( tr == null)
				{
					normKey++;
					continue;
				}
				GRIDINFO	gi = new GRIDINFO();

				gi.spr = tr.GetComponent<UISprite>();
				gi.type = type;
				gi.index = ix;
				mGridInfo.Add( normKey, gi);	// キーとなるグリッドNo.、スプライト、種類、配列作業領域

				normKey ++;
			}
			else
			{
				tr = mAreaWidget.transform.Find( bossKey.ToString());
				if( tr == null)
				{
					bossKey++;
					continue;
				}
				GRIDINFO	gi = new GRIDINFO();

				gi.spr = tr.GetComponent<UISprite>();
				gi.type = type;
				gi.index = ix;
				mGridInfo.Add( bossKey, gi);	// キーとなるグリッドNo.、スプライト、種類、配列作業領域
				
				bossKey ++;
			}
		}

		if( SysManager.sGameSubMode == SysManager.eGAMESUBMODE.CHALLENGE_EVENT)
		{
			// In event mode the area count becomes the number of non-boss keys consumed.
			SysManager.sEvAreaMax = normKey - 1;
			mAreaMax = (uint)SysManager.sEvAreaMax;
		}

		BoxCollider	waCol;
		// A collider over the whole map lets a drag that starts on empty space scroll it.
		waCol = mAreaWidget.gameObject.AddComponent<BoxCollider>();
		waCol.size = new Vector3( (float)mAreaWidget.width, (float)mAreaWidget.height);
		UIEventTrigger	waTrigger = mAreaWidget.gameObject.AddComponent<UIEventTrigger>();
		waTrigger.onPress.Add( new EventDelegate( this, "onGridPress"));
		waTrigger.onDrag.Add( new EventDelegate( this, "onGridDrag"));

		GRIDSPR		gSpr;
		int			prizeIx;
		int			unlockIx = 0;
		foreach( KeyValuePair<int, GRIDINFO> pair in mGridInfo)
		{
			gSpr = ChallengeTools.GridSpr( pair.Value.type);
			pair.Value.spr.width = pair.Value.spr.height = gSpr.size;

			bool	opened = false;
			int		bx = 0;
			// Boss keys are never below 1000, so every boss cell is made tappable even when not
			// yet advanced; non-boss cells become tappable only once advanced.
			if( pair.Value.type == eGRIDTYPE.BOSS)
			{
				bx = pair.Key - 1000;
				if( bx < 0)
				{
					bx = 0;
				}
				else
				{
					opened = true;
				}
			}
			else if( SysManager.GetAreaStageAdvance( (uint)org_area_no, (uint)pair.Key) != 0)
			{
				opened = true;
			}
			if( opened)
			{
				changeNormalComa( pair.Key);
			}
			else
			{
				pair.Value.spr.spriteName = gSpr.disable;
			}

			// Sprite overrides after the tappable setup: a lock shows its normal sprite only when
			// cleared, and an unadvanced boss shows the disabled sprite.
			switch( pair.Value.type)
			{
			case eGRIDTYPE.LOCK:
				if( SysManager.GetClearAreaStage( (uint)org_area_no, (uint)pair.Key) != 0)
				{
					pair.Value.spr.spriteName = gSpr.normal;
				}
				else
				{
					pair.Value.spr.spriteName = gSpr.disable;
				}
				break;
			case eGRIDTYPE.BOSS:
				if( SysManager.GetBossAdvance( (uint)org_area_no, (uint)bx) == 0)
				{
					pair.Value.spr.spriteName = gSpr.disable;
				}
				break;
			default:
				break;
			}

			// Every cell also forwards press and drag, so a drag that starts on a cell scrolls the
			// map.
			UIEventTrigger	trigger = pair.Value.spr.gameObject.GetComponent<UIEventTrigger>();
			if( trigger == null)
			{
				trigger = pair.Value.spr.gameObject.AddComponent<UIEventTrigger>();
			}
			if( trigger != null)
			{
				trigger.onPress.Add( new EventDelegate( this, "onGridPress"));
				trigger.onDrag.Add( new EventDelegate( this, "onGridDrag"));
			}

			// The line to the next cell is greyed while that next cell is not yet advanced.
			if( pair.Value.type == eGRIDTYPE.STANDARD || pair.Value.type == eGRIDTYPE.CHALLENGE)		// 接続線処理
			{
				if( mGridInfo.ContainsKey( pair.Key+1) && SysManager.GetAreaStageAdvance( (uint)org_area_no, (uint)(pair.Key+1)) == 0)
				{
					GameObject	lObj = pair.Value.spr.gameObject.transform.FindChild( "line").gameObject;
					if( lObj != null)
					{
						LineRenderer	line = lObj.GetComponent<LineRenderer>();
						if( line != null)
						{
							line.SetColors( Color.grey, Color.grey);
						}
					}
				}
			}

			// 構成物の作成議--------------------------------
			if( pair.Value.type == eGRIDTYPE.LOCK)		// 解除可能なグリッド
			{
				// Lock rows supply only the unlock requirement, and the cell gets kind 3.
				List<object>	norDat = (List<object>)locks[mGridInfo[pair.Key].index];
				mInfo[pair.Key].miEmID   = SysManager.ePlID.ID_BIMAX_FLAME;
				mInfo[pair.Key].mKind    = 3;
				mInfo[pair.Key].miUnLock = (int)(long)norDat[0];
			}
			else if( pair.Value.type == eGRIDTYPE.BOSS)	// ボス
			{
				// Boss row columns fill, in order: 0 mAct, 1 miEmID, 2 miDiffIndex, 3 miEmType, 4
				// muiClear, 5 miTime, 6 muiPlSet0, 7 muiPlSet1, 8 muiEmSet0, 9 muiEmSet1, 10
				// miUnLock and 11 the getitem row index. Each Ptr field is its word masked with
				// BIT_CONDITIONS.
				List<object>	norDat = (List<object>)boss[mGridInfo[pair.Key].index];

				bx = pair.Key - 1000;
				if( bx < 0) bx = 0;
				mBossInfo[bx].miEmID   = (SysManager.ePlID)(int)(long)norDat[1];
				mBossInfo[bx].mKind    = 2;
				mBossInfo[bx].mAct     = (int)(long)norDat[0];
				mBossInfo[bx].miDiffIndex = (int)(long)norDat[2];
				mBossInfo[bx].miEmType    = (int)(long)norDat[3];
				mBossInfo[bx].muiClear     = (uint)(long)norDat[4];
				mBossInfo[bx].muiClearPtr  = (uint)(mBossInfo[bx].muiClear & SysManager.BIT_CONDITIONS);
				mBossInfo[bx].miTime       = (int)(long)norDat[5];
				mBossInfo[bx].muiPlSet0    = (uint)(long)norDat[6];
				mBossInfo[bx].muiPlSet0Ptr = (uint)(mBossInfo[bx].muiPlSet0 & SysManager.BIT_CONDITIONS);
				mBossInfo[bx].muiPlSet1    = (uint)(long)norDat[7];
				mBossInfo[bx].muiPlSet1Ptr = (uint)(mBossInfo[bx].muiPlSet1 & SysManager.BIT_CONDITIONS);
				mBossInfo[bx].muiEmSet0    = (uint)(long)norDat[8];
				mBossInfo[bx].muiEmSet0Ptr = (uint)(mBossInfo[bx].muiEmSet0 & SysManager.BIT_CONDITIONS);
				mBossInfo[bx].muiEmSet1    = (uint)(long)norDat[9];
				mBossInfo[bx].muiEmSet1Ptr = (uint)(mBossInfo[bx].muiEmSet1 & SysManager.BIT_CONDITIONS);
				mBossInfo[bx].miUnLock     = (int)(long)norDat[10];
				// 取得報酬
				prizeIx = (int)(long)norDat[11];
				// A getitem row holds eight kind, pointer and count triples, one per prize slot.
				List<object>	getit = (List<object>)getItems[prizeIx];
				mPrize[bx, 0].mKind = (int)(long)getit[ 0];
				mPrize[bx, 0].mPtr  = (int)(long)getit[ 1];
				mPrize[bx, 0].mNum  = (int)(long)getit[ 2];
				mPrize[bx, 1].mKind = (int)(long)getit[ 3];
				mPrize[bx, 1].mPtr  = (int)(long)getit[ 4];
				mPrize[bx, 1].mNum  = (int)(long)getit[ 5];
				mPrize[bx, 2].mKind = (int)(long)getit[ 6];
				mPrize[bx, 2].mPtr  = (int)(long)getit[ 7];
				mPrize[bx, 2].mNum  = (int)(long)getit[ 8];
				mPrize[bx, 3].mKind = (int)(long)getit[ 9];
				mPrize[bx, 3].mPtr  = (int)(long)getit[10];
				mPrize[bx, 3].mNum  = (int)(long)getit[11];
				mPrize[bx, 4].mKind = (int)(long)getit[12];
				mPrize[bx, 4].mPtr  = (int)(long)getit[13];
				mPrize[bx, 4].mNum  = (int)(long)getit[14];
				mPrize[bx, 5].mKind = (int)(long)getit[15];
				mPrize[bx, 5].mPtr  = (int)(long)getit[16];
				mPrize[bx, 5].mNum  = (int)(long)getit[17];
				mPrize[bx, 6].mKind = (int)(long)getit[18];
				mPrize[bx, 6].mPtr  = (int)(long)getit[19];
				mPrize[bx, 6].mNum  = (int)(long)getit[20];
				mPrize[bx, 7].mKind = (int)(long)getit[21];
				mPrize[bx, 7].mPtr  = (int)(long)getit[22];
				mPrize[bx, 7].mNum  = (int)(long)getit[23];

				// Badge on the boss cell showing its unlock requirement as "x N".
				mUnlockBoss[unlockIx] = NGUITools.AddChild( pair.Value.spr.gameObject, Resources.Load( gridSprPath) as GameObject);
				if( mUnlockBoss[unlockIx] != null)
				{
					Vector3	pos = mUnlockBoss[unlockIx].transform.localPosition;
					pos = new Vector3( -36.0f, -70.0f, 0.0f);
					mUnlockBoss[unlockIx].transform.localPosition = pos;
					GameObject	tObj = mUnlockBoss[unlockIx].transform.Find( "num").gameObject;
					if( tObj != null)
					{
						UILabel	ulb = tObj.GetComponent<UILabel>();
						if( ulb != null)
						{
							ulb.text = "x " + mBossInfo[bx].miUnLock.ToString();
						}
					}
				}
				unlockIx ++;
			}
			// チャレンジ
			else if( pair.Value.type == eGRIDTYPE.CHALLENGE)
			{
				// Challenge and normal rows use the same first ten columns as boss rows; only
				// mKind differs, 1 for challenge and 0 for normal.
				List<object>	norDat = (List<object>)challenge[mGridInfo[pair.Key].index];
				mInfo[pair.Key].miEmID = (SysManager.ePlID)(int)(long)norDat[1];
				mInfo[pair.Key].mKind = 1;
				mInfo[pair.Key].mAct = (int)(long)norDat[0];
				mInfo[pair.Key].miDiffIndex = (int)(long)norDat[2];
				mInfo[pair.Key].miEmType = (int)(long)norDat[3];
				mInfo[pair.Key].muiClear = (uint)(long)norDat[4];
				mInfo[pair.Key].muiClearPtr = (uint)(mInfo[pair.Key].muiClear & SysManager.BIT_CONDITIONS);
				mInfo[pair.Key].miTime = (int)(long)norDat[5];
				mInfo[pair.Key].muiPlSet0 = (uint)(long)norDat[6];
				mInfo[pair.Key].muiPlSet0Ptr = (uint)(mInfo[pair.Key].muiPlSet0 & SysManager.BIT_CONDITIONS);
				mInfo[pair.Key].muiPlSet1 = (uint)(long)norDat[7];
				mInfo[pair.Key].muiPlSet1Ptr = (uint)(mInfo[pair.Key].muiPlSet1 & SysManager.BIT_CONDITIONS);
				mInfo[pair.Key].muiEmSet0 = (uint)(long)norDat[8];
				mInfo[pair.Key].muiEmSet0Ptr = (uint)(mInfo[pair.Key].muiEmSet0 & SysManager.BIT_CONDITIONS);
				mInfo[pair.Key].muiEmSet1 = (uint)(long)norDat[9];
				mInfo[pair.Key].muiEmSet1Ptr = (uint)(mInfo[pair.Key].muiEmSet1 & SysManager.BIT_CONDITIONS);
			}
			// ノーマル
			else if( pair.Value.type == eGRIDTYPE.STANDARD)
			{
				List<object>	norDat = (List<object>)normal[mGridInfo[pair.Key].index];
				mInfo[pair.Key].miEmID = (SysManager.ePlID)(int)(long)norDat[1];
				mInfo[pair.Key].mKind = 0;
				mInfo[pair.Key].mAct = (int)(long)norDat[0];
				mInfo[pair.Key].miDiffIndex = (int)(long)norDat[2];
				mInfo[pair.Key].miEmType = (int)(long)norDat[3];
				mInfo[pair.Key].muiClear = (uint)(long)norDat[4];
				mInfo[pair.Key].muiClearPtr = (uint)(mInfo[pair.Key].muiClear & SysManager.BIT_CONDITIONS);
				mInfo[pair.Key].miTime = (int)(long)norDat[5];
				mInfo[pair.Key].muiPlSet0 = (uint)(long)norDat[6];
				mInfo[pair.Key].muiPlSet0Ptr = (uint)(mInfo[pair.Key].muiPlSet0 & SysManager.BIT_CONDITIONS);
				mInfo[pair.Key].muiPlSet1 = (uint)(long)norDat[7];
				mInfo[pair.Key].muiPlSet1Ptr = (uint)(mInfo[pair.Key].muiPlSet1 & SysManager.BIT_CONDITIONS);
				mInfo[pair.Key].muiEmSet0 = (uint)(long)norDat[8];
				mInfo[pair.Key].muiEmSet0Ptr = (uint)(mInfo[pair.Key].muiEmSet0 & SysManager.BIT_CONDITIONS);
				mInfo[pair.Key].muiEmSet1 = (uint)(long)norDat[9];
				mInfo[pair.Key].muiEmSet1Ptr = (uint)(mInfo[pair.Key].muiEmSet1 & SysManager.BIT_CONDITIONS);

				// In event mode, normal cells use the boss sprite and size, and an existing
				// collider is resized to match.
				if( SysManager.sGameSubMode == SysManager.eGAMESUBMODE.CHALLENGE_EVENT)
				{
					GRIDSPR		gsp = ChallengeTools.GridSpr( eGRIDTYPE.BOSS);
					BoxCollider	col = pair.Value.spr.gameObject.GetComponent<BoxCollider>();
					pair.Value.spr.spriteName = gsp.normal;
					pair.Value.spr.width = gsp.size;
					pair.Value.spr.height = gsp.size;
					if( col != null)
					{
						col.size = new Vector3( (float)gsp.size, (float)gsp.size);
					}
				}
			}
		}

		int		exListCount = 0;
		// Each challenge_content row is [secret, clear rule, setting 0, setting 1], stored in
		// order with mExist set to 1; unused entries keep mExist 0 from the reset.
		foreach( List<object> ls in challengeContent)		// 初期化
		{
			mExInfo[exListCount].mExist = 1;
			mExInfo[exListCount].miSecret		= (int)(long)ls[0];
			mExInfo[exListCount].muiClear		= (uint)(long)ls[1];
			mExInfo[exListCount].muiClearPtr	= (uint)(mExInfo[exListCount].muiClear & SysManager.BIT_CONDITIONS);
			mExInfo[exListCount].muiPlSet0		= (uint)(long)ls[2];
			mExInfo[exListCount].muiPlSet0Ptr	= (uint)(mExInfo[exListCount].muiPlSet0 & SysManager.BIT_CONDITIONS);
			mExInfo[exListCount].muiPlSet1		= (uint)(long)ls[3];
			mExInfo[exListCount].muiPlSet1Ptr	= (uint)(mExInfo[exListCount].muiPlSet1 & SysManager.BIT_CONDITIONS);
			exListCount ++;
		}

		int		resExCount = 0;
		for( int i = 0; i < exListCount; i++)
		{
			// One list row per EX entry, named by its index and labelled with its rule text. The
			// lamp shows whether the area's EX bit for that index is set, and the set ones are
			// counted.
			mExListPrefab[i] = NGUITools.AddChild( mGridObjectEx, Resources.Load( "Menu/Prefabs/Challenge/BallIconPrefab") as GameObject);
			if( mExListPrefab[i] != null)
			{
				mExListPrefab[i].name = i.ToString();
				GameObject	tObj;
				tObj = mExListPrefab[i].transform.FindChild( "num").gameObject;
				if( tObj != null)
				{
					string labelStr = GetClearRuleStr( mExInfo[i].muiClear, mExInfo[i].muiPlSet0, mExInfo[i].muiPlSet1, true);
					if( labelStr != null)
					{
						UILabel	labe = tObj.GetComponent<UILabel>();
						if( labe != null)
						{
							labe.text = labelStr;
						}
					}
				}
				
				tObj = mExListPrefab[i].transform.FindChild( "ball").gameObject;
				if( SysManager.GetExAdvance( (uint)org_area_no, (uint)i) != 0)
				{
					resExCount ++;
					// 取得済
					if( tObj != null)
					{
						tObj.SetActive( true);
						UISprite	lamp = tObj.GetComponent<UISprite>();
						if( lamp != null)
						{
							lamp.spriteName = "cha_Lamp";
						}
					}
				}
				else
				{
					// 未取得
					if( tObj != null)
					{
						tObj.SetActive( true);
						UISprite	lamp = tObj.GetComponent<UISprite>();
						if( lamp != null)
						{
							lamp.spriteName = "cha_Lamp_no";
						}
					}
				}
			}
		}
		if( mGridEx != null)
		{
			mGridEx.Reposition();
		}
		mScrollViewEx.ResetPosition();
		mScrollViewEx.UpdateScrollbars( true);

		string	esmStr;
		// '#' in the title becomes "cleared / total", for example "3 / 8".
		string	exGetC = resExCount.ToString() + " / " + exListCount.ToString();
		esmStr = Localization.Get( "EX_LIST_TITLE");
		if( esmStr != null)
		{
			esmStr = esmStr.Replace( "#", exGetC);
			if( mButtonLabel != null)
			{
				mButtonLabel.text = esmStr;
			}
		}

		mPlDispStageIx = 1;
		if( mIcon != null)
		{
			// The icon is parented to the map so it scrolls with it, and it uses the player's icon
			// sprite with the ID padded to four digits.
			mIcon.transform.parent = mAreaWidget.transform;
			UISprite	sp = mIcon.GetComponent<UISprite>();
			if( sp != null)
			{
				if( mMenuManagerScript != null)
				{
					sp.atlas = mMenuManagerScript.GetMenuPlIconAtlas();
				}
				sp.spriteName = "ico_pl" + SysManager.sIconID.ToString( "D4");
			}

			// In enumeration order, non-boss keys are walked until the first unadvanced one, and
			// the icon goes to the last advanced key before it; with keys 1 to 3 advanced and 4
			// not, it lands on 3.
			foreach( KeyValuePair<int, GRIDINFO> pair in mGridInfo)
			{
				if( pair.Value.type != eGRIDTYPE.BOSS)
				{
					if( SysManager.GetAreaStageAdvance( (uint)org_area_no, (uint)pair.Key) != 0)
					{
						mPlDispStageIx = pair.Key;
					}
					else
					{
						break;
					}
				}
			}
			if( mPlDispStageIx >= 1000)
			{
				mPlDispStageIx -= 1000;
			}
			Vector3	tPos;
			tPos = mGridInfo[mPlDispStageIx].spr.gameObject.transform.localPosition;
			tPos.y += DIS_ICON_Y;
			mIcon.transform.localPosition = tPos;
		}
		setDispExListFrame();

		// 丸い輪っか処理------------------------------
		if( mCurEff != null)
		{
			mCurEff.transform.parent = mAreaWidget.transform;
		}
		// The cursor goes to the icon's stage when mbCalcStage is set, and to the last played
		// stage otherwise.
		if( mbCalcStage)
		{
			setCursorEff( mPlDispStageIx);
		}
		else
		{
			setCursorEff( SysManager.sChallengeStageNo);
		}

		// エリア内でスクロール設定が必要かチェック
		if( mAreaWidget.height > 480.0f)
		{
			// On maps taller than 480 units, the map is scrolled so the chosen cell is centered,
			// using the same clamp as dragging. For a 1200-unit map the limit is 360, so a cell at
			// y -500 asks for 500 and is clamped to 360.
			Vector3	chkPos;
			if( mbCalcStage)
			{
				chkPos = mGridInfo[mPlDispStageIx].spr.gameObject.transform.localPosition;
			}
			else
			{
				chkPos = mGridInfo[SysManager.sChallengeStageNo].spr.gameObject.transform.localPosition;
			}
			float moveY = -chkPos.y;
			if( moveY > (mAreaWidget.height/2 - 240.0f))
			{
				moveY = (mAreaWidget.height/2 - 240.0f);
			}
			if( moveY < -(mAreaWidget.height/2 - 240.0f))
			{
				moveY = -(mAreaWidget.height/2 - 240.0f);
			}
			chkPos = mAreaWidget.transform.localPosition;
			chkPos.y = moveY;
			mAreaWidget.transform.localPosition = chkPos;
		}
		checkComaActive();

		return true;
	}
}
