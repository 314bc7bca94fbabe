using UnityEngine;

using System;
using System.Collections;
using System.Text;
using System.Security.Cryptography;

using Ionic.Zlib;
using Ionic.Zip;

using Facebook;

using MiniJSON;
using HTTP;

/** WWWクラス
 */
public class NetScript : MonoBehaviour {

	/** 定数
	 */
    public const int TIMEOUT_SEC = 60;

    /// <summary>
    /// Command ids stored in mComId; MoveSendPolling switches on them to pick the reply handler,
    /// and COM_NONE means no handler is pending.
    /// </summary>
    public const int COM_NONE = 0;
    public const int COM_USER_CREATE = 1;
    public const int COM_USER_UPDATE = 2;
    public const int COM_MAINTENANCE = 3;
    public const int COM_VER_REQ = 4;
    public const int COM_INFORMATION = 5;
    public const int COM_SHOP_DATA = 6;
    public const int COM_SHOP_BUY = 7;
    public const int COM_USER_HISTORY = 8;
    public const int COM_ITEM_ADD = 9;
    public const int COM_SVRITEM_ADD = 10;
    public const int COM_SVRITEM_SUB = 11;
    public const int COM_PLICON = 12;
    public const int COM_FIRST_LOCIN = 13;
    public const int COM_DATA_TAKEOVER = 14;
    public const int COM_SVRITEM_ADD2 = 15;
    public const int COM_UTC_REQ = 16;
    public const int COM_EVENTLIST = 17;
    public const int COM_EVENTMASS = 18;
    public const int COM_EVENTBATTLE = 19;
    public const int COM_EVENTWIN = 20;

	/** 型
	 */
	public enum eSTATUS {
		/// <summary>
		/// Request lifecycle: INIT after Clear, COMM while a request is in flight, DONE once it
		/// finished, failed or timed out.
		/// </summary>
		INIT = 0,
		COMM,
		DONE,
	}
	/// <summary>
	/// BUSY marks a timeout, VALUE a transport, status, decode or content failure, ERRID a history
	/// reply whose result was false, and SERVER a reply carrying maintenance_code 99.
	/// </summary>
	public enum eERROR {
		NONE = 0,
		VALUE,
		BUSY,
		ERRID,
		SERVER,
	}
	
	/** 外部変数
	 */
	public eSTATUS		mSendFlag;
	public eERROR		mErrorCode;

	// 通信関数
	public HTTP.Request	mRequest;
	public string		mGetText;

	/// <summary>
	/// Seconds accumulated from Time.deltaTime since the current request was sent; compared against
	/// TIMEOUT_SEC.
	/// </summary>
	public float		mTimeoutTimer;
	public int			mComId;
	
	/// <summary>
	/// Holds the parsed top-level object of the latest reply; it is replaced on every successful
	/// parse, so handlers must read it before the next request completes.
	/// </summary>
	public System.Collections.IDictionary mJsonText = new System.Collections.Generic.Dictionary<string, object>();
	
	/// <summary>
	/// Filled from the reply's "result" key; GetDayLogin, SetInformation and GetUTC overwrite it,
	/// so its meaning after a reply depends on the command.
	/// </summary>
	public bool			mbResult;
	
	/// <summary>
	/// Server clock as last received; GetServerTime adds mServerDeltaTime to it, and the delta only
	/// grows when a caller invokes AddServerTime.
	/// </summary>
	public System.DateTime mServerDateTime;
	public float			mServerDeltaTime;
	
	/** 内部変数
	 */
	private string firstutl = "http://app.game-server.example/";
	/// <summary>
	/// Replaced by GetVersion with the server-supplied base URL, so SendVersion must complete
	/// before any request that builds on baseutl.
	/// </summary>
	private string baseutl = "http://app.game-server.example/";
    /// <summary>
    /// Static, so these helpers are shared by every NetScript instance.
    /// </summary>
    private static Base64Script scBase64scrpt = new Base64Script();
	private static ZipScript scZipscrpt = new ZipScript();
	
	
	/*
	 * 内部
	 */

	/// <summary>
	/// はじめの１回
	/// </summary>
	void Start() {
	}

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake() {
		// Clear runs before HistoryClear so the component starts with no pending command and the
		// history state machine at its first step.
		Clear();
		
		// 履歴チェック初期化
		HistoryClear();
	}

	/// <summary>
	/// 逐次実行
	/// </summary>
	void Update() {
		// 送信状態確認
		MoveSendStatusCheck();
		// 送信終了確認
		MoveSendPolling();
	}

	/// <summary>
	/// クリア
	/// </summary>
	public void Clear() {
		// Resets only per-request state; baseutl, the server time and the history step survive a
		// Clear.
		mTimeoutTimer = 0.0f;
		mComId = COM_NONE;
		mSendFlag = eSTATUS.INIT;
		mErrorCode = eERROR.NONE;
		// Empties whichever dictionary mJsonText currently refers to, which after a parse is the
		// one produced by Json.Deserialize.
		mJsonText.Clear();
		mbResult = false;
	}
	
	/// <summary>
	/// 履歴処理
	/// </summary>
	enum eHRNo {
		/// <summary>
		/// Each *0 step starts a request and each *1 step waits for it to reach DONE; HRNO_TERM is
		/// the terminal step that makes HistoryProc return true.
		/// </summary>
		ID_CHECK0 = 0,
		ID_CHECK1,
		ADD_SEND0,
		ADD_SEND1,
		SUB_SEND0,
		SUB_SEND1,
		HIS_SEND0,
		HIS_SEND1,
	
		HRNO_TERM,
	};
	private eHRNo mHistoryRNo;
	// 初期化
	public void HistoryClear() {
		// Must be called before reusing HistoryProc, because once HRNO_TERM is reached the state
		// machine stays there.
		mHistoryRNo = eHRNo.ID_CHECK0;
	}
	
	
	/*
	 * 外部
	 */

	/// <summary>
	/// 送信状態
	/// </summary>
	public eSTATUS GetSendStatus() { return mSendFlag; }

	/// <summary>
	/// 送信エラー
	/// </summary>
	public eERROR GetErrorCode() { return mErrorCode; }

	/// <summary>
	/// 現在の通信コマンド
	/// </summary>
	public int GetNowCommand() { return mComId; }

	/// <summary>
	/// 接続先URL
	/// </summary>
	public string GetBaseUrl() { return baseutl; }

	/// <summary>
	/// 送信状態確認
	/// </summary>
	void MoveSendStatusCheck() {
		// Only a request in flight is examined; INIT and DONE states are left untouched, so a
		// finished result stays readable until Clear or the next send.
		if(mSendFlag != eSTATUS.COMM) return;

		if(!mRequest.isDone) {
			// 通信中
			mTimeoutTimer += Time.deltaTime;
			// The timer is counted locally in frame time, alongside the timeout set on the request
			// itself; e.g. at 60 fps, 3600 frames reach the 60-second limit and end the request as
			// BUSY.
			if(mTimeoutTimer >= TIMEOUT_SEC) {
				mSendFlag = eSTATUS.DONE;
				mErrorCode = eERROR.BUSY;
				mTimeoutTimer = 0.0f;
			}
		}
		else {
			// 受信完了
			mTimeoutTimer += Time.deltaTime;
			// A completed request is also subject to the same limit before the exception and
			// response checks below, which can overwrite the BUSY state.
			if(mTimeoutTimer >= TIMEOUT_SEC) {
				mSendFlag = eSTATUS.DONE;
				mErrorCode = eERROR.BUSY;
				mTimeoutTimer = 0.0f;
			}
			// Each of the following checks runs in turn, so a later one can replace the error code
			// set by an earlier one.
			if(mRequest.exception != null) {
				// 何らかの例外が発生
				mSendFlag = eSTATUS.DONE;
				mErrorCode = eERROR.VALUE;
			}
			// A response object means the transfer finished; anything but HTTP 200 is treated as a
			// format failure without reading the body.
			if(mRequest.response != null) {
				mSendFlag = eSTATUS.DONE;
				if(mRequest.response.status != 200) {
					// 何らかの形式で失敗
					mErrorCode = eERROR.VALUE;
				}
				else {
					// 中継処理
					{
						// VALUE is set first so that any early return during unpacking (such as an
						// empty body) leaves the request marked as failed; NONE is only set after
						// decompression succeeds.
						mErrorCode = eERROR.VALUE;
						
						// 圧縮データ取得
						string sGetZip = mRequest.response.Text.Trim();
						// Trim never yields null here; this catches a body that was empty or only
						// whitespace.
						if(sGetZip == null || sGetZip == string.Empty) {
							// なし
							return;
						}

						// 解凍処理
						byte[] sGetDzip = null;
						// Unpacking order: Base64 text, then drop a fixed prefix, then decompress,
						// then read as UTF-8 JSON.
						byte[] sGetDbase64 = null;
						
						// BASE64デコード
						scBase64scrpt.Base64Decoding(out sGetDbase64, sGetZip, true);
						
						// ダミーデータ切り捨て
						byte[] sGetDzip2 = new byte[sGetDbase64.Length - 22];
						// The first 22 decoded bytes are discarded; e.g. a 100-byte decoded buffer
						// leaves 78 bytes for decompression, copied from offset 22.
						Array.Copy(sGetDbase64, 22, sGetDzip2, 0, sGetDbase64.Length -22);
						
						// 解凍
						scZipscrpt.ZipDecompress(out sGetDzip, sGetDzip2);
														
						// JSON文字列に変換する
						mGetText = System.Text.Encoding.UTF8.GetString(sGetDzip);
						// NONE is set once the JSON text exists; the parse below can still
						// downgrade it to VALUE or SERVER.
						mErrorCode = eERROR.NONE;
					}
					
						// 成功
						// 文字列を分解する
						mJsonText = Json.Deserialize(mGetText) as IDictionary;
						// A reply whose top level is not a JSON object yields null here; an empty
						// dictionary is installed so handlers can call Contains without a null
						// check.
						if(mJsonText == null) {
							// 読み出しに失敗
							mJsonText = new System.Collections.Generic.Dictionary<string, object>();
							mErrorCode = eERROR.VALUE;
						}
						else {
							// コード取得
							if(mJsonText.Contains("maintenance_code")) {
								// Code 0 leaves the error as is, 99 turns the reply into a SERVER
								// error, and any other value is ignored.
								int aCodeNo = int.Parse( mJsonText["maintenance_code"].ToString() );
								switch(aCodeNo) {
								case 0:// 通常
									break;
								case 99:// メンテナンスチュ
									mErrorCode = eERROR.SERVER;
									break;
								}
							}
							
							// 結果判定
							if(mJsonText.Contains("result")) {
								// mbResult is only written when the key exists; otherwise it keeps
								// the false set by Clear or by a previous reply.
								mbResult = bool.Parse( mJsonText["result"].ToString() );
							}
						}
				}
			}
		}
	}

	/// <summary>
	/// 送信終了確認
	/// </summary>
	void MoveSendPolling() {
		// 処理
		switch(mComId) {
		// Every case follows the same rule: wait for DONE, run the handler only on success, then
		// reset mComId so the handler cannot fire again on later frames.
		case COM_USER_CREATE:
			if(mSendFlag == eSTATUS.DONE) {
				if(mErrorCode == eERROR.NONE) {
					GetUserCreate();
				}
				mComId = COM_NONE;
			}
			break;
		// Commands without a handler here leave their result in mJsonText for the caller to read,
		// e.g. through GetMaintenance.
		case COM_MAINTENANCE:
			if(mSendFlag == eSTATUS.DONE) {
				mComId = COM_NONE;
			}
			break;
		case COM_VER_REQ:
			// 最新版確認
			if(mSendFlag == eSTATUS.DONE) {
				if(mErrorCode == eERROR.NONE) {
					GetVersion();
				}
				mComId = COM_NONE;
			}
			break;
		case COM_INFORMATION:
			if(mSendFlag == eSTATUS.DONE) {
				if(mErrorCode == eERROR.NONE) {
					SetInformation();
				}
				mComId = COM_NONE;
			}
			break;
		case COM_SHOP_DATA:
			if(mSendFlag == eSTATUS.DONE) {
				if(mErrorCode == eERROR.NONE) {
					GetShopData();
				}
				mComId = COM_NONE;
			}
			break;
		case COM_SHOP_BUY:
			if(mSendFlag == eSTATUS.DONE) {
				mComId = COM_NONE;
			}
			break;
		case COM_USER_HISTORY:
			if(mSendFlag == eSTATUS.DONE) {
				if(mErrorCode == eERROR.NONE) {
					GetHistory();
				}
				mComId = COM_NONE;
			}
			break;
		case COM_ITEM_ADD:
			if(mSendFlag == eSTATUS.DONE) {
				mComId = COM_NONE;
			}
			break;
		case COM_SVRITEM_ADD:
			if(mSendFlag == eSTATUS.DONE) {
				if(mErrorCode == eERROR.NONE) {
					SendAfterAddItems();
				}
				mComId = COM_NONE;
			}
			break;
		case COM_SVRITEM_SUB:
			if(mSendFlag == eSTATUS.DONE) {
				if(mErrorCode == eERROR.NONE) {
					SendAfterSubItems();
				}
				mComId = COM_NONE;
			}
			break;
		case COM_PLICON:
			if(mSendFlag == eSTATUS.DONE) {
				mComId = COM_NONE;
			}
			break;
		case COM_FIRST_LOCIN:
			if(mSendFlag == eSTATUS.DONE) {
				if(mErrorCode == eERROR.NONE) {
					GetDayLogin();
				}
				mComId = COM_NONE;
			}
			break;
		case COM_DATA_TAKEOVER:
			if(mSendFlag == eSTATUS.DONE) {
				mComId = COM_NONE;
			}
			break;
		case COM_SVRITEM_ADD2:
			if(mSendFlag == eSTATUS.DONE) {
				mComId = COM_NONE;
			}
			break;
		case COM_UTC_REQ:
			if(mSendFlag == eSTATUS.DONE) {
				if(mErrorCode == eERROR.NONE) {
					GetUTC();
				}
				mComId = COM_NONE;
			}
			break;
		case COM_EVENTLIST:
			if(mSendFlag == eSTATUS.DONE) {
				if(mErrorCode == eERROR.NONE) {
					GetEventList();
				}
				mComId = COM_NONE;
			}
			break;
		case COM_EVENTMASS:
			if(mSendFlag == eSTATUS.DONE ) {
				if(mErrorCode == eERROR.NONE) {
					GetEventMassInfo();
				}
				mComId = COM_NONE;
			}
			break;
		case COM_EVENTBATTLE:
			if(mSendFlag == eSTATUS.DONE) {
				if(mErrorCode == eERROR.NONE) {
					GetEventBattleStart();
				}
				mComId = COM_NONE;
			}
			break;
		case COM_EVENTWIN:
			if(mSendFlag == eSTATUS.DONE) {
				if(mErrorCode == eERROR.NONE) {
					GetEventBattleWin();
				}
				mComId = COM_NONE;
			}
			break;
		}			
	}

	/*
	 * 送信処理
	 */
	void SendPostString(string jstr, string url) {
		// The query-style text is not appended to the URL; it travels encoded inside the POST
		// body.
		SendPostDstr(jstr, url);
	}

	/// <summary>
	/// Builds the request payload: a random byte, the SHA-1 of the text, another random byte, then
	/// the compressed text, all Base64-encoded.
	/// </summary>
	string ConvPostJstr(string jstr) {

		// 正常
		byte[] aHash1 = HashScript.CalcHash_SHA1(jstr);
		byte[] aBase = System.Text.Encoding.UTF8.GetBytes(jstr);
		byte[] aZip1;
		scZipscrpt.ZipCompress(out aZip1, aBase);

		// Layout example: a 20-byte digest and 50 compressed bytes give a 72-byte buffer with the
		// digest at 1..20, the second random byte at 21 and the compressed data at 22..71.
		byte[] aCalc = new byte[aHash1.Length + aZip1.Length + 2];
		System.Array.Copy(aHash1, 0, aCalc, 1, aHash1.Length);
		System.Array.Copy(aZip1, 0, aCalc, aHash1.Length + 2, aZip1.Length);
		// Unity's integer Random.Range excludes the upper bound, so these padding bytes lie in
		// 0..254.
		byte aBuf = (byte)UnityEngine.Random.Range(0,255);
		aCalc[0] = aBuf;
		aBuf = (byte)UnityEngine.Random.Range(0,255);
		aCalc[aHash1.Length + 1] = aBuf;

		// 自作文字に変換
		string aBase64d = scBase64scrpt.Base64Encoding(aCalc, false);

		return aBase64d;
	}

	/// <summary>
	/// Starts a request for whatever command the caller already stored in mComId; a new call
	/// replaces mRequest, and the old request is no longer polled.
	/// </summary>
	void SendPostDstr(string dstr, string url) {
		// 送信
		WWWForm form = new WWWForm();
		string aBase64d = ConvPostJstr(dstr);
		form.AddField("dt2" ,aBase64d);
		
		// リクエストコード
		if(url.IndexOf("stage") >= 0) {
			// Requests to any URL containing "stage" carry a second field built with the same
			// encoding from the fixed text "y".
			string aGetCode = ConvPostJstr("y");
			form.AddField("dt3" ,aGetCode);
		}

		mRequest = new HTTP.Request(url, form);
		mRequest.timeout = TIMEOUT_SEC;
		mRequest.Send();
		// Status, error and timer are reset only after Send, so MoveSendStatusCheck sees a fresh
		// request on the next frame.
		mSendFlag = eSTATUS.COMM;
		mErrorCode = eERROR.NONE;
		mTimeoutTimer = 0.0f;
	}
	
	/*
	 * 送受信処理
	 */

	/*
	 *  ユーザ登録
	 */
	/// <summary>
	/// ユーザ登録要求
	/// </summary>
	public void SendUserCreate() {

		mComId = COM_USER_CREATE;
		// The reply handler GetUserCreate stores the new person_id, which later requests send back
		// to identify the user.
		string aJstr = "?mode=new&platform=google&location=ID";
		string url = baseutl + "person/";
		SendPostString(aJstr, url);
	}
	/// <summary>
	/// 返事
	/// </summary>
	public void GetUserCreate() {
	    if (mSendFlag != eSTATUS.DONE || mErrorCode != eERROR.NONE) return;

	    if (mJsonText.Contains("person_id")) {
			// int.Parse throws if the server sends a non-numeric id; the missing-key case is
			// reported as VALUE instead.
			SysManager.sPersonID = int.Parse(mJsonText["person_id"].ToString());
	    }
	    else {
	        mErrorCode = eERROR.VALUE;
	    }
	}

	/*
	 *  メンテナンス
	 */
	/// <summary>
	/// メンテナンス状態の確認要求
	/// </summary>
	public void SendMaintenance() {
		mComId = COM_MAINTENANCE;
		string aJstr = "?mode=check";
		string url = baseutl + "maintenance/";
		SendPostString(aJstr, url);
	}

	/// <summary>
	/// 返事
	/// </summary>
	public int GetMaintenance() {
		// 正常
		if(mSendFlag == eSTATUS.DONE) {
			// Returns the maintenance code once the request is DONE, whatever the error code, and
			// -1 while it is still pending.
			string aGetCode = mJsonText["maintenance_code"].ToString();
			int aCode = int.Parse(aGetCode);
			return aCode;
		}
		return -1;
	}
	
	/*
	 *  バージョンチェック
	 */
	/// <summary>
	/// サーバ最新版の確認要求
	/// </summary>
	public void SendVersion() {
		mComId = COM_VER_REQ;
		string aJstr = "?mode=check&platform=google&version=1.1.0";
		// A FirstURLName other than the literal "default" replaces the first-contact URL, and the
		// replacement is kept for later calls.
		if(LoginMenuManager.FirstURLName != "default") firstutl = LoginMenuManager.FirstURLName;
		string url = firstutl + "version/";
		SendPostString(aJstr, url);
	}

	/// <summary>
	/// 返事
	/// </summary>
	public int GetVersion() {
		// 正常
		if(mSendFlag == eSTATUS.DONE) {
			// バージョン設定
			System.Collections.Generic.Dictionary<string, object>  aList
										= mJsonText["Application"] as System.Collections.Generic.Dictionary<string, object>;
			// Reads the base URL from the "Application" object, then lets a non-"default"
			// BaseServerName override it; every later request uses the result.
			baseutl = aList["BASE_URL"] as string;
			if(LoginMenuManager.BaseServerName != "default") baseutl = LoginMenuManager.BaseServerName;
			
			// パッチ更新確認
			aList = mJsonText["Patch"] as System.Collections.Generic.Dictionary<string, object>;
			// The download server comes from Patch.DL_URL when present and can likewise be
			// overridden; the patch version is always read from Patch.version.
			if(aList.ContainsKey("DL_URL")) {
				DLManager.sServer = aList["DL_URL"] as string;
			}
			if(LoginMenuManager.DlServerName != "default") DLManager.sServer = LoginMenuManager.DlServerName;
			DLManager.sDLVer = aList["version"] as string;
			return 0;
		}
		return -1;
	}
	
	
	/// <summary>
	/// お知らせの取得要求
	/// </summary>
	public void SendInformation() {
		
		mComId = COM_INFORMATION;
		string aJstr = "?mode=notice&";
		
		// sLanguage 0 selects language=ID; every other value selects US.
		if(SysManager.sLanguage == 0) aJstr += "language=ID";
		else aJstr += "language=US";

		string url = baseutl + "message/";
		SendPostString(aJstr, url);
	}
	
	/// <summary>
	/// 返事
	/// </summary>
	public void SetInformation() {
		// 正常
		string aURL = string.Empty;
		// The URL is only taken from a successful reply; in every other case sInfoURL is set to
		// the empty string.
		if(mSendFlag == eSTATUS.DONE && mErrorCode == eERROR.NONE) {
			if(mJsonText.Contains("Notice_URL")) {
				aURL = mJsonText["Notice_URL"].ToString();
				if(aURL == string.Empty) mbResult = false;
			}
		}

		SysManager.sInfoURL = aURL;
	}
	
	/// <summary>
	/// アイテムショップ
	/// </summary>
	public void SendShopData() {
		mComId = COM_SHOP_DATA;
		string aJstr = "?mode=list&platform=google&location=ID&person_id=" + SysManager.sPersonID.ToString()+"&";
		if(SysManager.sLanguage == 0) aJstr += "language=ID";
		else aJstr += "language=US";

		string url = baseutl + "item/";
		SendPostString(aJstr, url);
	}
	
	/// <summary>
	/// Rebuilds SysManager.mShopInfo from Item_List; a missing list is reported as VALUE and leaves
	/// the previous shop data untouched.
	/// </summary>
	public void GetShopData() {
		// 正常
		if(mSendFlag != eSTATUS.DONE || mErrorCode != eERROR.NONE) return;

		if(!mJsonText.Contains("Item_List")) {
			mErrorCode = eERROR.VALUE;
			return;
		}

		SysManager.mShopInfo.Clear();
		
		IList	infoList = mJsonText["Item_List"] as IList;
		int cnt = 0;
		// An entry lacking any of item_id, product_id, icon_name, kind or price is skipped
		// entirely, so the list keeps only complete entries and cnt counts them.
		foreach(IDictionary info in infoList) {
			ShopMode.SHOPINFO_NET	add = new ShopMode.SHOPINFO_NET();
			
			
			if(info.Contains("item_id")) {
				add.mID = int.Parse( info["item_id"].ToString() );
			}
			else continue;
			
			if(info.Contains("product_id")) {
				add.mPID = info["product_id"].ToString();
			}
			else continue;

			if(info.Contains("icon_name")) {
				add.mIconName = info["icon_name"].ToString();
			}
			else continue;

			if(info.Contains("kind")) {
				add.mKind = uint.Parse( info["kind"].ToString() );
			}
			else continue;

			if(info.Contains("price")) {
				add.mPrice = info["price"].ToString();
			}
			else continue;

			// A placeholder is appended and then replaced at index cnt, which equals the new last
			// index because only accepted entries advance cnt.
			SysManager.mShopInfo.Add(new ShopMode.SHOPINFO_NET());
			SysManager.mShopInfo[cnt] = add;
			add = null;
			cnt++;
		}
	}
	
	public void SendItemBuy(string receipt, string signature) {
		mComId = COM_SHOP_BUY;
		// Receipt and signature are concatenated as given, so the caller supplies them already in
		// the form the server expects.
		string aJstr = "?mode=check&platform=google&person_id=" + SysManager.sPersonID.ToString()+"&receipt="+receipt;
		aJstr +="&signature="+signature;
		string url = baseutl + "payment/";
		SendPostString(aJstr, url);
	}
	
	public void SendHistory() {
		mComId = COM_USER_HISTORY;
		string aJstr = "?mode=show&person_id=" + SysManager.sPersonID.ToString();
		string url = baseutl + "person/";
		SendPostString(aJstr, url);
	}
	
	public void GetHistory() {
		// 正常
		if(mSendFlag != eSTATUS.DONE || mErrorCode != eERROR.NONE) return;

		// A false result resets and saves the local variables and marks the reply ERRID before any
		// person_data is applied.
		if(!GetResult()) {
			// 失敗
			SysManager.InitVar();
			SysManager.SaveVar(true);
			
			mErrorCode = eERROR.ERRID;
			return;
		}
		
		
		if(mJsonText.Contains("person_data")) {
			int aBuf;
			uint aBuf2;
			string aBuf3;
			IDictionary info = mJsonText["person_data"] as IDictionary;
		
			if(info.Contains("secret_code")) {
				SysManager.sSecretID = info["secret_code"].ToString();
			}
	
			if(info.Contains("advertise_flag")) {
				aBuf = int.Parse( info["advertise_flag"].ToString() );
				// Each counter is copied from the server only when it differs from the local
				// value, making the server authoritative for these fields.
				if(SysManager.GetItems(SysManager.eITEMKIND.ITEM_AD_OFF) != aBuf) {
					SysManager.SetItems(SysManager.eITEMKIND.ITEM_AD_OFF, aBuf);
				}
			}
			
			if(info.Contains("lock_item")) {
				aBuf = int.Parse( info["lock_item"].ToString() );
				if(SysManager.GetItems(SysManager.eITEMKIND.ITEM_UNLOCK) != aBuf) {
					SysManager.SetItems(SysManager.eITEMKIND.ITEM_UNLOCK, aBuf);
				}
			}
			
			if(info.Contains("heal_item")) {
				aBuf = int.Parse( info["heal_item"].ToString() );
				if(SysManager.GetItems(SysManager.eITEMKIND.ITEM_LIFE__) != aBuf) {
					SysManager.SetItems(SysManager.eITEMKIND.ITEM_LIFE__, aBuf);
				}
			}
			
			if(info.Contains("attack_item")) {
				aBuf = int.Parse( info["attack_item"].ToString() );
				if(SysManager.GetItems(SysManager.eITEMKIND.ITEM_ATK_0_) != aBuf) {
					SysManager.SetItems(SysManager.eITEMKIND.ITEM_ATK_0_, aBuf);
				}
			}
			
			if(info.Contains("muteki_item")) {
				aBuf = int.Parse( info["muteki_item"].ToString() );
				if(SysManager.GetItems(SysManager.eITEMKIND.ITEM_GUARD0) != aBuf) {
					SysManager.SetItems(SysManager.eITEMKIND.ITEM_GUARD0, aBuf);
				}
			}
			
			if(info.Contains("time_item")) {
				aBuf = int.Parse( info["time_item"].ToString() );
				if(SysManager.GetItems(SysManager.eITEMKIND.ITEM_TIME_0) != aBuf) {
					SysManager.SetItems(SysManager.eITEMKIND.ITEM_TIME_0, aBuf);
				}
			}
			
			if(info.Contains("single_count")) {
				aBuf = int.Parse( info["single_count"].ToString() );
				if(SysManager.sSingleCount != aBuf) {
					SysManager.sSingleCount = aBuf;
				}
			}
			
			if(info.Contains("vs_count")) {
				aBuf = int.Parse( info["vs_count"].ToString() );
				if(SysManager.sVSFriendCount != aBuf) {
					SysManager.sVSFriendCount = aBuf;
				}
			}
			
			if(info.Contains("challenge_count")) {
				aBuf = int.Parse( info["challenge_count"].ToString() );
				if(SysManager.sChallengeCount != aBuf) {
					SysManager.sChallengeCount = aBuf;
				}
			}
			
			if(info.Contains("onedari_count")) {
				aBuf = int.Parse( info["onedari_count"].ToString() );
				if(SysManager.sReqCount != aBuf) {
					SysManager.sReqCount = aBuf;
				}
			}
			
			if(info.Contains("vs_win_count")) {
				aBuf = int.Parse( info["vs_win_count"].ToString() );
				if(SysManager.sTotalWin != aBuf) {
					SysManager.sTotalWin = aBuf;
				}
			}
			
			if(info.Contains("vs_get")) {
				aBuf3 = info["vs_get"].ToString();
				// Requires a comma after at least one character; at most four comma-separated
				// values are applied, e.g. "3,0,1,2,9" updates slots 0 to 3 and ignores the 9.
				if(aBuf3 != string.Empty && aBuf3.IndexOf(",") > 0) {
					string[] aAdd = aBuf3.Split(',');
					uint cnt = 0;
					foreach(string aBuf4 in aAdd) {
						if(cnt >= 4) break;
						aBuf2 = uint.Parse(aBuf4);
						if(SysManager.sGetWinPrize[cnt] != aBuf2) {
							SysManager.sGetWinPrize[cnt] = aBuf2;
						}
						cnt++;
					}
				}
			}
			
			if(info.Contains("challenge_stage")) {
				aBuf2 = uint.Parse( info["challenge_stage"].ToString() );
				SysManager.sAreaServer = aBuf2;
			}
			
			if(info.Contains("challenge_ex")) {
				aBuf3 = info["challenge_ex"].ToString();
				SysManager.sExServer = aBuf3;
			}
			
			if(info.Contains("challenge_boss")) {
				aBuf3 = info["challenge_boss"].ToString();
				SysManager.sBossServer = aBuf3;
			}
			
			if(info.Contains("event_stage")) {
				aBuf2 = uint.Parse( info["event_stage"].ToString() );
				SysManager.sEvAreaServer = aBuf2;
			}
			
			if(info.Contains("character_unlock")) {
				aBuf3 = info["character_unlock"].ToString();
				// The character unlock text is handed to SetPlbitsFromServer unparsed.
				SysManager.SetPlbitsFromServer(aBuf3);
			}
		}
		
		// 完了
		SysManager.sNetAction &= ~((uint)SysManager.eNETACT.NETACT_HIS);
	}
	
	/// <summary>
	/// Adds a purchase to the user's counts; the restore parameter carries the given id.
	/// </summary>
	public void SendItemAdd(string product, int id) {
		mComId = COM_ITEM_ADD;
		string aJstr = "?mode=add_count&person_id=" + SysManager.sPersonID.ToString();
		product =  product.ToLower();
		// For a product id containing "item10" (after lowercasing), its last two characters are
		// sent as character_item; e.g. "item1012" sends 12.
		if(product.Contains("item10")) {
			string aProduct = product.Substring(product.Length-2,2);
			aJstr += "&character_item="+aProduct;
		}

		aJstr += "&restore="+id.ToString();
		string url = baseutl + "person/";
		SendPostString(aJstr, url);
	}
	
	/// <summary>
	/// Reports locally accumulated gains; item and count fields are only included when positive,
	/// while vs_get, the stage fields, event_stage and action_point are always sent.
	/// </summary>
	public void SendAddItems() {
		mComId = COM_SVRITEM_ADD;
		// アイテム通知
		string aJstr = "?mode=add_count&person_id=" + SysManager.sPersonID.ToString() + "&";
		if(SysManager.sAddItems[(int)SysManager.eITEMKIND.ITEM_LIFE__] > 0) {
			aJstr += "heal_item=" + SysManager.sAddItems[(int)SysManager.eITEMKIND.ITEM_LIFE__].ToString()
					+ "&";
		}
		if(SysManager.sAddItems[(int)SysManager.eITEMKIND.ITEM_ATK_0_] > 0) {
			aJstr += "attack_item=" + SysManager.sAddItems[(int)SysManager.eITEMKIND.ITEM_ATK_0_].ToString()
					+ "&";
		}
		if(SysManager.sAddItems[(int)SysManager.eITEMKIND.ITEM_GUARD0] > 0) {
			aJstr += "muteki_item=" + SysManager.sAddItems[(int)SysManager.eITEMKIND.ITEM_GUARD0].ToString()
					+ "&";
		}
		if(SysManager.sAddItems[(int)SysManager.eITEMKIND.ITEM_TIME_0] > 0) {
			aJstr += "time_item=" + SysManager.sAddItems[(int)SysManager.eITEMKIND.ITEM_TIME_0]
					+ "&";
		}
		if(SysManager.sAddItems[(int)SysManager.eITEMKIND.ITEM_UNLOCK] > 0) {
			aJstr += "lock_item=" + SysManager.sAddItems[(int)SysManager.eITEMKIND.ITEM_UNLOCK].ToString()
					+ "&";
		}
		if(SysManager.sAddSingleCount > 0) {
			aJstr += "single_count=" + SysManager.sAddSingleCount.ToString()
					+ "&";
		}
		if(SysManager.sAddVSFriendCount > 0) {
			aJstr += "vs_count=" + SysManager.sAddVSFriendCount.ToString()
					+ "&";
		}
		if(SysManager.sAddChallengeCount > 0) {
			aJstr += "challenge_count=" + SysManager.sAddChallengeCount.ToString()
					+ "&";
		}
		if(SysManager.sAddReqCount > 0) {
			aJstr += "onedari_count=" + SysManager.sAddReqCount.ToString()
					+ "&";
		}
		if(SysManager.sAddTotalWin > 0) {
			aJstr += "vs_win_count=" + SysManager.sAddTotalWin.ToString()
					+ "&";
		}
		string wingetStr = string.Empty;
		// Always four values joined by commas, e.g. prize slots 1,0,2,0 become "1,0,2,0".
		for(int cnt = 0; cnt < 4; cnt++) {
			uint aBuf = SysManager.sGetWinPrize[cnt];
			if(cnt == 3) {
				wingetStr += aBuf.ToString();
			}
			else {
				wingetStr += aBuf.ToString()+",";
			}
		}
		aJstr += "vs_get=" + wingetStr + "&";
		int aHadCount = 0;
		string aHadPlID = string.Empty;
		// Scans 128 character flags stored as four 32-bit words; flag cnt lives in word cnt/32 at
		// bit cnt%32, e.g. 37 is word 1, bit 5. Set flags are sent as a list such as "3,37".
		for(int cnt = 0; cnt < 128; cnt++) {
			uint aInsertArr = (uint)cnt / 32;
			uint aInsertBit = (uint)cnt % 32;
			if((SysManager.sAddPlBit[aInsertArr] & (1<<(int)aInsertBit)) != 0) {
				// 所持キャラ
				if(aHadCount == 0) {
					aHadPlID += cnt.ToString();
				}
				else {
					aHadPlID += "," + cnt.ToString();
				}
				aHadCount++;
			}
		}
		if(aHadPlID != string.Empty) {
			aJstr += "character_item=" + aHadPlID + "&";
		}

		uint aChallAda;
		aChallAda = SysManager.GetProgressArea();
		aJstr += "challenge_stage=" + aChallAda.ToString() + "&";
		
		// One entry per area up to the current one; e.g. progress 2500 gives 2500/1000 + 1 = 3
		// entries for indices 0, 1 and 2, each list without a trailing comma.
		uint aSetstageMax = aChallAda / 1000;
		aSetstageMax++;
		string aExlevelstr = string.Empty;
		string aClearBossstr = string.Empty;
		for(int cnt = 0; cnt < aSetstageMax; cnt++) {
			uint aExLvl = SysManager.GetExAdvance((uint)cnt);
			uint aBossFlg = SysManager.GetClearBoss((uint)cnt);
			
			if(cnt == aSetstageMax-1) {
				aExlevelstr += aExLvl.ToString();
				aClearBossstr += aBossFlg.ToString();
			}
			else {
				aExlevelstr += aExLvl.ToString()+",";
				aClearBossstr += aBossFlg.ToString()+",";
			}
		}
		aJstr += "challenge_boss=" + aClearBossstr + "&challenge_ex="+aExlevelstr+"&";

		aChallAda = SysManager.GetProgressEventArea();
		aJstr += "event_stage=" + aChallAda.ToString() + "&";
		
		// action_point is appended last without a trailing '&', closing the parameter list.
		aJstr += "action_point=" + SysManager.sActPoint.ToString();
		
		string url = baseutl + "person/";
		SendPostString(aJstr, url);
	}
	
	/// <summary>
	/// Runs only after a successful reply with result true; it then discards the pending gains,
	/// clears NETACT_ACT and saves, so a failed send keeps the gains for the next attempt.
	/// </summary>
	public void SendAfterAddItems() {
		// 成功？
		if(mSendFlag != eSTATUS.DONE || mErrorCode != eERROR.NONE) return;
		if(!GetResult()) {
			return;
		}

		// 完了
		SysManager.InitAddItems();
		SysManager.sNetAction &= ~((uint)SysManager.eNETACT.NETACT_ACT);
		SysManager.SaveVar();
	}


	/// <summary>
	/// Sends only the current challenge progress; its command has no reply handler in
	/// MoveSendPolling.
	/// </summary>
	public void SendChallengeProgress() {
		mComId = COM_SVRITEM_ADD2;
		// アイテム通知
		string aJstr = "?mode=add_count&person_id=" + SysManager.sPersonID.ToString() + "&";

		uint aChallAda;
		aChallAda = SysManager.GetProgressArea();
		aJstr += "challenge_stage=" + aChallAda.ToString();
		
		string url = baseutl + "person/";
		SendPostString(aJstr, url);
	}

	/// <summary>
	/// Returns whether a request was started; with force_f a request carrying only action_point is
	/// sent even when no item was consumed.
	/// </summary>
	public bool SendSubItems(bool force_f = false) {
		mComId = COM_SVRITEM_SUB;
		// アイテム通知
		string aJstr = "?mode=sub_count&person_id=" + SysManager.sPersonID.ToString() + "&";
		bool isFoundSubs = false;
		if(SysManager.sSubItems[(int)SysManager.eITEMKIND.ITEM_LIFE__] > 0) {
			aJstr += "heal_item=" + SysManager.sSubItems[(int)SysManager.eITEMKIND.ITEM_LIFE__].ToString()
					+ "&";
			isFoundSubs = true;
		}
		if(SysManager.sSubItems[(int)SysManager.eITEMKIND.ITEM_ATK_0_] > 0) {
			aJstr += "attack_item=" + SysManager.sSubItems[(int)SysManager.eITEMKIND.ITEM_ATK_0_].ToString()
					+ "&";
			isFoundSubs = true;
		}
		if(SysManager.sSubItems[(int)SysManager.eITEMKIND.ITEM_GUARD0] > 0) {
			aJstr += "muteki_item=" + SysManager.sSubItems[(int)SysManager.eITEMKIND.ITEM_GUARD0].ToString()
					+ "&";
			isFoundSubs = true;
		}
		if(SysManager.sSubItems[(int)SysManager.eITEMKIND.ITEM_TIME_0] > 0) {
			aJstr += "time_item=" + SysManager.sSubItems[(int)SysManager.eITEMKIND.ITEM_TIME_0].ToString()
					+ "&";
			isFoundSubs = true;
		}
		if(SysManager.sSubItems[(int)SysManager.eITEMKIND.ITEM_UNLOCK] > 0) {
			aJstr += "lock_item=" + SysManager.sSubItems[(int)SysManager.eITEMKIND.ITEM_UNLOCK].ToString()
					+ "&";
			isFoundSubs = true;
		}
		if(isFoundSubs || force_f) {
			// 取得checkが間に合わなかった時の対策
			isFoundSubs = true;

			aJstr += "action_point=" + SysManager.sActPoint.ToString();
			string url = baseutl + "person/";
			SendPostString(aJstr, url);
		}
		return isFoundSubs;
	}
		
	/// <summary>
	/// Mirrors SendAfterAddItems for consumed items: only a true result discards the pending
	/// subtractions, clears NETACT_ACT and saves.
	/// </summary>
	public void SendAfterSubItems() {
		// 成功？
		if(mSendFlag != eSTATUS.DONE || mErrorCode != eERROR.NONE) return;
		if(!GetResult()) {
			return;
		}

		// 完了
		SysManager.InitSubItems();
		SysManager.sNetAction &= ~((uint)SysManager.eNETACT.NETACT_ACT);
		SysManager.SaveVar();
	}
		
	
	public void SendPlIcon() {
		mComId = COM_PLICON;
		// アイテム通知
		string aIconName = "ico_pl" + SysManager.sIconID.ToString("D4");
		mComId = COM_PLICON;
		
		string aJstr = "?mode=icon&person_id=" + SysManager.sPersonID.ToString()+"&icon_name="+aIconName;
			
		string url = baseutl + "person/";
		SendPostString(aJstr, url);
	}
	
	public void SendDayLogin() {
		mComId = COM_FIRST_LOCIN;
		string aJstr = "?mode=login&person_id="+SysManager.sPersonID.ToString();
		string url = baseutl + "bonus/";
		SendPostString(aJstr, url);
	}
	/// <summary>
	/// Overwrites mbResult with count_up, so after this handler GetResult reports whether the login
	/// count increased rather than the request result.
	/// </summary>
	public void GetDayLogin() {
		// 成功？
		if(mSendFlag == eSTATUS.DONE && mErrorCode == eERROR.NONE && GetResult()) {
			if(mJsonText.Contains("count_up")) {
				mbResult = bool.Parse( mJsonText["count_up"].ToString() );
			}
			else {
				mbResult = false;
			}
		}
	}
	
	/*
	 * 履歴処理、全部やる
	 */
	public bool HistoryProc() {
		bool aEnd = false;
				
		switch(mHistoryRNo) {
		case eHRNo.ID_CHECK0:// ID読み込み
			// A negative person id means the user is not registered yet, so creation runs before
			// the item upload; otherwise the upload starts immediately.
			if(SysManager.sPersonID < 0) {
				// ユーザ登録要求
				mHistoryRNo = eHRNo.ID_CHECK1;
				SysManager.sNet.Clear();
				SysManager.sNet.SendUserCreate();
			}
			else {
				mHistoryRNo = eHRNo.ADD_SEND1;
				Clear();
				SendAddItems();
			}
			break;
		case eHRNo.ID_CHECK1:
			if(SysManager.sNet.GetSendStatus() == eSTATUS.DONE) {
				// 結果出す
				eERROR aHasErr1 = GetErrorCode();
				if(aHasErr1 == eERROR.NONE) {
					mHistoryRNo = eHRNo.ADD_SEND0;
				}
				else {
					mHistoryRNo = eHRNo.HRNO_TERM;// 全アウト
				}
			}
			break;
		case eHRNo.ADD_SEND0:
			mHistoryRNo = eHRNo.ADD_SEND1;
			Clear();
			SendAddItems();
			break;
		case eHRNo.ADD_SEND1:
			if(GetSendStatus() == eSTATUS.DONE) {
				// 結果出す
				eERROR aHasErr1 = GetErrorCode();
				if(aHasErr1 == eERROR.NONE) {
					mHistoryRNo = eHRNo.SUB_SEND0;
				}
				else {
					mHistoryRNo = eHRNo.HRNO_TERM;// 全アウト
				}
			}
			break;
		// When SendSubItems finds nothing to subtract and sends nothing, the wait step is skipped
		// and the history fetch starts directly.
		case eHRNo.SUB_SEND0:
			Clear();
			if(!SendSubItems()) {
				mHistoryRNo = eHRNo.HIS_SEND0;
			} else {
				mHistoryRNo = eHRNo.SUB_SEND1;
			}
			break;
		case eHRNo.SUB_SEND1:
			if(GetSendStatus() == eSTATUS.DONE) {
				// 結果出す
				eERROR aHasErr1 = GetErrorCode();
				if(aHasErr1 == eERROR.NONE) {
					mHistoryRNo = eHRNo.HIS_SEND0;
				}
				else {
					mHistoryRNo = eHRNo.HRNO_TERM;// 全アウト
				}
			}
			break;
		case eHRNo.HIS_SEND0:
			mHistoryRNo = eHRNo.HIS_SEND1;
			Clear();
			SendHistory();
			break;
		// Any DONE ends the chain here; the history reply's own error is left for GetHistory and
		// the caller to inspect.
		case eHRNo.HIS_SEND1:
			if(GetSendStatus() == eSTATUS.DONE) {
				// 結果出す
				mHistoryRNo = eHRNo.HRNO_TERM;
			}
			break;
			
		case eHRNo.HRNO_TERM:// 終了
			aEnd = true;
			break;
		}
		return aEnd;
	}
	
	// データ引き継ぎ
	public void SendDataTakeOver(string id_w, string secret_code) {
		mComId = COM_DATA_TAKEOVER;
		string aJstr = "?mode=restore&secret_code="+secret_code+"&person_id="
					+ SysManager.sPersonID.ToString() + "&platform=google&location=ID";
		string url = baseutl + "person/";
		SendPostString(aJstr, url);
	}
	
	// UTC秒
	public void SendUTC() {
		mComId = COM_UTC_REQ;
		// The time request carries an empty text, so only the encoding overhead is posted.
		string aJstr = string.Empty;
		string url = baseutl + "time/";
		SendPostString(aJstr, url);
	}
	
	public void GetUTC() {
		// 成功?
		if(mSendFlag == eSTATUS.DONE && mErrorCode == eERROR.NONE) {
			if(mJsonText.Contains("time")) {
				string aBuf = mJsonText["time"].ToString();
				
				// The server time is parsed with the invariant culture in the exact form
				// "yyyy/MM/dd HH:mm:ss".
				mServerDateTime = System.DateTime.ParseExact(aBuf, "yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
			}
			else {
				// Without a time in the reply, a fixed fallback date is used and mbResult is
				// cleared so callers can tell the value did not come from the server.
				mServerDateTime = new System.DateTime(2030,1,1,0,0,0,System.DateTimeKind.Utc);
				//返事がなかったらとりあえずはいれる
				mbResult = false;
			}
			
			// The delta restarts at zero on every successful reply, so GetServerTime counts
			// forward from the newest server value.
			mServerDeltaTime = 0.0f;
		}
	}

	public void SendEventList() {
		mComId = COM_EVENTLIST;
		string aJstr = "?mode=list&platform=google";
		if(SysManager.sLanguage == 0) aJstr += "&location=ID";
		else aJstr += "&location=US";
		string url = baseutl + "event/";
		SendPostString(aJstr, url);
	}

	/// <summary>
	/// Sets sEvent to 1 and fills sEventListInfo from Event_List; sEvent ends as 0 when the list is
	/// missing, not a list, or holds no usable entry.
	/// </summary>
	public void GetEventList() {
		// 成功?
		if(mSendFlag == eSTATUS.DONE && mErrorCode == eERROR.NONE) {
			if(mJsonText.Contains("Event_List")) {
				IList	infoList = mJsonText["Event_List"] as IList;
				if(infoList == null) {
					SysManager.sEvent = 0;
					return;
				}
				SysManager.sEvent = 1;
				
				int aCountmax = infoList.Count;
				int aCountNow = 0;
				SysManager.sEventListInfo = new SysManager.EVENTLISTINFO[aCountmax];
				foreach(IDictionary info in infoList) {
					if(info.Contains("event_id")) {
						// Every field is required; an entry missing one is marked with mEventNo -1
						// and the remaining fields are not read.
						SysManager.sEventListInfo[aCountNow].mEventNo = int.Parse(info["event_id"].ToString());
					}
					else {
						SysManager.sEventListInfo[aCountNow].mEventNo = -1;
						continue;
					}
					
					if(info.Contains("event_type")) {
						SysManager.sEventListInfo[aCountNow].mEventType = int.Parse(info["event_type"].ToString());
					}
					else {
						SysManager.sEventListInfo[aCountNow].mEventNo = -1;
						continue;
					}
					
					if(info.Contains("event_start_time")) {
						// These dates use the form "yyyy-MM-dd HH:mm:ss" with a null provider,
						// which means the current culture.
						SysManager.sEventListInfo[aCountNow].mStartTime
							 = System.DateTime.ParseExact(info["event_start_time"].ToString(), "yyyy-MM-dd HH:mm:ss", null);
					}
					else {
						SysManager.sEventListInfo[aCountNow].mEventNo = -1;
						continue;
					}
						
					if(info.Contains("event_end_time")) {
						SysManager.sEventListInfo[aCountNow].mEndTime
							 = System.DateTime.ParseExact(info["event_end_time"].ToString(), "yyyy-MM-dd HH:mm:ss", null);
					}
					else {
						SysManager.sEventListInfo[aCountNow].mEventNo = -1;
						continue;
					}
					
					if(info.Contains("event_title")) {
						SysManager.sEventListInfo[aCountNow].mEventName = info["event_title"].ToString();
					}
					else {
						SysManager.sEventListInfo[aCountNow].mEventNo = -1;
						continue;
					}
					
					if(info.Contains("event_body")) {
						SysManager.sEventListInfo[aCountNow].mEventInfo = info["event_body"].ToString();
					}
					else {
						SysManager.sEventListInfo[aCountNow].mEventNo = -1;
						continue;
					}
				
					aCountNow++;
				}
			
				// エラー判定もここでしかできない
				aCountNow = 0;
				// Any entry with an event number other than -1 keeps sEvent at 1; only when none
				// is found does it fall back to 0.
				for(; aCountNow < aCountmax; aCountNow++) {
					if(SysManager.sEventListInfo[aCountNow].mEventNo != -1) {
						// 正常データが見つかった
						return;
					}
				}
			
				// 終了
				SysManager.sEvent = 0;
			}
			else {
				SysManager.sEvent = 0;
			}
		}
	}

	public void SendEventMassInfo(int mass_id) {
		mComId = COM_EVENTMASS;
		string aJstr = "?mode=mass_detail&mass_id=" + mass_id.ToString();
		string url = baseutl + "event/";
		SendPostString(aJstr, url);
	}

	/// <summary>
	/// Fills sEventMassInfo from Mass_Detail; a missing field or object sets mMassId to -1 as the
	/// failure marker, while the other fields keep whatever was parsed.
	/// </summary>
	public void GetEventMassInfo() {
		// 成功?
		if(mSendFlag == eSTATUS.DONE && mErrorCode == eERROR.NONE) {
			if(mJsonText.Contains("Mass_Detail")) {
				System.Collections.Generic.Dictionary<string, object>  aList
										= mJsonText["Mass_Detail"] as System.Collections.Generic.Dictionary<string, object>;
			    if(aList.ContainsKey("mass_id")) {
					SysManager.sEventMassInfo.mMassId = int.Parse( aList["mass_id"].ToString() );
				}
				else SysManager.sEventMassInfo.mMassId = -1;

			    if(aList.ContainsKey("use_action_point")) {
					SysManager.sEventMassInfo.mUseActionPoint = int.Parse( aList["use_action_point"].ToString() );
				}
				else SysManager.sEventMassInfo.mMassId = -1;

			    if(aList.ContainsKey("use_event_item")) {
					SysManager.sEventMassInfo.mUseEventItem = int.Parse( aList["use_event_item"].ToString() );
				}
				else SysManager.sEventMassInfo.mMassId = -1;

			    if(aList.ContainsKey("clear_conditions")) {
					SysManager.sEventMassInfo.mClearCondition = uint.Parse( aList["clear_conditions"].ToString() );
				}
				else SysManager.sEventMassInfo.mMassId = -1;

			    if(aList.ContainsKey("clear_parameters")) {
					SysManager.sEventMassInfo.mClearParam = uint.Parse( aList["clear_parameters"].ToString() );
				}
				else SysManager.sEventMassInfo.mMassId = -1;

			    if(aList.ContainsKey("time_limit")) {
					SysManager.sEventMassInfo.mTimeLimit = int.Parse( aList["time_limit"].ToString() );
				}
				else SysManager.sEventMassInfo.mMassId = -1;
			}
			else {
				SysManager.sEventMassInfo.mMassId = -1;
			}
		}
	}

	public void SendEventBattleStart(int mass_id) {
		mComId = COM_EVENTBATTLE;
		string aJstr = "?mode=battle_start&mass_id=" + mass_id.ToString();
		string url = baseutl + "event/";
		SendPostString(aJstr, url);
	}

	/// <summary>
	/// Fills sEventEnemyInfo from Character_Detail, using mId -1 as the marker for a missing field
	/// or object.
	/// </summary>
	public void GetEventBattleStart() {
		// 成功?
		if(mSendFlag == eSTATUS.DONE && mErrorCode == eERROR.NONE) {
			if(mJsonText.Contains("Character_Detail")) {
				System.Collections.Generic.Dictionary<string, object>  aList
										= mJsonText["Character_Detail"] as System.Collections.Generic.Dictionary<string, object>;
									

			    if(aList.ContainsKey("character_id")) {
					SysManager.sEventEnemyInfo.mId = int.Parse( aList["character_id"].ToString() );
				}
				else SysManager.sEventEnemyInfo.mId = -1;

			    if(aList.ContainsKey("character_type")) {
					SysManager.sEventEnemyInfo.mType = int.Parse( aList["character_type"].ToString() );
				}
				else SysManager.sEventEnemyInfo.mId = -1;

			    if(aList.ContainsKey("character_ai")) {
					SysManager.sEventEnemyInfo.mAI = int.Parse( aList["character_ai"].ToString() );
				}
				else SysManager.sEventEnemyInfo.mId = -1;

			    if(aList.ContainsKey("character_hp")) {
					SysManager.sEventEnemyInfo.mHP = uint.Parse( aList["character_hp"].ToString() );
				}
				else SysManager.sEventEnemyInfo.mId = -1;
				
			    if(aList.ContainsKey("character_atk")) {
					SysManager.sEventEnemyInfo.mAttack = uint.Parse( aList["character_atk"].ToString() );
				}
				else SysManager.sEventEnemyInfo.mId = -1;

			    if(aList.ContainsKey("character_def")) {
					SysManager.sEventEnemyInfo.mDefence = uint.Parse( aList["character_def"].ToString() );
				}
				else SysManager.sEventEnemyInfo.mId = -1;

			    if(aList.ContainsKey("character_speed")) {
					SysManager.sEventEnemyInfo.mSpeed = uint.Parse( aList["character_speed"].ToString() );
				}
				else SysManager.sEventEnemyInfo.mId = -1;

			    if(aList.ContainsKey("character_difficulty")) {
					SysManager.sEventEnemyInfo.mNando = int.Parse( aList["character_difficulty"].ToString() );
				}
				else SysManager.sEventEnemyInfo.mId = -1;

			}
			else {
				SysManager.sEventEnemyInfo.mId = -1;
			}
		}
	}

	public void SendEventBattleWin(int character_id) {
		mComId = COM_EVENTWIN;
		string aJstr = "?mode=battle_win&person_id=" + SysManager.sPersonID.ToString()
						+ "&character_id=" + character_id.ToString()
						+ "&location=ID";
		if(SysManager.sLanguage == 0) aJstr += "&language=ID";
		else aJstr += "&language=US";
		aJstr += "&platform=google";
		string url = baseutl + "event/";
		SendPostString(aJstr, url);
	}

	public void GetEventBattleWin() {
		// 成功?
		if(mSendFlag == eSTATUS.DONE && mErrorCode == eERROR.NONE) {
			// とりあえず全部初期化
			SysManager.sEventItemInfo.mId = -1;
			// Six fresh slots are allocated each time: slots 0..4 for the item kinds below and
			// slot 5 for a character; -1 in mKind means an empty slot.
			SysManager.sEventItemInfo.mKind = new int[6];
			SysManager.sEventItemInfo.mCount = new int[6];
			for(int cnt = 0; cnt < 6; cnt++) {
				SysManager.sEventItemInfo.mKind[cnt] = -1;
				SysManager.sEventItemInfo.mCount[cnt] = 0;
			}
			
			// The server sends a boolean false instead of an object when the win awarded nothing,
			// which leaves all slots empty.
			if(mJsonText.Contains("Item_Detail")) {
				// アイテムが存在してたら
				if(mJsonText["Item_Detail"].GetType() == typeof(bool) && (bool)mJsonText["Item_Detail"] == false) {
					// アイテムなしファルス
				}
				else {
					System.Collections.Generic.Dictionary<string, object>  aList
											= mJsonText["Item_Detail"] as System.Collections.Generic.Dictionary<string, object>;
				    int aBuf;
					if(aList.ContainsKey("item_id")) {
						aBuf = int.Parse( aList["item_id"].ToString() );
						if(aBuf != 0) {
							// イベント固有ID
							if(aBuf >= 200 && aBuf <= 999) {
								aBuf %= 100;
							}
							SysManager.sEventItemInfo.mId = aBuf;
						}
					}

				    if(aList.ContainsKey("heal_item")) {
						aBuf = int.Parse( aList["heal_item"].ToString() );
						if(aBuf != 0) {
							SysManager.sEventItemInfo.mKind[0] = (int)SysManager.eITEMKIND.ITEM_LIFE__;
							SysManager.sEventItemInfo.mCount[0] = aBuf;
							// Rewards are added to the player's item counts here, in addition to
							// being recorded for display.
							SysManager.sItems[SysManager.sEventItemInfo.mKind[0]] += aBuf;
						}
					}
					
					if(aList.ContainsKey("attack_item")) {
						aBuf = int.Parse( aList["attack_item"].ToString() );
						if(aBuf != 0) {
							SysManager.sEventItemInfo.mKind[1] = (int)SysManager.eITEMKIND.ITEM_ATK_0_;
							SysManager.sEventItemInfo.mCount[1] = aBuf;
							SysManager.sItems[SysManager.sEventItemInfo.mKind[1]] += aBuf;
						}
					}

					if(aList.ContainsKey("muteki_item")) {
						aBuf = int.Parse( aList["muteki_item"].ToString() );
						if(aBuf != 0) {
							SysManager.sEventItemInfo.mKind[2] = (int)SysManager.eITEMKIND.ITEM_GUARD0;
							SysManager.sEventItemInfo.mCount[2] = aBuf;
							SysManager.sItems[SysManager.sEventItemInfo.mKind[2]] += aBuf;
						}
					}

					if(aList.ContainsKey("time_item")) {
						aBuf = int.Parse( aList["time_item"].ToString() );
						if(aBuf != 0) {
							SysManager.sEventItemInfo.mKind[3] = (int)SysManager.eITEMKIND.ITEM_TIME_0;
							SysManager.sEventItemInfo.mCount[3] = aBuf;
							SysManager.sItems[SysManager.sEventItemInfo.mKind[3]] += aBuf;
						}
					}

					if(aList.ContainsKey("lock_item")) {
						aBuf = int.Parse( aList["lock_item"].ToString() );
						if(aBuf != 0) {
							SysManager.sEventItemInfo.mKind[4] = (int)SysManager.eITEMKIND.ITEM_UNLOCK;
							SysManager.sEventItemInfo.mCount[4] = aBuf;
							SysManager.sItems[SysManager.sEventItemInfo.mKind[4]] += aBuf;
						}
					}

					// A null character_item is skipped; otherwise the character id goes into slot
					// 5 with a count of 1 and is passed to SetSaveSelableID.
					if(aList.ContainsKey("character_item") && aList["character_item"] != null) {
						aBuf = int.Parse( aList["character_item"].ToString() );
						SysManager.sEventItemInfo.mKind[5] = aBuf;
						SysManager.sEventItemInfo.mCount[5] = 1;
						SysManager.SetSaveSelableID((ushort)aBuf);
					}					
				}
			}
		}
	}

	
	/// <summary>
	/// 返事
	/// </summary>
	public bool GetResult() { return mbResult;	}
	
	
	/// <summary>
	/// Must be called once per frame by the owner for GetServerTime to advance; Update does not
	/// call it.
	/// </summary>
	public void AddServerTime() {
		mServerDeltaTime += Time.deltaTime;
	}
	
	public System.DateTime GetServerTime() {
		// Example: a server time of 12:00:00 with 90.5 seconds of accumulated delta returns
		// 12:01:30.5.
		return mServerDateTime.AddSeconds(mServerDeltaTime);
	}
}
