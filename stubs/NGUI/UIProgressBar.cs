// Stand-in for the NGUI UI library: UIProgressBar, a 0..1 value that runs onChange when it changes.
// Not the real library.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			if (gameObject.activeInHierarchy) EventDelegate.Execute(onChange);
		}
	}
}
