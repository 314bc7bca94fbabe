/*
 * Runs a friend-request window as a frame-driven state machine. Update dispatches on mRNo0 (login,
 * list, send), and mRNo1 is the sub-step inside each phase. Login starts the SDK and logs in
 * through FacebookManager; the list phase fetches friends and builds one icon per friend; the
 * select phase waits for icon taps and the send button. mHitBan blocks input while a network call
 * is pending. Every outcome except a canceled send ends in dispMessage, whose OK button closes the
 * window. mFriends, mIconPrefab and mSelected share one index.
 */
using System.Collections.Generic;
using UnityEngine;

//
// フレンドリスト (おねだり)
//		Menu/Prefabs/FriendDispPrefab
//
// Lists the Facebook friends, lets the player tick some (icons named by list index, see
// PressFriendIcon) and sends them an app request: from the lock window an area key
// (MailDisp.eMailType.UNLOCK, message = area number), otherwise stamina. Owners wait on IsDead.
//
public class FriendDisp : WindowSimple
{
	public enum eFriendType
	{
		TYPE_LIFE = 0,		// スタミナ (ActRecover)
		TYPE_LOCK,			// エリアの鍵 (ChallengeLockDisp)
	}

	/// <summary>
	/// Width and height in pixels asked for each friend picture.
	/// </summary>
	private const int cPicSize = 64;

	/// <summary>
	/// R0_SEL__ and R0_DISP_ have no per-frame work and advance only through the Press handlers;
	/// R0_TERM_ is final and Update does nothing in it.
	/// </summary>
	private enum eRNo0
	{
		R0_LOGIN = 0,
		R0_LIST_,
		R0_SEL__,
		R0_SEND_,
		R0_DISP_,		// エラー・完了表示
		R0_TERM_,
	}

	private eRNo0		mRNo0;
	/// <summary>
	/// Sub-step within the current phase, set back to 0 whenever a phase that uses it begins.
	/// </summary>
	private int			mRNo1;
	private eFriendType	mFriendType = eFriendType.TYPE_LIFE;

	/// <summary>
	/// Input blocker shown while a request is in flight; PressFriendIcon and PressSendButton ignore
	/// taps while it is active.
	/// </summary>
	private GameObject	mHitBan;
	private GameObject	mList;
	private GameObject	mDisp;
	private UILabel		mDispLabel;
	private GameObject	mGridObject;
	private UIGrid		mGrid;

	private List<FacebookManager.FriendInfo>	mFriends;
	private GameObject[]	mIconPrefab;
	/// <summary>
	/// Tick state per friend; PressSendButton collects the ids of the true entries in list order.
	/// </summary>
	private bool[]			mSelected;

	//--------------------------------------
	void Awake()
	{
		SetWindowSimpleData();
		mHitBan = transform.Find("Panel/hit_ban").gameObject;
		mList = transform.Find("Panel/bg/List").gameObject;
		mDisp = transform.Find("Panel/bg/Disp").gameObject;
		mDispLabel = transform.Find("Panel/bg/Disp/str").gameObject.GetComponent<UILabel>();
		mGridObject = transform.Find("Panel/bg/List/ScrollView/Grid").gameObject;
		// The grid component is optional; without it the icons are added but never laid out again.
		if(mGridObject != null)
		{
			mGrid = mGridObject.GetComponent<UIGrid>();
		}
	}

	//--------------------------------------
	void Start()
	{
		WindowSimpleStartInit();
		mRNo0 = eRNo0.R0_LOGIN;
		mRNo1 = 0;
		// Input stays blocked until the friend list is shown or a message replaces it.
		mHitBan.SetActive(true);
		mList.SetActive(false);
		mDisp.SetActive(false);
	}

	//--------------------------------------
	void Update()
	{
		// The window movement runs every frame before the phase step, whatever the phase.
		WindowSimpleMove();
		switch(mRNo0)
		{
		case eRNo0.R0_LOGIN:
			loginMove();
			break;
		case eRNo0.R0_LIST_:
			listMove();
			break;
		case eRNo0.R0_SEND_:
			sendMove();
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

	//--------------------------------------
	public void SetFriendType(eFriendType type_w)
	{
		mFriendType = type_w;
	}

	//======================================
	// 入力
	//======================================
	// フレンドアイコン (ボタン名 = リストの番号) 選択の切り替え
	public void PressFriendIcon(GameObject btn)
	{
		int ix;
		// Taps count only during selection with no request pending.
		if(mHitBan.activeSelf || mRNo0 != eRNo0.R0_SEL__) return;
		// The button name is the list index that createIcons gave it; a name that does not parse,
		// or an index out of range, is ignored.
		if(btn == null || !int.TryParse(btn.name, out ix) || ix < 0 || ix >= mSelected.Length) return;

		MenuManager.MenuSEDecide();
		mSelected[ix] = !mSelected[ix];
		if(mIconPrefab[ix] != null)
		{
			// White with the check mark means ticked, and gray without it means not ticked,
			// matching the gray that createIcons sets at the start.
			mIconPrefab[ix].GetComponent<UISprite>().color = mSelected[ix] ? Color.white : Color.gray;
			Transform chk = mIconPrefab[ix].transform.Find("check");
			if(chk != null)
			{
				chk.gameObject.SetActive(mSelected[ix]);
			}
		}
	}

	// 送る
	public void PressSendButton()
	{
		if(mHitBan.activeSelf || mRNo0 != eRNo0.R0_SEL__) return;

		List<string> ids = new List<string>();
		for(int i = 0; i < mSelected.Length; i++)
		{
			if(mSelected[i]) ids.Add(mFriends[i]._id);
		}
		// With nothing ticked the no-good sound plays and the window stays in selection.
		if(ids.Count == 0)
		{
			MenuManager.MenuSENoGood();
			return;
		}
		MenuManager.MenuSEDecide2();
		// Input stays blocked until sendMove sees the request finish.
		mHitBan.SetActive(true);

		string msg;
		int type;
		if(mFriendType == eFriendType.TYPE_LOCK)
		{
			// ChallengeMode.ReceiveUnlockKey reads the message as the area number.
			msg = SysManager.sChallengeAreaNo.ToString();
			type = (int)MailDisp.eMailType.UNLOCK;
		}
		else
		{
			msg = Localization.Get("FRIEND_REQ_LIFE");
			type = (int)MailDisp.eMailType.LIFE;
		}
		// The type number lets the receiver tell an unlock key from a stamina request.
		FacebookManager.Instance.sendAppRequest(msg, Localization.Get("GAME_TITLE"), ids.ToArray(), type);
		mRNo0 = eRNo0.R0_SEND_;
		mRNo1 = 0;
	}

	// エラー・完了のOK
	public void PressOkButton()
	{
		// Ignored unless an error or completion message is shown.
		if(mRNo0 != eRNo0.R0_DISP_) return;
		mRNo0 = eRNo0.R0_TERM_;
		// R0_TERM_ is set first, so Update stays idle while the window closes.
		SetEnable(true);
		WindowCanceled();
	}

	//======================================
	// 状態
	//======================================
	void loginMove()
	{
		FacebookManager fb = FacebookManager.Instance;
		switch(mRNo1)
		{
		// Step 0 picks the path: an SDK that is not ready goes to step 2 and comes back here; an
		// existing login skips straight to the list; otherwise a login starts and step 1 waits for
		// it.
		case 0:
			if(!fb.IsSDKInit)
			{
				fb.Init();
				mRNo1 = 2;
				break;
			}
			if(fb.IsLoggedIn)
			{
				mRNo0 = eRNo0.R0_LIST_;
				mRNo1 = 0;
				break;
			}
			fb.Login();
			mRNo1++;
			break;
		case 1:
			// While the login is pending nothing happens; a finished login that did not succeed
			// shows the connection error.
			if(fb.IsLoginWait) break;
			if(fb.IsLoggedIn)
			{
				mRNo0 = eRNo0.R0_LIST_;
				mRNo1 = 0;
			}
			else
			{
				dispMessage("CONNECT_ERR");
			}
			break;
		case 2:
			// SDKの初期化待ち
			if(fb.IsSDKInit)
			{
				mRNo1 = 0;
			}
			break;
		}
	}

	void listMove()
	{
		FacebookManager fb = FacebookManager.Instance;
		switch(mRNo1)
		{
		// Shows the loading indicator and requests the friends once, then step 1 waits for the
		// answer.
		case 0:
			SysManager.sLoadIndicator.SetLoadingIndicator();
			fb.RequestFriendList();
			mRNo1++;
			break;
		case 1:
			if(fb.IsFriendListWait) break;
			SysManager.sLoadIndicator.StopLoadingIndicator();
			mFriends = fb.GetFriendList();
			// A null list is treated as a failed request, and an empty one as having no friends to
			// ask.
			if(mFriends == null)
			{
				dispMessage("CONNECT_ERR");
			}
			else if(mFriends.Count == 0)
			{
				dispMessage("FRIEND_NONE");
			}
			else
			{
				createIcons();
				mList.SetActive(true);
				mHitBan.SetActive(false);
				mRNo0 = eRNo0.R0_SEL__;
				mRNo1 = 0;
			}
			break;
		}
	}

	void sendMove()
	{
		FacebookManager fb = FacebookManager.Instance;
		// Waits frame by frame until the send request has finished.
		if(fb.IsSendRequestWait) return;

		// A canceled dialog returns to selection with the ticks kept, so the player can change
		// them and send again.
		if(fb.IsSendRequestCanceled)
		{
			mHitBan.SetActive(false);
			mRNo0 = eRNo0.R0_SEL__;
		}
		else if(fb.IsSendRequestError)
		{
			dispMessage("CONNECT_ERR");
		}
		else
		{
			// おねだり回数
			SysManager.sReqCount++;
			SysManager.sAddReqCount++;
			SysManager.sNetAction |= (uint)SysManager.eNETACT.NETACT_ADD;
			SysManager.SaveVar();
			dispMessage("FRIEND_SENT");
		}
	}

	//======================================
	// 処理
	//======================================
	void dispMessage(string key)
	{
		// Hides the list, shows the localized text of key, unblocks input so OK can be pressed,
		// and parks in R0_DISP_.
		mList.SetActive(false);
		mDisp.SetActive(true);
		mDispLabel.text = Localization.Get(key);
		mHitBan.SetActive(false);
		mRNo0 = eRNo0.R0_DISP_;
		mRNo1 = 0;
	}

	void createIcons()
	{
		// Both arrays are sized to the friend count and start with nothing ticked.
		mIconPrefab = new GameObject[mFriends.Count];
		mSelected = new bool[mFriends.Count];
		for(int i = 0; i < mFriends.Count; i++)
		{
			mSelected[i] = false;
			// Each icon is a new child of the grid; a failed instantiation leaves a null slot,
			// which the later loops skip.
			mIconPrefab[i] = NGUITools.AddChild(mGridObject, (GameObject)Resources.Load("Menu/Prefabs/FriendIconPrefab"));
			GameObject icon = mIconPrefab[i];
			if(icon == null) continue;
			icon.name = i.ToString();		// リストの番号

			icon.GetComponent<UISprite>().color = Color.gray;
			icon.transform.Find("name").gameObject.GetComponent<UILabel>().text = mFriends[i]._name;
			icon.transform.Find("check").gameObject.SetActive(false);
			icon.transform.Find("pic").gameObject.SetActive(false);

			// The click delegate passes the icon itself as PressFriendIcon's btn.
			EventDelegate ed = new EventDelegate(this, "PressFriendIcon");
			ed.parameters[0].value = icon;
			icon.GetComponent<UIEventTrigger>().onClick.Add(ed);

			// One picture request per friend; answers come back through onFriendPicture.
			FacebookManager.Instance.requestFriendPicture(mFriends[i]._id, cPicSize, cPicSize, onFriendPicture);
		}
		if(mGrid != null)
		{
			mGrid.Reposition();
		}
	}

	// 写真のURLが取れたら表示
	void onFriendPicture(bool isSuccess, FacebookManager.FriendInfo info)
	{
		// Failed answers are dropped, as are answers that come when the icons or the list no
		// longer exist.
		if(!isSuccess || mIconPrefab == null || mFriends == null) return;
		// The slot is found by looking up info in mFriends; when it is not found, nothing changes.
		int ix = mFriends.IndexOf(info);
		if(ix >= 0 && mIconPrefab[ix] != null)
		{
			mIconPrefab[ix].transform.Find("pic").gameObject.SetActive(true);
		}
	}

	void term()
	{
		// Runs from OnDestroy and destroys every icon still present.
		if(mIconPrefab != null)
		{
			for(int i = 0; i < mIconPrefab.Length; i++)
			{
				if(mIconPrefab[i] != null)
				{
					mIconPrefab[i].SetActive(false);
					NGUITools.Destroy(mIconPrefab[i]);
					mIconPrefab[i] = null;
				}
			}
			mIconPrefab = null;
		}
	}
}
