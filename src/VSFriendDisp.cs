/*
 * Manages a scrolling list of up to 30 friend entries, each shown as an NGUI icon, and lets the
 * player pick one. AddFriend and RemoveFriend fill and free slots in two parallel arrays, and a
 * non-null icon is what marks a slot as used. Update steps a two-level state machine, with mRNo0
 * as the phase and mRNo1 as the sub-step. It waits for the host window, accepts one icon press,
 * pauses half a second and then cancels the window. GetCheckedFriend reports the pressed entry,
 * and the termination phase destroys every icon.
 */
using UnityEngine;
using System;
// Newtonsoft.Json
using Newtonsoft.Json;

using Ionic;
using Ionic.Zip;


public class VSFriendDisp : MonoBehaviour
{

    enum eRNo0
    {
        FRD_R0_SELECT = 0,

        FRD_R0_TERM__,
    }


	const int FRIEND_DISP_MAX = 30;
	/// <summary>
	/// One slot's data. It stays in mFriend after removal, because only mFriendIconPrefab decides
	/// whether the slot is in use.
	/// </summary>
	struct FRIEND_STRUC
	{
		public string mName;
		public string mAddress;

		public int mIconID;

		public bool mCheck;
	}

	enum eR1Sel : int
	{
		SEL_INIT0 = 0,
		SEL_INIT1,
		SEL_MOVE0,
		SEL_TERM0,
		SEL_TERM1,
	}

	FRIEND_STRUC[] mFriend = new FRIEND_STRUC[FRIEND_DISP_MAX];

	GameObject[] mFriendIconPrefab = new GameObject[FRIEND_DISP_MAX];
	
    eRNo0 mRNo0;
    /// <summary>
    /// Sub-step whose meaning depends on mRNo0: eR1Sel values during selection, and 0 then 1 during
    /// termination.
    /// </summary>
    int mRNo1;


    WindowSimple mWindowSimple;
    GameObject mSelect;

	float mTimer;
	float mWaitTime;

    UIScrollView mScrollView;
	GameObject mGridObject;
	UIGrid mGrid;

	/// <summary>
	/// Slot index of the pressed icon, or -1 while none has been pressed.
	/// </summary>
	int mSelIconIx;

	GameObject mHitBan;

	// Use this for initialization
	void Start()
    {
		for(int i = 0; i < FRIEND_DISP_MAX; i++)
		{
			mFriendIconPrefab[i] = null;
		}
        mRNo1 = 0;

        // Awake has already looked up these references. If any is missing, or the Facebook SDK is
        // not initialised, the component goes straight to termination. On success mRNo0 keeps its
        // default 0, which is FRD_R0_SELECT.
        bool bInitFail = false;

        if (null == mWindowSimple)
        {
            bInitFail = true;
        }

		if(mHitBan == null)
		{
			bInitFail = true;
		}

		if(mScrollView == null)
		{
			bInitFail = true;
		}

		if(mGridObject == null)
		{
			bInitFail = true;
		}

        if (null == mSelect)
        {
            bInitFail = true;
        }

		if(!FacebookManager.Instance.IsSDKInit)
		{
			bInitFail = true;
		}

        if (bInitFail)
        {
            mRNo0 = eRNo0.FRD_R0_TERM__;
            return;
        }

		mHitBan.SetActive(true);
        mSelect.SetActive(true);
		mSelIconIx = -1;
	}

	void Awake()
	{
        mWindowSimple = GetComponent<WindowSimple>();
		mSelect = transform.Find("Panel/bg/Select").gameObject;

		GameObject scrollObject = transform.Find("Panel/bg/Select/ScrollView").gameObject;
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
	}

	void Update()
    {
		switch (mRNo0)
		{
			case eRNo0.FRD_R0_SELECT:
				friendSelect();
				break;

			case eRNo0.FRD_R0_TERM__:
				term();
				break;
		}
	}

	public void PressVSFriend(object _object)
	{
        // Presses count only in the selection phase's idle sub-step. A press before the window is
        // ready, or a second press during the closing wait, is ignored.
        if ((int)eRNo0.FRD_R0_SELECT == (int)mRNo0 && (int)eR1Sel.SEL_MOVE0 == mRNo1)
        {
            MenuManager.MenuSEDecide();

            // _object is the slot index bound as the delegate parameter in AddFriend, so it
            // indexes mFriend directly.
            mSelIconIx = (int)_object;

            mRNo1 = (int)eR1Sel.SEL_TERM0;

            //アイコン押されたらウィンドウ以外突き抜けないように
            mHitBan.SetActive(true);
        }
	}

    public void AddFriend(string name , string addr)
    {
		// An occupied slot with the same name and address (ordinal string.Equals) makes the call
		// return with no change. Otherwise the first free slot takes the entry. With all 30 slots
		// full and no match, nothing is added.
		for(int i = 0; i < FRIEND_DISP_MAX; i++)
		{
			if(mFriendIconPrefab[i] != null)
			{
				if(mFriend[i].mName.Equals(name) && mFriend[i].mAddress.Equals(addr))
				{
					return;
				}
			}
			else
			{
				mFriend[i].mName = name;
				mFriend[i].mIconID = 0;
				mFriend[i].mAddress = addr;
				mFriend[i].mCheck = false;

				mFriendIconPrefab[i] = NGUITools.AddChild(mGridObject,(GameObject)Resources.Load("Menu/Prefabs/VSFriendIconPrefab"));
				if(mFriendIconPrefab[i] != null)
				{
					GameObject friendIconObject = mFriendIconPrefab[i];
					// The icon's object name is its slot index, which matches the parameter bound
					// to its click delegate below.
					friendIconObject.name = i.ToString();
					
					GameObject nameObject = friendIconObject.transform.FindChild("name").gameObject;
					if(nameObject != null)
					{
						UILabel nameLabel = nameObject.GetComponent<UILabel>();
						if(nameLabel != null)
						{
							nameLabel.text = mFriend[i].mName;
						}
					}

					UIEventTrigger  eventTrigger = friendIconObject.AddComponent<UIEventTrigger>();	
					// PressVSFriend is bound by name with one parameter. Setting that parameter to
					// i makes each click report its own slot.
					EventDelegate del = new EventDelegate( this , "PressVSFriend");
					del.parameters[0].value = i;
					eventTrigger.onClick.Add(del);
				}
				break;
			}
		}
        if (null != mGrid)
        {
            mGrid.Reposition();
        }
	}

	/// <summary>
	/// The scan skips free slots. A friend stored after a hole left by an earlier
	/// removal is still found.
	/// </summary>
	public void RemoveFriend(string name , string addr)
	{
		for(int i = 0; i < FRIEND_DISP_MAX; i++)
		{
			if(mFriendIconPrefab[i] == null)
			{
				continue;
			}
			else
			{
				if(mFriend[i].mName.Equals(name) && mFriend[i].mAddress.Equals(addr))
				{
					// Only the first matching slot is freed. Its mFriend data stays in place until
					// AddFriend reuses the slot.
					mFriendIconPrefab[i].SetActive(false);
					NGUITools.Destroy(mFriendIconPrefab[i]);
					mFriendIconPrefab[i] = null;
					break;
				}
			}
		}
		if(mGrid != null)
		{
			mGrid.Reposition();
		}
	}

	public bool GetCheckedFriend(out string name , out string address)
	{
		if(mSelIconIx < 0)
		{
			name = string.Empty;
			address = string.Empty;
			return false;
		}
		name = mFriend[mSelIconIx].mName;
		address = mFriend[mSelIconIx].mAddress;
		return true;
	}

    void friendSelect()
    {
        if (null != mWindowSimple)
        {
            // When the window reports dead, termination starts at sub-step 0 so that term()
            // destroys the icons.
            if (mWindowSimple.IsDead())
            {
                mRNo0 = eRNo0.FRD_R0_TERM__;
                mRNo1 = 0;

                mHitBan.SetActive(true);
                return;
            }
        }

        switch (mRNo1)
        {
            case (int)eR1Sel.SEL_INIT0:
                mRNo1 = (int)eR1Sel.SEL_INIT1;
                
                mSelIconIx = -1;
                mSelect.SetActive(true);
    			// Window input stays off until the window's own state reaches WINDOW_R0_MOVE.
    			mWindowSimple.SetEnable(false);
    			mHitBan.SetActive(true);
                break;

            case (int)eR1Sel.SEL_INIT1:
                // The test compares enum values, so any window state at or after WINDOW_R0_MOVE
                // ends the wait. The input block is then lifted so icons can be pressed.
                if ((int)WindowSimple.eRNo0.WINDOW_R0_MOVE <= (int)mWindowSimple.mBaseRNo0)
                {
                    mRNo1 = (int)eR1Sel.SEL_MOVE0;
					mHitBan.SetActive(false);
					if(mWindowSimple.GetEnable() == false)
					{
						mWindowSimple.SetEnable(true);
					}
                }

                break;

            case (int)eR1Sel.SEL_MOVE0:
                // Idle here; PressVSFriend moves the machine on to SEL_TERM0.
                break;

            case (int)eR1Sel.SEL_TERM0:
                mRNo1 = (int)eR1Sel.SEL_TERM1;
                mTimer = 0f;
				// Half-second delay before closing. At 60 frames per second the timer first
				// exceeds 0.5 after roughly 31 frames.
				mWaitTime = 0.5f;
                break;

            case (int)eR1Sel.SEL_TERM1:

				mTimer += Time.deltaTime;

				if(mTimer > mWaitTime)
				{
					mRNo0 = eRNo0.FRD_R0_TERM__;
					// Sub-step 0 lets term() run its destruction step on the next frame.
					mRNo1 = 0;

					mHitBan.SetActive(true);

					mWindowSimple.WindowCanceled();
				}
                break;
        }
    }


    void term()
    {
        switch (mRNo1)
        {
            // Runs once: every icon is destroyed and its slot freed, then sub-step 1 idles.
            case 0:
                mRNo1++;
				for(int i = 0; i < FRIEND_DISP_MAX ; i++)
				{
					if(mFriendIconPrefab[i] != null)
					{
						mFriendIconPrefab[i].SetActive(false);
						NGUITools.Destroy(mFriendIconPrefab[i] );
						mFriendIconPrefab[i]= null;
					}
				}

                break;

            case 1:
                break;
        }
    }
}
