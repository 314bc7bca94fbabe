//
//	オプションデータ
//


using UnityEngine;

//****************************************************************
//
// オプションデータ管理クラス
//
//****************************************************************
public class OptionData : MonoBehaviour
{
	// リソース指定番号
	private enum eRNo0
	{
		/// <summary>
		/// Update dispatches on this state. Each state has its own sub-state machine in mRNo1,
		/// which is stored as an int and cast to that state's enum.
		/// </summary>
		OPDT_R0_CNTQ = 0,			// 接続するかｗｗ
		OPDT_R0_MENU,					// メニュー
		OPDT_R0_CHG_,					// データ切り替え
		OPDT_R0_INPT,					// データ入力
		OPDT_R0_TERM					// 終了
	};

	// リソース指定番号２
	private enum eConnectQR1
	{
		/// <summary>
		/// Sub-states for connectQ, which asks whether to connect.
		/// </summary>
		R1_CNTQ_INIT_0__ = 0,	// ウインドウ起動
		R1_CNTQ_INIT_1__,			// ウインドウ起動完了
		R1_CNTQ_SELECT__,			// 選択行動中
		R1_CNTQ_FINISH_0,			// 終了

		R1_CNTQ_MAX_____
	}
	private enum eMenuR1
	{
		/// <summary>
		/// Sub-states for dataMenu. INIT_1 waits for the window to open, and FINISH moves to
		/// mNextRNo0/mNextRNo1.
		/// </summary>
		R1_MENU_INIT_0__ = 0,		// ウインドウ起動
		R1_MENU_INIT_1__,			// ウインドウ起動完了
		R1_MENU_SELECT__,			// 選択行動中
		R1_MENU_FINISH_0,			// 終了

		R1_MENU_MAX_____
	}
	private enum eChgR1
	{
		/// <summary>
		/// Sub-states for dataChange. After SELECT, either a result panel is shown or FINISH
		/// leaves.
		/// </summary>
		R1_CHG_INIT_0__ = 0,		// ウインドウ起動
		R1_CHG_SELECT__,			// 確認メッセージ
		R1_CHG_DISP_0__,			// 切り替え終了メッセージ
		R1_CHG_DISP_1__,			// 切り替え終了決定待ち
		R1_CHG_FINISH_0,			// 終了

		R1_CHG_MAX_____
	}

	private enum eInputR1
	{
		/// <summary>
		/// Sub-states for dataInput. The three CHECK steps run one server request each, in order.
		/// </summary>
		R1_INPUT_INIT_0__ = 0,	// ウインドウ起動
		R1_INPUT_INIT_1__,		// ウインドウ起動完了
		R1_INPUT_SELECT__,		// 選択行動中
		R1_INPUT_ID______,		// ID入力キーボード起動中
		R1_INPUT_CODE____,		// 合言葉入力キーボード起動中
		R1_INPUT_CHECK_00,		// サーバーアクセス開始
		R1_INPUT_CHECK_01,		// サーバーアクセス終了待ち（データ発行判定
		R1_INPUT_CHECK_02,		// サーバーアクセス終了待ち（キャラ進捗
		R1_INPUT_CHECK_03,		// サーバーアクセス終了待ち（データ移行判定
		R1_INPUT_RESULT_0,		// 結果メッセージ起動
		R1_INPUT_RESULT_1,		// 結果メッセージ待ち
		R1_INPUT_RESULT_2,		// 戻る指定の場合の表示終了
		R1_INPUT_MAX_____
	}

	// キー入力で使用する
	private enum eKind
	{
		/// <summary>
		/// INIT until a menu button is pressed. CHANGE and INPUT decide what PressDispOKButton
		/// does.
		/// </summary>
		OPDT_INIT__ = -1,
		OPDT_CHANGE = 0,
		OPDT_INPUT_ = 1
	}


	// サーバー通信アクセスの管理番号
	private eRNo0 mRNo0;					// 実行管理番号
	/// <summary>
	/// A button sets mRNo1 to a FINISH step and stores the destination here. On the next Update,
	/// the FINISH step copies mNextRNo0/mNextRNo1 into mRNo0/mRNo1.
	/// </summary>
	private eRNo0 mNextRNo0;		// 管理番号０の次参照使用番号
	/// <summary>
	/// An int so that one field serves every sub-enum. Each handler casts it to its own enum.
	/// </summary>
	private int mRNo1;					// 実行管理番号
	private int mNextRNo1;		// 管理番号１の次参照使用番号

	// オブジェクト
	private WindowSimple mWindowSimple;
	private GameObject mMenu;
	private GameObject mChangeQ;
	private GameObject mDisp;
	private UILabel mDispLabel;
	private UILabel mDispButtonLabel;
	private GameObject mBootQ;

	private GameObject mInputQ;
	/// <summary>
	/// While this object is active, every Press method returns without effect. Screens raise it
	/// when they start or after a confirm, and clear it once input is allowed.
	/// </summary>
	private GameObject mHitBan;				// 当たり判定
	/// <summary>
	/// Bit 0 is set when the ID keyboard finishes, bit 1 when the code keyboard finishes.
	/// PressInputOKButton requires the value 3, meaning both are set.
	/// </summary>
	private uint mInputBit;						// 入力完了ビット
	private eKind mKind;							// 入力中o´変更中
	private string mIDInput;					// ID入力中文字列
	private string mCodeInput;				// code入力中文字列
	private UILabel mIDLabel;					// ID入力ラベル書き換え
	private UILabel mCodeLabel;				// code入力ラベル書き換え
	/// <summary>
	/// Shared by the ID and code entry. Only one keyboard is open at a time, because both open
	/// paths require the SELECT sub-state.
	/// </summary>
	private TouchScreenKeyboard mKeyboard;				// キーボード入力




	//****************************************************************
	// 初回構築.
	void Start ()
	{
		mRNo1 = 0;
		bool bError = false;
		// Awake has already looked up these references. If any of them is missing, the object goes
		// straight to TERM with mRNo1 at 0.
		if(mWindowSimple == null ||
			mMenu == null ||
			mChangeQ == null ||
			mBootQ == null ||
			mDisp == null ||
			mDispLabel == null ||
			mInputQ == null ||
			mCodeLabel == null ||
			mIDLabel == null ||
			mDispButtonLabel == null)
		{
			bError = true;
		}
		if(bError)
		{
			mRNo0 = eRNo0.OPDT_R0_TERM;
			return;
		}
		// mFree starts at -1. PressConnectOKButton and a successful takeover set it to 1, and the
		// RESULT_2 step checks for 1.
		mWindowSimple.mFree = -1;

		mKind = eKind.OPDT_INIT__;
		mIDInput = string.Empty;
		mCodeInput = string.Empty;

		// 接続すべきかの判定
		if(!SysManager.sConnectOK ||
			SysManager.sPersonID < 0 ||
			SysManager.sSecretID == string.Empty)
		{
			// The connect question is shown when the system is not connected, the person ID is
			// negative or the secret is empty. Otherwise the data menu opens directly.
			mRNo0 = eRNo0.OPDT_R0_CNTQ;
		}
		else
		{
			mRNo0 = eRNo0.OPDT_R0_MENU;
		}

	}


	//****************************************************************
	//
	void Awake()
	{
		// Awake runs before Start, so Start can check all of these references together.
		mWindowSimple = GetComponent<WindowSimple>();
		mMenu = transform.Find("Panel/bg/Menu").gameObject;
		mChangeQ = transform.Find("Panel/bg/change_q").gameObject;
		mBootQ = transform.Find("Panel/bg/connect_q").gameObject;

		mInputQ = transform.Find("Panel/bg/input_q").gameObject;
		GameObject go;
		if(mInputQ != null)
		{
			go = mInputQ.transform.Find("id_input/str").gameObject;
			if(go != null)
			{
				mIDLabel = go.GetComponent<UILabel>();
			}
			go = mInputQ.transform.Find("code_input/str").gameObject;
			if(go != null)
			{
				mCodeLabel = go.GetComponent<UILabel>();
			}
		}
		mDisp = transform.Find("Panel/bg/disp").gameObject;
		if(mDisp != null)
		{
			go = mDisp.transform.Find("Label").gameObject;
			if(go != null)
			{
				mDispLabel = go.GetComponent<UILabel>();
			}
			go = mDisp.transform.Find("ok/Label").gameObject;
			if(go != null)
			{
				mDispButtonLabel = go.GetComponent<UILabel>();
			}
		}
		mHitBan = transform.Find("Panel/hit_ban").gameObject;
	}


	//****************************************************************
	// アップデート
	void Update ()
	{
		// One sub-step runs per frame for the current screen.
		switch(mRNo0)
		{
		case eRNo0.OPDT_R0_CNTQ:	// サーバー接続確認
			connectQ();
			break;
		case eRNo0.OPDT_R0_MENU:	// メニュー
			dataMenu();
			break;
		case eRNo0.OPDT_R0_CHG_:	// データ切り替え
			dataChange();
			break;
		case eRNo0.OPDT_R0_INPT:	// データ入力
			dataInput();
			break;
		case eRNo0.OPDT_R0_TERM:	// 終了
			term();
			break;
		}
	}


	//****************************************************************
	// データ変更ボタンを押した場合（メニューから呼ばれる
	public void PressDataChange()
	{
		// The menu's FINISH step moves to CHG_ with INIT_0 on the next Update, and mHitBan blocks
		// further presses meanwhile.
		if(!mHitBan.activeSelf)
		{
			MenuManager.MenuSEDecide();

			mHitBan.SetActive(true);
			mKind = eKind.OPDT_CHANGE;
			mRNo1 = (int)eMenuR1.R1_MENU_FINISH_0;
			mNextRNo0 = eRNo0.OPDT_R0_CHG_;
			mNextRNo1 = (int)eChgR1.R1_CHG_INIT_0__;
		}
	}


	//****************************************************************
	// データ入力ボタンを押した場合（メニューから呼ばれる
	public void PressDataInput()
	{
		if(!mHitBan.activeSelf)
		{
			MenuManager.MenuSEDecide();

			mHitBan.SetActive(true);
			mKind = eKind.OPDT_INPUT_;
			mRNo1 = (int)eMenuR1.R1_MENU_FINISH_0;
			mNextRNo0 = eRNo0.OPDT_R0_INPT;
			mNextRNo1 = (int)eInputR1.R1_INPUT_INIT_0__;
		}
	}


	//****************************************************************
	// 接続OKボタンが押された
	public void PressConnectOKButton()
	{
		// Setting mFree to 1 is the only difference from the Cancel button. Both lead connectQ's
		// FINISH step to cancel the window and enter TERM.
		if(!mHitBan.activeSelf)
		{
			MenuManager.MenuSEDecide();
			mHitBan.SetActive(true);
			mRNo1 = (int)eConnectQR1.R1_CNTQ_FINISH_0;
			mWindowSimple.mFree = 1;
		}
	}


	//****************************************************************
	// 接続Cancelボタンが押された
	public void PressConnectCancelButton()
	{
		if(!mHitBan.activeSelf)
		{
			mHitBan.SetActive(true);
			mRNo1 = (int)eConnectQR1.R1_CNTQ_FINISH_0;
			MenuManager.MenuSEDecide();
		}
	}

	//****************************************************************
	// 切り替え続行ボタンが押された
	public void PressChangeOKButton()
	{
		// mHitBan is not raised here. dataChange shows the result panel on the next Update.
		if(!mHitBan.activeSelf)
		{
			MenuManager.MenuSEDecide();
			mRNo1 = (int)eChgR1.R1_CHG_DISP_0__;
		}
	}

	//****************************************************************
	//「キャンセル」ボタンが押された場合（表示切り替えから呼ばれる
	public void PressChangeCancelButton()
	{
		// Goes back to the menu instead of the default TERM destination that dataChange's INIT
		// step stored.
		if(!mHitBan.activeSelf)
		{
			mHitBan.SetActive(true);
			mRNo1 = (int)eChgR1.R1_CHG_FINISH_0;
			mNextRNo0 = eRNo0.OPDT_R0_MENU;
			mNextRNo1 = 0;
			MenuManager.MenuSEDecide();
		}
	}

	//****************************************************************
	// 入力OKボタンが押された（データ入力から呼ばれる
	public void PressInputOKButton()
	{
		// The press is accepted only in SELECT with mInputBit equal to 3, that is (1<<0)|(1<<1),
		// meaning both fields were confirmed.
		if(!mHitBan.activeSelf &&
			mRNo1 == (int)eInputR1.R1_INPUT_SELECT__ &&
			mInputBit == ((1 << 0) | (1 << 1)))	// 両方入力が完了した
		{
			MenuManager.MenuSEDecide();
			mHitBan.SetActive(true);
			mRNo1 = (int)eInputR1.R1_INPUT_CHECK_00;
		}
	}

	//****************************************************************
	// 入力IDボタンが押された（データ入力から呼ばれる
	public void PressInputIDButton()
	{
		if(!mHitBan.activeSelf &&
			mRNo1 == (int)eInputR1.R1_INPUT_SELECT__)
		{
			// The keyboard opens with the current text. If Open returns null, the state stays
			// SELECT and no sound plays.
			mKeyboard = TouchScreenKeyboard.Open(mIDInput, TouchScreenKeyboardType.ASCIICapable);
			if(mKeyboard != null)
			{
				MenuManager.MenuSEDecide();
				mRNo1 = (int)eInputR1.R1_INPUT_ID______;
			}
		}
	}

	//****************************************************************
	// 入力codeボタンが押された（データ入力から呼ばれる
	public void PressInputCodeButton()
	{
		if(!mHitBan.activeSelf &&
			mRNo1 == (int)eInputR1.R1_INPUT_SELECT__)
		{
			mKeyboard = TouchScreenKeyboard.Open(mCodeInput, TouchScreenKeyboardType.ASCIICapable);
			if(mKeyboard != null)
			{
				MenuManager.MenuSEDecide();
				mRNo1 = (int)eInputR1.R1_INPUT_CODE____;
			}
		}
	}

	//****************************************************************
	// OKボタンが押された（表示プレート
	public void PressDispOKButton()
	{
		if(!mHitBan.activeSelf)
		{
			// In a data change, OK closes the window and ends in TERM. In data input, it goes to
			// RESULT_2, which decides between closing and retrying.
			if(mKind == eKind.OPDT_CHANGE)
			{
				mNextRNo0 = eRNo0.OPDT_R0_TERM;
				mNextRNo1 = 0;
				mRNo1 = (int)eChgR1.R1_CHG_FINISH_0;
				mWindowSimple.WindowCanceled();
			}
			else
			{
				mRNo1 = (int)eInputR1.R1_INPUT_RESULT_2;
			}
			mHitBan.SetActive(true);
			MenuManager.MenuSEDecide();
		}
	}





	//****************************************************************
	// 接続通常行動
	private void connectQ()
	{
		// 中断エラーが来たら強制終了する
		if(mWindowSimple != null &&
			mWindowSimple.IsDead())
		{
			// A dead window forces TERM from any sub-state. mRNo1 is reset to 0 so that term()
			// starts at its first step.
			mRNo0 = eRNo0.OPDT_R0_TERM;
			mRNo1 = (int)eConnectQR1.R1_CNTQ_INIT_0__;
			mHitBan.SetActive(true);
			return;
		}

		switch((eConnectQR1)mRNo1)
		{
		// Only the connect panel is shown. Input stays blocked until the window has finished
		// opening.
		case eConnectQR1.R1_CNTQ_INIT_0__:	// ウインドウ起動
			mRNo1 = (int)eConnectQR1.R1_CNTQ_INIT_1__;
			mMenu.SetActive(false);
			mChangeQ.SetActive(false);
			mBootQ.SetActive(true);

			mInputQ.SetActive(false);
			mDisp.SetActive(false);
			mHitBan.SetActive(true);
			break;
		case eConnectQR1.R1_CNTQ_INIT_1__:	// ウインドウ起動完了
			// Input is unblocked only after the window's own opening has reached its normal (MOVE) step.
			if((int)mWindowSimple.mBaseRNo0 >= (int)WindowSimple.eRNo0.WINDOW_R0_MOVE)
			{
				mRNo1 = (int)eConnectQR1.R1_CNTQ_SELECT__;
				mHitBan.SetActive(false);	// 当たり判定を解除する
			}
			break;
		case eConnectQR1.R1_CNTQ_SELECT__:	// 選択行動中
			break;
		case eConnectQR1.R1_CNTQ_FINISH_0:	// 終了
			// Reached from both the OK and Cancel buttons. Any mFree value they set is left for
			// the window to read after it is cancelled.
			mWindowSimple.WindowCanceled();
			mRNo0 = eRNo0.OPDT_R0_TERM;
			mRNo1 = (int)eConnectQR1.R1_CNTQ_INIT_0__;
			break;
		}
	}



	//****************************************************************
	// メニュー通常行動
	private void dataMenu()
	{
		// 中断エラーが来たら強制終了する
		if(mWindowSimple != null &&
			mWindowSimple.IsDead())
		{
			mRNo0 = eRNo0.OPDT_R0_TERM;
			mRNo1 = (int)eMenuR1.R1_MENU_INIT_0__;
			mHitBan.SetActive(true);
			return;
		}

		switch((eMenuR1)mRNo1)
		{
		case eMenuR1.R1_MENU_INIT_0__:	// ウインドウ起動
			// Shows only the menu panel. The next step waits for the window's MOVE step before it
			// unblocks input.
			mRNo1 = (int)eMenuR1.R1_MENU_INIT_1__;
			mMenu.SetActive(true);
			mChangeQ.SetActive(false);
			mBootQ.SetActive(false);

			mInputQ.SetActive(false);
			mDisp.SetActive(false);
			mHitBan.SetActive(true);
			break;
		case eMenuR1.R1_MENU_INIT_1__:	// ウインドウ起動完了
			if((int)mWindowSimple.mBaseRNo0 >= (int)WindowSimple.eRNo0.WINDOW_R0_MOVE)
			{
				mRNo1 = (int)eMenuR1.R1_MENU_SELECT__;
				mHitBan.SetActive(false);	// 当たり判定を解除する
			}
			break;
		case eMenuR1.R1_MENU_SELECT__:	// 選択行動中
			break;
		case eMenuR1.R1_MENU_FINISH_0:	// 終了
			// The destination was stored by PressDataChange or PressDataInput.
			mRNo0 = mNextRNo0;
			mRNo1 = mNextRNo1;
			break;
		}
	}


	//****************************************************************
	// データ切り替え
	private void dataChange()
	{
		// 中断エラーが来たら強制終了する
		if(mWindowSimple != null &&
			mWindowSimple.IsDead())
		{
			mRNo0 = eRNo0.OPDT_R0_TERM;
			mRNo1 = (int)eChgR1.R1_CHG_INIT_0__;
			mHitBan.SetActive(true);
			return;
		}


		switch((eChgR1)mRNo1)
		{
		case eChgR1.R1_CHG_INIT_0__:	// ウインドウ起動
			// Unlike the menu, this step clears mHitBan at once, with no wait on the window step.
			mRNo1 = (int)eChgR1.R1_CHG_SELECT__;
			mMenu.SetActive(false);
			mChangeQ.SetActive(true);
			mBootQ.SetActive(false);

			mInputQ.SetActive(false);
			mDisp.SetActive(false);
			mHitBan.SetActive(false);

			// TERM is the default destination for FINISH. PressChangeCancelButton replaces it with
			// the menu, and PressDispOKButton sets TERM again.
			mNextRNo0 = eRNo0.OPDT_R0_TERM;
			mNextRNo1 = (int)eChgR1.R1_CHG_INIT_0__;

			// スクロールバーを一番上に戻す
			GameObject go1 = mChangeQ.transform.Find("VerticalScrollBar").gameObject;
			if(go1 != null)
			{
				UIScrollBar uisb1 = go1.GetComponent<UIScrollBar>();
				uisb1.value = 0.0f;
			}


			break;
		case eChgR1.R1_CHG_SELECT__:	// 選択行動中
			break;
		case eChgR1.R1_CHG_DISP_0__:	// 切り替え終了メッセージ
			mRNo1 = (int)eChgR1.R1_CHG_DISP_1__;
			mMenu.SetActive(false);
			mChangeQ.SetActive(false);
			mBootQ.SetActive(false);

			mInputQ.SetActive(false);
			mDisp.SetActive(true);
			string st;
			st = Localization.Get("OP_DATA00_END");
			// With sPersonID 42, the label gets the localized text, a blank line, "ID : 42" and
			// then "Code : " followed by the secret on the last line.
			st += "\n\n" + "ID : " + SysManager.sPersonID.ToString() + "\n";
			st += "Code : " + SysManager.sSecretID.ToString();
			mDispLabel.text = st;
			mDispButtonLabel.text = Localization.Get("OK");
			break;
		// Waits for PressDispOKButton, which sets FINISH with TERM as the destination.
		case eChgR1.R1_CHG_DISP_1__:	// 切り替え終了決定待ち
			break;
		case eChgR1.R1_CHG_FINISH_0:	// 終了
			mRNo0 = mNextRNo0;
			mRNo1 = mNextRNo1;
			break;
		}

	}


	//****************************************************************
	// データ入力
	private void dataInput()
	{
		// 中断エラーが来たら強制終了する
		if(mWindowSimple != null &&
			mWindowSimple.IsDead())
		{
			mRNo0 = eRNo0.OPDT_R0_TERM;
			mRNo1 = (int)eInputR1.R1_INPUT_INIT_0__;
			mHitBan.SetActive(true);
			return;
		}


		switch((eInputR1)mRNo1)
		{
		case eInputR1.R1_INPUT_INIT_0__:	// ウインドウ起動
			// Clears both input bits and falls through to INIT_1 in the same frame. RESULT_2
			// returns to INIT_1 directly, which keeps the typed text and bits.
			mRNo1 = (int)eInputR1.R1_INPUT_INIT_1__;
			mInputBit = 0;
			goto case eInputR1.R1_INPUT_INIT_1__;
		case eInputR1.R1_INPUT_INIT_1__:	// ウインドウ起動完了
			mRNo1 = (int)eInputR1.R1_INPUT_SELECT__;
			mMenu.SetActive(false);
			mChangeQ.SetActive(false);
			mBootQ.SetActive(false);

			mInputQ.SetActive(true);
			mDisp.SetActive(false);
			mHitBan.SetActive(false);
			break;
		case eInputR1.R1_INPUT_SELECT__:	// 選択行動中
			break;
		case eInputR1.R1_INPUT_ID______:	// ID入力キーボード起動中
			// On done, the typed text is stored and bit 0 is set. On cancel, or if the keyboard is
			// no longer visible, the state returns to SELECT without setting the bit.
			if(mKeyboard.done)	// 終了が選択された場合
			{
				mInputBit |= (1 << 0);
				string st;
				st = mKeyboard.text;
				mIDLabel.text = st;
				mIDInput = st;
				mRNo1 = (int)eInputR1.R1_INPUT_SELECT__;
			}
			else if(mKeyboard.wasCanceled || !TouchScreenKeyboard.visible)
			{
				mRNo1 = (int)eInputR1.R1_INPUT_SELECT__;
			}
			break;
		case eInputR1.R1_INPUT_CODE____:	// 合言葉入力キーボード起動中
			if(mKeyboard.done)	// 終了が選択された場合
			{
				// Bit 1 marks the code as entered. Together with bit 0 it makes mInputBit equal 3,
				// which unlocks the OK button.
				mInputBit |= (1 << 1);
				mRNo1 = (int)eInputR1.R1_INPUT_SELECT__;
				string st;
				st = mKeyboard.text;
				mCodeLabel.text = st;
				mCodeInput = st;
			}
			else if(mKeyboard.wasCanceled || !TouchScreenKeyboard.visible)
			{
				mRNo1 = (int)eInputR1.R1_INPUT_SELECT__;
			}
			break;
		case eInputR1.R1_INPUT_CHECK_00:	// サーバーアクセス開始
			// Three requests run one after another: takeover, then history, then challenge
			// progress. sNet.Clear is called before each send, and each CHECK step waits for DONE.
			mRNo1 = (int)eInputR1.R1_INPUT_CHECK_01;
			SysManager.sLoadIndicator.SetLoadingIndicator();
			SysManager.sNet.Clear();
			SysManager.sNet.SendDataTakeOver(mIDInput, mCodeInput);
			break;
		case eInputR1.R1_INPUT_CHECK_01:	// サーバーアクセス終了待ち（データ発行判定
			// The result is mapped this way: NONE continues, SERVER shows MENTE_2, ERRID shows
			// ID_ERR, and anything else shows NET_ERR. Every route to RESULT_0 stops the loading
			// indicator.
			if(SysManager.sNet.GetSendStatus() == NetScript.eSTATUS.DONE)
			{
				NetScript.eERROR nae;
				nae = SysManager.sNet.GetErrorCode();
				if(nae == NetScript.eERROR.NONE)
				{
					// A request with no error but a false result means the ID and code were not
					// accepted, so the bad-code message is shown.
					if(!SysManager.sNet.GetResult())
					{	// 正しくない合言葉であった
						mRNo1 = (int)eInputR1.R1_INPUT_RESULT_0;
						mDispLabel.text = Localization.Get("OP_DATA10_BAD");
						mDispButtonLabel.text = Localization.Get("OK");
						SysManager.sLoadIndicator.StopLoadingIndicator();
					}
					else
					{	// 次のシーケンスへ進む	キャラ進行データアップの呼び出し
						mRNo1 = (int)eInputR1.R1_INPUT_CHECK_02;
						SysManager.sNet.Clear();
						SysManager.sNet.SendHistory();
					}
				}
				else if(nae == NetScript.eERROR.SERVER)
				{
					mRNo1 = (int)eInputR1.R1_INPUT_RESULT_0;
					mDispLabel.text = Localization.Get("MENTE_2");
					mDispButtonLabel.text = Localization.Get("OK");
					SysManager.sLoadIndicator.StopLoadingIndicator();
				}
				else if(nae == NetScript.eERROR.ERRID)
				{
					mRNo1 = (int)eInputR1.R1_INPUT_RESULT_0;
					mDispLabel.text = Localization.Get("ID_ERR");
					mDispButtonLabel.text = Localization.Get("OK");
					SysManager.sLoadIndicator.StopLoadingIndicator();
				}
				else
				{
					mRNo1 = (int)eInputR1.R1_INPUT_RESULT_0;
					mDispLabel.text = Localization.Get("NET_ERR");
					mDispButtonLabel.text = Localization.Get("OK");
					SysManager.sLoadIndicator.StopLoadingIndicator();
				}
			}
			break;
		case eInputR1.R1_INPUT_CHECK_02:	// サーバーアクセス終了待ち（キャラ進捗
			if(SysManager.sNet.GetSendStatus() == NetScript.eSTATUS.DONE)
			{
				NetScript.eERROR nae;
				nae = SysManager.sNet.GetErrorCode();
				if(nae == NetScript.eERROR.NONE)
				{
					// 次のシーケンスへ進む　キャラ進行の取得
					// 起動時実行とは別物で、この時点ではまだ取得動作が起動時実行に戻されないため
					//　再度実行させて、完了待ち以降の動作をキャラ進行で実行する
					mRNo1 = (int)eInputR1.R1_INPUT_CHECK_03;
					// キャラ進行データ引継ぎ
					SysManager.DeviceChangeChallengeRestore();

					SysManager.sNet.Clear();
					SysManager.sNet.SendChallengeProgress();
				}
				else if(nae == NetScript.eERROR.SERVER)
				{
					mRNo1 = (int)eInputR1.R1_INPUT_RESULT_0;
					mDispLabel.text = Localization.Get("MENTE_2");
					mDispButtonLabel.text = Localization.Get("OK");
					SysManager.sLoadIndicator.StopLoadingIndicator();
				}
				else if(nae == NetScript.eERROR.ERRID)
				{
					mRNo1 = (int)eInputR1.R1_INPUT_RESULT_0;
					mDispLabel.text = Localization.Get("ID_ERR");
					mDispButtonLabel.text = Localization.Get("OK");
					SysManager.sLoadIndicator.StopLoadingIndicator();
				}
				else
				{
					mRNo1 = (int)eInputR1.R1_INPUT_RESULT_0;
					mDispLabel.text = Localization.Get("NET_ERR");
					mDispButtonLabel.text = Localization.Get("OK");
					SysManager.sLoadIndicator.StopLoadingIndicator();
				}
			}
			break;
		case eInputR1.R1_INPUT_CHECK_03:	// サーバーアクセス終了待ち（データ移行判定
			if(SysManager.sNet.GetSendStatus() == NetScript.eSTATUS.DONE)
			{
				// This step stops the indicator and sets RESULT_0 before checking the error, so
				// every outcome shows the result panel.
				SysManager.sLoadIndicator.StopLoadingIndicator();

				mRNo1 = (int)eInputR1.R1_INPUT_RESULT_0;
				NetScript.eERROR nae;
				nae = SysManager.sNet.GetErrorCode();
				if(nae == NetScript.eERROR.NONE)
				{
					mDispLabel.text = Localization.Get("OP_DATA10_OK");
					mDispButtonLabel.text = Localization.Get("CONNECT");
					// The button label becomes CONNECT, and mFree set to 1 makes RESULT_2 close
					// the window instead of returning to input.
					mWindowSimple.mFree = 1;	// 閉じたあと、すぐ接続に向かう
				}
				else if(nae == NetScript.eERROR.SERVER)
				{
					mDispLabel.text = Localization.Get("MENTE_2");
					mDispButtonLabel.text = Localization.Get("OK");
				}
				else if(nae == NetScript.eERROR.ERRID)
				{
					mDispLabel.text = Localization.Get("ID_ERR");
					mDispButtonLabel.text = Localization.Get("OK");
				}
				else
				{
					mDispLabel.text = Localization.Get("NET_ERR");
					mDispButtonLabel.text = Localization.Get("OK");
				}
			}
			break;
		case eInputR1.R1_INPUT_RESULT_0:	// 結果メッセージ起動
			// Shows only the result panel and unblocks input. RESULT_1 then waits for
			// PressDispOKButton, which sets RESULT_2 because mKind is INPUT.
			mRNo1 = (int)eInputR1.R1_INPUT_RESULT_1;
			mMenu.SetActive(false);
			mChangeQ.SetActive(false);
			mBootQ.SetActive(false);

			mInputQ.SetActive(false);
			mDisp.SetActive(true);
			mHitBan.SetActive(false);
			break;
		case eInputR1.R1_INPUT_RESULT_1:	// 結果メッセージ待ち
			break;
		case eInputR1.R1_INPUT_RESULT_2:	// 戻る指定の場合の表示終了
			// With mFree at 1, the window is cancelled and the object enters TERM. Otherwise it
			// returns to INIT_1 for another try, and because the bits are kept, OK can be pressed
			// again at once.
			if(mWindowSimple.mFree == 1)
			{
				// 接続画面　覚醒の処理
				mRNo0 = eRNo0.OPDT_R0_TERM;
				mRNo1 = (int)eInputR1.R1_INPUT_INIT_0__;
				mWindowSimple.WindowCanceled();
			}
			else
			{
				mRNo1 = (int)eInputR1.R1_INPUT_INIT_1__;
			}
			break;
		}
	}


	//****************************************************************
	// 終了
	private void term()
	{
		// Each path into TERM sets mRNo1 to 0 first. This step advances once to 1 and then stays
		// there, doing nothing further.
		switch(mRNo1)
		{
		case 0:	// 終了１
			mRNo1 ++;
			break;
		case 1:	// 終了２
			break;
		}
	}

}
