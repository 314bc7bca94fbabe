// Stand-in for the Unity engine (UnityEngine): GameObject (components, activation, tag, layer). Not the real engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal Transform mTransform;
		internal readonly List<Component> mComponents = new List<Component>();
		internal bool mActiveSelf = true;
		internal bool mInScene;
		internal bool mPlaceholder;
		internal int mOnDemandChildren;
		string mTag = "Untagged";
		int mLayer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, !EngineLoop.sBuildingTemplate) { }

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		internal GameObject(string name, bool inScene)
		{
			mName = name;
			mInScene = inScene;
			mTransform = new Transform();
			mTransform.mGameObject = this;
			mComponents.Add(mTransform);
			if (inScene) EngineLoop.RegisterObject(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return mTransform; } }

		public bool activeSelf { get { return mActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!mInScene || mDestroyed) return false;
				for (Transform t = mTransform; t != null; t = t.mParent)
					if (!t.mGameObject.mActiveSelf) return false;
				return true;
			}
		}

		[Obsolete("use activeSelf / activeInHierarchy")]
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (mDestroyed || value == mActiveSelf) return;
			bool was = activeInHierarchy;
			mActiveSelf = value;
			bool now = activeInHierarchy;
			if (was != now)
			{
				if (now) EngineLoop.Activate(this);
				else EngineLoop.Deactivate(this);
			}
		}

		/// <summary>
		/// Any tag is accepted here, and null becomes "Untagged"; Unity throws for a tag that is
		/// not defined in the project.
		/// </summary>
		public string tag { get { return mTag; } set { mTag = value ?? "Untagged"; } }
		/// <summary>
		/// There is no range check here; Unity accepts only layers 0 to 31.
		/// </summary>
		public int layer { get { return mLayer; } set { mLayer = value; } }

		// ---- components ----

		public Component AddComponent(Type componentType) { return EngineLoop.AddComponent(this, componentType, true); }

		public T AddComponent<T>() where T : Component { return (T)EngineLoop.AddComponent(this, typeof(T), true); }

		public Component AddComponent(string className)
		{
			Type t = EngineLoop.FindType(className);
			return t == null ? null : AddComponent(t);
		}

		public Component GetComponent(Type type)
		{
			if (mDestroyed || type == null) return null;
			foreach (Component c in mComponents)
				if (!c.mDestroyed && type.IsInstanceOfType(c)) return c;
			// On a placeholder object, a missing component that EngineLoop.CanAddBlank allows is
			// added and returned; Unity's GetComponent just returns null when nothing matches.
			if (mPlaceholder && EngineLoop.CanAddBlank(type)) return AddComponent(type);
			return null;
		}

		public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }

		public Component GetComponent(string type)
		{
			if (mDestroyed || type == null) return null;
			foreach (Component c in mComponents)
				if (!c.mDestroyed && c.GetType().Name == type) return c;
			// The same placeholder rule applies, looked up by class name; Unity never adds a
			// component here.
			if (mPlaceholder)
			{
				Type t = EngineLoop.FindType(type);
				if (t != null && EngineLoop.CanAddBlank(t)) return AddComponent(t);
			}
			return null;
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> l = new List<Component>();
			foreach (Component c in mComponents)
				if (!c.mDestroyed && type.IsInstanceOfType(c)) l.Add(c);
			return l.ToArray();
		}

		public T[] GetComponents<T>() where T : Component { return EngineLoop.Cast<T>(GetComponents(typeof(T))); }

		public Component GetComponentInChildren(Type type) { return EngineLoop.FindInChildren(this, type, false); }

		public T GetComponentInChildren<T>() where T : Component { return GetComponentInChildren(typeof(T)) as T; }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> l = new List<Component>();
			EngineLoop.CollectInChildren(this, type, includeInactive, l);
			return l.ToArray();
		}

		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			return EngineLoop.Cast<T>(GetComponentsInChildren(typeof(T), includeInactive));
		}

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = mTransform; t != null; t = t.mParent)
			{
				GameObject g = t.mGameObject;
				if (!g.activeInHierarchy && g.mInScene) continue;
				foreach (Component c in g.mComponents)
					if (!c.mDestroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T GetComponentInParent<T>() where T : Component { return GetComponentInParent(typeof(T)) as T; }

		public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
		{
			List<Component> l = new List<Component>();
			for (Transform t = mTransform; t != null; t = t.mParent)
			{
				GameObject g = t.mGameObject;
				if (!includeInactive && g.mInScene && !g.activeInHierarchy) continue;
				foreach (Component c in g.mComponents)
					if (!c.mDestroyed && type.IsInstanceOfType(c)) l.Add(c);
			}
			return l.ToArray();
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false) where T : Component
		{
			return EngineLoop.Cast<T>(GetComponentsInParent(typeof(T), includeInactive));
		}

		// Unity 4 shortcut properties.
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return EngineLoop.GetExisting(this, typeof(Renderer)) as Renderer; } }
		public Collider collider { get { return EngineLoop.GetExisting(this, typeof(Collider)) as Collider; } }

		// ---- static look-ups ----

		/// <summary>An active scene object by name, or by path ("a/b", "/root/child").</summary>
		public static GameObject Find(string name) { return EngineLoop.FindByName(name); }
	}
}
