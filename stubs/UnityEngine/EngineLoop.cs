// Stand-in for the Unity engine (UnityEngine): the frame loop and the object lifecycle (Awake/OnEnable/Start/
// Update/LateUpdate/OnDisable/OnDestroy), coroutines, Instantiate and Destroy. Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// The engine's frame loop, for the host and the tests. One Tick is one frame: Start for newly enabled scripts,
	/// Update, coroutines, LateUpdate, then the end-of-frame destroys (Start, Update and LateUpdate in the
	/// project's script execution order, see ExecutionOrder).
	/// </summary>
	public static class EngineLoop
	{
		internal static readonly List<GameObject> sObjects = new List<GameObject>();
		internal static readonly List<Behaviour> sBehaviours = new List<Behaviour>();
		static readonly List<Behaviour> sPendingStart = new List<Behaviour>();
		static readonly List<KeyValuePair<Object, float>> sDestroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<WeakReference<Object>> sAll = new List<WeakReference<Object>>();
		static readonly object sLock = new object();
		internal static bool sBuildingTemplate;
		static int sFillDepth;
		static readonly List<Type> sFilling = new List<Type>();
		static bool sCompactNeeded;

		/// <summary>The last exception caught by the engine.</summary>
		public static Exception LastException { get; private set; }
		/// <summary>Set by Application.Quit; the host exits when it sees it.</summary>
		public static bool QuitRequested { get; internal set; }
		/// <summary>Called at the start of every frame, after time and input advanced (the host feeds input here).</summary>
		public static event Action FrameStarted;

		// ------------------------------------------------------------------ frame loop

		/// <summary>Runs one frame.</summary>
		public static void Tick()
		{
			Time.BeginFrame();
			Input.BeginFrame();
			Action fs = FrameStarted;
			if (fs != null) fs();
			// No FixedUpdate pass runs in this frame loop, unlike Unity, which calls FixedUpdate
			// on its fixed timestep before Update.
			RunStarts();
			foreach (Behaviour b in ExecutionOrder.Sort(sBehaviours.ToArray()))
				if (Ready(b)) CallMessage(b, "Update");
			StepCoroutines();
			foreach (Behaviour b in sBehaviours.ToArray())
			{
				if (b.mDestroyed || !b.mLive) continue;
				Animation a = b as Animation;
				if (a != null) a.Advance(Time.deltaTime);
			}
			foreach (Behaviour b in ExecutionOrder.Sort(sBehaviours.ToArray()))
				if (Ready(b)) CallMessage(b, "LateUpdate");
			ProcessDestroyQueue();
			Compact();
		}

		/// <summary>Runs the given number of frames (not paced; the host paces in real time).</summary>
		public static void Run(int frames)
		{
			for (int i = 0; i < frames && !QuitRequested; i++) Tick();
		}

		/// <summary>Runs frames until the condition holds or maxFrames have run; returns whether it holds.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition()) return true;
				Tick();
			}
			return condition();
		}

		/// <summary>Clears the scene (no callbacks), the loaded resources, time, input and the in-memory PlayerPrefs.</summary>
		public static void ResetAll()
		{
			foreach (GameObject g in sObjects.ToArray()) MarkDestroyed(g);
			sObjects.Clear();
			sBehaviours.Clear();
			sPendingStart.Clear();
			sDestroyQueue.Clear();
			lock (sLock) sAll.Clear();
			sFillDepth = 0;
			sFilling.Clear();
			sBuildingTemplate = false;
			Resources.ResetCache();
			ExecutionOrder.Reset();
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			PlayerPrefs.ResetMemory();
			Application.Reset();
			Screen.Reset();
			TouchScreenKeyboard.Reset();
			QuitRequested = false;
			LastException = null;
			sLastLogged = null;
			sRepeats = 0;
		}

		/// <summary>Every live GameObject of the scene, in creation order.</summary>
		public static List<GameObject> SceneObjects()
		{
			List<GameObject> l = new List<GameObject>(sObjects.Count);
			foreach (GameObject g in sObjects) if (!g.mDestroyed) l.Add(g);
			return l;
		}

		/// <summary>A root GameObject of the scene that stands in for a scene object whose data is missing: Find makes
		/// missing children blank, GetComponent adds missing components (see the prefab table notes).</summary>
		public static GameObject CreatePlaceholder(string name)
		{
			GameObject g = new GameObject(name, true);
			g.mPlaceholder = true;
			return g;
		}

		/// <summary>Logs an exception thrown by a script (stderr) and keeps it as LastException.</summary>
		public static void LogException(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			LastException = e;
			StringBuilder sb = new StringBuilder(e.GetType().Name + ": " + e.Message);
			foreach (string line in (e.StackTrace ?? string.Empty).Split('\n'))
				if (line.IndexOf("System.Reflection.", StringComparison.Ordinal) < 0 && line.IndexOf("InvokeStub_", StringComparison.Ordinal) < 0)
					sb.Append('\n').Append(line.TrimEnd('\r'));
			string text = sb.ToString();
			// The same exception every frame is told once, then at 10, 100, 1000... repeats.
			if (text == sLastLogged)
			{
				sRepeats++;
				if (IsPowerOfTen(sRepeats)) Console.Error.WriteLine("(the exception above again, " + sRepeats + " times)");
				return;
			}
			sLastLogged = text;
			sRepeats = 0;
			Console.Error.WriteLine(text);
		}

		static string sLastLogged;
		static int sRepeats;

		static bool IsPowerOfTen(int n)
		{
			while (n >= 10 && n % 10 == 0) n /= 10;
			return n == 1;
		}

		// A script whose object (or an object above it) was destroyed this frame gets no further Update/LateUpdate:
		// the order of Update among scripts is not defined, and a screen manager that has handed over (BootManager
		// in TERM) must not run once more after the one that destroyed it.
		static bool Ready(Behaviour b) { return !b.mDestroyed && b.mLive && b.mStarted && !DestroyQueued(b); }

		static bool DestroyQueued(Behaviour b)
		{
			if (b.mDestroyQueued) return true;
			for (Transform t = b.mGameObject != null ? b.mGameObject.mTransform : null; t != null; t = t.mParent)
				if (t.mGameObject.mDestroyQueued) return true;
			return false;
		}

		static void RunStarts()
		{
			for (int guard = 0; guard < 100 && sPendingStart.Count > 0; guard++)
			{
				Behaviour[] l = ExecutionOrder.Sort(sPendingStart.ToArray());
				sPendingStart.Clear();
				foreach (Behaviour b in l)
				{
					if (b.mDestroyed || b.mStarted || !b.mLive) continue;
					b.mStarted = true;
					object r = CallMessage(b, "Start");
					IEnumerator e = r as IEnumerator;
					MonoBehaviour mb = b as MonoBehaviour;
					if (e != null && mb != null) StartCoroutine(mb, e, null);
				}
			}
		}

		static void Compact()
		{
			if (!sCompactNeeded) return;
			sCompactNeeded = false;
			sObjects.RemoveAll(g => g.mDestroyed);
			sBehaviours.RemoveAll(b => b.mDestroyed);
		}

		// ------------------------------------------------------------------ registry

		static int sPruneAt = 20000;

		internal static void Track(Object o)
		{
			lock (sLock)
			{
				sAll.Add(new WeakReference<Object>(o));
				if (sAll.Count >= sPruneAt)
				{
					sAll.RemoveAll(w => { Object x; return !w.TryGetTarget(out x) || x.mDestroyed; });
					sPruneAt = Math.Max(20000, sAll.Count * 2);
				}
			}
		}

		internal static void RegisterObject(GameObject g) { sObjects.Add(g); }

		internal static List<Object> AllObjects(Type type)
		{
			List<Object> l = new List<Object>();
			lock (sLock)
			{
				foreach (WeakReference<Object> w in sAll)
				{
					Object o;
					if (w.TryGetTarget(out o) && !o.mDestroyed && type.IsInstanceOfType(o)) l.Add(o);
				}
			}
			return l;
		}

		internal static List<Object> FindSceneObjects(Type type, bool includeInactive)
		{
			List<Object> l = new List<Object>();
			if (type == typeof(GameObject))
			{
				foreach (GameObject g in sObjects)
					if (!g.mDestroyed && (includeInactive || g.activeInHierarchy)) l.Add(g);
			}
			else if (typeof(Component).IsAssignableFrom(type))
			{
				foreach (GameObject g in sObjects)
				{
					if (g.mDestroyed || !(includeInactive || g.activeInHierarchy)) continue;
					foreach (Component c in g.mComponents)
						if (!c.mDestroyed && type.IsInstanceOfType(c)) l.Add(c);
				}
			}
			else
			{
				foreach (Object o in AllObjects(type)) l.Add(o);
			}
			return l;
		}

		internal static GameObject FindByName(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			if (name.IndexOf('/') < 0)
			{
				foreach (GameObject g in sObjects)
					if (!g.mDestroyed && g.name == name && g.activeInHierarchy) return g;
				return null;
			}
			bool rooted = name[0] == '/';
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject g in sObjects)
			{
				if (g.mDestroyed || g.name != parts[parts.Length - 1] || !g.activeInHierarchy) continue;
				Transform t = g.mTransform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					t = t.mParent;
					ok = t != null && t.mGameObject.name == parts[i];
				}
				if (ok && (!rooted || t.mParent == null)) return g;
			}
			return null;
		}

		/// <summary>A child by "a/b/c" path without making blanks.</summary>
		public static Transform FindChildNoCreate(Transform t, string path)
		{
			foreach (string part in path.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform c in t.mChildren)
					if (!c.mDestroyed && c.mGameObject.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		static readonly Dictionary<string, Type> sTypeCache = new Dictionary<string, Type>();

		/// <summary>A loaded type by name (class name or full name), preferring components.</summary>
		public static Type FindType(string name)
		{
			Type t;
			if (sTypeCache.TryGetValue(name, out t)) return t;
			Type best = null;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type x in types)
				{
					if (x == null || (x.Name != name && x.FullName != name)) continue;
					if (typeof(Object).IsAssignableFrom(x)) { best = x; break; }
					if (best == null) best = x;
				}
				if (best != null && typeof(Object).IsAssignableFrom(best)) break;
			}
			if (best != null) sTypeCache[name] = best;
			return best;
		}

		internal static T[] Cast<T>(Component[] a) where T : Component
		{
			T[] r = new T[a.Length];
			for (int i = 0; i < a.Length; i++) r[i] = (T)a[i];
			return r;
		}

		internal static Component GetExisting(GameObject g, Type type)
		{
			foreach (Component c in g.mComponents)
				if (!c.mDestroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		internal static Component FindInChildren(GameObject g, Type type, bool includeInactive)
		{
			if (g.mDestroyed || (!includeInactive && g.mInScene && !g.activeInHierarchy)) return null;
			foreach (Component c in g.mComponents)
				if (!c.mDestroyed && type.IsInstanceOfType(c)) return c;
			foreach (Transform t in g.mTransform.mChildren)
			{
				Component r = FindInChildren(t.mGameObject, type, includeInactive);
				if (r != null) return r;
			}
			return null;
		}

		internal static void CollectInChildren(GameObject g, Type type, bool includeInactive, List<Component> l)
		{
			if (g.mDestroyed || (!includeInactive && !g.mActiveSelf)) return;
			foreach (Component c in g.mComponents)
				if (!c.mDestroyed && type.IsInstanceOfType(c)) l.Add(c);
			foreach (Transform t in g.mTransform.mChildren) CollectInChildren(t.mGameObject, type, includeInactive, l);
		}

		// ------------------------------------------------------------------ components and lifecycle

		internal static Component AddComponent(GameObject g, Type type, bool fill)
		{
			if (g == null || g.mDestroyed) throw new InvalidOperationException("AddComponent on a destroyed GameObject");
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent: " + type + " is not a concrete component type");
				return null;
			}
			if (type == typeof(Transform)) return g.mTransform;
			foreach (object a in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				RequireComponent rc = (RequireComponent)a;
				foreach (Type rt in new Type[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (rt != null && GetExisting(g, rt) == null && !rt.IsAbstract) AddComponent(g, rt, fill);
			}
			Component c = Construct(g, type);
			g.mComponents.Add(c);
			Behaviour b = c as Behaviour;
			if (fill && g.mPlaceholder) FillSerializedRefs(c);
			if (b != null && g.mInScene)
			{
				sBehaviours.Add(b);
				if (g.activeInHierarchy)
				{
					CallAwake(b);
					if (!b.mDestroyed && b.mEnabled && !b.mLive && g.activeInHierarchy) CallOnEnable(b);
				}
			}
			return c;
		}

		static Component Construct(GameObject g, Type type)
		{
			GameObject prev = Component.sPendingOwner;
			Component.sPendingOwner = g;
			try
			{
				Component c = (Component)Activator.CreateInstance(type, true);
				c.mGameObject = g;
				return c;
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException ?? e;
			}
			finally { Component.sPendingOwner = prev; }
		}

		static void CallAwake(Behaviour b)
		{
			if (b.mAwoken) return;
			b.mAwoken = true;
			CallMessage(b, "Awake");
		}

		static void CallOnEnable(Behaviour b)
		{
			b.mLive = true;
			if (!b.mStarted) sPendingStart.Add(b);
			CallMessage(b, "OnEnable");
		}

		static void CallOnDisable(Behaviour b)
		{
			b.mLive = false;
			CallMessage(b, "OnDisable");
		}

		/// <summary>The subtree of g just became active in the hierarchy.</summary>
		internal static void Activate(GameObject g)
		{
			if (g.mDestroyed || !g.activeInHierarchy) return;
			foreach (Component c in g.mComponents.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b == null || b.mDestroyed) continue;
				if (!b.mAwoken) CallAwake(b);
				if (!g.activeInHierarchy) return;
				if (!b.mDestroyed && b.mEnabled && !b.mLive) CallOnEnable(b);
				if (!g.activeInHierarchy) return;
			}
			foreach (Transform t in g.mTransform.mChildren.ToArray())
				if (t.mGameObject.mActiveSelf) Activate(t.mGameObject);
		}

		/// <summary>The subtree of g just became inactive in the hierarchy.</summary>
		internal static void Deactivate(GameObject g)
		{
			if (g.mDestroyed) return;
			foreach (Component c in g.mComponents.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b == null || b.mDestroyed) continue;
				if (b.mLive) CallOnDisable(b);
				MonoBehaviour mb = b as MonoBehaviour;
				if (mb != null) StopCoroutines(mb, x => true);
			}
			foreach (Transform t in g.mTransform.mChildren.ToArray())
				if (t.mGameObject.mActiveSelf) Deactivate(t.mGameObject);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			GameObject g = b.mGameObject;
			if (b.mDestroyed || g == null || !g.mInScene || !g.activeInHierarchy) return;
			if (b.mEnabled && !b.mLive)
			{
				if (!b.mAwoken) CallAwake(b);
				if (b.mEnabled && !b.mLive && !b.mDestroyed) CallOnEnable(b);
			}
			else if (!b.mEnabled && b.mLive) CallOnDisable(b);
		}

		/// <summary>A subtree built outside the scene (a template copy) joins the scene.</summary>
		internal static void EnterScene(GameObject g)
		{
			if (g.mDestroyed || g.mInScene) return;
			g.mInScene = true;
			RegisterObject(g);
			foreach (Component c in g.mComponents)
			{
				Behaviour b = c as Behaviour;
				if (b != null && !b.mDestroyed) sBehaviours.Add(b);
			}
			foreach (Transform t in g.mTransform.mChildren.ToArray()) EnterScene(t.mGameObject);
		}

		// ------------------------------------------------------------------ destroy

		internal static void QueueDestroy(Object obj, float t)
		{
			if (Object.IsNull(obj)) return;
			GameObject g = obj as GameObject;
			Component c = obj as Component;
			if ((g != null && !g.mInScene) || (c != null && c.mGameObject != null && !c.mGameObject.mInScene && !(c is Transform)))
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss: " + obj.name);
				return;
			}
			if (obj.mDestroyQueued && t <= 0f) return;
			if (t <= 0f) obj.mDestroyQueued = true;
			sDestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, t)));
		}

		static void ProcessDestroyQueue()
		{
			for (int guard = 0; guard < 20; guard++)
			{
				List<Object> due = new List<Object>();
				for (int i = 0; i < sDestroyQueue.Count; i++)
				{
					if (sDestroyQueue[i].Value <= Time.time + 1e-6f)
					{
						due.Add(sDestroyQueue[i].Key);
						sDestroyQueue.RemoveAt(i);
						i--;
					}
				}
				if (due.Count == 0) return;
				foreach (Object o in due) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			sCompactNeeded = true;
			GameObject g = obj as GameObject;
			if (g != null)
			{
				if (g.activeInHierarchy) Deactivate(g);
				if (g.mDestroyed) return;
				CallOnDestroy(g);
				if (g.mDestroyed) return;
				Transform p = g.mTransform.mParent;
				if (p != null) p.mChildren.Remove(g.mTransform);
				MarkDestroyed(g);
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				if (c is Transform)
				{
					Debug.LogError("Can't destroy Transform component of '" + c.name + "'. Destroy the GameObject instead.");
					return;
				}
				Behaviour b = c as Behaviour;
				if (b != null)
				{
					if (b.mLive) CallOnDisable(b);
					if (b.mAwoken && !b.mDestroyed) CallMessage(b, "OnDestroy");
					MonoBehaviour mb = b as MonoBehaviour;
					if (mb != null) StopCoroutines(mb, x => true);
				}
				if (c.mGameObject != null) c.mGameObject.mComponents.Remove(c);
				c.mDestroyed = true;
				return;
			}
			obj.mDestroyed = true;
		}

		static void CallOnDestroy(GameObject g)
		{
			foreach (Component c in g.mComponents.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b != null && b.mAwoken && !b.mDestroyed) CallMessage(b, "OnDestroy");
			}
			foreach (Transform t in g.mTransform.mChildren.ToArray()) CallOnDestroy(t.mGameObject);
		}

		static void MarkDestroyed(GameObject g)
		{
			g.mDestroyed = true;
			foreach (Component c in g.mComponents)
			{
				c.mDestroyed = true;
				Behaviour b = c as Behaviour;
				if (b != null) b.mLive = false;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					foreach (Coroutine co in mb.mCoroutines) co.mDone = true;
					mb.mCoroutines.Clear();
				}
			}
			foreach (Transform t in g.mTransform.mChildren.ToArray()) MarkDestroyed(t.mGameObject);
		}

		// ------------------------------------------------------------------ messages

		static readonly Dictionary<string, MethodInfo> sMethodCache = new Dictionary<string, MethodInfo>();

		/// <summary>The most derived instance method of that name (any visibility) taking paramCount parameters.</summary>
		public static MethodInfo FindMethod(Type type, string name, int paramCount)
		{
			string key = type.AssemblyQualifiedName + "|" + name + "|" + paramCount;
			MethodInfo m;
			lock (sMethodCache)
				if (sMethodCache.TryGetValue(key, out m)) return m;
			m = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo x in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length == paramCount) { m = x; break; }
				}
				if (m != null) break;
			}
			lock (sMethodCache) sMethodCache[key] = m;
			return m;
		}

		/// <summary>Calls a Unity message (no argument) on a component; exceptions are logged. Returns the result.</summary>
		internal static object CallMessage(Component c, string name)
		{
			MethodInfo m = FindMethod(c.GetType(), name, 0);
			if (m == null) return null;
			return Call(m, c, null);
		}

		internal static object CallMessage(Component c, string name, object arg)
		{
			MethodInfo m = FindMethod(c.GetType(), name, 1);
			if (m == null) return null;
			return Call(m, c, new object[] { arg });
		}

		static object Call(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { LogException(e); }
			return null;
		}

		/// <summary>Delivers a message to one component the way SendMessage does; returns whether it had a receiver.</summary>
		public static bool SendTo(Component c, string methodName, object value, bool hasValue)
		{
			if (c == null || c.mDestroyed || c is Transform) return false;
			Type t = c.GetType();
			MethodInfo m1 = FindMethod(t, methodName, 1);
			MethodInfo m0 = FindMethod(t, methodName, 0);
			if (hasValue && m1 != null)
			{
				Type pt = m1.GetParameters()[0].ParameterType;
				if (value == null ? !pt.IsValueType : pt.IsInstanceOfType(value))
				{
					Call(m1, c, new object[] { value });
					return true;
				}
			}
			if (m0 != null) { Call(m0, c, null); return true; }
			if (m1 != null)
			{
				Type pt = m1.GetParameters()[0].ParameterType;
				Call(m1, c, new object[] { pt.IsValueType ? Activator.CreateInstance(pt) : null });
				return true;
			}
			return false;
		}

		// ------------------------------------------------------------------ coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine();
			co.mMethodName = methodName;
			if (routine == null) { co.mDone = true; return co; }
			if (mb.mDestroyed || mb.mGameObject == null || !mb.mGameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				co.mDone = true;
				return co;
			}
			co.mStack.Push(routine);
			mb.mCoroutines.Add(co);
			Step(co);
			if (co.mDone) mb.mCoroutines.Remove(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> which)
		{
			foreach (Coroutine co in mb.mCoroutines.ToArray())
			{
				if (!which(co)) continue;
				co.mDone = true;
				mb.mCoroutines.Remove(co);
			}
		}

		static void StepCoroutines()
		{
			foreach (Behaviour b in sBehaviours.ToArray())
			{
				MonoBehaviour mb = b as MonoBehaviour;
				if (mb == null || mb.mDestroyed || mb.mCoroutines.Count == 0) continue;
				foreach (Coroutine co in mb.mCoroutines.ToArray())
				{
					if (co.mDone || co.mLastFrame == Time.frameCount) continue;
					Step(co);
					if (co.mDone) mb.mCoroutines.Remove(co);
				}
			}
		}

		static readonly Dictionary<Type, PropertyInfo> sIsDoneCache = new Dictionary<Type, PropertyInfo>();

		static bool StillWaiting(Coroutine co)
		{
			object w = co.mWait;
			if (w == null) return false;
			if (w is WaitForSeconds) return Time.time + 1e-5f < co.mWaitUntil;
			Coroutine c = w as Coroutine;
			if (c != null) return !c.mDone;
			IYieldWait y = w as IYieldWait;
			if (y != null) return y.keepWaiting;
			PropertyInfo p;
			Type t = w.GetType();
			if (!sIsDoneCache.TryGetValue(t, out p))
			{
				p = t.GetProperty("isDone", BindingFlags.Instance | BindingFlags.Public);
				if (p != null && p.PropertyType != typeof(bool)) p = null;
				sIsDoneCache[t] = p;
			}
			if (p != null)
			{
				try { return !(bool)p.GetValue(w); }
				catch (Exception e) { LogException(e); return false; }
			}
			return false;
		}

		static void Step(Coroutine co)
		{
			co.mLastFrame = Time.frameCount;
			for (int guard = 0; guard < 10000; guard++)
			{
				if (co.mDone) return;
				if (StillWaiting(co)) return;
				co.mWait = null;
				if (co.mStack.Count == 0) { co.mDone = true; return; }
				IEnumerator top = co.mStack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					LogException(e);
					co.mDone = true;
					return;
				}
				if (co.mDone) return;
				if (!more)
				{
					co.mStack.Pop();
					if (co.mStack.Count == 0) { co.mDone = true; return; }
					continue;
				}
				object cur = top.Current;
				// WaitForEndOfFrame and WaitForFixedUpdate only resume on the next frame's
				// coroutine pass here, as yield return null does. In Unity the first resumes at
				// the end of the same frame, after rendering, and the second after the next
				// FixedUpdate.
				if (cur == null || cur is ValueType || cur is string || cur is WaitForEndOfFrame || cur is WaitForFixedUpdate) return;
				IEnumerator nested = cur as IEnumerator;
				if (nested != null) { co.mStack.Push(nested); continue; }
				WaitForSeconds ws = cur as WaitForSeconds;
				if (ws != null)
				{
					co.mWait = ws;
					co.mWaitUntil = Time.time + ws.mSeconds;
					return;
				}
				co.mWait = cur;
				if (cur is Coroutine) continue;
				return;
			}
		}

		// ------------------------------------------------------------------ Instantiate

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject g = original as GameObject;
			Component comp = original as Component;
			if (g == null && comp == null)
			{
				Object o = original.CloneShallow();
				o.mName = original.name + "(Clone)";
				return o;
			}
			GameObject src = g ?? comp.mGameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneNode(src, map, pairs);
			foreach (KeyValuePair<Component, Component> p in pairs) CopySerialized(p.Key, p.Value, map, 0);
			root.mName = src.name + "(Clone)";
			if (position.HasValue) root.mTransform.mLocalPosition = position.Value;
			if (rotation.HasValue) root.mTransform.mLocalRotation = rotation.Value;
			EnterScene(root);
			if (root.activeInHierarchy) Activate(root);
			if (g != null) return root;
			object r;
			return map.TryGetValue(comp, out r) ? (Object)r : null;
		}

		static GameObject CloneNode(GameObject s, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject d = new GameObject(s.name, false);
			d.mActiveSelf = s.mActiveSelf;
			d.tag = s.tag;
			d.layer = s.layer;
			d.mPlaceholder = s.mPlaceholder;
			map[s] = d;
			foreach (Component c in s.mComponents)
			{
				if (c.mDestroyed) continue;
				Component n = c is Transform ? d.mTransform : Construct(d, c.GetType());
				if (!(c is Transform)) d.mComponents.Add(n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform t in s.mTransform.mChildren)
			{
				if (t.mDestroyed) continue;
				GameObject cd = CloneNode(t.mGameObject, map, pairs);
				cd.mTransform.mParent = d.mTransform;
				d.mTransform.mChildren.Add(cd.mTransform);
			}
			return d;
		}

		static readonly Dictionary<Type, FieldInfo[]> sFieldCache = new Dictionary<Type, FieldInfo[]>();
		static readonly object sSkip = new object();

		/// <summary>The fields declared by t that Unity would serialize (public or [SerializeField], not static,
		/// readonly, [NonSerialized] or delegates).</summary>
		internal static FieldInfo[] SerializedFields(Type t)
		{
			FieldInfo[] r;
			lock (sFieldCache)
				if (sFieldCache.TryGetValue(t, out r)) return r;
			List<FieldInfo> l = new List<FieldInfo>();
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
#pragma warning disable SYSLIB0050
				if (f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
#pragma warning restore SYSLIB0050
				if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
				if (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.FieldType.IsPointer) continue;
				l.Add(f);
			}
			r = l.ToArray();
			lock (sFieldCache) sFieldCache[t] = r;
			return r;
		}

		static void CopySerialized(object s, object d, Dictionary<object, object> map, int depth)
		{
			for (Type t = s.GetType(); t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
			{
				foreach (FieldInfo f in SerializedFields(t))
				{
					object v = CopyValue(f.GetValue(s), map, depth);
					if (v != sSkip) f.SetValue(d, v);
				}
			}
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			Object o = v as Object;
			if (o != null)
			{
				object r;
				return map.TryGetValue(o, out r) ? r : o;
			}
			Type vt = v.GetType();
			if (vt.IsPrimitive || vt.IsEnum || v is string || v is decimal) return v;
			if (depth > 7) return sSkip;
			if (vt.IsValueType)
			{
				object copy = RuntimeHelpers.GetObjectValue(v);
				if (!IsPlainStruct(vt)) CopySerialized(v, copy, map, depth + 1);
				return copy;
			}
			Array arr = v as Array;
			if (arr != null)
			{
				// Multidimensional arrays are shallow-copied into the clone here. Unity does not
				// serialize them, so its clones do not get the original's array.
				if (arr.Rank != 1) return arr.Clone();
				Array na = Array.CreateInstance(vt.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++)
				{
					object e = CopyValue(arr.GetValue(i), map, depth + 1);
					if (e != sSkip) na.SetValue(e, i);
				}
				return na;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)v;
				IList nl = (IList)Activator.CreateInstance(vt);
				foreach (object e in src)
				{
					object ce = CopyValue(e, map, depth + 1);
					nl.Add(ce == sSkip ? null : ce);
				}
				return nl;
			}
			if (vt.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(vt))
			{
				object n = NewInstance(vt);
				if (n == null) return sSkip;
				CopySerialized(v, n, map, depth + 1);
				return n;
			}
			return sSkip;
		}

		static readonly Dictionary<Type, bool> sPlainStruct = new Dictionary<Type, bool>();

		static bool IsPlainStruct(Type t)
		{
			bool r;
			if (sPlainStruct.TryGetValue(t, out r)) return r;
			r = true;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				Type ft = f.FieldType;
				if (!(ft.IsPrimitive || ft.IsEnum || (ft.IsValueType && ft != t && IsPlainStruct(ft)))) { r = false; break; }
			}
			sPlainStruct[t] = r;
			return r;
		}

		static object NewInstance(Type t)
		{
			if (t.IsAbstract || t.IsInterface) return null;
			try { return Activator.CreateInstance(t, true); }
			catch (Exception) { return RuntimeHelpers.GetUninitializedObject(t); }
		}

		// ------------------------------------------------------------------ placeholders

		/// <summary>Whether GetComponent on a placeholder may add a blank of this type.</summary>
		internal static bool CanAddBlank(Type t)
		{
			return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition &&
				t != typeof(Transform) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);
		}

		internal static Transform MakeOnDemandChild(Transform parent, string name)
		{
			GameObject pg = parent.mGameObject;
			if (!pg.mPlaceholder || pg.mDestroyed || pg.mOnDemandChildren >= 64) return null;
			pg.mOnDemandChildren++;
			return NewChild(pg, name).mTransform;
		}

		static GameObject NewChild(GameObject parent, string name)
		{
			GameObject c = new GameObject(name, false);
			c.mPlaceholder = true;
			c.layer = parent.layer;
			c.mTransform.mParent = parent.mTransform;
			parent.mTransform.mChildren.Add(c.mTransform);
			if (parent.mInScene) EnterScene(c);
			return c;
		}

		/// <summary>Names of fields the prefab table sets to null on purpose (no blank is made for them).</summary>
		internal static readonly ConditionalWeakTable<Component, HashSet<string>> sKeepNull = new ConditionalWeakTable<Component, HashSet<string>>();

		/// <summary>On a placeholder, fills the unassigned serialized fields of a game script as a prefab would have
		/// them: object references get a blank (a child named after the field for GameObject/Component types, a blank
		/// asset otherwise); arrays, lists, strings and serializable classes get empty values.</summary>
		internal static void FillSerializedRefs(Component c)
		{
			if (sFillDepth > 2) return;
			sFillDepth++;
			sFilling.Add(c.GetType());
			try
			{
				HashSet<string> keep;
				sKeepNull.TryGetValue(c, out keep);
				Assembly engine = typeof(Object).Assembly;
				for (Type t = c.GetType(); t != null && t.Assembly != engine; t = t.BaseType)
				{
					foreach (FieldInfo f in SerializedFields(t))
					{
						if (keep != null && keep.Contains(f.Name)) continue;
						Type ft = f.FieldType;
						object cur = f.GetValue(c);
						if (typeof(Object).IsAssignableFrom(ft))
						{
							if (!Object.IsNull((Object)cur)) continue;
							// A field of the script's own kind (or one being filled) points elsewhere: left null.
							if (ft != typeof(Object) && ft.IsAssignableFrom(c.GetType())) continue;
							if (sFilling.Exists(x => ft.IsAssignableFrom(x))) continue;
							Object v = MakeBlankFor(c.mGameObject, f.Name, ft);
							if (v != null) f.SetValue(c, v);
						}
						else if (cur == null)
						{
							if (ft == typeof(string)) f.SetValue(c, string.Empty);
							else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
							else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
							else if (ft.IsClass && ft.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(ft))
							{
								object n = NewInstance(ft);
								if (n != null) f.SetValue(c, n);
							}
						}
					}
				}
			}
			catch (Exception e) { LogException(e); }
			finally { sFillDepth--; sFilling.RemoveAt(sFilling.Count - 1); }
		}

		static Object MakeBlankFor(GameObject g, string fieldName, Type ft)
		{
			bool isGo = ft == typeof(GameObject);
			bool isComp = typeof(Component).IsAssignableFrom(ft);
			if (isGo || isComp)
			{
				if (isComp && !CanAddBlank(ft) && ft != typeof(Transform)) return null;
				Transform existing = FindChildNoCreate(g.mTransform, fieldName);
				GameObject child = existing != null ? existing.mGameObject : NewChild(g, fieldName);
				if (isGo) return child;
				if (ft == typeof(Transform)) return child.mTransform;
				Component have = GetExisting(child, ft);
				if (have != null) return have;
				Component made = AddComponent(child, ft, true);
				// A blank game script stands in for a reference only: it is added disabled, so a screen manager
				// (e.g. WindowBaseScript.mMenuManagerScript's MenuManager) does not start running by itself.
				Behaviour mb = made as Behaviour;
				if (mb != null && ft.Assembly != typeof(Object).Assembly) mb.enabled = false;
				return made;
			}
			if (ft.IsAbstract) return null;
			try
			{
				Object o = typeof(ScriptableObject).IsAssignableFrom(ft) ? ScriptableObject.CreateInstance(ft) : (Object)Activator.CreateInstance(ft, true);
				o.mName = fieldName;
				return o;
			}
			catch (Exception) { return null; }
		}
	}
}
