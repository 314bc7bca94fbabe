/*
 * Plays an ending staff roll as a per-frame state machine. It fades to black, loads a JSON table
 * of type and text pairs, builds one centered label per non-empty text under the base panel, then
 * fades in and scrolls the panel upward until it reaches a computed end height or skip is pressed.
 * Termination fades to black, releases the JSON data, hides the background, snaps the panel to its
 * end, sets mbDead and clears the fade.
 */
using UnityEngine;

public class StaffRoll : WindowBaseScript
{
    /// <summary>
    /// Added to the panel's y once per Update call, so scroll speed depends on frame rate.
    /// </summary>
    public float mSpeedY = 2;

	private GameObject						mBase;
	private GameObject						mBG;

	private JsonStrSub						mJson;
    /// <summary>
    /// Height the panel must reach to finish scrolling; set by setContents from the total text
    /// height.
    /// </summary>
    private float							mEndY;
	private bool							mbSkip;

	private eRNo0							mRNo0;
    private enum eRNo0 {
        SR_R0_FADE0___ = 0,
		SR_R0_FADE1___,
		SR_R0_FADE2___,
		SR_R0_SET0____,
		SR_R0_FADE3___,
		SR_R0_MOVE0___,
		SR_R0_TERM0___,
		SR_R0_TERM1___,
		SR_R0_TERM2___,
		SR_R0_TERM3___,
        SR_R0_MAX_____,
    };
    
	void Start()
	{
		// Awake runs first, so a missing child object sends the roll straight to termination.
		if( mBase == null || mBG == null ) {
			mRNo0 = eRNo0.SR_R0_TERM0___;
			return;
		}

		mRNo0 = eRNo0.SR_R0_FADE0___;
		mbSkip = false;
	}

	void Awake()
	{
		mBase = transform.Find("Panel/base").gameObject;
		mBG = transform.Find("back").gameObject;
	}
	
	void Update()
	{
		switch( mRNo0 ) {
			// Waits on a 0.5 s fade only when the screen is not already black.
			case eRNo0.SR_R0_FADE0___:	if( FadeManager.GetCurrntColor() != Color.black ) {
											mRNo0 = eRNo0.SR_R0_FADE1___;
											FadeManager.Set( Color.clear, Color.black, 0.5f );
										} else {
											mRNo0 = eRNo0.SR_R0_FADE2___;	//↓有効化
										}
										break;
			case eRNo0.SR_R0_FADE1___:	if( FadeManager.IsFinished() ) {
											mRNo0 = eRNo0.SR_R0_FADE2___;
										}
										break;
			case eRNo0.SR_R0_FADE2___:	mRNo0 = eRNo0.SR_R0_SET0____;	//↓スタッフロールデータ読込
										FadeManager.Set( Color.black, Color.clear, 0.5f );
										mJson = JsonStrSub.Create("Menu/EndingJsonTbl");
										break;
			case eRNo0.SR_R0_SET0____:	mRNo0 = eRNo0.SR_R0_FADE3___;	//↓読込データによる画面作成
										setContents();
										break;
			case eRNo0.SR_R0_FADE3___:	if( FadeManager.IsFinished() ) {
											mRNo0 = eRNo0.SR_R0_MOVE0___;	//↓再生
											mbSkip = false;
										}
										break;
			case eRNo0.SR_R0_MOVE0___:	if( mbSkip == false ) {
											Vector3 vtmp = mBase.transform.localPosition;
											vtmp.y += mSpeedY;
											// The step that would reach mEndY is not applied;
											// TERM1 later snaps the panel to mEndY.
											if( vtmp.y >= mEndY ) {
												mRNo0 = eRNo0.SR_R0_TERM0___;	//↓終了
											} else {
												mBase.transform.localPosition = vtmp;
											}
										} else {
											mRNo0 = eRNo0.SR_R0_TERM0___;	//↓終了
										}
										break;
			case eRNo0.SR_R0_TERM0___:	mRNo0 = eRNo0.SR_R0_TERM1___;	//↓GB終了
										FadeManager.Set( Color.clear, Color.black, 1 );
										if( mJson != null ) {
											mJson.Term();
											mJson = null;
										}
										break;
			case eRNo0.SR_R0_TERM1___:	if( FadeManager.IsFinished() ) {
											mRNo0 = eRNo0.SR_R0_TERM2___;
											if( mBG != null ) {
												mBG.SetActive( false );
											}
											Vector3 vtmp = mBase.transform.localPosition;
											vtmp.y = mEndY;
											mBase.transform.localPosition = vtmp;
										}
										break;
			case eRNo0.SR_R0_TERM2___:	mRNo0 = eRNo0.SR_R0_TERM3___;	//↓GB終了
										mbDead = true;
										FadeManager.ForceFade( Color.clear );
										break;
			case eRNo0.SR_R0_TERM3___:	break;
			default:					break;
		}
	}

	public void SkipOnClick()
	{
		mbSkip = true;
	}

	void setContents()
	{
		int cnt = 0;
		int labelCnt = 0;
		Vector3 pos = Vector3.zero;
		if( mJson != null ) {
			UIFont font = mBase.GetComponent<UIFont>();
			cnt = mJson.GetJsonCount();
			// Even index holds a type code, the next holds the text; a non-numeric code skips the
			// pair.
			for( int i = 0 ; i < cnt ; i += 2 ) {
				string sty = mJson.GetStr( i );
				int	ity;
				if( int.TryParse( sty, out ity ) == true ) {
					int fontSize;
					switch( ity ) {
						case 0:		//ゲーム画面タイトル
							fontSize = 50;
							break;
						case 2:		//サブ行
							fontSize = 24;
							break;
						default:	//タイトル
							fontSize = 32;
							break;
					}
					string sdat = mJson.GetStr( i + 1 );
					if( sdat != null ) {
						if( sdat != string.Empty ) {
							UILabel lTmp = NGUITools.AddWidget<UILabel>( mBase );
							lTmp.fontSize = fontSize;	//先に行う
						    lTmp.name = labelCnt.ToString();
						    lTmp.text = sdat;
							lTmp.overflowMethod = UILabel.Overflow.ResizeFreely;
							lTmp.alignment = NGUIText.Alignment.Center;
							lTmp.width = 700;
							lTmp.height = lTmp.fontSize;
							lTmp.depth = 50;
							lTmp.bitmapFont = font;
							lTmp.transform.localPosition = pos;
							lTmp.UpdateNGUIText();
							labelCnt++;
						}
						// Empty text still leaves a gap, while null text adds none; types 0 then 2
						// place lines at y 0 and -50, leaving pos.y at -74.
						pos.y -= fontSize;
					}
				}
			}
		}
		if( labelCnt != 0 ) {
			mEndY = -pos.y;
			// Adds 180 to the total height, so -74 gives mEndY 254.
			mEndY += 600 * 0.3f;
		} else {
			// With no labels there is nothing to scroll, so playback is skipped.
			mRNo0 = eRNo0.SR_R0_TERM0___;
		}
	}
}
