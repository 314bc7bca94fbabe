// Stand-in for the NGUI UI library: UITweener, a value that runs from 0 to 1 (or back) over `duration`
// seconds of Time.deltaTime after `delay`, applies itself to the object each frame and, when it ends,
// runs its onFinished delegates. Not the real library.
using System.Collections.Generic;
using UnityEngine;

public class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public int tweenGroup = 0;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	/// <summary>
	/// Stands in for an onFinished entry a missing prefab set in the editor: "Class.Method" or "Method", the first
	/// such script at or above this object (EventDelegate.Bound); a GameObject parameter gets this tween's object.
	/// </summary>
	public string callWhenFinished;

	float mFactor = 0f;
	float mDirection = 1f;
	bool mStarted;
	float mDelayLeft;

	/// <summary>How far the tween is, 0..1. Setting it moves the tween there without applying it.</summary>
	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); }
	}

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		if (!enabled)
		{
			mStarted = false;
			enabled = true;
		}
	}

	public void PlayReverse()
	{
		Play(false);
	}

	/// <summary>Back to the start of the present direction (0 forwards, 1 in reverse), waiting out `delay` again.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	void OnDisable()
	{
		mStarted = false;
	}

	void Update()
	{
		float delta = Time.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= delta;
			if (mDelayLeft > 0f) return;
			delta = -mDelayLeft;
			mDelayLeft = 0f;
		}
		float step = duration > 0f ? delta / duration : 1f;
		mFactor += mDirection * step;

		if (style == Style.Loop && mFactor > 1f)
		{
			mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
			mFactor = Mathf.Clamp01(mFactor);
			mDirection = -mDirection;
		}

		if (style == Style.Once && (duration <= 0f || mFactor >= 1f || mFactor <= 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			EventDelegate.Execute(onFinished);
			CallWhenFinished();
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	void Sample(float factor, bool isFinished)
	{
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	/// <summary>Applies the tween's value at factor to the object. A plain tweener has no value.</summary>
	protected virtual void OnUpdate(float factor, bool isFinished) { }

	void CallWhenFinished()
	{
		if (string.IsNullOrEmpty(callWhenFinished)) return;
		EventDelegate del = EventDelegate.Bound(this, callWhenFinished);
		if (del != null) del.Execute();
	}
}
