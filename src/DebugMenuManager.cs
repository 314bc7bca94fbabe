/*
 * Builds a two-page debug menu on an NGUI root to pick players, stage and difficulty, then start a
 * VS-COM game. Create sets up the root, camera and this component; Start builds clickable labels
 * from the TBLMENU tables, each wired by name to a handler OnMenuNN_MM. Update dispatches on sRNo,
 * where slot 0 is the page and slot 1 a one-shot INIT step that switches visible labels and
 * refreshes their text. Value handlers step by -1 or +1 according to which half of the row was
 * clicked, via GetVal, and write shared settings in SysManager.
 */
using UnityEngine;

public class DebugMenuManager : MonoBehaviour
{
	public enum eRNO{
		INIT = 0,
	    MOVE,
	    TERM,
	    MENU00,
	    MENU01
	}
	
	/// <summary>
	/// Display text and local position for one label, read by AddMenu.
	/// </summary>
	public struct TBLMENU
	{
		public string	 nam;
		public string	 txt;
		public Vector2	 pos;

		public TBLMENU(string n, string t, Vector2 p)
		{
			nam  = n;
			txt  = t;
			pos  = p;
		}
	};
	
	/// <summary>
	/// Slot 0 selects the page, slot 1 the step within it.
	/// </summary>
	private eRNO[] sRNo;
	private UIFont mAsc;
	public static void Create()
	{
		SysManager.sRNo[1] = SysManager.eRNO.MENU;
		
		GameObject rootObj = NGUITools.CreateUI(false, LayerMask.NameToLayer("UI_MIDDLE")).gameObject;
		rootObj.name = "DebugMenuRoot";
		SysManager.sManager = rootObj;

		UIRoot rt = rootObj.GetComponent<UIRoot>();
		// Layout uses an 800x480 virtual screen, which the table positions assume.
		rt.scalingStyle  = UIRoot.Scaling.ConstrainedOnMobiles;
		rt.manualWidth   = 800;
		rt.manualHeight  = 480;
		rt.fitWidth      = true;
		rt.fitHeight     = true;
		
		Camera cam = rootObj.transform.Find("Camera").camera;
		cam.depth = 0.0f;
		cam.backgroundColor = new Color(0.25f, 0.25f, 0.25f);
		cam.clearFlags = CameraClearFlags.Color;
		
		rootObj.AddComponent<DebugMenuManager>();
	}
	
	TBLMENU[] sTblMenu00 = new TBLMENU[2] {
		new TBLMENU("Menu00_0", "Run Menu",   new Vector2(   0.0f, -128.0f)),
		new TBLMENU("Menu00_1", "Debug 1",    new Vector2(   0.0f,    0.0f)),
	};
	
	TBLMENU[] sTblMenu01 = new TBLMENU[6] {
		new TBLMENU("Menu01_0", "Back",       new Vector2(   0.0f,  150.0f)),
		new TBLMENU("Menu01_1", "PL1",        new Vector2(   0.0f,  100.0f)),
		new TBLMENU("Menu01_2", "PL2",        new Vector2(   0.0f,   50.0f)),
		new TBLMENU("Menu01_3", "STG",        new Vector2(   0.0f,    0.0f)),
		new TBLMENU("Menu01_4", "DIFF",       new Vector2(   0.0f,  -50.0f)),
		new TBLMENU("Menu01_5", "Go Debug1", new Vector2(   0.0f, -100.0f)),
	};
	
	private UILabel[]  mDebugMenu00;
	private UILabel[]  mDebugMenu01;

	void Awake()
	{
		// Starts on the first page with INIT pending, so the first Update shows it.
		sRNo = new eRNO[2] { eRNO.MENU00, eRNO.INIT };
    }
	    
	void Start()
	{
		// Loaded before AddMenu, since every label takes this font.
		mAsc  = Resources.Load<GameObject>("Common/Prefabs/FontAscii").GetComponent<UIFont>();
		
		mDebugMenu00 = new UILabel[sTblMenu00.Length];
		AddMenu("Menu00", sTblMenu00, out mDebugMenu00);
		mDebugMenu01 = new UILabel[sTblMenu01.Length];
		AddMenu("Menu01", sTblMenu01, out mDebugMenu01);
	}
	
	void  AddMenu(string nam, TBLMENU[] tbl, out UILabel[] men)
	{	
		men  = new UILabel[tbl.Length];
		
		for(int i=0; i<tbl.Length; i++){
			// Index 3 gives "_03", so label "Menu01_03" calls OnMenu01_03; EventDelegate binds by
			// method name, so table order and handler names must match.
			string kind = "_"+i.ToString().PadLeft(2, '0');
			
			// ラベル
			UILabel lb = NGUITools.AddWidget<UILabel>(gameObject);		
			lb.name              = nam+kind;
			lb.bitmapFont        = mAsc;
			lb.fontSize          = 32;
			lb.overflowMethod    = UILabel.Overflow.ClampContent;
			lb.width             = 700;
			lb.height            = 32;
			lb.text              = tbl[i].txt;
			lb.transform.localPosition = tbl[i].pos;
	
			// ボタン属性
			BoxCollider bc = lb.gameObject.AddComponent<BoxCollider>();
			// The collider covers the whole 700x32 label, making the full row clickable for
			// GetVal.
			bc.size = new Vector3(lb.width, lb.height, 0);
	
			UIButton bu = lb.gameObject.AddComponent<UIButton>();
			bu.hover            = Color.white;
			bu.disabledColor    = Color.white;
			bu.pressed          = Color.blue;
			bu.duration         = 0.0f;
			bu.onClick.Add(new EventDelegate(this, "On"+nam+kind));
			
			men[i] = lb;
		}
	}

	void Update()
	{
		// Any other page value leaves the menu idle.
		switch(sRNo[0])
		{
		case eRNO.MENU00:	Menu00();		break;
		case eRNO.MENU01:	Menu01();		break;
		}
	}

	void  Menu00()
	{
		// Runs once per page entry; MOVE then idles, and handlers refresh their own labels.
		if (sRNo[1] == eRNO.INIT){
			sRNo[1] = eRNO.MOVE;
			
			SetMenu00(true);	
			SetMenu01(false);				
		}		
	}

	void  Menu01()
	{
		if (sRNo[1] == eRNO.INIT){
			sRNo[1] = eRNO.MOVE;
			
			SetMenu00(false);	
			SetMenu01(true);				

			// Refreshes all four value rows when the page opens.
			DispPL(0);
			DispPL(1);
			DispSTG();
			DispDIFF();
		}		
	}
	
	void  Menu02()
	{
	}

	void  SetMenu00(bool act)
	{
		foreach(UILabel lb in mDebugMenu00){
			lb.gameObject.SetActive(act);
		}
	}

	void  SetMenu01(bool act)
	{
		foreach(UILabel lb in mDebugMenu01){
			lb.gameObject.SetActive(act);
		}
	}

	public void  OnMenu00_00()
	{	
		SysManager.SetRNo(SysManager.eRNO.MENU, SysManager.eRNO.BOOT);
	}

	public void  OnMenu00_01()
	{
		SetRNo(eRNO.MENU01, eRNO.INIT);
    }

	public void  OnMenu01_00()
	{
		SetRNo(eRNO.MENU00, eRNO.INIT);
    }

	public void  OnMenu01_01()
	{
		SetPL(0);
	}

	public void  OnMenu01_02()
	{
		SetPL(1);
	}

	public void  OnMenu01_03()
	{
		// Stage is clamped to 0..17 and shown as 1..18: at 17, +1 gives 18, clamped back to 17,
		// shown "Stage - 18".
		int STAGE_MAX = 17;
		
		SysManager.sStageNo += GetVal();
		if (SysManager.sStageNo < 0){
			SysManager.sStageNo = 0;
		}
		if (SysManager.sStageNo > STAGE_MAX){
			SysManager.sStageNo = STAGE_MAX;
		}
		
		SysManager.sSingleIndex = (short)(SysManager.sStageNo % SysManager.ciSINGLE_EM_MAX);
		DispSTG();
	}

	public void  OnMenu01_04()
	{
		// Clamped to 0..4 to match the five names in DispDIFF; the difficulty value is then looked
		// up from this index and sSingleIndex.
		SysManager.sDiffIndex += (short)GetVal();
		if (SysManager.sDiffIndex < 0){
			SysManager.sDiffIndex = 0;
		}
		if (SysManager.sDiffIndex > 4){
			SysManager.sDiffIndex = 4;
		}
		
		SysManager.sDifficult = CharSel.single_difficult_tbl[SysManager.sDiffIndex, SysManager.sSingleIndex];
		DispDIFF();
	}

	public void  OnMenu01_05()
	{
		SysManager.sGameMode	 = SysManager.eGAMEMODE.VS;
		SysManager.sGameSubMode  = SysManager.eGAMESUBMODE.VS_COM;
		SysManager.SetRNo(SysManager.eRNO.GAME, SysManager.eRNO.BOOT);		
    }

	public void  OnMenu02_00()
	{
    }

	public void  OnMenu03_00()
	{
    }

	private void  SetPL(int p)
	{
		// Below 0 wraps to 50; above 50 becomes ID_BIMAX_FLAME.
		int  PLID_MAX = 50;

		SysManager.sPlayer[p].miPlID   = (SysManager.ePlID)((int)SysManager.sPlayer[p].miPlID + GetVal());
		
		if (SysManager.sPlayer[p].miPlID < 0){
			SysManager.sPlayer[p].miPlID = (SysManager.ePlID)PLID_MAX;
		}
		if (SysManager.sPlayer[p].miPlID > (SysManager.ePlID)PLID_MAX){
			SysManager.sPlayer[p].miPlID = SysManager.ePlID.ID_BIMAX_FLAME;
		}
		
		DispPL(p);
	}
	
	private void  DispPL(int p)
	{
		// Labels 1 and 2 are the PL1 and PL2 rows.
		mDebugMenu01[p+1].text = "PL"+(p+1)+" - "+GameUI.GetCharacterNameDelCR(p);
	}	
	
	private void  DispSTG()
	{
		mDebugMenu01[3].text = "Stage - "+(SysManager.sStageNo+1);
	}
	
	private void  DispDIFF()
	{
		string[] diff = {"KID", "EASY", "NORMAL", "HARD", "VERYHARD"};
		// The index is valid only because OnMenu01_04 keeps it in 0..4.
		mDebugMenu01[4].text = "Diff - "+diff[(int)SysManager.sDiffIndex];
	}

	/// <summary>
	/// Maps the mouse position into this panel's local space; labels are centred on x 0, so a click
	/// left of centre gives -1 and anywhere else +1.
	/// </summary>
	private int  GetVal()
	{
		UIPanel  pan = gameObject.GetComponent<UIPanel>();
	
		Camera cam   = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI_MIDDLE")).camera;
		Vector3 cpos = cam.ScreenToWorldPoint(Input.mousePosition);
		cpos         = pan.worldToLocal.MultiplyPoint3x4(cpos);
					
		if (cpos.x < 0){
			return -1;
		}else{
			return  1;
		}
	}
	
	/// <summary>
	/// Putting INIT in slot 1 makes the next Update rerun the page setup.
	/// </summary>
	private void  SetRNo(eRNO r0, eRNO r1)
	{
		sRNo[0] = r0;
		sRNo[1] = r1;
	}
}
