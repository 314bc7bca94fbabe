using System;
using System.Collections.Generic;
using UnityEngine;

public class ShopContents : WindowBaseScript
{
	public const string SHOPDMN = "com.seltaria.bimax.";

#if UNITY_ANDROID || UNITY_IPHONE
	public const string SHOPPRX = "";
#else	// #if UNITY_ANDROID || UNITY_IPHONE
	public const string SHOPPRX = "";
#endif	// #if UNITY_ANDROID || UNITY_IPHONE

	private enum eRNo0 {
		R0_CHECK,
		R0_MOVE_,
		R0_SOLDO = 2,
		R0_ERROR,
		R0_MENTE,
		R0_NETNG,
		R0_IDERR,
		R0_TERM_,
	}

	private enum eR1Chk
	{
		CHK_CHK_0_,
		CHK_CHK_1_,
		CHK_CHK_2_,
		CHK_CHK_3_,
		CHK_REQ_0_,
		CHK_REQ_1_,
		CHK_MAX___,
	}
	
	private enum eR1Move
	{
		R1_INIT_0,
		R1_MOVE_0,
		R1_MOVE_1,
		R1_MOVE_2,
		R1_MOVE_3,
		R1_MOVE_4,
		R1_MOVE_5,
		R1_MOVE_6,
		R1_OLDQ_0,
		R1_OLDQ_1,
		R1_OLDQ_2,
		R1_OLDQ_3,
		R1_OLDQ_4,
		R1_SHOP_0,
		R1_SHOP_1,
		R1_FNSH_0,
		R1_FNSH_1,
		R1_TERM_0,
		R1_MAX___,
	}

	private enum eR1SoldOut
	{
		R1_INIT_0,
		R1_INIT_1,
		R1_INIT_2,
		R1_MOVE_0,
		R1_TERM_0,
		R1_MAX___,
	}

	////////////////////////////////

	private eRNo0			mRNo0;
	private int				mRNo1;
	private float			mTimer;
	private float			mWaitTime;

	private UISprite		mBG;
	private UISprite		mClose;

	private bool			mbEnable;
	private bool			mbTweenEnd;
	private bool			mbCancel;

	private uint[]			mSelIDTbl;
	private GameObject[]	mIconPrefab;

	///////////////////////////////

	private GameObject		mHitBan;
	private GameObject		mList;
	private GameObject		mOne;
	private GameObject		mQuestion;
	private GameObject		mIng;
	private GameObject		mFinished;
	private GameObject		mNotice;
	private UIScrollView	mScrollView;
	private GameObject		mGridObject;
	private UIGrid			mGrid;
	private ShopMode.eKind  mShopKind;
	private ShopMode.eDISP  mDispType;
	private uint			mItemKind;
	private int				mDispID;
	private int				mOrgDispID;
	private Vector3			mOrgPanelLocalPos;
	private Vector4			mOrgClipOffset;
	private ShopMode.SHOPINFO_NET	mOneInfo;

	private UITweener[]			mTweener;
	private bool		mbSuccess;
	private bool		mbFailed;

	private List<ShopMode.SHOPINFO_NET>
								mListInfo =
								new List<ShopMode.SHOPINFO_NET>();

	private List<ShopMode.SHOPINFO>
								mShopInfo =
								new List<ShopMode.SHOPINFO>();

	private Dictionary<string, string>
								mConvetName;

	private static string[] sConvetNameTbl =
	{
		"Item0203",		"Item0003",
		"Item0204",		"Item0004",
		"Item0205",		"Item0005",
		"Item0206",		"Item0006",
		"Item0304",		"Item0004",
		"Item0305",		"Item0005",
		"Item0306",		"Item0006",
	};

	private void Start()
	{
		mRNo1 = 0;

		Boolean in_err = false;

		if (mHitBan == null ||
			mScrollView == null ||
			mBG == null ||
			mClose == null ||
			mList == null ||
			mNotice == null ||
			mOne == null ||
			mQuestion == null ||
			mFinished == null ||
			mGridObject == null ||
			mIng == null)
		{
			in_err = true;
		}

		Transform panel = mScrollView.panel.transform;
		mOrgPanelLocalPos = panel.localPosition;
		mOrgClipOffset = (Vector4)mScrollView.panel.clipOffset;

		if (!ShopMode.ReadShopItemData(ref mShopInfo))
		{
			in_err = true;
		}

		if (in_err)
		{
			mRNo0 = eRNo0.R0_TERM_;
			return;
		}

		mRNo0 = eRNo0.R0_CHECK;

		mbDead					= false;
		mbEnable				= false;

		mClose.enabled			= false;
		mbTweenEnd				= false;
		mbCancel				= false;

		mList.SetActive(true);
		mBG.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);

		mTweener = base.transform.GetComponentsInChildren<UITweener>(true);
		foreach (UITweener tween in mTweener)
		{
			if (tween.tweenGroup == 0)
				continue;
			tween.tweenFactor		= 0.0f;
			tween.enabled			= false;
		}

		mNotice.SetActive(false);

		mConvetName				= new Dictionary<string, string>();
		int sclen				= sConvetNameTbl.Length / 2;
		for (int j = 0; j < sclen; j++)
		{
			mConvetName.Add(sConvetNameTbl[j * 2], sConvetNameTbl[j * 2 + 1]);
		}
	}

	void Awake()
	{
		GameObject obj			= base.transform.Find("Panel/bg/List/ScrollView").gameObject;
		if (obj != null)
		{
			mScrollView			= obj.GetComponent<UIScrollView>();
			mGridObject			= obj.transform.Find("Grid").gameObject;
			if (mGridObject != null)
			{
				mGrid			= mGridObject.GetComponent<UIGrid>();
			}
		}
		mList					= base.transform.Find("Panel/bg/List").gameObject;
		mOne					= base.transform.Find("Panel/bg/One").gameObject;
		mQuestion				= base.transform.Find("Panel/bg/Question").gameObject;
		mFinished				= base.transform.Find("Panel/bg/Finished").gameObject;
		mIng					= base.transform.Find("Panel/bg/Ing").gameObject;
		mNotice					= base.transform.Find("Panel/bg/notice").gameObject;

		mHitBan					= base.transform.Find("Panel/hit_ban").gameObject;
		
		obj						= base.transform.Find("Panel/bg").gameObject;
		mBG						= obj.GetComponent<UISprite>();
		obj						= base.transform.Find("Panel/bg/close").gameObject;
		mClose					= obj.GetComponent<UISprite>();

	}

	private void Update()
	{
		switch (mRNo0)
		{
			case eRNo0.R0_CHECK:	ShopContentsCheck();			break;
			case eRNo0.R0_MOVE_:	ShopContentsMove();				break;
			case eRNo0.R0_SOLDO:	ShopSoldOut();					break;
			case eRNo0.R0_ERROR:	ShopSoldOut();					break;
			case eRNo0.R0_MENTE:	ShopSoldOut();					break;
			case eRNo0.R0_NETNG:	ShopSoldOut();					break;
			case eRNo0.R0_IDERR:	ShopSoldOut();					break;
			case eRNo0.R0_TERM_:	term();							break;
		}
	
	}

	public void SetMenuManager(MenuManager mgrScr)
	{
		mMenuManagerScript = mgrScr;
	}

	public void SetShopDispData
	(ShopMode.eKind kind_w,
	 ShopMode.eDISP type_w,
	 ShopMode.eSHOPITEMKIND item_kind,
	 int id_w = -1)
	{
		mShopKind			= kind_w;
		mDispType			= type_w;
		mItemKind			= (uint)item_kind;
		mOrgDispID			=
		mDispID				= id_w;
	}

	public void IconTap(object obj)
	{
		if (!mHitBan.activeSelf &&
			mRNo0 == eRNo0.R0_MOVE_ &&
			mRNo1 == (int)eR1Move.R1_MOVE_3)
		{
			mDispID				= (int)obj;
			setOneInfo();

			MenuManager.MenuSEDecide();
			mHitBan.SetActive(true);
			mRNo1				= (int)eR1Move.R1_MOVE_4;
		}

	}

	public void PressYesNoButton(GameObject _btn)
	{
		if (!mHitBan.activeSelf &&
			mRNo0 == eRNo0.R0_MOVE_)
		{
			if (mRNo1 == (int)eR1Move.R1_OLDQ_1 ||
				mRNo1 == (int)eR1Move.R1_OLDQ_3)
			{
				mHitBan.SetActive(true);

				if (_btn.name.IndexOf("no") >= 0)
				{
					mbCancel =
						true;
				}
				else
				{
					mbCancel =
						false;
				}

				MenuManager.MenuSEDecide();
				mHitBan.SetActive(true);
				mRNo1++;
			}
		}
	}
	
	public void PressBuyButton(GameObject _btn)
	{
		if (!mHitBan.activeSelf &&
			mRNo0 == eRNo0.R0_MOVE_ &&
			mRNo1 == (int)eR1Move.R1_MOVE_5)
		{
			mHitBan.SetActive(true);

			if (_btn.name.IndexOf("cancel") >= 0)
			{
				mbCancel				=
					true;
			}
			else
			{
				mbCancel				=
					false;
			}

			MenuManager.MenuSEDecide();
			mHitBan.SetActive(true);
			mRNo1++;
		}
	}

	public void PressFinishedOk()
	{
		if (!mHitBan.activeSelf)
		{
			if ((mRNo0 == eRNo0.R0_MOVE_ &&
				 mRNo1 == (int)eR1Move.R1_FNSH_1) ||

				(mRNo0 == eRNo0.R0_SOLDO &&
				 mRNo1 == (int)eR1SoldOut.R1_MOVE_0) ||

				(mRNo0 == eRNo0.R0_ERROR &&
				 mRNo1 == (int)eR1SoldOut.R1_MOVE_0) ||

				(mRNo0 == eRNo0.R0_NETNG &&
				 mRNo1 == (int)eR1SoldOut.R1_MOVE_0) ||

				(mRNo0 == eRNo0.R0_IDERR &&
				 mRNo1 == (int)eR1SoldOut.R1_MOVE_0) ||

				(mRNo0 == eRNo0.R0_MENTE &&
				 mRNo1 == (int)eR1SoldOut.R1_MOVE_0))
			{
				mHitBan.SetActive(true);

				MenuManager.MenuSEDecide();
				mHitBan.SetActive(true);
				if (mRNo0 == eRNo0.R0_MOVE_)
				{
					mRNo1			= (int)eR1Move.R1_TERM_0;
				}
				else
				{
					mRNo1			= (int)eR1SoldOut.R1_TERM_0;
				}
			}
		}
	}

	public void WindowCanceled()
	{
		if (mbEnable)
		{
			mClose.enabled		= false;
			mbEnable			= false;

			MenuManager.MenuSEDecide();
															
			mRNo0				= eRNo0.R0_TERM_;
			mRNo1				= (int)eR1Move.R1_INIT_0;
															
			mHitBan.SetActive(true);
		}
	}

	public void TweenEnd()
	{
		mbTweenEnd = true;
	}
	
	void term()
	{
		int ii;

		switch (mRNo1)
		{
		case 0:
			mRNo1++;
			
			if (mBG != null)
			{
				Vector3 sca = mBG.transform.localScale;
				if (sca.x >= 1.0f)
				{
					mbTweenEnd = false;
					foreach (UITweener tween in mTweener)
					{
						if (tween.tweenGroup != 1)
							continue;
						tween.enabled	= true;
						tween.Play(false);
					}
				}
			}
			
			mTimer		= 0.0f;
			mWaitTime	= 1.0f;

			break;
		case 1:
			mTimer		+= Time.deltaTime;
			if (mTimer > mWaitTime)
			{
				mbTweenEnd = true;
				mBG.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
			}
			
			if (mbTweenEnd)
			{
				mRNo1++;
			}
			break;
		case 2:
			mRNo1++;
			
			mbDead = true;

			for (ii = 0; ii < mListInfo.Count; ii++)
			{
				if (mIconPrefab != null && mIconPrefab[ii] != null)
				{
					mIconPrefab[ii].SetActive(false);
					NGUITools.Destroy(mIconPrefab[ii]);
					mIconPrefab[ii] = null;
				}
			}

			if (mShopInfo != null)
			{
				mShopInfo.Clear();
				mShopInfo =null;
			}

			if (mListInfo != null)
			{
				mListInfo.Clear();
				mListInfo =null;
			}
							
			break;
		}
	}



	void ShopContentsCheck()
	{
		switch ((eR1Chk) mRNo1)
		{
			case eR1Chk.CHK_CHK_0_:
			if (!SysManager.sConnectOK)
			{
				mRNo0				= eRNo0.R0_NETNG;
				mRNo1				= 0;
				break;
			}

			SysManager.sLoadIndicator.SetLoadingIndicator();

			if (SysManager.sPersonID < 0)
			{
				mRNo1 = (int) eR1Chk.CHK_CHK_1_;
				SysManager.sNet.Clear();
				SysManager.sNet.SendUserCreate();
			}
			else
			{
				mRNo1 = (int) eR1Chk.CHK_CHK_2_;
			}

			break;
			
			case eR1Chk.CHK_CHK_1_:
			if (SysManager.sNet.GetSendStatus() == NetScript.eSTATUS.DONE)
			{
				SysManager.sLoadIndicator.StopLoadingIndicator();

				NetScript.eERROR errcod = SysManager.sNet.GetErrorCode();
				if (errcod == NetScript.eERROR.NONE)
				{
					mRNo1 = (int) eR1Chk.CHK_CHK_2_;
				}
				else
				{
					if (errcod == NetScript.eERROR.SERVER)
					{
						mRNo0			= eRNo0.R0_MENTE;
						mRNo1			= 0;
					}
					else
					{
						mRNo0			= eRNo0.R0_ERROR;
						mRNo1			= 0;
					}
				}
			}
			break;
			
			case eR1Chk.CHK_CHK_2_:
			SysManager.sLoadIndicator.SetLoadingIndicator();

			mRNo1		= (int)eR1Chk.CHK_CHK_3_;
			SysManager.sNet.HistoryClear();
			SysManager.sNet.HistoryProc();

			break;
			
			case eR1Chk.CHK_CHK_3_:
			if (SysManager.sNet.HistoryProc())
			{
				SysManager.sLoadIndicator.StopLoadingIndicator();

				NetScript.eERROR errcod = SysManager.sNet.GetErrorCode();
				if (errcod == NetScript.eERROR.NONE)
				{
					mRNo1 = (int) eR1Chk.CHK_REQ_0_;
				}
				else
				{
					if (errcod == NetScript.eERROR.ERRID)
					{
						mRNo0			= eRNo0.R0_IDERR;
						mRNo1			= 0;
					}
					else
					{
						mRNo0			= eRNo0.R0_ERROR;
						mRNo1			= 0;
					}
				}
			}
			break;
			
			case eR1Chk.CHK_REQ_0_:
			mRNo1			= (int)eR1Chk.CHK_REQ_1_;
			SysManager.sNet.Clear();
			SysManager.sNet.SendShopData();
			break;
			
			case eR1Chk.CHK_REQ_1_:
			if (SysManager.sNet.GetSendStatus() == NetScript.eSTATUS.DONE)
			{
				SysManager.sLoadIndicator.StopLoadingIndicator();

				NetScript.eERROR errcod = SysManager.sNet.GetErrorCode();
				if (errcod == NetScript.eERROR.NONE)
				{
					mRNo0			= eRNo0.R0_MOVE_;
					mRNo1			= 0;

				for (int num = 0; num < SysManager.mShopInfo.Count; num++)
				{
					foreach (ShopMode.SHOPINFO cvd in mShopInfo)
					{
						if (SysManager.mShopInfo[num].mID == cvd.mID)
						{
							if(SysManager.sLanguage == 0)
							{
								SysManager.mShopInfo[num].mName = cvd.mName_I;
								SysManager.mShopInfo[num].mExp = cvd.mExp_I;
							}
							else
							{
								SysManager.mShopInfo[num].mName = cvd.mName_E;
								SysManager.mShopInfo[num].mExp = cvd.mExp_E;
							}
							break;
						}
					}
				
				}

				}
				else
				{
					if (errcod == NetScript.eERROR.SERVER)
					{
						mRNo0			= eRNo0.R0_MENTE;
						mRNo1			= 0;
					}
					else
					{
						mRNo0			= eRNo0.R0_ERROR;
						mRNo1			= 0;
					}
				}
			}
			break;
		}

	}

	void setOneInfo()
	{
		int find = 0;

		foreach (ShopMode.SHOPINFO_NET info in mListInfo)
		{
			if (mDispID == info.mID)
			{
				find = 1;

				mOneInfo = info;

				GameObject obj;
				UILabel label = null;
				
				if (mOneInfo.mID >= 1000)
				{
					obj = mOne.transform.FindChild("char").gameObject;
					if (obj != null)
					{
						obj.SetActive(true);
						UISprite sprite = obj.GetComponent<UISprite>();
						if (sprite != null)
						{
							if (mMenuManagerScript != null)
							{
								sprite.atlas = mMenuManagerScript.GetMenuPlIconAtlas();
							}
							int work = mOneInfo.mID - 1000;
							sprite.spriteName = "ico_pl" + work.ToString("D4");
							
						}
					}
					obj = mOne.transform.FindChild("item").gameObject;
					if (obj != null)
					{
						obj.SetActive(false);
					}
				}
				else
				{
					obj = mOne.transform.FindChild("char").gameObject;
					if (obj != null)
					{
						obj.SetActive(false);
					}

					obj = mOne.transform.FindChild("item").gameObject;
					if (obj != null)
					{
						obj.SetActive(true);
						UISprite sprite = obj.GetComponent<UISprite>();
						if (sprite != null)
						{
							sprite.spriteName = convertItemName(mOneInfo.mIconName);
							
							UISpriteData sd = sprite.GetAtlasSprite();

							UIRect rect = sprite.GetComponent<UIRect>();
							Vector3 pos = rect.transform.localPosition;
							rect.SetRect(0.0f, 0.0f, sd.width * 1.4f, sd.height * 1.4f);
							rect.transform.localPosition = pos;
						}
					}
				}

				obj = mOne.transform.FindChild("exp").gameObject;
				if (obj != null)
				{
					obj.SetActive(true);

					label = obj.GetComponent<UILabel>();
					if (label != null)
					{
						label.text = mOneInfo.mExp;
					}
				}

				if ((info.mKind & 1) != 0)
				{
					mNotice.SetActive(true);
				}
				else
				{
					mNotice.SetActive(false);
				}

				obj = mOne.transform.FindChild("no_sale").gameObject;
				if (obj != null)
				{
					obj.SetActive(false);
				}

				obj = mOne.transform.FindChild("btn_buy").gameObject;
				if (obj != null)
				{
					obj.SetActive(true);
				}

				obj = mOne.transform.FindChild("btn_cancel").gameObject;
				if (obj != null)
				{
					obj.SetActive(true);
				}

				break;
			}
		}

		if (find == 0)
		{
			GameObject work_g;

			work_g = mOne.transform.FindChild("char").gameObject;
			if (work_g != null)
			{
				work_g.SetActive(false);
			}
			work_g = mOne.transform.FindChild("item").gameObject;
			if (work_g != null)
			{
				work_g.SetActive(false);
			}
			work_g = mOne.transform.FindChild("exp").gameObject;
			if (work_g != null)
			{
				work_g.SetActive(false);
			}
			mNotice.SetActive(false);
			work_g = mOne.transform.FindChild("no_sale").gameObject;
			if (work_g != null)
			{
				work_g.SetActive(true);
			}
			work_g = mOne.transform.FindChild("btn_buy").gameObject;
			if (work_g != null)
			{
				work_g.SetActive(false);
			}
			work_g = mOne.transform.FindChild("btn_cancel").gameObject;
			if (work_g != null)
			{
				work_g.SetActive(false);
			}
		}
	}

	void ShopContentsMove()
	{
		switch ((eR1Move) mRNo1)
		{
			case eR1Move.R1_INIT_0:
			mRNo1 = (int)eR1Move.R1_MOVE_0;

			mList.SetActive(true);
			if (mDispType == ShopMode.eDISP.DISP_LIST)
			{
				mOne.SetActive(false);
				mQuestion.SetActive(false);
				mFinished.SetActive(false);
				mIng.SetActive(false);
			}
			else
			{
				mOne.SetActive(true);
				mQuestion.SetActive(false);
				mFinished.SetActive(false);
				mIng.SetActive(false);
			}

			int ii;
			int jj;
			bool op;
			
			jj		= 0;
			foreach (ShopMode.SHOPINFO_NET info in SysManager.mShopInfo)
			{
				if (mShopKind == ShopMode.eKind.KIND_CHAR)
				{
					if (info.mID >= 1000)
					{
						int index = info.mID - 1000;
						if (SysManager.GetSaveSelableID((ushort)index) == 0)
						{
							mListInfo.Add(new ShopMode.SHOPINFO_NET());
							mListInfo[jj] = info;
							jj++;
						}
					}
				}
				else
				{
					if ((info.mKind & mItemKind) != 0)
					{
						op = false;
						if (info.mID < 100)
						{
							if ((info.mKind & 1) == 0)
							{
								if (SysManager.GetItems((SysManager.eITEMKIND)info.mID) > 0)
								{
									op			= true;
								}
							}
						}

						if (!op)
						{
							mListInfo.Add(new ShopMode.SHOPINFO_NET());
							mListInfo[jj] = info;
							jj++;
						}
					}
				}
			}
			
			if (jj == 0)
			{
				mRNo0 = eRNo0.R0_SOLDO;
				mRNo1 = 0;
				break;
			}

			GameObject		work;
			UILabel			name_label = null;

			mIconPrefab = new GameObject[mListInfo.Count];
			for (ii = 0; ii < mListInfo.Count; ii++)
			{
				mIconPrefab[ii] = null;
			}

			for (ii = 0; ii < mListInfo.Count; ii++)
			{
				mIconPrefab[ii] = NGUITools.AddChild
					(mGridObject,
					 (GameObject)Resources.Load("Menu/Prefabs/ShopContentsIconPrefab"));

				if (mIconPrefab[ii] != null)
				{
					GameObject gig	= mIconPrefab[ii];
					gig.name		= mListInfo[ii].mID.ToString();
					if (mListInfo[ii].mID >= 1000)
					{
						mNotice.SetActive(false);
						work = gig.transform.FindChild("face").gameObject;
						if (work != null)
						{
							work.SetActive(true);
							UISprite sprite = work.GetComponent<UISprite>();
							if (sprite != null)
							{
								if (mMenuManagerScript != null)
								{
									sprite.atlas	= mMenuManagerScript.GetMenuPlIconAtlas();
								}
								int		work_index		= mListInfo[ii].mID - 1000;
								sprite.spriteName		= "ico_pl" + work_index.ToString("D4");
								
							}
						}
						work = gig.transform.FindChild("item").gameObject;
						if (work != null)
						{
							work.SetActive(false);
						}
					}
					else
					{
						mNotice.SetActive(true);
						work = gig.transform.FindChild("item").gameObject;
						if (work != null)
						{
							work.SetActive(true);
							UISprite sprite = work.GetComponent<UISprite>();
							if (sprite != null)
							{
								sprite.spriteName = convertItemName(mListInfo[ii].mIconName);

								UISpriteData sd = sprite.GetAtlasSprite();

								UIRect rect = sprite.GetComponent<UIRect>();
								Vector3 pos = rect.transform.localPosition;
								rect.SetRect(0.0f, 0.0f, sd.width, sd.height);
								rect.transform.localPosition = pos;
							}
						}
						work = gig.transform.FindChild("face").gameObject;
						if (work != null)
						{
							work.SetActive(false);
						}
					}
					
					work = gig.transform.FindChild("name").gameObject;
					if (work != null)
					{
						name_label = work.GetComponent<UILabel>();
						if (name_label	!= null)
						{
							name_label.text = mListInfo[ii].mName;
						}
					}

					work = gig.transform.FindChild("price").gameObject;
					if (work != null)
					{
						name_label = work.GetComponent<UILabel>();
						if (name_label != null)
						{
							name_label.text = mListInfo[ii].mPrice.ToString();
						}
					}

					EventDelegate	myDelegate			= new EventDelegate(this, "IconTap");
					EventDelegate.Parameter	param		= myDelegate.parameters[0];
					param.value							= mListInfo[ii].mID;
					gig.GetComponent<UIEventTrigger>().onClick.Add(myDelegate);
				}
			}
			if (mGrid != null)
			{
				mGrid.Reposition();
			}
			mScrollView.ResetPosition();

			if (mOrgDispID >= 0)
			{
				for (ii = 0; ii < mListInfo.Count; ii++)
				{
					if (mListInfo[ii].mID == mOrgDispID)
					{
						Vector3 dif;
						Transform panel = mScrollView.panel.transform;
						Vector3 scp = mIconPrefab[ii].transform.localPosition;
						Vector3 csp = panel.localPosition;
						float wk = scp.y - csp.y;
						dif = new Vector3(0.0f, wk, 0.0f);
						panel.localPosition -= dif;
						UIPanel pnl = mScrollView.GetComponent<UIPanel>();

						Vector4 clipOffset = (Vector4)pnl.clipOffset;
						clipOffset.x += dif.x;
						clipOffset.y += dif.y;
						mScrollView.panel.clipOffset = clipOffset;
						break;
					}
				}
			}

			mScrollView.showScrollBars = UIScrollView.ShowCondition.OnlyIfNeeded;

			mScrollView.OnScrollBar();
			mScrollView.UpdateScrollbars(true);

			if (mDispType != ShopMode.eDISP.DISP_LIST)
			{
				mList.SetActive(false);
				setOneInfo();
			}

			break;

			case eR1Move.R1_MOVE_0:
			mRNo1 = (int)eR1Move.R1_MOVE_1;
			
			mbTweenEnd = false;
			foreach (UITweener tween in mTweener)
			{
				if (tween.tweenGroup != 0)
				{
					tween.tweenFactor	= 0.0f;
				}
				if (tween.tweenGroup == 1)
				{
					tween.enabled		= true;
					tween.Play(true);
				}
			}

			mTimer		= 0.0f;
			mWaitTime	= 1.0f;
			
			break;
			
			case eR1Move.R1_MOVE_1:
			mTimer		+= Time.deltaTime;
			if (mTimer > mWaitTime)
			{
				mbTweenEnd = true;
				mBG.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			}
			
			if (mbTweenEnd)
			{
				if (mDispType == ShopMode.eDISP.DISP_LIST)
				{
					mRNo1		= (int)eR1Move.R1_MOVE_2;
				}
				else
				{
					mRNo1		= (int)eR1Move.R1_MOVE_4;
				}
				mHitBan.SetActive(false);
			}
			break;
			
			case eR1Move.R1_MOVE_2:
			mRNo1 = (int)eR1Move.R1_MOVE_3;
			
			mList.SetActive(true);
			mOne.SetActive(false);
			mQuestion.SetActive(false);
			mFinished.SetActive(false);
			mIng.SetActive(false);

			mClose.enabled			= true;
			mbEnable				= true;
			mbCancel				= false;
			mHitBan.SetActive(false);

			break;
			
			case eR1Move.R1_MOVE_3:
			break;
			
			case eR1Move.R1_MOVE_4:
			mRNo1 = (int)eR1Move.R1_MOVE_5;
			
			mList.SetActive(false);
			mOne.SetActive(true);
			mQuestion.SetActive(false);
			mFinished.SetActive(false);
			mIng.SetActive(false);

			mClose.enabled			= true;
			mbEnable				= true;
			mbCancel				= false;
			mHitBan.SetActive(false);
			
			break;
			
			case eR1Move.R1_MOVE_5:
			break;
			
			case eR1Move.R1_MOVE_6:
			if (mbCancel)
			{
				if (mDispType != ShopMode.eDISP.DISP_LIST)
				{
					mRNo0		= eRNo0.R0_TERM_;
					mRNo1		= 0;
				}
				else
				{
					mRNo1		= (int)eR1Move.R1_MOVE_2;
				}
			}
			else
			{
				if (SysManager.sBuyOldOk != 0)
				{
					mRNo1		= (int)eR1Move.R1_SHOP_0;
				}
				else
				{
					mRNo1		= (int)eR1Move.R1_OLDQ_0;
				}
			}
			break;
			
			case eR1Move.R1_OLDQ_0:
			mList.SetActive(false);
			mOne.SetActive(false);
			mQuestion.SetActive(true);
			mFinished.SetActive(false);
			mIng.SetActive(false);

			op = true;
			UILabel			ques_label = null;

			mbCancel		= false;

			work = mQuestion.transform.FindChild("str").gameObject;
			if (work != null)
			{
				ques_label = work.GetComponent<UILabel>();
				if (	ques_label	!= null)
				{
					ques_label.text = Localization.Get("SHOP_OLD_Q");
					op = false;
				}
			}

			if (!op)
			{
				mRNo1 = (int)eR1Move.R1_OLDQ_1;
				mHitBan.SetActive(false);
			}
			else
			{
				if (mDispType != ShopMode.eDISP.DISP_LIST)
				{
					mRNo1 = (int)eR1Move.R1_MOVE_4;
				}
				else
				{
					mRNo1 = (int)eR1Move.R1_MOVE_2;
				}
			}
			break;
			
			case eR1Move.R1_OLDQ_1:
			break;
			
			case eR1Move.R1_OLDQ_2:
			if (!mbCancel)
			{
				mRNo1					= (int)eR1Move.R1_SHOP_0;
				SysManager.sBuyOldOk	= 1;
			}
			else
			{
				op = true;
				mbCancel		= false;

				ques_label = null;

				work = mQuestion.transform.FindChild("str").gameObject;
				if (work != null)
				{
					ques_label = work.GetComponent<UILabel>();
					if (	ques_label	!= null)
					{
						ques_label.text = Localization.Get("SHOP_OLD_Q2");
						op = false;
					}
				}

				if (!op)
				{
					mRNo1 = (int)eR1Move.R1_OLDQ_3;
					mHitBan.SetActive(false);
				}
				else
				{
					if (mDispType != ShopMode.eDISP.DISP_LIST)
					{
						mRNo1 = (int)eR1Move.R1_MOVE_4;
					}
					else
					{
						mRNo1 = (int)eR1Move.R1_MOVE_2;
					}
				}
			}
			break;
			
			case eR1Move.R1_OLDQ_3:
			break;
			
			case eR1Move.R1_OLDQ_4:
			if (!mbCancel)
			{
				mRNo1					= (int)eR1Move.R1_SHOP_0;
			}
			else
			{
				mRNo0					= eRNo0.R0_TERM_;
				mRNo1					= 0;
			}
			break;
			
			case eR1Move.R1_SHOP_0:
			string gig_id	= SHOPDMN + mOneInfo.mPID;
			gig_id			= gig_id.ToLower();

			SysManager.sLoadIndicator.SetLoadingIndicator();
			mOne.SetActive(false);
			mQuestion.SetActive(false);
			mFinished.SetActive(false);
			mIng.SetActive(true);
			mbSuccess		= false;
			mbFailed		= false;
			if (!SysManager.sIAB.StartPurchace(gig_id, (mOneInfo.mKind & 1),
											   buySuccessCallback,
											   buyFailedCallback))
			{
				mbFailed	= true;
				mRNo1		= (int)eR1Move.R1_FNSH_0;
			}
			else
			{
				mRNo1		= (int)eR1Move.R1_SHOP_1;
				mClose.enabled			= false;
				mbEnable				= false;
			}
			break;
			
			case eR1Move.R1_SHOP_1:
			if (mbSuccess)
			{
				Debug.Log("Purchace Success");
			}
			else if (mbFailed)
			{
				Debug.Log("Purchace Failed");
			}
			else
			{
				break;
			}

			mRNo1		= (int)eR1Move.R1_FNSH_0;
			mClose.enabled			= true;
			mbEnable				= true;
			break;
			
			case eR1Move.R1_FNSH_0:
			mList.SetActive(false);
			mOne.SetActive(false);
			mQuestion.SetActive(false);
			mFinished.SetActive(true);
			mIng.SetActive(false);

			SysManager.sLoadIndicator.StopLoadingIndicator();
					
			op = true;
			ques_label = null;

			work = mFinished.transform.FindChild("str").gameObject;
			if (work != null)
			{
				ques_label = work.GetComponent<UILabel>();
				if (	ques_label	!= null)
				{
					if (mbSuccess)
					{
						ques_label.text = Localization.Get("FINISH_BUY");
						ques_label.text = ques_label.text.Replace("#", mOneInfo.mName);
					}
					else
					{
						ques_label.text = Localization.Get("BUY_ERROR");
					}
					op = false;
				}
			}

			if (!op)
			{
				mRNo1			= (int)eR1Move.R1_FNSH_1;
				mHitBan.SetActive(false);

				if (mbSuccess)
				{
					SysManager.sNet.HistoryClear();
					SysManager.sNet.HistoryProc();
				}
			}
			else
			{
				mRNo1			= (int)eR1Move.R1_TERM_0;
			}
			
			break;
			
			case eR1Move.R1_FNSH_1:
			if (mbSuccess)
			{
				SysManager.sNet.HistoryProc();
			}
			break;
			
			case eR1Move.R1_TERM_0:
			if (mbSuccess)
			{
				if (SysManager.sNet.HistoryProc())
				{
				}
				else
				{
					return;
				}
			}

			mHitBan.SetActive(true);
			SysManager.sLoadIndicator.StopLoadingIndicator();

			if (mDispType != ShopMode.eDISP.DISP_LIST)
			{
				mRNo0				= eRNo0.R0_TERM_;
				mRNo1				= 0;
			}
			else
			{
			SysManager.sLoadIndicator.SetLoadingIndicator();
			
			mRNo0				= eRNo0.R0_CHECK;
			mRNo1				= 0;

			for (ii = 0; ii < mListInfo.Count; ii++)
			{
				if (mIconPrefab != null && mIconPrefab[ii] != null)
				{
					mIconPrefab[ii].SetActive(false);
					NGUITools.Destroy(mIconPrefab[ii]);
					mIconPrefab[ii] = null;
				}
			}

			mListInfo.Clear();

			if (mGrid != null)
			{
				mGrid.Reposition();
			}
			Transform panel = mScrollView.panel.transform;
			panel.localPosition = mOrgPanelLocalPos;
			mScrollView.panel.clipOffset = (Vector2)mOrgClipOffset;
			}
			break;
		}

	}
	
	void ShopSoldOut()
	{
		switch ((eR1SoldOut) mRNo1)
		{
			case eR1SoldOut.R1_INIT_0:
			mList.SetActive(false);
			mOne.SetActive(false);
			mQuestion.SetActive(false);
			mFinished.SetActive(true);
			mIng.SetActive(false);

			UILabel			finish_label;

			Boolean			op = true;
			GameObject work = mFinished.transform.FindChild("str").gameObject;
			if (work != null)
			{
				finish_label = work.GetComponent<UILabel>();
				if (finish_label != null)
				{
					if (mRNo0 == eRNo0.R0_ERROR)
					{
						finish_label.text = Localization.Get("NET_ERR");
					}
					else if (mRNo0 == eRNo0.R0_MENTE)
					{
						finish_label.text = Localization.Get("MENTE_2");
					}
					else if (mRNo0 == eRNo0.R0_NETNG)
					{
						finish_label.text = Localization.Get("NET_ERR2");
					}
					else if (mRNo0 == eRNo0.R0_IDERR)
					{
						finish_label.text = Localization.Get("ID_ERR");
					}
					else
					{
						finish_label.text = Localization.Get("SOLD_OUT");
					}
					op = false;
				}
			}

			if (!op)
			{
				Vector3 sca = mBG.transform.localScale;
				if (sca.x <= 0.0f)
				{
					mRNo1 = (int)eR1SoldOut.R1_INIT_1;
				}
				else
				{
					mRNo1 = (int)eR1SoldOut.R1_MOVE_0;
					mHitBan.SetActive(false);
				}
			}
			else
			{
				mRNo1 = (int)eR1SoldOut.R1_TERM_0;
			}

			break;
			
			case eR1SoldOut.R1_INIT_1:
			mRNo1 = (int)eR1SoldOut.R1_INIT_2;
			
			mbTweenEnd = false;
			foreach (UITweener tween in mTweener)
			{
				if (tween.tweenGroup != 0)
				{
					tween.tweenFactor	= 0.0f;
					
				}
				if (tween.tweenGroup == 1)
				{
					tween.enabled		= true;
					tween.Play(true);
				}
			}

			mTimer		= 0.0f;
			mWaitTime	= 1.0f;

			break;
			
			case eR1SoldOut.R1_INIT_2:
			mTimer		+= Time.deltaTime;
			if (mTimer > mWaitTime)
			{
				mbTweenEnd = true;
				mBG.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			}
			
			if (mbTweenEnd)
			{
				mRNo1 = (int)eR1SoldOut.R1_MOVE_0;
				mHitBan.SetActive(false);
			}
			break;
			
			case eR1SoldOut.R1_MOVE_0:
			break;
			
			case eR1SoldOut.R1_TERM_0:
			mRNo0				= eRNo0.R0_TERM_;
			mRNo1				= 0;
			
			break;
		}
	}

	private void buySuccessCallback(bool isRestore)
    {
        mbSuccess = true;
    }
    
	private void buyFailedCallback()
    {
        mbFailed = true;
    }

	private string convertItemName(string iconName)
	{
		string s = iconName;
		if( mConvetName.ContainsKey( iconName ) ) { s = mConvetName[iconName]; }
		return s;
	}
}
