// Stand-in for the Unity engine (UnityEngine): Rect, Ray and RaycastHit. Not the real engine.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public Vector2 size { get { return new Vector2(width, height); } }

		public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
		public bool Contains(Vector3 p) { return Contains((Vector2)p); }

		public static bool operator ==(Rect lhs, Rect rhs) { return lhs.x == rhs.x && lhs.y == rhs.y && lhs.width == rhs.width && lhs.height == rhs.height; }
		public static bool operator !=(Rect lhs, Rect rhs) { return !(lhs == rhs); }
		public override bool Equals(object o) { return o is Rect && this == (Rect)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ (width.GetHashCode() << 2) ^ (y.GetHashCode() >> 2) ^ (height.GetHashCode() >> 1); }
		public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }
	}

	public struct Ray
	{
		Vector3 mOrigin;
		Vector3 mDirection;
		// The screen point the ray was made from (Camera.ScreenPointToRay); the physics stand-in hits by it.
		internal Vector2 mScreenPoint;
		internal bool mFromScreen;

		public Ray(Vector3 origin, Vector3 direction) { mOrigin = origin; mDirection = direction.normalized; mScreenPoint = Vector2.zero; mFromScreen = false; }

		public Vector3 origin { get { return mOrigin; } set { mOrigin = value; } }
	}

	public struct RaycastHit
	{
		internal Collider mCollider;
		internal Vector3 mPoint;
		internal float mDistance;

		public Collider collider { get { return mCollider; } }
		public Vector3 point { get { return mPoint; } set { mPoint = value; } }
		/// <summary>
		/// This is always the collider's transform here; Unity gives the transform of the attached
		/// Rigidbody when there is one.
		/// </summary>
		public Transform transform { get { return mCollider != null ? mCollider.transform : null; } }
	}
}
