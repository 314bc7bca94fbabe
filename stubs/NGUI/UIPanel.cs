// Stand-in for the NGUI UI library: UIPanel, the clipping area that holds widgets. Not the real library;
// the clip values are kept, nothing is clipped.
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] Vector2 mClipOffset = Vector2.zero;
	[SerializeField] Vector4 mClipRange = Vector4.zero;

	/// <summary>The panel's world-to-local matrix.</summary>
	public Matrix4x4 worldToLocal { get { return transform.worldToLocalMatrix; } }

	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
	public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
}
