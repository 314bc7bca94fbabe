// Stand-in for the NGUI UI library: UIWidget, a drawn rectangle that keeps its colour, size, depth and
// pivot. Not the real library; nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField] Color mColor = Color.white;
	[SerializeField] Pivot mPivot = Pivot.Center;
	[SerializeField] int mWidth = 100;
	[SerializeField] int mHeight = 100;
	[SerializeField] int mDepth = 0;
	Material mMat;
	Texture mTex;

	public Color color { get { return mColor; } set { mColor = value; } }

	public float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	public int depth { get { return mDepth; } set { mDepth = value; } }
	public int width { get { return mWidth; } set { mWidth = value; } }
	public int height { get { return mHeight; } set { mHeight = value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

	public virtual Material material { get { return mMat; } set { mMat = value; } }
	public virtual Texture mainTexture { get { return mTex; } set { mTex = value; } }

	/// <summary>Sets the size and moves the widget so that the rectangle (x, y, width, height) lies where its pivot says.</summary>
	public override void SetRect(float x, float y, float width, float height)
	{
		int p = (int)mPivot;
		float px = (p % 3) * 0.5f;
		float py = 1f - (p / 3) * 0.5f;
		Vector3 pos = transform.localPosition;
		pos.x = Mathf.Floor(x + width * px + 0.5f);
		pos.y = Mathf.Floor(y + height * py + 0.5f);
		transform.localPosition = pos;
		mWidth = Mathf.FloorToInt(width + 0.5f);
		mHeight = Mathf.FloorToInt(height + 0.5f);
	}
}
