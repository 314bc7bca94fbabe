// Stand-in for the NGUI UI library: UIButton, which runs its onClick delegates when its object is clicked
// (the host's `tap`). Not the real library.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	/// <summary>
	/// Stands in for an onClick entry a missing prefab set in the editor: "Class.Method" or "Method", the first such
	/// script at or above this button (EventDelegate.Bound); a GameObject parameter gets the button.
	/// </summary>
	public string callWhenClicked;
	[SerializeField] string mNormalSprite;
	[SerializeField] bool mEnabled = true;

	/// <summary>The sprite shown in the normal state; setting it changes this object's UISprite.</summary>
	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite sp = GetComponent<UISprite>();
			if (sp != null) sp.spriteName = value;
		}
	}

	/// <summary>A disabled button ignores clicks; as in NGUI, disabling also turns off the object's collider.</summary>
	public virtual bool isEnabled
	{
		get
		{
			Collider col = collider;
			return enabled && mEnabled && (col == null || col.enabled);
		}
		set
		{
			mEnabled = value;
			Collider col = collider;
			if (col != null) col.enabled = value;
		}
	}

	public void OnClick()
	{
		if (!isEnabled) return;
		EventDelegate.Execute(onClick);
		if (!string.IsNullOrEmpty(callWhenClicked))
		{
			EventDelegate del = EventDelegate.Bound(this, callWhenClicked);
			if (del != null) del.Execute();
		}
	}
}
