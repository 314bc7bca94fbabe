/*
 * Shows one result child (Win, Lose or Draw, or Clear or Failed in challenge mode) with its sound
 * effect, then counts frames down in Update and destroys its object.
 */
using UnityEngine;

public class WinLoseUI : MonoBehaviour
{
    private int		mWTime;
	
	// Use this for initialization
	void Start ()
	{
        if (SysManager.sGameMode != SysManager.eGAMEMODE.CHALLENGE)
        {
            int iResult;
            // In a friend match with a non-zero pad ID, the score is taken from player index 1's
            // side.
            if (SysManager.sGameSubMode == SysManager.eGAMESUBMODE.VS_FRIEND &&
                GameIO.sGamePad_PadID != 0)
            {
                iResult = SysManager.sPlayer[1].miWin - SysManager.sPlayer[0].miWin;
            }
            else
            {
                iResult = SysManager.sPlayer[0].miWin - SysManager.sPlayer[1].miWin;
            }
            // Example: 3 wins against 1 gives 2, so Win; equal wins give Draw.
            if (iResult > 0)
            {
                transform.Find("Win").gameObject.SetActive(true);
                SoundManager.CallSe("Se/Battle/btl_071_se");
            }
            else if (iResult < 0)
            {
                transform.Find("Lose").gameObject.SetActive(true);
                SoundManager.CallSe("Se/Battle/btl_072_se");
            }
            else
            {
                transform.Find("Draw").gameObject.SetActive(true);
                SoundManager.CallSe("Se/Battle/btl_074_se");
            }
        }
        else
        {
            // Only the two win bits are kept, so only WIN1P alone shows Clear; both bits or
            // neither show Failed.
            SysManager.eRESULT iResult = SysManager.sResult & (SysManager.eRESULT.WIN1P | SysManager.eRESULT.WIN2P);
            if (iResult == SysManager.eRESULT.WIN1P)
            {
                transform.Find("Clear").gameObject.SetActive(true);
                SoundManager.CallSe("Se/Battle/btl_071_se");
            }
            else
            {
                transform.Find("Failed").gameObject.SetActive(true);
                SoundManager.CallSe("Se/Battle/btl_072_se");
            }
        }
        // 0x58 is 88, so the object is destroyed on the 88th Update call.
        mWTime = 0x58;
	}
	
	// Update is called once per frame
	void Update ()
	{
        if (--mWTime <= 0)
        {
            Destroy(gameObject);
        }
	}
}
