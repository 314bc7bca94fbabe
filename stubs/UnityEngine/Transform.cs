// Stand-in for the Unity engine (UnityEngine): Transform, the object tree with local/world position, rotation and
// scale. Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[SerializeField] internal Vector3 mLocalPosition = Vector3.zero;
		[SerializeField] internal Quaternion mLocalRotation = Quaternion.identity;
		[SerializeField] internal Vector3 mLocalScale = Vector3.one;
		internal Transform mParent;
		internal readonly List<Transform> mChildren = new List<Transform>();

		// ---- local ----

		public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
		public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }
		public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }
		public Vector3 localEulerAngles { get { return mLocalRotation.eulerAngles; } set { mLocalRotation = Quaternion.Euler(value); } }

		// ---- world ----

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(mLocalPosition, mLocalRotation, mLocalScale);
				return mParent == null ? m : mParent.localToWorldMatrix * m;
			}
		}

		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 position
		{
			get { return mParent == null ? mLocalPosition : mParent.localToWorldMatrix.MultiplyPoint3x4(mLocalPosition); }
			set { mLocalPosition = mParent == null ? value : mParent.worldToLocalMatrix.MultiplyPoint3x4(value); }
		}

		public Quaternion rotation
		{
			get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
			set { mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 lossyScale
		{
			// Multiplies local scales axis by axis and ignores rotation. Unity derives lossyScale
			// from the world matrix, so under a rotated parent with uneven scale the two give
			// different values.
			get { return mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

		public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint(Vector3 p) { return worldToLocalMatrix.MultiplyPoint3x4(p); }



		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
		}
		public void LookAt(Transform target) { if (target != null) LookAt(target.position); }

		// ---- hierarchy ----

		public Transform parent
		{
			get { return mParent; }
			set { SetParent(value, true); }
		}


		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p != null && p.mDestroyed) p = null;
			if (p == mParent) return;
			for (Transform t = p; t != null; t = t.mParent)
				if (t == this) { Debug.LogError("SetParent would make a loop: " + name); return; }
			GameObject go = mGameObject;
			bool wasActive = go.activeInHierarchy;
			Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
			if (mParent != null) mParent.mChildren.Remove(this);
			mParent = p;
			if (p != null) p.mChildren.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				if (p != null)
				{
					Vector3 ps = p.lossyScale;
					mLocalScale = new Vector3(ps.x != 0f ? ws.x / ps.x : ws.x, ps.y != 0f ? ws.y / ps.y : ws.y, ps.z != 0f ? ws.z / ps.z : ws.z);
				}
				else mLocalScale = ws;
			}
			if (p != null && p.mGameObject.mInScene && !go.mInScene) EngineLoop.EnterScene(go);
			bool nowActive = go.activeInHierarchy;
			if (wasActive != nowActive)
			{
				if (nowActive) EngineLoop.Activate(go);
				else EngineLoop.Deactivate(go);
			}
		}


		public int childCount { get { return mChildren.Count; } }

		/// <summary>
		/// A bad index throws ArgumentOutOfRangeException from the list, where Unity throws
		/// UnityException.
		/// </summary>
		public Transform GetChild(int index) { return mChildren[index]; }

		public IEnumerator GetEnumerator() { return new List<Transform>(mChildren).GetEnumerator(); }

		/// <summary>A child by name or by "a/b/c" path (inactive children too). On a placeholder (an object built
		/// from the prefab table) a child that does not exist yet is made blank.</summary>
		public Transform Find(string name)
		{
			if (name == null) return null;
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = EngineLoop.FindChildNoCreate(t, part) ?? EngineLoop.MakeOnDemandChild(t, part);
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }
	}

}
