/*
 * Drives a full-screen fade sprite and an error dialog through static state. Set or ForceFade
 * choose a target color, and Update moves the sprite's color toward it each frame, clamps it and
 * shows the sprite and its collider only while it is not fully transparent. The static methods
 * reach the component through mThis, set in Awake. The dialog is found in Start, so OpenDialog and
 * CloseDialog need the component to have started.
 */
using UnityEngine;

public class FadeManager : MonoBehaviour {
	private UISprite mFade = null;
	private Collider mFadeCollider = null;
	UISprite mDialog;

	/// <summary>
	/// Remaining fade time in seconds; Update treats zero or below as finished.
	/// </summary>
	public static float				mTimer						= 0.0f;
	public static Color				mEndColor					= new Color(0, 0, 0, 0);
	public static Color				mCurrentColor				= new Color(0, 0, 0, 0);
	/// <summary>
	/// Per-second change of each channel, set by Set.
	/// </summary>
	public static Color				mAddColor					= new Color(0, 0, 0, 0);
	public static bool				mbIsFinished				= true;

	static FadeManager mThis = null;
	public static FadeManager sThis
	{
		get{
			return mThis;
		}
	}
	void Awake()
	{
		mThis	= this;
	}
	
	public static UISprite GetDialog()
	{
		return mThis.mDialog;
	}
	/// <summary>
	/// Snaps the overlay to half-transparent black, restarts the dialog's tween from its beginning
	/// and shows the dialog with the text for the "NET_DL_ERR" localization key.
	/// </summary>
	public static void OpenDialog()
	{
		ForceFade(new Color(0f, 0f, 0f, 0.5f));

		UITweener tween = mThis.mDialog.GetComponent<UITweener>();
		tween.ResetToBeginning();
		tween.enabled = true;
		
		mThis.mDialog.gameObject.SetActive(true);
		mThis.mDialog.transform.Find("text").GetComponent<UILabel>().text = Localization.Get("NET_DL_ERR");
	}
	/// <summary>
	/// Hides the dialog and removes all click handlers, so the next opener must attach its own.
	/// </summary>
	public static void CloseDialog()
	{
		mThis.mDialog.gameObject.SetActive(false);
		UIEventTrigger tr = mThis.mDialog.GetComponent<UIEventTrigger>();
		tr.onClick.Clear();
	}
	//s=Start timer=フェード時間  e=End
	public static void Set(Color sCol , Color eCol , float fadeTimer)
	{
		if(fadeTimer < 0){
			Debug.LogError("フェードタイマーが負");
		}

		mCurrentColor	= sCol;
		mEndColor		= eCol;
		mTimer			= fadeTimer;

		// Linear rate per channel. For example, alpha 0 to 1 over 0.5 s gives 2 per second, about
		// 0.033 per frame at 60 fps.
		mAddColor.a		= ( mEndColor.a - sCol.a ) / mTimer;
		mAddColor.r		= ( mEndColor.r - sCol.r ) / mTimer;
		mAddColor.g		= ( mEndColor.g - sCol.g ) / mTimer;
		mAddColor.b		= ( mEndColor.b - sCol.b ) / mTimer;

		mbIsFinished	= false;
	}

	public static bool IsFinished()
	{
		return mbIsFinished;
	}

	/// <summary>
	/// Takes effect on the next Update, which sees the zero timer and jumps the current color
	/// straight to eCol.
	/// </summary>
	public static void ForceFade(Color eCol)
	{
		mEndColor		= eCol;
		mTimer			= 0.0f;
		mbIsFinished	= true;
	}

	public static Color GetCurrntColor()
	{
		return mCurrentColor;
	}
	
	void Start()
	{
		mFade = GetComponent<UISprite>();
		mFadeCollider = GetComponent<BoxCollider>();

		// Expects a sibling named "Dialog" under the same parent, carrying a UISprite.
		mDialog = transform.parent.Find("Dialog").GetComponent<UISprite>();
	}
	
	void Update()
	{
		if(mTimer > 0.0f)
		{
			mCurrentColor.a	+= mAddColor.a * Time.deltaTime;
			mCurrentColor.r	+= mAddColor.r * Time.deltaTime;
			mCurrentColor.g	+= mAddColor.g * Time.deltaTime;
			mCurrentColor.b	+= mAddColor.b * Time.deltaTime;

			mTimer			-= Time.deltaTime;
		}
		else
		{
			mTimer			= 0.0f;
			mCurrentColor	= mEndColor;
			mbIsFinished	= true;
		}

		// Clamps each channel to 0..1, because the last step before the timer runs out can
		// overshoot the target.
		mCurrentColor.a = Mathf.Min(mCurrentColor.a , 1.0f);
		mCurrentColor.a = Mathf.Max(mCurrentColor.a , 0.0f);
		mCurrentColor.r = Mathf.Min(mCurrentColor.r , 1.0f);
		mCurrentColor.r = Mathf.Max(mCurrentColor.r , 0.0f);
		mCurrentColor.g = Mathf.Min(mCurrentColor.g , 1.0f);
		mCurrentColor.g = Mathf.Max(mCurrentColor.g , 0.0f);
		mCurrentColor.b = Mathf.Min(mCurrentColor.b , 1.0f);
		mCurrentColor.b = Mathf.Max(mCurrentColor.b , 0.0f);

		mFade.color = mCurrentColor;

		// At alpha 0 the sprite and its collider are disabled, so the hidden overlay is not
		// active. Any visible alpha enables both.
		if(mFade.color.a == 0)
		{
			mFade.enabled = false;
			mFadeCollider.enabled = false;
		}
		else
		{
			mFade.enabled = true;
			mFadeCollider.enabled = true;
		}
	}
}
