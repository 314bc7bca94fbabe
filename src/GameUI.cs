/*
 * Drives a two-player battle HUD from the shared SysManager player state. Awake looks up each
 * player's face, name, HP panel, win marks, combo label and three SP segments by child path. Start
 * sets the CPU mark, faces and names once. Update then redraws time, score, hits and each player's
 * HP, SP, wins, combo and name colour every frame. Challenge mode replaces the two win marks with
 * a single win counter.
 */
using UnityEngine;

public class GameUI : MonoBehaviour
{
	public struct PLAYERUI
	{
		public UISprite						moFace;
		public UILabel						moName;
		public UIPanel						moHP;
		public UISprite[]					moWin;
		public GameObject[]				moSP;
		public UILabel						moCombo;
	}
	
	PLAYERUI[]								msPlayer;
	public PLAYERUI[]					ssPlayer
	{
		get{ return msPlayer; }
	}

	UILabel										moTime;
	UILabel										moHit;
	UILabel										moScore;
	UISprite									moCPU;
	UILabel										moWinX;
	
	int[]											miReCombo;
	int												miHit;
	
	void Awake()
	{
		msPlayer						= new PLAYERUI[2];
		miReCombo						= new int[2];
		
		for( int i=0 ; i<2 ; i++ )
		{
			// Child paths are numbered per player (Face1, Gauge2, ...); if a child is missing,
			// Find returns null and the GetComponent call throws.
			msPlayer[i].moFace		= transform.Find( "Face"+(i+1) ).GetComponent<UISprite>();
			msPlayer[i].moName		= transform.Find( "Panel_Name/Name"+(i+1) ).GetComponent<UILabel>();
			Transform gauge			= transform.Find( "Gauge"+(i+1) );
			msPlayer[i].moHP		= gauge.Find( "Panel_HP" ).GetComponent<UIPanel>();
			msPlayer[i].moWin		= new UISprite[2];
			msPlayer[i].moWin[0]	= gauge.Find( "Win0" ).GetComponent<UISprite>();
			msPlayer[i].moWin[1]	= gauge.Find( "Win1" ).GetComponent<UISprite>();
			msPlayer[i].moCombo		= gauge.Find( "Combo" ).GetComponent<UILabel>();
			msPlayer[i].moSP		= new GameObject[3];
			for( int j=0 ; j<3 ; j++ )
			{
				// SP segments are named SPf plus the player number plus the segment index, e.g.
				// SPf10 to SPf12 for slot 0; the first child of each is what gets scaled.
				Transform work		= transform.Find( "Panel_SP/SPf"+(i+1).ToString()+j.ToString() );
				msPlayer[i].moSP[j]	= work.GetChild(0).gameObject;
			}
		}
		
		moTime							= transform.Find( "Panel_SP/Time" ).GetComponent<UILabel>();
		moHit							= transform.Find( "Panel_SP/Hit" ).GetComponent<UILabel>();
		moScore							= transform.Find( "Panel_SP/Score" ).GetComponent<UILabel>();
		moCPU							= transform.Find( "Panel_SP/PL2" ).GetComponent<UISprite>();
		moWinX							= transform.Find( "Panel_Name/WinX" ).GetComponent<UILabel>();
		
		// Challenge mode shows one lit win mark for slot 0 and the WinX counter instead of the
		// two-ball display.
		if( SysManager.sGameMode == SysManager.eGAMEMODE.CHALLENGE )
		{
			msPlayer[0].moWin[1].spriteName = "win_ball1";
			msPlayer[0].moWin[0].gameObject.SetActive( false );
			msPlayer[1].moWin[0].gameObject.SetActive( false );
			msPlayer[1].moWin[1].gameObject.SetActive( false );
			moWinX.gameObject.SetActive( true );
		}
	}
	
	// プレイヤー名テーブル
	public static string[]				sTblName=
	{
		"BIMA-X \nFLAME MODE","BIMA-X \nSTORM MODE","BIMA-X \nEARTH MODE","DUMMY003","DUMMY004",
		"AZAZEL","IRON MASK \nREBORN","DUMMY007","DUMMY008",
		"TORGA \nTHUNDER MODE","DUMMY010",
		"KRANION","KRANION \n-One Rod-","KRANION \n-Two Rods-",
		"BACHYURA","AZELLOT","KARAX",
		"ZACROS","ZOIK","PROTEUS",
		"RAFFLESIAN","GUIRO","MAGNA",
		"NERMEAN","DRACONER",
		"DUMMY025","DUMMY026","DUMMY027","DUMMY028",
		"DUMMY029","DUMMY030","DUMMY031","DUMMY032",
		"DUMMY033","DUMMY034","DUMMY035","DUMMY036","DUMMY037","BIMA-X \nFLAME MODE S",
		"DUMMY039","DUMMY040","DUMMY041","DUMMY042","DUMMY043",
		"DUMMY044","DUMMY045","DUMMY046","DUMMY047","DUMMY048","DUMMY049","DUMMY050",
	};
	
	// 顔画像名テーブル
	public static string[]				sTblFace=
	{
		"ico_pl0000","ico_pl0001","ico_pl0002","ico_pl0000","ico_pl0000",
		"ico_pl0005","ico_pl0006","ico_pl0000","ico_pl0000",
		"ico_pl0009","ico_pl0000",
		"ico_pl0011","ico_pl0012","ico_pl0013",
		"ico_pl0014","ico_pl0015","ico_pl0016",
		"ico_pl0017","ico_pl0018","ico_pl0019",
		"ico_pl0020","ico_pl0021","ico_pl0022",
		"ico_pl0023","ico_pl0024",
		"ico_pl0000","ico_pl0000","ico_pl0000","ico_pl0000",
		"ico_pl0000","ico_pl0000","ico_pl0000","ico_pl0000",
		"ico_pl0000","ico_pl0000","ico_pl0000","ico_pl0000","ico_pl0000","ico_pl0038",
		"ico_pl0000","ico_pl0000","ico_pl0000","ico_pl0000","ico_pl0000",
		"ico_pl0000","ico_pl0000","ico_pl0000","ico_pl0000","ico_pl0000","ico_pl0000","ico_pl0000",
	};
	
	void Start()
	{
		InitCPU();
		for( int i=0 ; i<2 ; i++ )
		{
			InitFace( i );
			InitName( i );
		}
	}
	
	void Update()
	{
		DispTime();
		DispScore();
		DispHit();
		for( int i=0 ; i<2 ; i++ )
		{
			DispHP( i );
			DispSP( i );
			DispWin( i );
			DispReCombo( i );
			DispName( i );
		}
	}
		
	// CPUマーク描画
	void InitCPU()
	{
		// Outside VS friend mode the opponent gets the "text_cpu" sprite, and its left anchor is
		// set to -30.
		if( SysManager.sGameMode != SysManager.eGAMEMODE.VS || SysManager.sGameSubMode != SysManager.eGAMESUBMODE.VS_FRIEND )
		{
			moCPU.spriteName		= "text_cpu";
			moCPU.leftAnchor.absolute = -30;
		}
	}
	
	// 顔マーク描画
	void InitFace( int p )
	{
		// The face and name tables are indexed by the player's miPlID cast to int, so their
		// entries must line up with those ID values.
		msPlayer[p].moFace.spriteName	= sTblFace[ (int)SysManager.sPlayer[p].miPlID ];
	}
	
	// 愛称描画
	void InitName( int p )
	{
		string wStr						= GetCharacterNameDelCR( p );
		msPlayer[p].moName.text			= wStr;
		msPlayer[p].moName.fontSize		= 18;
		// Length is counted after line breaks are removed; a name over 18 characters, e.g. 19,
		// drops to size 16.
		if( wStr.Length > 18 )
		{
			msPlayer[p].moName.fontSize	= 16;
		}
	}
	
	void DispName( int p )
	{
		Color color						= Color.white;
		// The base colour is red while miAT exceeds 100 and white otherwise.
		if( SysManager.sPlayer[p].miAT > 100 )
		{
			color						= Color.red;
		}else
		{
			color						= Color.white;
		}
		int invintime					= SysManager.sPlayer[p].miInvinTime;
		// While miInvinTime is positive, the colour is mixed toward yellow (1, 1, 0) with a weight
		// that swings over 60 units: 30 gives pure yellow, 45 half, and 60 the base colour again.
		if( invintime > 0 )
		{
			float wBlend;
			if( (invintime/30) % 2 == 0 )
			{
				wBlend					= (30 - (invintime%30))/30.0f;
			}else
			{
				wBlend					= (invintime%30)/30.0f;
			}
			color						= new Color( color.r*wBlend + 1.0f*(1.0f-wBlend), color.g*wBlend + 1.0f*(1.0f-wBlend), color.b*wBlend + 0.0f*(1.0f-wBlend) );
		}
		msPlayer[p].moName.color		= color;
	}
	
	void DispTime()
	{
		// Integer division truncates; e.g. 125 divided by 60 shows 2.
		int wTime						= SysManager.sGameTime/SysManager.ciFPS;
		moTime.text						= wTime.ToString();
	}
	
	void DispScore()
	{
		moScore.text					= SysManager.sScore.ToString();
	}
	
	void DispHP( int p )
	{
		// The bar is 240 units at full HP; e.g. 50 of 100 gives width 120 and a clip offset of
		// (240 - 120) / 2 = 60, mirrored for slot 1.
		float wHP						= 240.0f * SysManager.sPlayer[p].miHP / SysManager.sPlayer[p].miHPMax;
		// At zero HP the panel is disabled rather than clipped to zero width.
		if( wHP == 0.0f )
		{
			msPlayer[p].moHP.enabled	= false;
			return;
		}
		Vector2 wClipOffset				= msPlayer[p].moHP.clipOffset;
		Vector4 wClipRegion				= msPlayer[p].moHP.baseClipRegion;
		wClipOffset.x					= (240.0f - wHP)/2.0f;
		wClipRegion.z					= wHP;
		if( p == 0 )
		{
			
		}else
		{
			wClipOffset.x				= -wClipOffset.x;
		}
		msPlayer[p].moHP.enabled		= true;
		msPlayer[p].moHP.clipOffset		= wClipOffset;
		msPlayer[p].moHP.baseClipRegion	= wClipRegion;
	}
	
	void DispSP( int p )
	{
		// Each segment holds 200 points; e.g. 450 fills two segments, scales the third to 50/200 =
		// 0.25 and zeroes the rest. At 600 all three are full and the partial step is skipped.
		int wSpGauge					= SysManager.sPlayer[p].miSpGauge;
		int wSpAmari					= wSpGauge % 200;
		int wSpKosu						= wSpGauge / 200;
		float wSpGaugeScale				= wSpAmari/200.0f;
		
		int i;
		for( i=0 ; i<wSpKosu ; i++ )
		{
			msPlayer[p].moSP[i].transform.localScale = Vector3.one;
		}
		if( i < 3 )
		{
			msPlayer[p].moSP[i].transform.localScale = new Vector3( wSpGaugeScale, 1.0f, 1.0f );			
		}
		for( i = wSpKosu+1 ; i<3 ; i++ )
		{
			msPlayer[p].moSP[i].transform.localScale = Vector3.zero;
		}
	}
	
	void DispWin( int p )
	{
		if( SysManager.sGameMode != SysManager.eGAMEMODE.CHALLENGE )
		{
			int i;
			// Lights miWin balls, then resets the remaining balls of the two slots to unlit.
			for( i=0 ; i<SysManager.sPlayer[p].miWin ; i++ )
			{
				msPlayer[p].moWin[i].spriteName = "win_ball1";
			}
			for( ; i<2 ; i++ )
			{
				msPlayer[p].moWin[i].spriteName = "win_ball0";
			}
		}else
		{
			// Challenge mode shows only slot 0's win count, as text.
			moWinX.text				= "x" + SysManager.sPlayer[0].miWin;
		}
	}
	
	static public string GetCharacterName( SysManager.ePlID id )
	{
		return sTblName[ (int)id ];
	}
	
	static public string GetCharacterName( int p )
	{
		return GetCharacterName( SysManager.sPlayer[p].miPlID );
	}
	
	static public string GetCharacterNameDelCR( SysManager.ePlID id )
	{
		// Copies the name into a buffer of the same size while skipping '\n', then builds the
		// string from only the characters kept.
		string wName_OLD				= GetCharacterName( id );
		char[] wStrArray				= new char[ wName_OLD.Length ];
		int wLen						= 0;
		foreach( var subStr in wName_OLD )
		{
			if( subStr == '\n' ) continue;
			wStrArray[wLen++]			= subStr;
		}
		string wName_NEW				= new string( wStrArray, 0, wLen );
		return wName_NEW;
	}
	
	static public string GetCharacterNameDelCR( int p )
	{
		return GetCharacterNameDelCR( SysManager.sPlayer[p].miPlID );
	}
	
	void DispReCombo( int p )
	{
		// The label is hidden and its latched value reset whenever miReComboTime is 0 or less.
		if( SysManager.sPlayer[p].miReComboTime <= 0 )
		{
			msPlayer[p].moCombo.gameObject.SetActive( false );
			miReCombo[p]			= 0;
			return;
		}
		
		int wReCombo				= SysManager.sPlayer[p].miReCombo;
		// Only counts of 2 or more are latched, so while the timer runs the label keeps the last
		// such count even if miReCombo drops; the shown value caps at 999.
		if( wReCombo >= 2 )
		{
			miReCombo[p]			= wReCombo;
		}
		wReCombo					= miReCombo[p];
		if( wReCombo > 999 ) wReCombo = 999;
		
		msPlayer[p].moCombo.gameObject.SetActive( true );
		msPlayer[p].moCombo.text	= wReCombo.ToString();
	}
	
	void DispHit()
	{
		int wCombo;
		
		// In VS friend mode the client (pad ID 1) shows slot 1's combo; every other case shows
		// slot 0's.
		if( SysManager.sGameMode == SysManager.eGAMEMODE.VS && 
		   SysManager.sGameSubMode == SysManager.eGAMESUBMODE.VS_FRIEND && GameIO.sGamePad_PadID != 0)
		{
			wCombo = SysManager.sPlayer[1].miCombo;
		}else {
			wCombo			= SysManager.sPlayer[0].miCombo;
		}
		
		if( wCombo != miHit )
		{
			miHit				= wCombo;
		}
		
		if( wCombo > 999 ) wCombo = 999;
		moHit.text			= wCombo.ToString();
	}
}
