/*
 * Shows the player's action points with a countdown label, or a MAX label once the points reach
 * SysManager.ciACT_MAX, and refreshes these labels every frame. Pressing the button opens a
 * recovery window from a prefab and disables the back action while it is open. The window is
 * destroyed once its IsDead returns true, and display then resumes. mRNo0 selects display or
 * window handling, and mRNo1 is the sub-step within it.
 */
using UnityEngine;
using System;
// Newtonsoft.Json
using Newtonsoft.Json;

using Ionic;
using Ionic.Zip;


public class VitalButton : MonoBehaviour
{
    enum eRNo0
    {
		R0_DISP____  = 0,
		
		R0_WINDOW__ ,
		
		R0_TERM____ ,
		
		R0_MAX_____ ,
	}

	enum eR1Question
	{
		R1_Q_INIT0  = 0,
		
		R1_Q_MOVE0 ,
		
		R1_Q_TERM0 ,
		R1_Q_TERM1 ,
	}




    eRNo0      mRNo0;
    int        mRNo1;

	UILabel mVitalTitle;
	UILabel mVitalNum;
	UILabel mVitalTime;
	UILabel mVitalMax;

	GameObject mWindowObject = null;
	WindowBaseScript mWindowBaseScript = null;

	// Use this for initialization
	void Start ()
    {
		mRNo1  = 0;
		// Awake looks up the four labels by child name. If any is missing, the state goes to
		// termination and the labels are never refreshed.
		bool bInitFail = false;

		if(null == mVitalTitle)
		{
			bInitFail = true;
		}
		if (null == mVitalNum)
		{
			bInitFail = true;
		}
		if(null == mVitalTime)
		{
			bInitFail = true;
		}
		if(null == mVitalMax )
		{
			bInitFail = true;
		}

		if(bInitFail )
		{
			mRNo0    = eRNo0.R0_TERM____;
			return;
		}
		
		mRNo0    = eRNo0.R0_DISP____;
	}

    void Awake()
    {

        GameObject obj = transform.Find("num").gameObject;
        if (null != obj)
        {
            mVitalNum = obj.GetComponent<UILabel>();
        }

		obj = transform.Find("title").gameObject;
        if (null != obj)
        {
			mVitalTitle = obj.GetComponent<UILabel>();
        }
		obj = transform.Find("time").gameObject;
        if (null != obj)
        {
			mVitalTime = obj.GetComponent<UILabel>();
        }

		obj = transform.Find("max").gameObject;
        if (null != obj)
        {
            mVitalMax = obj.GetComponent<UILabel>();
        }
	}

	void Update ()
    {
		switch(mRNo0)
		{
		    case eRNo0.R0_DISP____:

			    vitalDisp();

			    break;

			case eRNo0.R0_WINDOW__:
				
				question();
				
				break;

			default:
				// Also covers R0_TERM____, which is held at sub-step 0 every frame.
				mRNo0 = eRNo0.R0_TERM____;
				mRNo1 = 0;
				break;
		}
	}



    public void PressVitalButton()
    {

        MenuManager.MenuSEPage();

		// There is no phase check, so a press always restarts the window sequence at its first
		// step.
		mRNo0 = eRNo0.R0_WINDOW__;
		mRNo1 = (int)eR1Question.R1_Q_INIT0;
        SysManager.sBackDisable = true;
    }

    //動的取得したものを破棄
    public void Term()
    {
        // Only a call made at sub-step 0 destroys the window; calls after that do nothing.
        switch (mRNo1)
        {

            case 0:
                mRNo1++;
                if(mWindowObject != null)
                {
                    mWindowObject.SetActive(false);
                    Destroy(mWindowObject);
                    mWindowObject = null;
                    mWindowBaseScript = null;
                }
                break;

            default:
                break;
        }

    }

    /// <summary>
    /// The labels are refreshed every frame; the sub-step only moves from 0 to 1.
    /// </summary>
    void vitalDisp()
    {
		vitalDataSet();

		switch(mRNo1)
		{
			case 0:
				mRNo1++;
				break;

			case 1:
				break;
				
		}
    }

	void question()
	{
		vitalDataSet();

		switch(mRNo1)
		{
		    case (int)eR1Question.R1_Q_INIT0:

				// The window counts as opened only when the prefab loads and carries both
				// WindowBaseScript and ActRecover. Otherwise display resumes and the back action
				// is re-enabled.
				bool errFlg = true;

				mWindowObject = Instantiate(Resources.Load("Menu/Prefabs/ActRecoveryPrefab")) as GameObject;

				if(mWindowObject != null)
				{

					mWindowBaseScript = mWindowObject.GetComponent<WindowBaseScript>();

					if(mWindowBaseScript != null)
					{
						ActRecover windowScr = mWindowObject.GetComponent<ActRecover>();
						if(windowScr != null)
						{
							windowScr.SetRecoverKind(ActRecover.eKind.KIND_RCVR_Q__);
							errFlg = false;
						}
					}
				}

				if(errFlg)
				{
					mRNo0 = eRNo0.R0_DISP____;
					mRNo1 = 0;
					SysManager.sBackDisable = false;

				}
				else
				{
					mRNo1 = (int)eR1Question.R1_Q_MOVE0;
				}
				
				break;
	
			case (int)eR1Question.R1_Q_MOVE0:
				// Polled every frame. When the window reports dead it is destroyed and the back
				// action is restored.
				if(mWindowBaseScript.IsDead() == true)
				{
					mRNo0 = eRNo0.R0_DISP____;
					mRNo1 = 0;

					mWindowObject.SetActive(false);
					Destroy(mWindowObject);
					mWindowObject = null;
					mWindowBaseScript = null;
			        SysManager.sBackDisable = false;
				}
				break;
		}
	}

	void vitalDataSet()
	{
		//5以上はMAXを表示する
		if(SysManager.sActPoint >= SysManager.ciACT_MAX)
		{
			//NUMを表示しない
			mVitalNum.enabled = false;

			//TITLE(ACT)を表示しない
			mVitalTitle.enabled = false;

            //VITALの時間を非表示に
            mVitalTime.enabled = false;

			//MAXを表示
			mVitalMax.enabled = true;
		}
		else
		{
			//数値を表示する場合
			mVitalNum.enabled = true;
			//現在の値をセット
            mVitalNum.text = SysManager.sActPoint.ToString(); 

			//TITLE(ACT)を表示する
			mVitalTitle.enabled = true;

			//VITALの時間を表示
			mVitalTime.enabled = true;

            //mVitalTimeにセット TimeManagerから現在時間＋差分値を取得する
            int iDiff = (SysManager.ciACT_MAX - (SysManager.sActPoint + 1)) * SysManager.ciLIFE_TIME * -1; //今後の処理によってマイナスになるべき場所にマイナスを付与
            DateTime tNowTime = DateTime.Now;
            DateTime tActTmpTime = SysManager.sActPointTimer;

            // iDiff is the minutes for the points still missing beyond the next one, negated. With
            // ciACT_MAX 5, sActPoint 2 and ciLIFE_TIME 10 it is (5 - 3) * 10 * -1 = -20, so the
            // timer is moved 20 minutes earlier. One point below the cap iDiff is 0 and the timer
            // is used as it is.
            if (iDiff != 0)
            {
                tActTmpTime = (SysManager.sActPointTimer).AddMinutes(iDiff);

            }

            // The label shows the minutes and seconds components of the span from now to the
            // adjusted timer, each padded to two digits. For example, 4 minutes 7 seconds shows as
            // 04:07.
            TimeSpan diff = tActTmpTime - tNowTime;

            mVitalTime.text = string.Format("{0:D2}:{1:D2}", diff.Minutes , diff.Seconds);


			//MAXを表示しない
			mVitalMax.enabled = false;
		}

	}
}
