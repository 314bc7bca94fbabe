/*
 * Runs the action-point recovery dialog as a per-frame state machine. Update dispatches on the
 * main phase mRNo0, and each handler steps through its own sub-phase held in the shared integer
 * mRNo1, which is reset to 0 whenever mRNo0 changes so the new handler begins at its first step.
 * The public Press* methods choose the next phase, and the hit-ban object also acts as a lock that
 * makes them ignore input until a handler turns it off. From the question screen the player can
 * use a recovery item, open the shop for recovery items, open the friend request window, or watch
 * an interstitial ad that grants an item. Child windows are loaded from Resources prefabs into
 * mWindowObject, watched through their WindowBaseScript until they report dead, and then
 * destroyed. Every handler except showadmob and term jumps to the terminal phase once the hosting
 * WindowSimple reports dead, and term frees any child window and the ad object.
 */
using System;
using UnityEngine;
using Ionic.Zlib;
using Ionic.Crc;
using Ionic.Zip;


public class ActRecover : MonoBehaviour
{
    /*----------------------------------------------------------------------------
        列挙型宣言
     *--------------------------------------------------------------------------*/

    //共通メインフェイズ番号
    private enum eRNo0
    {
        R0_QUESTION,			//アクションポイント回復質問
        R0_GO_Q_ITM,			//アイテム利用質問
        R0_GO_Q_SHP,			//ショップ利用質問
        R0_FRIEND__,			//フレンドリクエスト
        R0_ITEM_USE,			//アイテム使ってアクションポイント回復
        R0_SHOP____,			//ショップでアイテム購入
        R0_ADMOB___,			//アドモブ表示
        R0_TERM____,			//終了待ち
        R0_MAX_____,
    }

    //フレンドリクエストモード用
    private enum eR1Friend
    {
        R1_F_INIT0,	//フレンドリクエストウィンドウ表示指示
        R1_F_MOVE0,	//フレンドリクエストウィンドウ表示待ち
        R1_F_TERM0,	//フレンドリクエスト終了待ち
        R1_F_TERM_,
    }

    //アイテムモード用
    private enum eR1Item
    {
        R1_I_INIT0,	//アイテム使用
        /// <summary>
        /// Idles while the Finished panel waits for its OK button; PressFinishedOkButton moves the
        /// phase on to R1_I_TERM0.
        /// </summary>
        R1_I_MOVE0,	//
        R1_I_TERM0,	//終了
        /// <summary>
        /// Counts out the 0.4 s delay and then asks the host window to cancel.
        /// </summary>
        R1_I_TERM1,	//
        R1_I_TERM_,
    }

    //オンラインストアモード用
    private enum eR1Shop
    {
        R1_S_INIT0,	//オンラインストア表示指示
        R1_S_MOVE0,	//オンラインストア表示待ち
        R1_S_TERM0,	//オンラインストア終了
        R1_I_TERM_,
    }

    //admobモード用
    private enum eR1Admob
    {
        R1_A_INIT0,	//admob程確認
        R1_A_INIT1,	//admob程確認
        R1_A_MOVE0,	//admob表示
        /// <summary>
        /// TERM0 starts the 0.4 s delay, TERM1 waits it out and ends the dialog, TERM2 waits for
        /// network history processing after a reward, and TERM3 waits for the reward display to
        /// close.
        /// </summary>
        R1_A_TERM0,	//witch close
        R1_A_TERM1,	//
        R1_A_TERM2,	//
        R1_A_TERM3,	//
        R1_A_TERM_,
    }

    //クエスチョン表示モード用
    private enum eR1Question
    {
        R1_Q_INIT0,	//確認ウィンドウ表示
        /// <summary>
        /// Holds input locked until the host window's phase reaches WINDOW_R0_MOVE.
        /// </summary>
        R1_Q_INIT1,
        R1_Q_MOVE0,	//操作ボタン押下待ち
        R1_Q_TERM_,
    }

    //クエスチョン２表示モード用
    private enum eR1Question2
    {
        R1_Q2_INIT0,	//アイテム・ショップ移動選択表示
        R1_Q2_MOVE0,	//操作ボタン押下待ち
        R1_Q2_TERM0,	//次モードへ
        /// <summary>
        /// Waits 0.4 s, then acts on the choice stored in WindowSimple.mFree.
        /// </summary>
        R1_Q2_TERM1,	//次モードへ
        R1_Q2_TERM_,
    }

    /// <summary>
    /// Set through SetRecoverKind and read once in Start to pick the question text key: RCVY_Q for
    /// KIND_RCVR_Q__, NO_LIFE otherwise.
    /// </summary>
    public enum eKind
    {
        KIND_RCVR_Q__,				//回復質問から
        KIND_RCVR_NO_,				//アクション回復せずに
        KIND_RCVR_MAX,				///////////////
    }

    /*----------------------------------------------------------------------------
        変数宣言
     *--------------------------------------------------------------------------*/

    private WindowSimple mWindowSimple = null;

    private eRNo0 mRNo0;                          //共通メインフェイズ番号
    /// <summary>
    /// Sub-phase shared by all handlers, cast to whichever eR1 enum matches the current mRNo0. It
    /// must go back to 0 whenever mRNo0 changes, because every handler's first step has value 0.
    /// </summary>
    private int mRNo1;                          //処理フェイズ保持用
    private eKind mKind;                            //ウィンドウを呼ぶ機構

    private GameObject mQuestion = null;
    private GameObject mQuestion2 = null;
    /// <summary>
    /// mItemNum shows the ITEM_LIFE__ count and mItem1Num the ITEM_LIFE_1 count; question refreshes
    /// both each time it is shown.
    /// </summary>
    private UILabel mItemNum = null;
    private UILabel mItem1Num = null;
    private UILabel mQ2Text = null;
    private UILabel mNowText = null;
    private GameObject mFinished = null;
    /// <summary>
    /// Full-screen blocker. While it is active, every Press* method returns at once, so each
    /// accepted press sets it and the handlers clear it when input may resume.
    /// </summary>
    private GameObject mHitBan = null;
    private GameObject mPanel = null;
    private GameObject mFrame = null;

    /// <summary>
    /// mTimer accumulates Time.deltaTime until it passes mWaitTime, which gives the 0.4 s pauses in
    /// the closing steps of question2, useItem and showadmob.
    /// </summary>
    private float mTimer;									//タイムカウンタ
    private float mWaitTime;									//タイム格納用
    /// <summary>
    /// Item that useItem consumes: ITEM_LIFE__ restores 5 points and any other kind restores 1.
    /// </summary>
    SysManager.eITEMKIND mItemKind;

    /// <summary>
    /// Holds at most one child prefab at a time (friend window, shop or reward display). Either the
    /// handler that created it or term destroys it.
    /// </summary>
    GameObject          mWindowObject = null;		            //子供ウィンドウオブジェクト
    WindowBaseScript    mWindowBaseScript = null;               //子供ウィンドウスクリプト

    /// <summary>
    /// Created in Start and destroyed once the ad closes or in term. When it is null, showadmob
    /// skips straight to its closing steps.
    /// </summary>
    AdmobInterstitial   mAdmobInterstitial = null;              //アドモブ独自

    //報酬獲得専用
    ChallengeMode.PRIZEINFO mInfoItem;

    /*--------------------------------------------------------------------------*
        開始
     *--------------------------------------------------------------------------*/
    void Start()
    {
        mRNo1 = 0;

        bool    chk_continue = false;

        // If any of these references is missing, the dialog goes straight to the terminal phase,
        // so none of the handlers that use them ever run.
        if ( null == mHitBan
        || null == mQuestion
        || null == mWindowSimple
        || null == mPanel
        || null == mFrame
        || null == mItemNum
        || null == mItem1Num
        || null == mQ2Text
        || null == mFinished )
        {
            chk_continue = true;
        }

        if ( chk_continue ){
            mRNo0 = eRNo0.R0_TERM____;
            return;
        }

        mRNo0 = eRNo0.R0_QUESTION;			//メインモードリセット＞クエスチョン
        // The blocker stays on until question's R1_Q_INIT1 sees the host window ready.
        mHitBan.SetActive( true );            //リセット全域

        mItemKind = SysManager.eITEMKIND.ITEM_LIFE__;
        string      tmp_text;
        GameObject tmp_go;
        UILabel tmp_label;

        // mKind must already be set by SetRecoverKind when Start runs, because the key is chosen
        // only here.
        if ( eKind.KIND_RCVR_Q__ == mKind  ){
            tmp_text = "RCVY_Q";
        } else {
            tmp_text = "NO_LIFE";
        }

        // Writes the key and its resolved string to UILocalize and also puts the string directly
        // into the label's text.
        tmp_go = mQuestion.transform.FindChild("str").gameObject;
        if ( null != tmp_go ){
            UILocalize      tmp_localize;
            tmp_localize = tmp_go.GetComponent<UILocalize>();
            if ( null != tmp_localize ){
                tmp_localize.key = tmp_text;

                string  work;

                work = Localization.Get( tmp_localize.key );
                tmp_localize.value = work;
                tmp_label = tmp_go.GetComponent<UILabel>();
                if ( null != tmp_label ){
                    tmp_label.text = work;
                }

            }
        }

        // Shows the upper limit ciACT_MAX beside the current point count.
        tmp_go = this.transform.Find("Panel/bg/Question/data/max").gameObject;
        if ( null != tmp_go ){
            tmp_label = tmp_go.GetComponent<UILabel>();
            if ( null != tmp_label ){
                tmp_label.text = SysManager.ciACT_MAX.ToString();
            }
        }

        //画面表示
        setNowActPoint();

        //admob初期化
        mAdmobInterstitial = null;
        // The ad object is created up front, so showadmob can call IsLoaded on it as soon as the
        // ad button is pressed.
        GameObject          tmp_admob_go = Instantiate(Resources.Load("Common/Prefabs/AdmobInterstitial")) as GameObject;
        mAdmobInterstitial = tmp_admob_go.GetComponent<AdmobInterstitial>();

        //報酬データ
        mInfoItem.mKind = 1;
        // Reward entry handed to the reward display in showadmob. The item actually added there is
        // one ITEM_LIFE_1.
        mInfoItem.mPtr  = 7;
        mInfoItem.mNum  = 1;
        mInfoItem.padding = -1;

        return;
    }

    /*--------------------------------------------------------------------------*
        起床
     *--------------------------------------------------------------------------*/
    void Awake()
    {
        // Caches child objects and labels by hierarchy path before Start checks them, so these
        // paths must match the prefab's layout.
        mPanel      = this.transform.Find("Panel").gameObject;
        mFrame      = this.transform.Find("frame").gameObject;
        mQuestion   = this.transform.Find("Panel/bg/Question").gameObject;
        mQuestion2  = this.transform.Find("Panel/bg/Question2").gameObject;
        mFinished   = this.transform.Find("Panel/bg/Finished").gameObject;
        mHitBan     = this.transform.Find("Panel/hit_ban").gameObject;

        GameObject  tmp_go;
        tmp_go = this.transform.Find("Panel/bg/Question/act/num").gameObject;
        if (null != tmp_go){
            mItemNum = tmp_go.GetComponent<UILabel>();
        }
        tmp_go = this.transform.Find("Panel/bg/Question/act1/num").gameObject;
        if (null != tmp_go){
            mItem1Num = tmp_go.GetComponent<UILabel>();
        }

        tmp_go = this.transform.Find("Panel/bg/Question2/str").gameObject;
        if (null != tmp_go){
            mQ2Text = tmp_go.GetComponent<UILabel>();
        }

        tmp_go = this.transform.Find("Panel/bg/Question/data/now").gameObject;
        if (null != tmp_go){
            mNowText = tmp_go.GetComponent<UILabel>();
        }

        // The WindowSimple on the same object supplies the state the handlers read: IsDead,
        // mBaseRNo0 and mFree.
        mWindowSimple = this.GetComponent<WindowSimple>();

        return;
    }

    /*--------------------------------------------------------------------------*
        更新
     *--------------------------------------------------------------------------*/
    void Update()
    {
        // R0_GO_Q_ITM and R0_GO_Q_SHP share question2, which reads mRNo0 to tell them apart. Any
        // unknown phase is forced to the terminal phase.
        switch (mRNo0)
        {
            case eRNo0.R0_QUESTION:		question();  break;
            case eRNo0.R0_GO_Q_ITM:      question2(); break;
            case eRNo0.R0_GO_Q_SHP:      question2(); break;
            case eRNo0.R0_FRIEND__:     friendReq(); break;
            case eRNo0.R0_ITEM_USE:     useItem(); break;
            case eRNo0.R0_SHOP____:     shopping(); break;
            case eRNo0.R0_ADMOB___:     showadmob(); break;
                case eRNo0.R0_TERM____:		term(); break;
            default:
                mRNo0 = eRNo0.R0_TERM____;
                mRNo1 = 0;
                break;
        }
        return;
    }

    /*--------------------------------------------------------------------------*
        回復方法　選択処理
     *--------------------------------------------------------------------------*/
    public void SetRecoverKind( eKind kind_w = 0 )
    {
        // The default argument 0 is KIND_RCVR_Q__.
        mKind = kind_w;

        return;
    }

    public void PressItemButton()
    {
        if ( mHitBan.activeSelf )
        {
            return;
        }

        MenuManager.MenuSEDecide();

        // With zero or fewer ITEM_LIFE__ items, the second question offers the shop instead.
        // mItemKind is set only on the item branch.
        if (SysManager.GetItems(SysManager.eITEMKIND.ITEM_LIFE__) <= 0)
        {
            //アイテムのアイテム所持数ゼロならショップを推進
            mRNo0 = eRNo0.R0_GO_Q_SHP;
            mRNo1 = 0;

        }
        else {
            //アイテムがあったらアイテムを使えば良いじゃない
            mRNo0 = eRNo0.R0_GO_Q_ITM;
            mRNo1 = 0;

            mItemKind = SysManager.eITEMKIND.ITEM_LIFE__;
        }

        mHitBan.SetActive(true);

    }

    public void PressItem1Button() {
        int     work;
        if (mHitBan.activeSelf)
        {
            return;
        }
        work = SysManager.GetItems(SysManager.eITEMKIND.ITEM_LIFE_1);
        // With no ITEM_LIFE_1 the press is ignored: no decide sound plays and input is not locked.
        if (0 >= work) {
            return;
        }

        //Miracle所持して時にアクションポイントを回復できる
        mRNo0 = eRNo0.R0_GO_Q_ITM;
        mRNo1 = 0;

        mItemKind = SysManager.eITEMKIND.ITEM_LIFE_1;

        MenuManager.MenuSEDecide();

        mHitBan.SetActive(true);

    }

    public void PressFaceBookButton()
    {
        if (mHitBan.activeSelf)
        {
            return;
        }


        MenuManager.MenuSEDecide();
        // Opens the friend request flow.
        mRNo0 = eRNo0.R0_FRIEND__;
        mRNo1 = 0;


        mHitBan.SetActive(true);

        return;
    }


    public void PressFinishedOkButton()
    {
        if (mHitBan.activeSelf)
        {
            return;
        }


        // Changes only the sub-phase, advancing useItem to its closing delay. The press gets
        // through because useItem's R1_I_INIT0 cleared the blocker.
        mRNo1 = (int)eR1Item.R1_I_TERM0;

        mHitBan.SetActive(true);

        return;
    }


    public void PressQuestion2Button( GameObject _object )
    {
        if (mHitBan.activeSelf)
        {
            return;
        }

        MenuManager.MenuSEDecide();

        // A button whose name contains "ok" anywhere sets mFree to 0 (accept). Any other name, for
        // example one where IndexOf("ok") gives -1, sets 1, and question2 then goes back to the
        // first question.
        if (0 <= _object.name.IndexOf("ok"))
        {
            mWindowSimple.mFree = 0;
        }
        else
        {
            mWindowSimple.mFree = 1;
        }
        // R1_Q2_TERM0 starts the 0.4 s delay before the choice is acted on.
        mRNo1 = (int)eR1Question2.R1_Q2_TERM0;

        mHitBan.SetActive(true);

        return;
    }

    public void PressAdmobButton()
    {
        if (mHitBan.activeSelf)
        {
            return;
        }

        MenuManager.MenuSEDecide();
        mRNo0 = eRNo0.R0_ADMOB___;			//アドモブ表示処理
        mRNo1 = 0;

        mHitBan.SetActive(true);

        return;
    }

    /*--------------------------------------------------------------------------*
        終端処理
     *--------------------------------------------------------------------------*/
    private void term()
    {
        // Case 0 runs once: it frees the child window and the ad object and raises mRNo1 to 1, so
        // later frames fall to default and do nothing.
        switch ( mRNo1 ){
            case 0:
                mRNo1++;
                if ( null != mWindowObject ){
                    mWindowObject.SetActive(false);     //非アクティブにして
                    Destroy( mWindowObject );           //破棄する
                    mWindowObject = null;
                    mWindowBaseScript = null;
                }
                if (mAdmobInterstitial)
                {
                    //adverで使用したGameObjectごと削除
                    Destroy(mAdmobInterstitial.gameObject);
                    mAdmobInterstitial = null;
                }
                break;
            default:
                break;
        }

        return;
    }

    /// <summary>
    /// Called from Start and every time the first question is shown, so changes made meanwhile,
    /// such as shop purchases, show up when the question returns.
    /// </summary>
    void setNowActPoint() {
        if ( null != mNowText ) {
            mNowText.text = SysManager.sActPoint.ToString();
        }
    }
    

    /*--------------------------------------------------------------------------*
        回復クエスチョン
     *--------------------------------------------------------------------------*/
    private void question()
    {
        // If the host window has died, jump to the terminal phase with input locked. question2,
        // friendReq, useItem and shopping begin with the same check.
        if ( null != mWindowSimple ){
            if ( mWindowSimple.IsDead() ){
                mRNo0   = eRNo0.R0_TERM____;        //メインモードヘ<RETURN  覚醒させて貰えた時の処理
                mRNo1   = 0;
                mHitBan.SetActive(true);
                return ;                            //帰還は代理スクリプトが
            }
        }

        switch ( mRNo1 ){
            case (int)eR1Question.R1_Q_INIT0:      //確認ウィンドウ表示
                mRNo1 = (int)eR1Question.R1_Q_INIT1;
                mQuestion.SetActive( true );
                mQuestion2.SetActive( false );
                mFinished.SetActive( false );
                mHitBan.SetActive( true );
                mPanel.SetActive( true );
                mFrame.SetActive( true );
                // Item counts are re-read here, so anything bought in the shop appears when the
                // shop flow returns to this question.
                int     work;
                work = SysManager.GetItems(SysManager.eITEMKIND.ITEM_LIFE__);
                mItemNum.text = work.ToString();
                work = SysManager.GetItems(SysManager.eITEMKIND.ITEM_LIFE_1);
                mItem1Num.text = work.ToString();

                //現在アクションポイント
                setNowActPoint();

                break;
            case (int)eR1Question.R1_Q_INIT1:    // /////
                // Input stays locked until the host window's phase reaches WINDOW_R0_MOVE or
                // later. After that this handler idles in R1_Q_MOVE0 until a Press* method changes
                // the phase.
                if (mWindowSimple.mBaseRNo0 >= WindowSimple.eRNo0.WINDOW_R0_MOVE)
                {
                    mRNo1++;

                    mHitBan.SetActive(false);
                }
                break;
            case (int)eR1Question.R1_Q_MOVE0:       //操作ボタン押下待ち
                //押下パス
                break;
        }

        return ;
    }

    /*--------------------------------------------------------------------------*
        回復クエスチョン２
     *--------------------------------------------------------------------------*/
    private void question2()
    {
        if ( null != mWindowSimple ){
            if ( mWindowSimple.IsDead() ){
                mRNo0   = eRNo0.R0_TERM____;        //メインモードヘ<RETURN  覚醒させて貰えた時の処理
                mRNo1   = 0;
                mHitBan.SetActive(true);
                return ;                            //帰還は代理スクリプトが
            }
        }

        switch ( mRNo1 ){
            case (int)eR1Question2.R1_Q2_INIT0:     //確認ウィンドウ２表示
                mRNo1 = (int)eR1Question2.R1_Q2_MOVE0;
                mQuestion.SetActive( false );
                mQuestion2.SetActive( true );
                mFinished.SetActive( false );

                // Input is unlocked so the player can answer through PressQuestion2Button.
                mHitBan.SetActive( false );
                string      tmp_text;
                // mRNo0 still holds R0_GO_Q_ITM or R0_GO_Q_SHP here, and that choice selects the
                // message key.
                if ( eRNo0.R0_GO_Q_ITM == mRNo0 ){
                    tmp_text = "USE_ITEM_HP";
                } else {
                    tmp_text = "GO_SHOP_Q";
                }
                mQ2Text.text = Localization.Get( tmp_text);
                break;
            case (int)eR1Question2.R1_Q2_MOVE0:     //操作ボタン押下待ち
                //押下パス
                break;
            case (int)eR1Question2.R1_Q2_TERM0:     //次のモードへ
                mRNo1 = (int)eR1Question2.R1_Q2_TERM1;
                mTimer = 0.0f;
                mWaitTime = 0.4f;
                break;
            case (int)eR1Question2.R1_Q2_TERM1:    //
                // Example: at 60 frames per second deltaTime is about 0.0167, so mTimer passes 0.4
                // after 25 frames.
                mTimer += Time.deltaTime;
                if (mTimer > mWaitTime)
                {
                    // mFree 0 (an "ok" button) proceeds to the shop or to item use, depending on
                    // which question was shown. Any other value goes back to the first question.
                    if ( 0 == mWindowSimple.mFree ){
                        if ( eRNo0.R0_GO_Q_SHP == mRNo0 ){
                            mRNo0   = eRNo0.R0_SHOP____;      //オンラインストア
                        } else {
                            mRNo0   = eRNo0.R0_ITEM_USE;        //アイテム利用
                        }
                    } else {
                        mRNo0   = eRNo0.R0_QUESTION;        //クエスチョンへ戻る
                    }
                    mRNo1 = 0;
                }
                break;
        }

        return ;
    }

    /*--------------------------------------------------------------------------*
        フレンドリクエスト呼出
     *--------------------------------------------------------------------------*/
    private void friendReq()
    {
        if ( null != mWindowSimple ){
            if ( mWindowSimple.IsDead() ){
                mRNo0   = eRNo0.R0_TERM____;        //メインモードヘ<RETURN  覚醒させて貰えた時の処理
                mRNo1   = 0;
                mHitBan.SetActive(true);
                return ;                            //帰還は代理スクリプトが
            }
        }

        switch ( mRNo1 ){
            case (int)eR1Friend.R1_F_INIT0:				//フレンドリクエストウィンドウ表示指示
                mQuestion.SetActive( false );
                mQuestion2.SetActive( false );
                mFinished.SetActive( false );
                mHitBan.SetActive( true );

                // chk_fail stays true unless both the prefab and its WindowBaseScript exist. On
                // failure the dialog goes back to the first question instead of waiting on a
                // window that is not there.
                bool    chk_fail = true;

                mWindowObject = Instantiate(Resources.Load("Menu/Prefabs/FriendDispPrefab")) as GameObject;
                if ( null != mWindowObject ){
                    mRNo1 = (int)eR1Friend.R1_F_MOVE0;			//
                    mWindowBaseScript = mWindowObject.GetComponent<WindowBaseScript>();
                    if( null != mWindowBaseScript ){
                        chk_fail = false;
                        //操作不能に（画面全体をブロック）
                        if ( null != mHitBan ){
                            mHitBan.SetActive( true );
                        }
                    }
                }

                if ( chk_fail ){
                    mRNo0 = eRNo0.R0_QUESTION;          //クエスチョンへ戻る＝＝不正な場合には通常動作へ戻す
                    mRNo1 = 0;
                } else {
                    // The dialog's own panel is hidden while the friend window is up and shown
                    // again once that window reports dead.
                    mPanel.SetActive( false );
                }
                break;
            case (int)eR1Friend.R1_F_MOVE0:						//フレンドリクエストウィンドウ表示待ち
                if ( mWindowBaseScript.IsDead() ){
                    mRNo1 = (int)eR1Friend.R1_F_TERM0;			//
                    mPanel.SetActive( true );
                }
                break;
            case (int)eR1Friend.R1_F_TERM0:						//フレンドリクエスト終了待ち
                // Destroys the friend window and returns to the first question, whose R1_Q_INIT0
                // re-shows the panel and frame.
                if ( null != mWindowObject ){
                    mRNo0   = eRNo0.R0_QUESTION;          //クエスチョンへ戻る
                    mRNo1   = 0;

                    mWindowObject.SetActive(false);     //非アクティブにして
                    Destroy( mWindowObject );           //破棄する
                    mWindowObject = null;
                    mWindowBaseScript = null;
                }
                break;
        }
        return ;
    }

    /*--------------------------------------------------------------------------*
        回復処理　アイテムを使う
     *--------------------------------------------------------------------------*/
    private void useItem()
    {
        if ( null != mWindowSimple ){
            if ( mWindowSimple.IsDead() ){
                mRNo0   = eRNo0.R0_TERM____;        //メインモードヘ<RETURN  覚醒させて貰えた時の処理
                mRNo1   = 0;
                mHitBan.SetActive(true);
                return ;                            //帰還は代理スクリプトが
            }
        }

        switch ( mRNo1 ){
            case (int)eR1Item.R1_I_INIT0:            //アイテム使用
                mRNo1 = (int)eR1Item.R1_I_MOVE0;
                // The blocker is lowered so that PressFinishedOkButton can be accepted.
                mHitBan.SetActive( false );
                mQuestion.SetActive( false );
                mQuestion2.SetActive( false );
                mFinished.SetActive( true );

                //ここでアイテム消費とHP回復さ～
                if ( SysManager.SubItems (mItemKind, 1 ) ){
                    if ( SysManager.eITEMKIND.ITEM_LIFE__ == mItemKind ){
                        SysManager.AddActPoint( 5 );
                    } else {
                        SysManager.AddActPoint( 1 );
                    }
                    SysManager.SaveVar(true);
                }
                break;
            case (int)eR1Item.R1_I_MOVE0:           //
                //操作ボタンタッチ
                break;
            case (int)eR1Item.R1_I_TERM0:           //終了
                mRNo1 = (int)eR1Item.R1_I_TERM1;
                mTimer = 0.0f;                          //タイマーリセット
                mWaitTime = 0.4f;                           //反応した色を保つ時間
                break;
            case (int)eR1Item.R1_I_TERM1:           //
                    mTimer += Time.deltaTime;   //タイマー更新
                // After the delay the dialog moves to its terminal phase and asks the host window
                // to cancel, unless that window has already died.
                if (mTimer > mWaitTime) {           //変化時間まで来たらオワリ
                    mRNo0 = eRNo0.R0_TERM____;      //中枢番号クリア
                    mRNo1 = 0;
                    if ( false == mWindowSimple.IsDead() ) {
                        mWindowSimple.WindowCanceled();
                    }
                }
                break;
        }
        return ;
    }

    /*--------------------------------------------------------------------------*
        回復処理　オンラインストアを使う
     *--------------------------------------------------------------------------*/
    private void shopping()
    {
        if ( null != mWindowSimple ){
            if ( mWindowSimple.IsDead() ){
                mRNo0   = eRNo0.R0_TERM____;        //メインモードヘ<RETURN  覚醒させて貰えた時の処理
                mRNo1   = 0;
                mHitBan.SetActive(true);
                return ;                            //帰還は代理スクリプトが
            }
        }

        switch ( mRNo1 ){
            case (int)eR1Shop.R1_S_INIT0:				//オンラインストア表示指示
                bool    chk_fail = true;

                // The shop needs both WindowBaseScript and ShopContents, and it is set to show a
                // list of RECOVERY__ items before it appears.
                mWindowObject = Instantiate(Resources.Load("Menu/Prefabs/ShopContentsPrefab")) as GameObject;
                if ( null != mWindowObject ){
                    mRNo1 = (int)eR1Shop.R1_S_MOVE0;			//
                    mWindowBaseScript = mWindowObject.GetComponent<WindowBaseScript>();
                    if ( null != mWindowBaseScript ){
                        ShopContents        tmp_shop;
                        tmp_shop = mWindowObject.GetComponent<ShopContents>();
                        if ( null != tmp_shop ){
                            tmp_shop.SetShopDispData(ShopMode.eKind.KIND_ITEM, ShopMode.eDISP.DISP_LIST, ShopMode.eSHOPITEMKIND.RECOVERY__,3);
                            chk_fail = false;

                            //操作不能に（画面全体をブロック）
                            if ( null != mHitBan ){
                                mHitBan.SetActive( true );
                            }
                        }
                    }
                }

                if ( chk_fail ){
                    mRNo0 = eRNo0.R0_QUESTION;          //クエスチョンへ戻る＝＝不正な場合には通常動作へ戻す
                    mRNo1 = 0;
                } else {
                    // Panel and frame are hidden during the shop. question's R1_Q_INIT0 turns them
                    // back on after R1_S_TERM0 returns there.
                    mPanel.SetActive( false );
                    mFrame.SetActive( false );
                }
                break;
            case (int)eR1Shop.R1_S_MOVE0:						//オンラインストア表示待ち
                // Input is locked again when the shop closes and stays locked until the returned
                // question screen is ready.
                if ( mWindowBaseScript.IsDead() ){
                    mRNo1 = (int)eR1Shop.R1_S_TERM0;			//
                    mHitBan.SetActive( true );
                }
                break;
            case (int)eR1Shop.R1_S_TERM0:						//オンラインストア終了
                mRNo0 = eRNo0.R0_QUESTION;          //クエスチョンへ戻る
                mRNo1 = 0;

                if ( null != mWindowObject ) {
                    mWindowObject.SetActive(false);     //非アクティブにして
                    Destroy( mWindowObject );           //破棄する
                    mWindowObject = null;
                    mWindowBaseScript = null;
                }

                break;
        }
        return ;
    }

    /*--------------------------------------------------------------------------*
        adMob表示
     *--------------------------------------------------------------------------*/
    private void showadmob()
    {
        // This handler does not check the host window first; instead its own closing steps cancel
        // that window.
        switch ( mRNo1 ){
            case (int)eR1Admob.R1_A_INIT0:			//admob初期化
                mRNo1 = (int)eR1Admob.R1_A_INIT1;
                mHitBan.SetActive( true );

                // Without an ad object the flow skips straight to the closing delay and then ends
                // the dialog.
                if ( null == mAdmobInterstitial ){      //確保チェック
                    mRNo1 = (int)eR1Admob.R1_A_TERM0;
                }
                break;
            case (int)eR1Admob.R1_A_INIT1:              //admobデータロード後表示
                // Shows the ad if it has loaded; otherwise returns to the question so input is unblocked.
                if ( mAdmobInterstitial.IsLoaded() ){
                    mRNo1   = (int)eR1Admob.R1_A_MOVE0;
                    mAdmobInterstitial.Show();
                } else {
                    mRNo0   = eRNo0.R0_QUESTION;        //クエスチョンへ戻る
                    mRNo1   = 0;
                }
                break;
            case (int)eR1Admob.R1_A_MOVE0:
                // IsClose is polled every frame while the ad is showing. The ad object is
                // destroyed as soon as the ad closes, so term finds nothing left to free.
                if ( mAdmobInterstitial.IsClose() ){
                    //アドモブ解放
                    if (mAdmobInterstitial)
                    {
                        //adverで使用したGameObjectごと削除
                        Destroy(mAdmobInterstitial.gameObject);
                        mAdmobInterstitial = null;
                    }

                    //admobが終了したらここ
                    //報酬を与える(でないと何度でも報酬を与える事が出来る)
                    SysManager.sRewardCount++;
                    //一回以上見たら報酬をあげる
                    if (SysManager.sRewardCount >= 1)
                    {
                        //報酬を与え演出(Miracle)
                        mRNo1 = (int)eR1Admob.R1_A_TERM2;
                        SysManager.sRewardCount = 0;

                        mPanel.SetActive(false);
                        mFrame.SetActive( false );

                        // If the reward display and its ChallengeGetItemDisp both exist, one
                        // ITEM_LIFE_1 is added (saved only if AddItems succeeds) and network
                        // history processing starts behind a loading indicator. The inner break
                        // then leaves the switch with the phase at R1_A_TERM2 and the panel
                        // hidden. If any of these steps fails, control falls through to R1_A_TERM0
                        // below, which restores the panel and frame.
                        mWindowObject = Instantiate(Resources.Load("Menu/Prefabs/Challenge/GetItemDispPrefab")) as GameObject;
                        if (null != mWindowObject)
                        {
                            mWindowBaseScript = mWindowObject.GetComponent<WindowBaseScript>();
                            if (null != mWindowBaseScript)
                            {
                                ChallengeGetItemDisp Tmp = mWindowObject.GetComponent<ChallengeGetItemDisp>();
                                if (null != Tmp)
                                {
                                    Tmp.GetItemListAdd(0, mInfoItem);

                                    if (SysManager.AddItems(SysManager.eITEMKIND.ITEM_LIFE_1, 1))
                                    {
                                        SysManager.SaveVar(true);
                                    }

                                    SysManager.sLoadIndicator.SetLoadingIndicator();

                                    SysManager.sNet.HistoryClear();
                                    SysManager.sNet.HistoryProc();
                                    break;
                                }
                            }
                        }
                    }

                    mRNo1 = (int)eR1Admob.R1_A_TERM0;

                    mPanel.SetActive( true );
                    mFrame.SetActive(true);
                }
                break;
            case (int)eR1Admob.R1_A_TERM0:					//終端処理
                // R1_A_TERM0 and R1_A_TERM1 are the same 0.4 s closing delay used in useItem, and
                // they end the dialog whether or not a reward was shown.
                mRNo1 = (int)eR1Admob.R1_A_TERM1;					//
                mTimer = 0.0f;
                mWaitTime = 0.4f;
                break;
            case (int)eR1Admob.R1_A_TERM1:					//
                    mTimer += Time.deltaTime; //タイマー更新
                if ( mTimer > mWaitTime ){           //変化時間まで来たらオワリ
                    if ( false == mWindowSimple.IsDead() ) {
                        mWindowSimple.WindowCanceled();
                    }
                    mHitBan.SetActive( false );
                    mRNo0   = eRNo0.R0_TERM____;      //メインモードへ戻る
                    mRNo1   = 0;
                }
                break;
            case (int)eR1Admob.R1_A_TERM2:
                // HistoryProc is called every frame until it returns true, and only then is the
                // loading indicator stopped.
                if (!SysManager.sNet.HistoryProc())
                {
                    break;
                }
                SysManager.sLoadIndicator.StopLoadingIndicator();
                mRNo1 = (int)eR1Admob.R1_A_TERM3;
                break;

            case (int)eR1Admob.R1_A_TERM3:
                // Once the player closes the reward display, it is destroyed and the flow rejoins
                // the closing delay with the panel and frame visible again.
                if (mWindowBaseScript.IsDead())
                {
                    if (null != mWindowObject)
                    {
                        mWindowObject.SetActive(false);     //非アクティブにして
                        Destroy(mWindowObject);             //破棄する
                        mWindowObject = null;
                        mWindowBaseScript = null;
                    }

                    mRNo1 = (int)eR1Admob.R1_A_TERM0;
                    mPanel.SetActive(true);
                    mFrame.SetActive(true);
                }
                break;
        }

        return ;
    }
}
