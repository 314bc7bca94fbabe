/*
 * Runs an options window with four panels: a menu showing the player's icon, win counts and a
 * Facebook connect/logout button, an icon picker, a Facebook login step, and an error panel.
 * Update runs one handler per frame, chosen by the top-level state mRNo0, and each handler steps
 * mRNo1 through its own sub-state enum. Button callbacks only set mRNo1, mNextRNo0 and mNextRNo1,
 * and the handlers make the switch on a later frame. mHitBan is shown while a switch is pending,
 * and the Press* callbacks ignore taps while it is active. Awake looks up the child objects, Start
 * builds the icon grid, and term destroys the grid and sends a changed icon.
 */
using UnityEngine;

//============================================================================
//============================================================================
public class OptionFacebook : MonoBehaviour
{
	/// <summary>
	/// Top-level state that Update switches on. Its default of 0 is OPFB_R0_MENU, so the menu opens
	/// first.
	/// </summary>
	private eRNo0 mRNo0;
	/// <summary>
	/// Target that the menu's FINISH_0 step jumps to. PressIconSelect and PressFBConnect set it
	/// together with mNextRNo1.
	/// </summary>
	private eRNo0 mNextRNo0 = eRNo0.OPFB_R0_MENU;
	/// <summary>
	/// Sub-state within the current mRNo0. It is stored as an int so that it can hold whichever
	/// sub-state enum matches mRNo0.
	/// </summary>
	private int mRNo1;
	private int mNextRNo1;

	private WindowSimple mWindowSimple;
	private GameObject mMenu;
	private UISprite mMenuIcon;
	private GameObject mIconSelect;
	private GameObject mErrDisp;
	private UIScrollView mScrollView;
	private GameObject mGridObject;
	private UIGrid mGrid;
	/// <summary>
	/// Number of icon IDs that Start scans. It also sizes mSelIDTbl and mPlIconPrefab.
	/// </summary>
	private const int cPlIconMax = 39;
	private const int cIconW = 94;
	/// <summary>
	/// Compacted list of selectable icon IDs, with -1 in the unused slots at the end. A slot's
	/// index is also its grid position and its GameObject name.
	/// </summary>
	private int[] mSelIDTbl = new int[cPlIconMax];
	/// <summary>
	/// Icon objects built by Start. They are parallel to mSelIDTbl by index and are destroyed by
	/// term.
	/// </summary>
	private GameObject[] mPlIconPrefab = new GameObject[cPlIconMax];
	private UILabel mUserNameLabel;
	private GameObject mScrollBarObj;
	/// <summary>
	/// Icon chosen in the picker. It is written to SysManager.sIconID only by the OK button.
	/// </summary>
	private int mSelIconID;
	/// <summary>
	/// Icon in use when the window opened. term compares it with sIconID to decide whether to send
	/// the icon over the network.
	/// </summary>
	private int mOldIconID;

	private GameObject mPanel;
	private GameObject mStrConnect;
	private GameObject mStrLogOut;

	/// <summary>
	/// Input blocker. The Press* callbacks act only while it is inactive.
	/// </summary>
	private GameObject mHitBan;

	private MenuManager mMenuManagerScript = null;

	//--------------------------------------
	private enum eRNo0
	{
		OPFB_R0_MENU = 0,
		OPFB_R0_ICON,
		OPFB_R0_CNCT,

		OPFB_R0_ERR_,

		/// <summary>
		/// Final state. It is entered when Start finds an object missing or when the window is
		/// dead.
		/// </summary>
		OPFB_R0_TERM,
	}

	//--------------------------------------
	private enum eMenuR1
	{
		/// <summary>
		/// INIT_0 shows the menu, INIT_1 waits for the window to reach its move state, SELECT idles
		/// until a button is pressed, and FINISH_0 jumps to mNextRNo0 and mNextRNo1.
		/// </summary>
		R1_MENU_INIT_0__ = 0,
		R1_MENU_INIT_1__,

		R1_MENU_SELECT__,

		R1_MENU_FINISH_0,

		R1_MENU_MAX_____,
	}

	//--------------------------------------
	private enum eIconSelR1
	{
		R1_SEL_INIT_0__ = 0,

		R1_SEL_SELECT__,

		R1_SEL_FINISH_0,

		R1_SEL_MAX_____,
	}

	//--------------------------------------
	private enum eCnctR1
	{
		R1_CNCT_INIT_0__ = 0,
		R1_CNCT_LOGIN_0_,
		R1_CNCT_LOGIN_1_,
		R1_CNCT_LOGIN_2_,

		R1_CNCT_MAX_____,
	}

	//--------------------------------------
	private enum eR1Err
	{
		ERR_INIT0 = 0,

		ERR_WAIT0,

		ERR_TERM0,
		ERR_TERM1,
	}
	//--------------------------------------
	void Start ()
	{
		mRNo1 = 0;

		bool b_error_w = false;
		// If any object looked up in Awake is missing, the window goes straight to TERM and no
		// icons are built.
		if(mWindowSimple == null || mMenu == null || mIconSelect == null || mHitBan == null ||
			mScrollView == null || mGridObject == null || mPanel == null ||
			mScrollBarObj == null || mErrDisp == null)
		{
			b_error_w = true;
		}
		if(b_error_w)
		{
			mRNo0 = eRNo0.OPFB_R0_TERM;
			return;
		}

		mMenu.SetActive(false);
		mIconSelect.SetActive(false);
		mErrDisp.SetActive(false);
		mHitBan.SetActive(true);

		if(mMenuIcon != null)
		{
			// mMenuManagerScript is read here without a null check, so SetMenuManager is expected
			// to be called before Start.
			mMenuIcon.atlas = mMenuManagerScript.GetMenuPlIconAtlas();
		}
		setMenuIcon();

		//--------------
		SwitchFacebookButton(FacebookManager.Instance.IsLoggedIn);

		//--------------
		if(mUserNameLabel != null)
		{
			// The placeholder stays until the SDK is initialised, the player is logged in and the
			// name fetch has finished.
			mUserNameLabel.text = "USER NAME";
			if(FacebookManager.Instance.IsSDKInit && FacebookManager.Instance.IsLoggedIn && !FacebookManager.Instance.IsGetNameWait)
			{
				mUserNameLabel.text = FacebookManager.Instance.UserName;		// 本名
			}
		}

		//--------------
		GameObject win_g = base.transform.Find("Panel/bg/Menu/total").gameObject;
		UILabel labelwk;
		string move_sentence;
		if(win_g != null)
		{
			labelwk = win_g.GetComponent<UILabel>();
			if(labelwk != null)
			{
				move_sentence = Localization.Get("OP_FB_WINS");
				if(move_sentence != null)
				{
					// "#" in the localized text is replaced by the total win count.
					move_sentence = move_sentence.Replace("#", SysManager.sTotalWin.ToString());
					labelwk.text = move_sentence;
				}
			}
		}
		win_g = base.transform.Find("Panel/bg/Menu/next").gameObject;
		if(win_g != null)
		{
			labelwk = win_g.GetComponent<UILabel>();
			if(labelwk != null)
			{
				move_sentence = Localization.Get("OP_FB_NEXT");
				if(move_sentence != null)
				{
					int next_prize = SysManager.CountWinPrize();
					// CountWinPrize gives the next prize index. Once it reaches ciVSPRIZE_MAX,
					// there is no next prize and the label is left blank.
					if(next_prize >= SysManager.ciVSPRIZE_MAX)
					{
						labelwk.text = string.Empty;
					}
					else
					{
						// Remaining wins are the threshold minus the current wins. For example, a
						// threshold of 50 with 42 wins shows 8, and with 55 wins the value is
						// clamped to 0.
						int vw = Title.vsPrizeTbl[next_prize, 0] - SysManager.sTotalWin;
						if(vw < 0)
						{
							vw = 0;
						}
						move_sentence = move_sentence.Replace("#", vw.ToString());
						labelwk.text = move_sentence;
					}
				}
			}
		}

		//--------------
		int nwk0;
		for(nwk0 = 0; nwk0<cPlIconMax; nwk0++)
		{
			mSelIDTbl[nwk0] = -1;
			mPlIconPrefab[nwk0] = null;
		}

		mOldIconID = mSelIconID = SysManager.sIconID;
		int tbl_cnt = 0;
		// Packs the selectable IDs to the front of the table. For example, if only 0, 3 and 7 are
		// selectable, the table becomes {0,3,7,-1,...}.
		for(nwk0 = 0; nwk0<cPlIconMax; nwk0++)
		{
			if(SysManager.GetSaveSelableID((ushort)nwk0) != 0)
			{
				mSelIDTbl[tbl_cnt] = nwk0;
				tbl_cnt++;
			}
		}

		int cwk = 0;
		for(nwk0 = 0; nwk0<cPlIconMax; nwk0++)
		{
			if(mSelIDTbl[nwk0] != -1)
			{
				// cwk counts the objects built so far. It becomes each object's name and its slot
				// in mPlIconPrefab.
				mPlIconPrefab[cwk] = NGUITools.AddChild(mGridObject, (GameObject)Resources.Load("Menu/Prefabs/PlIconPrefab"));
				if(mPlIconPrefab[cwk] != null)
				{
					GameObject my_obj = mPlIconPrefab[cwk];
					my_obj.name = cwk.ToString();		// 選択肢テーブルのid

					UISprite us = my_obj.GetComponent<UISprite>();

					// The lock overlay is hidden, because every listed icon passed the selectable
					// check above.
					GameObject lock_obj = my_obj.transform.Find("lock").gameObject;
					UISprite ls;
					if(lock_obj != null)
					{
						ls = lock_obj.GetComponent<UISprite>();
					}
					else
					{
						ls = null;
					}
					if(ls != null)
					{
						ls.enabled = false;
					}
					// personalfloorアイコン用の便宜措置
					UICenterOnClick uc = my_obj.GetComponent<UICenterOnClick>();
					if(uc != null)
					{
						UnityEngine.Object.Destroy(uc);
					}
					if(mMenuManagerScript != null)
					{
						us.atlas = mMenuManagerScript.GetMenuPlIconAtlas();
					}
					// The sprite name is "ico_pl" plus the ID padded to four digits, so ID 7
					// becomes "ico_pl0007".
					us.spriteName = "ico_pl" + mSelIDTbl[cwk].ToString("D4");
					us.width = cIconW;
					us.height = cIconW;
					// The icon currently in use is drawn white and every other icon gray.
					if(mSelIDTbl[cwk] != SysManager.sIconID)
					{
						us.color = Color.gray;
					}
					else
					{
						us.color = Color.white;
					}
					// Each icon's click runs PlIconTap.
					EventDelegate ed = new EventDelegate(this, "PlIconTap");
					ed.parameters[0] = new EventDelegate.Parameter(my_obj, nwk0.ToString());
					my_obj.GetComponent<UIEventTrigger>().onClick.Add(ed);
					cwk++;
				}
			}
		}
		if(mGrid != null)
		{
			mGrid.Reposition();
		}
		// The scroll bar is shown only when more than 10 icons were built.
		if(cwk > 10)
		{
			mScrollBarObj.SetActive(true);
		}
		else
		{
			mScrollBarObj.SetActive(false);
		}
	}
	//--------------------------------------
	void Awake ()
	{
		// Caches child objects by fixed hierarchy paths. Start then checks them before using them.
		mWindowSimple = GetComponent<WindowSimple>();
		mMenu = base.transform.Find("Panel/bg/Menu").gameObject;
		GameObject win_wk;
		if(mMenu != null)
		{
			win_wk = mMenu.transform.Find("icon").gameObject;
			mMenuIcon = win_wk.GetComponent<UISprite>();
		}
		//
		mIconSelect = base.transform.Find("Panel/bg/IconSel").gameObject;
		if(mIconSelect != null)
		{
			win_wk = mIconSelect.transform.Find("ScrollView").gameObject;
			if(win_wk != null)
			{
				mScrollView = win_wk.GetComponent<UIScrollView>();
				mGridObject = win_wk.transform.Find("Grid").gameObject;
				if(mGridObject != null)
				{
					mGrid = mGridObject.GetComponent<UIGrid>();
				}
			}
		}
		mStrConnect = base.transform.Find("Panel/bg/Menu/connect/str_connect").gameObject;
		mStrLogOut = base.transform.Find("Panel/bg/Menu/connect/str_logout").gameObject;
		//
		mErrDisp = base.transform.Find("Panel/bg/Err").gameObject;
		//
		win_wk = base.transform.Find("Panel/bg/Menu/name").gameObject;
		if(win_wk != null)
		{
			mUserNameLabel = win_wk.GetComponent<UILabel>();
		}
		mScrollBarObj = base.transform.Find("Panel/bg/IconSel/VerticalScrollBar").gameObject;

		mHitBan = base.transform.Find("Panel/hit_ban").gameObject;

		mPanel = base.transform.Find("Panel").gameObject;
	}
	//--------------------------------------
	void Update ()
	{
		switch(mRNo0)
		{
		case eRNo0.OPFB_R0_MENU:
			fbMenu();
			break;

		case eRNo0.OPFB_R0_ICON:
			fbIconSelect();
			break;

		case eRNo0.OPFB_R0_CNCT:
			fbConnect();
			break;

		case eRNo0.OPFB_R0_ERR_:
			friendErrDisp();
			break;

		case eRNo0.OPFB_R0_TERM:
			term();
			break;
		}
	}

	//--------------------------------------
	public void SetMenuManager(MenuManager mgrScr)
	{
		mMenuManagerScript = mgrScr;
	}

	//--------------------------------------
	public void PlIconTap(GameObject ix)
	{
		int id_wk;
		// The object's name is its index into mSelIDTbl, set in Start, and not the icon ID itself.
		if(int.TryParse(ix.gameObject.name, out id_wk))
		{
			MenuManager.MenuSEDecide();
			mSelIconID = mSelIDTbl[id_wk];
			// Paints every icon gray and then the picked one white, so exactly the choice stands
			// out.
			setIconGreyColor();
			setIconWhiteColor(mSelIconID);
		}
		else
		{
			Debug.Log("PlIconTap int.TryParse Error.(" + ix.gameObject.name + ").");
		}
	}

	public void PressIconSelect()
	{
		// Taps count only while the menu's SELECT step has the blocker off. The FINISH_0 step
		// moves to the icon picker on the next frame.
		if(mHitBan.activeSelf == false)
		{
			MenuManager.MenuSEDecide();
			mHitBan.SetActive(true);
			mRNo1 = (int)eMenuR1.R1_MENU_FINISH_0;
			mNextRNo0 = eRNo0.OPFB_R0_ICON;
			mNextRNo1 = (int)eIconSelR1.R1_SEL_INIT_0__;
		}
	}
	public void PressFBConnect()
	{
		if(mHitBan.activeSelf == false)
		{
			MenuManager.MenuSEDecide();
			mHitBan.SetActive(true);
			mRNo1 = (int)eMenuR1.R1_MENU_FINISH_0;
			// The login handler starts at INIT_0, which checks the SDK before anything else.
			mNextRNo0 = eRNo0.OPFB_R0_CNCT;
			mNextRNo1 = (int)eCnctR1.R1_CNCT_INIT_0__;
		}
	}
	public void PressIconOKButton()
	{
		if(mHitBan.activeSelf == false)
		{
			MenuManager.MenuSEDecide();
			mHitBan.SetActive(true);
			mRNo1 = (int)eIconSelR1.R1_SEL_FINISH_0;
			// Commits the choice. ResetPosition scrolls the list back, so the next opening starts
			// at the top.
			SysManager.sIconID = mSelIconID;
			mScrollView.ResetPosition();
		}
	}
	public void PressIconCancelButton()
	{
		if(mHitBan.activeSelf == false)
		{
			mHitBan.SetActive(true);
			mRNo1 = (int)eIconSelR1.R1_SEL_FINISH_0;
			// Discards the pick by restoring the saved icon.
			mSelIconID = SysManager.sIconID;
			mScrollView.ResetPosition();
			MenuManager.MenuSEDecide();
		}
	}
	public void PressErrOKButton()
	{
		if(mRNo0 == eRNo0.OPFB_R0_ERR_)
		{
			// Acts only while the error panel is waiting. The menu's INIT_0 step then hides the
			// error panel again.
			if(mRNo1 == (int)eR1Err.ERR_WAIT0)
			{
				MenuManager.MenuSEDecide();
				mRNo0 = eRNo0.OPFB_R0_MENU;
				mRNo1 = (int)eMenuR1.R1_MENU_INIT_0__;
				mHitBan.SetActive(true);
			}
		}
	}

	//--------------------------------------
	private void SwitchFacebookButton(bool state_w)
	{
		// Logged out shows the connect label, and logged in shows the logout label. fbMenu calls
		// this every frame, so the button follows login changes.
		if(state_w == false)
		{
			if(mStrConnect != null)
			{
				mStrConnect.SetActive(true);
			}
			if(mStrLogOut != null)
			{
				mStrLogOut.SetActive(false);
			}
		}
		else
		{
			if(mStrConnect != null)
			{
				mStrConnect.SetActive(false);
			}
			if(mStrLogOut != null)
			{
				mStrLogOut.SetActive(true);
			}
		}
	}

	//--------------------------------------
	private void setMenuIcon()
	{
		if(mMenuIcon != null)
		{
			mMenuIcon.spriteName = "ico_pl" + SysManager.sIconID.ToString("D4");
		}
	}

	//--------------------------------------
	private void setIconWhiteColor(int pl_id)
	{
		GameObject prefab_obj;
		UISprite sprite;
		int nwk0;
		// Looks up pl_id in mSelIDTbl and relies on mPlIconPrefab using the same index.
		for(nwk0 = 0; nwk0<cPlIconMax; nwk0++)
		{
			if(pl_id == mSelIDTbl[nwk0])
			{
				if(mPlIconPrefab[nwk0] != null)
				{
					prefab_obj = mPlIconPrefab[nwk0];
					sprite = prefab_obj.GetComponent<UISprite>();
					sprite.color = Color.white;
				}
			}
		}
	}

	//--------------------------------------
	private void setIconGreyColor()
	{
		for(int i = 0; i<cPlIconMax; i++)
		{
			if(mPlIconPrefab[i] != null)
			{
				GameObject prefab_obj = mPlIconPrefab[i];
				UISprite sprite = prefab_obj.GetComponent<UISprite>();
				sprite.color = Color.gray;
			}
		}
	}

	//--------------------------------------
	private void fbMenu()
	{
		// A closed window moves to TERM with mRNo1 set to 0, which is term's cleanup step.
		if(mWindowSimple != null)
		{
			if(mWindowSimple.IsDead())
			{
				mRNo0 = eRNo0.OPFB_R0_TERM;
				mRNo1 = (int)eMenuR1.R1_MENU_INIT_0__;
				mHitBan.SetActive(true);
				return;
			}
		}

		switch(mRNo1)
		{
		case (int)eMenuR1.R1_MENU_INIT_0__:
			mRNo1++;

			mMenu.SetActive(true);
			mIconSelect.SetActive(false);
			mErrDisp.SetActive(false);
			mHitBan.SetActive(true);
			setMenuIcon();
			break;

		case (int)eMenuR1.R1_MENU_INIT_1__:
			// Input stays blocked until the window's open animation reaches its move state.
			if((int)mWindowSimple.mBaseRNo0 >= (int)WindowSimple.eRNo0.WINDOW_R0_MOVE)
			{
				mRNo1 = (int)eMenuR1.R1_MENU_SELECT__;
				mHitBan.SetActive(false);
			}
			break;

		case (int)eMenuR1.R1_MENU_SELECT__:
			break;

		case (int)eMenuR1.R1_MENU_FINISH_0:
			mRNo0 = mNextRNo0;
			mRNo1 = mNextRNo1;
			break;
		}

		// Refreshed every frame, so a login or logout finished elsewhere is shown.
		SwitchFacebookButton(FacebookManager.Instance.IsLoggedIn);
	}

	//--------------------------------------
	private void fbIconSelect()
	{
		if(mWindowSimple != null)
		{
			if(mWindowSimple.IsDead())
			{
				mRNo0 = eRNo0.OPFB_R0_TERM;
				mRNo1 = (int)eIconSelR1.R1_SEL_INIT_0__;
				mHitBan.SetActive(true);
				return;
			}
		}

		switch(mRNo1)
		{
		case (int)eIconSelR1.R1_SEL_INIT_0__:
			// The picker shows the current choice, which stays mSelIDTbl's highlight after a
			// cancel or OK.
			mRNo1++;

			mMenu.SetActive(false);
			mIconSelect.SetActive(true);
			mErrDisp.SetActive(false);
			mHitBan.SetActive(false);
			setIconGreyColor();
			setIconWhiteColor(mSelIconID);
			break;

		case (int)eIconSelR1.R1_SEL_SELECT__:
			break;

		case (int)eIconSelR1.R1_SEL_FINISH_0:
			// Returns to the menu's INIT_0 step, which redraws the menu icon from sIconID and
			// blocks input until INIT_1 releases it.
			mRNo0 = eRNo0.OPFB_R0_MENU;
			mRNo1 = (int)eMenuR1.R1_MENU_INIT_0__;
			break;
		}
	}

	//--------------------------------------
	private void fbConnect()
	{
		// When this is set, the handler returns to the menu with input unblocked.
		int end_f = 0;

		switch(mRNo1)
		{
		case (int)eCnctR1.R1_CNCT_INIT_0__:
			// Without an initialised SDK, the handler returns to the menu at once.
			if(FacebookManager.Instance.IsSDKInit == false)
			{
				end_f = 1;
			}
			else
			{
				if(mHitBan != null)
				{
					mHitBan.SetActive(true);
				}
				mRNo1 = (int)eCnctR1.R1_CNCT_LOGIN_0_;
			}
			break;

		case (int)eCnctR1.R1_CNCT_LOGIN_0_:
			// The button is a toggle: when logged out it starts the login flow, and when logged in
			// it logs out and returns.
			if(FacebookManager.Instance.IsLoggedIn == false)
			{
				mRNo1 = (int)eCnctR1.R1_CNCT_LOGIN_1_;
				// The whole panel is hidden while the login runs.
				mPanel.SetActive(false);
			}
			else
			{
				FacebookManager.Instance.Logout();
				end_f = 1;
			}
			break;

		case (int)eCnctR1.R1_CNCT_LOGIN_1_:
			// The state advances before Login is called, so the next frame polls the result.
			mRNo1 = (int)eCnctR1.R1_CNCT_LOGIN_2_;
			FacebookManager.Instance.Login();
			break;

		case (int)eCnctR1.R1_CNCT_LOGIN_2_:
			// Waits while IsLoginWait is true. After that, the panel is shown again, and a failed
			// login goes to the error panel.
			if(FacebookManager.Instance.IsLoginWait == true)
			{
			}
			else
			{
				mPanel.SetActive(true);
				if(FacebookManager.Instance.IsLoggedIn == false)
				{
					mRNo0 = eRNo0.OPFB_R0_ERR_;
					mRNo1 = (int)eR1Err.ERR_INIT0;
					mHitBan.SetActive(true);
				}
				else
				{
					end_f = 1;
				}
			}
			break;
		}
		if(end_f != 0)
		{
			mRNo0 = eRNo0.OPFB_R0_MENU;
			mRNo1 = (int)eMenuR1.R1_MENU_INIT_0__;
			if(mHitBan != null)
			{
				mHitBan.SetActive(false);
			}
		}
	}
	//--------------------------------------
	private void friendErrDisp()
	{
		switch(mRNo1)
		{
		// Shows the error panel and unblocks input, so PressErrOKButton can act in ERR_WAIT0.
		case (int)eR1Err.ERR_INIT0:
			mRNo1++;

			mMenu.SetActive(false);
			mIconSelect.SetActive(false);
			mErrDisp.SetActive(true);
			mHitBan.SetActive(false);
			break;

		case (int)eR1Err.ERR_WAIT0:
			// ボタン押下待ち
			break;
		}
	}
	//--------------------------------------
	private void term()
	{
		switch(mRNo1)
		{
		// Runs once. It destroys the icon objects, and if the icon changed while connected, it
		// sends the new icon through sNet. After that it stays in case 1.
		case 0:
			mRNo1++;
			for(int i = 0; i<cPlIconMax; i++)
			{
				if(mPlIconPrefab[i] != null)
				{
					mPlIconPrefab[i].SetActive(false);
					NGUITools.Destroy(mPlIconPrefab[i]);
					mPlIconPrefab[i] = null;
				}
			}
			if(mOldIconID != SysManager.sIconID)
			{
				if(SysManager.sConnectOK == true)
				{
					SysManager.sNet.Clear();
					SysManager.sNet.SendPlIcon();
				}
			}
			break;

		case 1:
			break;
		}
	}
	//--------------------------------------
}
