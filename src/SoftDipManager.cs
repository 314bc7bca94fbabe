/*
 * Holds a static 8 by 8 table of named on/off switches, with a named getter and setter wrapper for
 * each cell. IsDip reads a cell as on when its value is nonzero, and SetDip stores any integer
 * into it. Because the table is static, every caller shares it and it keeps its values for the
 * whole run, apart from any instance. An instance destroys its own GameObject in Start, so only
 * the static table and functions stay in use.
 */
using UnityEngine;

public class SoftDipManager : MonoBehaviour
{
	//	dipinfo >>
	public struct DIPINFO
	{
		/// <summary>
		/// One switch cell: value is its state, read as on when nonzero, and name is the label
		/// given in the table.
		/// </summary>
		public int  value;
		public string name;

		public DIPINFO( int v, string n )
		{
			value = v;
			name = n;
		}
	}
	/// <summary>
	/// Indexed as sDIP[row, column], with 8 rows of 8 entries. Every value starts at 0, so every
	/// switch is off until SetDip changes it. Rows are marked by the numbered comments, and the
	/// ISDIP_ and SETDIP_ wrappers below name each cell.
	/// </summary>
	static public DIPINFO[ , ] sDIP = new DIPINFO[,]
		{
			//	0
			{ new DIPINFO( 0,"Reset___" ),		new DIPINFO( 0,"Title___" ),
				new DIPINFO( 0,"Prog num" ),	new DIPINFO( 0,"Mot Disp" ),
				new DIPINFO( 0,"BGM OFF_" ),	new DIPINFO( 0,"SE OFF__" ),
				new DIPINFO( 0,"DL Error MSG" ),	new DIPINFO( 0,"________" ),
			},
			//	1
			{ new DIPINFO( 0,"HIT DISP" ),	new DIPINFO( 0,"TimeStop" ),
				new DIPINFO( 0,"NoDamage" ),	new DIPINFO( 0,"SP MAX__" ),
				new DIPINFO( 0,"EM NoGrd" ),	new DIPINFO( 0,"1P Win__" ),
				new DIPINFO( 0,"2P Win__" ),	new DIPINFO( 0,"Time Up_" ),
			},
			//	2
			{ new DIPINFO( 0,"Challenge open" ),	new DIPINFO( 0,"ActPoint add" ),
				new DIPINFO( 0,"Item Life add" ),	new DIPINFO( 0,"Item Unlock add" ),
				new DIPINFO( 0,"Item Attack add" ),	new DIPINFO( 0,"Item Time add" ),
				new DIPINFO( 0,"Item Guard add" ),	new DIPINFO( 0,"Ex Clear add" ),
			},
			//	3
			{ new DIPINFO( 0,"Reload1P" ),	new DIPINFO( 0,"Reload2P" ),
				new DIPINFO( 0,"EM AGING" ),	new DIPINFO( 0,"Force PL" ),
				new DIPINFO( 0,"Nando ON" ),	new DIPINFO( 0,"EM TEST_" ),
				new DIPINFO( 0,"Hit Combo x5" ),new DIPINFO( 0,"Attack x5" ),
			},
			//	4
			{ new DIPINFO( 0,"SaveData reset" ),	new DIPINFO( 0,"SaveData LOAD" ),
				new DIPINFO( 0,"SaveData SAVE" ),	new DIPINFO( 0,"SaveData Run" ),
				new DIPINFO( 0,"Challenge Reset" ),	new DIPINFO( 0,"Challenge Btl Skip" ),
				new DIPINFO( 0,"________" ),		new DIPINFO( 0,"SaveData file write" ),
			},
			//	5
			{ new DIPINFO( 0,"Pl all usable" ),	new DIPINFO( 0,"Piyo DISP" ),
				new DIPINFO( 0,"Damage DISP" ),	new DIPINFO( 0,"NetTime DISP" ),
				new DIPINFO( 0,"________" ),	new DIPINFO( 0,"________" ),
				new DIPINFO( 0,"________" ),	new DIPINFO( 0,"________" ),
			},
			//	6
			{ new DIPINFO( 0,"60______" ),		new DIPINFO( 0,"________" ),
				new DIPINFO( 0,"________" ),	new DIPINFO( 0,"________" ),
				new DIPINFO( 0,"________" ),	new DIPINFO( 0,"________" ),
				new DIPINFO( 0,"________" ),	new DIPINFO( 0,"________" ),
			},
			//	7
			{ new DIPINFO( 0,"All item max" ),	new DIPINFO( 0,"VS Win +100" ),
				new DIPINFO( 0,"VS Win +1000" ),	new DIPINFO( 0,"VS Win +10000" ),
				new DIPINFO( 0,"All item zero" ),	new DIPINFO( 0,"________" ),
				new DIPINFO( 0,"________" ),		new DIPINFO( 0,"________" ),
			},
		};



	/// <summary>
	/// Each getter hard-wires one row and column into IsDip. This first group covers row 0, columns
	/// 0 to 7 in order, matching the labels of the first table row.
	/// </summary>
	public static bool ISDIP_RESET(){	return  IsDip( 0 , 0 );	}
	public static bool ISDIP_TITLE(){	return  IsDip( 0 , 1 );	}
	public static bool ISDIP_PROGNUM(){	return  IsDip( 0 , 2 );	}
	public static bool ISDIP_MOTDISP(){	return  IsDip( 0 , 3 );	}
	public static bool ISDIP_BGM_OFF(){	return  IsDip( 0 , 4 );	}
	public static bool ISDIP_SE_OFF(){	return  IsDip( 0 , 5 );	}
	public static bool ISDIP_DLEMSG(){	return  IsDip( 0 , 6 );	}
	/// <summary>
	/// Reads row 0, column 7, the cell whose table label is the run of underscores.
	/// </summary>
	public static bool ISDIP_MEMORY(){	return  IsDip( 0 , 7 );	}
	/// <summary>
	/// Row 1 getters, columns 0 to 7, follow the second table row from HIT DISP to Time Up_.
	/// </summary>
	public static bool ISDIP_HITDISP(){	return  IsDip( 1 , 0 );	}
	public static bool ISDIP_TIMESTOP(){	return  IsDip( 1 , 1 );	}
	public static bool ISDIP_NODAMAGE(){	return  IsDip( 1 , 2 );	}
	public static bool ISDIP_SP_MAX(){	return  IsDip( 1 , 3 );	}
	public static bool ISDIP_EM_NOGRD(){	return  IsDip( 1 , 4 );	}
	public static bool ISDIP_1PWIN(){	return  IsDip( 1 , 5 );	}
	public static bool ISDIP_2PWIN(){	return  IsDip( 1 , 6 );	}
	public static bool ISDIP_TIMEUP(){	return  IsDip( 1 , 7 );	}
	/// <summary>
	/// Row 2 getters map the eight add labels of the third table row in the same column order.
	/// </summary>
	public static bool ISDIP_CHLG_OPEN(){	return  IsDip( 2 , 0 );	}
	public static bool ISDIP_ADD_AP(){	return  IsDip( 2 , 1 );	}
	public static bool ISDIP_ADD_LIFE(){	return  IsDip( 2 , 2 );	}
	public static bool ISDIP_ADD_ULK(){	return  IsDip( 2 , 3 );	}
	public static bool ISDIP_ADD_ATK(){	return  IsDip( 2 , 4 );	}
	public static bool ISDIP_ADD_TIM(){	return  IsDip( 2 , 5 );	}
	public static bool ISDIP_ADD_GRD(){	return  IsDip( 2 , 6 );	}
	public static bool ISDIP_ADD_EXC(){	return  IsDip( 2 , 7 );	}
	/// <summary>
	/// Row 3 getters; ISDIP_NANDISP reads column 4, labeled Nando ON in the table.
	/// </summary>
	public static bool ISDIP_RELOAD1(){	return  IsDip( 3 , 0 );	}
	public static bool ISDIP_RELOAD2(){	return  IsDip( 3 , 1 );	}
	public static bool ISDIP_EM_AGING(){	return  IsDip( 3 , 2 );	}
	public static bool ISDIP_FORCE_PL(){	return  IsDip( 3 , 3 );	}
	public static bool ISDIP_NANDISP(){	return  IsDip( 3 , 4 );	}
	public static bool ISDIP_EM_TEST(){	return  IsDip( 3 , 5 );	}
	public static bool ISDIP_HITx5(){	return  IsDip( 3 , 6 );	}
	public static bool ISDIP_ATx5(){	return  IsDip( 3 , 7 );	}
	/// <summary>
	/// Row 4 getters for the save data and challenge labels; column 6 has no named getter and is
	/// reached as ISDIP_46.
	/// </summary>
	public static bool ISDIP_SVINIT(){	return  IsDip( 4 , 0 );	}
	public static bool ISDIP_SVLOAD(){	return  IsDip( 4 , 1 );	}
	public static bool ISDIP_SVSAVE(){	return  IsDip( 4 , 2 );	}
	public static bool ISDIP_SVEXEC(){	return  IsDip( 4 , 3 );	}
	public static bool ISDIP_CHLINIT(){	return  IsDip( 4 , 4 );	}
	public static bool ISDIP_CHLSKIP(){	return  IsDip( 4 , 5 );	}
	public static bool ISDIP_46(){	return  IsDip( 4 , 6 );	}
	public static bool ISDIP_SVWRITE(){	return  IsDip( 4 , 7 );	}
	/// <summary>
	/// In row 5, columns 4 to 7 carry underscore labels and are reached only through numbered
	/// wrappers such as ISDIP_54, whose digits give row and column.
	/// </summary>
	public static bool ISDIP_PLOPEN(){	return  IsDip( 5 , 0 );	}
	public static bool ISDIP_PIYODISP(){	return  IsDip( 5 , 1 );	}
	public static bool ISDIP_DAMDISP(){	return  IsDip( 5 , 2 );	}
	public static bool ISDIP_NTDISP(){	return  IsDip( 5 , 3 );	}
	public static bool ISDIP_54(){	return  IsDip( 5 , 4 );	}
	public static bool ISDIP_55(){	return  IsDip( 5 , 5 );	}
	public static bool ISDIP_56(){	return  IsDip( 5 , 6 );	}
	public static bool ISDIP_57(){	return  IsDip( 5 , 7 );	}
	/// <summary>
	/// All of row 6 uses numbered wrappers; only column 0 has a label other than underscores.
	/// </summary>
	public static bool ISDIP_60(){	return  IsDip( 6 , 0 );	}
	public static bool ISDIP_61(){	return  IsDip( 6 , 1 );	}
	public static bool ISDIP_62(){	return  IsDip( 6 , 2 );	}
	public static bool ISDIP_63(){	return  IsDip( 6 , 3 );	}
	public static bool ISDIP_64(){	return  IsDip( 6 , 4 );	}
	public static bool ISDIP_65(){	return  IsDip( 6 , 5 );	}
	public static bool ISDIP_66(){	return  IsDip( 6 , 6 );	}
	public static bool ISDIP_67(){	return  IsDip( 6 , 7 );	}
	/// <summary>
	/// Row 7 getters cover the item and VS Win labels in columns 0 to 4; columns 5 to 7 are
	/// numbered.
	/// </summary>
	public static bool ISDIP_ITEMMAX(){	return  IsDip( 7 , 0 );	}
	public static bool ISDIP_VS100(){	return  IsDip( 7 , 1 );	}
	public static bool ISDIP_VS1000(){	return  IsDip( 7 , 2 );	}
	public static bool ISDIP_VS10000(){	return  IsDip( 7 , 3 );	}
	public static bool ISDIP_ITEMZERO(){	return  IsDip( 7 , 4 );	}
	public static bool ISDIP_75(){	return  IsDip( 7 , 5 );	}
	public static bool ISDIP_76(){	return  IsDip( 7 , 6 );	}
	public static bool ISDIP_77(){	return  IsDip( 7 , 7 );	}
	
	/// <summary>
	/// Each setter passes its value straight to SetDip for the same cell its matching getter reads,
	/// so SETDIP_NODAMAGE(1) makes ISDIP_NODAMAGE() return true.
	/// </summary>
	public static void SETDIP_RESET(int v){	SetDip( 0 , 0 , v );	}
	public static void SETDIP_TITLE(int v){	SetDip( 0 , 1 , v );	}
	public static void SETDIP_PROGNUM(int v){	SetDip( 0 , 2 , v );	}
	public static void SETDIP_MOTDISP(int v){	SetDip( 0 , 3 , v );	}
	public static void SETDIP_BGM_OFF(int v){	SetDip( 0 , 4 , v );	}
	public static void SETDIP_SE_OFF(int v){	SetDip( 0 , 5 , v );	}
	public static void SETDIP_DLEMSG(int v){	SetDip( 0 , 6 , v );	}
	public static void SETDIP_MEMORY(int v){	SetDip( 0 , 7 , v );	}
	public static void SETDIP_HITDISP(int v){	SetDip( 1 , 0 , v );	}
	public static void SETDIP_TIMESTOP(int v){	SetDip( 1 , 1 , v );	}
	public static void SETDIP_NODAMAGE(int v){	SetDip( 1 , 2 , v );	}
	/// <summary>
	/// Spelled SPMAX here but ISDIP_SP_MAX above; both address row 1, column 3.
	/// </summary>
	public static void SETDIP_SPMAX(int v){	SetDip( 1 , 3 , v );	}
	public static void SETDIP_EM_NOGRD(int v){	SetDip( 1 , 4 , v );	}
	public static void SETDIP_1PWIN(int v){	SetDip( 1 , 5 , v );	}
	public static void SETDIP_2PWIN(int v){	SetDip( 1 , 6 , v );	}
	public static void SETDIP_TIMEUP(int v){	SetDip( 1 , 7 , v );	}
	public static void SETDIP_CHLG_OPEN(int v){	SetDip( 2 , 0 , v );	}
	public static void SETDIP_ADD_AP(int v){	SetDip( 2 , 1 , v );	}
	public static void SETDIP_ADD_LIFE(int v){	SetDip( 2 , 2 , v );	}
	public static void SETDIP_ADD_ULK(int v){	SetDip( 2 , 3 , v );	}
	public static void SETDIP_ADD_ATK(int v){	SetDip( 2 , 4 , v );	}
	public static void SETDIP_ADD_TIM(int v){	SetDip( 2 , 5 , v );	}
	public static void SETDIP_ADD_GRD(int v){	SetDip( 2 , 6 , v );	}
	public static void SETDIP_ADD_EXC(int v){	SetDip( 2 , 7 , v );	}
	public static void SETDIP_RELOAD1(int v){	SetDip( 3 , 0 , v );	}
	public static void SETDIP_RELOAD2(int v){	SetDip( 3 , 1 , v );	}
	public static void SETDIP_EM_AGING(int v){	SetDip( 3 , 2 , v );	}
	public static void SETDIP_FORCE_PL(int v){	SetDip( 3 , 3 , v );	}
	public static void SETDIP_NANDISP(int v){	SetDip( 3 , 4 , v );	}
	public static void SETDIP_EM_TEST(int v){	SetDip( 3 , 5 , v );	}
	public static void SETDIP_HITx5(int v){	SetDip( 3 , 6 , v );	}
	public static void SETDIP_ATx5(int v){	SetDip( 3 , 7 , v );	}
	/// <summary>
	/// Row 4 setters; after SETDIP_SVSAVE(1), ISDIP_SVSAVE() reads true until the cell is set back
	/// to 0.
	/// </summary>
	public static void SETDIP_SVINIT(int v){	SetDip( 4 , 0 , v );	}
	public static void SETDIP_SVLOAD(int v){	SetDip( 4 , 1 , v );	}
	public static void SETDIP_SVSAVE(int v){	SetDip( 4 , 2 , v );	}
	public static void SETDIP_SVEXEC(int v){	SetDip( 4 , 3 , v );	}
	public static void SETDIP_CHLINIT(int v){	SetDip( 4 , 4 , v );	}
	public static void SETDIP_CHLSKIP(int v){	SetDip( 4 , 5 , v );	}
	public static void SETDIP_46(int v){	SetDip( 4 , 6 , v );	}
	public static void SETDIP_SVWRITE(int v){	SetDip( 4 , 7 , v );	}
	public static void SETDIP_PLOPEN(int v){	SetDip( 5 , 0 , v );	}
	public static void SETDIP_PIYODISP(int v){	SetDip( 5 , 1 , v );	}
	public static void SETDIP_DAMDISP(int v){	SetDip( 5 , 2 , v );	}
	public static void SETDIP_NTDISP(int v){	SetDip( 5 , 3 , v );	}
	public static void SETDIP_54(int v){	SetDip( 5 , 4 , v );	}
	public static void SETDIP_55(int v){	SetDip( 5 , 5 , v );	}
	public static void SETDIP_56(int v){	SetDip( 5 , 6 , v );	}
	public static void SETDIP_57(int v){	SetDip( 5 , 7 , v );	}
	public static void SETDIP_60(int v){	SetDip( 6 , 0 , v );	}
	public static void SETDIP_61(int v){	SetDip( 6 , 1 , v );	}
	public static void SETDIP_62(int v){	SetDip( 6 , 2 , v );	}
	public static void SETDIP_63(int v){	SetDip( 6 , 3 , v );	}
	public static void SETDIP_64(int v){	SetDip( 6 , 4 , v );	}
	public static void SETDIP_65(int v){	SetDip( 6 , 5 , v );	}
	public static void SETDIP_66(int v){	SetDip( 6 , 6 , v );	}
	public static void SETDIP_67(int v){	SetDip( 6 , 7 , v );	}
	/// <summary>
	/// Any nonzero int turns a cell on, so SETDIP_ITEMMAX(-1) and SETDIP_ITEMMAX(2) both make
	/// ISDIP_ITEMMAX() true; only 0 turns it off.
	/// </summary>
	public static void SETDIP_ITEMMAX(int v){	SetDip( 7 , 0 , v );	}
	public static void SETDIP_VS100(int v){	SetDip( 7 , 1 , v );	}
	public static void SETDIP_VS1000(int v){	SetDip( 7 , 2 , v );	}
	public static void SETDIP_VS10000(int v){	SetDip( 7 , 3 , v );	}
	public static void SETDIP_ITEMZERO(int v){	SetDip( 7 , 4 , v );	}
	public static void SETDIP_75(int v){	SetDip( 7 , 5 , v );	}
	public static void SETDIP_76(int v){	SetDip( 7 , 6 , v );	}
	public static void SETDIP_77(int v){	SetDip( 7 , 7 , v );	}
	
	//	<< dipinfo
	
	
	
	public enum eRNO
	{
		/// <summary>
		/// HIDE is 0 and each following member counts up by one, so PRESS_Y is 1, RELEASE_Y 2, SHOW
		/// 3, PRESS_X 4 and RELEASE_X 5.
		/// </summary>
		HIDE		= 0,
		PRESS_Y,
		RELEASE_Y,
		SHOW,
		PRESS_X,
		RELEASE_X,
	}
	/// <summary>
	/// A pair of integer coordinates, set together through the constructor.
	/// </summary>
	private struct INTVEC2
	{
		public int x;
		public int y;
		public INTVEC2(int ix,int iy){ x=ix;y=iy; }
	};
	/// <summary>
	/// Not used by anything in this class.
	/// </summary>
	private const float cSpd = 36.0f;
	private const float cTrs = 4.0f;

	/// <summary>
	/// Destroying the object on its first frame means an instance placed in a scene never reaches
	/// its Update. The static table is unaffected, because it belongs to the class rather than the
	/// instance.
	/// </summary>
	void Start()
	{
		Object.Destroy( this.gameObject );
	}

	void Update()
	{
	}
	
	//============================================================
	UILabel addText( UIFont	fnt, Vector3 pos, string txt, int d )
	{
		// Creates an NGUI label as a child widget of this object. The label is named by its own
		// text, drawn three depth steps above d, and shrinks its content to fit a 340 by 32 box at
		// font size 32.
		UILabel lbl = NGUITools.AddWidget<UILabel>( gameObject );
		lbl.name = txt;
		lbl.transform.localPosition = pos;
		// d = 0 gives depth 3 and d = 2 gives depth 5, so a label with larger d draws over one
		// with smaller d.
		lbl.depth = 3 + d;
		lbl.bitmapFont = fnt;
		lbl.fontSize = 32;
		// ShrinkContent scales the text down instead of letting it spill past the fixed width and
		// height set below.
		lbl.overflowMethod = UILabel.Overflow.ShrinkContent;
		lbl.alignment = NGUIText.Alignment.Left;
		lbl.width = 340;
		lbl.height = 32;
		return lbl;
	}
	//============================================================
	void Create()
	{
	}
	//============================================================
	void Term()
	{
	}
	//============================================================
	void Disp()
	{
	}
	//============================================================
	public void OnPress( bool isDown )
	{
	}
	//============================================================
	public void OnDrag( Vector2 delta )
	{
	}
	//============================================================
	public static bool IsDip( int n,int m )
	{
		// n selects the row and m the column, each valid only from 0 to 7; any other index throws
		// IndexOutOfRangeException.
		return sDIP[ n,m ].value!=0 ;
	}
	//============================================================
	public static void SetDip( int n,int m ,int v )
	{
		// Writes straight into the array element, which works for a struct because an array
		// element is a variable rather than a copy; the value is stored as given, with no range
		// check.
		sDIP[ n,m ].value = v ;
	}
}
