// Stand-in for the NGUI UI library: UISprite, a widget showing one named entry of an atlas. Not the real
// library; the atlas art is absent.
using UnityEngine;

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

	/// <summary>The atlas entry of spriteName. The art is absent, so its size is the widget's present size.</summary>
	public UISpriteData GetAtlasSprite()
	{
		UISpriteData d = new UISpriteData();
		d.width = width;
		d.height = height;
		return d;
	}
}
