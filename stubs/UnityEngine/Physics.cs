// Stand-in for the Unity engine (UnityEngine): Physics. No geometry: a ray made from a screen point hits the
// object the host has put a finger on at that point. Not the real engine.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Physics
	{
		struct Target
		{
			public Vector2 screen;
			public GameObject obj;
			public Vector3 point;
		}

		static readonly List<Target> sTargets = new List<Target>();

		/// <summary>Host: a ray through screen point `screen` hits `obj` at world point `point`.</summary>
		public static void SetTarget(Vector2 screen, GameObject obj, Vector3 point)
		{
			RemoveTarget(screen);
			Target t;
			t.screen = screen;
			t.obj = obj;
			t.point = point;
			sTargets.Add(t);
		}

		/// <summary>Host: nothing is hit through that screen point any more.</summary>
		public static void RemoveTarget(Vector2 screen)
		{
			sTargets.RemoveAll(t => (t.screen - screen).sqrMagnitude < 0.25f);
		}

		internal static void Reset() { sTargets.Clear(); }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, -1); }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			if (!ray.mFromScreen) return false;
			foreach (Target t in sTargets)
			{
				if ((t.screen - ray.mScreenPoint).sqrMagnitude >= 0.25f || t.obj == null || !t.obj.activeInHierarchy) continue;
				Collider c = EngineLoop.GetExisting(t.obj, typeof(Collider)) as Collider;
				if (c == null) c = t.obj.AddComponent<BoxCollider>();
				hitInfo.mCollider = c;
				hitInfo.mPoint = t.point;
				hitInfo.mDistance = (t.point - ray.origin).magnitude;
				return true;
			}
			return false;
		}
	}
}
