/*
 * Shows one challenge's details: clear rule and time, act cost, enemy icon with markers, control
 * settings and reward text. The player can pick up to five of each of three items, then start,
 * cancel or detour to a shop. SetDispData supplies the data that Start turns into text, and Awake
 * caches the UI objects beforehand. Update drives two state levels: mRNo0 picks between running
 * and terminating, and mRNo1 steps through opening, idling, the buy prompt, the shop window and a
 * 0.4 s delay before the window is cancelled. mHitBan gates input: each tap handler ignores taps
 * while it is active.
 */
using UnityEngine;

public class ChallengeContentsDisp : MonoBehaviour
{
  // アイテム数
  private const short cITEM_CNT_MAX = 5;

  // 各ステートの戻り値
  private enum eRNo0
  {
    R0_MOVE0,
    R0_TERM0,
  };
  /// <summary>
  /// R0_MOVE0 runs contentsDispMove each frame; R0_TERM0 runs term.
  /// </summary>
  private eRNo0 mRNo0;
  private enum eRNo1
  {
    /// <summary>
    /// Waits for the window to open, then shows the contents.
    /// </summary>
    R1_INIT0,
    /// <summary>
    /// Idle state that refreshes remaining item counts every frame.
    /// </summary>
    R1_MOVE0,
    /// <summary>
    /// Switches from the contents to the buy prompt.
    /// </summary>
    R1_MOVE1,
    /// <summary>
    /// Waits for a button on the buy prompt.
    /// </summary>
    R1_MOVE2,
    /// <summary>
    /// Starts the 0.4 s delay after a prompt answer.
    /// </summary>
    R1_MOVE3,
    /// <summary>
    /// When the delay ends, goes to the shop or back to INIT0.
    /// </summary>
    R1_MOVE4,
    /// <summary>
    /// Creates and sets up the shop window.
    /// </summary>
    R1_SHOP0,
    /// <summary>
    /// Waits for the shop window to report dead.
    /// </summary>
    R1_SHOP1,
    /// <summary>
    /// Destroys the shop window.
    /// </summary>
    R1_SHOP2,
    /// <summary>
    /// Starts the 0.4 s delay before closing.
    /// </summary>
    R1_TERM0,
    /// <summary>
    /// When the delay ends, cancels the window.
    /// </summary>
    R1_TERM1,
    R1_TERM2,
  };
  private eRNo1 mRNo1;

  // オブジェクト制御
  private WindowSimple mWindowSimple;
  private GameObject mWindowObject;
  private WindowBaseScript mWindowBaseScript;

  // 説明文
  private UILabel mDetailLabel;
  private UILabel mSettingLabel;
  private UILabel mGetLabel;
  private UILabel mActLabel;

  // アイコン
  private UISprite mIcon;

  // 無効範囲
  private GameObject mHitBan;
  private GameObject mContents;
  private GameObject mQuestion;

  // パネル
  private GameObject mPanel;
  private GameObject mFrame;

  // アイテム入力
  private UIButton[] mButton = new UIButton[3];
  private UILabel[] mItemLabelTbl = new UILabel[3];
  private UILabel[] mEffLabelTbl = new UILabel[3];
  /// <summary>
  /// Chosen count per slot: 0 attack, 1 time, 2 guard. The counts are copied to SysManager.sUseItem
  /// on start.
  /// </summary>
  private short[] mUseItem = new short[3];

  // 表示情報
  private SysManager.CHALLENGEINFO mInfo;
  /// <summary>
  /// Reward kind from SetDispData: 0 gives the boss text and 1 gives the versus or item text.
  /// </summary>
  private int mPrizeKind;
  private int mPrizePtr;
  /// <summary>
  /// Boss index used with the selected area to test whether the boss is released; a negative value
  /// skips the test.
  /// </summary>
  private int mBossIx;

  private SysManager.ePlID mEmID;

  private int mAct;
  /// <summary>
  /// mTimer accumulates deltaTime against mWaitTime in the MOVE4 and TERM1 delays.
  /// </summary>
  private float mTimer;
  private float mWaitTime;

  /// <summary>
  /// Shop item kind for the tapped slot (4, 6 or 5), or -1; it is passed to the shop window.
  /// </summary>
  private int mItemKind;
  /// <summary>
  /// True when the prompt's "ok" button was pressed, which sends MOVE4 on to the shop.
  /// </summary>
  private bool mbShopGo;

  private MenuManager mMenuManagerScript;

  public void SetMenuManager(MenuManager mgrScr)
  {
    mMenuManagerScript = mgrScr;
  }

  //=============================================================
  //=============================================================
  // Monobehaviorメソッド
  //=============================================================
  //=============================================================
  void Start()
  {
    mRNo1 = eRNo1.R1_INIT0;

    string view_str;
    int view_no;

    bool an_error = false;

    // 使用オブジェクト確認
    if (mWindowSimple == null) an_error = true;
    if (mContents == null) an_error = true;
    if (mQuestion == null) an_error = true;
    if (mHitBan == null) an_error = true;

    if (mDetailLabel == null) an_error = true;
    if (mSettingLabel == null) an_error = true;
    if (mGetLabel == null) an_error = true;

    if (mPanel == null) an_error = true;
    if (mFrame == null) an_error = true;

    // 初期化に失敗した場合は処理しない
    if (an_error == true)
    {
      // With a required object missing, this skips straight to termination; term at INIT0 finds no
      // shop window to remove.
      mRNo0 = eRNo0.R0_TERM0;
      mRNo1 = eRNo1.R1_INIT0;
      return;
    }

    // 以後リトラクタブル回避対応
    mRNo0 = eRNo0.R0_MOVE0;

    // 説明文生成
    for (view_no = 0; view_no < 3; view_no++)
    {
      mUseItem[view_no] = 0;
    }
    mItemKind = -1;

    // The time line is added only when the clear-rule text is non-null, and each '#' in the
    // TIME_DISP text becomes miTime.
    view_str = ChallengeMode.GetClearRuleStr(mInfo.muiClear, 0, 0, false);
    if (view_str != null)
    {
      // 時間スコア
      string timescore_str = Localization.Get("TIME_DISP");
      if (timescore_str != null)
      {
        timescore_str = timescore_str.Replace( "#", mInfo.miTime.ToString() );
        view_str += "\n" + timescore_str;
      }
      
      mDetailLabel.text = view_str;
    }

    // The act cost is shown with a leading minus, e.g. 3 becomes "-3".
    if (mActLabel != null) mActLabel.text = "-" + mInfo.mAct.ToString();

    // アイコン差し替え
    if (mIcon != null)
    {
      if (mMenuManagerScript != null)
      {
        mIcon.atlas = mMenuManagerScript.GetMenuPlIconAtlas();
      }
      // Enemy icon name from its ID padded to four digits, e.g. 12 gives "ico_pl0012".
      view_no = (int)mInfo.miEmID;
      mIcon.spriteName = "ico_pl" + view_no.ToString("D4");
      
      GameObject atk_object = transform.Find("Panel/bg/Contents/Icon/atk").gameObject;
      if ( atk_object != null )
      {
        // The attack marker is shown when bit 23 is set in either enemy setting word.
        if ( ( ( mInfo.muiEmSet0 & ( 1 << 23 ) ) != 0 ) ||
             ( ( mInfo.muiEmSet1 & ( 1 << 23 ) ) != 0 ) )
        {
          atk_object.SetActive( true );
        }
        else
        {
          atk_object.SetActive( false );
        }
      }

      GameObject hp_object;
      bool is_down = false;
      hp_object = transform.Find("Panel/bg/Contents/Icon/hp_down").gameObject;
      if ( hp_object != null )
      {
        // hp_down needs bit 22 in a setting word with its paired value at 50 or less; hp_up needs
        // 120 or more. Values from 51 to 119 show neither. Word 0 is checked first, but either
        // word can trigger.
        if ( ( ( mInfo.muiEmSet0 & ( 1 << 22 ) ) != 0 ) && ( mInfo.muiEmSet0Ptr <=  50 ) )
        {
          is_down = true;
        }
        else if ( ( ( mInfo.muiEmSet1 & ( 1 << 22 ) ) != 0 ) && ( mInfo.muiEmSet1Ptr <=  50 ) )
        {
          is_down = true;
        }
        hp_object.SetActive( is_down );
      }
      bool is_up = false;
      hp_object = transform.Find("Panel/bg/Contents/Icon/hp_up").gameObject;
      if ( hp_object != null )
      {
        if ( ( ( mInfo.muiEmSet0 & ( 1 << 22 ) ) != 0 ) && ( mInfo.muiEmSet0Ptr >= 120 ) )
        {
          is_up = true;
        }
        else if ( ( ( mInfo.muiEmSet1 & ( 1 << 22 ) ) != 0 ) && ( mInfo.muiEmSet1Ptr >= 120 ) )
        {
          is_up = true;
        }
        hp_object.SetActive( is_up );
      }
    }

    // 操作設定
    string setting_str = string.Empty;
    // Each player setting word with bit 21 adds its text, and the two texts are joined with no
    // separator.
    if ((mInfo.muiPlSet0 & (1 << 21)) != 0)
    {
      string work_str = ChallengeMode.GetSetteiStr(mInfo.muiPlSet0);
      if (work_str != null)
      {
        setting_str += work_str;
      }
    }
    if ((mInfo.muiPlSet1 & (1 << 21)) != 0)
    {
      string work_str = ChallengeMode.GetSetteiStr(mInfo.muiPlSet1);
      if (work_str != null)
      {
        setting_str += work_str;
      }
    }
    mSettingLabel.text = setting_str;

    // 報酬
    string get_str = string.Empty;
    // For reward kind 1, mPrizePtr 0 means a versus reward and any other value means an item
    // reward. Kind 0 is a boss reward; other kinds leave the text empty.
    if (mPrizeKind == 0)
    {
      string work_str = Localization.Get("PRIZE_BOSS");
      if (work_str != null)
      {
        get_str = work_str;
      }
    }
    else if (mPrizeKind == 1)
    {
      if (mPrizePtr == 0)
      {
        string work_str = Localization.Get("PRIZE_VS");
        if (work_str != null)
        {
          get_str = work_str;
        }
      }
      else
      {
        string work_str = Localization.Get("PRIZE_ITEM");
        if (work_str != null)
        {
          get_str = work_str;
        }
      }
    }
    mGetLabel.text = get_str;

    // ボスが解放されていなければグレーアウト
    if ((mInfo.mKind == 2) && (mBossIx >= 0) && ( SysManager.GetBossAdvance( (uint)SysManager.sChallengeAreaNo, (uint)mBossIx ) == 0 ) )
    {
      GameObject start_obj = transform.FindChild("Panel/bg/Contents/start").gameObject;
      if(start_obj != null)
      {
        UIButton ubtn_w = start_obj.GetComponent<UIButton>();
        if ( ubtn_w != null )  ubtn_w.isEnabled = false;

        GameObject lbl_obj = start_obj.transform.FindChild("Label").gameObject;
        if ( lbl_obj != null ) 
        {
          UILabel label_w = lbl_obj.GetComponent<UILabel>();
          if ( label_w != null ) label_w.color = Color.gray;
        }
      }
    }

    // 表示
    mContents.SetActive(true);
    mQuestion.SetActive(false);
    // The blocker stays on until INIT0 sees the window reach its move state.
    mHitBan.SetActive(true);
    
    setButtonColor();
    setItemCount();
  }

  void Awake()
  {
    // UIオブジェクト模索
    mContents = transform.Find("Panel/bg/Contents").gameObject;
    mQuestion = transform.Find("Panel/bg/Question").gameObject;
    // Item buttons are the children named "0", "1" and "2"; ItemIconTap parses these names back
    // into slot numbers.
    for (int j = 0; j < 3; j++)
    {
      string path_work = "Panel/bg/Contents/" + j.ToString();
      GameObject obj_w = transform.Find(path_work).gameObject;
      if (obj_w != null)
      {
        mButton[j] = obj_w.GetComponent<UIButton>();

        // ラベル
        GameObject label_obj = obj_w.transform.FindChild("num").gameObject;
        if (label_obj != null)
        {
          mItemLabelTbl[j] = label_obj.GetComponent<UILabel>();
        }

        // ラベル
        label_obj = obj_w.transform.FindChild("cnt").gameObject;
        if (label_obj != null)
        {
          mEffLabelTbl[j] = label_obj.GetComponent<UILabel>();
        }
      }
    }

    GameObject obj = transform.Find("Panel/bg/Contents/detail").gameObject;
    if (obj != null)
    {
      mDetailLabel = obj.GetComponent<UILabel>();
    }

    obj = transform.Find("Panel/bg/Contents/setting").gameObject;
    if (obj != null)
    {
      mSettingLabel = obj.GetComponent<UILabel>();
    }

    obj = transform.Find("Panel/bg/Contents/get").gameObject;
    if (obj != null)
    {
      mGetLabel = obj.GetComponent<UILabel>();
    }

    obj = transform.Find("Panel/bg/Contents/Icon").gameObject;
    if (obj != null)
    {
      mIcon = obj.GetComponent<UISprite>();
    }

    obj = transform.Find("Panel/bg/Contents/start/ball/act_num").gameObject;
    if (obj != null)
    {
      mActLabel = obj.GetComponent<UILabel>();
    }

    mHitBan = transform.Find("Panel/hit_ban").gameObject;
    mPanel = transform.Find("Panel").gameObject;
    mFrame = transform.Find("frame").gameObject;

    // オブジェクト
    mWindowSimple = gameObject.GetComponent<WindowSimple>();
  }
  //-------------------------------------------------------------
  void Update()
  {
    switch (mRNo0)
    {
      case eRNo0.R0_MOVE0:
        contentsDispMove();
        break;
      case eRNo0.R0_TERM0:
        term();
        break;
    }

  }

  //=============================================================
  //=============================================================
  // 入力
  //=============================================================
  //=============================================================
  //-------------------------------------------------------------
  // アイテム
  //------------------------------------------------------------- 
  public void ItemIconTap(GameObject ix)
  {
    // Each tap adds one to the slot's count, wrapping to 0 past the cap or past the stock. With a
    // stock of 3, taps give 1, 2, 3 and then 0; a stock of 8 stops at 5 and then wraps to 0. A
    // stock of 0 or less leaves the count alone and opens the buy prompt instead.
    int work;
    int i_po = 0;

    if (mHitBan.activeSelf == false)
    {
      if (int.TryParse(ix.gameObject.name, out work) == true)
      {
        MenuManager.MenuSEPage();

        switch (work)
        {
          case 0: i_po = SysManager.GetItems(SysManager.eITEMKIND.ITEM_ATK_0_); mItemKind = 4; break;
          case 1: i_po = SysManager.GetItems(SysManager.eITEMKIND.ITEM_TIME_0); mItemKind = 6; break;
          case 2: i_po = SysManager.GetItems(SysManager.eITEMKIND.ITEM_GUARD0); mItemKind = 5; break;
          default: i_po = 0; mItemKind = -1; break;
        }

        // アイテム購入誘導メッセージ
        if (i_po <= 0)
        {
          mRNo1 = eRNo1.R1_MOVE1;
          mHitBan.SetActive(true);
          return;
        }

        mUseItem[work]++;

        // 上限に達している時、超過している時は0に戻す
        if ((mUseItem[work] > cITEM_CNT_MAX) || (mUseItem[work] > i_po))
        {
          mUseItem[work] = 0;
        }

        setButtonColor();
      }
    }
  }
  //-------------------------------------------------------------
  // 始める
  //------------------------------------------------------------- 
  public void PressStartButton()
  {
    // Start reports 0 through mFree and publishes the item counts; closing follows the TERM0
    // delay.
    if (mHitBan.activeSelf == false)
    {
      mRNo1 = eRNo1.R1_TERM0;
      mWindowSimple.mFree = 0;
      MenuManager.MenuSEDecide2();
      mHitBan.SetActive(true);

      // アイテム使用上納
      for (int j = 0; j < 3; j++)
      {
        SysManager.sUseItem[j] = mUseItem[j];
      }
    }
  }
  //-------------------------------------------------------------
  // 戻る
  //------------------------------------------------------------- 
  public void PressCancelButton()
  {
    if (mHitBan.activeSelf == false)
    {
      mRNo1 = eRNo1.R1_TERM0;
      // Cancel reports 1 through mFree.
      mWindowSimple.mFree = 1;
      MenuManager.MenuSECancel();
      mHitBan.SetActive(true);
    }
  }
  public void PressShopQButton(GameObject _object)
  {
    if (mHitBan.activeSelf == false)
    {
      // Any button whose name contains "ok" counts as going to the shop; every other button
      // cancels the prompt.
      if (_object.name.IndexOf("ok") >= 0)
      { // オク買い物
        mbShopGo = true;
      }
      else
      { //キャンセル
        mbShopGo = false;
      }
      MenuManager.MenuSEDecide();
      mRNo1 = eRNo1.R1_MOVE3;
      mHitBan.SetActive(true);
    }
  }

  //=============================================================
  //=============================================================
  // パブリック
  //=============================================================
  //=============================================================
  //-------------------------------------------------------------
  // 表示設定
  //------------------------------------------------------------- 
  public void SetDispData(SysManager.CHALLENGEINFO info_w, int prize_kind, int prize_ptr, int boss_ix)
  {
    // Only stores the values, so it must be called before Start reads them.
    mInfo = info_w;
    mPrizeKind = prize_kind;
    mPrizePtr = prize_ptr;
    mBossIx = boss_ix;
  }

  //=============================================================
  //=============================================================
  // プライベート
  //=============================================================
  //=============================================================
  //-------------------------------------------------------------
  // ボタンの表示設定
  //------------------------------------------------------------- 
  private void setButtonColor()
  {
    // Used slots get the "cha_Button1" sprite. The effect text is 20% per attack item and 10
    // seconds per time or guard item, e.g. 3 attack items gives "+ 60%".
    for (int j = 0; j < 3; j++)
    {
      if (mButton[j] != null)
      {
        if (mUseItem[j] != 0)
        {
          mButton[j].normalSprite = "cha_Button1";
        }
        else
        {
          mButton[j].normalSprite = "cha_Button0";
        }
      }

      if (mEffLabelTbl[j] != null)
      {
        Color cwork;
        if (mUseItem[j] == cITEM_CNT_MAX)
        {
          cwork = Color.red;
        }
        else
        {
          cwork = Color.white;
        }
        string str;
        switch(j)
        {
          case 0: str = "+ " + (mUseItem[j] * 20) + "%"; break;
          case 1: str = "+ " + (mUseItem[j] * 10) + Localization.Get("SEC"); break;
          case 2: str = "+ " + (mUseItem[j] * 10) + Localization.Get("SEC"); break;
          default: str = string.Empty; break;
        }
        mEffLabelTbl[j].color = cwork;
        mEffLabelTbl[j].text = str;
      }
    }
  }
  //-------------------------------------------------------------
  // アイテム数の表示設定
  //------------------------------------------------------------- 
  private void setItemCount()
  {
    // Shows stock minus chosen count, e.g. stock 7 with 2 chosen gives " 5". Rerunning it in MOVE0
    // picks up purchases made in the shop.
    for (int j = 0; j < 3; j++)
    {
      if (mItemLabelTbl[j] != null)
      {
        int i_po;
        switch (j)
        {
          case 0: i_po = SysManager.GetItems(SysManager.eITEMKIND.ITEM_ATK_0_); break;
          case 1: i_po = SysManager.GetItems(SysManager.eITEMKIND.ITEM_TIME_0); break;
          case 2: i_po = SysManager.GetItems(SysManager.eITEMKIND.ITEM_GUARD0); break;
          default: continue;
        }
        i_po -= mUseItem[j];
        mItemLabelTbl[j].text = " " + i_po;
      }
    }
  }
  //-------------------------------------------------------------
  // ウインドウ移動
  //------------------------------------------------------------- 
  void contentsDispMove()
  {
    if (mWindowSimple != null)
    {
      // A dead window overrides any sub-state and moves to termination.
      if (mWindowSimple.IsDead() == true)
      {
        mRNo0 = eRNo0.R0_TERM0;
        mRNo1 = eRNo1.R1_INIT0;
        return;
      }
    }

    switch (mRNo1)
    {
      case eRNo1.R1_INIT0:
        // Also restores the contents after the prompt and the panel and frame hidden for the shop,
        // then drops the blocker.
        if (mWindowSimple.mBaseRNo0 >= WindowSimple.eRNo0.WINDOW_R0_MOVE)
        {
          mRNo1 = eRNo1.R1_MOVE0;
          mHitBan.SetActive(false);
          mContents.SetActive(true);
          mQuestion.SetActive(false);
          mPanel.SetActive(true);
          mFrame.SetActive(true);
        }
        break;
      case eRNo1.R1_MOVE0:
        setItemCount();
        break;
      case eRNo1.R1_MOVE1:
        // The blocker is lowered so the prompt's buttons can receive taps.
        mRNo1 = eRNo1.R1_MOVE2;
        mbShopGo = false;
        mContents.SetActive(false);
        mQuestion.SetActive(true);
        mHitBan.SetActive(false);
        break;
      case eRNo1.R1_MOVE2:
        //ユーザの入力待ちなので、なにもなし
        break;
      case eRNo1.R1_MOVE3:
        mRNo1 = eRNo1.R1_MOVE4;
        mTimer = 0.0f;
        // Delay in seconds; MOVE4 advances only once the accumulated time exceeds it.
        mWaitTime = 0.4f;
        break;
      case eRNo1.R1_MOVE4:
        mTimer += Time.deltaTime;
        if (mTimer > mWaitTime)
        {
          if (mbShopGo)
          {
            mRNo1 = eRNo1.R1_SHOP0;
          }
          else
          {
            mRNo1 = eRNo1.R1_INIT0;
          }
        }
        break;
      case eRNo1.R1_SHOP0:
        {
          bool bErr = true;
          // On success, this hides its own panel and frame and keeps the blocker on. If any step
          // fails, it returns to INIT0 with the blocker off.
          mWindowObject = GameObject.Instantiate(Resources.Load("Menu/Prefabs/ShopContentsPrefab")) as GameObject;
          if (mWindowObject != null)
          {
            mRNo1 = eRNo1.R1_SHOP1;
            mWindowBaseScript = mWindowObject.GetComponent<WindowBaseScript>();

            // ショップの表示設定
            if (mWindowBaseScript != null)
            {
              ShopContents ss = mWindowObject.GetComponent<ShopContents>();
              if (ss != null)
              {
                ss.SetShopDispData(ShopMode.eKind.KIND_ITEM, ShopMode.eDISP.DISP_LIST, ShopMode.eSHOPITEMKIND.DOPING____, mItemKind);
                bErr = false;
                if (mHitBan != null)
                {
                  mHitBan.SetActive(true);
                }
              }
            }
          }
          if (bErr)
          {
            mRNo1 = eRNo1.R1_INIT0;
            mHitBan.SetActive(false);
          }
          else
          {
            mPanel.SetActive(false);
            mFrame.SetActive(false);
          }

          setItemCount();
        }
        break;
      case eRNo1.R1_SHOP1:
        if (mWindowBaseScript.IsDead())
        {
          // Keeps input blocked for the frame before the shop window is destroyed.
          mRNo1 = eRNo1.R1_SHOP2;
          mHitBan.SetActive(true);
        }
        break;
      case eRNo1.R1_SHOP2:
        // Returning to INIT0 brings back the panel and frame hidden in SHOP0.
        mRNo1 = eRNo1.R1_INIT0;
        if (mWindowObject != null)
        {
          mWindowObject.SetActive(false);
          GameObject.Destroy(mWindowObject);
          mWindowObject = null;
          mWindowBaseScript = null;
        }
        break;

      case eRNo1.R1_TERM0:
        mRNo1 = eRNo1.R1_TERM1;
        mTimer = 0.0f;
        mWaitTime = 0.4f;
        break;
      case eRNo1.R1_TERM1:
        mTimer += Time.deltaTime;
        if (mTimer > mWaitTime)
        {
          // With mRNo1 reset to INIT0, term gets one chance to remove a leftover shop window.
          mRNo0 = eRNo0.R0_TERM0;
          mRNo1 = eRNo1.R1_INIT0;
          //ウィンドウ閉じ開始
          mWindowSimple.WindowCanceled();
        }
        break;
    }
  }

  //-------------------------------------------------------------
  // 終了
  //------------------------------------------------------------- 
  private void term()
  {
    switch (mRNo1)
    {
      case eRNo1.R1_INIT0:
        // Moving past INIT0 means later frames match no case, so cleanup runs only once.
        mRNo1++;

        // 表示終了
        if (mWindowObject != null)
        {
          mWindowObject.SetActive(false);
          GameObject.Destroy(mWindowObject);
          mWindowObject = null;
          mWindowBaseScript = null;
        }
        break;
    }
  }
}
