// Stand-in for the NGUI UI library: UILocalize, which puts the Localization text of its key on the label
// (or sprite) of its object. Not the real library.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	public string key;
	bool mStarted;

	/// <summary>Shows a text: on a label its text, on a sprite its sprite name.</summary>
	public string value
	{
		set
		{
			if (string.IsNullOrEmpty(value)) return;
			UIWidget w = Widget();
			UILabel lbl = w as UILabel;
			UISprite sp = w as UISprite;
			if (lbl != null) lbl.text = value;
			else if (sp != null) sp.spriteName = value;
		}
	}

	void Start()
	{
		mStarted = true;
		OnLocalize();
	}

	void OnEnable()
	{
		if (mStarted) OnLocalize();
	}

	/// <summary>Shows the text of key in the present language (with no key, the label's text is taken as the key).</summary>
	internal void OnLocalize()
	{
		if (string.IsNullOrEmpty(key))
		{
			UILabel lbl = Widget() as UILabel;
			if (lbl != null) key = lbl.text;
		}
		if (!string.IsNullOrEmpty(key)) value = Localization.Get(key);
	}

	/// <summary>The widget already on this object (none is added).</summary>
	UIWidget Widget()
	{
		Component[] ws = GetComponents(typeof(UIWidget));
		return ws.Length > 0 ? (UIWidget)ws[0] : null;
	}
}
