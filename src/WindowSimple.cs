/*
 * Base popup window driven by a two-level state number. mBaseRNo0 steps INIT, MOVE, TERM, DEAD,
 * and mBaseRNo1 is a sub-step that each state acts on once, at 0, before incrementing it. Awake
 * finds the background and close sprites and, if the background has a TweenScale, plays it
 * forward; TweenEnd then moves INIT to MOVE, and after the reverse play on cancel moves TERM to
 * DEAD. Without a tween, INIT goes straight to MOVE and cancel straight to DEAD. MOVE enables the
 * close sprite and input, and DEAD sets the inherited mbDead flag.
 */
using UnityEngine;

public class WindowSimple : WindowBaseScript {
	public enum eRNo0 {
		WINDOW_R0_INIT = 0,
		WINDOW_R0_MOVE,
		WINDOW_R0_TERM,
		WINDOW_R0_DEAD,
		WINDOW_R0_MAX_,
	};
	/// <summary>
	/// Not serialized, so every instance starts at WINDOW_R0_INIT, the enum's zero value.
	/// </summary>
	[System.NonSerialized]
	public eRNo0 mBaseRNo0;
	
	protected UISprite mBG;
	protected TweenScale mBGTweenScale;
	protected UISprite mClose;
	protected int mBaseRNo1;
	protected bool mbEnable;
	// Use this for initialization
	void Start () {
		WindowSimpleStartInit ();
	}
	
	void Awake() {
		this.SetWindowSimpleData();
	}

	// Update is called once per frame
	void Update () {
		WindowSimpleMove();
	}

	public void WindowSimpleMove() {
		switch(mBaseRNo0) {
		case eRNo0.WINDOW_R0_INIT:
			if(mBaseRNo1==0) {
				//BGのTweenScaleが設定されていない
				if(mBGTweenScale == null) {
					mBaseRNo0 = eRNo0.WINDOW_R0_MOVE;
					// Without a tween the window snaps to full size.
					mBG.transform.localScale = new Vector3(1f,1f,1f);
				} else {
					// With a tween, the sub-step becomes 1 so INIT idles here until TweenEnd
					// advances the state.
					mBaseRNo1 += 1;
				}
			}
			break;
		case eRNo0.WINDOW_R0_MOVE:
			if(mBaseRNo1==0) {
				mBaseRNo1+=1;
				mClose.enabled = true;
				mbEnable = true;
			}
			break;
		case eRNo0.WINDOW_R0_TERM:
			break;
		case eRNo0.WINDOW_R0_DEAD:
			if(mBaseRNo1==0) {
				mBaseRNo1+=1;
				mbDead = true;
			}
			break;
		}
	}
	/**
	 * キャンセルが押された時の処理
	 */
	public virtual void WindowCanceled() {
		// Only acts while enabled, so a second cancel, or one before MOVE, is ignored.
		if(mbEnable==true) {
			mBaseRNo1 = 0;
			mClose.enabled = false;
			mbEnable = false;
			// The decide sound is skipped while the system is in its BOOT state.
			if(SysManager.sRNo[0] != SysManager.eRNO.BOOT) {
				MenuManager.MenuSEDecide();
			}
			if(mBGTweenScale != null) {
				// Enum order is INIT < MOVE < TERM < DEAD, so the reverse play starts only once.
				if(mBaseRNo0 < eRNo0.WINDOW_R0_TERM) {
					mBaseRNo0 = eRNo0.WINDOW_R0_TERM;
					mBGTweenScale.PlayReverse();
				}
			} else {
				mBaseRNo0 = eRNo0.WINDOW_R0_DEAD;
				// Zero scale hides the window at once, and the next WindowSimpleMove sets mbDead.
				mBG.transform.localScale = new Vector3(0f,0f,0f);
			}
		}
	}
	/**
	 * Tween終了時の処理
	 */
	public void TweenEnd() {
		//INITからの場合は表示処理
		if(mBaseRNo0 == eRNo0.WINDOW_R0_INIT) {
			mBaseRNo0 = eRNo0.WINDOW_R0_MOVE;
			mBaseRNo1 = 0;
		}
		//TERMからの場合は削除処理を行う
		if(mBaseRNo0 == eRNo0.WINDOW_R0_TERM) {
			mBaseRNo0 = eRNo0.WINDOW_R0_DEAD;
			mBaseRNo1 = 0;
		}
	}

	///UISpriteを取得できるようにする
	public UISprite GetWindowBG() {
		return mBG;
	}

	public UISprite GetWindowClose() {
		return mClose;
	}

	public void SetWindowSimpleData() {
		GameObject work_o= null;
		// Skipped if already found, so a second call does not restart the opening tween.
		if(mBG == null) {
			work_o = this.transform.Find("Panel/bg").gameObject;
			mBG = work_o.GetComponent<UISprite>();
			if(mBG != null) {
				mBGTweenScale = mBG.GetComponent<TweenScale>();
				if(mBGTweenScale != null) {
					mBGTweenScale.tweenFactor = 0f;
					// Resetting tweenFactor to 0 makes Play(true) run forward from the start.
					mBGTweenScale.Play(true);
				}
			}
		}
		if(mClose == null) {
			work_o = this.transform.Find("Panel/bg/close").gameObject;
			mClose = work_o.GetComponent<UISprite>();
		}
	}

	public void WindowSimpleStartInit() {
		mBaseRNo1 = 0;
		mbDead = false;
		mbEnable = false;
		// Requires SetWindowSimpleData to have run first, since mClose is found there.
		mClose.enabled = false;
	}

	public void SetWindowSize(float width,float height) {
		if(mBG != null) {
			UIRect rect = mBG.GetComponent<UIRect>();
			// The local position is saved and restored around SetRect, so only the size changes.
			Vector3 pos = rect.transform.localPosition;
			rect.SetRect(0,0,width,height);
			rect.transform.localPosition = pos;
		}
	}

	public bool GetEnable() {
		return mbEnable;
	}
	public void SetEnable(bool able_w) {
		mbEnable = able_w;
	}

}
