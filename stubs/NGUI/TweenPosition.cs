// Stand-in for the NGUI UI library: TweenPosition, a tween of the object's local position from `from` to
// `to`. Not the real library.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}
}
