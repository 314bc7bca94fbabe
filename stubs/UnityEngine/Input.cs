// Stand-in for the Unity engine (UnityEngine): Input, fed by the host (fingers on the screen, keys). A finger
// also drives the mouse, as on a phone. Not the real engine.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	public sealed class Input
	{
		// Fingers as the host sets them (id -> screen position) and as the last frame saw them.
		static readonly SortedDictionary<int, Vector2> sFingers = new SortedDictionary<int, Vector2>();
		static readonly Dictionary<int, Vector2> sPrevFingers = new Dictionary<int, Vector2>();
		static Touch[] sTouches = new Touch[0];
		static Vector3 sMouse;
		static bool sMouseHeld, sMouseDown, sMouseUp;
		static readonly Queue<string> sKeyQueue = new Queue<string>();
		static readonly HashSet<string> sHeld = new HashSet<string>();
		static readonly HashSet<string> sDown = new HashSet<string>();
		static readonly HashSet<string> sUp = new HashSet<string>();
		static readonly HashSet<string> sReleaseNext = new HashSet<string>();

		// ---- host side ----

		/// <summary>Puts finger fingerId on the screen at position (null lifts it). Takes effect at the next frame.</summary>
		public static void SetFinger(int fingerId, Vector2? position)
		{
			if (position.HasValue) sFingers[fingerId] = position.Value;
			else sFingers.Remove(fingerId);
		}

		/// <summary>A key press and release: down at the next frame, up at the frame after. Names as Unity's
		/// (KeyCode names or "escape", "return", "a" ...), case-insensitive.</summary>
		public static void PressKey(string name) { sKeyQueue.Enqueue(Norm(name)); }

		internal static void BeginFrame()
		{
			// keys
			sDown.Clear();
			sUp.Clear();
			foreach (string k in sReleaseNext) { sHeld.Remove(k); sUp.Add(k); }
			sReleaseNext.Clear();
			while (sKeyQueue.Count > 0)
			{
				string k = sKeyQueue.Dequeue();
				if (sUp.Contains(k)) { sKeyQueue.Enqueue(k); break; }
				sHeld.Add(k);
				sDown.Add(k);
				sReleaseNext.Add(k);
			}
			// touches
			List<Touch> l = new List<Touch>();
			foreach (KeyValuePair<int, Vector2> f in sFingers)
			{
				Vector2 prev;
				bool had = sPrevFingers.TryGetValue(f.Key, out prev);
				Touch t = new Touch();
				t.position = f.Value;
				t.deltaPosition = had ? f.Value - prev : Vector2.zero;
				t.deltaTime = Time.unscaledDeltaTime;
				t.phase = !had ? TouchPhase.Began : (t.deltaPosition.sqrMagnitude > 0f ? TouchPhase.Moved : TouchPhase.Stationary);
				l.Add(t);
			}
			foreach (KeyValuePair<int, Vector2> p in sPrevFingers)
			{
				if (sFingers.ContainsKey(p.Key)) continue;
				Touch t = new Touch();
				t.position = p.Value;
				t.deltaTime = Time.unscaledDeltaTime;
				t.phase = TouchPhase.Ended;
				l.Add(t);
			}
			sTouches = l.ToArray();
			sPrevFingers.Clear();
			foreach (KeyValuePair<int, Vector2> f in sFingers) sPrevFingers[f.Key] = f.Value;
			// mouse mirrors the first finger
			bool held = sFingers.Count > 0;
			sMouseDown = held && !sMouseHeld;
			sMouseUp = !held && sMouseHeld;
			sMouseHeld = held;
			if (held) foreach (Vector2 v in sFingers.Values) { sMouse = v; break; }
		}


		internal static void Reset()
		{
			sFingers.Clear();
			sPrevFingers.Clear();
			sTouches = new Touch[0];
			sMouse = Vector3.zero;
			sMouseHeld = sMouseDown = sMouseUp = false;
			sKeyQueue.Clear();
			sHeld.Clear();
			sDown.Clear();
			sUp.Clear();
			sReleaseNext.Clear();
		}

		static string Norm(string name)
		{
			if (name == null) return string.Empty;
			string n = name.Trim().ToLowerInvariant();
			if (n == "back") n = "escape";
			if (n == "enter") n = "return";
			return n;
		}

		static string Norm(KeyCode k) { return Norm(k.ToString()); }

		// ---- game side ----

		public static Touch[] touches { get { return (Touch[])sTouches.Clone(); } }
		public static int touchCount { get { return sTouches.Length; } }

		public static Vector3 mousePosition { get { return sMouse; } }
		public static bool GetMouseButton(int button) { return button == 0 && sMouseHeld; }

		public static bool GetKeyUp(KeyCode key) { return sUp.Contains(Norm(key)); }
		public static bool GetKeyUp(string name) { return sUp.Contains(Norm(name)); }
	}
}
