// Stand-in for the NGUI UI library: UIRect, the base of widgets and panels, with its four anchors.
// Not the real library; anchors are kept, no layout follows them.
using UnityEngine;

public class UIRect : MonoBehaviour
{
	/// <summary>One side's anchor: the target and its relative and absolute offsets.</summary>
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		public void Set(Transform target, float relative, float absolute)
		{
			this.target = target;
			this.relative = relative;
			this.absolute = Mathf.FloorToInt(absolute + 0.5f);
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint();

	/// <summary>Places the rectangle (x, y, width, height) in local space. A plain rect has no size.</summary>
	public virtual void SetRect(float x, float y, float width, float height) { }
}
