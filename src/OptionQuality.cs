/*
 * Offers a two-button graphics quality picker. A tap sets mCursor to 0 for High or 1 for Low from
 * the button's name and updates the button sprites. OK writes the choice to SysManager.sQuality,
 * waits 0.1 seconds in the R0_WAIT state, and then cancels the window. In the R0_MOVE state,
 * Update ends the picker when the window dies.
 */
using UnityEngine;

//============================================================================
//============================================================================
public class OptionQuality : MonoBehaviour
{
	private eRNo0 mRNo0;
	//--------------
	private WindowSimple mWindowSimple;
	/// <summary>
	/// Index 0 is High and index 1 is Low, matching mCursor and SysManager.sQuality.
	/// </summary>
	private UIButton[] mButton = new UIButton[2];
	int mCursor;

	float mTimer;
	float mWaitTime;

	//--------------------------------------
	private enum eRNo0
	{
		R0_MOVE = 0,
		R0_WAIT,

		R0_TERM,
	}
	//--------------------------------------
	void Start ()
	{
		mCursor = SysManager.sQuality;
		setButtonColor();
	}

	//--------------------------------------
	void Awake ()
	{
		GameObject btn;
		btn = base.transform.Find("Panel/bg/High").gameObject;
		if(btn != null)
		{
			mButton[0] = btn.GetComponent<UIButton>();
		}
		btn = base.transform.Find("Panel/bg/Low").gameObject;
		if(btn != null)
		{
			mButton[1] = btn.GetComponent<UIButton>();
		}
		mWindowSimple = GetComponent<WindowSimple>();
	}

	//--------------------------------------
	void Update ()
	{
		switch(mRNo0)
		{
		case eRNo0.R0_MOVE:
			if(mWindowSimple != null)
			{
				if(mWindowSimple.IsDead())
				{
					mRNo0 = eRNo0.R0_TERM;
				}
			}
			break;

		case eRNo0.R0_WAIT:
			// The timer counts from the OK press. When it expires, the window is closed through
			// WindowCanceled.
			mTimer += Time.deltaTime;
			if(mTimer >= mWaitTime)
			{
				mRNo0 = eRNo0.R0_TERM;
				if(mWindowSimple != null)
				{
					mWindowSimple.WindowCanceled();
				}
			}
			break;

		case eRNo0.R0_TERM:
			break;
		}
	}

	//--------------------------------------
	public void PressQualityButton(GameObject btn_object)
	{
		if((int)mRNo0 == (int)eRNo0.R0_MOVE)
		{
			MenuManager.MenuSEPage();
			// Any name without "Low" selects index 0.
			if(btn_object.name.IndexOf("Low") == -1)
			{
				mCursor = 0;
			}
			else
			{
				mCursor = 1;
			}
			setButtonColor();
		}
	}

	//--------------------------------------
	public void PressQualityOKButton()
	{
		if((int)mRNo0 == (int)eRNo0.R0_MOVE)
		{
			// The value is stored at once, and Update closes the window after mWaitTime.
			SysManager.sQuality = mCursor;
			mRNo0 = eRNo0.R0_WAIT;
			mTimer = 0f;
			mWaitTime = 0.1f;
		}
	}

	//--------------------------------------
	private void Init()
	{
	}

	//--------------------------------------
	private void Term()
	{
	}

	//--------------------------------------
	private void setButtonColor()
	{
		for(int i = 0; i<mButton.Length; i++)
		{
			if(mButton[i] != null)
			{
				// The picked button gets the pressed sprite, so it looks held down.
				if(mCursor != i)
				{
					mButton[i].normalSprite = "button00";
				}
				else
				{
					mButton[i].normalSprite = "button00_press";
				}
			}
		}
	}
}
