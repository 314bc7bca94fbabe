/*
 * Builds a scrollable grid of area icons for choosing a challenge area, then waits for the window
 * to close and removes the icons. Awake finds the scroll view, grid, input blocker and
 * WindowSimple, and Start checks that they exist. Start then takes the area maximum from the event
 * or normal counter and records each reached area in a bit table. It creates one icon per area
 * with a label, lock, prize sprite and tap handler, and scrolls to the selected area or the last
 * reached one. A tap stores the area index in mWindowSimple.mFree and cancels the window. Update
 * then switches to the terminate state once the window reports dead, and term destroys the icons
 * once.
 */
using UnityEngine;

public class ChallengeAreaSelect : MonoBehaviour
{
  // 各ステートの戻り値
  private enum eRNo0
  {
    R0_MOVE,
    R0_TERM,
  };
  /// <summary>
  /// R0_MOVE waits for the window to report dead; R0_TERM calls term on every later frame.
  /// </summary>
  private eRNo0 mRNo0;
  /// <summary>
  /// Sub-step for term: 0 destroys the icons and moves to 1, which does nothing, so destruction
  /// happens only once.
  /// </summary>
  private int mRNo1;

  // オブジェクト制御
  private WindowSimple mWindowSimple;

  // 選択した内容
  private uint[] mSelIDTbl;

  // 選択肢オブジェクト
  private GameObject[] mIconPrefab;

  // 無効範囲
  private GameObject mHitBan;

  private UIScrollView mScrollView;
  private GameObject mGridObject;
  private UIGrid mGrid;

  /// <summary>
  /// Number of areas; it sizes both the icon array and the reached-area bit table.
  /// </summary>
  private uint mAreaMax;
  /// <summary>
  /// Count of reached areas rather than the highest reached index; it chooses the scroll target
  /// when no area is selected yet.
  /// </summary>
  private int mNowArea;

  private MenuManager mMenuManagerScript;

  /// <summary>
  /// The manager supplies the player-icon atlas for prize sprites; if it is not set before Start,
  /// the atlas is left unchanged.
  /// </summary>
  public void SetMenuManager(MenuManager mgrScr)
  {
    mMenuManagerScript = mgrScr;
  }

  /// <summary>
  /// Indexed directly by area index, one entry per area. For example, index 0 holds 7, which gives
  /// "Item0007", and index 1 holds 10012, which gives "ico_pl0012". An entry of -1 means no prize
  /// icon is set.
  /// </summary>
  private static int[] sPrizeTbl = new int[]{
    7, 10012,
    7, 10018,
    7, 10020,
    7, 10005,
    7, 10017,
    7, 10016,
    7, 10006,
    -1, -1, -1, -1, -1,
    -1, -1, -1, -1, -1,
    -1, -1, -1, -1, -1,
    -1, -1, -1, -1, -1,
    -1, -1, -1, -1, -1,
  };

  //=============================================================
  //=============================================================
  // Monobehaviorメソッド
  //=============================================================
  //=============================================================
  void Start()
  {
    mRNo1 = 0;

    bool an_error = false;

    // 使用オブジェクト確認
    if (mWindowSimple == null) an_error = true;
    if (mHitBan == null) an_error = true;

    if (mScrollView == null) an_error = true;
    if (mGridObject == null) an_error = true;

    // 初期化に失敗した場合は処理しない
    if (an_error == true)
    {
      // mAreaMax is still 0 at this point, so term's destroy loop runs zero times.
      mRNo0 = eRNo0.R0_TERM;
      return;
    }

    // エリアマックスを求める
    if (SysManager.sGameSubMode == SysManager.eGAMESUBMODE.CHALLENGE_EVENT)
    {
      // Event challenges use their own area count.
      mAreaMax = (uint)SysManager.sEvAreaMax;
    }
    else
    {
      mAreaMax = (uint)SysManager.sAreaMax;
    }

    // 以後リトラクタブル回避対応
    mRNo0 = eRNo0.R0_MOVE;

    // 選択肢無効範囲を無効に
    mHitBan.SetActive(false);

    // 選択アイコンプリハブインスタンス生成
    mSelIDTbl = new uint[mAreaMax / 32 + 1];
    // One 32-bit word per 32 areas plus one more, e.g. 40 areas gives 2 words and 64 gives 3.
    for (uint j = 0; j < (mAreaMax / 32 + 1); j++)
    {
      mSelIDTbl[j] = 0;
    }

    mIconPrefab = new GameObject[mAreaMax];
    for (uint j = 0; j < mAreaMax; j++)
    {
      mIconPrefab[j] = null;
    }

    mNowArea = 0;
    for (uint j = 0; j < mAreaMax; j++)
    {
      // An area counts as reached when its advance value for index 0 is nonzero.
      if ((SysManager.GetAreaAdvance(j, 0)) != 0)
      {
        setSelAreaBit(j);
        mNowArea++;
      }
    }



    string area_str = Localization.Get("AREA");
    for (int j = 0; j < mAreaMax; j++)
    {
      // The prefab is loaded again for each area and added under the grid object so that UIGrid
      // can lay it out.
      mIconPrefab[j] = NGUITools.AddChild(mGridObject, Resources.Load("Menu/Prefabs/Challenge/AreaIconPrefab") as GameObject);
      if (mIconPrefab[j] != null)
      {
        // 配置
        GameObject obj_w = mIconPrefab[j];

        // オブジェクト名
        obj_w.name = j.ToString();

        // 文字
        GameObject str_obj = obj_w.transform.FindChild("str").gameObject;
        if (str_obj != null)
        {
          // Labels are 1-based, so index 0 shows the AREA text followed by 1.
          int nn = j + 1;
          UILabel label_w = str_obj.GetComponent<UILabel>();
          if (label_w != null)
          {
            label_w.text = area_str + nn;
          }
        }

        // 鍵
        GameObject lock_obj = obj_w.transform.Find("lock").gameObject;
        UISprite lock_sprite;
        if (lock_obj != null)
        {
          lock_sprite = lock_obj.GetComponent<UISprite>();
        }
        else
        {
          lock_sprite = null;
        }
        // An unreached area shows its lock, greys its label and disables its button, so it cannot
        // be tapped.
        if (getSelAreaBit((uint)j) == 0)
        {
          if (lock_sprite != null) lock_sprite.enabled = true;
          UILabel str_label = str_obj.GetComponent<UILabel>();
          if (str_label != null) str_label.color = Color.gray;
          UIButton ubtn_w = obj_w.GetComponent<UIButton>();
          if (ubtn_w != null) ubtn_w.isEnabled = false;
        }
        else
        {
          if (lock_sprite != null) lock_sprite.enabled = false;
        }

        // アイコン
        GameObject icon_obj = obj_w.transform.Find("icon").gameObject;
        UISprite icon_sprite;
        if (icon_obj != null)
        {
          icon_sprite = icon_obj.GetComponent<UISprite>();
        }
        else
        {
          icon_sprite = null;
        }
        // In event mode the prize sprite is hidden and the reference is cleared, which skips the
        // whole prize block below.
        if (SysManager.sGameSubMode == SysManager.eGAMESUBMODE.CHALLENGE_EVENT)
        {
          icon_sprite.enabled = false;
          icon_sprite = null;
        }

        string sprite_str = string.Empty;
        if ((icon_sprite != null) && (sPrizeTbl[j] != -1))
        {
          switch (sPrizeTbl[j])
          {
            case 0: sprite_str = "Item0000"; break;
            case 2: sprite_str = "Item0002"; break;
            case 3: sprite_str = "Item0003"; break;
            case 4: sprite_str = "Item0004"; break;
            case 5: sprite_str = "Item0005"; break;
            case 6: sprite_str = "Item0006"; break;
            case 7: sprite_str = "Item0007"; break;
            // For any other entry the sprite switches to the menu player-icon atlas. Only entries
            // of 10000 or more produce a name, e.g. 10018 gives "ico_pl0018"; anything else leaves
            // sprite_str empty, so the sprite is not enabled.
            default:
              {
                if (mMenuManagerScript != null)
                {
                  icon_sprite.atlas = mMenuManagerScript.GetMenuPlIconAtlas();
                }

                if (sPrizeTbl[j] >= 10000)
                {
                  sprite_str = "ico_pl" + (sPrizeTbl[j] - 10000).ToString("D4");
                }
                break;
              }
          }

          if (sprite_str != string.Empty)
          {
            icon_sprite.enabled = true;
            icon_sprite.spriteName = sprite_str;
          }

          if (getSelAreaBit((uint)j) == 0)
          {
            icon_sprite.color = Color.gray;
          }
        }

        // 入力
        EventDelegate ed_w = new EventDelegate(this, "IconTap");
        EventDelegate.Parameter prm_w = ed_w.parameters[0];
        prm_w.value = j;
        obj_w.GetComponent<UIEventTrigger>().onClick.Add(ed_w);
      }
    }

    // アイコンを配置
    if (mGrid != null) mGrid.Reposition();

    mScrollView.ResetPosition();
    // アイコンの配置終了後、スクロール位置を再調整
    // 範囲によって移動
    int disp_area_no = 0;
    // With no area selected (negative), the view scrolls to icon mNowArea - 1 when more than 2
    // areas are reached; 5 reached areas gives icon 4. Otherwise it scrolls to the selected area
    // when its index is above 2. -1 means no scroll.
    if (SysManager.sChallengeAreaNo < 0)
    {
      //-1はエリア未選択
      if (mNowArea > 2)
      {
        //まだ2つしか到達してないときは、移動不要
        disp_area_no = mNowArea - 1;
      }
      else
      {
        //移動不要
        disp_area_no = -1;
      }
    }
    else
    {
      //エリア選択済みならば
      if (SysManager.sChallengeAreaNo > 2)
      {
        disp_area_no = SysManager.sChallengeAreaNo;
      }
      else
      {
        //移動不要
        disp_area_no = -1;
      }
    }
    if ((disp_area_no != -1) && mIconPrefab[disp_area_no] != null)
    {
      Transform clip_pos = mScrollView.panel.transform;

      Vector3 disp_pos = mIconPrefab[disp_area_no].transform.localPosition;
      Vector3 clip_local = clip_pos.localPosition;

      // The panel moves by the offset and the clip offset moves the opposite way, which is how
      // NGUI scrolls: the visible window stays put while the content shifts.
      float move_offset_y = disp_pos.y - clip_local.y;
      Vector3 clip_move = new Vector3(0, move_offset_y, 0);
      clip_pos.localPosition = clip_pos.localPosition - clip_move;

      //アイコンが下の方に移動している場合、スクロールビューに
      //クリップの調整幅を加算して調整
      UIPanel custom_panel = mScrollView.GetComponent<UIPanel>();
      Vector4 custom_clip = custom_panel.clipOffset;
      custom_clip.x += clip_move.x;
      custom_clip.y += clip_move.y;
      mScrollView.panel.clipOffset = custom_clip;

      // スクロールバー更新
      mScrollView.UpdateScrollbars(true);
    }
  }

  /// <summary>
  /// Runs before Start and caches objects by fixed child paths so that Start's null checks can test
  /// them.
  /// </summary>
  void Awake()
  {
    // UIオブジェクト模索
    GameObject scroll_view_obj = transform.Find("Panel/bg/ScrollView").gameObject;
    if (scroll_view_obj != null)
    {
      mScrollView = scroll_view_obj.GetComponent<UIScrollView>();

      mGridObject = scroll_view_obj.transform.Find("Grid").gameObject;
      if (mGridObject != null)
      {
        mGrid = mGridObject.GetComponent<UIGrid>();
      }
    }

    mHitBan = transform.Find("Camera/hit_ban").gameObject;

    // オブジェクト
    mWindowSimple = gameObject.GetComponent<WindowSimple>();
  }
  //-------------------------------------------------------------
  void Update()
  {
    switch (mRNo0)
    {
      case eRNo0.R0_MOVE:
        if (mWindowSimple.IsDead() == true)
        {
          mRNo0 = eRNo0.R0_TERM;
          mRNo1 = 0;
          // Blocks input on the icons while they are torn down.
          mHitBan.SetActive(true);
        }
        break;
      case eRNo0.R0_TERM:
        term();
        break;
    }
  }

  //=============================================================
  //=============================================================
  // 入力イベント
  //=============================================================
  //=============================================================
  //-------------------------------------------------------------
  // アイコンタッチ
  //------------------------------------------------------------- 
  public void IconTap(System.Object obj)
  {
    // Receives the area index stored in the delegate parameter when the icon was built.
    int work = (int)obj;

    // オブジェクト名からエリアＩＤ
    mWindowSimple.mFree = work;
    // This only starts closing the window; Update notices IsDead on a later frame.
    mWindowSimple.WindowCanceled();
  }

  //-------------------------------------------------------------
  // 終了
  //------------------------------------------------------------- 
  void term()
  {
    switch (mRNo1)
    {
      case 0:
        mRNo1++;
        for (int j = 0; j < mAreaMax; j++)
        {
          if (mIconPrefab[j] != null)
          {
            // Deactivates the icon first so it stops drawing and taking input before the destroy
            // call.
            mIconPrefab[j].SetActive(false);
            NGUITools.Destroy(mIconPrefab[j]);
            mIconPrefab[j] = null;
          }
        }
        break;
      case 1:
        break;
    }
  }

  private void setSelAreaBit(uint area_no)
  {
    // Word index is the area divided by 32 and the bit is the remainder; area 37 gives word 1, bit
    // 5, mask 0x20.
    uint pos = area_no >> 5;
    uint bit = area_no % 32;

    mSelIDTbl[pos] = mSelIDTbl[pos] | ((uint)(0x01 << (int)bit));
  }
  private uint getSelAreaBit(uint area_no)
  {
    uint pos = area_no >> 5;
    uint bit = area_no % 32;

    // Returns the masked bit itself rather than 1 (0x20 for area 37), so callers compare the
    // result with 0.
    return (mSelIDTbl[pos] & ((uint)(0x01 << (int)bit)));
  }
}
