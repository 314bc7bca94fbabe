/*
 * Runs the app's boot sequence as a two-level state machine: `sRNo[0]` picks the phase that
 * `Update` runs each frame, and `sRNo[1]` is the step within that phase. The phases go from logo
 * display to a version check, a server time check and an event-list request, then to download-list
 * loading and asset loading, then user creation when `SysManager.sPersonID` is negative, a
 * purchase restore, and a daily-login notice with history processing. `Term` hands control back to
 * `SysManager`. Network calls are polled each frame through `SysManager.sNet`, and failures show a
 * dialog whose tap handler `OnUpdateTouch` restarts the sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Ionic.Zip;

public class BootManager : MonoBehaviour {
	/// <summary>
	/// Phase and step codes share one enum: the first ten members take the implicit values 0 to 9,
	/// and the rest have explicit values, so one value such as `INIT` or `TERM` acts as both a
	/// phase and a step.
	/// </summary>
	public enum eRNO {
		INIT,
		MOVE,
		TERM,
		ERROR1,
		ERROR2,
		HIS0,
		HIS1,
		HIS2,
		LIST,
		TIME,
		LOGO			= 10,
		VERSION			= 11,
		LOAD			= 12,
		CREATE			= 13,
		IAB				= 14,
		INFO			= 15,
		LOGO1			= 50,
		FADE1			= 51,
		LOGO2			= 52,
		FADE2			= 53,
		LSKIP			= 54,
		NEXT_ERR1		= 60,
		NEXT_ERR2		= 61,
		NEXT_ERR3		= 62,
		EVENT			= 70,
	}
	/// <summary>
	/// Index 0 is the current phase and index 1 is the step within it; the array is allocated in
	/// `Awake`, so `SetRNo` needs an instance to have woken first.
	/// </summary>
	public static eRNO[] sRNo = null;

	const string cEXT		= ".txt";
	const string cPF		= "a";
	const string cURLVerUp	= "https://play.google.com/store/apps/details?id=com.example.bimax";
	/// <summary>
	/// Counts down the remaining hold time, in seconds, for whichever logo is showing.
	/// </summary>
	public static float sTimer;

	private UISprite	mLogo1;
	private UISprite	mLogo2;
	private UISprite	mTitle;
	private UISprite	mBase;
	private UISprite	mProgress;
	private UILabel		mCount;
	private UISprite	mDialog;
	private string		mDLLst;
	private string		mDLVer;

	// ロゴスキップ有効
	static private bool mLogoSkipEnable = false;

	// リトライ回数
	private int mRetryCount;
	/// <summary>
	/// Frames to wait before an error dialog appears; it is nonzero only on every fourth retry, as
	/// set in the `Version` error branches.
	/// </summary>
	private int mRetryTimer;

	private GameObject mWindowObject;
	private WindowBaseScript mWindowBaseScript;

	void Awake () {
		// A fresh array has both entries at 0, which is `INIT`, so the first `Update` starts at
		// `Init`.
		sRNo = new eRNO[2];	
	}

	void Start () {
		mLogo1	  = this.transform.Find ("Logo1"	 ).GetComponent<UISprite> ();
		mLogo2	  = this.transform.Find ("Logo2"	 ).GetComponent<UISprite> ();
		mTitle	  = this.transform.Find ("Title"	 ).GetComponent<UISprite> ();
		mBase	  = this.transform.Find ("Base"		 ).GetComponent<UISprite> ();
		mProgress = this.transform.Find ("Progress").GetComponent<UISprite> ();
		mCount	  = this.transform.Find ("Count"	 ).GetComponent<UILabel>  ();
		mDialog	  = this.transform.Find ("Dialog"	 ).GetComponent<UISprite> ();

		mRetryCount = 1;
		mRetryTimer = 0;
	}
	
	void Update () {
		// Phases missing from this switch make `Update` do nothing until a tap handler or
		// coroutine changes `sRNo`.
		switch (sRNo[0]) {
		case eRNO.INIT:		Init();		break;
		case eRNO.LOGO:		Logo();		break;
		case eRNO.VERSION:	Version();	break;
		case eRNO.LOAD:		Load();		break;
		case eRNO.CREATE:	PersonCreate();	break;
		case eRNO.IAB:		InAppPurchase();break;
		case eRNO.INFO:		InfoDisp();	break;
		case eRNO.TERM:		Term();		break;
		}
	}

	/// <summary>
	/// Tells `SysManager` that `MENU` is the step to resume and spawns the boot prefab, whose own
	/// `Awake` and `Update` then drive the sequence.
	/// </summary>
	public	static void Create() {
		SysManager.sRNo[1]		= SysManager.eRNO.MENU;
		SysManager.sManager		= MonoBehaviour.Instantiate (Resources.Load ("Common/Prefabs/BootManager")) as GameObject;
	}
	private void Init() {
		// The screen is forced black so the logo phase can fade in from it.
		SetRNo (eRNO.LOGO, eRNO.INIT);
		FadeManager.ForceFade (Color.black);
	}
	private void Term() {
		// `Term` runs on every frame in which the phase is `TERM`, repeatedly giving the `MENU`
		// step to `SysManager`.
		SysManager.SetRNo (SysManager.eRNO.MENU, SysManager.eRNO.BOOT);
	}
	private void Logo() {
		switch (sRNo[1]) {
		case eRNO.INIT :
			// The static skip flag is set once both logos have been shown, so later restarts
			// through `OnUpdateTouch` go straight to the version check.
			if (mLogoSkipEnable == true) {
				FadeManager.ForceFade (Color.black);
				SetRNo (eRNO.VERSION, eRNO.INIT);
			} else {
				sRNo[1] = eRNO.LOGO1;
				sTimer	= 3.0f;
				Camera Cam = NGUITools.FindCameraForLayer (LayerMask.NameToLayer ("UI_MIDDLE"));
				Cam.backgroundColor = Color.white;
				// The fade runs from opaque black to clear over 0.5 s and reveals the first logo.
				FadeManager.Set (new Color (0.0f, 0.0f, 0.0f, 1.0f), new Color (0.0f, 0.0f, 0.0f, 0.0f), 0.5f);
				mLogo1			.gameObject.SetActive (true);
				mLogo2			.gameObject.SetActive (false);
				mTitle			.enabled = false;
				mBase			.enabled = false;
				mProgress		.enabled = false;
				mCount			.enabled = false;
				mDialog			.gameObject.SetActive (false);
				// Resets the dialog's tween and clears its click handlers, so handlers added by
				// earlier error dialogs do not pile up across restarts.
				UITweener tw	= mDialog.GetComponent<UITweener>();
				tw.ResetToBeginning ();										// 最初の位置に
				tw.enabled		= true;										// 有効にしてやる
				UIEventTrigger ed	= mDialog.GetComponent<UIEventTrigger>();	//	EventTriggerを
				ed.onClick.Clear();											//	空にする
			}
			break;
		case eRNO.LOGO1 :
			if (FadeManager.IsFinished()         == false) {break;}
			// The 3 s hold starts counting only after the fade-in finishes, so each logo stays
			// about 0.5 + 3 + 0.5 s.
			if (sTimer					         <= 0)  {
				sRNo[1]	= eRNO.FADE1;
				FadeManager.Set (new Color (0.0f, 0.0f, 0.0f, 0.0f), new Color (0.0f, 0.0f, 0.0f, 1.0f), 0.5f);
			} else {
				sTimer -= Time.deltaTime;
			}
			break;
		case eRNO.FADE1 :
			if (FadeManager.IsFinished()         == false) {break;}
			sRNo[1]	= eRNO.LOGO2;
			sTimer	= 3.0f;
			FadeManager.Set (new Color (0.0f, 0.0f, 0.0f, 1.0f), new Color (0.0f, 0.0f, 0.0f, 0.0f), 0.5f);
			mLogo1	.gameObject.SetActive (false);
			mLogo2	.gameObject.SetActive (true);
			break;
		case eRNO.LOGO2 :
			if (FadeManager.IsFinished()         == false) {break;}
			if (sTimer					         <= 0)  {
				sRNo[1]	= eRNO.FADE2;
				FadeManager.Set (new Color (0.0f, 0.0f, 0.0f, 0.0f), new Color (0.0f, 0.0f, 0.0f, 1.0f), 0.5f);
			} else {
				sTimer -= Time.deltaTime;
			}
			break;
		case eRNO.FADE2 :
			if (FadeManager.IsFinished()         == false) {break;}
			sRNo[1]	= eRNO.LSKIP;
			break;
		case eRNO.LSKIP :
			FadeManager.ForceFade (Color.black);
			SetRNo (eRNO.VERSION, eRNO.INIT);
			mLogo1	.gameObject.SetActive (false);
			mLogo2	.gameObject.SetActive (false);
			// From here on, logos are skipped for the rest of the run, because the flag is static.
			mLogoSkipEnable = true;
			break;
		}
	}
	private void Version() {
		switch (sRNo[1]) {
		case eRNO.INIT :
			// Shows the connecting dialog, resets the connected flag and sends the version
			// request; `MOVE` then polls for its completion.
			sRNo[1]	= eRNO.MOVE;
			Camera Cam = NGUITools.FindCameraForLayer (LayerMask.NameToLayer ("UI_MIDDLE"));
			Cam.backgroundColor = Color.black;
			FadeManager.Set (new Color (0.0f, 0.0f, 0.0f, 1.0f), new Color (0.0f, 0.0f, 0.0f, 0.0f), 0.5f);
			mTitle.enabled	= true;
			mDialog.gameObject.SetActive (true);
			mDialog.transform.Find ("text").GetComponent<UILabel> ().text = Localization.Get ("CONNECTING");
			SysManager.sConnectOK	= false;
			SysManager.sLoadIndicator.SetLoadingIndicator();
			SysManager.sNet.Clear();
			SysManager.sNet.SendVersion();
			SysManager.CreateBanner ();
			mRetryTimer	= 0;
			break;
		case eRNO.MOVE :
			if (FadeManager.IsFinished()         == false)				{break;}
			// A server error shows `MENTE_2`, any other error shows `NEED_CONNECT`, and a false
			// result shows `VER_ERR`; only a clean, true result counts as connected.
			if (SysManager.sNet.GetSendStatus()  == NetScript.eSTATUS.DONE) {
				NetScript.eERROR err = SysManager.sNet.GetErrorCode();
				if (err == NetScript.eERROR.SERVER) {
					sRNo[1]	= eRNO.NEXT_ERR1;
					// `mRetryCount` starts at 1 and rises once per shown error, so the first three
					// errors show a dialog on the next frame, while the fourth (count 4, 4 & 3 =
					// 0) waits 450 frames.
					if ((mRetryCount & 3) == 0) {
						mRetryTimer = 450;
					}
					break;

				} else if (err != NetScript.eERROR.NONE) {
					sRNo[1]	= eRNO.NEXT_ERR3;
					if ((mRetryCount & 3) == 0) {
						mRetryTimer = 450;
					}
					break;
				}
				if (SysManager.sNet.GetResult () == false) {
					sRNo[1]	= eRNO.NEXT_ERR2;
					if ((mRetryCount & 3) == 0) {
						mRetryTimer = 450;
					}
					break;
				} else {
					SysManager.sConnectOK	= true;
				}
				sRNo[1]	= eRNO.TIME;
				SysManager.sNet.Clear();
				SysManager.sNet.SendUTC ();
			}
			break;
// リトライ開始
		case eRNO.NEXT_ERR1 :
			// The timer decrements before the check, so a zero timer shows the dialog on this
			// frame; the tap handler is added here because the dialog is inert until then.
			mRetryTimer--;
			if (mRetryTimer <= 0) {
				mRetryTimer = 0;
				mRetryCount++;
				mTitle.alpha= 0.5f;
				FadeManager.ForceFade (new Color (0.0f, 0.0f, 0.0f, 0.0f));
				mDialog.transform.Find ("text").GetComponent<UILabel> ().text = Localization.Get ("MENTE_2");
				UIEventTrigger e = mDialog.GetComponent<UIEventTrigger>();
				e.onClick.Add (new EventDelegate (this, "OnUpdateTouch"));
				sRNo[1] = eRNO.ERROR1;
			}
			break;
		case eRNO.NEXT_ERR2 :
			mRetryTimer--;
			if (mRetryTimer <= 0) {
				mRetryTimer = 0;
				mRetryCount++;
				mTitle.alpha= 0.5f;
				FadeManager.ForceFade (new Color (0.0f, 0.0f, 0.0f, 0.0f));
				mDialog.transform.Find ("text").GetComponent<UILabel> ().text = Localization.Get ("VER_ERR");

				UIEventTrigger e = mDialog.GetComponent<UIEventTrigger>();
				e.onClick.Add (new EventDelegate (this, "OnUpdateTouch"));
				// `ERROR2` differs from `ERROR1` only in `OnUpdateTouch`, where tapping in this
				// state opens the store page instead of restarting.
				sRNo[1] = eRNO.ERROR2;
			}
			break;
		case eRNO.NEXT_ERR3 :
			mRetryTimer--;
			if (mRetryTimer <= 0) {
				mRetryTimer = 0;
				mRetryCount++;
				mTitle.alpha= 0.5f;
				FadeManager.ForceFade (new Color (0.0f, 0.0f, 0.0f, 0.0f));
				mDialog.transform.Find ("text").GetComponent<UILabel> ().text = Localization.Get ("NEED_CONNECT");
				UIEventTrigger e = mDialog.GetComponent<UIEventTrigger>();
				e.onClick.Add (new EventDelegate (this, "OnUpdateTouch"));
				sRNo[1] = eRNO.ERROR1;
			}
			break;
		// Both error steps idle here until a tap on the dialog runs `OnUpdateTouch`.
		case eRNO.ERROR1:
			break;
		case eRNO.ERROR2:
			break;
// リトライ終了
		case eRNO.TIME:
			if (SysManager.sNet.GetSendStatus()  == NetScript.eSTATUS.DONE) {
				NetScript.eERROR err = SysManager.sNet.GetErrorCode();
				if (err == NetScript.eERROR.SERVER) {
					sRNo[1]	= eRNO.NEXT_ERR1;
					if ((mRetryCount & 3) == 0) {
						mRetryTimer = 450;
					}
					break;

				} else if (err != NetScript.eERROR.NONE) {
					sRNo[1]	= eRNO.NEXT_ERR3;
					if ((mRetryCount & 3) == 0) {
						mRetryTimer = 450;
					}
					break;
				} else {
					// The server time is compared with local time converted to UTC; for example, a
					// server time of 12:00 against a local UTC of 12:15 gives -15 minutes.
					System.TimeSpan ts = SysManager.sNet.mServerDateTime.Subtract (System.TimeZoneInfo.ConvertTimeToUtc (System.DateTime.Now));
					Debug.Log ("Time Subtract : " + ts.TotalMinutes.ToString ());
					// A drift of more than 10 minutes in either direction costs 5 action points
					// but does not stop the boot.
					if (ts.TotalMinutes > 10 || ts.TotalMinutes < -10) {
						Debug.Log ("Time Error!");
						SysManager.SubActPoint (5);
					}
				}
				sRNo[1]	= eRNO.EVENT;
				SysManager.sNet.Clear();
				SysManager.sNet.SendEventList ();
			}
			break;
		case eRNO.EVENT:
			if (SysManager.sNet.GetSendStatus()  == NetScript.eSTATUS.DONE) {
				// The loading indicator stops before the error check, so it is off whether this
				// request succeeded or failed.
				SysManager.sLoadIndicator.StopLoadingIndicator();
				NetScript.eERROR err = SysManager.sNet.GetErrorCode();
				if (err == NetScript.eERROR.SERVER) {
					sRNo [1] = eRNO.NEXT_ERR1;
					if ((mRetryCount & 3) == 0) {
						mRetryTimer = 450;
					}
					break;

				} else if (err != NetScript.eERROR.NONE) {
					sRNo [1] = eRNO.NEXT_ERR3;
					if ((mRetryCount & 3) == 0) {
						mRetryTimer = 450;
					}
					break;
				}
				sRNo[1]	= eRNO.TERM;
			}
			break;
		case eRNO.TERM :
			SetRNo(eRNO.LOAD,eRNO.INIT);
			break;
		}
	}

	private void Load() {
		switch (sRNo[1]) {
		case eRNO.INIT :
			mBase			.enabled = true;
			mProgress		.enabled = true;
			mCount			.enabled = true;
			mDialog			.gameObject.SetActive (false);
			UITweener tw	= mDialog.GetComponent<UITweener>();
			tw.ResetToBeginning ();										// 最初の位置に
			tw.enabled		= true;										// 有効にしてやる
			UIEventTrigger ed	= mDialog.GetComponent<UIEventTrigger>();	//	EventTriggerを
			ed.onClick.Clear();											//	空にする
			DLManager.sDLList.Clear ();
			DLManager.sDLAsset.Clear ();
			mDLLst	= "none";
			mDLVer	= "none";
			// Without a connection, a cached list is used only if both the saved version and the
			// saved list exist; `"none"` is treated as missing, and otherwise a `NET_ERR` dialog
			// is shown.
			if (SysManager.sConnectOK == false) {
				mDLVer = LocalSaveLoadScript.Load ("dlver");
				if (mDLVer != "none") {
					mDLLst	= LocalSaveLoadScript.Load ("dllst");
					if (mDLLst != "none") {
						DLManager.MakeDLList (mDLLst);
						sRNo[1] = eRNO.MOVE;
						break;
					}
				}
				openDialog (1);
				sRNo[1] = eRNO.ERROR1;
			} else {
				mDLVer = LocalSaveLoadScript.Load ("dlver");
				if (mDLVer != "none") {
					// When online, the cached list is reused only if its saved version matches
					// `DLManager.sDLVer`; otherwise the list is fetched again by `LoadDLList`.
					if (mDLVer == DLManager.sDLVer) {
						mDLLst	= LocalSaveLoadScript.Load ("dllst");
						if (mDLLst != "none") {
							DLManager.MakeDLList (mDLLst);
							sRNo[1] = eRNO.MOVE;
							break;
						}
						mDLVer	= "none";
					}
				}
				sRNo[1]	= eRNO.LIST;
				StartCoroutine (LoadDLList());
			}
			break;
		case eRNO.LIST :
			break;
		case eRNO.MOVE :
			sRNo[1]	= eRNO.LOAD;
			StartCoroutine (LoadMove ());
			break;
		case eRNO.LOAD :
			break;
		case eRNO.ERROR1:
			break;
		case eRNO.ERROR2:
			// Each frame takes 1 off `sTimer` and moves to `TERM` once it reaches zero or below.
			if ((sTimer -= 1.0f) <= 0) {
				sRNo[1] = eRNO.TERM;
			}
			break;
		case eRNO.TERM :
			// A negative person ID leads to account creation before the purchase step; otherwise
			// account creation is skipped.
			if (SysManager.sPersonID < 0) {
				SetRNo (eRNO.CREATE, eRNO.INIT);
			} else {
				SetRNo (eRNO.IAB, eRNO.INIT);
			}
			break;
		}
	}
	
	// ダウンロードリストの取得
	IEnumerator LoadDLList() {
		// URLの作成
		string	url	= DLManager.sServer + "DLList0" + cPF + cEXT;
		// Polls the request once per frame, with a 180 s timeout; while it runs, the step stays at
		// `LIST`, which does nothing.
		HTTP.Request	req = new HTTP.Request ("GET", url);
		req.timeout			= 180f;
		req.Send ();
		while (req.isDone == false) {
			yield return null;
		}
		if (req.exception != null) {
			openDialog (0);
			sRNo[1] = eRNO.ERROR1;
			yield break;
		}
		// Only a 200 response whose decoded text starts with `"Sound"` is accepted, and only an
		// accepted list is cached along with its version.
		if (req.response != null && req.response.status == 200) {
			mDLLst = decodeDLList (req.response.Bytes);
			if (mDLLst.StartsWith ("Sound", System.StringComparison.Ordinal)) {
				DLManager.MakeDLList (mDLLst);
				LocalSaveLoadScript.Save ("dlver", DLManager.sDLVer,true);
				LocalSaveLoadScript.Save ("dllst", mDLLst	  ,true);
				sRNo[1] = eRNO.MOVE;
			} else {
				// エラー処理
				openDialog (0);
				sRNo[1] = eRNO.ERROR1;
			}
		} else {
			// エラー処理
			openDialog (0);
			sRNo[1] = eRNO.ERROR1;
		}
	}
	// ファイル移動
	IEnumerator LoadMove() {
		// Loads the assets one after another: each `AssetLoad` coroutine is started and then
		// polled until its status leaves `LOAD`, and only `LOADED` counts as progress.
		float	ct = 0;
		float	po = 0;
		float	mx = DLManager.sDLList.Count;
		foreach (KeyValuePair<string,DLList> item in DLManager.sDLList) {
			// For example, with 3 of 8 assets loaded, the bar's x scale is 0.375 and the text
			// shows `37%[3/8]`.
			mProgress.transform.localScale = new Vector3 (po / mx,1,1);
			mCount.text	= "Loading..\n\n" + (int)(100 * po / mx)+ "%[" + (int)po + "/" + (int)mx + "]";
			DLSTAT ds = DLSTAT.UNKNOWN;
			StartCoroutine (DLManager.AssetLoad (item.Key, item.Value.ver,item.Value.crc));
			while ((ds = DLManager.sDLList[item.Key].stat) == DLSTAT.LOAD) {
				yield return null;
			}
			if (ds == DLSTAT.LOADED) {
				po++;
			}
			ct++;
		}
		// A single failed asset fails the whole load; an empty list gives 0 < 0, which is false,
		// and counts as complete.
		if (po < mx) {
			// エラー処理
			openDialog (0);
			sRNo[1] = eRNO.ERROR1;
		} else {
			mProgress.transform.localScale = Vector3.one;
			mCount.text	= "Completed\n\n";
			SetRNo(eRNO.LOAD,eRNO.TERM);
		}
	}

	/// <summary>
	/// Each byte is XORed in place with a running key that grows by 89 per byte and wraps modulo
	/// 256 (89, 178, 11, ...), and the result is read as UTF-8; the caller's array is overwritten.
	/// </summary>
	private string decodeDLList (byte[] dat) {
		int len = dat.Length;
		byte cv = 0;
		for (int i = 0; i < len; i++) {
			cv += 89;
			dat[i] = (byte)(dat[i] ^ cv);
		}
		return System.Text.Encoding.UTF8.GetString (dat);
	}

	private void openDialog (int no = 0) {
		mTitle.alpha	= 0.5f;
		mDialog.gameObject.SetActive (true);
		string	str;
		switch (no) {
		// Any number other than 1 falls into case 0 and shows `NET_CUT_ERR`.
		default: // とりあえず
		case 0:		str	= Localization.Get ("NET_CUT_ERR");		break;
		case 1:		str	= Localization.Get ("NET_ERR");			break;
		}
		mDialog.transform.Find ("text").GetComponent<UILabel> ().text = str;
		UIEventTrigger ed	= mDialog.GetComponent<UIEventTrigger>();
		ed.onClick.Add (new EventDelegate (this, "OnUpdateTouch"));
	}

	private void PersonCreate(){
		switch (sRNo [1]) {
		case eRNO.INIT:
			sRNo [1] = eRNO.MOVE;
			SysManager.sNet.Clear ();
			SysManager.sNet.SendUserCreate ();
			break;
		case eRNO.MOVE:
			// Once the request is `DONE`, the user data is saved and the phase moves to the
			// purchase restore.
			if (SysManager.sNet.GetSendStatus () == NetScript.eSTATUS.DONE) {
				SysManager.SaveVar (true);
				SetRNo (eRNO.IAB, eRNO.INIT);
			}
			break;
		}
	}
	
	private void InAppPurchase(){
		switch (sRNo [1]) {
		case eRNO.INIT:
			// A false return means no restore is needed, so this phase is skipped entirely.
			if (SysManager.sIAB.StartContinuePurchace () == false) {
				sRNo [1] = eRNO.TERM;
			} else {
				sRNo [1] = eRNO.MOVE;
			}
			break;
		case eRNO.MOVE:
			if (SysManager.sIAB.mResult == IABScript.eResult.CONTINUE) {
				break;
			}
			// After the restore settles, a window reports success or failure; if the prefab fails
			// to instantiate, the phase ends without a message.
			mWindowObject = MonoBehaviour.Instantiate (Resources.Load ("Menu/Prefabs/WindowLabelPrefab")) as GameObject;

			if (mWindowObject != null) {
				sRNo [1] = eRNO.ERROR1;
				string msg;
				WindowLabel wl = mWindowObject.GetComponent<WindowLabel> ();
				if (SysManager.sIAB.mResult == IABScript.eResult.SUCCESS) {
					msg = Localization.Get ("RESTORE_END");
				} else {
					msg = Localization.Get ("NET_ERR");
				}
				wl.SetLabelString (msg);
				wl.SetScrollBarValue (0);
				mWindowBaseScript = wl;
		} else{
				sRNo [1] = eRNO.TERM;
			}
			break;
		case eRNO.ERROR1:
			// Waits for the window to report itself dead, then deactivates and destroys it before
			// ending the phase.
			if (mWindowBaseScript.IsDead () != false) {
				sRNo [1] = eRNO.TERM;
				mWindowObject.SetActive(false);
				Destroy(mWindowObject);
				mWindowObject = null;
				mWindowBaseScript = null;
			}
			break;
		case eRNO.TERM:
			SetRNo (eRNO.INFO, eRNO.INIT);
			break;
		}	
	}

	private void InfoDisp(){
		switch (sRNo [1]) {
		case eRNO.INIT:
			// Offline boots skip the daily login and the history steps and go straight to `TERM`.
			if (SysManager.sConnectOK == false) {
				sRNo [1] = eRNO.TERM;
			} else {
				sRNo [1] = eRNO.MOVE;
				SysManager.sNet.Clear ();
				SysManager.sNet.SendDayLogin ();
			}
			break;
		case eRNO.MOVE:
			if (SysManager.sNet.GetSendStatus () == NetScript.eSTATUS.DONE) {
				sRNo [1] = eRNO.HIS0;
				// The info window opens only for an error-free, true result; every other outcome
				// goes to the history steps at `HIS0`.
				if (SysManager.sNet.GetErrorCode () == NetScript.eERROR.NONE) {
					if (SysManager.sNet.GetResult()) {
						mWindowObject = MonoBehaviour.Instantiate (Resources.Load ("Menu/Prefabs/InfoPrefab")) as GameObject;
						if (mWindowObject != null) {
							sRNo [1] = eRNO.ERROR1;
							mWindowBaseScript = mWindowObject.GetComponent<WindowBaseScript> ();
						}
					}
				}
			}
			break;
		case eRNO.ERROR1:
			if (mWindowBaseScript.IsDead () != false) {
				sRNo [1] = eRNO.HIS0;
			}
			break;
		// Cleans up the info window, if one was shown, and starts history processing, which `HIS1`
		// keeps polling until it returns true.
		case eRNO.HIS0:
			sRNo [1] = eRNO.HIS1;
			if( mWindowObject != null ){
				mWindowObject.SetActive(false);
				Destroy(mWindowObject);
				mWindowObject = null;
				mWindowBaseScript = null;
			}
			SysManager.sLoadIndicator.SetLoadingIndicator();
			SysManager.sNet.HistoryClear ();
			SysManager.sNet.HistoryProc ();
			break;
		case eRNO.HIS1:
			// An `ERRID` error shows an `ID_ERR` window that `HIS2` waits on; every other outcome
			// ends the phase.
			if (SysManager.sNet.HistoryProc()) {
				sRNo [1] = eRNO.TERM;
				SysManager.sLoadIndicator.StopLoadingIndicator();
				NetScript.eERROR error = SysManager.sNet.GetErrorCode();
				if( error == NetScript.eERROR.ERRID ){
					mWindowObject = MonoBehaviour.Instantiate (Resources.Load ("Menu/Prefabs/WindowLabelPrefab")) as GameObject;
					if (mWindowObject != null) {
						sRNo [1] = eRNO.HIS2;
						string	str;
						WindowLabel wl = mWindowObject.GetComponent<WindowLabel>();
						str = Localization.Get ("ID_ERR");
						wl.SetLabelString (str);
						mWindowBaseScript = wl;
					}
				}
			}
			break;
		case eRNO.HIS2:
			if (mWindowBaseScript.IsDead () != false) {
				sRNo [1] = eRNO.TERM;
				mWindowObject.SetActive(false);
				Destroy(mWindowObject);
				mWindowObject = null;
				mWindowBaseScript = null;
			}
			break;
		case eRNO.TERM:
			// Setting the phase to `TERM` makes the next `Update` call `Term`, which passes
			// control to `SysManager`.
			SetRNo (eRNO.TERM, eRNO.INIT);
			break;
		}	
	}

	/// <summary>
	/// A tap on the first logo jumps to the second logo's hold and clears the fade at once.
	/// </summary>
	public	void OnSkipLogo1Touch() {
		sRNo[1]	= eRNO.LOGO2;
		mLogo1	.gameObject.SetActive (false);
		mLogo2	.gameObject.SetActive (true);
		FadeManager.ForceFade(new Color(0.0f, 0.0f, 0.0f, 0.0f));
	}

	/// <summary>
	/// A tap on the second logo jumps to the step after its fade-out, which then moves to `LSKIP`.
	/// </summary>
	public	void OnSkipLogo2Touch() {
		sRNo[1]	= eRNO.FADE2;
		FadeManager.ForceFade(new Color(0.0f, 0.0f, 0.0f, 0.0f));
	}

	public	void OnUpdateTouch() {
		switch (sRNo[0]) {
		case eRNO.VERSION:
			// During the version check, tapping an `ERROR2` dialog opens the store page and leaves
			// the state unchanged, while any other version error restarts from the logo phase.
			if (sRNo[1] == eRNO.ERROR2) {
				Application.OpenURL (cURLVerUp);
			} else {
				SetRNo(eRNO.LOGO, eRNO.INIT);
			}
			break;
		case eRNO.LOAD:
			SetRNo(eRNO.INIT,eRNO.INIT);
			break;
		default:
			SetRNo(eRNO.INIT,eRNO.INIT);
			break;
		}
	}

	/// <summary>
	/// Both indices are set together, so a phase change always starts at the given step rather than
	/// at a leftover one.
	/// </summary>
	public static void SetRNo(eRNO r0, eRNO r1) {
			sRNo[0] = r0;
			sRNo[1] = r1;
	}

}
