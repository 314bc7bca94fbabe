/*
 * Runs the after-fight screen as a state machine. Awake finds the panels and labels, and Start
 * blocks input and fades in from black. The first Update calls init, which reads the current menu
 * id and shows the matching panel. From then on, Update only runs the timed states; the button
 * handlers decide the next screen from mbWin and SysManager's ladder index. gotoNext records that
 * choice and blocks input, and termMove then fades to black, releases any child window and hands
 * over to MenuManager.GotoNextUI. Scores, counters and results are read from and written to
 * SysManager's static fields.
 */
using UnityEngine;

//
// 試合後の画面
//		Menu/Prefabs/DemoGame	(MENU_RESULT_S_, MENU_WIN_TALK_, MENU_CONTINUE_, MENU_RESULT_C_, MENU_CONGRATUL)
//
// Single play: the result and score, then the next ladder fight (MENU_VS_DISP__) until all
// ciSINGLE_EM_MAX are beaten, then the congratulation and the staff roll; a lost fight asks to
// continue. Versus: the result, then the versus menu. Challenge: the result, then
// the map's post-battle demo (a win) or the map; an event win is first reported to the server,
// and the prize its reply gives is shown. Every finished play is counted for the server.
//
public class DemoGame : WindowBaseScript
{
	// コンティニューの待ち時間(秒)
	private const int cCONTINUE_TIME = 10;

	//--------------------------------------
	private enum eRNo0
	{
		R0_INIT____ = 0,
		R0_RESULT_S,	// シングルリザルト
		R0_CONTINUE,	// コンティニュー
		R0_CONGRAT_,	// コングラチュレーション
		R0_STAFF___,	// スタッフロール
		R0_WIN_TALK,	// 対戦リザルト
		R0_RESULT_C,	// チャレンジリザルト
		R0_EVENTWIN,	// イベント勝利の通知
		R0_TERM____,	// 次の画面へ
		R0_DEADWAIT,
	}

	/// <summary>
	/// mRNo0 chooses what Update runs. mRNo1 is the sub-step inside eventWin, staffRoll and
	/// termMove, and every switch into those states resets it to 0.
	/// </summary>
	private eRNo0		mRNo0;
	private int			mRNo1;
	private float		mTimer;
	private int			mCount;
	/// <summary>
	/// Set by the three result methods and read later by PressOkButton to choose the next screen.
	/// </summary>
	private bool		mbWin;
	private MenuManager.eMENUUI	mNextUINo;

	/// <summary>
	/// While this blocker is active, both press handlers return at once. It is on from Start until
	/// init, from gotoNext onward, during the event-win wait and during the staff roll.
	/// </summary>
	private GameObject	mHitBan;
	private GameObject	mResult;
	private GameObject	mContinue;
	private GameObject	mCongratul;
	private UILabel		mResultTitle;
	private UILabel		mResultScore;
	private UILabel		mResultDetail;
	private UISprite[]	mFace = new UISprite[2];
	private UILabel[]	mName = new UILabel[2];
	private UILabel		mCountLabel;
	private UILabel		mCongratScore;

	/// <summary>
	/// A child window loaded from Resources (the prize display or the staff roll); term destroys
	/// it.
	/// </summary>
	private GameObject			mWindowObject;
	private WindowBaseScript	mWindowBaseScript;

	//--------------------------------------
	void Awake()
	{
		// These paths must match the prefab: if a child is missing, Find returns null and the
		// .gameObject access throws.
		mHitBan = transform.Find("Panel/hit_ban").gameObject;
		mResult = transform.Find("Panel/Result").gameObject;
		mContinue = transform.Find("Panel/Continue").gameObject;
		mCongratul = transform.Find("Panel/Congratul").gameObject;
		mResultTitle = transform.Find("Panel/Result/title").gameObject.GetComponent<UILabel>();
		mResultScore = transform.Find("Panel/Result/score").gameObject.GetComponent<UILabel>();
		mResultDetail = transform.Find("Panel/Result/detail").gameObject.GetComponent<UILabel>();
		// Slot i is child p(i+1) and shows SysManager.sPlayer[i] in dispResult.
		for(int i = 0; i < 2; i++)
		{
			string p = "Panel/Result/p" + (i + 1).ToString();
			mFace[i] = transform.Find(p + "/face").gameObject.GetComponent<UISprite>();
			mName[i] = transform.Find(p + "/name").gameObject.GetComponent<UILabel>();
		}
		mCountLabel = transform.Find("Panel/Continue/count").gameObject.GetComponent<UILabel>();
		mCongratScore = transform.Find("Panel/Congratul/score").gameObject.GetComponent<UILabel>();
		transform.Find("Panel/Continue/title").gameObject.GetComponent<UILabel>().text = Localization.Get("CONTINUE_Q");
		transform.Find("Panel/Congratul/title").gameObject.GetComponent<UILabel>().text = Localization.Get("CONGRATULATION");
	}

	//--------------------------------------
	void Start()
	{
		mRNo0 = eRNo0.R0_INIT____;
		mRNo1 = 0;
		mHitBan.SetActive(true);
		mResult.SetActive(false);
		mContinue.SetActive(false);
		mCongratul.SetActive(false);
		// Fades in only when the screen is fully black, which is what the previous screen's
		// termMove leaves behind.
		if(FadeManager.GetCurrntColor() == Color.black)
		{
			FadeManager.Set(Color.black, Color.clear, 0.5f);
		}
	}

	//--------------------------------------
	void Update()
	{
		// The remaining states wait for a button press, or for nothing in R0_DEADWAIT.
		switch(mRNo0)
		{
		case eRNo0.R0_INIT____:
			init();
			break;
		case eRNo0.R0_CONTINUE:
			continueMove();
			break;
		case eRNo0.R0_STAFF___:
			staffRoll();
			break;
		case eRNo0.R0_EVENTWIN:
			eventWin();
			break;
		case eRNo0.R0_TERM____:
			termMove();
			break;
		default:
			break;
		}
	}

	//--------------------------------------
	void OnDestroy()
	{
		term();
	}

	//======================================
	// 入力
	//======================================
	// OK (リザルト、コングラチュレーション)
	public void PressOkButton()
	{
		if(mHitBan.activeSelf) return;

		switch(mRNo0)
		{
		case eRNo0.R0_RESULT_S:
			MenuManager.MenuSEDecide();
			// With ciSINGLE_EM_MAX of 8, for example, a win at index 7 gives 7 + 1 >= 8, which
			// leads to the congratulation; a win at index 6 moves on to index 7.
			if(!mbWin)
			{
				gotoNext(MenuManager.eMENUUI.MENU_CONTINUE_);
			}
			else if(SysManager.sSingleIndex + 1 >= SysManager.ciSINGLE_EM_MAX)
			{
				// 全員倒した
				countSingle();
				gotoNext(MenuManager.eMENUUI.MENU_CONGRATUL);
			}
			else
			{
				SysManager.sSingleIndex++;
				gotoNext(MenuManager.eMENUUI.MENU_VS_DISP__);
			}
			break;
		case eRNo0.R0_CONGRAT_:
			MenuManager.MenuSEDecide();
			// The staff roll runs inside this screen rather than through gotoNext, so input stays
			// blocked until staffRoll leaves for the title.
			mHitBan.SetActive(true);
			mCongratul.SetActive(false);
			mRNo0 = eRNo0.R0_STAFF___;
			mRNo1 = 0;
			break;
		case eRNo0.R0_WIN_TALK:
			MenuManager.MenuSEDecide();
			// A friend match goes back to the versus menu too: Title's MENU_MATCHING_ entry starts
			// at MATCH_00 as a host on both sides; from the menu the players choose host or join again.
			gotoNext(MenuManager.eMENUUI.MENU_MODE_SEL2);
			break;
		case eRNo0.R0_RESULT_C:
			MenuManager.MenuSEDecide();
			// Only a win goes to the post-battle demo, which marks the stage cleared and gives the
			// rewards; a loss goes back to the map.
			gotoNext(mbWin ? MenuManager.eMENUUI.MENU_CHLNG_NXT : MenuManager.eMENUUI.MENU_CHLNG_MAP);
			break;
		default:
			break;
		}
	}

	// コンティニュー (ボタン名に"no"でやめる)
	public void PressContinueButton(GameObject btn)
	{
		if(mHitBan.activeSelf) return;
		if(mRNo0 != eRNo0.R0_CONTINUE) return;

		// Any button whose name contains "no" anywhere counts as quitting; a null button counts as
		// continuing.
		if(btn != null && btn.name.IndexOf("no") >= 0)
		{
			MenuManager.MenuSECancel();
			continueEnd();
		}
		else
		{
			MenuManager.MenuSEDecide2();
			// A continue starts a new credit: the score restarts against the same opponent.
			SysManager.sScore = 0;
			SysManager.sSingleNoLose = false;
			gotoNext(MenuManager.eMENUUI.MENU_VS_DISP__);
		}
	}

	//======================================
	// 状態
	//======================================
	void init()
	{
		// Uses the menu manager's current id when there is one, else the id stored by the last
		// termMove.
		MenuManager.eMENUUI ui = SysManager.sUINo;
		if(mMenuManagerScript != null)
		{
			ui = mMenuManagerScript.GetNowMenuID();
		}
		mHitBan.SetActive(false);
		switch(ui)
		{
		case MenuManager.eMENUUI.MENU_RESULT_S_:
			resultSingle();
			break;
		case MenuManager.eMENUUI.MENU_CONTINUE_:
			mContinue.SetActive(true);
			// Counts down from 10; continueMove takes one off per elapsed second.
			mCount = cCONTINUE_TIME;
			mTimer = 0.0f;
			mCountLabel.text = mCount.ToString();
			MenuManager.MenuSECountDown();
			mRNo0 = eRNo0.R0_CONTINUE;
			break;
		case MenuManager.eMENUUI.MENU_CONGRATUL:
			mCongratul.SetActive(true);
			mCongratScore.text = SysManager.sScore.ToString();
			mRNo0 = eRNo0.R0_CONGRAT_;
			break;
		case MenuManager.eMENUUI.MENU_WIN_TALK_:
			resultVs();
			break;
		case MenuManager.eMENUUI.MENU_RESULT_C_:
			resultChallenge();
			break;
		default:
			// An id this screen doesn't handle leads straight to the title.
			gotoNext(MenuManager.eMENUUI.MENU_TITLE____);
			break;
		}
	}

	void resultSingle()
	{
		mbWin = ((SysManager.sResult & SysManager.eRESULT.WIN1P) != 0);
		if(mbWin)
		{
			// The fight's bonuses are added once, here.
			SysManager.sScore += SysManager.sResultHP + SysManager.sResultTime + SysManager.sResultPerfect;
			mResultDetail.text = "HP " + SysManager.sResultHP.ToString()
								+ "\nTIME " + SysManager.sResultTime.ToString()
								+ "\nPERFECT " + SysManager.sResultPerfect.ToString();
		}
		else
		{
			mResultDetail.text = string.Empty;
		}
		dispResult(mbWin ? "RESULT_WIN" : "RESULT_LOSE");
		mResultScore.text = SysManager.sScore.ToString();
		mRNo0 = eRNo0.R0_RESULT_S;
	}

	void resultVs()
	{
		// The client of a friend match plays sPlayer[1].
		int me = 0;
		if(SysManager.sGameSubMode == SysManager.eGAMESUBMODE.VS_FRIEND &&
			BluetoothManager.Instance != null && !BluetoothManager.Instance.isServer())
		{
			me = 1;
		}
		// me ^ 1 is the other slot (0 or 1). A win needs strictly more rounds, and a draw (equal
		// rounds) takes precedence in the title.
		mbWin = (SysManager.sPlayer[me].miWin > SysManager.sPlayer[me ^ 1].miWin);
		bool draw = (SysManager.sPlayer[0].miWin == SysManager.sPlayer[1].miWin);

		if(SysManager.sGameSubMode == SysManager.eGAMESUBMODE.VS_FRIEND)
		{
			// The sAdd counters and the NETACT_ADD flag mark the play for the server; SaveVar
			// stores the values.
			SysManager.sVSFriendCount++;
			SysManager.sAddVSFriendCount++;
			if(mbWin)
			{
				SysManager.sTotalWin++;
				SysManager.sAddTotalWin++;
			}
			SysManager.sNetAction |= (uint)SysManager.eNETACT.NETACT_ADD;
			SysManager.SaveVar();
		}
		dispResult(draw ? "RESULT_DRAW" : (mbWin ? "RESULT_WIN" : "RESULT_LOSE"));
		mResultScore.text = SysManager.sPlayer[0].miWin.ToString() + " - " + SysManager.sPlayer[1].miWin.ToString();
		mResultDetail.text = string.Empty;
		mRNo0 = eRNo0.R0_WIN_TALK;
	}

	void resultChallenge()
	{
		// A win is the absence of WIN2P, so a result carrying neither bit also counts as a win.
		mbWin = ((SysManager.sResult & SysManager.eRESULT.WIN2P) == 0);
		SysManager.sChallengeCount++;
		SysManager.sAddChallengeCount++;
		SysManager.sNetAction |= (uint)SysManager.eNETACT.NETACT_ADD;
		// The boost items were spent for this fight only.
		for(int i = 0; i < (int)SysManager.eUSEITEM.USE_MAX___; i++)
		{
			SysManager.sUseItem[i] = 0;
		}
		SysManager.SaveVar();

		dispResult(mbWin ? "RESULT_CLEAR" : "RESULT_FAILED");
		mResultScore.text = string.Empty;
		mResultDetail.text = ChallengeMode.GetClearRuleStr(SysManager.sChallengeInfo.muiClear, SysManager.sChallengeInfo.muiPlSet0, SysManager.sChallengeInfo.muiPlSet1);
		mRNo0 = eRNo0.R0_RESULT_C;
		if(mbWin && SysManager.sGameSubMode == SysManager.eGAMESUBMODE.CHALLENGE_EVENT)
		{
			// OK waits for the reply, which adds the event's prize.
			mHitBan.SetActive(true);
			SysManager.sNet.Clear();
			SysManager.sNet.SendEventBattleWin(SysManager.sEventEnemyInfo.mId);
			SysManager.sLoadIndicator.SetLoadingIndicator();
			mRNo0 = eRNo0.R0_EVENTWIN;
			mRNo1 = 0;
		}
	}

	// イベント勝利: 返事を待ち、賞品があれば表示
	void eventWin()
	{
		// Step 0 waits for the reply, step 1 waits for the prize window to close, and step 2
		// clears up and returns to R0_RESULT_C so OK works.
		switch(mRNo1)
		{
		case 0:
			if(SysManager.sNet.GetSendStatus() != NetScript.eSTATUS.DONE) break;
			SysManager.sLoadIndicator.StopLoadingIndicator();
			// Set to 2 first, so an error or a reply with no prizes goes straight to clean-up; the
			// first prize changes it to 1.
			mRNo1 = 2;
			// A network error leaves the result as it is.
			if(SysManager.sNet.GetErrorCode() != NetScript.eERROR.NONE) break;
			SysManager.SaveVar();
			// The item slots; slot 5 is a fighter, not an item icon.
			for(int i = 0; i < 5; i++)
			{
				// -1 marks an empty slot. The window is created at the first filled slot and
				// reused for the rest.
				if(SysManager.sEventItemInfo.mKind[i] == -1) continue;
				if(mWindowObject == null)
				{
					mWindowObject = Instantiate(Resources.Load("Menu/Prefabs/Challenge/GetItemDispPrefab")) as GameObject;
					mWindowBaseScript = mWindowObject.GetComponent<WindowBaseScript>();
					mRNo1 = 1;
				}
				ChallengeMode.PRIZEINFO info = new ChallengeMode.PRIZEINFO();
				info.mKind = 1;
				info.mPtr = SysManager.sEventItemInfo.mKind[i];
				info.mNum = SysManager.sEventItemInfo.mCount[i];
				mWindowObject.GetComponent<ChallengeGetItemDisp>().GetItemListAdd(i, info);
			}
			break;
		case 1:
			if(mWindowBaseScript.IsDead())
			{
				mRNo1++;
			}
			break;
		case 2:
			term();
			mHitBan.SetActive(false);
			mRNo0 = eRNo0.R0_RESULT_C;
			break;
		}
	}

	void continueMove()
	{
		mTimer += Time.deltaTime;
		if(mTimer < 1.0f) return;
		// Subtracting keeps the remainder: after a 1.3 s frame the count drops once and 0.3 s
		// carries over. At most one second is counted per frame.
		mTimer -= 1.0f;
		mCount--;
		mCountLabel.text = mCount.ToString();
		if(mCount <= 0)
		{
			// Running out of time ends the same way as pressing "no".
			continueEnd();
		}
		else
		{
			MenuManager.MenuSECountDown();
		}
	}

	void continueEnd()
	{
		countSingle();
		gotoNext(MenuManager.eMENUUI.MENU_TITLE____);
	}

	void staffRoll()
	{
		switch(mRNo1)
		{
		case 0:
			mWindowObject = Instantiate(Resources.Load("Menu/Prefabs/StaffRollPrefab")) as GameObject;
			if(mWindowObject != null)
			{
				mWindowBaseScript = mWindowObject.GetComponent<WindowBaseScript>();
			}
			// If the prefab doesn't load or has no WindowBaseScript, step 2 goes straight to the
			// title.
			mRNo1 = (mWindowBaseScript != null) ? 1 : 2;
			break;
		case 1:
			if(mWindowBaseScript.IsDead())
			{
				mRNo1++;
			}
			break;
		case 2:
			gotoNext(MenuManager.eMENUUI.MENU_TITLE____);
			break;
		}
	}

	void termMove()
	{
		switch(mRNo1)
		{
		case 0:
			mRNo1++;
			// Step 0 starts a fade to black unless the screen is already black. Step 1 waits for
			// the fade, then makes the switch once.
			if(FadeManager.GetCurrntColor() != Color.black)
			{
				FadeManager.Set(Color.clear, Color.black, 0.5f);
			}
			break;
		case 1:
			if(FadeManager.IsFinished())
			{
				mRNo1++;
				term();
				// R0_DEADWAIT makes Update do nothing more while MenuManager replaces this screen.
				mRNo0 = eRNo0.R0_DEADWAIT;
				SysManager.sUINo = mNextUINo;
				MenuManager.GotoNextUI(gameObject, mNextUINo);
			}
			break;
		}
	}

	//======================================
	// 処理
	//======================================
	void gotoNext(MenuManager.eMENUUI next)
	{
		// The switch itself waits for termMove, so no press can act while the fade runs.
		mHitBan.SetActive(true);
		mNextUINo = next;
		mRNo0 = eRNo0.R0_TERM____;
		mRNo1 = 0;
	}

	// シングルを1回遊んだ (クリア、またはやめた)
	void countSingle()
	{
		// Called after the congratulation and when the player quits at the continue screen, so
		// each single run is counted once, on either path.
		SysManager.sSingleCount++;
		SysManager.sAddSingleCount++;
		SysManager.sNetAction |= (uint)SysManager.eNETACT.NETACT_ADD;
		SysManager.SaveVar();
	}

	void dispResult(string key)
	{
		mResult.SetActive(true);
		mResultTitle.text = Localization.Get(key);
		for(int i = 0; i < 2; i++)
		{
			if(mMenuManagerScript != null)
			{
				mFace[i].atlas = mMenuManagerScript.GetMenuPlIconAtlas();
			}
			// The ID is padded to four digits: ID 12 gives "ico_pl0012".
			mFace[i].spriteName = "ico_pl" + ((int)SysManager.sPlayer[i].miPlID).ToString("D4");
			mName[i].text = CharSel.charName(SysManager.sPlayer[i].miPlID);
		}
	}

	void term()
	{
		// Called from eventWin, termMove and OnDestroy; the null check makes repeated calls
		// harmless. SetActive(false) hides the window at once, because Destroy takes effect only
		// at the end of the frame.
		if(mWindowObject != null)
		{
			mWindowObject.SetActive(false);
			Destroy(mWindowObject);
			mWindowObject = null;
			mWindowBaseScript = null;
		}
	}
}
