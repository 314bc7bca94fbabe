/*
 * Shows the prizes won in a versus run as a grid of item icons with counts, under a title that
 * carries the win count. It also offers a button that posts a boast to a Facebook feed. Callers
 * must fill the list through GetItemListAdd and set the count through SetDispType before Start
 * runs, because Start builds the whole grid once from mInfoItem. Update drives the phases: normal
 * display, the login-and-feed sequence, an error panel after a failed login, and termination.
 * mRNo1 is a sub-step whose meaning depends on the phase, and each phase change resets it so the
 * new phase starts at its first step.
 */
using UnityEngine;
using System;
// Newtonsoft.Json
using Newtonsoft.Json;

using Ionic;
using Ionic.Zip;

using System.Collections.Generic;

public class VSGetItemDisp : MonoBehaviour
{
    enum eRNo0
    {
        R0_MOVE = 0,

		R0_FBMV,

		R0_ERR_,

        R0_TERM,
    }


	enum eR1Err
	{
		ERR_INIT0 = 0,
		ERR_WAIT0,

		ERR_TERM0,
		ERR_TERM1,
	}

	enum eR1Fb
	{
		R1_FB_INIT_0 = 0,
		R1_FB_INIT_1,

		R1_FB_MOVE_0,
		R1_FB_MOVE_1,

		R1_FB_TERM_0,
	}

    eRNo0 mRNo0;
    int mRNo1;

    WindowSimple mWindowSimple;

    /// <summary>
    /// Sized to mListMax in Start, with one entry per prize in dictionary enumeration order.
    /// </summary>
    GameObject[] mIconPrefab;

    /// <summary>
    /// While this is active, PressConnect and PressErrOkButton ignore presses.
    /// </summary>
    GameObject mHitBan;

	GameObject mConnect;

    UIScrollView mScrollView;
    GameObject mGridObject;
    UIGrid mGrid;
	/// <summary>
	/// Keyed by caller-chosen ints; only the values are displayed.
	/// </summary>
	Dictionary<int,ChallengeMode.PRIZEINFO> mInfoItem = new Dictionary<int,ChallengeMode.PRIZEINFO>();

    int mListMax;

	int mWinCnt = 0;

	GameObject mPanel;
	GameObject mNormal;
	GameObject mErrDisp;

	// Use this for initialization
	void Start()
    {
        mRNo1 = 0;

		bool bInitFail = false;

        if(null == mWindowSimple)
        {
            bInitFail = true;
        }

        if(null == mHitBan)
        {
            bInitFail = true;
        }

        if(null == mScrollView)
        {
            bInitFail = true;
        }

		if(mConnect == null)
		{
			bInitFail = true;
		}

        if(null == mGridObject)
        {
            bInitFail = true;
        }

		if(mPanel == null)
		{
			bInitFail = true;
		}

        if(bInitFail)
        {
            mRNo0 = eRNo0.R0_TERM;
            return;
        }

        mListMax = mInfoItem.Count;

        mRNo0 = eRNo0.R0_MOVE;

        // Input stays blocked until the first step of normalMove clears it on the next Update.
        mHitBan.SetActive(true);
	
		GameObject titleObject = transform.Find("Panel/bg/Normal/title").gameObject;
		if(titleObject != null)
		{
			UILabel titleLabel = titleObject.GetComponent<UILabel>();
			
			if(null != titleLabel)
			{
				string title_w = Localization.Get("VS_FRIEND_PRIZE");
				// Each # in the localized text becomes the win count, so with mWinCnt 5 every # is
				// replaced by 5.
				title_w =  title_w.Replace("#",mWinCnt.ToString());
				titleLabel.text = title_w;
			}
		}


        mIconPrefab = new GameObject[mListMax];


        for (int i = 0; i < mListMax; i++)
        {
            mIconPrefab[i] = null;
        }

        int ix = 0;
		foreach (KeyValuePair<int, ChallengeMode.PRIZEINFO> kvp in mInfoItem)
        {
			// ix counts entries in enumeration order and also names each icon object, so the names
			// run from 0 to mListMax - 1.
			mIconPrefab[ix] = NGUITools.AddChild(mGridObject, (GameObject)Resources.Load("Menu/Prefabs/Challenge/GetItemIconPrefab"));
            if (null != mIconPrefab[ix])
            {
                GameObject iconObject = mIconPrefab[ix];
                iconObject.name = ix.ToString();

                GameObject strObject = iconObject.transform.FindChild("str").gameObject;
                if (null != strObject)
                {
                    UILabel strLabel = strObject.GetComponent<UILabel>();

                    if (null != strLabel)
                    {
						// With mNum 3 the label reads "x 3".
						strLabel.text = "x " + kvp.Value.mNum.ToString() ;


                    }
                }

				GameObject icon = iconObject.transform.FindChild("icon").gameObject;
				if(icon != null)
				{
					UISprite iconSp = icon.GetComponent<UISprite>();
					string filename = string.Empty;

					if(iconSp != null)
					{
						// mPtr is cast to ITEM_NO to pick the sprite. A value with no case leaves
						// filename empty, so the sprite name is set to an empty string.
						switch((ITEM_NO)kvp.Value.mPtr)
						{
							case ITEM_NO.ITEM0000_PORING:
								filename = "Item0000";
							break;
							
							case ITEM_NO.ITEM0002_FUETOKAGE: 
								filename="Item0002";
							break; 
							
							case ITEM_NO.ITEM0003_DOSHITA: 
								filename="Item0003";
							break; 
							
							case ITEM_NO.ITEM0004_GRUN:
								filename="Item0004";
							break; 
							
							case ITEM_NO.ITEM0005_HALOHALO: 
								filename="Item0005";
							break; 
							
							case ITEM_NO.ITEM0006_KISS: 
								filename="Item0006";
							break; 
							
							case ITEM_NO.ITEM0007_HURIFURI: 
								filename="Item0007";
							break; 
							
							default:
							break;
						}
						
						iconSp.spriteName = filename;
						
						// The widget is resized to the atlas sprite's own width and height, and is
						// left unchanged when no sprite data is found. SetRect also sets the
						// position, so the local position saved before it is written back
						// afterwards.
						UISpriteData sp_data = iconSp.GetAtlasSprite();
						var rect = iconSp.gameObject.GetComponent<UIRect>();
						var pos = rect.transform.localPosition;
						
						if(sp_data != null) rect.SetRect(0, 0, sp_data.width, sp_data.height);
						
						//描画位置を再変更
						rect.transform.localPosition = pos;
					}
				}
            }
            ix++;
        }

        if (null != mGrid)
        {
            mGrid.Reposition();
        }
		// ResetPosition runs after Reposition so that the scroll view fits the grid as laid out.
		mScrollView.ResetPosition();
		mConnect.SetActive(true);
	}


	void Awake()
	{
		GameObject scrollObject = transform.Find("Panel/bg/Normal/ScrollView").gameObject;
		if(scrollObject != null)
		{
			mScrollView = scrollObject.GetComponent<UIScrollView>();
			mGridObject = scrollObject.transform.Find("Grid").gameObject;
			if(mGridObject != null)
			{
				mGrid = mGridObject.GetComponent<UIGrid>();
			}

		}

		mHitBan = transform.Find("Panel/hit_ban").gameObject;
		mConnect = transform.Find("Panel/bg/Normal/connect").gameObject;

		mWindowSimple = GetComponent<WindowSimple>();
		mPanel = transform.Find("Panel").gameObject;
		mNormal = transform.Find("Panel/bg/Normal").gameObject;
		mErrDisp = transform.Find("Panel/bg/Err").gameObject;
	}

	void Update()
    {
        switch (mRNo0)
        {
            case eRNo0.R0_MOVE:
                normalMove();
                break;

		    case eRNo0.R0_FBMV:
				connectMove();
                break;

			case eRNo0.R0_ERR_:
				errDisp();
				break;

            case eRNo0.R0_TERM:
                term();
                break;
		}
	}


	public void SetDispType(int win_cnt =0)
	{
		// Read by Start for the title and by the feed step for the post text.
		mWinCnt = win_cnt;
	}

    public void GetItemListAdd(int key ,  ChallengeMode.PRIZEINFO info_w)
    {
		// Dictionary.Add throws ArgumentException when the key is already present.
		mInfoItem.Add(key,info_w);
    }

	public void PressConnect()
	{
		// The login-and-feed sequence starts only from normal display, with input unblocked and
		// the SDK initialised. Otherwise the press does nothing.
		if(mHitBan.activeSelf == false)
		{
			if(eRNo0.R0_MOVE == mRNo0)
			{
				if(FacebookManager.Instance.IsSDKInit == true)
				{
					mRNo0 = eRNo0.R0_FBMV;
					mRNo1 = (int)eR1Fb.R1_FB_INIT_0;
					mWindowSimple.SetEnable(false);
				}
			}
		}
	}

	public void PressErrOkButton()
	{
		if(mHitBan.activeSelf == false)
		{
			if(eRNo0.R0_ERR_ == mRNo0)
			{
				// Returning to R0_MOVE at sub-step 0 makes normalMove show the normal panel again
				// and hide the error panel.
				if((int)eR1Err.ERR_WAIT0 == mRNo1)
				{
					mRNo0 = eRNo0.R0_MOVE;
					mRNo1 = 0;
				}
			}
		}
	}


    void term()
    {
        switch (mRNo1)
        {
            case 0:
                // Runs once. Afterwards the icons are gone and mInfoItem is null.
                mRNo1++;

                for (int i = 0; i < mListMax; i++)
                {
                    if (null != mIconPrefab[i])
                    {
                        mIconPrefab[i].SetActive(false);
                        NGUITools.Destroy(mIconPrefab[i]);
                        mIconPrefab[i] = null;
                    }

                }

				if(mInfoItem != null)
				{
					mInfoItem = null;
				}
                break;

            case 1:
                break;
        }
    }


    void normalMove()
    {
        switch (mRNo1)
        {
            case 0:
                mRNo1++;
				// Also reached after the error panel and after a feed, so it restores the normal
				// view each time.
				mNormal.SetActive(true);
				mErrDisp.SetActive(false);
				mHitBan.SetActive(false);
				break;

            case 1:
                break;
        }
    }


	void connectMove()
	{
		// A dead window ends the sequence from any sub-step.
		if(mWindowSimple != null && mWindowSimple.IsDead())
		{
			mRNo0 = eRNo0.R0_TERM;
			mRNo1 = 0;
			mHitBan.SetActive(true);
			return;
		}
		switch(mRNo1)
		{
			case (int)eR1Fb.R1_FB_INIT_0:
				mNormal.SetActive(true);
				mErrDisp.SetActive(false);
				mPanel.SetActive(true);

				// When the user is not logged in, Login is started and the panel stays hidden
				// until the login wait ends. A user who is already logged in goes straight to
				// posting.
				if(FacebookManager.Instance.IsLoggedIn == false)
				{
					FacebookManager.Instance.Login();
					
					mRNo1 = (int)eR1Fb.R1_FB_INIT_1;
					mPanel.SetActive(false);
				}
				else
				{
					mRNo1 = (int)eR1Fb.R1_FB_MOVE_0;
				}
				
				mWindowSimple.SetEnable(false);
				break;
			
			case (int)eR1Fb.R1_FB_INIT_1:
				// Polled each frame until the login finishes.
				if(FacebookManager.Instance.IsLoginWait)
				{
					break;
				}
				
				mPanel.SetActive(true);
				// A failed login shows the error panel and re-enables the window. A successful one
				// requests the user's name and moves on to posting.
				if(FacebookManager.Instance.IsLoggedIn == false)
				{
					mRNo0 = eRNo0.R0_ERR_;
					mRNo1 = 0;
					mWindowSimple.SetEnable(true);
				}
				else
				{
					mRNo1 = (int)eR1Fb.R1_FB_MOVE_0;
					FacebookManager.Instance.sendGetNameRequest();
				}
				break;
			
			case (int)eR1Fb.R1_FB_MOVE_0:
				// The sub-step advances before Feed is called, so each pass through the sequence
				// issues the feed only once.
				mRNo1 = (int)eR1Fb.R1_FB_MOVE_1;

				string str_tmp = Localization.Get("FB_BOAST");
				if(str_tmp != null)
				{
					str_tmp =  str_tmp.Replace("#",mWinCnt.ToString());
				}
				else
				{
					// Fallback text used when no localized text is returned.
					str_tmp = "Win!";
				}

				string title = Localization.Get("GAME_TITLE");
				string url_w = SysManager.sNet.GetBaseUrl();
				// The image URL is the network base URL with a fixed relative path appended.
				url_w += "image/bima.png";

				FacebookManager.Instance.Feed(title,string.Empty, str_tmp,url_w);
				break;
			
			case (int)eR1Fb.R1_FB_MOVE_1:
				// Polled each frame until the feed call finishes.
				if(FacebookManager.Instance.IsFeedWait)
				{
					break;
				}
				
				mRNo1 = (int)eR1Fb.R1_FB_TERM_0;
				
				// Feed後もボタン押せない
				mConnect.SetActive(false);
				break;
			
			case (int)eR1Fb.R1_FB_TERM_0:
				
				// FBが押せるように戻す
				mRNo0 = eRNo0.R0_MOVE;
				// Sub-step 0 lets normalMove redo its setup, which unblocks input again.
				mRNo1 = 0;
				mWindowSimple.SetEnable(true);

				break;
		}

	}
	void errDisp()
	{
		if(mWindowSimple != null && mWindowSimple.IsDead())
		{
			mRNo0 = eRNo0.R0_TERM;
			mRNo1 = 0;
			mHitBan.SetActive(true);
			return;
		}
		switch(mRNo1)
		{
			case (int)eR1Err.ERR_INIT0:

				mRNo1 = (int)eR1Err.ERR_WAIT0;
				mNormal.SetActive(false);
				mErrDisp.SetActive(true);
				// Input is unblocked so that PressErrOkButton is accepted while the panel is in
				// ERR_WAIT0.
				mHitBan.SetActive(false);
				break;

			case (int)eR1Err.ERR_WAIT0:
				break;
		}
	}
}
