// Stand-in for the NGUI UI library: UIEventTrigger, which runs delegate lists when its object is pressed
// or clicked (the host's `press`, `tap`). Not the real library.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public List<EventDelegate> onDrag = new List<EventDelegate>();

	public void OnPress(bool pressed)
	{
		if (!pressed || Blocked()) return;
		EventDelegate.Execute(onPress);
	}

	public void OnClick()
	{
		if (Blocked()) return;
		EventDelegate.Execute(onClick);
	}

	/// <summary>As in NGUI, an object whose collider is off (a disabled UIButton turns it off) gets no events.</summary>
	bool Blocked()
	{
		Collider col = collider;
		if (col != null && !col.enabled) return true;
		foreach (Component c in GetComponents(typeof(UIButton)))
		{
			UIButton b = (UIButton)c;
			if (b.enabled && !b.isEnabled) return true;
		}
		return false;
	}
}
