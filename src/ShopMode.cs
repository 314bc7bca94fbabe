/*
 * Runs the shop screen as a two-level state machine. mRNo0 picks the phase (load, menu, shop
 * window, purchase restore, network error, exit) and mRNo1 picks the step inside that phase;
 * Update advances the current step once per frame. Awake caches child objects, and Start then
 * picks the first phase from the connection state. The button handlers change phase only while
 * mHitBan is inactive, and each phase turns mHitBan on while busy. Popups share the mWindowObject
 * slot: they are instantiated, polled through IsDead until closed, and destroyed before the phase
 * moves on. ReadShopItemData separately loads the static shop text table from a JSON resource.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using Ionic.Zip;
using Ionic.Crc;

public class ShopMode : WindowBaseScript {
    void Start () {
        // Every phase begins at step 0, so mRNo1 must be reset whenever mRNo0 is set.
        mRNo1 = 0;

        bool btmp = false;
        // Awake fills these three references; if any is null, the screen goes straight to the exit
        // phase and skips the rest of setup.
        if( mHitBan == null || mMenuObject == null || mRestore == null ) {
            btmp = true;
        }

        if( btmp == true ) {
            mRNo0 = eRNo0.R0_TERM____;
            return;
        }

        // With a connection the screen loads its background atlas; without one it shows the retry
        // popup handled by errDisp.
        if( SysManager.sConnectOK == true ) {
            mRNo0 = eRNo0.R0_LOAD____;
        } else {
            mRNo0 = eRNo0.R0_NET_ERR_;
        }

        mbCommonInit = false;
        // Starting x of the scrolling background; Update moves it left every frame and wraps it.
        mBGPosX = -512;

        mShopKind = eKind.KIND_ITEM;

        // Passing true also collects tweeners on inactive children; resetting them to factor 0
        // keeps them at their start until commonTweenInit plays them.
        mTweener = GetComponentsInChildren<UITweener>( true );
        foreach( UITweener obj in mTweener ) {
            obj.tweenFactor = 0;
        }

        // Set only by errDisp when the retry button closes the popup; Term reads it to choose
        // between rebooting and the mode-select menu.
        mbTryConnect = false;

        // Fades in from whichever solid colour the previous screen ended on; any other current
        // colour sets no fade.
        if( FadeManager.GetCurrntColor() == Color.white ) {
        	FadeManager.Set( Color.white, Color.clear, 0.5f );
        } else if( FadeManager.GetCurrntColor() == Color.black ) {
            FadeManager.Set( Color.black, Color.clear, 0.5f );
        }

        // Blocks input during loading; MENU_INIT1 turns it off once the fade has finished.
        if( mHitBan != null ) {
            mHitBan.SetActive( true );
        }

        mBGM = SoundManager.CallBgm("Bgm/001_bgm_01");

        // The banner is hidden while the shop is open and created again in Term.
        SysManager.DeleteBanner();

        mRestore.SetActive( false );
    }

    /// <summary>
    /// Caches children by fixed path before Start runs, because Start checks these references.
    /// </summary>
    void Awake () {
        mBG = transform.Find("Common/Container_bg").gameObject;
        mMenuObject = transform.Find("Menu").gameObject;
        mRestore = transform.Find("Menu/restore").gameObject;
        mHitBan = transform.Find("Camera/hit_ban").gameObject;
        // This sprite gets its atlas and sprite name replaced in assetLoad after the background
        // bundle loads.
        GameObject obj = transform.Find("Common/Container_bottom/azazel").gameObject;
        if( obj != null ) {
            mAzazel = obj.GetComponent<UISprite>();
        }
    }
	
	void Update () {
		// Any phase not listed, in practice R0_TERM____, is handled by Term.
		switch( mRNo0 ) {
            case eRNo0.R0_LOAD____: shopLoad(); break;
            case eRNo0.R0_MENU____: menuSelect(); break;
            case eRNo0.R0_SELECT__: shopMove(); break;
            case eRNo0.R0_RESTORE_: restore(); break;
            case eRNo0.R0_NET_ERR_: errDisp(); break;
            default: Term(); break;
		}

        //BG移動
        if( mBG != null ) {
            // The movement is per frame, not scaled by time. Example with mBGSpeed 1: x goes from
            // -512 down to -1537, then wraps to -513, so it stays in a 1024-wide band.
            mBGPosX -= mBGSpeed;
            if( mBGPosX < (0 - 1024 - (1024 / 2)) ) {
                mBGPosX += 1024;
            }
            Vector3 vtmp = mBG.transform.localPosition;
            vtmp.x = mBGPosX;
            mBG.transform.localPosition = vtmp;
        }

	}

    /// <summary>
    /// One row of the text table from ReadShopItemData, with paired _E and _I name and explanation
    /// strings.
    /// </summary>
    public class SHOPINFO {
        public int mID;
        public string mName_E;
        public string mName_I;
        public string mExp_E;
        public string mExp_I;
    }

    public class SHOPINFO_NET {
        public int mID;
        public string mPID;
        public string mIconName;
        public uint mKind;
        public string mPrice;
        public string mName;
        public string mExp;
    }

    public struct ITEMINFO {
        public int mID;
        public int mNum;
    }

    public const int cTBLMAX = 8;

    //ショップアイテムはここに追加
    [System.FlagsAttribute]
    public enum eSHOPITEMKIND : uint {
        CONSUMABLE = 1 << 0, //消耗品
        CHARACTER_ = 1 << 1, //キャラ
    
        //---↓NGUIショップの種類と揃えてください---
        RECOVERY__ = 1 << 2, //回復
        DOPING____ = 1 << 3, //ドーピング系
        AREAUNLOCK = 1 << 4, //エリア解除
        ETC_______ = 1 << 5, //その他
        //---↑NGUIショップの種類と揃えてください---

        NO_DISPLAY = 1 << 6, //リストに表示しないフラグ
    }

    public enum eDISP {
        DISP_LIST = 0, //リスト
        DISP_ONE_,     //単体
    };

    public enum eKind {
        KIND_ITEM = 0,
        KIND_CHAR,
        /// <summary>
        /// Terminator only; mShopKind is only ever set to KIND_ITEM or KIND_CHAR.
        /// </summary>
        KIND_MAX_ //KIND終端(データ扱いでは利用不可)
    };
    private eKind mShopKind;

    enum eRNo0 {
        R0_LOAD____ = 0,
        R0_MENU____,
        R0_SELECT__,
        R0_RESTORE_,
        R0_NET_ERR_,
        R0_TERM____,
    };
    /// <summary>
    /// mRNo1 is cast to the step enum of whichever phase mRNo0 selects, so its meaning changes with
    /// the phase.
    /// </summary>
    private eRNo0 mRNo0;
    private eRNo0 mNextRNo0;
    private int mRNo1;
    private int mNextRNo1;
    private float mTimer;
    private float mWaitTime;

    /// <summary>
    /// Makes sure the group-10 intro tweens play only on the first arrival at the menu, not on each
    /// return from a sub-phase.
    /// </summary>
    private bool mbCommonInit;

    /// <summary>
    /// Steps for shopLoad; assetLoad, not shopLoad, sets R1_LOAD_TERM.
    /// </summary>
    enum eLoadR1 {
        R1_LAOD_INIT = 0,
        R1_LOAD_WAIT,
        R1_LOAD_TERM,
    };

    enum eMenuSel {
        MENU_INIT0 = 0,
        MENU_INIT1,
        MENU_MOVE0,
        MENU_MAX__,
    };

    enum eShopping {
        MOVE_INIT0 = 0,
        MOVE_MOVE0,
        MOVE_TERM0,
        MOVE_TERM1,
        MOVE_MAX__,
    };

    enum eRestore {
        RESTORE_INIT0 = 0,
        RESTORE_INIT1,
        RESTORE_MOVE0,
        RESTORE_MOVE1,
        RESTORE_MOVE2,
        RESTORE_MOVE3,
        RESTORE_DISP0,
        RESTORE_DISP1,
        RESTORE_TERM0,
        RESTORE_MAX__,
    };

    enum eR1Err {
        R1_ERR_INIT_0_ = 0,
        R1_ERR_MOVE_0_,
        R1_ERR_TERM_0_,
        R1_ERR_MAX____,
    };

    /// <summary>
    /// Background scroll distance per frame, read in Update.
    /// </summary>
    public float mBGSpeed = 1.0f;
    private GameObject mMenuObject;
    private GameObject mBG;
    private float mBGPosX;
    private GameObject mRestore;
    private GameObject mHitBan;

    private PlaySoundScript mBGM;

    //アザゼル差し替え
    private UISprite mAzazel;

    private UITweener[] mTweener; //トゥイーン

    /// <summary>
    /// The single popup slot shared by the shop, restore and error phases; each phase destroys it
    /// and nulls both fields before handing control on.
    /// </summary>
    private GameObject mWindowObject;
    private WindowBaseScript mWindowBaseScript;

    /// <summary>
    /// Set asynchronously by the purchase callbacks and polled in RESTORE_MOVE1.
    /// </summary>
    private bool mbSuccess;
    private bool mbFailed;

    private bool mbTryConnect;

    /// <summary>
    /// Ignored while input is blocked or outside the menu phase. A button whose name contains
    /// "item" opens the item shop; any other opens the character shop.
    /// </summary>
    public void PressMenuButton( GameObject _btn ) {
        if( mHitBan.activeSelf == false ) {
            if( mRNo0 == eRNo0.R0_MENU____ ) {
                if( _btn.name.IndexOf( "item" ) >= 0 ) {
                    mShopKind = eKind.KIND_ITEM;
                } else {
                    mShopKind = eKind.KIND_CHAR;
                }
                mRNo0 = eRNo0.R0_SELECT__;
                mRNo1 = 0;
                MenuManager.MenuSEDecide();
                mHitBan.SetActive( true );
            }
        }
    }

    /// <summary>
    /// From the menu, Back exits the screen; from the shop phase, it returns to the menu. btmp
    /// stays -1 for other phases, so no sound plays and input is not blocked.
    /// </summary>
    public void PressBackButton() {
        int btmp = -1;
        if( mHitBan.activeSelf == false ) {
            switch( mRNo0 ) {
                case eRNo0.R0_MENU____: mRNo0 = eRNo0.R0_TERM____; mRNo1 = 0; btmp = 1; break;
                case eRNo0.R0_SELECT__: mRNo0 = eRNo0.R0_MENU____; mRNo1 = 0; btmp = 1; break;
                default: break;
            }

            if( btmp != -1 ) {
                MenuManager.MenuSECancel();
                mHitBan.SetActive( true );
            }
        }
    }

    /// <summary>
    /// Restore can only start from the menu phase.
    /// </summary>
    public void PressRestoreButton() {
        if( mHitBan.activeSelf == false ) {
            if( mRNo0 == eRNo0.R0_MENU____ ) {
                mRNo0 = eRNo0.R0_RESTORE_;
                mRNo1 = 0;
                MenuManager.MenuSEDecide();
                mHitBan.SetActive( true );
            }
        }
    }

    void Init() {
    }

    /// <summary>
    /// Step 0 starts the fade to black, restores the banner and stops the BGM. Step 1 waits for the
    /// fade, then disposes any popup and leaves. Later steps do nothing, so the leave happens once.
    /// </summary>
    void Term() {
        switch( mRNo1 ) {
            case 0:
                mRNo1++;
                FadeManager.Set( Color.clear, Color.black, 0.5f );
                SysManager.CreateBanner();
        		if( mBGM != null ) {
        			mBGM.PlayStop();
        			mBGM = null;
        		}
                break;
        	case 1:
        		if( FadeManager.IsFinished() ) {
                    mRNo1++;
                    if( mWindowObject != null ) {
                        mWindowObject.SetActive( false );
                        Destroy( mWindowObject );
                        mWindowObject = null;
                        mWindowBaseScript = null;
                    }
                    if( mbTryConnect == true ) {
                        // After a retry request, the object destroys itself and sends SysManager
                        // back to BOOT instead of opening the mode-select menu.
                        gameObject.SetActive( false );
                        Destroy( gameObject );
                        SysManager.SetRNo( SysManager.eRNO.BOOT, SysManager.eRNO.BOOT );
                    } else {
            			SysManager.sUINo = MenuManager.eMENUUI.MENU_MODE_SEL_;
                        MenuManager.GotoNextUI(
                                gameObject,
                                MenuManager.eMENUUI.MENU_MODE_SEL_
                            );
                    }
        		}
        		break;
        	default:
        		break;
        }
    }

    /// <summary>
    /// Rewinds every tweener but plays forward only those in group 10.
    /// </summary>
    private void commonTweenInit() {
        foreach( UITweener obj in mTweener ) {
            obj.tweenFactor = 0;
            if( obj.tweenGroup == 10 ) {
                obj.enabled = true;
                obj.Play( true );
            }
        }
    }

    /// <summary>
    /// The coroutine starts once; WAIT idles until assetLoad sets R1_LOAD_TERM, and TERM then opens
    /// the menu.
    /// </summary>
    private void shopLoad() {
        switch( (eLoadR1)mRNo1 ) {
            case eLoadR1.R1_LAOD_INIT:
                mRNo1 = (int)eLoadR1.R1_LOAD_WAIT;
                StartCoroutine( assetLoad() );
                break;
            case eLoadR1.R1_LOAD_WAIT:
                break;
            case eLoadR1.R1_LOAD_TERM:
                mRNo0 = eRNo0.R0_MENU____;
                mRNo1 = 0;
                break;
        }
    }

    /// <summary>
    /// Opens, decodes and reads the atlas bundle, closes it, then applies the atlas to mAzazel.
    /// Every exit path stops the indicator and sets R1_LOAD_TERM, so a failed load still reaches
    /// the menu, just without the replaced sprite.
    /// </summary>
    private IEnumerator assetLoad() {
        string _name = "BG2_shopAtlas";
        string asset = "Menu/" + _name;

        SysManager.sLoadIndicator.SetLoadingIndicator();

        if( DLManager.ResourcesOpen( asset ) != DLSTAT.OK ) {
            DLManager.ResourcesClose( asset );
            SysManager.sLoadIndicator.StopLoadingIndicator();
            mRNo1 = (int)eLoadR1.R1_LOAD_TERM;
            yield break;
        }
        
        GameObject _obj = null;
        DLSTAT sta;
        // Yields one frame at a time while decoding reports PROGRESS.
        while( (sta = DLManager.ResourcesDecode( asset )) == DLSTAT.PROGRESS ) {
            yield return null;
        }

        // Reading is skipped after a decode error; otherwise sta then holds the read result
        // checked below.
        if( sta != DLSTAT.ERROR ) {
            while( (sta = DLManager.ResourcesRead<GameObject>( asset, _name, out _obj )) == DLSTAT.PROGRESS ) {
                yield return null;
            }
        }

        // Closed whether decode or read succeeded or failed.
        DLManager.ResourcesClose( asset );

        if( sta == DLSTAT.ERROR ) {
            SysManager.sLoadIndicator.StopLoadingIndicator();
            mRNo1 = (int)eLoadR1.R1_LOAD_TERM;
            yield break;
        }

        UIAtlas _atlas;
        // A non-error read that gives no object still assigns a null atlas to the sprite.
        if( _obj != null ) {
            _atlas = _obj.GetComponent<UIAtlas>();
        } else {
            _atlas = null;
        }

        if( mAzazel != null ) {
            //差し替え
            mAzazel.atlas = _atlas;
            mAzazel.spriteName = "shop_bg2";
            mAzazel.enabled = true;
        }

        SysManager.sLoadIndicator.StopLoadingIndicator();
        mRNo1 = (int)eLoadR1.R1_LOAD_TERM;
    }

    /// <summary>
    /// INIT0 shows the menu and uses goto to check the fade in the same frame. INIT1 waits for the
    /// fade, plays the intro tweens once and unblocks input. MOVE0 only watches the hardware back
    /// key.
    /// </summary>
    private void menuSelect() {
        switch( (eMenuSel)mRNo1 ) {
            case eMenuSel.MENU_INIT0:
                mRNo1 = (int)eMenuSel.MENU_INIT1;
                mMenuObject.SetActive( true );
                goto case eMenuSel.MENU_INIT1;
            case eMenuSel.MENU_INIT1:
                if( FadeManager.IsFinished() == true ) {
                    mRNo1 = (int)eMenuSel.MENU_MOVE0;
                    if( mbCommonInit == false ) {
                        commonTweenInit();
                        mbCommonInit = true;
                    }
        			if( mHitBan != null ) {
                        mHitBan.SetActive( false );
        			}
                }
                break;
            case eMenuSel.MENU_MOVE0:
                if( Application.platform == RuntimePlatform.Android ||
                    Application.platform == RuntimePlatform.WindowsEditor ) {
                    // The Escape key maps to Back only while input is unblocked and SysManager has
                    // not disabled Back.
                    if( mHitBan.activeSelf == false && SysManager.sBackDisable == false ) {
                        if( Input.GetKeyUp(KeyCode.Escape) ) {
                            PressBackButton();
                        }
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// INIT0 hides the menu and opens the shop prefab. The prefab must carry both WindowBaseScript
    /// and ShopContents; if either is missing, control returns to menu step 0, which shows the menu
    /// again.
    /// </summary>
    private void shopMove() {
        switch( (eShopping)mRNo1 ) {
            case eShopping.MOVE_INIT0:
                mRNo1 = (int)eShopping.MOVE_MOVE0;
                mMenuObject.SetActive( false );

                bool bOpenFailed = true;

                mWindowObject = Instantiate( Resources.Load("Menu/Prefabs/ShopContentsPrefab") ) as GameObject;
                if( mWindowObject != null ) {
                    mRNo1 = (int)eShopping.MOVE_MOVE0;
                    mWindowBaseScript = mWindowObject.GetComponent<WindowBaseScript>();
                    if( mWindowBaseScript != null ) {
                        ShopContents tmpShopContents = mWindowObject.GetComponent<ShopContents>();
                        if( tmpShopContents != null ) {
                            // The character shop lists CHARACTER_ items and also receives the menu
                            // manager; the item shop lists the four kinds grouped in
                            // eSHOPITEMKIND.
                            if( mShopKind == eKind.KIND_CHAR ) {
                                tmpShopContents.SetShopDispData( mShopKind, eDISP.DISP_LIST, eSHOPITEMKIND.CHARACTER_ );
                                tmpShopContents.SetMenuManager( mMenuManagerScript );
                            } else {
                                tmpShopContents.SetShopDispData( mShopKind, eDISP.DISP_LIST, eSHOPITEMKIND.RECOVERY__ | eSHOPITEMKIND.DOPING____ | eSHOPITEMKIND.AREAUNLOCK | eSHOPITEMKIND.ETC_______ );
                            }
                            bOpenFailed = false;
                            if( mHitBan != null ) {
                                // Input stays blocked while the shop window is open; MENU_INIT1
                                // releases it after the return to the menu.
                                mHitBan.SetActive( true );
                            }
                        }
                    }
                }
                if( bOpenFailed == true ) {
                    mRNo0 = eRNo0.R0_MENU____;
                    mRNo1 = 0;
                }
                break;
            case eShopping.MOVE_MOVE0:
                // Polls the shop window each frame until it reports closed.
                if( mWindowBaseScript.IsDead() == true ) {
                    mRNo1 = (int)eShopping.MOVE_TERM0;
                    mHitBan.SetActive( true );
                }
                break;
            // Destroys the shop window; menu step 0 then reactivates the menu object.
            case eShopping.MOVE_TERM0:
                mRNo0 = eRNo0.R0_MENU____;
                mRNo1 = 0;
                if( mWindowObject != null ) {
                    mWindowObject.SetActive( false );
                    Destroy( mWindowObject );
                    mWindowObject = null;
                    mWindowBaseScript = null;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Steps: ask for confirmation, start the store restore, wait for a callback, on success resync
    /// history with the server, show the result message, then return to the menu.
    /// </summary>
    private void restore() {
        switch( (eRestore)mRNo1 ) {
            case eRestore.RESTORE_INIT0:
                mWindowObject = Instantiate( Resources.Load("Menu/Prefabs/WindowLabelItemPrefab") ) as GameObject;
                if( mWindowObject != null ) {
                    mRNo1 = (int)eRestore.RESTORE_INIT1;
                    if( mHitBan != null ) {
                        mHitBan.SetActive( false );
                    }
                    WindowLabel tmpLabel = mWindowObject.GetComponent<WindowLabel>();
                    string str = Localization.Get("RESTORE_Q0");
                    tmpLabel.SetLabelString( str );
                    mWindowBaseScript = tmpLabel;
                    WindowLabelItem tmpItem = mWindowObject.GetComponent<WindowLabelItem>();
                    tmpItem.SetType( WindowLabelItem.eType.TYPE_ITEM2, WindowLabelItem.eDeadType.DEAD_DEC_ );
                } else {
                    mRNo0 = eRNo0.R0_MENU____;
                    mRNo1 = 0;
                }
                break;
            case eRestore.RESTORE_INIT1:
                if( mWindowBaseScript.IsDead() == true ) {
                    // A closed confirmation with a nonzero mFree goes back to the menu; a zero
                    // mFree starts the restore.
                    if( mWindowBaseScript.mFree != 0 ) {
                        mRNo0 = eRNo0.R0_MENU____;
                        mRNo1 = 0;
                    } else {
                        mRNo1 = (int)eRestore.RESTORE_MOVE0;
                    }
                    mWindowObject.SetActive( false );
                    Destroy( mWindowObject );
                    mWindowObject = null;
                    mWindowBaseScript = null;
                }
                break;
            case eRestore.RESTORE_MOVE0:
                // Flags are cleared first so a result from an earlier attempt is not taken as this
                // one.
                mbSuccess = mbFailed = false;
                mRNo1 = (int)eRestore.RESTORE_MOVE1;
                // Results arrive through the callbacks. MOVE1 checks success before failure, so if
                // both flags are set, success wins.
                SysManager.sIAB.StartRestore( buySuccessCallback, buyFailedCallback);
                SysManager.sLoadIndicator.SetLoadingIndicator();
                break;
            case eRestore.RESTORE_MOVE1:
                if( mbSuccess == true ) {
                    mRNo1 = (int)eRestore.RESTORE_MOVE2;
                } else if( mbFailed == true ) {
                    mRNo1 = (int)eRestore.RESTORE_DISP0;
                }
                break;
            // Clears history and makes the first HistoryProc call; MOVE3 keeps calling it until it
            // returns true.
            case eRestore.RESTORE_MOVE2:
                mRNo1 = (int)eRestore.RESTORE_MOVE3;
                SysManager.sNet.HistoryClear();
                SysManager.sNet.HistoryProc();
                break;
            case eRestore.RESTORE_MOVE3:
                if( SysManager.sNet.HistoryProc() == true ) {
                    // A network error after a store success still turns the outcome into a failure
                    // message.
                    if( SysManager.sNet.GetErrorCode() != NetScript.eERROR.NONE ) {
                        mbSuccess = false;
                    }
                    mRNo1 = (int)eRestore.RESTORE_DISP0;
                }
                break;
            case eRestore.RESTORE_DISP0:
                SysManager.sLoadIndicator.StopLoadingIndicator();
                mWindowObject = Instantiate( Resources.Load("Menu/Prefabs/WindowLabelPrefab") ) as GameObject;
                if( mWindowObject != null ) {
                    mRNo1 = (int)eRestore.RESTORE_DISP1;
                    WindowLabel tmpLabel = mWindowObject.GetComponent<WindowLabel>();
                    string str;
                    if( mbSuccess == true ) {
                        str = Localization.Get("RESTORE_END");
                    } else {
                        // A failure with ERRID shows ID_ERR; any other failure shows RESTORE_ERR.
                        if( SysManager.sNet.GetErrorCode() == NetScript.eERROR.ERRID ) {
                            str = Localization.Get("ID_ERR");
                        } else {
                            str = Localization.Get("RESTORE_ERR");
                        }
                    }
                    tmpLabel.SetLabelString( str );
                    tmpLabel.SetScrollBarValue( 0.0f );
                    mWindowBaseScript = tmpLabel;
                } else {
                    // If the result popup cannot be created, the message is skipped and the
                    // restore phase ends.
                    mRNo1 = (int)eRestore.RESTORE_TERM0;
                }
                break;
            case eRestore.RESTORE_DISP1:
                if( mWindowBaseScript.IsDead() == true ) {
                    mRNo1 = (int)eRestore.RESTORE_TERM0;
                    // Input stays blocked until MENU_INIT1 releases it.
                    mHitBan.SetActive( true );
                    mWindowObject.SetActive( false );
                    Destroy( mWindowObject );
                    mWindowObject = null;
                    mWindowBaseScript = null;
                }
                break;
            case eRestore.RESTORE_TERM0:
                mRNo0 = eRNo0.R0_MENU____;
                mRNo1 = 0;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// isRestore is ignored; the callback only raises the flag polled by restore().
    /// </summary>
    private void buySuccessCallback( bool isRestore) {
        mbSuccess = true;
    }

    private void buyFailedCallback() {
        mbFailed = true;
    }
    
    /// <summary>
    /// Replaces any leftover popup with the NET_ERR2 message, whose first button is labelled
    /// CONNECT. When the popup closes with mFree at 0, mbTryConnect is set so Term reboots. Both
    /// outcomes, and a failed instantiate, end in the exit phase.
    /// </summary>
    private void errDisp() {
        switch( (eR1Err)mRNo1 ) {
            case eR1Err.R1_ERR_INIT_0_:
                if( mWindowObject != null ) {
                    mWindowObject.SetActive( false );
                    Destroy( mWindowObject );
                    mWindowObject = null;
                    mWindowBaseScript = null;
                }
                mWindowObject = Instantiate( Resources.Load("Menu/Prefabs/WindowLabelItemPrefab") ) as GameObject;
                if( mWindowObject != null ) {
                    mRNo1 = (int)eR1Err.R1_ERR_MOVE_0_;
                    mHitBan.SetActive( true );

                    WindowLabel tmpLabel = mWindowObject.GetComponent<WindowLabel>();
                    string str = Localization.Get("NET_ERR2");
                    tmpLabel.SetLabelString( str );
                    WindowLabelItem tmpItem = mWindowObject.GetComponent<WindowLabelItem>();
                    tmpItem.SetButtonStr( 0, "CONNECT" );
                    mWindowBaseScript = tmpLabel;
                } else {
                    mRNo1 = (int)eR1Err.R1_ERR_TERM_0_;
                }
                break;
            case eR1Err.R1_ERR_MOVE_0_:
                if( mWindowBaseScript.IsDead() == true ) {
                    mRNo1 = (int)eR1Err.R1_ERR_TERM_0_;
                    if( mWindowBaseScript.mFree == 0 ) {
                        mbTryConnect = true;
                    }
                    mWindowObject.SetActive( false );
                    Destroy( mWindowObject );
                    mWindowObject = null;
                    mWindowBaseScript = null;
                }
                break;
            case eR1Err.R1_ERR_TERM_0_:
                mRNo0 = eRNo0.R0_TERM____;
                mRNo1 = 0;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Returns false if the asset is missing, is not a JSON object, or has a "shop_data" value that
    /// is not an array; otherwise it adds one SHOPINFO per row and returns true.
    /// </summary>
    public static bool ReadShopItemData( ref List<SHOPINFO> _info_w) {
        Dictionary<string,object>   dicTmp; 
        string                      path_w; 
        List<object>                list_w = null;

        path_w = "Menu/ShopDataTbl";
        TextAsset file = Resources.Load<TextAsset>( path_w );
        if( file == null ) {
	        return false;
	    }
        dicTmp = Json.Deserialize( file.text ) as Dictionary<string,object>;
        if( dicTmp == null ) {
            return false;
        }
        if( file != null ) {
            Resources.UnloadAsset( file );
            file = null;
        }

        // A key that is present but not an array yields null here, and so false.
        list_w = dicTmp["shop_data"] as List<object>;
        if( list_w == null ) {
            return false;
        }

        // idx counts rows from 0 and picks the list entry whose fields are filled.
        int idx = 0;
        foreach( List<object> o in list_w ) {
            _info_w.Add( new SHOPINFO());
            int inLdx = 0;
            // MiniJSON returns integers as long, so the id is unboxed as long before narrowing to
            // int. Columns are read in the order id, name_E, exp_E, name_I, exp_I, which differs
            // from the field declaration order.
            _info_w[idx].mID = (int)(long)o[inLdx++];
            _info_w[idx].mName_E = (string)o[inLdx++];
            _info_w[idx].mExp_E = (string)o[inLdx++];
            _info_w[idx].mName_I = (string)o[inLdx++];
            _info_w[idx].mExp_I = (string)o[inLdx++];
            ++idx;
        }
        return true;
    }
}
