/*
 * Drives the dialog that opens a locked challenge area, stepping a two-level state machine once
 * per frame from Update. mRNo0 picks the screen: contents, shop question, item question, friend
 * help, unlock result or tutorial. mRNo1 holds the step inside that screen and is read through a
 * different enum per screen. The public Press and Tap handlers only record a decision in mDecKind,
 * raise the hit_ban blocker and set mRNo1 to 2; the running screen then waits 0.4 seconds and
 * routes on that decision. SetUnlockData and SetMenuManager must run before Start, which reads
 * their values once to fill the counter label and helper icons.
 */
using UnityEngine;

public class ChallengeLockDisp : MonoBehaviour {
	private enum eRNo0 {
		R0_MOVE0 = 0,
		R0_SHOP0,
		R0_ITEM0,
		R0_HELP0,
		R0_UNLK0,
		R0_TUTO0,
		R0_TERM0,
	};
	/// <summary>
	/// Top-level screen; Update calls only the handler for this value, and R0_TERM0 does nothing at
	/// all.
	/// </summary>
	private eRNo0 mRNo0 = eRNo0.R0_MOVE0;
	/// <summary>
	/// Step within the current screen; the same int is cast to eDispR1, eHelpR1, eShopR1 or eItemR1
	/// depending on mRNo0, and every switch to a new screen resets it to 0.
	/// </summary>
	private int mRNo1 = 0;
	private enum eDispR1 {
		R1_INIT0 = 0,
		R1_MOVE0,
		R1_TERM0,
		R1_TERM1,
		R1_MAX__,
	};
	private enum eHelpR1 {
		R1_INIT0 = 0,
		R1_MOVE0,
		R1_TERM0,
		R1_MAX__,
	}
	private enum eShopR1 {
		R1_INIT0 = 0,
		R1_MOVE0,
		R1_MOVE1,
		R1_MOVE2,
		R1_SHOP0,
		R1_SHOP1,
		R1_SHOP2,
		R1_TERM0,
		R1_TERM1,
		R1_MAX__,
	}
	private enum eItemR1 {
		R1_INIT0 = 0,
		R1_MOVE0,
		R1_MOVE1,
		R1_MOVE2,
		R1_MAX__,
	}
	private enum eDecKind {
		DEC_CANCEL = 0,
		DEC_SHOP_Q,
		DEC_ITEM_Q,
		DEC_HELP__,
		DEC_SHOP__,
		DEC_ITEM__,
		DEC_UNLOCK,
		DEC_MAX,
	};
	private WindowSimple mWindowSimple = null;
	private GameObject mPanel = null;
	private GameObject mFrame = null;
	private UILabel mItemLabel = null;
	private UILabel mDetailLabel = null;
	private UILabel mQuestionLabel = null;
	private UILabel mOkLabel = null;
	private UILabel mFinishedLabel = null;
	/// <summary>
	/// While this is active, every public button handler returns without acting; the handlers raise
	/// it themselves so repeated taps are ignored until a state step lowers it again.
	/// </summary>
	private GameObject mHitBan = null;
	private GameObject mContents = null;
	private GameObject mQuestion = null;
	private GameObject mOpened = null;
	private GameObject mTuto = null;
	/// <summary>
	/// Nonzero makes unlockMove remove one unlock item; item paths set it to 1 and the count and
	/// three-helper paths clear it.
	/// </summary>
	private uint mUseItemBit = 0;
	/// <summary>
	/// Shared by the 0.4-second waits in contentsDispMove, shopMove and itemMove; each wait resets
	/// mTimer before it starts counting.
	/// </summary>
	private float mTimer = 0.0f;
	private float mWaitTime = 0.0f;
	/// <summary>
	/// Decision from the last button press, read only after the wait ends to choose the next
	/// screen.
	/// </summary>
	private eDecKind mDecKind = eDecKind.DEC_CANCEL;
	private int mAreaNo = 0;
	private int mStageNo = 0;
	/// <summary>
	/// mCount is shown as " x N" and compared against mNowCount; once mNowCount reaches mCount the
	/// unlock needs no item.
	/// </summary>
	private int mCount = 0;
	private int mNowCount = 0;
	private GameObject mWindowObject = null;
	private WindowBaseScript mWindowBaseScript = null;
	private MenuManager mMenuManagerScript = null;
	/// <summary>
	/// Area count for the current sub mode, compared with mAreaNo + 1 to pick the opening message.
	/// </summary>
	private uint mAreaMax = 0;
	// Use this for initialization
	void Start () {
		mRNo1 = 0;
		GameObject tmpObj;
		bool b = false;
		// Any missing child or a missing WindowSimple parks the dialog in R0_TERM0, where Update
		// does nothing.
		if( mWindowSimple == null ||
			mContents == null ||
			mQuestion == null ||
			mOpened == null ||
			mQuestionLabel == null ||
			mHitBan == null ||
			mFinishedLabel == null ||
			mDetailLabel == null ||
			mPanel == null ||
			mFrame == null ||
			mOkLabel == null ||
			mTuto == null ) {
			b = true;
		}
		if( b == true ) {
			mRNo0 = eRNo0.R0_TERM0;
			mRNo1 = 0;
			return;
		}
		// Event challenges use the event area count, all other modes the normal one.
		if( SysManager.sGameSubMode == SysManager.eGAMESUBMODE.CHALLENGE_EVENT ) {
			mAreaMax = (uint)SysManager.sEvAreaMax;
		} else {
			mAreaMax = (uint)SysManager.sAreaMax;
		}
		mRNo0 = eRNo0.R0_MOVE0;
		mDecKind = eDecKind.DEC_CANCEL;
		if( SysManager.GetItems( SysManager.eITEMKIND.ITEM_UNLOCK ) <= 0 ) {
			mUseItemBit = 0;
		} else {
			mUseItemBit = 1;
		}
		// 溜まっている数
		tmpObj = base.transform.Find( "Panel/bg/Contents/masu/num" ).gameObject;
		if( tmpObj != null ) {
			UILabel tmpLabel = tmpObj.GetComponent<UILabel>();
			if( tmpLabel != null ) {
				tmpLabel.text = " x "+mCount.ToString();
			}
		}
		// Each of the three helper slots shows its "none" child for an empty name and its "ok"
		// child with the player icon otherwise; the atlas comes from the menu manager only when
		// one was set.
		for( int i = 0; i < 3; i++ ) {
			string pathStr = "Panel/bg/Contents/help"+i.ToString();
			tmpObj = base.transform.Find( pathStr ).gameObject;
			if( tmpObj != null ) {
				// ヘルプの表示
				GameObject ptmpObj;
				string tmpStr;
				tmpStr = SysManager.GetLockHelpFriend( mAreaNo, i );
				if( tmpStr == string.Empty ) {
					ptmpObj = tmpObj.transform.FindChild( "none" ).gameObject;
					if( ptmpObj != null ) {
						ptmpObj.SetActive( true );
					}
					ptmpObj = tmpObj.transform.FindChild( "ok" ).gameObject;
					if( ptmpObj != null ) {
						ptmpObj.SetActive( false );
					}
				} else {
					ptmpObj = tmpObj.transform.FindChild( "none" ).gameObject;
					if( ptmpObj != null ) {
						ptmpObj.SetActive( false );
					}
					ptmpObj = tmpObj.transform.FindChild( "ok" ).gameObject;
					if( ptmpObj != null ) {
						ptmpObj.SetActive( true );
						UISprite tmpSprite = ptmpObj.GetComponent<UISprite>();
						if( tmpSprite != null ) {
							if( mMenuManagerScript != null ) {
								tmpSprite.atlas = mMenuManagerScript.GetMenuPlIconAtlas();
							}
							tmpSprite.spriteName = "ico_pl0000";
						}
					}
				}
			}
		}
		// The dialog opens on the contents screen with input blocked; contentsDispMove lowers the
		// blocker once the window has finished opening.
		mContents.SetActive( true );
		mQuestion.SetActive( false );
		mOpened.SetActive( false );
		mTuto.SetActive( false );
		mHitBan.SetActive( true );
		setItemCount();
	}
	/// <summary>
	/// Caches children by fixed hierarchy paths; Start checks these references before the state
	/// machine runs.
	/// </summary>
	void Awake() {
		mPanel = base.transform.Find( "Panel" ).gameObject;
		mFrame = base.transform.Find( "frame" ).gameObject;
		mContents = base.transform.Find( "Panel/bg/Contents" ).gameObject;
		mQuestion = base.transform.Find( "Panel/bg/Question" ).gameObject;
		mOpened = base.transform.Find( "Panel/bg/Opened" ).gameObject;
		mTuto = base.transform.Find( "Panel/bg/Tuto" ).gameObject;
		GameObject tmpObj = base.transform.Find( "Panel/bg/Contents/key" ).gameObject;
		if( tmpObj != null ) {
			GameObject childObj = tmpObj.transform.FindChild( "num" ).gameObject;
			if( childObj != null ) {
				mItemLabel = childObj.GetComponent<UILabel>();
			}
		}
		tmpObj = base.transform.Find( "Panel/bg/Contents/detail" ).gameObject;
		if( tmpObj != null ) {
			mDetailLabel = tmpObj.GetComponent<UILabel>();
		}
		tmpObj = base.transform.Find( "Panel/bg/Question/title" ).gameObject;
		if( tmpObj != null ) {
			mQuestionLabel = tmpObj.GetComponent<UILabel>();
		}
		tmpObj = base.transform.Find( "Panel/bg/Question/ok/text" ).gameObject;
		if( tmpObj != null ) {
			mOkLabel = tmpObj.GetComponent<UILabel>();
		}
		tmpObj = base.transform.Find( "Panel/bg/Opened/title" ).gameObject;
		if( tmpObj != null ) {
			mFinishedLabel = tmpObj.GetComponent<UILabel>();
		}
		mHitBan = base.transform.Find( "Panel/hit_ban" ).gameObject;
		mWindowSimple = base.GetComponent<WindowSimple>();
	}
	
	// Update is called once per frame
	void Update () {
		switch( mRNo0 ) {
		case eRNo0.R0_MOVE0:
			contentsDispMove();
			break;
		case eRNo0.R0_HELP0:
			friendHelpMove();
			break;
		case eRNo0.R0_SHOP0:
			shopMove();
			break;
		case eRNo0.R0_ITEM0:
			itemMove();
			break;
		case eRNo0.R0_UNLK0:
			unlockMove();
			break;
		case eRNo0.R0_TUTO0:
			unlockTuto();
			break;
		case eRNo0.R0_TERM0:
			break;
		}
	}
	/// <summary>
	/// Call before Start, because Start writes mCount into the counter label only once and reads
	/// mAreaNo for the helper slots.
	/// </summary>
	public void SetUnlockData( int area_no, int stage_no, int cnt_w, int now_cnt ) {
		mAreaNo = area_no;
		mStageNo = stage_no;
		mCount = cnt_w;
		mNowCount = now_cnt;
	}
	public void SetMenuManager( MenuManager mgrScr ) {
		mMenuManagerScript = mgrScr;
	}
	// アイコンをタップした
	public void ItemIconTap() {
		int items;
		// With no unlock items the tap leads to the shop question, otherwise to the item question;
		// both pass through the contents screen's 0.4-second wait.
		if( mHitBan.activeSelf == false ) {
			MenuManager.MenuSEDecide();
			items = SysManager.GetItems( SysManager.eITEMKIND.ITEM_UNLOCK );
			if( items <= 0 ) {
				// ショップで買ってくるか確認する
				mRNo1 = (int)eDispR1.R1_TERM0;
				mHitBan.SetActive( true );
				mDecKind = eDecKind.DEC_SHOP_Q;
			} else {
				mRNo1 = (int)eDispR1.R1_TERM0;
				mHitBan.SetActive( true );
				mUseItemBit = 1;
				mDecKind = eDecKind.DEC_ITEM_Q;
			}
		}
	}
	// 差金箱を開けるボタンを押した
	public void PressUnlockButton() {
		if( mHitBan.activeSelf == false ) {
			int usedFlg = 0,i;
			int cnt = 0;
			// Counts helper slots holding a non-empty name, giving 0 to 3.
			for( i = 0; i < 3; i++ ) {
				if( SysManager.GetLockHelpFriend( mAreaNo, i ) != string.Empty ) {
					cnt++;
				}
			}
			// ロック解除
			if( mNowCount >= mCount ) {
				usedFlg = 3;
				mUseItemBit = 0;
			} else if( cnt >= 3 ) {
				usedFlg = 1;
				mUseItemBit = 0;
			} else if( SysManager.GetItems( SysManager.eITEMKIND.ITEM_UNLOCK ) > 0 ) {
				mUseItemBit = 1;
				usedFlg = 2;
			}
			if( usedFlg != 0 ) {
				// ダイアログを閉じる
				mRNo1 = (int)eDispR1.R1_TERM0;
				mHitBan.SetActive( true );
				// Direct unlocks skip the decide sound because unlockMove plays its own.
				if( usedFlg == 2 ) {
					mDecKind = eDecKind.DEC_ITEM_Q;
					MenuManager.MenuSEDecide();
				} else {
					mDecKind = eDecKind.DEC_UNLOCK;
				}
			} else {
				// Nothing qualifies, so only the no-good sound plays and the state is left
				// unchanged.
				MenuManager.MenuSENoGood();
			}
		}
	}
	public void PressFacebookButton() {
		if( mHitBan.activeSelf == false ) {
			mRNo1 = (int)eDispR1.R1_TERM0;
			// The contents wait then hands over to friendHelpMove, which opens the friend list.
			mDecKind = eDecKind.DEC_HELP__;
			MenuManager.MenuSEDecide();
			mHitBan.SetActive( true );
		}
	}
	public void PressCancelButton() {
		if( mHitBan.activeSelf == false ) {
			// Both branches write 2, which is R1_TERM0 in eDispR1 and eHelpR1 and R1_MOVE1 in
			// eShopR1 and eItemR1, so the same value starts the wait step on whichever screen is
			// showing.
			if( mRNo0 == eRNo0.R0_SHOP0 ) {
				mRNo1 = (int)eDispR1.R1_TERM0;
			} else {
				mRNo1 = (int)eDispR1.R1_TERM0;
			}
			mDecKind = eDecKind.DEC_CANCEL;
			MenuManager.MenuSEDecide();
			mHitBan.SetActive( true );
		}
	}
	public void PressOkButton() {
		if( mHitBan.activeSelf == false ) {
			// From the shop question this opens the shop; from the item question it proceeds to
			// the unlock, since both screens only check that the decision is not DEC_CANCEL.
			mDecKind = eDecKind.DEC_SHOP__;
			if( mRNo0 == eRNo0.R0_SHOP0 ) {
				mRNo1 = (int)eDispR1.R1_TERM0;
			} else {
				mRNo1 = (int)eDispR1.R1_TERM0;
			}
			MenuManager.MenuSEDecide();
			mHitBan.SetActive( true );
		}
	}
	public void PressFinishOkButton() {
		if( mHitBan.activeSelf == false ) {
			MenuManager.MenuSEDecide();
			// The tutorial page appears only in normal challenge mode, in area 0, while TUTO_05 is
			// unset; in every other case the window is closed through WindowSimple and the dialog
			// stops.
			if( SysManager.sGameSubMode == SysManager.eGAMESUBMODE.CHALLENGE_NORMAL &&
					mAreaNo == 0 &&
					(SysManager.sTutoFlag&(uint)SysManager.eTUTO.TUTO_05) == 0 ) {
				mRNo0 = eRNo0.R0_TUTO0;
				mRNo1 = 0;
			} else {
				mRNo0 = eRNo0.R0_TERM0;
				mRNo1 = 0;
				mWindowSimple.WindowCanceled();
				mHitBan.SetActive( true );
			}
		}
	}
	private void setItemCount() {
		if( mItemLabel != null ) {
			int i = SysManager.GetItems( SysManager.eITEMKIND.ITEM_UNLOCK );
			mItemLabel.text = " "+i.ToString();
		}
	}
	private void contentsDispMove() {
		// Each screen handler starts with this check, so no step runs after the window has died.
		if( mWindowSimple != null && mWindowSimple.IsDead() == true ) {
			mRNo0 = eRNo0.R0_TERM0;
			mRNo1 = 0;
			return;
		}
		switch( (eDispR1)mRNo1 ) {
		case eDispR1.R1_INIT0:
			// Input stays blocked until the window's own state machine reaches its move phase.
			if( mWindowSimple.mBaseRNo0 >= WindowSimple.eRNo0.WINDOW_R0_MOVE ) {
				mRNo1 = (int)eDispR1.R1_MOVE0;
				mHitBan.SetActive( false );
				mContents.SetActive( true );
				mQuestion.SetActive( false );
				mOpened.SetActive( false );
				mTuto.SetActive( false );
			}
			break;
		case eDispR1.R1_MOVE0:
			// Refreshed every frame, so the count also reflects items bought in the shop window
			// once the dialog returns here.
			setItemCount();
			break;
		case eDispR1.R1_TERM0:
			mRNo1 = (int)eDispR1.R1_TERM1;
			mTimer = 0.0f;
			// At 60 frames per second, mTimer passes 0.4 after about 25 frames.
			mWaitTime = 0.4f;
			break;
		case eDispR1.R1_TERM1:
			mTimer += Time.deltaTime;
			if( mTimer > mWaitTime ) {
				switch( mDecKind ) {
				case eDecKind.DEC_SHOP_Q:
					mRNo0 = eRNo0.R0_SHOP0;
					mRNo1 = 0;
					break;
				case eDecKind.DEC_ITEM_Q:
					mRNo0 = eRNo0.R0_ITEM0;
					mRNo1 = 0;
					break;
				case eDecKind.DEC_UNLOCK:
					mRNo0 = eRNo0.R0_UNLK0;
					mRNo1 = 0;
					// The close control stays disabled during the unlock sequence; unlockTuto
					// turns it back on.
					mWindowSimple.GetWindowClose().enabled = false;
					break;
				case eDecKind.DEC_HELP__:
					mRNo0 = eRNo0.R0_HELP0;
					mRNo1 = 0;
					break;
				default:
					// DEC_CANCEL and DEC_SHOP__ land here and return to the idle contents step
					// with input allowed.
					mRNo1 = (int)eDispR1.R1_MOVE0;
					mHitBan.SetActive( false );
					break;
				}
			}
			break;
		}
	}
	private void friendHelpMove() {
		if( mWindowSimple != null && mWindowSimple.IsDead() == true ) {
			mRNo0 = eRNo0.R0_TERM0;
			mRNo1 = 0;
			return;
		}
		switch( (eHelpR1)mRNo1 ) {
		case eHelpR1.R1_INIT0:
			mContents.SetActive( false );
			mQuestion.SetActive( false );
			mOpened.SetActive( false );
			mTuto.SetActive( false );
			mHitBan.SetActive( true );
			bool b = true;
			// The friend list is a separate prefab; TYPE_LOCK is set on it only when it carries a
			// FriendDisp component.
			mWindowObject = Instantiate( Resources.Load("Menu/Prefabs/FriendDispPrefab") ) as GameObject;
			if( mWindowObject != null ) {
				mRNo1 = (int)eHelpR1.R1_MOVE0;
				mWindowBaseScript = mWindowObject.GetComponent<WindowBaseScript>();
				if( mWindowBaseScript != null ) {
					b = false;
				}
				FriendDisp tmpScript = mWindowObject.GetComponent<FriendDisp>();
				if( tmpScript != null ) {
					tmpScript.SetFriendType( FriendDisp.eFriendType.TYPE_LOCK );
				}
			}
			// Without a WindowBaseScript there is nothing to poll for closing, so the dialog goes
			// back to the contents screen instead of hiding its panel.
			if( b == true ) {
				mRNo0 = eRNo0.R0_MOVE0;
				mRNo1 = 0;
			} else {
				mPanel.SetActive( false );
			}
			break;
		case eHelpR1.R1_MOVE0:
			// Waits for the friend window to close, then shows this dialog's panel again.
			if( mWindowBaseScript.IsDead() == true ) {
				mRNo1 = (int)eHelpR1.R1_TERM0;
				mPanel.SetActive( true );
			}
			break;
		case eHelpR1.R1_TERM0:
			if( mWindowObject != null ) {
				// Contents step 0 re-enables input on the next frame, because the window is
				// already in its move phase.
				mRNo0 = eRNo0.R0_MOVE0;
				mRNo1 = 0;
				// Deactivated first because Unity only destroys the object at the end of the
				// frame.
				mWindowObject.SetActive( false );
				Destroy( mWindowObject );
				mWindowObject = null;
				mWindowBaseScript = null;
			}
			break;
		}
	}
	private void shopMove() {
		if( mWindowSimple != null && mWindowSimple.IsDead() == true ) {
			mRNo0 = eRNo0.R0_TERM0;
			mRNo1 = 0;
			return;
		}
		switch( (eShopR1)mRNo1 ) {
		case eShopR1.R1_INIT0:
			mRNo1 = (int)eShopR1.R1_MOVE0;
			mQuestionLabel.text = Localization.Get( "GO_SHOP_Q" );
			mOkLabel.text = Localization.Get( "TO_SHOP" );
			mContents.SetActive( false );
			mQuestion.SetActive( true );
			mOpened.SetActive( false );
			mTuto.SetActive( false );
			mHitBan.SetActive( false );
			break;
		// Waits for a button handler to write 2, which is R1_MOVE1 here.
		case eShopR1.R1_MOVE0:
			// ？待ち
			break;
		case eShopR1.R1_MOVE1:
			mRNo1 = (int)eShopR1.R1_MOVE2;
			mTimer = 0.0f;
			mWaitTime = 0.4f;
			break;
		case eShopR1.R1_MOVE2:
			mTimer += Time.deltaTime;
			if( mTimer > mWaitTime ) {
				if( mDecKind == eDecKind.DEC_CANCEL ) {
					mRNo0 = eRNo0.R0_MOVE0;
					mRNo1 = 0;
				} else {
					mRNo1 = (int)eShopR1.R1_SHOP0;
				}
			}
			break;
		case eShopR1.R1_SHOP0:
			bool b = true; // Window Create Error flag
			// Opens the shop set to the area-unlock item; if the prefab or either script is
			// missing, control jumps straight to the SHOP2 cleanup.
			mWindowObject = Instantiate( Resources.Load("Menu/Prefabs/ShopContentsPrefab") ) as GameObject;
			if( mWindowObject != null ) {
				mRNo1 = (int)eShopR1.R1_SHOP1;
				mWindowBaseScript = mWindowObject.GetComponent<WindowBaseScript>();
				if( mWindowBaseScript != null ) {
					ShopContents tmpScript = mWindowObject.GetComponent<ShopContents>();
					if( tmpScript != null ) {
						//確認ダイアログの表示
						tmpScript.SetShopDispData( ShopMode.eKind.KIND_ITEM,
														ShopMode.eDISP.DISP_ONE_,
														ShopMode.eSHOPITEMKIND.AREAUNLOCK,
														2 );
						b = false;
						if( mHitBan != null ) {
							mHitBan.SetActive( true );
						}
					}
				}
			}
			if( b == true ) {
				goto case eShopR1.R1_SHOP2;
			} else {
				// This dialog's panel and frame stay hidden while the shop is open.
				mPanel.SetActive( false );
				mFrame.SetActive( false );
			}
			break;
		case eShopR1.R1_SHOP1:
			if( mWindowBaseScript.IsDead() == true ) {
				mRNo1 = (int)eShopR1.R1_SHOP2;
				mHitBan.SetActive( true );
			}
			break;
		case eShopR1.R1_SHOP2:
			// Returns to contents step 0, whose move step then re-reads the item count.
			mRNo0 = eRNo0.R0_MOVE0;
			mRNo1 = 0;
			mPanel.SetActive( true );
			mFrame.SetActive( true );
			if( mWindowObject != null ) {
				mWindowObject.SetActive( false );
				Destroy( mWindowObject );
				mWindowObject = null;
				mWindowBaseScript = null;
			}
			break;
		}
	}
	private void itemMove() {
		if( mWindowSimple != null && mWindowSimple.IsDead() == true ) {
			mRNo0 = eRNo0.R0_TERM0;
			mRNo1 = 0;
			return;
		}
		switch( (eItemR1)mRNo1 ) {
		case eItemR1.R1_INIT0:
			// The step stays 0, so this setup repeats every frame until a button handler writes 2.
			mRNo1 = 0;
			mQuestionLabel.text = Localization.Get( "USE_ITEM_UNLOCK" );
			mOkLabel.text = Localization.Get( "OK" );
			mContents.SetActive( false );
			mQuestion.SetActive( true );
			mOpened.SetActive( false );
			mTuto.SetActive( false );
			mHitBan.SetActive( false );
			break;
		case eItemR1.R1_MOVE0:
			// ？待ち
			break;
		case eItemR1.R1_MOVE1:
			mRNo1 = (int)eItemR1.R1_MOVE2;
			mTimer = 0.0f;
			mWaitTime = 0.4f;
			break;
		case eItemR1.R1_MOVE2:
			mTimer += Time.deltaTime;
			if( mTimer > mWaitTime ) {
				// Any decision other than DEC_CANCEL leads to the unlock, which consumes an item
				// because mUseItemBit was set to 1 on the way here.
				if( mDecKind == eDecKind.DEC_CANCEL ) {
					mRNo0 = eRNo0.R0_MOVE0;
				} else {
					mRNo0 = eRNo0.R0_UNLK0;
				}
				mRNo1 = 0;
			}
			break;
		}
	}
	private void unlockMove() {
		if( mWindowSimple != null && mWindowSimple.IsDead() == true ) {
			mRNo0 = eRNo0.R0_TERM0;
			mRNo1 = 0;
			return;
		}
		switch( mRNo1 ) {
		case 0:
			{
				mRNo1++;
				mContents.SetActive( false );
				mQuestion.SetActive( false );
				mOpened.SetActive( true );
				mTuto.SetActive( false );
				mHitBan.SetActive( false );
				// Example: with mAreaMax 5, area 3 gives 4 < 5 and AREA_OPEN, while area 4 gives
				// AREA_OPEN_STOP.
				if( mAreaNo + 1 < mAreaMax ) {
					mFinishedLabel.text = Localization.Get( "AREA_OPEN" );
				} else {
					mFinishedLabel.text = Localization.Get( "AREA_OPEN_STOP" );
				}
				if( mUseItemBit != 0 ) {
					SysManager.SubItems( SysManager.eITEMKIND.ITEM_UNLOCK, 1 );
				}
				// Records the area and stage as cleared after any item has been consumed.
				SysManager.SetClearAreaStage( (uint)mAreaNo, (uint)mStageNo );
				// Every tweener under the opened page is rewound to its start, and only those in
				// group 10 play forward.
				UITweener[] uiTweener = mOpened.GetComponentsInChildren<UITweener>( true );
				foreach( UITweener t in uiTweener ) {
					t.tweenFactor = 0.0f;
					if( t.tweenGroup == 10 ) {
						t.enabled = true;
						t.Play( true );
					}
				}
				MenuManager.MenuSEVs();
			}
			break;
		case 1:
			// 何もしない
			break;
		}
	}
	private void unlockTuto() {
		if( mWindowSimple != null && mWindowSimple.IsDead() == true ) {
			mRNo0 = eRNo0.R0_TERM0;
			mRNo1 = 0;
			return;
		}
		switch( mRNo1 ) {
		case 0:
			{
				mRNo1++;
				mContents.SetActive( false );
				mQuestion.SetActive( false );
				mOpened.SetActive( false );
				mTuto.SetActive( true );
				mHitBan.SetActive( false );
				// Re-enables the close control that the DEC_UNLOCK route turned off.
				mWindowSimple.GetWindowClose().enabled = true;
			}
			break;
		case 1:
			// 何もしない
			break;
		}
	}
}
