// Stand-in for the Unity engine (UnityEngine): the base Object, with Unity's "destroyed object == null" semantics,
// Instantiate (deep copy), Destroy and the Find helpers. Not the real engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int sNextId;

		internal string mName;
		internal bool mDestroyed;
		internal bool mDestroyQueued;
		internal bool mDontDestroy;
		int mInstanceId;

		public Object()
		{
			mInstanceId = System.Threading.Interlocked.Increment(ref sNextId);
			EngineLoop.Track(this);
		}

		public virtual string name
		{
			get { return mName ?? string.Empty; }
			set { mName = value; }
		}

		/// <summary>A shallow copy with a new identity (Instantiate of an asset such as a Material).</summary>
		internal Object CloneShallow()
		{
			Object o = (Object)MemberwiseClone();
			o.mInstanceId = System.Threading.Interlocked.Increment(ref sNextId);
			o.mDestroyed = false;
			o.mDestroyQueued = false;
			EngineLoop.Track(o);
			return o;
		}

		/// <summary>True when the reference is null or the object has been destroyed.</summary>
		internal static bool IsNull(Object o) { return (object)o == null || o.mDestroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (o == null && other != null) return false;
			return this == o;
		}

		public override int GetHashCode() { return mInstanceId; }

		public override string ToString() { return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")"; }

		// ---- creation and destruction ----

		public static Object Instantiate(Object original) { return EngineLoop.Clone(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return EngineLoop.Clone(original, position, rotation); }

		public static T Instantiate<T>(T original) where T : Object { return (T)EngineLoop.Clone(original, null, null); }

		public static void Destroy(Object obj) { EngineLoop.QueueDestroy(obj, 0f); }

		public static void Destroy(Object obj, float t) { EngineLoop.QueueDestroy(obj, t); }

		public static void DestroyImmediate(Object obj) { EngineLoop.DestroyNow(obj); }

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { EngineLoop.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			if (IsNull(target)) return;
			target.mDontDestroy = true;
			Component c = target as Component;
			if (c != null && c.mGameObject != null) c.mGameObject.mDontDestroy = true;
		}

		// ---- look-ups over the live scene (active objects only, as Unity does) ----

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in EngineLoop.FindSceneObjects(type, false)) return o;
			return null;
		}

		public static Object[] FindObjectsOfType(Type type) { return EngineLoop.FindSceneObjects(type, false).ToArray(); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<Object> l = EngineLoop.FindSceneObjects(typeof(T), false);
			T[] r = new T[l.Count];
			for (int i = 0; i < r.Length; i++) r[i] = (T)l[i];
			return r;
		}
	}

	/// <summary>A yield instruction the coroutine runner waits on while keepWaiting is true (WWW, etc. may implement it).</summary>
	public interface IYieldWait
	{
		bool keepWaiting { get; }
	}
}
