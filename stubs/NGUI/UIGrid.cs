// Stand-in for the NGUI UI library: UIGrid, which lays its children out in cells. Not the real library.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;

	/// <summary>Places the children, in order, one cell apart: rightwards then down (Horizontal) or down then rightwards (Vertical), maxPerLine to a line (0 = one line).</summary>
	public void Reposition()
	{
		int x = 0;
		int y = 0;
		Transform t = transform;
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			if (hideInactive && !child.gameObject.activeSelf) continue;
			Vector3 pos = child.localPosition;
			if (arrangement == Arrangement.Horizontal)
			{
				pos.x = cellWidth * x;
				pos.y = 0f - cellHeight * y;
			}
			else
			{
				pos.x = cellWidth * y;
				pos.y = 0f - cellHeight * x;
			}
			child.localPosition = pos;
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				y++;
			}
		}
	}
}
