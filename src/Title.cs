/*
 * Drives the title and mode-select menus as a two-level state machine: Update dispatches on mRNo0
 * to one handler per screen, and each handler steps through its own sub-state held in mRNo1.
 * Button callbacks do not switch screens directly. They store the target pair in
 * mNextRNo0/mNextRNo1 and move mRNo1 to a finish step, and that finish step applies the target
 * once its fade or tween timer ends. The mHitBan object doubles as an input lock that the press
 * handlers check. At most one popup window is tracked at a time in mWindowObject, and its IsDead
 * result is polled each frame. Leaving for a game, challenge, event or shop runs Term, which
 * releases panels, popups, music and Bluetooth handlers before the state parks in R0_DEADWAIT.
 */
using UnityEngine;
using System;
using System.Collections;

public class Title : WindowBaseScript
{
	/// <summary>
	/// Used as the wait after a sub-panel's closing tweens are reversed, before its finish step
	/// applies the stored next state.
	/// </summary>
	private const float					MODESEL_CHG_TIME = 0.7f;		// モードセレクトの演出時間

	public Title()
	{
	}

	////////////////////////////////////////////////////////////////////////////////
	enum eRNo0 : int
	{
		/// <summary>
		/// Top-level screen state read by Update. R0_DEADWAIT and R0_MAX_____ have no case there,
		/// so once toGame or toShop parks the object in R0_DEADWAIT, Update does nothing.
		/// </summary>
		R0_LOAD____ = 0,
		R0_TITLE___,
		R0_INFO____,
		R0_FACEBOOK,
		R0_WEBSITE_,
		R0_MODE_SEL,
		R0_VS_MDSEL,
		R0_DIFF_SEL,
		R0_DIFF2SEL,
		R0_OPTN_SEL,
		R0_TOSINGLE,
		R0_TO_VS___,
		R0_TO_CHALG,
		R0_TO_SHOP_,
		R0_TO_EVENT,
		R0_DEADWAIT,
		R0_MAX_____
	};
	/// <summary>
	/// Current screen. mRNo1 is its sub-step and is cast to a different per-screen enum (eTitleR1,
	/// eModeSelR1, eVsModeSelR1 and so on) depending on this value, so the same integer means
	/// different steps on different screens.
	/// </summary>
	private eRNo0				mRNo0;
	/// <summary>
	/// Target screen and sub-step set by the press handlers. They are copied into mRNo0/mRNo1 only
	/// by a finish step, after its fade or closing tweens have run.
	/// </summary>
	private eRNo0				mNextRNo0;
	private int					mRNo1;
	private int					mNextRNo1;
	/// <summary>
	/// Per-step timer: an init step zeroes mTimer and sets mWaitTime (4 s on the title, 5 s on mode
	/// select, 2 s on the vs and difficulty panels, 3 s on options). The following step adds
	/// Time.deltaTime until mTimer exceeds it.
	/// </summary>
	private float				mTimer;
	private float				mWaitTime;

	/// <summary>
	/// The single popup currently open. Every state that instantiates one keeps its
	/// WindowBaseScript here and polls IsDead, then deactivates, destroys and nulls both fields
	/// before another popup takes the slot.
	/// </summary>
	private GameObject			mWindowObject;
	private WindowBaseScript	mWindowBaseScript;

	/// <summary>
	/// Title music started in Start; SetBGMVolume scales it and Term stops it and drops the
	/// reference.
	/// </summary>
	private PlaySoundScript		mBGM;
	/// <summary>
	/// Selected difficulty button index, 2 after Start. toGame copies it to SysManager.sDiffIndex
	/// for single play and for a vs-computer match.
	/// </summary>
	private	short				mDiffIx;
	/// <summary>
	/// Option chosen in PressOptionSelectButton. The MOVE0___ and MOVE2___ option steps read it to
	/// pick the window and to decide how to handle its result.
	/// </summary>
	private	eOpKind				mOptionIx;

	/// <summary>
	/// Set once the mode-select common tweens have been played. When a sub-panel is entered
	/// directly, for example when loadMove resumes into the vs menu, this flag lets it play them
	/// only if no earlier entry did.
	/// </summary>
	private bool				mbModeSelCommonInit;
	
	/// <summary>
	/// Bluetooth role for the next match: true starts a discoverable server, false starts discovery
	/// and connects. It is reset to true on every vs-menu init and chosen by the quick-match window
	/// result in SELECT02.
	/// </summary>
	private bool				mHost;

	/// <summary>
	/// Root of the title screen; Term deactivates it and drops the reference.
	/// </summary>
	[SerializeField]
	private GameObject			mTitle;
	[SerializeField]
	private GameObject			mLogo;
	[SerializeField]
	private GameObject			mInfo;
	[SerializeField]
	private GameObject			mFacebook;
	[SerializeField]
	private GameObject			mWebSite;
	[SerializeField]
	private GameObject			mPlay;
	[SerializeField]
	private GameObject			mUserID;
	[SerializeField]
	private UILabel				mUserIDText;
	[SerializeField]
	private UILabel				mVerText;

	[SerializeField]
	private GameObject			mModeSel;
	[SerializeField]
	private GameObject			mModeMain;
	[SerializeField]
	private GameObject			mModeSub;
	[SerializeField]
	private GameObject			mModeDiff;
	[SerializeField]
	private GameObject			mModeOption;
	[SerializeField]
	private GameObject			mModeCommon;

	[SerializeField]
	private GameObject			mSingle;
	[SerializeField]
	private GameObject			mVs;
	[SerializeField]
	private GameObject			mChallenge;
	[SerializeField]
	private GameObject			mShop;
	[SerializeField]
	private GameObject			mOption;
	[SerializeField]
	private GameObject			mEvent;
	[SerializeField]
	private GameObject			mBack;

	[SerializeField]
	private GameObject			mVSCom;
	[SerializeField]
	private GameObject			mVsFriend;

	/// <summary>
	/// Five difficulty buttons; setDiffButtonColor indexes them 0 to 4 and skips null slots.
	/// </summary>
	[SerializeField]
	private GameObject[]		mDiffButton = new GameObject[5];
	[SerializeField]
	private GameObject			mDiffOK;

	/// <summary>
	/// Input lock. While it is active, every Press handler except PressBackButton ignores input and
	/// the Escape checks are skipped. The appear steps move on to selection as soon as they find it
	/// inactive.
	/// </summary>
	[SerializeField]
	private GameObject			mHitBan;

	/// <summary>
	/// The three sprites in this group receive their atlases from assetLoad; the title background
	/// and the mode-select sprite are also enabled there.
	/// </summary>
	[SerializeField]
	private UISprite			mTitleBG;
	[SerializeField]
	private UISprite			mBima;
	[SerializeField]
	private UISprite			mLogoSprite;

	/// <summary>
	/// Created in Start under mModeMain from a prefab. It is hidden while the mode panel animates
	/// and shown by ModeSelEtcOn.
	/// </summary>
	private GameObject			mVital;

	private GameObject			mMail;

	// 演出
	private UITweener[]			mTitleTweener;
	/// <summary>
	/// These arrays, like mTitleTweener, hold each panel's tweens gathered once in Start, inactive
	/// children included. The steps filter them by tweenGroup (3, 10, 11, 19, 20) to start or
	/// reverse only one group.
	/// </summary>
	private UITweener[]			mModeMainTweener;
	private UITweener[]			mModeSubTweener;
	private UITweener[]			mDifficultTweener;
	private UITweener[]			mOptionTweener;
	private UITweener[]			mModeCommonTweener;

	/// <summary>
	/// Peer's version string taken from a T,version message. It is emptied at each MATCH_00, so
	/// MATCH_40 waits for a fresh one on every attempt.
	/// </summary>
	private string				mVsVer = string.Empty;

	/// <summary>
	/// Non-null only after the Bluetooth events have been subscribed. Both subscribing sites check
	/// it for null first, so handlers are added once, and Term unsubscribes only when it is set.
	/// </summary>
	private BluetoothManager	mBluetoothManager;
	private string				mVsName;
	private string				mVsAddr;
	/// <summary>
	/// Set by onBluetoothReceiveMessage from the peer's yes, no or errver reply, cleared before
	/// MATCH_10 and read by MATCH_11.
	/// </summary>
	private bool				mReplyYes;
	private bool				mReplyNo;
	private bool				mReplyVerErr;
    /// <summary>
    /// Progress flags written by the Bluetooth callbacks. MATCH_01 reports an error when the host
    /// has stopped listening, or when the client is neither discovering nor connecting.
    /// </summary>
    private bool                mConnecting;
    private bool                mDiscovering;
	/// <summary>
	/// Set by the adapter-disabled callback and cleared whenever MATCH_00_1 starts a server or a
	/// discovery.
	/// </summary>
	private bool				mBluetoothDisable;

	/// <summary>
	/// Scratch slots for the one or two items granted by a prize row; filled in GIVE_10_ and handed
	/// to the VSGetItemDisp window.
	/// </summary>
	private ChallengeMode.PRIZEINFO[] mPrizeInfo = new ChallengeMode.PRIZEINFO[2];
	////////////////////////////////////////////////////////////////////////////////
	public static int[,] vsPrizeTbl = new int[,] {
		{   10, 7, 1, -1, -1 },
		{   50, 7, 1, -1, -1 },
		{  100, 7, 1, -1, -1 },
		{  150, 7, 1, -1, -1 },
		{  200, 7, 1, -1, -1 },
		{  250, 7, 1, -1, -1 },
		{  300, 7, 1, -1, -1 },
		{  350, 7, 1, -1, -1 },
		{  400, 7, 1, -1, -1 },
		{  450, 7, 1, -1, -1 },
		{  500, 7, 1, -1, -1 },
		{  550, 7, 1, -1, -1 },
		{  600, 7, 1, -1, -1 },
		{  650, 7, 1, -1, -1 },
		{  700, 7, 1, -1, -1 },
		{  750, 7, 1, -1, -1 },
		{  800, 7, 1, -1, -1 },
		{  850, 7, 1, -1, -1 },
		{  900, 7, 1, -1, -1 },
		{  950, 7, 1, -1, -1 },
		{ 1000, 7, 1,  4,  1 },
		{ 1100, 7, 1,  5,  1 },
		{ 1200, 7, 1,  6,  1 },
		{ 1300, 7, 1,  4,  1 },
		{ 1400, 7, 1,  5,  1 },
		{ 1500, 7, 1,  6,  1 },
		{ 1600, 7, 1,  4,  1 },
		{ 1700, 7, 1,  5,  1 },
		{ 1800, 7, 1,  6,  1 },
		{ 1900, 7, 1,  4,  1 },
		{ 2000, 7, 1,  5,  1 },
		{ 2100, 7, 1,  6,  1 },
		{ 2200, 7, 1,  4,  1 },
		{ 2300, 7, 1,  5,  1 },
		{ 2400, 7, 1,  6,  1 },
		{ 2500, 7, 1,  4,  1 },
		{ 2600, 7, 1,  5,  1 },
		{ 2700, 7, 1,  6,  1 },
		{ 2800, 7, 1,  4,  1 },
		{ 2900, 7, 1,  5,  1 },
		{ 3000, 7, 2,  6,  1 },
		{ 3500, 7, 2,  4,  1 },
		{ 4000, 7, 2,  5,  1 },
		{ 4500, 7, 2,  6,  1 },
		{ 5000, 7, 2,  4,  1 },
		{ 5500, 7, 2,  5,  1 },
		{ 6000, 7, 2,  6,  1 },
		{ 6500, 7, 2,  4,  1 },
		{ 7000, 7, 2,  5,  1 },
		{ 7500, 7, 2,  6,  1 },
		{ 8000, 7, 2,  4,  1 },
		{ 8500, 7, 2,  5,  1 },
		{ 9000, 7, 2,  6,  1 },
		{ 9500, 7, 2,  4,  1 },
		{10000, 7, 3,  5,  1 },
		{11000, 7, 3,  6,  1 },
		{12000, 7, 3,  4,  1 },
		{13000, 7, 3,  5,  1 },
		{14000, 7, 3,  6,  1 },
		{15000, 7, 3,  4,  1 },
		{16000, 7, 3,  5,  1 },
		{17000, 7, 3,  6,  1 },
		{18000, 7, 3,  4,  1 },
		{19000, 7, 3,  5,  1 },
		{20000, 7, 3,  6,  1 },
		{21000, 7, 3,  4,  1 },
		{22000, 7, 3,  5,  1 },
		{23000, 7, 3,  6,  1 },
		{24000, 7, 3,  4,  1 },
		{25000, 7, 3,  5,  1 },
		{26000, 7, 3,  6,  1 },
		{27000, 7, 3,  4,  1 },
		{28000, 7, 3,  5,  1 },
		{29000, 7, 3,  6,  1 },
		{30000, 7, 3,  4,  1 },
		{31000, 7, 3,  5,  1 },
		{32000, 7, 3,  6,  1 },
		{33000, 7, 3,  4,  1 },
		{34000, 7, 3,  5,  1 },
		{35000, 7, 3,  6,  1 },
		{36000, 7, 3,  4,  1 },
		{37000, 7, 3,  5,  1 },
		{38000, 7, 3,  6,  1 },
		{39000, 7, 3,  4,  1 },
		{40000, 7, 3,  5,  1 },
		{41000, 7, 3,  6,  1 },
		{42000, 7, 3,  4,  1 },
		{43000, 7, 3,  5,  1 },
		{44000, 7, 3,  6,  1 },
		{45000, 7, 3,  4,  1 },
		{46000, 7, 3,  5,  1 },
		{47000, 7, 3,  6,  1 },
		{48000, 7, 3,  4,  1 },
		{49000, 7, 3,  5,  1 },
		{50000, 7, 3,  6,  1 },
		{55000, 7, 4,  4,  1 },
		{60000, 7, 4,  5,  1 },
		{65000, 7, 4,  6,  1 },
		{70000, 7, 4,  4,  1 },
		{75000, 7, 4,  5,  1 },
		{80000, 7, 4,  6,  1 },
		{85000, 7, 4,  4,  1 },
		{90000, 7, 4,  5,  1 },
		{95000, 7, 4,  6,  1 },
		{100000, 7, 4,  4,  1 },
		{110000, 7, 4,  5,  1 },
		{120000, 7, 4,  6,  1 },
		{130000, 7, 4,  4,  1 },
		{140000, 7, 4,  5,  1 },
		{150000, 7, 4,  6,  1 },
		{160000, 7, 4,  4,  1 },
		{170000, 7, 4,  5,  1 },
		{180000, 7, 4,  6,  1 },
		{190000, 7, 4,  4,  1 },
		{200000, 7, 5,  5,  2 },
		{220000, 7, 5,  6,  2 },
		{240000, 7, 5,  4,  2 },
		{260000, 7, 5,  5,  2 },
		{280000, 7, 5,  6,  2 },
		{300000, 7, 5,  4,  2 },
		{320000, 7, 5,  5,  2 },
		{340000, 7, 5,  6,  2 },
		{360000, 7, 5,  4,  2 },
		{380000, 7, 5,  5,  2 },
		{400000, 7, 10, 6,  5 },
		{500000, 7, 10, 4,  5 },
		{600000, 7, 10, 5,  5 },
		{700000, 7, 10, 6,  5 },
	};
	////////////////////////////////////////////////////////////////////////////////
	void Start()
	{
		// First-frame setup: starts in the load state with difficulty 2 and the host role, starts
		// the title music, adds the vital and mail buttons, and caches every panel's tweens before
		// any state handler runs.
		SysManager.sLoadIndicator.StopLoadingIndicator();

		mRNo0		= eRNo0.R0_LOAD____;
		mRNo1		= 0;
		mTimer	= 0.0f;

		mDiffIx		= 2;

		mHost		= true;

		mBGM = SoundManager.CallBgm("Bgm/001_bgm_01");

		mbModeSelCommonInit = false;

		// Both buttons are parented to mModeMain, so they show and hide with the main mode panel
		// as well as through their own SetActive calls.
		mVital = NGUITools.AddChild(mModeMain, Resources.Load("Menu/Prefabs/VitalButtonPrefab") as GameObject);
		if (mVital != null) mVital.transform.localPosition = new Vector3(-202.0f, -167.0f, 0.0f);

		mMail = NGUITools.AddChild(mModeMain, Resources.Load("Menu/Prefabs/MailButtonPrefab") as GameObject);
		if (mMail != null) mMail.transform.localPosition = new Vector3(-66.0f, -167.0f, 0.0f);

		///////
		mTitleTweener = mTitle.GetComponentsInChildren<UITweener>(true);
		mModeMainTweener = mModeMain.GetComponentsInChildren<UITweener>(true);
		mModeSubTweener = mModeSub.GetComponentsInChildren<UITweener>(true);
		mDifficultTweener = mModeDiff.GetComponentsInChildren<UITweener>(true);
		mOptionTweener = mModeOption.GetComponentsInChildren<UITweener>(true);
		mModeCommonTweener = mModeCommon.GetComponentsInChildren<UITweener>(true);

        if(mTitle != null)      mTitle.SetActive(true);
        if(mModeSel != null)    mModeSel.SetActive(false);
		dispUserID();

		if(mVerText != null)	mVerText.text = "Ver.1.1.0";

		// The SDK is initialised here because titleFaceBook returns straight to the title while
		// IsSDKInit is false.
		if (!FacebookManager.Instance.IsSDKInit) FacebookManager.Instance.Init();

		// The event button shows only while SysManager.sEvent is non-zero; eventCheck hides it
		// again when a fresh event list comes back with sEvent at zero.
		if (SysManager.sEvent != 0)	mEvent.SetActive(true);
		else						mEvent.SetActive(false);

		// アドムービーのバナーを表示する
		SysManager.CreateBanner();

		SysManager.SaveVar(false);
	}

	////////////////////////////////////////////////////////////////////////////////
	void Awake()
	{}

	////////////////////////////////////////////////////////////////////////////////
    // Update is called once per frame
    void Update()
    {
        // One handler runs per frame. DIFF_SEL and DIFF2SEL share difficultySelect, and the three
        // game exits share toGame, which switches on mRNo0 again to tell them apart.
        switch (mRNo0)
        {
            case eRNo0.R0_LOAD____:
                loadMove();
                break;
            case eRNo0.R0_TITLE___:
                titleMove();
                break;
            case eRNo0.R0_INFO____:
                titleInfo();
                break;
            case eRNo0.R0_FACEBOOK:
                titleFaceBook();
                break;
            case eRNo0.R0_WEBSITE_:
                titleWebSite();
                break;
            case eRNo0.R0_MODE_SEL:
                titleModeSelect();
                break;
            case eRNo0.R0_VS_MDSEL:
                vsModeSelect();
                break;
            case eRNo0.R0_DIFF_SEL:
            case eRNo0.R0_DIFF2SEL:
                difficultySelect();
                break;
            case eRNo0.R0_OPTN_SEL:
                optionSelect();
                break;
            case eRNo0.R0_TOSINGLE:
            case eRNo0.R0_TO_VS___:
            case eRNo0.R0_TO_CHALG:
                toGame();
                break;
            case eRNo0.R0_TO_EVENT:
                eventCheck();
                break;
            case eRNo0.R0_TO_SHOP_:
                toShop();
                break;
            default:break;
        }
    }

	/// <summary>
	/// Reveals the play button and plays only its group-3 tweens from the start, then moves the
	/// title to the version-check step. titleMove calls it itself after 4 s in MENU_00_; setting
	/// mRNo1 here is what ends that wait.
	/// </summary>
	public void PlayButtonOn(GameObject btn_object)
	{
		if (mPlay != null)
		{
			mPlay.SetActive(true);

			foreach (UITweener tweener in mTitleTweener)
			{
				if (tweener.tweenGroup == 3)
				{
					tweener.tweenFactor = 0.0f;
					tweener.enabled = true;
					tweener.Play(true);
				}
			}
		}
		mRNo1 = (int)eTitleR1.R1_TITLE_VERCK_00;
	}

	/// <summary>
	/// Ends the mode-select appear: shows the vital and mail buttons and lifts the input lock. The
	/// guard uses eModeSelR1 order, so it acts from INIT____ through FINISH_1 but not in FINISH_2.
	/// It compares the raw mRNo1, so the guard only has meaning while mRNo0 is mode select.
	/// </summary>
	public void ModeSelEtcOn()
	{
		if (mRNo1 <= (int)eModeSelR1.R1_MSEL_FINISH_1)
		{
			if (mVital != null) mVital.SetActive(true);

			if (mMail != null) mMail.SetActive(true);

			if (mHitBan != null) mHitBan.SetActive(false);
		}
	}

	/// <summary>
	/// Same guard against eVsModeSelR1 order. Any step up to FINISH_1, including every MATCH and
	/// ERROR step, lifts the input lock. MATCH_00_1 also calls it to re-enable the menu when
	/// Bluetooth is not enabled.
	/// </summary>
	public void VsModeSubEtcOn()
	{
		if (mRNo1 <= (int)eVsModeSelR1.R1_VSSEL_FINISH_1)
		{
			if (mHitBan != null) mHitBan.SetActive(false);
		}
	}

	/// <summary>
	/// Lifts the input lock and shows the OK button. difficultySelect hides OK on init, so no
	/// choice can be confirmed before the panel has appeared.
	/// </summary>
	public void DifficultyEtcOn()
	{
		if (mRNo1 <= (int)eDiffSelR1.R1_DSEL_FINISH_1)
		{
			if (mHitBan != null) mHitBan.SetActive(false);

			if (mDiffOK != null)	mDiffOK.SetActive(true);
		}
	}

	/// <summary>
	/// Lifts the input lock for the options panel, with the same order guard against eOptionSelR1.
	/// </summary>
	public void OptionEtcOn()
	{
		if (mRNo1 <= (int)eOptionSelR1.R1_OPTN_FINISH_1)
		{
			if (mHitBan != null) mHitBan.SetActive(false);
		}
	}

	/// <summary>
	/// Title button handler matched by substring of the pressed object's name, in the order play,
	/// info, face, web; the first match wins. Play reaches mode select through FINISH_0, which
	/// fades to black first. The other buttons use FINISH_1, which starts no fade and switches as
	/// soon as FadeManager reports finished. Unmatched names only play the cancel sound.
	/// </summary>
	public void PressChangeButton(GameObject btn_object)
	{
		int next_r1 = -1;
		if(!mHitBan.activeSelf)
		{
			if (btn_object.name.IndexOf("play") >= 0)
			{
				mNextRNo0 = eRNo0.R0_MODE_SEL;
				mNextRNo1 = (int)eModeSelR1.R1_MSEL_INIT____;
				next_r1 = (int)eTitleR1.R1_TITLE_FINISH_0;
			}
			else if (btn_object.name.IndexOf("info") >= 0)
			{
				mNextRNo0 = eRNo0.R0_INFO____;
				mNextRNo1 = 0;
				next_r1 = (int)eTitleR1.R1_TITLE_FINISH_1;
			}
			else if (btn_object.name.IndexOf("face") >= 0)
			{
				mNextRNo0 = eRNo0.R0_FACEBOOK;
				mNextRNo1 = (int)eFBR1.R1_FB_INIT__;
				next_r1 = (int)eTitleR1.R1_TITLE_FINISH_1;
			}
			else if (btn_object.name.IndexOf("web") >= 0)
			{
				mNextRNo0 = eRNo0.R0_WEBSITE_;
				mNextRNo1 = 0;
				next_r1 = (int)eTitleR1.R1_TITLE_FINISH_1;
			}

			if (next_r1 != -1)
			{
				mRNo1 = next_r1;
				if(mHitBan != null) mHitBan.SetActive(true);

				if (next_r1 == (int)eTitleR1.R1_TITLE_FINISH_0)
				{
					MenuManager.MenuSEDecide2();
				}
				else
				{
					MenuManager.MenuSEDecide();
				}
				// Snaps the play button's group-3 tween to its end and sets full alpha. A press
				// made while the button is still fading in therefore leaves it fully visible while
				// the screen changes.
				foreach (UITweener tweener in mTitleTweener)
				{
					if (tweener.tweenGroup == 3)
					{
						tweener.tweenFactor = 1.0f;
						UIWidget widget = mPlay.GetComponent<UIWidget>();
						if (widget != null)
						{
							widget.alpha = 1.0f;
						}
					}
				}
			}
			else
			{
				MenuManager.MenuSECancel();
			}
		}
	}

	/// <summary>
	/// Mode-select handler. Vs, single and option open another panel inside the same screen and
	/// leave through FINISH_1 without a fade. Challenge, shop and event leave the screen through
	/// FINISH_0, which fades to black. The lock is raised so no second choice is taken while the
	/// panel closes.
	/// </summary>
	public void PressModeSelectButton(GameObject btn_object)
	{
		int play_se = 0;
		if (!mHitBan.activeSelf)
		{
			if (btn_object.name.IndexOf("single") >= 0)
			{
				mNextRNo0 = eRNo0.R0_DIFF_SEL;
				mNextRNo1 = (int)eDiffSelR1.R1_DSEL_INIT____;
				play_se = 1;
			}
			else if (btn_object.name.IndexOf("vs") >= 0)
			{
				mNextRNo0 = eRNo0.R0_VS_MDSEL;
				mNextRNo1 = (int)eVsModeSelR1.R1_VSSEL_INIT____;
				play_se = 1;
			}
			else if (btn_object.name.IndexOf("chall") >= 0)
			{
				mNextRNo0 = eRNo0.R0_TO_CHALG;
				mNextRNo1 = 0;
				play_se = 1;
			}
			else if (btn_object.name.IndexOf("shop") >= 0)
			{
				mNextRNo0 = eRNo0.R0_TO_SHOP_;
				mNextRNo1 = 0;
				play_se = 1;
			}
			else if (btn_object.name.IndexOf("option") >= 0)
			{
				mNextRNo0 = eRNo0.R0_OPTN_SEL;
				mNextRNo1 = (int)eOptionSelR1.R1_OPTN_INIT____;
				play_se = 1;
			}
			else if (btn_object.name.IndexOf("event") >= 0)
			{
				mNextRNo0 = eRNo0.R0_TO_EVENT;
				mNextRNo1 = 0;
				play_se = 1;
			}
			if (play_se != 0)
			{
				MenuManager.MenuSEDecide();
				if ((mNextRNo0 != eRNo0.R0_VS_MDSEL) &&
					(mNextRNo0 != eRNo0.R0_DIFF_SEL) &&
					(mNextRNo0 != eRNo0.R0_DIFF2SEL) &&
					(mNextRNo0 != eRNo0.R0_OPTN_SEL))
				{
					mRNo1 = (int)eModeSelR1.R1_MSEL_FINISH_0;
				}
				else
				{
					mRNo1 = (int)eModeSelR1.R1_MSEL_FINISH_1;
				}
				if(mHitBan != null)	mHitBan.SetActive(true);
			}
			else
			{
				MenuManager.MenuSECancel();
			}
		}
	}

	/// <summary>
	/// Vs-menu handler. Computer play goes straight to FINISH_1 with the vs-computer difficulty
	/// panel (R0_DIFF2SEL) as target. Friend play stays on this screen and moves to SELECT01, which
	/// opens the quick-match window that picks host or client.
	/// </summary>
	public void PressSubModeSelectButton(GameObject btn_object)
	{
		int play_se = 0;
		if (!mHitBan.activeSelf)
		{
			if (btn_object.name.IndexOf("com") >= 0)
			{
				mRNo1 = (int)eVsModeSelR1.R1_VSSEL_FINISH_1;
				mNextRNo0 = eRNo0.R0_DIFF2SEL;
				mNextRNo1 = (int)eDiffSelR1.R1_DSEL_INIT____;
				play_se = 1;
			}
			else if (btn_object.name.IndexOf("friend") >= 0)
			{
				mRNo1 = (int)eVsModeSelR1.R1_VSSEL_SELECT01;
				play_se = 1;
			}
			if (play_se != 0)
			{
				MenuManager.MenuSEDecide();
				if(mHitBan != null)	mHitBan.SetActive(true);
			}
			else
			{
					MenuManager.MenuSECancel();
			}
		}
	}

	/// <summary>
	/// The difficulty comes from the button object's own name parsed as an integer. For example, a
	/// button named 3 sets mDiffIx to 3 and marks that button pressed. Names that do not parse are
	/// ignored with no sound, and a parsed value outside 0 to 4 leaves no button marked.
	/// </summary>
	public void PressDifficultyButton(GameObject btn_object)
	{
		int diff_ix;

		if (!mHitBan.activeSelf)
		{
			if (int.TryParse(btn_object.gameObject.name, out diff_ix))
			{
				MenuManager.MenuSEPage();
				mDiffIx = (short)diff_ix;
				setDiffButtonColor();
			}
		}
	}

	/// <summary>
	/// One OK button serves both difficulty panels: from DIFF_SEL it targets single play, otherwise
	/// the vs game. mNextRNo1 of 0 makes toGame pick the vs-computer sub mode, unlike the 1 set by
	/// a Bluetooth match. FINISH_0 fades to black before the switch.
	/// </summary>
	public void PressDifficultyOKButton()
	{
		if (!mHitBan.activeSelf)
		{
			MenuManager.MenuSEDecide();
			if (mRNo0 == eRNo0.R0_DIFF_SEL)	mNextRNo0 = eRNo0.R0_TOSINGLE;
			else							mNextRNo0 = eRNo0.R0_TO_VS___;
			mNextRNo1 = 0;
			mRNo1 = (int)eDiffSelR1.R1_DSEL_FINISH_0;
		}
	}

	/// <summary>
	/// Records which option was pressed, matched by name substring in the order listed, and moves
	/// to MOVE0___, which opens the matching window on the next frame. A name containing two of the
	/// keys takes the one tested first.
	/// </summary>
	public void PressOptionSelectButton(GameObject btn_object)
	{
		int play_se = 0;
		if (!mHitBan.activeSelf)
		{
			///// Facebook連携
			if (btn_object.name.IndexOf("profile") >= 0)
			{
				mOptionIx = eOpKind.OP_PROFILE_;
				play_se = 1;
			}
			///// サウンド
			else if (btn_object.name.IndexOf("sound") >= 0)
			{
				mOptionIx = eOpKind.OP_SOUND___;
				play_se = 1;
			}
			///// 描画品質
			else if (btn_object.name.IndexOf("quality") >= 0)
			{
				mOptionIx = eOpKind.OP_QUALITY_;
				play_se = 1;
			}
			///// 購入済みデータ
			else if (btn_object.name.IndexOf("data") >= 0)
			{
				mOptionIx = eOpKind.OP_DATA____;
				play_se = 1;
			}
			///// スタッフロール
			else if (btn_object.name.IndexOf("staffroll") >= 0)
			{
				mOptionIx = eOpKind.OP_STAFFROL;
				play_se = 1;
			}
			///// 利用規約
			else if (btn_object.name.IndexOf("terms") >= 0)
			{
				mOptionIx = eOpKind.OP_TERMS___;
				play_se = 1;
			}
			///// 言語切り替え
			else if (btn_object.name.IndexOf("lang") >= 0)
			{
				mOptionIx = eOpKind.OP_LANGUAGE;
				play_se = 1;
			}
			///// プライバシーポリシー
			else if (btn_object.name.IndexOf("policy") >= 0)
			{
				mOptionIx = eOpKind.OP_POLICY__;
				play_se = 1;
			}

			if (play_se != 0)
			{
				MenuManager.MenuSEDecide();
				mRNo1 = (int)eOptionSelR1.R1_OPTN_MOVE0___;
				if (mHitBan != null) mHitBan.SetActive(true);
			}
			else
			{
				MenuManager.MenuSECancel();
			}
		}
	}

	/// <summary>
	/// Back always works from the current screen, so this handler does not check the hit blocker.
	/// It is also called with null by the Escape key. Mode select returns to the title with a fade.
	/// The sub-panels go back to mode select through INIT_1__, which skips the mode-select fade-in
	/// and the group-10 intro tweens; the vs-computer difficulty panel goes back to the vs menu's INIT____.
	/// </summary>
	public void PressBackButton(GameObject btn_object)
	{
		if (mRNo0 == eRNo0.R0_MODE_SEL)
		{
			mRNo1 = (int)eModeSelR1.R1_MSEL_FINISH_0;
			mNextRNo0 = eRNo0.R0_TITLE___;
			mNextRNo1 = (int)eTitleR1.R1_TITLE_INIT____;
		}
		else if (mRNo0 == eRNo0.R0_VS_MDSEL)
		{
			mRNo1 = (int)eVsModeSelR1.R1_VSSEL_FINISH_1;
			mNextRNo0 = eRNo0.R0_MODE_SEL;
			mNextRNo1 = (int)eModeSelR1.R1_MSEL_INIT_1__;
		}
		else if (mRNo0 == eRNo0.R0_DIFF_SEL)
		{
			mRNo1 = (int)eDiffSelR1.R1_DSEL_FINISH_1;
			mNextRNo0 = eRNo0.R0_MODE_SEL;
			mNextRNo1 = (int)eModeSelR1.R1_MSEL_INIT_1__;
		}
		else if (mRNo0 == eRNo0.R0_DIFF2SEL)
		{
			mRNo1 = (int)eDiffSelR1.R1_DSEL_FINISH_1;
			mNextRNo0 = eRNo0.R0_VS_MDSEL;
			mNextRNo1 = (int)eVsModeSelR1.R1_VSSEL_INIT____;
		}
		else if (mRNo0 == eRNo0.R0_OPTN_SEL)
		{
			mRNo1 = (int)eOptionSelR1.R1_OPTN_FINISH_1;
			mNextRNo0 = eRNo0.R0_MODE_SEL;
			mNextRNo1 = (int)eModeSelR1.R1_MSEL_INIT_1__;
		}
		MenuManager.MenuSECancel();
		if(mHitBan != null) mHitBan.SetActive(true);
	}

	/// <summary>
	/// Shows a button's caption child at frame/str. The Facebook button is routed through
	/// SwitchFacebookButton instead, so it shows the caption that matches the current login state.
	/// </summary>
	public void StrDispOn(GameObject btn_object)
	{
		if (btn_object.name.IndexOf("facebook") >= 0)
		{
			SwitchFacebookButton(FacebookManager.Instance.IsLoggedIn);
		}
		else
		{
			GameObject str = btn_object.transform.Find("frame/str").gameObject;
			if (str != null)
			{
				str.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Toggles the two captions of the Facebook button: frame/str while logged out, frame/str2
	/// while logged in. titleMove calls this every frame, so a login or logout finished in
	/// titleFaceBook shows on the next title frame.
	/// </summary>
	public void SwitchFacebookButton(bool state_w)
	{
		GameObject str = mFacebook.transform.Find("frame/str").gameObject;
		GameObject str2 = mFacebook.transform.Find("frame/str2").gameObject;

		if (!state_w)
		{
			if (str != null)	str.SetActive(true);
			if (str2 != null)	str2.SetActive(false);
		}
		else
		{
			if (str != null)	str.SetActive(false);
			if (str2 != null)	str2.SetActive(true);
		}
	}

	/// <summary>
	/// Halves the given volume before applying it; for example, 0.8 becomes 0.4. It does nothing
	/// once Term has stopped and dropped the music.
	/// </summary>
	public void SetBGMVolume(float vol)
	{
		if (mBGM != null)
		{
			mBGM.audio.volume = vol * 0.5f;
		}
	}

	////////////////////////////////////////////////////////////////////////////////
	private void Init()
	{}

	/// <summary>
	/// Releases everything this screen owns before another menu takes over. Panels are deactivated
	/// and their references dropped, and the vital and mail buttons are destroyed, with the mail
	/// button's own Term run first. The music is stopped, any open popup destroyed and the
	/// Bluetooth handlers removed. It ends by deactivating this object; callers then set
	/// R0_DEADWAIT.
	/// </summary>
	private void Term()
	{
		if (mTitle != null)
		{
			mTitle.SetActive(false);
			mTitle = null;
		}
		if (mModeSel != null)
		{
			mModeSel.SetActive(false);
			mModeSel = null;
		}
		if (mModeSub != null)
		{
			mModeSub.SetActive(false);
			mModeSub = null;
		}
		if (mModeDiff != null)
		{
			mModeDiff.SetActive(false);
			mModeDiff = null;
		}
		if (mModeOption != null)
		{
			mModeOption.SetActive(false);
			mModeOption = null;
		}
		if (mModeCommon != null)
		{
			mModeCommon.SetActive(false);
			mModeCommon = null;
		}
		if (mVital != null)
		{
			mVital.SetActive(false);
			NGUITools.Destroy(mVital);
			mVital = null;
		}
		if (mMail != null)
		{
			mMail.SetActive(false);
			MailButton mb = mMail.GetComponent<MailButton>();
			if (mb != null) mb.Term();
			NGUITools.Destroy(mMail);
			mMail = null;
		}

		if (mBGM != null)
		{
			mBGM.PlayStop();
			mBGM = null;
		}

		if (mWindowObject != null)
		{
			mWindowObject.SetActive(false);
			Destroy(mWindowObject);
			mWindowObject = null;
			mWindowBaseScript = null;
		}

		// Unsubscribing mirrors the two subscription blocks and is guarded by the same field, so
		// handlers are removed only if they were added and the static events stop calling into
		// this object afterwards.
		if (mBluetoothManager != null)
		{
			mBluetoothManager = null;
			BluetoothManager.onBluetoothReceiveMessageEvent -= this.onBluetoothReceiveMessage;
			BluetoothManager.onBluetoothListeningCanceledEvent -= this.onBluetoothListeningCanceled;
			BluetoothManager.onBluetoothAdapterDisabledEvent -= this.onBluetoothAdapterDisabled;
			BluetoothManager.onBluetoothDiscoveryDeviceFoundEvent -= this.onBluetoothDiscoveryDeviceFound;
			BluetoothManager.onBluetoothDiscoveryDeviceUnavailableEvent -= this.onBluetoothDiscoveryDeviceUnavailable;
			BluetoothManager.onBluetoothDiscoveryFinishedEvent -= this.onBluetoothDiscoveryFinished;
			BluetoothManager.onBluetoothClientConnectedEvent -= this.onBluetoothClientConnected;
			BluetoothManager.onBluetoothConnectedToServerEvent -= this.onBluetoothConnectedToServer;
			BluetoothManager.onBluetoothConnectToServerFailedEvent -= this.onBluetoothConnectToServerFailed;
		}

		gameObject.SetActive(false);
	}

	/// <summary>
	/// Moves the button to world y 400 while keeping its x and z; applied to the right-hand title
	/// buttons at each title init.
	/// </summary>
	void setRightButton(GameObject btn_object)
	{
		if (btn_object != null)
		{
			Vector3 pos = btn_object.transform.position;
			pos.y = 400.0f;
			btn_object.transform.position = pos;
		}
	}

	////////////////////////////////////////////////////////////////////////////////
	//	ロード
	////////////////////////////////////////////////////////////////////////////////
	private enum eLoadR1 : int
	{
		/// <summary>
		/// Load sub-steps. LOAD_WAIT is left only when assetLoad sets LOAD_TERM at its end.
		/// </summary>
		R1_LAOD_INIT = 0,
		R1_LOAD_WAIT,
		R1_LOAD_TERM,
	};

	/// <summary>
	/// INIT starts the atlas coroutine and moves to WAIT before the coroutine's first yield, so
	/// later frames do not start it again. TERM picks where to resume from the menu manager's
	/// current menu ID: mode select, the vs menu, Bluetooth matching, or either difficulty panel.
	/// Any other ID opens the title. With no menu manager script it goes to mode select.
	/// </summary>
	void loadMove()
	{
		switch ((eLoadR1)mRNo1)
		{
			case eLoadR1.R1_LAOD_INIT:
				mRNo1 = (int)eLoadR1.R1_LOAD_WAIT;
				StartCoroutine(assetLoad());
				break;
			case eLoadR1.R1_LOAD_WAIT:
				break;
			case eLoadR1.R1_LOAD_TERM:
				if (mMenuManagerScript != null)
				{
					MenuManager.eMENUUI ui = mMenuManagerScript.GetNowMenuID();  
					switch (ui)
					{
						case MenuManager.eMENUUI.MENU_MODE_SEL_:
							mRNo0 = eRNo0.R0_MODE_SEL;
							mRNo1 = 0;
							////////////////////
							SysManager.sGameSubMode = SysManager.eGAMESUBMODE.VS_COM;
							////////////////////
							break;
						case MenuManager.eMENUUI.MENU_MODE_SEL2:
							mRNo0 = eRNo0.R0_VS_MDSEL;
							mRNo1 = 0;
							////////////////////
							SysManager.sGameSubMode = SysManager.eGAMESUBMODE.VS_COM;
							////////////////////
							break;
						// Resuming into matching skips the vs-menu init, where the Bluetooth
						// events are normally subscribed, so they are subscribed here instead;
						// mHost keeps its Start value of true.
						case MenuManager.eMENUUI.MENU_MATCHING_:
							mRNo0 = eRNo0.R0_VS_MDSEL;
							mRNo1 = (int)eVsModeSelR1.R1_VSSEL_MATCH_00;
							if (mBluetoothManager == null)
							{
								mBluetoothManager = BluetoothManager.Instance;

								BluetoothManager.onBluetoothReceiveMessageEvent += this.onBluetoothReceiveMessage;
								BluetoothManager.onBluetoothListeningCanceledEvent += this.onBluetoothListeningCanceled;
								BluetoothManager.onBluetoothAdapterDisabledEvent += this.onBluetoothAdapterDisabled;
								BluetoothManager.onBluetoothDiscoveryDeviceFoundEvent += this.onBluetoothDiscoveryDeviceFound;
								BluetoothManager.onBluetoothDiscoveryDeviceUnavailableEvent += this.onBluetoothDiscoveryDeviceUnavailable;
								BluetoothManager.onBluetoothDiscoveryFinishedEvent += this.onBluetoothDiscoveryFinished;
								BluetoothManager.onBluetoothClientConnectedEvent += this.onBluetoothClientConnected;
								BluetoothManager.onBluetoothConnectedToServerEvent += this.onBluetoothConnectedToServer;
								BluetoothManager.onBluetoothConnectToServerFailedEvent += this.onBluetoothConnectToServerFailed;
							}
							break;
						case MenuManager.eMENUUI.MENU_MODE_DIFF:
							mRNo0 = eRNo0.R0_DIFF_SEL;
							mRNo1 = (int)eDiffSelR1.R1_DSEL_INIT____;
							break;
						case MenuManager.eMENUUI.MENU_VSCOMDIFF:
							mRNo0 = eRNo0.R0_DIFF2SEL;
							mRNo1 = (int)eDiffSelR1.R1_DSEL_INIT____;
							break;
						default:
							mRNo0 = eRNo0.R0_TITLE___;
							mRNo1 = 0;
							////////////////////
							SysManager.sGameSubMode = SysManager.eGAMESUBMODE.VS_COM;
							////////////////////
							break;
					}
				}
				else
				{
					mRNo0 = eRNo0.R0_MODE_SEL;
					mRNo1 = 0;
				}
				break;
			default:break;
		}
	}

	/// <summary>
	/// Loads three atlases one after another (title background, logo, mode-select background)
	/// through DLManager and assigns each to its sprite. For each one it opens the asset, polls
	/// Decode and then Read once per frame while they return BUSY, closes the asset, and only then
	/// checks for ERROR, so the asset is closed on both outcomes. The loading indicator is stopped
	/// and LOAD_TERM set only after the third atlas is applied.
	/// </summary>
	IEnumerator assetLoad()
	{
		string		mat_name = "BG_TitleAtlas";

		string		asset = "Menu/"+mat_name;

		SysManager.sLoadIndicator.SetLoadingIndicator();

		// A failed open closes the asset and ends the coroutine at once.
		if (DLManager.ResourcesOpen(asset) != DLSTAT.OK)
		{
			DLManager.ResourcesClose(asset);	yield break;
		}

		GameObject	game_obj = null;
		DLSTAT		sta;

		while ((sta = DLManager.ResourcesDecode(asset)) == DLSTAT.BUSY)
		{
			yield return 0;
		}

		// Read is skipped when Decode ended in ERROR, which leaves sta at ERROR for the check
		// after the close.
		if (sta != DLSTAT.ERROR)
		{
			while ((sta = DLManager.ResourcesRead<GameObject>(asset, mat_name, out game_obj)) == DLSTAT.BUSY)
			{
				yield return 0;
			}
		}

		DLManager.ResourcesClose(asset);
		if (sta == DLSTAT.ERROR)
		{
			yield break;
		}

		// A read that finishes without an object does not stop the load; the sprite simply gets a
		// null atlas.
		UIAtlas uiatlas;
		if (game_obj != null)		uiatlas = game_obj.GetComponent<UIAtlas>();
		else						uiatlas = null;

		if (mTitleBG != null)
		{
			mTitleBG.atlas = uiatlas;
			mTitleBG.spriteName = "title_bg";
			mTitleBG.enabled = true;
		}

		///////
		mat_name = "LogoAtlas";

		asset = "Menu/"+mat_name;

		if (DLManager.ResourcesOpen(asset) != DLSTAT.OK)
		{
			DLManager.ResourcesClose(asset);	yield break;
		}

		game_obj = null;

		while ((sta = DLManager.ResourcesDecode(asset)) == DLSTAT.BUSY)
		{
			yield return 0;
		}

		if (sta != DLSTAT.ERROR)
		{
			while ((sta = DLManager.ResourcesRead<GameObject>(asset, mat_name, out game_obj)) == DLSTAT.BUSY)
			{
				yield return 0;
			}
		}

		DLManager.ResourcesClose(asset);
		if (sta == DLSTAT.ERROR)
		{
			yield break;
		}

		if (game_obj != null)		uiatlas = game_obj.GetComponent<UIAtlas>();
		else						uiatlas = null;

		if (mLogoSprite != null)
		{
			mLogoSprite.atlas = uiatlas;
			mLogoSprite.spriteName = "logo";
		}

		///////
		mat_name = "BG2_ModeSelAtlas";

		asset = "Menu/"+mat_name;

		if (DLManager.ResourcesOpen(asset) != DLSTAT.OK)
		{
			DLManager.ResourcesClose(asset);	yield break;
		}

		game_obj = null;

		while ((sta = DLManager.ResourcesDecode(asset)) == DLSTAT.BUSY)
		{
			yield return 0;
		}

		if (sta != DLSTAT.ERROR)
		{
			while ((sta = DLManager.ResourcesRead<GameObject>(asset, mat_name, out game_obj)) == DLSTAT.BUSY)
			{
				yield return 0;
			}
		}

		DLManager.ResourcesClose(asset);
		if (sta == DLSTAT.ERROR)
		{
			yield break;
		}

		if (game_obj != null)		uiatlas = game_obj.GetComponent<UIAtlas>();
		else						uiatlas = null;

		if (mBima != null)
		{
			mBima.atlas = uiatlas;
			mBima.spriteName = "mode_bg1";
			mBima.enabled = true;
		}

		SysManager.sLoadIndicator.StopLoadingIndicator();

		mRNo1 = (int)eLoadR1.R1_LOAD_TERM;
	}

	////////////////////////////////////////////////////////////////////////////////
	//	タイトル
	////////////////////////////////////////////////////////////////////////////////
	private enum eTitleR1 : int
	{
		/// <summary>
		/// Title sub-steps. They run from the intro, through the version check, the win-prize
		/// grants and the history fetch, to SELECT__, where the title waits for buttons or Escape;
		/// the EXIT and FINISH steps handle leaving.
		/// </summary>
		R1_TITLE_INIT____ = 0,
		R1_TITLE_MENU_00_,
		R1_TITLE_VERCK_00,
		R1_TITLE_VERCK_01,
		R1_TITLE_VERCK_02,
		R1_TITLE_GIVE_00_,
		R1_TITLE_GIVE_10_,
		R1_TITLE_GIVE_11_,
		R1_TITLE_GIVE_12_,
		R1_TITLE_HISTORY0,
		R1_TITLE_HISTORY1,
		R1_TITLE_GIVE_99_,
		R1_TITLE_SELECT__,
		R1_TITLE_EXIT_0__,
		R1_TITLE_EXIT_1__,
		R1_TITLE_FINISH_0,
		R1_TITLE_FINISH_1,
		R1_TITLE_MAX_____
	};

	/// <summary>
	/// Runs the title sub-steps, one per frame. After the intro, the version check, prize grants
	/// and history fetch run with the input lock raised. Only GIVE_99_ lowers the lock and enters
	/// SELECT__. Each popup is instantiated in one step, waited on with IsDead in the next, and
	/// torn down in the one after.
	/// </summary>
	void titleMove()
	{
		switch ((eTitleR1)mRNo1)
		{
			// Plays every title tween except the play button's group 3, which PlayButtonOn starts
			// later. The fade-in starts from white or black depending on the fade colour left
			// behind; any other colour starts no fade here.
			case eTitleR1.R1_TITLE_INIT____:
				mRNo1 = (int)eTitleR1.R1_TITLE_MENU_00_;
				if (mHitBan != null) mHitBan.SetActive(true);
				if (mTitle != null) mTitle.SetActive(true);
				if (mModeSel != null) mModeSel.SetActive(false);
				foreach (UITweener tweener in mTitleTweener)
				{
					if (tweener.tweenGroup != 3)
					{
						tweener.tweenFactor = 0.0f;
						tweener.enabled = true;
						tweener.Play(true);
					}
				}
				setRightButton(mInfo);
				setRightButton(mFacebook);
				mWebSite.SetActive(true);
				setRightButton(mWebSite);
				if (mPlay != null) mPlay.SetActive(false);
				if (FadeManager.GetCurrntColor() == Color.white)
				{
					FadeManager.Set(Color.white, Color.clear, 0.5f);
				}
				else if (FadeManager.GetCurrntColor() == Color.black)
				{
					FadeManager.Set(Color.black, Color.clear, 0.5f);
				}
				// タイマースキップ
				mTimer = 0.0f;
				mWaitTime = 4.0f;
				break;
			case eTitleR1.R1_TITLE_MENU_00_:
				// タイマーでスキップ
				mTimer += Time.deltaTime;
				if (mTimer > mWaitTime)
				{
					Debug.Log("Title timer skip:R1_TITLE_MENU_00_");
					PlayButtonOn(mWebSite);
				}
				break;
			// When the stored SysManager.sVer differs from the running version, the quality option
			// window is shown. Closing it stores the new version and saves, so it does not appear
			// again until the version changes. If the prefab fails to load, the check is skipped
			// and the version is not stored.
			case eTitleR1.R1_TITLE_VERCK_00:
				mRNo1 = (int)eTitleR1.R1_TITLE_GIVE_00_;
				if (SysManager.sVer != "1.1.0")
				{
					mWindowObject = Instantiate(Resources.Load("Menu/Prefabs/OptionQualityPrefab")) as GameObject;
					if (mWindowObject != null)
					{
						mRNo1 = (int)eTitleR1.R1_TITLE_VERCK_01;
						mWindowBaseScript = mWindowObject.GetComponent<WindowBaseScript>();
					}
				}
				break;
			case eTitleR1.R1_TITLE_VERCK_01:
				// The version is stored and saved only after the window has closed.
				if (mWindowBaseScript.IsDead())
				{
					mRNo1 = (int)eTitleR1.R1_TITLE_VERCK_02;
					SysManager.sVer = "1.1.0";
					SysManager.SaveVar(false);
				}
				break;
			case eTitleR1.R1_TITLE_VERCK_02:
				mRNo1 = (int)eTitleR1.R1_TITLE_GIVE_00_;
				if (mWindowObject != null)
				{
					mWindowObject.SetActive(false);
					Destroy(mWindowObject);
					mWindowObject = null;
					mWindowBaseScript = null;
				}
				break;
			case eTitleR1.R1_TITLE_GIVE_00_:
				if (SysManager.sConnectOK)
				{
					mRNo1 = (int)eTitleR1.R1_TITLE_GIVE_10_;
				}
				else
				{
					mRNo1 = (int)eTitleR1.R1_TITLE_GIVE_99_;
				}
				break;
			// Each pass grants at most one unclaimed prize. mRNo1 is first set to the next step
			// (history, or GIVE_99_ when offline) and is overwritten with GIVE_11_ only when a row
			// is granted. GIVE_12_ returns here, so rows are granted one window at a time until
			// none is left.
			case eTitleR1.R1_TITLE_GIVE_10_:
				if (SysManager.sConnectOK)
				{
					mRNo1 = (int)eTitleR1.R1_TITLE_HISTORY0;
				}
				else
				{
					mRNo1 = (int)eTitleR1.R1_TITLE_GIVE_99_;
				}
				if (SysManager.sTotalWin > 0)
				{
					// vsPrizeTbl has 128 rows, matching this bound. In each row, column 0 is the
					// total-win threshold, columns 1 and 2 the first item kind and count, and
					// columns 3 and 4 a second kind and count, with -1 in column 3 meaning none.
					// With sTotalWin 1000 and nothing claimed, row 0 (10 wins) is granted first;
					// the 1000 row later grants kind 7 ×1 and kind 4 ×1.
					for (int i = 0; i < 128; i++)
					{
						if (SysManager.GetWinPrize(i) == 0)
						{
							// Thresholds ascend, so once a row exceeds sTotalWin no later row
							// qualifies either. Column 1 is non-negative in every row, so that
							// test excludes none.
							if ((vsPrizeTbl[i, 0] <= SysManager.sTotalWin) &&
								(vsPrizeTbl[i, 1] >= 0))
							{
								mWindowObject = Instantiate(Resources.Load("Menu/Prefabs/VSGetItemDispPrefab")) as GameObject;
								if (mWindowObject != null)
								{
									mWindowBaseScript = mWindowObject.GetComponent<WindowBaseScript>();
									if (mWindowBaseScript != null)
									{
										VSGetItemDisp disp = mWindowObject.GetComponent<VSGetItemDisp>();
										if (disp != null)
										{
											disp.SetDispType(vsPrizeTbl[i, 0]);
											mPrizeInfo[0].mKind = 1;
											mPrizeInfo[0].mPtr = vsPrizeTbl[i, 1];
											mPrizeInfo[0].mNum = vsPrizeTbl[i, 2];
											disp.GetItemListAdd(0, mPrizeInfo[0]);

											// Items are added, the claim flag is set and the data
											// is saved while the window is being set up, so the
											// claim is recorded before the player closes the
											// window.
											SysManager.AddItems((SysManager.eITEMKIND)vsPrizeTbl[i, 1],
															vsPrizeTbl[i, 2]);

											if (vsPrizeTbl[i, 3] >= 0)
											{
												mPrizeInfo[1].mKind = 1;
												mPrizeInfo[1].mPtr = vsPrizeTbl[i, 3];
												mPrizeInfo[1].mNum = vsPrizeTbl[i, 4];
												disp.GetItemListAdd(1, mPrizeInfo[1]);

												SysManager.AddItems((SysManager.eITEMKIND)vsPrizeTbl[i, 3],
																vsPrizeTbl[i, 4]);
											}
											SysManager.SetWinPrize(i);
											SysManager.SaveVar(true);

											mRNo1 = (int)eTitleR1.R1_TITLE_GIVE_11_;
											break;
										}
									}
								}
							}
						}
					}
				}
				break;
			case eTitleR1.R1_TITLE_GIVE_11_:
				if (mWindowBaseScript.IsDead())
				{
					mRNo1 = (int)eTitleR1.R1_TITLE_GIVE_12_;
				}
				break;
			case eTitleR1.R1_TITLE_GIVE_12_:
				mRNo1 = (int)eTitleR1.R1_TITLE_GIVE_10_;
				if (mWindowObject != null)
				{
					mWindowObject.SetActive(false);
					Destroy(mWindowObject);
					mWindowObject = null;
					mWindowBaseScript = null;
				}
				break;

			////////////////////
			case eTitleR1.R1_TITLE_HISTORY0:
				// When sNetAction has none of the bits in mask 11 set, the history fetch is
				// skipped. Otherwise the history is cleared and HistoryProc is called once to
				// start it; HISTORY1 keeps calling it each frame until it returns true.
				if ((SysManager.sNetAction & 11) == 0)
				{
					mRNo1 = (int)eTitleR1.R1_TITLE_GIVE_99_;
				}
				else
				{
					mRNo1 = (int)eTitleR1.R1_TITLE_HISTORY1;
					SysManager.sNet.HistoryClear();
					SysManager.sNet.HistoryProc();
				}
				break;
			case eTitleR1.R1_TITLE_HISTORY1:
				if (SysManager.sNet.HistoryProc())
				{
					mRNo1 = (int)eTitleR1.R1_TITLE_GIVE_99_;
				}
				break;
			////////////////////
			case eTitleR1.R1_TITLE_GIVE_99_:
				// End of the startup chain. Only here does the lock drop and the loading indicator
				// stop, so the title buttons answer only after prizes and history are done.
				mRNo1 = (int)eTitleR1.R1_TITLE_SELECT__;
				if (mHitBan != null) mHitBan.SetActive(false);
				SysManager.sLoadIndicator.StopLoadingIndicator();
				break;
			// Unlike the mode-select screens, Escape here is honoured on every platform and is not
			// gated by sBackDisable. It raises the input lock and moves to the exit confirmation.
			case eTitleR1.R1_TITLE_SELECT__:
				if (!mHitBan.activeSelf)
				{
					if (!mHitBan.activeSelf)
					{
						if (Input.GetKeyUp(KeyCode.Escape))
						{
							mRNo1 = (int)eTitleR1.R1_TITLE_EXIT_0__;
							if(mHitBan != null) mHitBan.SetActive(true);
						}
					}
				}
				break;
			// If the confirmation prefab fails to load, the title returns to selection and lifts
			// the lock instead of quitting.
			case eTitleR1.R1_TITLE_EXIT_0__:
				mWindowObject = Instantiate(Resources.Load("Menu/Prefabs/WindowLabelItemPrefab")) as GameObject;
				if (mWindowObject != null)
				{
					mRNo1 = (int)eTitleR1.R1_TITLE_EXIT_1__;
					WindowLabel wl = mWindowObject.GetComponent<WindowLabel>();
					string str = Localization.Get("EXIT_Q");
					wl.SetLabelString(str);
					mWindowBaseScript = wl;
				}
				else
				{
					mRNo1 = (int)eTitleR1.R1_TITLE_SELECT__;
					if (mHitBan != null) mHitBan.SetActive(false);
				}
				break;
			// A window result of 0 calls Application.Quit; any other value just closes the window
			// and returns to selection.
			case eTitleR1.R1_TITLE_EXIT_1__:
				if (mWindowBaseScript.IsDead())
				{
					mRNo1 = (int)eTitleR1.R1_TITLE_SELECT__;
					if (mHitBan != null) mHitBan.SetActive(false);
					if (mWindowBaseScript.mFree == 0)
					{
						Application.Quit();
					}
					/////
					mWindowObject.SetActive(false);
					Destroy(mWindowObject);
					mWindowObject = null;
					mWindowBaseScript = null;
				}
				break;
			// FINISH_0 starts the fade to black and FINISH_1 waits for it before applying the
			// stored target and disabling all title tweens.
			case eTitleR1.R1_TITLE_FINISH_0:
				mRNo1 = (int)eTitleR1.R1_TITLE_FINISH_1;
				FadeManager.Set(Color.clear, Color.black, 0.5f);
				break;
			case eTitleR1.R1_TITLE_FINISH_1:
				if (FadeManager.IsFinished())
				{
					mRNo0 = mNextRNo0;
					mRNo1 = mNextRNo1;
					foreach (UITweener tweener in mTitleTweener)
					{
						tweener.enabled = false;
					}
				}
				break;
			default:break;
		}
		// Runs every frame whatever the sub-step, keeping the Facebook caption matched to the
		// login state.
		SwitchFacebookButton(FacebookManager.Instance.IsLoggedIn);
	}

	/// <summary>
	/// Shows the info window and returns to the title's SELECT__ once it is closed. to_title is set
	/// on entry and cleared only when both the prefab and its WindowBaseScript were found, so a
	/// failed load returns at once. The shared return path also destroys any window still held.
	/// </summary>
	void titleInfo()
	{
		int to_title = 0;

		switch (mRNo1)
		{
			case 0:
				mRNo1++;
				to_title = 1;
				mWindowObject = Instantiate(Resources.Load("Menu/Prefabs/InfoPrefab")) as GameObject;
				if (mWindowObject != null)
				{
					mWindowBaseScript = mWindowObject.GetComponent<WindowBaseScript>();
					if (mWindowBaseScript != null)
					{
						to_title = 0;
						if (mHitBan != null) mHitBan.SetActive(true);
					}
				}
				break;
			case 1:
				if (mWindowBaseScript.IsDead())
				{
					mRNo1++;
				}
				break;
			case 2:
				to_title = 1;
				break;
			default:break;
		}
		if (to_title != 0)
		{
			mRNo0 = eRNo0.R0_TITLE___;
			mRNo1 = (int)eTitleR1.R1_TITLE_SELECT__;
			if (mHitBan != null) mHitBan.SetActive(false);
			/////
			if (mWindowObject != null)
			{
				mWindowObject.SetActive(false);
				Destroy(mWindowObject);
				mWindowObject = null;
				mWindowBaseScript = null;
			}
		}
	}

	////////////////////////////////////////////////////////////////////////////////
	//	Facebook
	////////////////////////////////////////////////////////////////////////////////
	private enum eFBR1 : int
	{
		R1_FB_INIT__ = 0,
		R1_FB_LOGIN0,
		R1_FB_LOGIN1,
		R1_FB_ERROR0,
		R1_FB_ERROR1,
		R1_FB_TERM__,
	};

	/// <summary>
	/// The Facebook button toggles login. With the SDK not initialised it returns to the title at
	/// once. When already logged in it logs out and returns. Otherwise it starts Login and polls
	/// IsLoginWait in LOGIN1: success requests the user's name, and failure shows the CONNECT_ERR
	/// window first. Every exit goes back to SELECT__ with the lock lifted.
	/// </summary>
	void titleFaceBook()
	{
		int term = 0;

		switch ((eFBR1)mRNo1)
		{
			case eFBR1.R1_FB_INIT__:
				if (!FacebookManager.Instance.IsSDKInit)
				{
					term = 1;
				}
				else
				{
					if (mHitBan != null) mHitBan.SetActive(true);
					mRNo1 = (int)eFBR1.R1_FB_LOGIN0;
				}
				break;
			case eFBR1.R1_FB_LOGIN0:
				if (!FacebookManager.Instance.IsLoggedIn)
				{
					mRNo1 = (int)eFBR1.R1_FB_LOGIN1;
					FacebookManager.Instance.Login();
				}
				else
				{
					term = 1;
					FacebookManager.Instance.Logout();
				}
				break;
			case eFBR1.R1_FB_LOGIN1:
				if (!FacebookManager.Instance.IsLoginWait)
				{
					if (!FacebookManager.Instance.IsLoggedIn)
					{
						mRNo1 = (int)eFBR1.R1_FB_ERROR0;
					}
					else
					{
						term = 1;
						FacebookManager.Instance.sendGetNameRequest();
						break;
					}
				}
				break;

			case eFBR1.R1_FB_ERROR0:
				mWindowObject = Instantiate(Resources.Load("Menu/Prefabs/WindowLabelPrefab")) as GameObject;
				if (mWindowObject != null)
				{
					mRNo1 = (int)eFBR1.R1_FB_ERROR1;
					mHitBan.SetActive(true);
					WindowLabel wl = mWindowObject.GetComponent<WindowLabel>();
					string str = Localization.Get("CONNECT_ERR");
					wl.SetLabelString(str);
					mWindowBaseScript = wl;
				}
				else
				{
					term = 1;
				}
				break;
			case eFBR1.R1_FB_ERROR1:
				if (mWindowBaseScript.IsDead())
				{
					term = 1;
					/////
					mWindowObject.SetActive(false);
					Destroy(mWindowObject);
					mWindowObject = null;
					mWindowBaseScript = null;
				}
				break;
			default:break;
		}

		if (term != 0)
		{
			mRNo0 = eRNo0.R0_TITLE___;
			mRNo1 = (int)eTitleR1.R1_TITLE_SELECT__;
			if (mHitBan != null) mHitBan.SetActive(false);
		}
	}

	////////////////////////////////////////////////////////////////////////////////
	//	WebSite
	////////////////////////////////////////////////////////////////////////////////
	void titleWebSite()
	{
		// Asks for confirmation before opening a fixed page in the browser. A window result of 0
		// moves to step 2, which opens it; any other result, or a prefab that fails to load,
		// returns to the title. Step 2 also sets term, so the title is back at SELECT__ in the
		// same frame the URL is opened.
		string str = string.Empty;
		int term = 0;

		switch (mRNo1)
		{
			case 0:
				mWindowObject = Instantiate(Resources.Load("Menu/Prefabs/WindowLabelItemPrefab")) as GameObject;
				if (mWindowObject != null)
				{
					mRNo1++;
					mHitBan.SetActive(true);
					WindowLabel wl = mWindowObject.GetComponent<WindowLabel>();
					str = Localization.Get("OPEN_BRS_Q");
					wl.SetLabelString(str);
					mWindowBaseScript = wl;
				}
				else
				{
					term = 1;
				}
				break;
			case 1:
				if (mWindowBaseScript.IsDead())
				{
					if (mWindowBaseScript.mFree == 0)
					{
						mRNo1++;
					}
					else
					{
						term = 1;
					}
					/////
					mWindowObject.SetActive(false);
					Destroy(mWindowObject);
					mWindowObject = null;
					mWindowBaseScript = null;
				}
				break;
			case 2:
				term = 1;

				str = "http://support.example/contact/faq_list/1707";

				if (str != string.Empty)
				{
					// Devices reporting sHardMemorySize below 512 run a garbage collection before
					// the browser is opened.
					if (SysManager.sHardMemorySize < 512)
					{
						System.GC.Collect();
					}
					mRNo1++;
					Application.OpenURL(str);
				}
				break;
			default:break;
		}
		if (term != 0)
		{
			mRNo0 = eRNo0.R0_TITLE___;
			mRNo1 = (int)eTitleR1.R1_TITLE_SELECT__;
			if (mHitBan != null) mHitBan.SetActive(false);
		}
	}

	////////////////////////////////////////////////////////////////////////////////
	//	モードセレクト
	////////////////////////////////////////////////////////////////////////////////

	private enum eModeSelR1 : int
	{
		/// <summary>
		/// INIT____ is the full entry with the fade and group-10 tweens. FINISH_0 adds a fade to
		/// black before the FINISH_1 tween reversal.
		/// </summary>
		R1_MSEL_INIT____ = 0,
		R1_MSEL_INIT_1__,
		R1_MSEL_APPEAR00,
		R1_MSEL_SELECT__,
		R1_MSEL_FINISH_0,
		R1_MSEL_FINISH_1,
		R1_MSEL_FINISH_2,
		R1_MSEL_MAX_____
	};

	/// <summary>
	/// Runs the main mode-select panel. INIT____ falls through to INIT_1__ with goto in the same
	/// frame, so a first entry does both set-ups at once. SELECT__ only polls Escape; buttons act
	/// through the Press handlers. Both finish paths reverse the group-11 tweens and wait
	/// MODESEL_CHG_TIME (0.7 s) before applying mNextRNo0/mNextRNo1.
	/// </summary>
	void titleModeSelect()
	{
		switch ((eModeSelR1)mRNo1)
		{
			case eModeSelR1.R1_MSEL_INIT____:
				mRNo1 = (int)eModeSelR1.R1_MSEL_INIT_1__;
				FadeManager.Set(Color.black, Color.clear, 0.5f);
				modeSelCommonTweenInit();
				mbModeSelCommonInit = true;
				foreach (UITweener tweener in mModeMainTweener)
				{
					tweener.tweenFactor = 0.0f;
					if (tweener.tweenGroup == 10)
					{
						tweener.enabled = true;
						tweener.Play(true);
					}
				}
				goto case eModeSelR1.R1_MSEL_INIT_1__;
			case eModeSelR1.R1_MSEL_INIT_1__:
				mRNo1 = (int)eModeSelR1.R1_MSEL_APPEAR00;
				if (mTitle != null)		mTitle.SetActive(false);
				if (mModeSel != null)	mModeSel.SetActive(true);
				if (mModeCommon != null) mModeMain.SetActive(true);
				if (mModeMain != null)	mModeMain.SetActive(true);
				if (mModeSub != null)	mModeSub.SetActive(false);
				if (mModeDiff != null)	mModeDiff.SetActive(false);
				if (mModeOption != null) mModeOption.SetActive(false);
				foreach (UITweener tweener in mModeMainTweener)
				{
					if (tweener.tweenGroup == 11)
					{
						tweener.tweenFactor = 0.0f;
						tweener.enabled = true;
						tweener.Play(true);
					}
				}
				if (mHitBan != null) mHitBan.SetActive(true);
				if (mVital != null) mVital.SetActive(false);
				if (mMail != null) mMail.SetActive(false);
				if (mBack != null) mBack.SetActive(true);
				mTimer = 0.0f;
				mWaitTime = 5.0f;
				break;
			// Selection opens either when the 5 s timer runs out, which also calls ModeSelEtcOn,
			// or as soon as the lock is found lifted. In the second case the vital and mail
			// buttons are left as they are.
			case eModeSelR1.R1_MSEL_APPEAR00:
				// タイマーでスキップ
				mTimer += Time.deltaTime;
				if (mTimer > mWaitTime)
				{
					mRNo1 = (int)eModeSelR1.R1_MSEL_SELECT__;
					ModeSelEtcOn();
				}
				else if (!mHitBan.activeSelf)
				{
					mRNo1 = (int)eModeSelR1.R1_MSEL_SELECT__;
				}
				break;
			// Escape acts as Back only on Android and in the Windows editor, only while the lock
			// is down, and only when SysManager.sBackDisable is false. It calls PressBackButton
			// with null.
			case eModeSelR1.R1_MSEL_SELECT__:
				////////////////////////
				// Androidエミュレータ対策
				if ((Application.platform == RuntimePlatform.Android) ||
					(Application.platform == RuntimePlatform.WindowsEditor))
				////////////////////////
				{
					if (!mHitBan.activeSelf)
					{
						if (!SysManager.sBackDisable)
						{
							if (Input.GetKeyUp(KeyCode.Escape))
							{
								PressBackButton(null);
							}
						}
					}
				}
				break;
			case eModeSelR1.R1_MSEL_FINISH_0:
				FadeManager.Set(Color.clear, Color.black, 0.5f);
				goto case eModeSelR1.R1_MSEL_FINISH_1;
			case eModeSelR1.R1_MSEL_FINISH_1:
				mRNo1 = (int)eModeSelR1.R1_MSEL_FINISH_2;
				mTimer = 0.0f;
				mWaitTime = MODESEL_CHG_TIME;
				if (mVital != null)		mVital.SetActive(false);
				if (mMail != null)		mMail.SetActive(false);
				foreach (UITweener tweener in mModeMainTweener)
				{
					if (tweener.tweenGroup == 11)
					{
						tweener.Play(false);
					}
				}
				break;
			case eModeSelR1.R1_MSEL_FINISH_2:
				// タイマーで演出終了
				mTimer += Time.deltaTime;
				if (mTimer > mWaitTime)
				{
					// All main-panel tweens are reset to factor 0 and disabled on the switch, so
					// the next init replays them from the start.
					mRNo0 = mNextRNo0;
					mRNo1 = mNextRNo1;
					foreach (UITweener tweener in mModeMainTweener)
					{
						tweener.tweenFactor = 0.0f;
						tweener.enabled = false;
					}
				}
				break;
			default:break;
		}
	}

	/// <summary>
	/// Resets every common-panel tween to factor 0 and plays only the group-10 ones forward. The
	/// full mode-select init calls it every time; the sub-panels call it only while
	/// mbModeSelCommonInit is still false.
	/// </summary>
	void modeSelCommonTweenInit()
	{
		foreach (UITweener tweener in mModeCommonTweener)
		{
			tweener.tweenFactor = 0.0f;
			if (tweener.tweenGroup == 10)
			{
				tweener.enabled = true;
				tweener.Play(true);
			}
		}
	}
	////////////////////////////////////////////////////////////////////////////////

	private enum eVsModeSelR1 : int
	{
		/// <summary>
		/// Vs-menu sub-steps. SELECT01/02 choose the friend role, the MATCH steps run the Bluetooth
		/// pairing and handshake, ERROR shows a Bluetooth error, and FINISH leaves the screen. The
		/// order matters because VsModeSubEtcOn acts on any step before FINISH_2.
		/// </summary>
		R1_VSSEL_INIT____ = 0,
		R1_VSSEL_INIT_1__,
		R1_VSSEL_APPEAR00,
		R1_VSSEL_SELECT__,
		R1_VSSEL_SELECT01,
		R1_VSSEL_SELECT02,
		R1_VSSEL_MATCH_00,
		R1_VSSEL_MATCH_00_1,
		R1_VSSEL_MATCH_00_2,
		R1_VSSEL_MATCH_01,
		R1_VSSEL_MATCH_10,
		R1_VSSEL_MATCH_11,
		R1_VSSEL_MATCH_30,
		R1_VSSEL_MATCH_31,
		R1_VSSEL_MATCH_40,
		R1_VSSEL_MATCH_41,
		R1_VSSEL_MATCH_50,
		R1_VSSEL_MATCH_51,
		R1_VSSEL_ERROR_00,
		R1_VSSEL_ERROR_01,
		R1_VSSEL_FINISH_0,
		R1_VSSEL_FINISH_1,
		R1_VSSEL_FINISH_2,
		R1_VSSEL_MAX_____
	};

	/// <summary>
	/// Runs the vs sub-menu and the Bluetooth friend match. A match starts in MATCH_00 by
	/// restarting the Bluetooth manager, then serves as host or discovers and connects as client.
	/// The side reported CONNECTED waits for the peer's version and asks the player to accept. The
	/// side reported REJECTED shows an offer window and sends its version until a reply arrives. An
	/// accepted match leaves with mNextRNo1 = 1, which toGame reads as a friend match.
	/// </summary>
	void vsModeSelect()
	{
		switch ((eVsModeSelR1)mRNo1)
		{
			// Entered from mode select, from Back on the vs-computer difficulty panel, or from
			// loadMove. The fade-in starts only if the screen is black, and the host role resets
			// to true each time.
			case eVsModeSelR1.R1_VSSEL_INIT____:
				mRNo1 = (int)eVsModeSelR1.R1_VSSEL_APPEAR00;
				if (FadeManager.GetCurrntColor() == Color.black)
				{
					FadeManager.Set(Color.black, Color.clear, 0.5f);
				}
				if (mTitle != null)		mTitle.SetActive(false);
				if (mModeSel != null)	mModeSel.SetActive(true);
				if (mModeCommon != null) mModeMain.SetActive(true);
				if (mModeMain != null)	mModeMain.SetActive(false);
				if (mModeSub != null)	mModeSub.SetActive(true);
				if (mModeDiff != null)	mModeDiff.SetActive(false);
				if (mModeOption != null) mModeOption.SetActive(false);

				mHost = true;

				if (!mbModeSelCommonInit)
				{
					modeSelCommonTweenInit();
					mbModeSelCommonInit = true;
				}

				foreach (UITweener tweener in mModeSubTweener)
				{
					tweener.tweenFactor = 0.0f;
					tweener.enabled = true;
					tweener.Play(true);
				}

				// Handlers are subscribed only on the first entry; loadMove uses the same guard,
				// and Term removes them.
				if (mBluetoothManager == null)
				{
					mBluetoothManager = BluetoothManager.Instance;

					BluetoothManager.onBluetoothReceiveMessageEvent += this.onBluetoothReceiveMessage;
					BluetoothManager.onBluetoothListeningCanceledEvent += this.onBluetoothListeningCanceled;
					BluetoothManager.onBluetoothAdapterDisabledEvent += this.onBluetoothAdapterDisabled;
					BluetoothManager.onBluetoothDiscoveryDeviceFoundEvent += this.onBluetoothDiscoveryDeviceFound;
					BluetoothManager.onBluetoothDiscoveryDeviceUnavailableEvent += this.onBluetoothDiscoveryDeviceUnavailable;
					BluetoothManager.onBluetoothDiscoveryFinishedEvent += this.onBluetoothDiscoveryFinished;
					BluetoothManager.onBluetoothClientConnectedEvent += this.onBluetoothClientConnected;
					BluetoothManager.onBluetoothConnectedToServerEvent += this.onBluetoothConnectedToServer;
					BluetoothManager.onBluetoothConnectToServerFailedEvent += this.onBluetoothConnectToServerFailed;
				}

				if (mHitBan != null) mHitBan.SetActive(true);
				mTimer = 0.0f;
				mWaitTime = 2.0f;
				break;
			case eVsModeSelR1.R1_VSSEL_APPEAR00:
				// タイマーでスキップ
				mTimer += Time.deltaTime;
				if (mTimer > mWaitTime)
				{
					mRNo1 = (int)eVsModeSelR1.R1_VSSEL_SELECT__;
					VsModeSubEtcOn();
				}
				else if (!mHitBan.activeSelf)
				{
					mRNo1 = (int)eVsModeSelR1.R1_VSSEL_SELECT__;
				}
				break;
			case eVsModeSelR1.R1_VSSEL_SELECT__:
				////////////////////////
				// Androidエミュレータ対策
				if ((Application.platform == RuntimePlatform.Android) ||
					(Application.platform == RuntimePlatform.WindowsEditor))
				////////////////////////
				{
					if (!mHitBan.activeSelf)
					{
						if (!SysManager.sBackDisable)
						{
							if (Input.GetKeyUp(KeyCode.Escape))
							{
								PressBackButton(null);
							}
						}
					}
				}
				break;
			case eVsModeSelR1.R1_VSSEL_SELECT01:
				mWindowObject = Instantiate(Resources.Load("Menu/Prefabs/VSQuickMatchAndroidPrefab")) as GameObject;
				if (mWindowObject != null)
				{
					mRNo1 = (int)eVsModeSelR1.R1_VSSEL_SELECT02;
					WindowSimple ws = mWindowObject.GetComponent<WindowSimple>();
					mWindowBaseScript = ws;
				}
				else
				{
					mRNo1 = (int)eVsModeSelR1.R1_VSSEL_SELECT__;
				}
				break;
			// Reads the quick-match window result: a negative value returns to selection, 0 makes
			// this device the host and a positive value the client. Both roles continue in
			// MATCH_00.
			case eVsModeSelR1.R1_VSSEL_SELECT02:
				if (mWindowBaseScript.IsDead())
				{
					if (mWindowBaseScript.mFree < 0)
					{
						mRNo1 = (int)eVsModeSelR1.R1_VSSEL_SELECT__;
					}
					else if (mWindowBaseScript.mFree == 0)
					{
						mHost = true;
						mRNo1 = (int)eVsModeSelR1.R1_VSSEL_MATCH_00;
					}
					else
					{
						mHost = false;
						mRNo1 = (int)eVsModeSelR1.R1_VSSEL_MATCH_00;
					}
					if (mHitBan != null) mHitBan.SetActive(false);
					/////
					mWindowObject.SetActive(false);
					Destroy(mWindowObject);
					mWindowObject = null;
					mWindowBaseScript = null;
				}
				break;
			// Clears the peer version, then terminates and re-initialises the manager. Each
			// attempt, including retries after a refusal or a version error, therefore starts from
			// a fresh session; MATCH_00_1 then waits while the status is ENABLE_WAIT.
			case eVsModeSelR1.R1_VSSEL_MATCH_00:
				SysManager.sLoadIndicator.SetLoadingIndicator();
				mVsVer = string.Empty;
				mBluetoothManager.terminate();
				mBluetoothManager.initialize();
				mRNo1 = (int)eVsModeSelR1.R1_VSSEL_MATCH_00_1;
				break;
			case eVsModeSelR1.R1_VSSEL_MATCH_00_1:
				if (mBluetoothManager.BluetoothStatus == BluetoothManager.ENABLE_STATUS.ENABLE_WAIT) break;

				// Any non-wait status other than ENABLE_TRUE goes back to selection without
				// matching. Only ENABLE_TRUE starts the server or the discovery.
				if (mBluetoothManager.BluetoothStatus != BluetoothManager.ENABLE_STATUS.ENABLE_TRUE)
				{
					mRNo1 = (int)eVsModeSelR1.R1_VSSEL_SELECT__;
					VsModeSubEtcOn();
					SysManager.sLoadIndicator.StopLoadingIndicator();
				}
				else
				{
					SysManager.sLoadIndicator.StopLoadingIndicator();
					string ownerInfo = string.Empty;
					// The owner text carries the person ID only when one exists; for example, 1234
					// becomes "ID 000001234". Otherwise it stays empty.
					if (SysManager.sPersonID >= 0)	ownerInfo = string.Format("ID {0:D9}", SysManager.sPersonID);
					if (mHost)
					{
						mBluetoothManager.startDiscoverable();
						mBluetoothManager.startServer(-1, ownerInfo);
						mDiscovering = true;
						mBluetoothDisable = false;
					}
					else
					{
						mBluetoothManager.startDiscovery();
        				mConnecting = false;
						mDiscovering = true;
						mBluetoothDisable = false;
					}
					// MATCH_01 treats the closing of this CONNECTING window as a cancel and
					// terminates the manager.
					mWindowObject = Instantiate(Resources.Load("Menu/Prefabs/WindowLabelPrefab")) as GameObject;
					if (mWindowObject != null)
					{
						if (mHitBan != null) mHitBan.SetActive(false);
						WindowLabel wl = mWindowObject.GetComponent<WindowLabel>();
						string str = Localization.Get("CONNECTING");
						wl.SetLabelString(str);
						mWindowBaseScript = wl;
					}
					mRNo1 = (int)eVsModeSelR1.R1_VSSEL_MATCH_01;
				}
				break;
			case eVsModeSelR1.R1_VSSEL_MATCH_00_2:
				mWindowObject = Instantiate(Resources.Load("Menu/Prefabs/VSFriendDispPrefab")) as GameObject;
				if (mWindowObject != null)
				{
					mRNo1 = (int)eVsModeSelR1.R1_VSSEL_MATCH_01;
					if (mHitBan != null) mHitBan.SetActive(false);
					WindowSimple ws = mWindowObject.GetComponent<WindowSimple>();
					mWindowBaseScript = ws;
				}
				else
				{
					mRNo1 = (int)eVsModeSelR1.R1_VSSEL_SELECT__;
				}
				break;
			// Checked in priority order: a connected or rejected status wins over the error tests,
			// and the window's own closing is checked last. The host errors once listening is
			// cancelled. The client errors when discovery has ended with no connect attempt in
			// progress.
			case eVsModeSelR1.R1_VSSEL_MATCH_01:
				if (mBluetoothManager.ConnectStatus == BluetoothManager.CONNECT_STATUS.CONNECTED)
				{
					mRNo1 = (int)eVsModeSelR1.R1_VSSEL_MATCH_40;
					mWindowObject.SetActive(false);
					Destroy(mWindowObject);
					mWindowObject = null;
					mWindowBaseScript = null;
				}
				else if (mBluetoothManager.ConnectStatus == BluetoothManager.CONNECT_STATUS.REJECTED)
				{
					mReplyYes = mReplyNo = mReplyVerErr = false;
					mRNo1 = (int)eVsModeSelR1.R1_VSSEL_MATCH_10;
					mWindowObject.SetActive(false);
					Destroy(mWindowObject);
					mWindowObject = null;
					mWindowBaseScript = null;
				}
				else if ((mHost) && (!mDiscovering))
				{
					mRNo1 = (int)eVsModeSelR1.R1_VSSEL_ERROR_00;
					mWindowObject.SetActive(false);
					Destroy(mWindowObject);
					mWindowObject = null;
					mWindowBaseScript = null;
				}
				else if ((!mHost) && (!mDiscovering) && (!mConnecting))
				{
					mRNo1 = (int)eVsModeSelR1.R1_VSSEL_ERROR_00;
					mWindowObject.SetActive(false);
					Destroy(mWindowObject);
					mWindowObject = null;
					mWindowBaseScript = null;
				}
				else if (mWindowBaseScript.IsDead())
				{
					mWindowObject.SetActive(false);
					Destroy(mWindowObject);
					mWindowObject = null;
					mWindowBaseScript = null;
					mRNo1 = (int)eVsModeSelR1.R1_VSSEL_SELECT__;
					mBluetoothManager.terminate();
				}
				break;
			// Shows the OFFER text with # replaced by the peer name that the connection callbacks
			// stored in mVsName.
			case eVsModeSelR1.R1_VSSEL_MATCH_10:
				mWindowObject = Instantiate(Resources.Load("Menu/Prefabs/WindowLabelPrefab")) as GameObject;
				if (mWindowObject != null)
				{
					mRNo1 = (int)eVsModeSelR1.R1_VSSEL_MATCH_11;
					if (mHitBan != null) mHitBan.SetActive(false);
					WindowLabel wl = mWindowObject.GetComponent<WindowLabel>();
					string str = Localization.Get("OFFER");
					str = str.Replace("#", mVsName);
					wl.SetLabelString(str);
					mWindowBaseScript = wl;
				}
				else
				{
					mRNo1 = (int)eVsModeSelR1.R1_VSSEL_SELECT__;
					mBluetoothManager.terminate();
				}
				break;
			// While connected, the version message is sent again every frame until one of the
			// reply flags is set. yes finishes into a friend match, no shows the refusal, and
			// errver shows the version error. Closing the window first terminates the session and
			// restarts at MATCH_00.
			case eVsModeSelR1.R1_VSSEL_MATCH_11:
				if (mBluetoothManager.isDisconnect())
				{
					mRNo1 = (int)eVsModeSelR1.R1_VSSEL_ERROR_00;
					mWindowObject.SetActive(false);
					Destroy(mWindowObject);
					mWindowObject = null;
					mWindowBaseScript = null;
				}
				else
				{
					if (mBluetoothManager.isConnected())
					{
						string sendMsg = 'T' + ",version" + ",1.1.0";
						mBluetoothManager.sendMessage(sendMsg);
					}
					if (mReplyYes)
					{
						mWindowObject.SetActive(false);
						Destroy(mWindowObject);
						mWindowObject = null;
						mWindowBaseScript = null;
						mRNo1 = (int)eVsModeSelR1.R1_VSSEL_FINISH_0;
						mNextRNo0 = eRNo0.R0_TO_VS___;
						mNextRNo1 = 1;
					}
					else if (mReplyNo)
					{
						mWindowObject.SetActive(false);
						Destroy(mWindowObject);
						mWindowObject = null;
						mWindowBaseScript = null;
						mRNo1 = (int)eVsModeSelR1.R1_VSSEL_MATCH_30;
					}
					else if (mReplyVerErr)
					{
						mWindowObject.SetActive(false);
						Destroy(mWindowObject);
						mWindowObject = null;
						mWindowBaseScript = null;
						mRNo1 = (int)eVsModeSelR1.R1_VSSEL_MATCH_50;
					}
					else
					{
						if (mWindowBaseScript.IsDead())
						{
							mWindowObject.SetActive(false);
							Destroy(mWindowObject);
							mWindowObject = null;
							mWindowBaseScript = null;
							mRNo1 = (int)eVsModeSelR1.R1_VSSEL_MATCH_00;
							mBluetoothManager.terminate();
						}
					}
				}
				break;
			case eVsModeSelR1.R1_VSSEL_MATCH_30:
				mWindowObject = Instantiate(Resources.Load("Menu/Prefabs/WindowLabelPrefab")) as GameObject;
				if (mWindowObject != null)
				{
					mRNo1 = (int)eVsModeSelR1.R1_VSSEL_MATCH_31;
					if (mHitBan != null) mHitBan.SetActive(false);
					WindowLabel wl = mWindowObject.GetComponent<WindowLabel>();
					string str = Localization.Get("REJECTED");
					wl.SetLabelString(str);
					mWindowBaseScript = wl;
				}
				else
				{
					mRNo1 = (int)eVsModeSelR1.R1_VSSEL_SELECT__;
					mBluetoothManager.terminate();
				}
				break;
			case eVsModeSelR1.R1_VSSEL_MATCH_31:
				if (mWindowBaseScript.IsDead())
				{
					mWindowObject.SetActive(false);
					Destroy(mWindowObject);
					mWindowObject = null;
					mWindowBaseScript = null;
					mRNo1 = (int)eVsModeSelR1.R1_VSSEL_MATCH_00;
				}
				break;
			// Waits for the peer's version. A mismatch is answered with errver and shown locally
			// through MATCH_50. A match shows the OFFERED yes/no item window, and MATCH_41 sends
			// the answer.
			case eVsModeSelR1.R1_VSSEL_MATCH_40:
				if (mBluetoothManager.isDisconnect())
				{
					mRNo1 = (int)eVsModeSelR1.R1_VSSEL_ERROR_00;
					mWindowObject.SetActive(false);
					Destroy(mWindowObject);
					mWindowObject = null;
					mWindowBaseScript = null;
					break;
				}
				// mVsVer is emptied in MATCH_00, so this waits for the version the peer sends from
				// MATCH_11.
				if (mVsVer == string.Empty) break;

				if (!mVsVer.Equals("1.1.0"))
				{
					string sendMsg = 'T' + ",errver";
					mBluetoothManager.sendMessage(sendMsg);
					mRNo1 = (int)eVsModeSelR1.R1_VSSEL_MATCH_50;
					break;
				}
				mWindowObject = Instantiate(Resources.Load("Menu/Prefabs/WindowLabelItemPrefab")) as GameObject;
				if (mWindowObject != null)
				{
					mRNo1 = (int)eVsModeSelR1.R1_VSSEL_MATCH_41;
					if (mHitBan != null) mHitBan.SetActive(false);
					WindowLabel wl = mWindowObject.GetComponent<WindowLabel>();
					string str = Localization.Get("OFFERED");
					str = str.Replace("#", mVsName);
					wl.SetLabelString(str);
					mWindowBaseScript = wl;
					WindowLabelItem wli = mWindowObject.GetComponent<WindowLabelItem>();
					wli.SetType(WindowLabelItem.eType.TYPE_ITEM2, WindowLabelItem.eDeadType.DEAD_DEC_);
				}
				else
				{
					mRNo1 = (int)eVsModeSelR1.R1_VSSEL_SELECT__;
					mBluetoothManager.terminate();
				}
				break;
			case eVsModeSelR1.R1_VSSEL_MATCH_41:
				if (mBluetoothManager.isDisconnect())
				{
					mRNo1 = (int)eVsModeSelR1.R1_VSSEL_ERROR_00;
					mWindowObject.SetActive(false);
					Destroy(mWindowObject);
					mWindowObject = null;
					mWindowBaseScript = null;
				}
				else
				{
					if (mWindowBaseScript.IsDead())
					{
						// A non-zero result declines: no is sent and matching restarts. A result
						// of 0 accepts: yes is sent and this side leaves for a friend match, as
						// the peer does on receiving it.
						if (mWindowBaseScript.mFree != 0)
						{
							string sendMsg = 'T' + ",no";
							mBluetoothManager.sendMessage(sendMsg);
							mRNo1 = (int)eVsModeSelR1.R1_VSSEL_MATCH_00;
						}
						else
						{
							string sendMsg = 'T' + ",yes";
							mBluetoothManager.sendMessage(sendMsg);
							mRNo1 = (int)eVsModeSelR1.R1_VSSEL_FINISH_0;
							mNextRNo0 = eRNo0.R0_TO_VS___;
							mNextRNo1 = 1;
						}
						mWindowObject.SetActive(false);
						Destroy(mWindowObject);
						mWindowObject = null;
						mWindowBaseScript = null;
					}
				}
				break;
			// After either side reports a version mismatch, matching restarts from MATCH_00 once
			// this message is closed.
			case eVsModeSelR1.R1_VSSEL_MATCH_50:
				mWindowObject = Instantiate(Resources.Load("Menu/Prefabs/WindowLabelPrefab")) as GameObject;
				if (mWindowObject != null)
				{
					mRNo1 = (int)eVsModeSelR1.R1_VSSEL_MATCH_51;
					if (mHitBan != null) mHitBan.SetActive(false);
					WindowLabel wl = mWindowObject.GetComponent<WindowLabel>();
					string str = Localization.Get("ERR_DIFFER_VER");
					wl.SetLabelString(str);
					mWindowBaseScript = wl;
				}
				else
				{
					mRNo1 = (int)eVsModeSelR1.R1_VSSEL_SELECT__;
					mBluetoothManager.terminate();
				}
				break;
			case eVsModeSelR1.R1_VSSEL_MATCH_51:
				if (mWindowBaseScript.IsDead())
				{
					mWindowObject.SetActive(false);
					Destroy(mWindowObject);
					mWindowObject = null;
					mWindowBaseScript = null;
					mRNo1 = (int)eVsModeSelR1.R1_VSSEL_MATCH_00;
				}
				break;
			// Unlike the match windows, this error window raises the input lock while shown; both
			// paths end at SELECT__ with the lock lifted.
			case eVsModeSelR1.R1_VSSEL_ERROR_00:
				mWindowObject = Instantiate(Resources.Load("Menu/Prefabs/WindowLabelPrefab")) as GameObject;
				if (mWindowObject != null)
				{
					mRNo1 = (int)eVsModeSelR1.R1_VSSEL_ERROR_01;
					mHitBan.SetActive(true);
					WindowLabel wl = mWindowObject.GetComponent<WindowLabel>();
					string str = Localization.Get("BLUETOOTH_ERROR");
					wl.SetLabelString(str);
					mWindowBaseScript = wl;
				}
				else
				{
					mRNo1 = (int)eVsModeSelR1.R1_VSSEL_SELECT__;
					mBluetoothManager.terminate();
					if (mHitBan != null) mHitBan.SetActive(false);
				}
				break;
			case eVsModeSelR1.R1_VSSEL_ERROR_01:
				if (mWindowBaseScript.IsDead())
				{
					mRNo1 = (int)eVsModeSelR1.R1_VSSEL_SELECT__;
					if (mHitBan != null) mHitBan.SetActive(false);
					mWindowObject.SetActive(false);
					Destroy(mWindowObject);
					mWindowObject = null;
					mWindowBaseScript = null;
				}
				break;
			// FINISH_0 starts the fade to black and falls into FINISH_1, which reverses every
			// vs-menu tween. FINISH_2 waits MODESEL_CHG_TIME before applying the stored target.
			case eVsModeSelR1.R1_VSSEL_FINISH_0:
				mRNo1 = (int)eVsModeSelR1.R1_VSSEL_FINISH_1;
				FadeManager.Set(Color.clear, Color.black, 0.5f);
				goto case eVsModeSelR1.R1_VSSEL_FINISH_1;
			case eVsModeSelR1.R1_VSSEL_FINISH_1:
				mRNo1 = (int)eVsModeSelR1.R1_VSSEL_FINISH_2;
				foreach (UITweener tweener in mModeSubTweener)
				{
					tweener.Play(false);
				}
				mTimer = 0.0f;
				mWaitTime = MODESEL_CHG_TIME;
				break;
			case eVsModeSelR1.R1_VSSEL_FINISH_2:
				// タイマーで演出終了
				mTimer += Time.deltaTime;
				if (mTimer > mWaitTime)
				{
					mRNo0 = mNextRNo0;
					mRNo1 = mNextRNo1;
					foreach (UITweener tweener in mModeSubTweener)
					{
						tweener.enabled = false;
					}
				}
				break;
			default:break;
		}
	}
	////////////////////////////////////////////////////////////////////////////////

	private enum eDiffSelR1 : int
	{
		R1_DSEL_INIT____ = 0,
		R1_DSEL_INIT_1__,
		R1_DSEL_APPEAR00,
		R1_DSEL_SELECT__,
		R1_DSEL_FINISH_0,
		R1_DSEL_FINISH_1,
		R1_DSEL_FINISH_2,
		R1_DSEL_MAX_____
	};

	/// <summary>
	/// Shared by the single-play and vs-computer difficulty panels; only the OK and Back handlers
	/// tell them apart by mRNo0. On init the OK button is hidden, the current mDiffIx is
	/// highlighted and every tween except group 19 plays. Group 19 is kept disabled and this method
	/// never starts it.
	/// </summary>
	void difficultySelect()
	{
		switch ((eDiffSelR1)mRNo1)
		{
			case eDiffSelR1.R1_DSEL_INIT____:
				mRNo1 = (int)eDiffSelR1.R1_DSEL_APPEAR00;
				if (FadeManager.GetCurrntColor() == Color.black)
				{
					FadeManager.Set(Color.black, Color.clear, 0.5f);
				}
				if (mTitle != null) mTitle.SetActive(false);
				if (mModeSel != null) mModeSel.SetActive(true);
				if (mModeCommon != null) mModeMain.SetActive(true);
				if (mModeMain != null) mModeMain.SetActive(false);
				if (mModeSub != null) mModeSub.SetActive(false);
				if (mModeDiff != null) mModeDiff.SetActive(true);
				if (mDiffOK != null) mDiffOK.SetActive(false);
				if (mModeOption != null) mModeOption.SetActive(false);

				setDiffButtonColor();

				if (!mbModeSelCommonInit)
				{
					modeSelCommonTweenInit();
					mbModeSelCommonInit = true;
				}

				foreach (UITweener tweener in mDifficultTweener)
				{
					tweener.tweenFactor = 0.0f;
					if (tweener.tweenGroup != 19)
					{
						tweener.enabled = true;
						tweener.Play(true);
					}
					else
					{
						tweener.enabled = false;
					}
				}
				if (mHitBan != null) mHitBan.SetActive(true);
				mTimer = 0.0f;
				mWaitTime = 2.0f;
				break;
			case eDiffSelR1.R1_DSEL_APPEAR00:
				// タイマーでスキップ
				mTimer += Time.deltaTime;
				if (mTimer > mWaitTime)
				{
					mRNo1 = (int)eDiffSelR1.R1_DSEL_SELECT__;
					DifficultyEtcOn();
				}
				else if (!mHitBan.activeSelf)
				{
					mRNo1 = (int)eDiffSelR1.R1_DSEL_SELECT__;
				}
				break;
			case eDiffSelR1.R1_DSEL_SELECT__:
				////////////////////////
				// Androidエミュレータ対策
				if ((Application.platform == RuntimePlatform.Android) ||
					(Application.platform == RuntimePlatform.WindowsEditor))
				////////////////////////
				{
					if (!mHitBan.activeSelf)
					{
						if (!SysManager.sBackDisable)
						{
							if (Input.GetKeyUp(KeyCode.Escape))
							{
								PressBackButton(null);
							}
						}
					}
				}
				break;
			case eDiffSelR1.R1_DSEL_FINISH_0:
				mRNo1 = (int)eDiffSelR1.R1_DSEL_FINISH_1;
				FadeManager.Set(Color.clear, Color.black, 0.5f);
				goto case eDiffSelR1.R1_DSEL_FINISH_1;
			case eDiffSelR1.R1_DSEL_FINISH_1:
				mRNo1 = (int)eDiffSelR1.R1_DSEL_FINISH_2;
				foreach (UITweener tweener in mDifficultTweener)
				{
					if (tweener.tweenGroup != 19)
					{
						tweener.Play(false);
					}
				}
				// Going back to mode select hides OK as the panel starts closing. Going on to a
				// game hides it only at the switch, so it stays visible during the closing tweens.
				if ((mNextRNo0 == eRNo0.R0_MODE_SEL) && (mDiffOK != null))
				{
					mDiffOK.SetActive(false);
				}
				mTimer = 0.0f;
				mWaitTime = MODESEL_CHG_TIME;
				break;
			case eDiffSelR1.R1_DSEL_FINISH_2:
				// タイマーで演出終了
				mTimer += Time.deltaTime;
				if (mTimer > mWaitTime)
				{
					mRNo0 = mNextRNo0;
					mRNo1 = mNextRNo1;
					if ((mNextRNo0 != eRNo0.R0_MODE_SEL) && (mDiffOK != null))
					{
						mDiffOK.SetActive(false);
					}
					foreach (UITweener tweener in mDifficultTweener)
					{
						tweener.enabled = false;
					}
				}
				break;

			default:break;
		}
	}

	/// <summary>
	/// Marks the selected difficulty by swapping the normal sprite of each button's frame child:
	/// index mDiffIx gets the pressed sprite and the others the plain one. For example, with
	/// mDiffIx 2, buttons 0, 1, 3 and 4 show button00.
	/// </summary>
	void setDiffButtonColor()
	{
		GameObject	obj_diff;
		UIButton	button;

		for (int i = 0; i < 5; i++)
		{
			if (mDiffButton[i] != null)
			{
				obj_diff = mDiffButton[i].transform.FindChild("frame").gameObject;

				if (obj_diff != null)
				{
					button = obj_diff.GetComponent<UIButton>();
					if (button != null)
					{
						if (mDiffIx != i)	button.normalSprite = "button00";
						else				button.normalSprite = "button00_press";
					}
				}
			}
		}
	}
	////////////////////////////////////////////////////////////////////////////////

	private enum eOpKind : int
	{
		OP_PROFILE_ = 0,//Facebookと連携
		OP_SOUND___,	//サウンド
		OP_QUALITY_,	//描画品質
		OP_DATA____,	//データ引継ぎ
		OP_STAFFROL,	//ロール名
		OP_TERMS___,	//利用規約
		OP_LANGUAGE,	//言語
		OP_POLICY__		//プライバシーポリシー
};

	private enum eOptionSelR1 : int
	{
		/// <summary>
		/// MOVE0___ opens the chosen window, MOVE1___ waits for it to close, and MOVE2___ acts on
		/// its result and returns to SELECT__.
		/// </summary>
		R1_OPTN_INIT____ = 0,
		R1_OPTN_INIT_1__,
		R1_OPTN_APPEAR00,
		R1_OPTN_SELECT__,
		R1_OPTN_MOVE0___,
		R1_OPTN_MOVE1___,
		R1_OPTN_MOVE2___,
		R1_OPTN_FINISH_0,
		R1_OPTN_FINISH_1,
		R1_OPTN_FINISH_2,
		R1_OPTN_MAX_____
	};

	/// <summary>
	/// Runs the options panel. Only the group-20 tweens play on init and reverse on finish; the
	/// others are disabled. An option window opens in MOVE0___ one frame after the press, and
	/// MOVE2___ saves settings after every window closes.
	/// </summary>
	void optionSelect()
	{
		switch ((eOptionSelR1)mRNo1)
		{
			case eOptionSelR1.R1_OPTN_INIT____:
				mRNo1 = (int)eOptionSelR1.R1_OPTN_APPEAR00;
				if (FadeManager.GetCurrntColor() == Color.black)
				{
					FadeManager.Set(Color.black, Color.clear, 0.5f);
				}
				if (mTitle != null) mTitle.SetActive(false);
				if (mModeSel != null) mModeSel.SetActive(true);
				if (mModeCommon != null) mModeMain.SetActive(true);
				if (mModeMain != null) mModeMain.SetActive(false);
				if (mModeSub != null) mModeSub.SetActive(false);
				if (mModeDiff != null) mModeDiff.SetActive(false);
				if (mDiffOK != null) mDiffOK.SetActive(false);
				if (mModeOption != null) mModeOption.SetActive(true);

				if (!mbModeSelCommonInit)
				{
					modeSelCommonTweenInit();
					mbModeSelCommonInit = true;
				}

				foreach (UITweener tweener in mOptionTweener)
				{
					tweener.tweenFactor = 0.0f;
					if (tweener.tweenGroup == 20)
					{
						tweener.enabled = true;
						tweener.Play(true);
					}
					else
					{
						tweener.enabled = false;
					}
				}
				if (mHitBan != null) mHitBan.SetActive(true);
				/////
				if (mWindowObject != null)
				{
					mWindowObject.SetActive(false);
					Destroy(mWindowObject);
					mWindowObject = null;
					mWindowBaseScript = null;
				}
				mTimer = 0.0f;
				mWaitTime = 3.0f;
				break;
			case eOptionSelR1.R1_OPTN_APPEAR00:
				// タイマーでスキップ
				mTimer += Time.deltaTime;
				if (mTimer > mWaitTime)
				{
					mRNo1 = (int)eOptionSelR1.R1_OPTN_SELECT__;
					OptionEtcOn();
				}
				else if (!mHitBan.activeSelf)
				{
					mRNo1 = (int)eOptionSelR1.R1_OPTN_SELECT__;
				}
				break;
			case eOptionSelR1.R1_OPTN_SELECT__:
				////////////////////////
				// Androidエミュレータ対策
				if ((Application.platform == RuntimePlatform.Android) ||
					(Application.platform == RuntimePlatform.WindowsEditor))
				////////////////////////
				{
					if (!mHitBan.activeSelf)
					{
						if (!SysManager.sBackDisable)
						{
							if (Input.GetKeyUp(KeyCode.Escape))
							{
								PressBackButton(null);
							}
						}
					}
				}
				break;
			// mRNo1 is set back to SELECT__ and the lock lifted first, so a prefab that fails to
			// load leaves the panel selectable. On success the lock is raised again while the
			// window is open. The staff-roll entry reuses the confirmation label window with
			// OPEN_BRS_Q, and the sound window is given this game object.
			case eOptionSelR1.R1_OPTN_MOVE0___:
				mRNo1 = (int)eOptionSelR1.R1_OPTN_SELECT__;
				if (mHitBan != null) mHitBan.SetActive(false);
				switch (mOptionIx)
				{
					case eOpKind.OP_PROFILE_:
						mWindowObject = Instantiate(Resources.Load("Menu/Prefabs/OptionFacebookPrefab")) as GameObject;
						break;
					case eOpKind.OP_SOUND___:
						mWindowObject = Instantiate(Resources.Load("Menu/Prefabs/OptionSoundPrefab")) as GameObject;
						if (mWindowObject != null)
						{
							OptionSound os = mWindowObject.GetComponent<OptionSound>();
							if (os != null)	os.SetTitleScript(gameObject);
						}
						break;
					case eOpKind.OP_QUALITY_:
						mWindowObject = Instantiate(Resources.Load("Menu/Prefabs/OptionQualityPrefab")) as GameObject;
						break;
					case eOpKind.OP_DATA____:
						mWindowObject = Instantiate(Resources.Load("Menu/Prefabs/OptionDataPrefab")) as GameObject;
						break;
					case eOpKind.OP_STAFFROL:
						mWindowObject = Instantiate(Resources.Load("Menu/Prefabs/WindowLabelItemPrefab")) as GameObject;
						break;
					case eOpKind.OP_TERMS___:
						mWindowObject = Instantiate(Resources.Load("Menu/Prefabs/WebViewDispPrefab")) as GameObject;
						break;
					case eOpKind.OP_LANGUAGE:
						mWindowObject = Instantiate(Resources.Load("Menu/Prefabs/OptionLanguagePrefab")) as GameObject;
						break;
					case eOpKind.OP_POLICY__:
						mWindowObject = Instantiate(Resources.Load("Menu/Prefabs/WebViewDispPrefab")) as GameObject;
						break;
					default:break;
				}
				if (mWindowObject != null)
				{
					mRNo1 = (int)eOptionSelR1.R1_OPTN_MOVE1___;
					mWindowBaseScript = mWindowObject.GetComponent<WindowBaseScript>();
					if (mWindowBaseScript != null)
					{
						if (mHitBan != null) mHitBan.SetActive(true);
						if (mOptionIx == eOpKind.OP_TERMS___)
						{
							WebViewDisp wv = mWindowObject.GetComponent<WebViewDisp>();
							if (wv != null)
							{
								wv.SetUrl("http://legal.example/terms/");
							}
						}
						else if (mOptionIx == eOpKind.OP_POLICY__)
						{
							WebViewDisp wv = mWindowObject.GetComponent<WebViewDisp>();
							if (wv != null)
							{
								wv.SetUrl("http://legal.example/privacy/");
							}
						}
						else if (mOptionIx == eOpKind.OP_PROFILE_)
						{
							OptionFacebook op = mWindowObject.GetComponent<OptionFacebook>();
							if (op != null)	op.SetMenuManager(mMenuManagerScript);
						}
						else if (mOptionIx == eOpKind.OP_STAFFROL)
						{
							WindowLabel wl = mWindowObject.GetComponent<WindowLabel>();
							string str = Localization.Get("OPEN_BRS_Q");
							wl.SetLabelString(str);
							mWindowBaseScript = wl;
						}
					}
				}
				break;
			// The lock stays up while the option window is open and is lifted when it closes.
			case eOptionSelR1.R1_OPTN_MOVE1___:
				if (mWindowBaseScript.IsDead())
				{
					mRNo1 = (int)eOptionSelR1.R1_OPTN_MOVE2___;
					if (mHitBan != null) mHitBan.SetActive(false);
				}
				break;
			// For the data window, a result of 1 destroys this title object and sets SysManager
			// back to BOOT with the title as the next UI. For the staff roll, a result of 0 opens
			// staff.html under the net base URL in the browser. The same low-memory garbage
			// collection as the web page runs first.
			case eOptionSelR1.R1_OPTN_MOVE2___:
				mRNo1 = (int)eOptionSelR1.R1_OPTN_SELECT__;
				if (mWindowObject != null)
				{
					int play_se = 0;
					if (mOptionIx == eOpKind.OP_DATA____)
					{
						if (mWindowBaseScript.mFree == 1)
						{
							play_se = 1;
						}
					}

					if (mOptionIx == eOpKind.OP_STAFFROL)
					{
						if (mWindowBaseScript.mFree == 0)
						{
							if (SysManager.sHardMemorySize < 512)
							{
								System.GC.Collect();
							}
							string str = SysManager.sNet.GetBaseUrl();
							str += "staff.html";
							Application.OpenURL(str);
						}
					}

					/////
					mWindowObject.SetActive(false);
					Destroy(mWindowObject);
					mWindowObject = null;
					mWindowBaseScript = null;
					SysManager.SaveVar(false);
					////////////////
					if (play_se != 0)
					{
						gameObject.SetActive(false);
						Destroy(gameObject);
						SysManager.sUINo = MenuManager.eMENUUI.MENU_TITLE____;
						SysManager.SetRNo(SysManager.eRNO.BOOT, SysManager.eRNO.BOOT);
					}
				}
				break;
			case eOptionSelR1.R1_OPTN_FINISH_0:
				mRNo1 = (int)eOptionSelR1.R1_OPTN_FINISH_1;
				FadeManager.Set(Color.clear, Color.black, 0.5f);
				goto case eOptionSelR1.R1_OPTN_FINISH_1;
			case eOptionSelR1.R1_OPTN_FINISH_1:
				mRNo1 = (int)eOptionSelR1.R1_OPTN_FINISH_2;
				foreach (UITweener tweener in mOptionTweener)
				{
					if (tweener.tweenGroup == 20)
					{
						tweener.Play(false);
					}
				}
				mTimer = 0.0f;
				mWaitTime = MODESEL_CHG_TIME;
				break;
			case eOptionSelR1.R1_OPTN_FINISH_2:
				// タイマーで演出終了
				mTimer += Time.deltaTime;
				if (mTimer > mWaitTime)
				{
					mRNo0 = mNextRNo0;
					mRNo1 = mNextRNo1;
					foreach (UITweener tweener in mOptionTweener)
					{
						tweener.enabled = false;
					}
				}
				break;
			default:break;
		}
	}

	////////////////////////////////////////////////////////////////////////////////
	private enum eEventCkR1 : int
	{
		R1_EVNT_INIT____ = 0,
		R1_EVNT_MOVE____,
		R1_EVNT_ERR0____,
		R1_EVNT_FINISH__,
		R1_EVNT_MAX_____
	};
	
	/// <summary>
	/// Fetches the event list before entering the event challenge. INIT clears the net script and
	/// sends the request with the loading indicator on, and MOVE polls GetSendStatus until DONE. A
	/// server error or any network failure shows a message, then returns to the full mode-select
	/// init. A successful reply with no event left hides the event button and returns at once;
	/// otherwise FINISH hands over to toGame with mRNo0 still R0_TO_EVENT.
	/// </summary>
	void eventCheck()
	{
		switch ((eEventCkR1)mRNo1)
		{
			case eEventCkR1.R1_EVNT_INIT____:
				mRNo1 = (int)eEventCkR1.R1_EVNT_MOVE____;
				SysManager.sLoadIndicator.SetLoadingIndicator();

				SysManager.sNet.Clear();
				SysManager.sNet.SendEventList();
				break;
			
			case eEventCkR1.R1_EVNT_MOVE____:

				if (SysManager.sNet.GetSendStatus() == NetScript.eSTATUS.DONE)
				{
					SysManager.sLoadIndicator.StopLoadingIndicator();
					NetScript.eERROR ercode = SysManager.sNet.GetErrorCode();

					switch (ercode)
					{
						case NetScript.eERROR.SERVER://情報取得失敗
							{
								// Each path back to mode select fades in from black, since mode
								// select faded out on its way here.
								FadeManager.Set(Color.black, Color.clear, 0.5f);
								mWindowObject = Instantiate(Resources.Load("Menu/Prefabs/WindowLabelPrefab")) as GameObject;
								if (mWindowObject != null)
								{
									mRNo1 = (int)eEventCkR1.R1_EVNT_ERR0____;
									mHitBan.SetActive(true);
									WindowLabel wl = mWindowObject.GetComponent<WindowLabel>();
									string str = Localization.Get("MENTE_2");
									wl.SetLabelString(str);
									mWindowBaseScript = wl;
								}
								else
								{
									mRNo0 = eRNo0.R0_MODE_SEL;
									mRNo1 = (int)eModeSelR1.R1_MSEL_INIT____;
									////////////////////
									SysManager.sGameSubMode = SysManager.eGAMESUBMODE.VS_COM;
									////////////////////
									mHitBan.SetActive(false);
								}
							}
							break;
						case NetScript.eERROR.NONE://情報取得成功
							{
								if (SysManager.sEvent == 0) //イベントがなくなった
								{
									mEvent.SetActive(false);
									FadeManager.Set(Color.black, Color.clear, 0.5f);
									mRNo0 = eRNo0.R0_MODE_SEL;
									mRNo1 = (int)eModeSelR1.R1_MSEL_INIT____;
									////////////////////
									SysManager.sGameSubMode = SysManager.eGAMESUBMODE.VS_COM;
									////////////////////
									mHitBan.SetActive(false);
									break;
								}
								mRNo1 = (int)eEventCkR1.R1_EVNT_FINISH__;
							}
							break;
						default://通信失敗
							{
								FadeManager.Set(Color.black, Color.clear, 0.5f);
								mWindowObject = Instantiate(Resources.Load("Menu/Prefabs/WindowLabelPrefab")) as GameObject;
								if (mWindowObject != null)
								{
									mRNo1 = (int)eEventCkR1.R1_EVNT_ERR0____;
									mHitBan.SetActive(true);
									WindowLabel wl = mWindowObject.GetComponent<WindowLabel>();
									string str = Localization.Get("NEED_CONNECT");
									wl.SetLabelString(str);
									mWindowBaseScript = wl;
								}
								else
								{
									mRNo0 = eRNo0.R0_MODE_SEL;
									mRNo1 = (int)eModeSelR1.R1_MSEL_INIT____;
									////////////////////
									SysManager.sGameSubMode = SysManager.eGAMESUBMODE.VS_COM;
									////////////////////
									mHitBan.SetActive(false);
								}
							}
							break;
					}
				}
				break;
			// After the error message closes, mode select is re-entered with its full init,
			// including its fade-in.
			case eEventCkR1.R1_EVNT_ERR0____:
				if (mWindowBaseScript.IsDead())
				{
					mWindowObject.SetActive(false);
					Destroy(mWindowObject);
					mWindowObject = null;
					mWindowBaseScript = null;
					mRNo0 = eRNo0.R0_MODE_SEL;
					mRNo1 = (int)eModeSelR1.R1_MSEL_INIT____;
					////////////////////
					SysManager.sGameSubMode = SysManager.eGAMESUBMODE.VS_COM;
					////////////////////
					mHitBan.SetActive(false);
				}
				break;
			case eEventCkR1.R1_EVNT_FINISH__:
				toGame();
			break;
			default:break;
		}
	}
	////////////////////////////////////////////////////////////////////////////////

	private void toGame()
	{
		// Sets the game mode from mRNo0 and hands over to the next menu. For the vs game, a
		// non-zero mRNo1 (1 from a Bluetooth match) means a friend match, and 0 (from the
		// difficulty OK) a computer match that also takes mDiffIx. The default case covers
		// R0_TOSINGLE: it resets single-play score and progress and sets sSingleRoot with
		// Random.Range(0, 4), an integer from 0 to 3.
		if(mMenuManagerScript != null)
		{
			switch(mRNo0)
			{
			case eRNo0.R0_TO_VS___:
				SysManager.sGameMode = SysManager.eGAMEMODE.VS;
				if(mRNo1 != 0)		SysManager.sGameSubMode = SysManager.eGAMESUBMODE.VS_FRIEND;
				else
				{
					SysManager.sGameSubMode = SysManager.eGAMESUBMODE.VS_COM;
					SysManager.sDiffIndex = mDiffIx;
				}

				SysManager.sUINo = MenuManager.eMENUUI.MENU_CHAR_SEL_;//SelectCharへ遷移
				MenuManager.GotoNextUI(gameObject, MenuManager.eMENUUI.MENU_CHAR_SEL_);
				break;
			case eRNo0.R0_TO_CHALG:
				SysManager.sGameMode = SysManager.eGAMEMODE.CHALLENGE;
				SysManager.sGameSubMode = SysManager.eGAMESUBMODE.CHALLENGE_NORMAL;

				SysManager.sUINo = MenuManager.eMENUUI.MENU_CHLNG_ARS;
				MenuManager.GotoNextUI(gameObject, MenuManager.eMENUUI.MENU_CHLNG_ARS);
				break;
			case eRNo0.R0_TO_EVENT:
				SysManager.sGameMode = SysManager.eGAMEMODE.CHALLENGE;
				SysManager.sGameSubMode = SysManager.eGAMESUBMODE.CHALLENGE_EVENT;

				SysManager.sUINo = MenuManager.eMENUUI.MENU_CHLNG_ARS;
				MenuManager.GotoNextUI(gameObject, MenuManager.eMENUUI.MENU_CHLNG_ARS);
				break;
			default:
				SysManager.sGameMode = SysManager.eGAMEMODE.SINGLE;
				SysManager.sDiffIndex = mDiffIx;
				SysManager.sScore = 0;
				SysManager.sSingleNoLose = true;
				SysManager.sSingleIndex = 0;
				SysManager.sSingleRoot = (short)UnityEngine.Random.Range(0, 4);
				SysManager.sUINo = MenuManager.eMENUUI.MENU_CHAR_SEL_;//SelectCharへ遷移
				MenuManager.GotoNextUI(gameObject, MenuManager.eMENUUI.MENU_CHAR_SEL_);
				break;
			}
		}
		// Both player IDs are reset and Term runs even when no menu manager script is set.
		SysManager.sPlayer[0].miPlID = SysManager.ePlID.ID_BIMAX_FLAME;
		SysManager.sPlayer[1].miPlID = SysManager.ePlID.ID_BIMAX_FLAME;
		Term();
		mRNo0 = eRNo0.R0_DEADWAIT;
	}

	/// <summary>
	/// Hands over to the shop menu and releases this screen the same way toGame does.
	/// </summary>
	private void toShop()
	{
		SysManager.sUINo = MenuManager.eMENUUI.MENU_SHOP_____;
		MenuManager.GotoNextUI(gameObject, MenuManager.eMENUUI.MENU_SHOP_____);
		Term();
		mRNo0 = eRNo0.R0_DEADWAIT;
	}

	/// <summary>
	/// Hides the ID label when sPersonID is negative; otherwise shows it zero-padded to nine
	/// digits, for example 42 as 000000042.
	/// </summary>
	private void dispUserID()
	{
		if (SysManager.sPersonID < 0)
		{
			if (mUserID != null) mUserID.SetActive(false);
		}
		else
		{
			if (mUserID != null) mUserID.SetActive(true);
			if (mUserIDText != null) mUserIDText.text = SysManager.sPersonID.ToString("D9");
		}
	}

	/// <summary>
	/// Handles messages of the form T,word[,value]. Anything not starting with T is ignored. yes,
	/// no and errver set the reply flags read by MATCH_11. version stores the third field as the
	/// peer version read by MATCH_40; for example, "T,version,X" sets mVsVer to X.
	/// </summary>
	private void onBluetoothReceiveMessage(string message)
	{
		if (message[0] != 'T') return;
		
		string[] services = message.Split(new char[]{','});
		if (services[1] == "yes")			mReplyYes = true;
		else if (services[1] == "no")		mReplyNo = true;
		else if (services[1] == "errver")	mReplyVerErr = true;
		else if (services[1] == "version")	mVsVer = services[2];
	}
	
	/// <summary>
	/// Marks the host's listening as ended; MATCH_01 reports an error for a host once this is
	/// false.
	/// </summary>
	private void onBluetoothListeningCanceled()
	{
		mDiscovering = false;
	}
	
	private void onBluetoothAdapterDisabled()
	{
		mBluetoothDisable = true;
	}
	
	/// <summary>
	/// The client connects to the first device discovery reports and marks a connect in progress,
	/// which keeps MATCH_01 from treating the end of discovery as an error.
	/// </summary>
	private void onBluetoothDiscoveryDeviceFound(string deviceinfo)
	{
		BluetoothDeviceInfo info = new BluetoothDeviceInfo(deviceinfo);
		mBluetoothManager.connect(info.mAddress);
		mConnecting = true;
	}
	
	/// <summary>
	/// Removes a device that became unavailable from the friend list, but only when the open popup
	/// has a VSFriendDisp component.
	/// </summary>
	private void onBluetoothDiscoveryDeviceUnavailable(string deviceinfo)
	{
		VSFriendDisp vs = (mWindowObject.GetComponent<VSFriendDisp>());
		if (vs == null) return;
		
		BluetoothDeviceInfo info = new BluetoothDeviceInfo(deviceinfo);
		vs.RemoveFriend(info.mName, info.mAddress);
	}
	
	/// <summary>
	/// MATCH_01 uses this to detect that discovery has ended.
	/// </summary>
	private void onBluetoothDiscoveryFinished()
	{
		mDiscovering = false;
	}
	
	/// <summary>
	/// Records the connecting peer's name and address; mVsName fills the # in the OFFER and OFFERED
	/// texts.
	/// </summary>
	private void onBluetoothClientConnected(string deviceinfo)
	{
		BluetoothDeviceInfo info = new BluetoothDeviceInfo(deviceinfo);
		mVsName = info.mName;
		mVsAddr = info.mAddress;
	}
	
	/// <summary>
	/// Records the server's name and address in the same way and ends the connect attempt.
	/// </summary>
	private void onBluetoothConnectedToServer(string deviceinfo)
	{
		BluetoothDeviceInfo info = new BluetoothDeviceInfo(deviceinfo);
		mVsName = info.mName;
		mVsAddr = info.mAddress;

		mConnecting = false;
	}
	
	/// <summary>
	/// A failed connect restarts discovery and marks it running again, so MATCH_01 keeps waiting
	/// instead of reporting an error.
	/// </summary>
	private void onBluetoothConnectToServerFailed(string deviceinfo)
	{
		mBluetoothManager.restartDiscovery();
		mConnecting = false;
		mDiscovering = true;
	}
}
