// Stand-in for the NGUI UI library: UIScrollView, a panel whose contents scroll. Not the real library;
// without art there are no content bounds, so resetting puts the view back where it started.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum ShowCondition
	{
		Always = 0,
		OnlyIfNeeded = 1,
		WhenDragging = 2,
	}

	public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;

	UIPanel mPanel;
	bool mStartKept;
	Vector3 mStartPos;
	Vector2 mStartClip;

	/// <summary>The UIPanel on this object.</summary>
	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	void Awake()
	{
		KeepStart();
	}

	void KeepStart()
	{
		if (mStartKept) return;
		mStartKept = true;
		mStartPos = transform.localPosition;
		mStartClip = panel != null ? panel.clipOffset : Vector2.zero;
	}

	/// <summary>Scrolls back to the start: the view's first position and clip offset.</summary>
	public void ResetPosition()
	{
		KeepStart();
		transform.localPosition = mStartPos;
		if (panel != null) panel.clipOffset = mStartClip;
	}

	/// <summary>Follows a scroll bar's value. There are no content bounds to scroll, so the view stays.</summary>
	public void OnScrollBar() { }

	/// <summary>Brings the scroll bars up to the view. There are no content bounds to measure, so they stay.</summary>
	public void UpdateScrollbars(bool recalculateBounds) { }
}
