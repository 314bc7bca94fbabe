/*
 * Shows end-of-round banners chosen from the GameManager.sWinLose flags and plays their sound,
 * then destroys itself after 88 Update calls. The first group prefers TIMEUP over PERFECT over KO,
 * and the second prefers SUPER over EX over FLYING over GUARDBREAK. So at most one child from each
 * group is enabled.
 */
using UnityEngine;

public class FinishUI : MonoBehaviour
{
	int		mWTime;
	
	// Use this for initialization
	void Start ()
	{
		GameManager.eWINLOSE type = GameManager.sWinLose;
		//KO or TimeUP or Perfect
		if( (type & GameManager.eWINLOSE.TIMEUP) == GameManager.eWINLOSE.TIMEUP ) {
			transform.Find("TimeUP").gameObject.SetActive( true );
		} else if( (type & GameManager.eWINLOSE.PERFECT) == GameManager.eWINLOSE.PERFECT ) {
			transform.Find("Perfect").gameObject.SetActive( true );
			SoundManager.CallSe("Se/Battle/btl_073_se");
		} else if( !(SysManager.sGameMode == SysManager.eGAMEMODE.CHALLENGE && (SysManager.sChallengeInfo.muiClear & 0x1000u) != 0) ) {	//堅山戦の場合はKOを表示しない
			transform.Find("KO").gameObject.SetActive( true );
			SoundManager.CallSe("Se/Battle/btl_002_se");
		}
		
		//SUPER or EX or Flying or GuardBreak
		if( (type & GameManager.eWINLOSE.SUPER) == GameManager.eWINLOSE.SUPER ) {
			transform.Find("SUPER").gameObject.SetActive( true );
		} else if( (type & GameManager.eWINLOSE.EX) == GameManager.eWINLOSE.EX ) {
			transform.Find("EX").gameObject.SetActive( true );
		} else if( (type & GameManager.eWINLOSE.FLYING) == GameManager.eWINLOSE.FLYING ) {
			transform.Find("FLYING").gameObject.SetActive( true );
		} else if( (type & GameManager.eWINLOSE.GUARDBREAK) == GameManager.eWINLOSE.GUARDBREAK ) {
			transform.Find("GUARDBREAK").gameObject.SetActive( true );
		}
		
		// This counts frames, not seconds, so how long the banner shows depends on frame rate.
		mWTime = 88;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( --mWTime <= 0 ) {
			Destroy(gameObject);
		}
	}
}
