// Stand-in for the NGUI UI library: UILabel, a widget showing text. Not the real library; the text is
// kept, not drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Overflow
	{
		ShrinkContent = 0,
		ClampContent = 1,
		ResizeFreely = 2,
	}

	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;
	[SerializeField] UIFont mFont;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	[SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public int fontSize { get { return mFontSize; } set { mFontSize = value; } }
	public UIFont bitmapFont { get { return mFont; } set { mFont = value; } }
	public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; } }
	public NGUIText.Alignment alignment { get { return mAlignment; } set { mAlignment = value; } }

	/// <summary>Prepares the text settings for measuring. Nothing is measured without a font.</summary>
	public void UpdateNGUIText() { }
}
