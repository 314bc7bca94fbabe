/*
 * Shows a scrollable list of clear conditions, one ball icon per entry registered through
 * ExClearListAdd, and removes the icons once the owning WindowSimple reports it is dead. Awake
 * finds the scroll view, grid, Camera/hit_ban and WindowSimple. Start checks them, builds the
 * icons and resets scrolling. Update then drives a two-state machine whose R0_TERM state destroys
 * the icons. Entries must be added before Start runs, because Start fixes the icon count from the
 * dictionary size.
 */
using System.Collections.Generic;
using UnityEngine;
/*---------------------------------------------------------------------------------------------*/
public class ChallengeExClearDisp : MonoBehaviour {
	enum eRNo0 {
		R0_MOVE = 0,
		R0_TERM,
	};
	/// <summary>
	/// Top-level state from eRNo0; Start sets it, and Update moves it to R0_TERM.
	/// </summary>
	int mRNo0;
	/// <summary>
	/// Step inside term: 0 runs the one-time cleanup, and 1 idles from then on.
	/// </summary>
	int mRNo1 = 0;
	//
	WindowSimple		mWindowSimple;
	//----------------
	GameObject[]		mIconPrefab;
	GameObject			mHitBan;
	Dictionary<int, SysManager.CHALLENGEEXINFO> mInfoEx = new Dictionary<int, SysManager.CHALLENGEEXINFO>();
	UIScrollView		mScrollView;
	GameObject			mGridObject;
	UIGrid				mGrid;
	int					mListMax;	//!< リスト最大値
	/*-----------------------------------------------------------------------------------------*/
	private void Start() {
		mRNo1 = 0;
		bool bErr = false;
		// If any required object was not found, building is skipped and the state goes straight to
		// R0_TERM. term then sees mListMax 0 and a null icon array, so its loop runs zero times.
		if( (mWindowSimple==null)||(mHitBan==null)||(mScrollView==null)||(mGridObject==null) ){
			bErr = true;
		}
		if( bErr==true ){
			mRNo0 = (int)eRNo0.R0_TERM;
			return;
		}
		mListMax = mInfoEx.Count;
		mRNo0 = (int)eRNo0.R0_MOVE;
		mHitBan.SetActive ( false );
		GameObject wkGameObject;
		UILabel wkUILabel = null;
		mIconPrefab = new GameObject[mListMax];
		for ( int i=0; i<mListMax; i++ ) {
			mIconPrefab[i] = null;
		}
		int list_wk = 0;
		foreach ( KeyValuePair<int, SysManager.CHALLENGEEXINFO> i in mInfoEx ) {
			mIconPrefab[list_wk] = NGUITools.AddChild ( mGridObject, (GameObject)Resources.Load( "Menu/Prefabs/Challenge/BallIconPrefab" ) );
			if ( mIconPrefab[list_wk] != null ) {
				GameObject iconPrefab = mIconPrefab[list_wk];
				// Each icon is named by its loop index, so three entries give children named 0, 1
				// and 2 in enumeration order.
				iconPrefab.name = list_wk.ToString();
				// クリア条件文字
				wkGameObject = iconPrefab.transform.FindChild ( "num" ).gameObject;
				if ( wkGameObject != null ) {
					string strRule = ChallengeMode.GetClearRuleStr(i.Value.muiClear, i.Value.muiPlSet0, i.Value.muiPlSet1, true);
					if( strRule!=null ){
						wkUILabel = wkGameObject.GetComponent<UILabel>();
						if( wkUILabel!=null ){
							wkUILabel.text = strRule;
							wkUILabel.width = 400; //文字エリアが小さすぎてクリア条件が表示されないことがあるので拡大する
							Vector3 stCnt = wkGameObject.transform.localPosition;
							stCnt.x += 60;	//段下げがあるのでオフセットする
							wkGameObject.transform.localPosition = stCnt;
						}
					}
				}
				// 玉
				wkGameObject = iconPrefab.transform.FindChild ( "ball" ).gameObject;
				if ( wkGameObject != null ) {
					wkGameObject.SetActive ( true );
				}

			}
			list_wk++;
		}
		// The grid is laid out before ResetPosition so the scroll view measures the repositioned
		// icons.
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
		mHitBan = this.transform.Find ( "Camera/hit_ban" ).gameObject;
		// 子供を検索
		mWindowSimple	= this.GetComponent<WindowSimple>();
	}

	/*-----------------------------------------------------------------------------------------*/
	void Update () {
		switch ( mRNo0 ) {
		case (int)eRNo0.R0_MOVE:
			// Polled every frame; once the window is dead, switch to teardown and turn hit_ban
			// back on.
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
	public void ExClearListAdd(int key , SysManager.CHALLENGEEXINFO info_w)
	{
		// Only entries added before Start are shown, since Start reads the count once; a repeated
		// key makes Dictionary.Add throw.
		mInfoEx.Add(key,info_w);
	}

	/*-----------------------------------------------------------------------------------------*/
	void term () {
		switch( mRNo1 ) {
		// The step is incremented first so the cleanup runs once, even though Update keeps calling
		// term every frame.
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
			if( mInfoEx != null ){
				mInfoEx = null;
			}
			break;
		case 1:
			break;
		}
	}
}
