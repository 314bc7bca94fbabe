/*
 * Loads a challenge area's grid layout from JSON and lets the player drag the area vertically
 * within bounds. Start reads the area path, maps each JSON entry to a child sprite by id, sizes
 * and names each sprite from its type, and adds colliders and event triggers to the area and to
 * every grid. onGridPress records the touch point, and onGridDrag moves the area by the vertical
 * change since the last event.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChallengeMapEdit : MonoBehaviour {
	// カメラ
	private Camera mCamera;
	private UIPanel mPanel;
	private Vector3 mPosDrag;
	private GameObject mMap;
	private UIWidget mArea;
	private int mAreaNo;
	/// <summary>
	/// Grid sprite and type, keyed by the id that is also the child's name.
	/// </summary>
	private Dictionary<int,GRIDINFO> mGrid;
	void Awake() {
		mGrid = new Dictionary<int,GRIDINFO>();
	}
	// Use this for initialization
	void Start () {
		mCamera = base.transform.Find( "Camera" ).gameObject.GetComponent<Camera>();
		mPanel = GetComponent<UIPanel>();
		mMap = ChallengeTools.GetMapRoot( "ChallengeMapEdit" );
		// マスの読み込み
		string area_path = ChallengeTools.GetArea( mMap, out mArea, out mAreaNo );
		Debug.Log( "Loaded Area "+mAreaNo );
		Transform tmp;
		// Non-boss entries are numbered from 1 and boss entries from 1000, both in JSON order.
		int idNo = 1;
		int boss_idno = 1000;
		List<System.Object> jsonData;
		GRIDINFO gridinfo;
		jsonData = ChallengeTools.OpenJSON( area_path );
		foreach( List<System.Object> gridGroup in jsonData ) {
			// The JSON parser yields numbers as long, so a second cast is needed to reach the
			// enum.
			eGRIDTYPE type = (eGRIDTYPE)(int)(long)gridGroup[0];
			if( type != eGRIDTYPE.BOSS ) {
				tmp = mArea.transform.Find( idNo.ToString() );
				if( tmp == null ) {
					Debug.LogError( idNo.ToString()+"が設置されていません" );
				} else {
					gridinfo = new GRIDINFO();
					gridinfo.spr = tmp.GetComponent<UISprite>();
					gridinfo.type = type;
					mGrid.Add( idNo, gridinfo );
				}
				// The id advances even when the child is missing, so later entries still match
				// their numbered children.
				idNo++;
			} else {
				tmp = mArea.transform.Find( boss_idno.ToString() );
				if( tmp == null ) {
					Debug.LogError( boss_idno.ToString()+"が設置されていません" );
				} else {
					gridinfo = new GRIDINFO();
					gridinfo.spr = tmp.GetComponent<UISprite>();
					gridinfo.type = type;
					mGrid.Add( boss_idno, gridinfo );
				}
				boss_idno++;
			}
		}
		// エリアにコライダーをつける
		BoxCollider collider = mArea.gameObject.AddComponent<BoxCollider>();
		collider.size = new Vector3( mArea.width, mArea.height );
		UIEventTrigger evtTrigger = mArea.gameObject.AddComponent<UIEventTrigger>();
		// Delegates are bound by method name, so renaming onGridPress, onGridDrag or onGridTouch
		// breaks them without a compile error.
		evtTrigger.onPress.Add( new EventDelegate( this, "onGridPress" ) );
		evtTrigger.onDrag.Add( new EventDelegate( this, "onGridDrag" ) );
		GRIDSPR gridspr;
		foreach( KeyValuePair<int,GRIDINFO> item in mGrid ) {
			// グリッドを設置、再配布
			gridspr = ChallengeTools.GridSpr( item.Value.type );
			item.Value.spr.spriteName = gridspr.normal;
			item.Value.spr.height = item.Value.spr.width = gridspr.size;
			collider = item.Value.spr.gameObject.AddComponent<BoxCollider>();
			collider.size = new Vector3( gridspr.size, gridspr.size );
			evtTrigger = item.Value.spr.gameObject.AddComponent<UIEventTrigger>();
			EventDelegate eventDelegate = new EventDelegate( this, "onGridTouch" );
			EventDelegate.Parameter parameter;
			parameter = eventDelegate.parameters[0];
			// The grid id becomes onGridTouch's first argument.
			parameter.value = item.Key;
			evtTrigger.onClick.Add( eventDelegate );
			// Each grid also gets the press and drag handlers, so a drag that starts on a grid
			// still scrolls the area.
			evtTrigger.onPress.Add( new EventDelegate( this, "onGridPress" ) );
			evtTrigger.onDrag.Add( new EventDelegate( this, "onGridDrag" ) );
		}
	}
	// Update is called once per frame
	void Update () {
		
	}
	private void onGridTouch( object obj ) {
	}
	// グリッドを掴んだ
	private void onGridPress() {
		// カメラから見た現在のポジションを取得
		Vector3 tmp = mCamera.ScreenToWorldPoint( Input.mousePosition );
		// パネル中心点から見たオブジェクトの現在地
		mPosDrag = mPanel.worldToLocal * tmp;
	}
	// グリッドをドラッグした
	private void onGridDrag() {
		// カメラから見た現在のポジションを取得
		Vector3 tmp = mCamera.ScreenToWorldPoint( Input.mousePosition );
		// パネル中心点から見たオブジェクトの現在地
		tmp = mPanel.worldToLocal * tmp;
		// 移動差分を調べる
		float sa_y = ( tmp.y - mPosDrag.y );
		mPosDrag = tmp;
		tmp = mArea.transform.localPosition;
		tmp.y += sa_y;
		// 範囲制限
		if( tmp.y > ( ( mArea.height/2 ) - 240.0f ) ) {
			tmp.y = ( ( mArea.height/2 ) - 240.0f );
		}
		if( tmp.y < ( ( -mArea.height/2 ) + 240.0f ) ) {
			tmp.y = ( ( -mArea.height/2 ) + 240.0f );
		}
		mArea.transform.localPosition = tmp;
	}
}
