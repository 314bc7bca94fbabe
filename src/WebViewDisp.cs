/*
 * Shows a web page inside a window. The first Update creates a web view through WebViewManager and
 * loads the URL given by SetUrl. The view becomes visible once the window reaches its move state,
 * and its margins are updated every frame while it is open. When the window dies the view is
 * hidden and destroyed. SetUrl must be called before that first Update, because the URL is loaded
 * only once.
 */
using UnityEngine;
// Newtonsoft.Json
using Newtonsoft.Json;

using Ionic;
using Ionic.Zip;


public class WebViewDisp : MonoBehaviour
{
    enum eRNo0
    {
        R0_INIT = 0,

        R0_WAIT,

		R0_MOVE,

		R0_DEAD,

        R0_TERM,
    }


    eRNo0 mRNo0;

    WindowSimple mWindowSimple;

	WebViewObject  mWebViewObject = null;

	string mUrl = null;

	// Use this for initialization
	void Start()
    {
        bool bInitFail = false;

        if(null == mWindowSimple)
        {
            bInitFail = true;
        }

        if(bInitFail)
        {
            mRNo0 = eRNo0.R0_TERM;
            return;
        }

        mRNo0 = eRNo0.R0_INIT;
	}

    void Awake()
    {
        mWindowSimple = GetComponent<WindowSimple>();
	}

	void Update()
    {
        switch (mRNo0)
        {
            case eRNo0.R0_INIT:

				mRNo0 = eRNo0.R0_WAIT;

				mWebViewObject = WebViewManager.CreateWVO();
				mWebViewObject.LoadURL (mUrl);

                break;

			case eRNo0.R0_WAIT:

                // Enum values are compared, so any window state from WINDOW_R0_MOVE onward shows
                // the view.
                if((int)WindowSimple.eRNo0.WINDOW_R0_MOVE <= (int)mWindowSimple.mBaseRNo0)
                {
                    mRNo0 = eRNo0.R0_MOVE;

					mWebViewObject.SetVisibility(true);
				}

                break;

			case eRNo0.R0_MOVE:

                if (mWindowSimple.IsDead())
                {
                    mRNo0 = eRNo0.R0_DEAD;

			        mWebViewObject.SetVisibility(false);
				    WebViewManager.Destroy( ref mWebViewObject);
                }
                else
                {
				    WebViewManager.MarginsUpdate(gameObject , mWebViewObject , "UI_MIDDLE");
                }
                break;

			case eRNo0.R0_DEAD:
                
                mRNo0 = eRNo0.R0_TERM;
                break;

            case eRNo0.R0_TERM:
                break;
        }
	}

    public void SetUrl(string url)
    {
        mUrl = url;
    }
}
