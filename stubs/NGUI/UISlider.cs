// Stand-in for the NGUI UI library: UISlider, a progress bar the player drags. A finger held on its object (the
// host's `touch PATH N dx`) sets the value from where it lies along the widget's width: 0 at the left edge, 1 at
// the right. Not the real library.
using UnityEngine;

public class UISlider : UIProgressBar
{
	/// <summary>
	/// Stands in for the onChange entry a missing prefab set in the editor: "Class.Method" or "Method", the first
	/// such script at or above this object (EventDelegate.Bound).
	/// </summary>
	public string callWhenChanged;

	void Start()
	{
		if (string.IsNullOrEmpty(callWhenChanged)) return;
		EventDelegate del = EventDelegate.Bound(this, callWhenChanged);
		if (del != null) onChange.Add(del);
	}

	void Update()
	{
		foreach (Touch t in Input.touches)
		{
			if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
			Ray r = new Ray(Vector3.zero, Vector3.forward);
			r.mScreenPoint = t.position;
			r.mFromScreen = true;
			RaycastHit hit;
			if (!Physics.Raycast(r, out hit) || hit.collider == null || hit.collider.gameObject != gameObject) continue;
			Component[] ws = GetComponents(typeof(UIWidget));
			float w = ws.Length > 0 ? ((UIWidget)ws[0]).width : 0f;
			if (w <= 0f) continue;
			value = 0.5f + transform.InverseTransformPoint(hit.point).x / w;
		}
	}
}
