//
// メニュー管理用スクリプト
//		Menu/Prefabs/MenuManager
//

using UnityEngine;
using System.Collections;
using System.Collections.Generic;



//****************************************************************
//
// メニュー管理クラス
//
//****************************************************************

public class MenuManager : MonoBehaviour
{
	// 透過フェードタイム
	public const float MENU_FADE_TIME = 0.5f;
	public const float BTN_WAIT_TIME = 0.4f;

	// Asset
	public enum eASSET
	{
		//　Menu
		MENU_ASSET_SE____ = 0,
		MENU_ASSET_PLICON,
		/// <summary>
		/// Used as the length of mAssetObject, so each value before it is a valid slot index.
		/// </summary>
		MENU_ASSET_MAX___
	};

	//  リソース番号
	private enum eRNo0
	{
		/// <summary>
		/// Update walks LD to WT and starts assetLoad. assetLoad moves the state to MENU_CRE on
		/// success, and Update then creates the first menu and settles in NORMAL. GotoNextUI later
		/// sets PRE_CHG_, which leads through CHANGE__ back to NORMAL.
		/// </summary>
		MENU_R0_ASSET_LD = 0,	// アセット読み込み
		MENU_R0_ASSET_WT,		// アセット待ち

		MENU_R0_MENU_CRE,		// メニュー作成
		MENU_R0_NORMAL__,		// 通常動作
		/// <summary>
		/// PRE_CHG_ only moves on to CHANGE__, so one frame passes after GotoNextUI calls Destroy
		/// on the old menu object. Unity carries out Destroy at the end of the frame, so the old
		/// object is gone before the next prefab is instantiated.
		/// </summary>
		MENU_R0_PRE_CHG_,		// クラス切替指示
		MENU_R0_CHANGE__,		// クラス切替

		MENU_R0_MAX_____
	}

	/// <summary>
	/// Static so that the static GotoNextUI can drive the state machine without an instance. Every
	/// MenuManager shares this field, and each Init resets it to ASSET_LD.
	/// </summary>
	private static eRNo0 mRNo0;			// リソース指定番号０

	// メニューオブジェクト
	private GameObject mNowUIObject;
	/// <summary>
	/// Static like the state. It is written only when a prefab is instantiated, in MENU_CRE from
	/// SysManager.sUINo and in CHANGE from mNextUINo.
	/// </summary>
	private static eMENUUI mNowUINo;

	// UIリソース参照
	private UIAtlas		mAssetPlIcon;	// キャラアイコン
	/// <summary>
	/// Set by assetLoad on any failed open, decode or read. On error the coroutine stops before it
	/// sets MENU_CRE, so Update stays in the wait state and no menu prefab is created.
	/// </summary>
	private bool mbAssetError;			// アセット読み込みエラーフラグ
	/// <summary>
	/// One slot per eASSET value. assetLoad fills only the PLICON slot, reading the atlas
	/// GameObject out of its archive.
	/// </summary>
	private GameObject[] mAssetObject = new GameObject[(int)eASSET.MENU_ASSET_MAX___];

	// 次UI指定
	private static eMENUUI mNextUINo = eMENUUI.MENU_TITLE____;

	// メニュー指定リストテーブル
	//		MENU_LOGO_____ = 0,				:ほぼ未使用
	//		MENU_TITLE____,					:タイトル
	//		MENU_MODE_SEL_,					:モード選択
	//		MENU_MODE_SEL2,					:モード選択（オンライン
	//		MENU_MODE_DIFF,					:難しさ
	//		MENU_CHAR_SEL_,					:キャラクター選択
	//		MENU_VS_DISP__,					:VSディスプレイ
	//		MENU_RESULT_S_,					:ストーリー
	//		MENU_WIN_TALK_,					:勝利会話（オンライン
	//		MENU_CONTINUE_,					:コンティニュー画面
	//		MENU_RESULT_C_,					:コンティニュー結果
	//		MENU_CHLNG_ARS,					:ミッションエリア選択
	//		MENU_CHLNG_MAP,					:ミッションマップ
	//		MENU_CHLNG_NXT,					:次のバトルの内容
	//		MENU_OPTION___,					:オプション
	//		MENU_ENDING___,					:エンディング（保持
	//		MENU_CONGRATUL,					:コングラチュレーション（保持
	//		MENU_MATCHING_,					:マッチング
	//		MENU_SHOP_____,					:ショップ
	//		MENU_VSCOMDIFF					:難しさ(VSCOM
	private static string[] menuPrefabTbl = 
	{
		// ロゴ画面
		"Menu/Prefabs/TitlePrefab",

		// タイトル画面
		"Menu/Prefabs/TitlePrefab",
		// モード選択画面１
		"Menu/Prefabs/TitlePrefab",
		// モード選択画面２
		"Menu/Prefabs/TitlePrefab",
		// モード選択画面難しさ
		"Menu/Prefabs/TitlePrefab",

		// キャラクター選択画面
		"Menu/Prefabs/CharSelPrefab",
		// VSディスプレイ画面１
		"Menu/Prefabs/CharSelPrefab",
		// ストーリーリザルト
		"Menu/Prefabs/DemoGame",
		// 勝利会話
		"Menu/Prefabs/DemoGame",
		// コンティニュー
		"Menu/Prefabs/DemoGame",
		// (コンティニューリザルト)
		"Menu/Prefabs/DemoGame",

		// チャレンジエリア選択
		"Menu/Prefabs/Challenge/ChallengeModePrefab",
		// チャレンジマップ
		"Menu/Prefabs/Challenge/ChallengeModePrefab",
		// チャレンジ次のバトル
		"Menu/Prefabs/Challenge/ChallengeModePrefab",

		// オプション
		"Menu/Prefabs/TitlePrefab",
		// エンディング（保持
		"Menu/Prefabs/TitlePrefab",

		//（コングラチュレーション
		"Menu/Prefabs/DemoGame",

		// マッチング
		"Menu/Prefabs/TitlePrefab",

		// ショップ
		"Menu/Prefabs/ShopModePrefab",
		// 難しさ
		"Menu/Prefabs/TitlePrefab"
	};

	// 指定するメニュー
	public enum eMENUUI
	{
		/// <summary>
		/// -1 is not a valid index into menuPrefabTbl. mNextUINo holds this value after a switch
		/// has finished.
		/// </summary>
		MENU_NONE_____ = -1,	// 何も起動しない
		/// <summary>
		/// Each value from here on is used directly as an index into menuPrefabTbl, so the table
		/// order must match this enum. For example, MENU_CHAR_SEL_ is 5 and selects the sixth
		/// entry, CharSelPrefab. Several screens share one prefab: values 0 to 4 all load
		/// TitlePrefab.
		/// </summary>
		MENU_LOGO_____ = 0,		// ロゴ画面
		MENU_TITLE____,			// タイトル画面
		MENU_MODE_SEL_,			// モード選択画面
		MENU_MODE_SEL2,			// モード選択画面（オンライン
		MENU_MODE_DIFF,			// モード選択の難しさ
		MENU_CHAR_SEL_,			// キャラクター選択画面
		MENU_VS_DISP__,			// VSディスプレイ
		MENU_RESULT_S_,			// ストーリーリザルト
		MENU_WIN_TALK_,			// 勝利会話（オンライン
		MENU_CONTINUE_,			// コンティニュー画面
		MENU_RESULT_C_,			// (コンティニューリザルト)
		MENU_CHLNG_ARS,			// チャレンジエリア選択
		MENU_CHLNG_MAP,			// チャレンジマップ
		MENU_CHLNG_NXT,			// チャレンジの次のバトル
		MENU_OPTION___,			// オプション
		MENU_ENDING___,			// エンディング（保持
		MENU_CONGRATUL,			//（コングラチュレーション
		MENU_MATCHING_,			// マッチング
		MENU_SHOP_____,			// ショップ
		MENU_VSCOMDIFF,			// VSCOMの難しさ

		/// <summary>
		/// Equals 20, the number of entries in menuPrefabTbl.
		/// </summary>
		MENU_MAX______
	};




	//****************************************************************
	// 初回構築.
	void Start()
	{
		// Puts the shared state into ASSET_LD, so the first Update starts the asset load.
		Init();
	}

	//****************************************************************
	// アップデート.
	void Update()
	{
		// Only one step runs per frame, so each state change takes effect on the following Update.
		switch (mRNo0)
		{
		case eRNo0.MENU_R0_ASSET_LD:	// アセット読み込み
			// The state moves to WT before the coroutine starts, so later frames do not start a
			// second load while this one runs.
			mRNo0 = eRNo0.MENU_R0_ASSET_WT;
			StartCoroutine(assetLoad());
			break;
		case eRNo0.MENU_R0_ASSET_WT:	// アセット待ち
			break;
		case eRNo0.MENU_R0_MENU_CRE:	// メニュー作成
			mRNo0 = eRNo0.MENU_R0_NORMAL__;
			// The first menu comes from SysManager.sUINo, not mNextUINo. Its enum value is the
			// table index.
			mNowUIObject = (GameObject)Instantiate(Resources.Load(menuPrefabTbl[(int)SysManager.sUINo]));
			mNowUINo = SysManager.sUINo;
			WindowBaseScript wbs;
			wbs = mNowUIObject.GetComponent<WindowBaseScript>();
			// Setup gives the window script this manager. A prefab without a WindowBaseScript is
			// still instantiated, but it is not set up.
			if (wbs != null)
			{
				wbs.Setup(this);
			}
			break;
		case eRNo0.MENU_R0_NORMAL__:	// 通常動作
			break;
		case eRNo0.MENU_R0_PRE_CHG_:	// クラス切替指示
			mRNo0 = eRNo0.MENU_R0_CHANGE__;
			break;
		case eRNo0.MENU_R0_CHANGE__:	// クラス切替
			// mNextUINo must hold a value from 0 to 19 here, because it indexes menuPrefabTbl
			// directly.
			mNowUIObject = (GameObject)Instantiate(Resources.Load(menuPrefabTbl[(int)mNextUINo]));
			mNowUINo = mNextUINo;
			// Reset to NONE so that GetNextMenuID reports no pending switch once the new menu
			// exists.
			mNextUINo = eMENUUI.MENU_NONE_____;
			wbs = mNowUIObject.GetComponent<WindowBaseScript>();
			if (wbs != null)
			{
				wbs.Setup(this);
			}
			mRNo0 = eRNo0.MENU_R0_NORMAL__;
			break;
		}
	}


	//****************************************************************
	// 生成
	public static void Create()
	{
		// Records MENU in slot 1 of SysManager.sRNo and keeps the instantiated manager object in
		// SysManager.sManager.
		SysManager.sRNo[1] = SysManager.eRNO.MENU;
		SysManager.sManager = Instantiate(Resources.Load("Menu/Prefabs/MenuManager")) as GameObject;
	}


	//****************************************************************
	// いまのメニューUIID取得
	//		返り値：	メニューUINO
	public MenuManager.eMENUUI GetNowMenuID()
	{
		return(mNowUINo);
	}

	//****************************************************************
	// 次のメニュー指定を取得
	//		返り値：	メニューUINO
	public MenuManager.eMENUUI GetNextMenuID()
	{
		return(mNextUINo);
	}

	//****************************************************************
	// 次のメニューへの移行
	//		引数：		nowObject	今のメニューのオブジェクト
	//					nextUINo	次のメニューの指定
	public static void GotoNextUI(GameObject nowObject, eMENUUI nextUINo)
	{
		mNextUINo = nextUINo;
		mRNo0 = eRNo0.MENU_R0_PRE_CHG_;
		// The object is deactivated first because Destroy takes effect only at the end of the
		// frame. Deactivating hides it and stops its updates at once.
		nowObject.SetActive(false);
		Destroy(nowObject);
		nowObject = null;
	}

	//****************************************************************
	// プレイヤーアイコンアトラス参照の取得
	public UIAtlas GetMenuPlIconAtlas()
	{
		// Stays null until assetLoad has read the atlas object. It is also null if the read
		// finished without producing an object.
		return(mAssetPlIcon);
	}

	//****************************************************************
	// アセットの読み込み失敗した？について取得
	//		返り値		true それP		false それじゃない
	public bool GetAssetError()
	{
		return(mbAssetError);
	}

	//****************************************************************
	// ゲームへ進む
	public static void GotoGame(GameObject nowObject)
	{
		// mRNo0 is left as it is. Control passes to SysManager.SetRNo with GAME and BOOT.
		nowObject.SetActive(false);
		Destroy(nowObject);
		SysManager.SetRNo(SysManager.eRNO.GAME, SysManager.eRNO.BOOT);
	}


	//****************************************************************
	// ページ送り
	public static void MenuSEPage()
	{
		// The path strings here must match the keys assetLoad adds to SoundManager.sSEList, which
		// are "Se/System/" plus the clip name. MenuSEPage and MenuSEDecide play the same clip.
		SoundManager.CallSe("Se/System/sys_001_se");
	}

	//****************************************************************
	// 決定音１つ目
	public static void MenuSEDecide()
	{
		SoundManager.CallSe("Se/System/sys_001_se");
	}

	//****************************************************************
	// 決定音２つ目
	public static void MenuSEDecide2()
	{
		SoundManager.CallSe("Se/System/sys_005_se");
	}

	//****************************************************************
	// キャンセル音
	public static void MenuSECancel()
	{
		SoundManager.CallSe("Se/System/sys_004_se");
	}

	//****************************************************************
	// 不許可音
	public static void MenuSENoGood()
	{
		SoundManager.CallSe("Se/System/sys_004_se");
	}

	//****************************************************************
	// キャラ選択画面のVS音
	public static void MenuSEVs()
	{
		// This is the one battle clip assetLoad reads, from the Sound/btl_se archive.
		SoundManager.CallSe("Se/Battle/btl_027_se");
	}

	//****************************************************************
	// シャッター音
	public static void MenuSEShutter()
	{
		SoundManager.CallSe("Se/System/sys_006_se");
	}

	//****************************************************************
	// カウントダウン
	public static void MenuSECountDown()
	{
		SoundManager.CallSe("Se/System/sys_002_se");
	}






	//****************************************************************
	// 構築
	private void Init()
	{
		// mRNo0 is static, so every new MenuManager restarts asset loading from the first step.
		mRNo0 = eRNo0.MENU_R0_ASSET_LD;
		mbAssetError = false;
	}


	//****************************************************************
	// 終了
	private void Term()
	{
	}



	//****************************************************************
	// Asset読み込み
	private IEnumerator assetLoad()
	{
		// sta carries the last status out of each decode/read loop, so the error check after Close
		// can see it.
		DLSTAT sta;
		string filePath = "";


		mbAssetError = false;
		filePath = "Menu/PlIconAtlas";
		// Each archive goes through the same steps. It is opened, then decoded by polling once per
		// frame while the status is DECODING, then read by polling the same way, then closed. The
		// error is checked only after Close.
		if(DLManager.ResourcesOpen(filePath) != DLSTAT.OK)
		{
			DLManager.ResourcesClose(filePath);
			mbAssetError = true;
			yield break;
		}
		do
		{
			// The loop yields before each poll, so at least one frame passes between the open and
			// the first decode check.
			yield return null;
		} while((sta = DLManager.ResourcesDecode(filePath)) == DLSTAT.DECODING);
		// Reading is skipped when decoding ended in ERROR. sta then still holds ERROR and is
		// caught after Close.
		if(sta != DLSTAT.ERROR)
		{
			do
			{
				yield return null;
			} while((sta = DLManager.ResourcesRead<GameObject>(filePath, "PlIconAtlas", out mAssetObject[(int)eASSET.MENU_ASSET_PLICON])) == DLSTAT.DECODING);
		}
		// Close runs on both the success and the error path; only the open-failure branch closes
		// earlier and returns.
		DLManager.ResourcesClose(filePath);
		if(sta == DLSTAT.ERROR)
		{
			mbAssetError = true;
			yield break;
		}
		// A read can finish without ERROR and still leave the slot null, so the component lookup
		// is guarded.
		if(mAssetObject[(int)eASSET.MENU_ASSET_PLICON] != null)
		{
			mAssetPlIcon = mAssetObject[(int)eASSET.MENU_ASSET_PLICON].GetComponent<UIAtlas>();
		}
		else
		{
			mAssetPlIcon = null;
		}

		// インスタンス追加	メニューように、Addしていくことにしてみました
		string[] sSeSys = 
		{
			"sys_001_se",
			"sys_002_se",
			"sys_003_se",
			"sys_004_se",
			"sys_005_se",
			"sys_006_se"
		};
		filePath = "Sound/sys_se";
		if(DLManager.ResourcesOpen(filePath) != DLSTAT.OK)
		{
			DLManager.ResourcesClose(filePath);
			mbAssetError = true;
			yield break;
		}
		do
		{
			yield return null;
		} while((sta = DLManager.ResourcesDecode(filePath)) == DLSTAT.DECODING);
		if(sta != DLSTAT.ERROR)
		{
			// Each clip is read in turn, with a one-frame yield before every poll.
			foreach(string fileSys in sSeSys)
			{
				AudioClip clp = null;
				do
				{
					yield return null;
				} while((sta = DLManager.ResourcesRead<AudioClip>(filePath, fileSys, out clp)) == DLSTAT.DECODING);
				// The key is built as, for example, "sys_004_se" becoming "Se/System/sys_004_se".
				// That is the same string MenuSECancel passes to CallSe.
				SoundManager.sSEList.Add("Se/System/" + fileSys, clp);
			}
		}
		DLManager.ResourcesClose(filePath);
		if(sta == DLSTAT.ERROR)
		{
			mbAssetError = true;
			yield break;
		}

		// The same open, decode, read and close sequence is repeated for the battle archive, which
		// holds a single clip.
		filePath = "Sound/btl_se";
		if(DLManager.ResourcesOpen(filePath) != DLSTAT.OK)
		{
			DLManager.ResourcesClose(filePath);
			mbAssetError = true;
			yield break;
		}
		do
		{
			yield return null;
		} while((sta = DLManager.ResourcesDecode(filePath)) == DLSTAT.DECODING);
		if(sta != DLSTAT.ERROR)
		{
			AudioClip clp = null;
			do
			{
				yield return null;
			} while((sta = DLManager.ResourcesRead<AudioClip>(filePath, "btl_027_se", out clp)) == DLSTAT.DECODING);
			SoundManager.sSEList.Add("Se/Battle/btl_027_se", clp);
		}
		DLManager.ResourcesClose(filePath);
		if(sta == DLSTAT.ERROR)
		{
			mbAssetError = true;
			yield break;
		}

		// Only a run with no error reaches this line. The next Update then instantiates the first
		// menu.
		mRNo0 = eRNo0.MENU_R0_MENU_CRE;
	}

}
