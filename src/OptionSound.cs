/*
 * Links three sliders to the BGM, SE and voice volumes in SysManager. Start loads the saved values
 * into the sliders, and each Change* callback writes its slider back. BGM is also passed to the
 * Title script when SetTitleScript has supplied one. SE and voice play a sample sound once the
 * window is in its move state and the value has moved more than 0.06 since the last sample.
 */
using UnityEngine;

//============================================================================
//============================================================================
public class OptionSound : MonoBehaviour
{
	private WindowSimple mWindowSimple;
	//--------------
	private UISlider mBarBGM;
	private UISlider mBarSE;
	private UISlider mBarVoice;
	//--------------
	private Title mTitleScript = null;

	//--------------
	private float mOldSEVol;
	/// <summary>
	/// Voice volume at the last sample sound. It is measured the same way as mOldSEVol.
	/// </summary>
	private float mOldVoiceVol;

	//--------------------------------------
	void Start ()
	{
		if(mBarBGM != null)
		{
			mBarBGM.value = SysManager.sVolumeBGM;
		}
		if(mBarSE != null)
		{
			mBarSE.value = SysManager.sVolumeSE;
			mOldSEVol = mBarSE.value;
		}
		if(mBarVoice != null)
		{
			mBarVoice.value = SysManager.sVolumeVoice;
			mOldVoiceVol = mBarVoice.value;
		}
	}

	//--------------------------------------
	void Awake ()
	{
		GameObject obj;
		obj = base.transform.Find("Panel/bg/BGM/HorizontalSlider").gameObject;
		if(obj != null)
		{
			mBarBGM = obj.GetComponent<UISlider>();
		}
		obj = base.transform.Find("Panel/bg/SE/HorizontalSlider").gameObject;
		if(obj != null)
		{
			mBarSE = obj.GetComponent<UISlider>();
		}
		obj = base.transform.Find("Panel/bg/Voice/HorizontalSlider").gameObject;
		if(obj != null)
		{
			mBarVoice = obj.GetComponent<UISlider>();
		}
		mWindowSimple = GetComponent<WindowSimple>();
	}

	//--------------------------------------
	void Update ()
	{
	}

	//--------------------------------------
	public void SetTitleScript(GameObject _object)
	{
		mTitleScript = _object.GetComponent<Title>();
	}
	public void ChangeBGMVol()
	{
		if(mBarBGM != null)
		{
			SysManager.sVolumeBGM = mBarBGM.value;
		}
		if(mTitleScript != null)
		{
			mTitleScript.SetBGMVolume(mBarBGM.value);
		}
	}
	public void ChangeSEVol()
	{
		if(mBarSE != null)
		{
			SysManager.sVolumeSE = mBarSE.value;
		}
		if(mWindowSimple != null)
		{
			// No sample plays until the window has reached its move state.
			if(mWindowSimple.mBaseRNo0 >= WindowSimple.eRNo0.WINDOW_R0_MOVE)
			{
				float dist = SysManager.sVolumeSE - mOldSEVol;
				if(dist < 0)
				{
					dist = -dist;
				}
				// For example, with a last sample at 0.50, a slider at 0.55 stays silent, while
				// 0.57 plays the sample and makes 0.57 the new baseline.
				if(dist > 0.06f)
				{
					MenuManager.MenuSEDecide();
					mOldSEVol = SysManager.sVolumeSE;
				}
			}
		}
	}
	public void ChangeVoiceVol()
	{
		if(mBarVoice != null)
		{
			SysManager.sVolumeVoice = mBarVoice.value;
		}
		if(mWindowSimple != null)
		{
			if(mWindowSimple.mBaseRNo0 >= WindowSimple.eRNo0.WINDOW_R0_MOVE)
			{
				float dist = SysManager.sVolumeVoice - mOldVoiceVol;
				if(dist < 0)
				{
					dist = -dist;
				}
				if(dist > 0.06f)
				{
					// Plays a fixed clip as the voice sample, so the listener hears the new voice
					// level.
					SoundManager.CallVoice("Se/System/sys_002_se");
					mOldVoiceVol = SysManager.sVolumeVoice;
				}
			}
		}
	}

	//--------------------------------------
	private void Term()
	{
	}
}
