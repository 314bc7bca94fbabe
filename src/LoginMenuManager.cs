/*
 * Builds a debug login menu with NGUI and lets the user pick server tables and a user ID before
 * booting. Create sets SysManager state, makes an 800x480 UI root with a gray camera and attaches
 * this component. Start loads a bitmap font and makes one clickable label per table row, each
 * wired by name to an OnMenu00_NN handler. Clicking the left half of a row steps its value down
 * and the right half steps it up, clamped to a range, and the results are kept in public statics.
 * Update activates the labels once and rewrites the value rows every frame.
 */
using UnityEngine;

public class LoginMenuManager : MonoBehaviour {
	
	public enum eRNO {
		INIT=0,	//初期化
		MOVE,	//動作中
		TERM,	//遷移中
		MENU00,	//メニューページ00
		MENU01,	//メニューページ01
	};
	/// <summary>
	/// Two slots: slot 0 holds the page and slot 1 the step within it. Awake starts them at MENU00
	/// and INIT.
	/// </summary>
	private eRNO[] sRNo;

	private UIFont mAsc;
	private UILabel[] mLoginMenu00;

	/// <summary>
	/// A UserID of 0 means no override. Run To Boot only copies a nonzero value to SysManager, and
	/// the label shows "default" for 0.
	/// </summary>
	public static int UserID = 0;				//forログインサーバー
	public static string FirstURLName="default";
	private int FirstURLNo=0;
	public static string BaseServerName="default";
	private int BaseServerNo=0;
	public static string DlServerName="default";
	private int DlServerNo=0;
		
	/// <summary>
	/// Each name table starts with "default", so the matching index fields start on that entry.
	/// Each index is clamped to its own table's last entry.
	/// </summary>
	private static string[] firsturlnametbl = {
		"default"
		,"http://app.service.example/"
		,"http://stage.service.example/"
	};
	private static string[] baseservernametbl = {
		"default"
		,"http://app.service.example/"
		,"http://stage.service.example/"
		,"http://dev.service.example/"
	};
	private static string[] dlservernametbl = {
		"default"
		,"http://dl.service.example/"
		,"http://stage.service.example/Develop/"
	};
	public struct TBLMENU {
		public string		nam;
		public string		txt;
		public Vector2	pos;
		public TBLMENU( string n, string t, Vector2 p ) {
			this.nam = n;
			this.txt = t;
			this.pos = p;
		}
	};
	/// <summary>
	/// Row order matters. AddMenu wires row N to OnMenu00_0N by index, and the Disp methods write
	/// straight to rows 1 to 4.
	/// </summary>
	private TBLMENU[] sTblMenu00 = {
		new TBLMENU( "Menu00_0", "Run To Boot", new Vector2( 0.0f, -144.0f ) )
		,new TBLMENU( "Menu00_1", "First URL", new Vector2( 0.0f, 112.0f ) )
		,new TBLMENU( "Menu00_2", "Server", new Vector2( 0.0f, 48.0f ) )
		,new TBLMENU( "Menu00_3", "DL Server", new Vector2( 0.0f, -16.0f ) )
		,new TBLMENU( "Menu00_4", "User ID", new Vector2( 0.0f, -80.0f ) )
	};
	//------------------------------------
	public static void Create() {
		// Sets SysManager slot 1 to MENU and registers the new root as SysManager.sManager before
		// this component exists.
		SysManager.sRNo[1] = SysManager.eRNO.MENU;
		GameObject root = NGUITools.CreateUI( false, LayerMask.NameToLayer( "UI_MIDDLE" ) ).gameObject;
		root.name = "LoginMenuRoot";
		SysManager.sManager = root;
		
		UIRoot	aro = root.GetComponent<UIRoot>();
		aro.scalingStyle = UIRoot.Scaling.ConstrainedOnMobiles;
		aro.manualWidth  = 800;
		aro.manualHeight = 480;
		aro.fitWidth = true;
		aro.fitHeight = true;
		
		Camera cam = root.transform.Find("Camera").camera;
		cam.depth = 0.0f;
		cam.backgroundColor = new Color(0.25f,0.25f,0.25f);
		cam.clearFlags = CameraClearFlags.Color;
		
		// Added last, so Awake and Start run on a root that is already configured.
		root.AddComponent<LoginMenuManager>();
	}
	//--------------------------------------
	void Awake() {
		sRNo = new eRNO[2]{
			eRNO.MENU00		//ページ０ｏ
			,eRNO.INIT
		};
		
	}
	//--------------------------------------
	// Use this for initialization
	void Start () {
		mAsc = ((GameObject)Resources.Load( "Common/Prefabs/FontAscii" )).GetComponent<UIFont>();
		mLoginMenu00 = new UILabel[sTblMenu00.Length];
		AddMenu("Menu00",sTblMenu00, out mLoginMenu00);
		
		
	}
	//--------
	void AddMenu( string nam, TBLMENU[] tbl, out UILabel[] men) {
		men = new UILabel[tbl.Length];

		for( int cnt =0;cnt<tbl.Length;cnt++){
			UILabel lbl;
			// The index is zero-padded to two digits. For example, cnt 3 gives "_03", so the click
			// handler is looked up by the name "OnMenu00_03".
			string num = "_" + cnt.ToString().PadLeft(2,'0');
			lbl = NGUITools.AddWidget<UILabel>( this.gameObject );
			lbl.name = nam + num;
			lbl.bitmapFont = mAsc;
			lbl.fontSize = 32;
			lbl.overflowMethod = UILabel.Overflow.ClampContent;
			lbl.width = 700;
			lbl.height = 32;
			lbl.text = tbl[cnt].txt;
			
			lbl.transform.localPosition = tbl[cnt].pos;
			
			// The collider matches the label's 700x32 size, so a click anywhere on the row counts.
			BoxCollider col = lbl.gameObject.AddComponent<BoxCollider>();
			col.size = new Vector3( (float)lbl.width, (float)lbl.height, 0.0f );
			
			UIButton but = lbl.gameObject.AddComponent<UIButton>();
			but.hover = Color.white;
			but.disabledColor = Color.white;
			but.pressed = Color.blue;
			but.duration = 0.0f;
			but.onClick.Add( new EventDelegate( this, "On" + nam + num ) );
			
			men[cnt]=lbl;
		}
		
	}
	//--------
	// Update is called once per frame
	void Update () {
		// Menu00 only acts on INIT. It switches to MOVE and activates the labels, so this happens
		// on the first frame only.
		Menu00();
		
		
		// These calls replace the table texts of rows 1 to 4 each frame with the current
		// selections.
		DispFirstURL();		//debug画面を書き換える。 FirstURLの値
		DispBaseServer();
		DispDlServer();
		
		DispUserID();		//debug画面を書き換える。
	}
	//--------
	void Menu00() {
		if( sRNo[1] == eRNO.INIT ) {
			sRNo[1] = eRNO.MOVE;
			SetMenu00( true );
		}
	}
	//-----------------------------------
	void SetMenu00( bool act ) {
		foreach( UILabel lbl in mLoginMenu00 ) {
			lbl.gameObject.SetActive( act );
		}
	}
	
	//menu00
	//--------	Run To Boot
	public void OnMenu00_00() {
		if ( UserID!=0 ) {
			SysManager.sPersonID = UserID;
			Debug.Log("Rewrite : PersonID :" + UserID.ToString() );
		}
		SysManager.SetRNo( SysManager.eRNO.BOOT, SysManager.eRNO.BOOT );
	}
	//-----------------------------------	FirstURL
	public void OnMenu00_01() {
		//start 0
		int ic = firsturlnametbl.Length-1;
		// GetVal gives -1 or +1. With 3 entries at index 2, a +1 makes 3, which is clamped back to
		// 2.
		FirstURLNo += GetVal();
		if( FirstURLNo<0 ) {
			FirstURLNo = 0;
		}
		if( FirstURLNo>ic ) {
			FirstURLNo = ic;
		}
		FirstURLName = firsturlnametbl[FirstURLNo];
		DispFirstURL();
	}
	//-----------------------------------	Base Server
	public void OnMenu00_02() {
		int ic = baseservernametbl.Length-1;
		BaseServerNo += GetVal();
		if( BaseServerNo<0 ) {
			BaseServerNo = 0;
		}
		if( BaseServerNo>ic ) {
			BaseServerNo = ic;
		}
		BaseServerName = baseservernametbl[BaseServerNo];
		DispBaseServer();
	}
	//-----------------------------------	DL Server
	public void OnMenu00_03() {
		//start 0
		int ic = dlservernametbl.Length-1;
		DlServerNo += GetVal();
		if( DlServerNo<0 ) {
			DlServerNo = 0;
		}
		if( DlServerNo>ic ) {
			DlServerNo = ic;
		}
		DlServerName = dlservernametbl[DlServerNo];
		DispDlServer();
	}
	//-----------------------------------	ログインUserID
	public void OnMenu00_04() {
		// The user ID is stepped by 1 within 0 to 100.
		int ic = 100;
		UserID += GetVal();
		if ( UserID<0)  { UserID = 0; }
		if ( UserID>ic) { UserID = ic; }
		DispUserID();
	}
	//-------------------------------------
	void DispFirstURL() {
		mLoginMenu00[1].text = "FirstURL - " + FirstURLName;
	}
	//--
	void DispBaseServer() {
		mLoginMenu00[2].text = "BaseURL - " + BaseServerName;
	}
	//--
	void DispDlServer() {
		mLoginMenu00[3].text = "DlURL - " + DlServerName;
	}
	//--
	void DispUserID() {
		if ( UserID==0 ){
			mLoginMenu00[4].text = "User ID - default";
		} else {
			mLoginMenu00[4].text = "User ID - " + UserID.ToString();
		}
	}
	//-------------------------------------
	int GetVal() {
		// Maps the mouse position into the panel's local space. Labels are centered on x 0, so a
		// click left of center gives -1 and any other click gives +1.
		UIPanel pa = this.gameObject.GetComponent<UIPanel>();
		Camera cam = NGUITools.FindCameraForLayer( LayerMask.NameToLayer("UI_MIDDLE") ).camera;
		Vector3 pos = cam.ScreenToWorldPoint( Input.mousePosition );
			pos = pa.worldToLocal.MultiplyPoint3x4( pos );
		if( pos.x<0 ) {
			return -1;
		}
		return 1;
	}
	//-------------------------------------
	void SetRNo( eRNO r0, eRNO r1 ) {
		sRNo[0] = r0;
		sRNo[1] = r1;
	}
	//-----------------------------------
}
