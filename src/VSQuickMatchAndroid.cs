/*
 * Lets the player choose host or client for a quick match. PressButton records the choice in the
 * window's mFree and cancels the window. Update moves to termination once the window reports dead.
 */
using UnityEngine;
using System;
// Newtonsoft.Json
using Newtonsoft.Json;

using Ionic;
using Ionic.Zip;


public class VSQuickMatchAndroid : MonoBehaviour
{
    enum eRNo0
    {
        R0_MOVE = 0,

        R0_WAIT,

        R0_TERM,
    }


    eRNo0 mRNo0;

    WindowSimple mWindowSimple;

    // Use this for initialization
    void Start()
    {
	}

    void Awake()
    {
        mWindowSimple = GetComponent<WindowSimple>();

    }

    void Update()
    {
        switch (mRNo0)
        {
            case eRNo0.R0_MOVE:

                if(null != mWindowSimple)
                { 
                    if(mWindowSimple.IsDead())
                    {
                        mRNo0 = eRNo0.R0_TERM;
                    }
                }
                break;

            case eRNo0.R0_TERM:
                break;

        }
    }

	public void PressButton(GameObject btn_object)
	{
		if((int)eRNo0.R0_MOVE ==(int)mRNo0)
		{
			MenuManager.MenuSEPage();

			// A button whose name contains "host" anywhere sets mFree to 0; any other name sets it
			// to 1.
			if(btn_object.name.IndexOf("host")>= 0)
			{
				//ホスト
				mWindowSimple.mFree = 0;
			}
			else
			{
				//クライアント
				mWindowSimple.mFree = 1;
			}

			mWindowSimple.WindowCanceled();
		}
	}

	void Init()
	{
	}

	void Term()
	{
	}

}
