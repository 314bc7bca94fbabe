// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and MonoBehaviour (coroutines). Not
// the real engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		[ThreadStatic] internal static GameObject sPendingOwner;

		internal GameObject mGameObject;

		public Component() { mGameObject = sPendingOwner; }

		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject != null ? mGameObject.mTransform : null; } }

		public override string name
		{
			get { return mGameObject != null ? mGameObject.name : base.name; }
			set { if (mGameObject != null) mGameObject.name = value; else base.name = value; }
		}

		public T GetComponent<T>() where T : Component { return mGameObject.GetComponent<T>(); }
		public Component[] GetComponents(Type type) { return mGameObject.GetComponents(type); }
		public T[] GetComponents<T>() where T : Component { return mGameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return mGameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return mGameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() where T : Component { return mGameObject.GetComponentInParent<T>(); }
		public T[] GetComponentsInParent<T>(bool includeInactive = false) where T : Component { return mGameObject.GetComponentsInParent<T>(includeInactive); }

		// Unity 4 shortcut properties.
		public Animation animation { get { return mGameObject.animation; } }
		public AudioSource audio { get { return mGameObject.audio; } }
		public Camera camera { get { return mGameObject.camera; } }
		public Renderer renderer { get { return mGameObject.renderer; } }
		public Collider collider { get { return mGameObject.collider; } }
	}

	public class Behaviour : Component
	{
		[SerializeField] internal bool mEnabled = true;

		// Engine state: Awake done, OnEnable delivered (and no OnDisable since), Start done.
		internal bool mAwoken;
		internal bool mLive;
		internal bool mStarted;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				EngineLoop.EnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> mCoroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine, null); }

		/// <summary>
		/// Unity also has a StartCoroutine(string) overload; this stub has only this one, so
		/// callers must pass a value, null included.
		/// </summary>
		public Coroutine StartCoroutine(string methodName, object value)
		{
			System.Reflection.MethodInfo m = EngineLoop.FindMethod(GetType(), methodName, value != null ? 1 : 0);
			if (m == null) m = EngineLoop.FindMethod(GetType(), methodName, value != null ? 0 : 1);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
			IEnumerator e = m.Invoke(this, args) as IEnumerator;
			return EngineLoop.StartCoroutine(this, e, methodName);
		}

		public void StopAllCoroutines() { EngineLoop.StopCoroutines(this, x => true); }
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// Only the constructor runs here; Unity's CreateInstance also calls the new object's Awake
		/// and OnEnable.
		/// </summary>
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }

		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}
}
