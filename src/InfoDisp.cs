/*
 * Requests the information URL from the network module on start, then polls each frame for the
 * reply and opens either a web view at that URL or a connection-error label window. It waits until
 * that child window reports dead, destroys it and marks itself dead through the inherited mbDead
 * flag. Start issues the request that R0_WAIT_ checks.
 */
using UnityEngine;

/// <summary>
/// 情報表示用ディスプレイ制御（インフォメーションの取得タイミングが異なるので単体化）
/// </summary>
public class InfoDisp : WindowBaseScript {
	private enum eRNo0 {
		R0_WAIT_,
		R0_MOVE_,
		R0_DEAD_,
		R0_TERM_
	};
	/// <summary>
	/// Starts as R0_WAIT_, the enum's zero value.
	/// </summary>
	private eRNo0 mRNo0;

	private WindowSimple mWindowSimple;		//	情報表示インスタンス
	private GameObject mWindowObject;
	private WindowBaseScript mWindowBaseScript;

	void Start () {
		SysManager.sLoadIndicator.SetLoadingIndicator();
		SysManager.sNet.Clear();
		SysManager.sNet.SendInformation();
	}

	void Awake () {
	}

	void Update () {
		switch(mRNo0) {
		case	eRNo0.R0_WAIT_:
			if(SysManager.sNet.GetSendStatus() == NetScript.eSTATUS.DONE) {
				SysManager.sLoadIndicator.StopLoadingIndicator();
				// Stays 1 unless a child window was set up, which ends this display at once.
				int rWait = 1;
				if (SysManager.sNet.GetErrorCode() == NetScript.eERROR.NONE && SysManager.sInfoURL != string.Empty) {
					mWindowObject = Instantiate(Resources.Load("Menu/Prefabs/WebViewDispPrefab")) as GameObject;
					mWindowBaseScript = mWindowObject.GetComponent<WindowBaseScript>();
					if (mWindowBaseScript != null) {
						WebViewDisp webViewDisp = mWindowObject.GetComponent<WebViewDisp>();
						if(webViewDisp != null) {
							webViewDisp.SetUrl(SysManager.sInfoURL);
							rWait = 0;
						}
					}
				}
				// エラーでいろいろ中断
				else {
					// Reached on a network error or an empty URL.
					mWindowObject = Instantiate(Resources.Load("Menu/Prefabs/WindowLabelPrefab")) as GameObject;
					if (mWindowObject != null) {
						WindowLabel rWindowLabel = mWindowObject.GetComponent<WindowLabel>();
						string rString = Localization.Get("CONNECT_ERR");
						rWindowLabel.SetLabelString(rString);
						mWindowBaseScript = rWindowLabel;
						rWait = 0;
					}
				}
				if(rWait != 0) {
					mRNo0 = eRNo0.R0_TERM_;

					//	自分終わります。
					mbDead = true;
				}
				else {
					mRNo0 = eRNo0.R0_MOVE_;
				}
			}
			break;

		case	eRNo0.R0_MOVE_:
			// Polled every frame; the child window decides when the display closes.
			if(mWindowBaseScript.IsDead()) {
				mRNo0 = eRNo0.R0_DEAD_;
				//	自分終わります。
				mbDead = true;
				// 情報の表示消去
				if (mWindowObject != null) {
					mWindowObject.SetActive (false);
					GameObject.Destroy (mWindowObject);
					mWindowObject = null;
					mWindowBaseScript = null;
				}

			}
			break;

		case	eRNo0.R0_DEAD_:
			// R0_DEAD_ lasts one frame before settling in R0_TERM_.
			mRNo0 = eRNo0.R0_TERM_;
			break;

		case	eRNo0.R0_TERM_:
			break;

		default:
			break;
		}
	}

	void term () {
	}
}
