/*
 * Shows a scrollable grid of prize items and removes the icons once the owning WindowSimple is
 * dead. There is one icon per entry registered through GetItemListAdd, and each has a count label
 * and an item sprite. Awake finds the scroll view, grid, Panel/hit_ban and WindowSimple. Start
 * validates them, sets the localized title, builds the icons and resets scrolling. Update then
 * runs a two-state machine, with term destroying the icons a single time.
 */
using System.Collections.Generic;
using UnityEngine;
/*---------------------------------------------------------------------------------------------*/
public class ChallengeGetItemDisp : MonoBehaviour {

	public enum DISPTYPE {
		PRIZE_CHALLENGE,
		PRIZE_VS_FRIEND,
	}

	enum eRNo0 {
		R0_MOVE = 0,
		R0_TERM,
	};

	enum eR1Fb {
		R1_FB_INIT_0 = 0,
		R1_FB_INIT_1,
		R1_FB_MOVE_0,
		R1_FB_MOVE_1,
		R1_FB_TERM_0,
	};

	/// <summary>
	/// Current state from eRNo0; Start enters R0_TERM directly when a lookup failed.
	/// </summary>
	int mRNo0;
	/// <summary>
	/// Step counter for term; after its first pass it stays at 1, and term does nothing more.
	/// </summary>
	int mRNo1 = 0;

	//
	WindowSimple		mWindowSimple;
	//----------------
	GameObject[]		mIconPrefab;
	GameObject			mHitBan;
	//
	Dictionary<int, ChallengeMode.PRIZEINFO> mInfoItem = new Dictionary<int, ChallengeMode.PRIZEINFO>();
	UIScrollView		mScrollView;
	GameObject			mGridObject;
	UIGrid				mGrid;
	int					mListMax;	//!< リスト最大値
	int					mWinCnt;	//!< 勝ち数

	/*-----------------------------------------------------------------------------------------*/
	private void Start() {
		mRNo1 = 0;
		bool bErr = false;
		if( (mWindowSimple==null)||(mHitBan==null)||(mScrollView==null)||(mGridObject==null) ){
			bErr = true;
		}
		if( bErr==true ){
			mRNo0 = (int)eRNo0.R0_TERM;
			return;
		}
		// The count is read once here and sizes mIconPrefab, so entries added later are never
		// displayed.
		mListMax = mInfoItem.Count;
		mRNo0 = (int)eRNo0.R0_MOVE;
		mHitBan.SetActive ( false );
		GameObject wkGameObject;
		UILabel wkUILabel = null;
		wkGameObject = this.transform.Find ( "Panel/bg/title" ).gameObject;
		if ( wkGameObject != null ) {
			wkUILabel = wkGameObject.GetComponent<UILabel>();
			if( wkUILabel!=null ){
				// The title text comes from the localization table under the PRIZE key.
				wkUILabel.text = Localization.Get("PRIZE");
			}
		}
		mIconPrefab = new GameObject[mListMax];
		for ( int i=0; i<mListMax; i++ ) {
			mIconPrefab[i] = null;
		}
		int list_wk = 0;
		foreach ( KeyValuePair<int, ChallengeMode.PRIZEINFO> i in mInfoItem ) {
			mIconPrefab[list_wk] = NGUITools.AddChild ( mGridObject, (GameObject)Resources.Load( "Menu/Prefabs/Challenge/GetItemIconPrefab" ) );
			if ( mIconPrefab[list_wk] != null ) {
				GameObject iconPrefab = mIconPrefab[list_wk];
				iconPrefab.name = list_wk.ToString();
				// 数
				wkGameObject = iconPrefab.transform.FindChild ( "str" ).gameObject;
				if ( wkGameObject != null ) {
					wkUILabel = wkGameObject.GetComponent<UILabel>();
					if( wkUILabel!=null ){
						// A prize with mNum 3 shows as "x 3".
						wkUILabel.text = "x "+ i.Value.mNum;
					}
				}
				// アイコン
				wkGameObject = iconPrefab.transform.FindChild ( "icon" ).gameObject;
				if ( wkGameObject != null ) {
					UISprite wkSprite = wkGameObject.GetComponent<UISprite>();
					string wItemname = string.Empty;
					if( wkSprite !=null )
					{
						// Maps mPtr to a sprite name. Only 0 and 2 through 7 are listed, so any
						// other value, 1 included, leaves the name empty.
						switch ( i.Value.mPtr ) {
						case 0:	wItemname = "Item0000";		break;
						case 2:	wItemname = "Item0002";		break;
						case 3:	wItemname = "Item0003";		break;
						case 4:	wItemname = "Item0004";		break;
						case 5:	wItemname = "Item0005";		break;
						case 6:	wItemname = "Item0006";		break;
						case 7:	wItemname = "Item0007";		break;
						}
						wkSprite.spriteName = wItemname;
						// Atlas data for the chosen sprite; when it is null, the rect keeps its
						// current size.
						UISpriteData temp_sprite_data = wkSprite.GetAtlasSprite();
						UIRect work_rect = wkSprite.GetComponent<UIRect>();
					
						// The position is saved before SetRect and written back after it, so only
						// the widget's size follows the sprite's width and height.
						Vector3 work_vec = work_rect.transform.localPosition;
					
						if(temp_sprite_data != null) work_rect.SetRect(0, 0, temp_sprite_data.width, temp_sprite_data.height);
						work_rect.transform.localPosition = work_vec;
					}
				}
			}
			list_wk++;
		}
		// The grid is laid out before ResetPosition so the scroll view measures the final icon
		// positions; the scrollbar is then set to value 0.
		if ( mGrid != null ) {
			mGrid.Reposition ();
		}
		mScrollView.ResetPosition ();
		wkGameObject = this.transform.Find ( "Panel/bg/VerticalScrollBar" ).gameObject;
		if ( wkGameObject != null ) {
			UIScrollBar wkScrollBar = wkGameObject.GetComponent<UIScrollBar>();
			if ( wkScrollBar != null ) {
				wkScrollBar.value = 0;
			}
		}
		mScrollView.UpdateScrollbars ( true );
	}
	/*-----------------------------------------------------------------------------------------*/
	void Awake () {
		GameObject wkGameObject = this.transform.Find ( "Panel/bg/ScrollView" ).gameObject;
		if ( wkGameObject != null ) {
			mScrollView = wkGameObject.GetComponent<UIScrollView> ();
			mGridObject = wkGameObject.transform.Find ( "Grid" ).gameObject;
			if ( mGridObject != null ) {
				mGrid = mGridObject.GetComponent<UIGrid> ();
			}
		}
		mHitBan = this.transform.Find ( "Panel/hit_ban" ).gameObject;
		// 子供を検索
		mWindowSimple	= this.GetComponent<WindowSimple>();
	}

	/*-----------------------------------------------------------------------------------------*/
	void Update () {
		switch ( mRNo0 ) {
		case (int)eRNo0.R0_MOVE:
			// Once the window reports dead, switch to teardown and turn hit_ban on.
			if ( mWindowSimple.IsDead() == true ) {
				mRNo0	= (int)eRNo0.R0_TERM;
				mRNo1	= 0;
				mHitBan.SetActive ( true );
			}
			break;
		case (int)eRNo0.R0_TERM:
			term();
			break;
		}
	}
	/*-----------------------------------------------------------------------------------------*/
	public void GetItemListAdd(int key , ChallengeMode.PRIZEINFO info_w)
	{
		// A key that is already present makes Dictionary.Add throw.
		mInfoItem.Add(key,info_w);
	}

	/*-----------------------------------------------------------------------------------------*/
	void term () {
		switch( mRNo1 ) {
		// The step is incremented before cleanup so the destroy loop runs only on the first
		// R0_TERM frame.
		case 0:		mRNo1++;
			for( int i = 0 ; i < mListMax ; i++ ) 
			{
				if( mIconPrefab[i]!=null )
				{
					mIconPrefab[i].SetActive(false);
					NGUITools.Destroy(mIconPrefab[i]);
					mIconPrefab[i] = null;
				}
			}
			if( mInfoItem != null ){
				mInfoItem = null;
			}
			break;
		case 1:
			break;
		}
	}
}
