// Stand-in for the NGUI UI library: UIGrid, which lays its children out in cells. Not the real library.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;

	/// <summary>Places the active children, in order, one cell apart in one line rightwards.</summary>
	public void Reposition()
	{
		int x = 0;
		Transform t = transform;
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			if (!child.gameObject.activeSelf) continue;
			Vector3 pos = child.localPosition;
			pos.x = cellWidth * x++;
			pos.y = 0f;
			child.localPosition = pos;
		}
	}
}
