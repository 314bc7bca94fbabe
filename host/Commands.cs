// The start: the typed commands (what a player does and sees) and the first scene.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

public sealed class Commands
{
	public const string Help =
@"Commands (one a line; '#' starts a comment):
  wait N                        run N frames (30 a second)
  call Class.Method [name]      call a button handler on the live, active Class component; with name, pass the
                                GameObject so named under it (a blank one so named if none)
  tap PATH                      a click: OnClick to the object's components
  press PATH / release PATH     OnPress(true) / OnPress(false) to the object's components
  touch PATH N [dx dy]          a finger held on the object for N frames (dx,dy from its centre); does not block:
                                use wait (two touches may overlap)
  key NAME                      a key press and release (Escape is the device's back key)
  text STRING                   what the on-screen keyboard returns (done)
  show                          the live, active objects with a label, sprite or slider (path | label | sprite
                                [| value=slider value] [| clip=clipped panel width, e.g. a fight's HP bar,
                                240 full]) and the screen state (SysManager.sRNo, sUINo, sGameMode)
  help                          this text
PATH: '/'-joined object names from a root, e.g. UI Root/Camera/Title/OK. A '(Clone)' suffix may be left out, and a
path may be the end of a longer one when that is unique (e.g. Title/OK).";

	sealed class Finger
	{
		public int id;
		public int frames;
		public Vector2 screen;
		public bool lifted;
	}

	readonly List<Finger> mFingers = new List<Finger>();
	int mNextFinger;

	// ---------------------------------------------------------------- scene

	/// <summary>The first scene: a UI camera on layer UI_MIDDLE and the object carrying SysManager.</summary>
	public void BuildScene(string start)
	{
		NGUITools.CreateUI(false, LayerMask.NameToLayer("UI_MIDDLE"));
		GameObject root = EngineLoop.CreatePlaceholder("SysManager");
		root.AddComponent<SysManager>();
		// The debug menu's fights read the downloads, which only boot loads: boot runs first, then the debug menu
		// takes the place of the menus (AfterFrame).
		mDebugAfterBoot = start == "DEBUG";
		if (start == "LOGIN") SysManager.SetRNo(SysManager.eRNO.LOGIN, SysManager.eRNO.INIT);
	}

	// ---------------------------------------------------------------- frames

	public void BeforeFrame()
	{
		foreach (Finger f in mFingers.ToArray())
		{
			if (f.lifted)
			{
				// The frame after the lift has seen the Ended touch: nothing is under that point any more.
				Physics.RemoveTarget(f.screen);
				mFingers.Remove(f);
			}
			else if (f.frames <= 0)
			{
				Input.SetFinger(f.id, null);
				f.lifted = true;
			}
		}
	}

	bool mDebugAfterBoot;

	public void AfterFrame()
	{
		if (mDebugAfterBoot && SysManager.sRNo[0] == SysManager.eRNO.MENU)
		{
			mDebugAfterBoot = false;
			SysManager.SetRNo(SysManager.eRNO.DEBUG, SysManager.eRNO.INIT);
		}
		foreach (Finger f in mFingers) if (!f.lifted) f.frames--;
	}

	// ---------------------------------------------------------------- commands

	/// <summary>Runs one command line; returns how many frames must run before the next command.</summary>
	public int Execute(string line)
	{
		line = line.Trim();
		if (line.Length == 0 || line[0] == '#') return 0;
		Console.WriteLine("> " + line);
		string verb = line, rest = string.Empty;
		int sp = line.IndexOf(' ');
		if (sp > 0) { verb = line.Substring(0, sp); rest = line.Substring(sp + 1).Trim(); }
		try
		{
			switch (verb.ToLowerInvariant())
			{
				case "wait": return Wait(rest);
				case "call": return Call(rest);
				case "tap": return Send(rest, "OnClick", null, false);
				case "press": return Send(rest, "OnPress", true, true);
				case "release": return Send(rest, "OnPress", false, true);
				case "touch": return Touch(rest);
				case "key":
					if (rest.Length == 0) return Error("key needs a NAME");
					Input.PressKey(rest);
					return 2;
				case "text":
					if (!TouchScreenKeyboard.Submit(rest)) return Error("no on-screen keyboard is open");
					return 1;
				case "show": Show(); return 0;
				case "help": Console.WriteLine(Help); return 0;
				default: return Error("unknown command '" + verb + "' (try help)");
			}
		}
		catch (Exception e)
		{
			EngineLoop.LogException(e);
			return Error(e.GetType().Name + ": " + e.Message);
		}
	}

	static int Error(string message)
	{
		Console.WriteLine("! " + message);
		return 0;
	}

	static int Wait(string rest)
	{
		int n;
		if (!int.TryParse(rest, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) || n < 0) return Error("wait needs a frame count");
		return n;
	}

	int Call(string rest)
	{
		string[] a = rest.Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return Error("call needs Class.Method");
		int dot = a[0].LastIndexOf('.');
		if (dot <= 0) return Error("call needs Class.Method");
		string cls = a[0].Substring(0, dot), method = a[0].Substring(dot + 1);
		string argName = a.Length > 1 ? a[1].Trim() : null;
		Type t = EngineLoop.FindType(cls);
		if (t == null || !typeof(Component).IsAssignableFrom(t)) return Error("no component class " + cls);
		Component target = null;
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(t))
		{
			Behaviour b = o as Behaviour;
			if (b != null && !b.enabled) continue;
			target = (Component)o;
			break;
		}
		if (target == null) return Error("no live, active " + cls);
		MethodInfo m1 = EngineLoop.FindMethod(t, method, 1);
		MethodInfo m0 = EngineLoop.FindMethod(t, method, 0);
		if (m1 == null && m0 == null) return Error(cls + " has no method " + method);
		GameObject arg = null;
		bool blank = false;
		if (argName != null)
		{
			arg = FindUnder(target.transform, argName);
			if (arg == null) { arg = new GameObject(argName); blank = true; }
		}
		try
		{
			if (m1 != null && (argName != null || m0 == null))
			{
				Type pt = m1.GetParameters()[0].ParameterType;
				object v = arg;
				if (arg != null && pt == typeof(Transform)) v = arg.transform;
				else if (arg != null && !pt.IsInstanceOfType(arg)) return Error(cls + "." + method + " takes " + pt.Name);
				m1.Invoke(target, new object[] { v });
			}
			else m0.Invoke(target, null);
		}
		catch (TargetInvocationException e)
		{
			EngineLoop.LogException(e.InnerException ?? e);
			Console.WriteLine("! " + cls + "." + method + " threw " + (e.InnerException ?? e).GetType().Name);
		}
		if (blank) UnityEngine.Object.Destroy(arg);
		return 1;
	}

	static GameObject FindUnder(Transform t, string name)
	{
		GameObject inactive = null;
		foreach (Transform c in t)
		{
			if (c.gameObject.name == name)
			{
				if (c.gameObject.activeInHierarchy) return c.gameObject;
				if (inactive == null) inactive = c.gameObject;
			}
		}
		foreach (Transform c in t)
		{
			GameObject g = FindUnder(c, name);
			if (g != null && g.activeInHierarchy) return g;
			if (g != null && inactive == null) inactive = g;
		}
		return inactive;
	}

	static int Send(string path, string message, object value, bool hasValue)
	{
		GameObject g = Resolve(path);
		if (g == null) return 0;
		Collider col = g.GetComponent<Collider>();
		if (col != null && !col.enabled) return Error(PathOf(g) + " does not take touches (its collider is off)");
		bool any = false;
		foreach (Component c in g.GetComponents<Component>())
			if (EngineLoop.SendTo(c, message, value, hasValue)) any = true;
		if (!any) Console.WriteLine("! nothing on " + PathOf(g) + " answers " + message);
		return 1;
	}

	int Touch(string rest)
	{
		string[] a = rest.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length < 2) return Error("touch needs PATH N [dx dy]");
		// The path may hold spaces: the numbers are the last two or four words.
		int nums = a.Length >= 4 && IsNum(a[a.Length - 1]) && IsNum(a[a.Length - 2]) && IsNum(a[a.Length - 3]) ? 3 : 1;
		int frames;
		if (!int.TryParse(a[a.Length - nums], out frames) || frames < 1) return Error("touch needs a frame count");
		float dx = 0f, dy = 0f;
		if (nums == 3)
		{
			dx = float.Parse(a[a.Length - 2], CultureInfo.InvariantCulture);
			dy = float.Parse(a[a.Length - 1], CultureInfo.InvariantCulture);
		}
		string path = string.Join(" ", a, 0, a.Length - nums);
		GameObject g = Resolve(path);
		if (g == null) return 0;
		Vector3 world = g.transform.TransformPoint(new Vector3(dx, dy, 0f));
		Finger f = new Finger();
		f.id = mNextFinger++;
		f.frames = frames;
		Camera cam = NGUITools.FindCameraForLayer(g.layer);
		Vector3 s = cam != null ? cam.WorldToScreenPoint(world) : new Vector3(Screen.width * 0.5f + dx, Screen.height * 0.5f + dy, 0f);
		f.screen = new Vector2((float)Math.Round(s.x, 2), (float)Math.Round(s.y, 2));
		// Two fingers never share a screen point.
		foreach (Finger o in mFingers) if ((o.screen - f.screen).sqrMagnitude < 1f) f.screen += new Vector2(2f, 2f);
		mFingers.Add(f);
		Input.SetFinger(f.id, f.screen);
		Physics.SetTarget(f.screen, g, world);
		return 0;
	}

	static bool IsNum(string s)
	{
		float f;
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
	}

	// ---------------------------------------------------------------- paths

	static string Strip(string name)
	{
		while (name.EndsWith("(Clone)", StringComparison.Ordinal)) name = name.Substring(0, name.Length - 7).TrimEnd();
		return name;
	}

	public static string PathOf(GameObject g)
	{
		StringBuilder sb = new StringBuilder(g.name);
		for (Transform t = g.transform.parent; t != null; t = t.parent) sb.Insert(0, t.gameObject.name + "/");
		return sb.ToString();
	}

	static bool Matches(GameObject g, string[] parts, out bool exact)
	{
		Transform t = g.transform;
		exact = false;
		for (int i = parts.Length - 1; i >= 0; i--)
		{
			if (t == null) return false;
			string n = t.gameObject.name;
			if (n != parts[i] && Strip(n) != Strip(parts[i])) return false;
			t = t.parent;
		}
		exact = t == null;
		return true;
	}

	/// <summary>The live, active object at PATH (full path, or a unique end of one); prints why not.</summary>
	static GameObject Resolve(string path)
	{
		path = path.Trim().Trim('/');
		if (path.Length == 0) { Error("a PATH is needed"); return null; }
		string[] parts = path.Split('/');
		List<GameObject> exact = new List<GameObject>(), suffix = new List<GameObject>();
		foreach (GameObject g in EngineLoop.SceneObjects())
		{
			if (!g.activeInHierarchy) continue;
			bool ex;
			if (!Matches(g, parts, out ex)) continue;
			(ex ? exact : suffix).Add(g);
		}
		List<GameObject> hits = exact.Count > 0 ? exact : suffix;
		if (hits.Count == 1) return hits[0];
		if (hits.Count == 0) { Error("no live, active object at " + path); return null; }
		StringBuilder sb = new StringBuilder(path + " is ambiguous:");
		for (int i = 0; i < hits.Count && i < 8; i++) sb.Append("\n!   " + PathOf(hits[i]));
		Error(sb.ToString());
		return null;
	}

	// ---------------------------------------------------------------- show

	/// <summary>The live, active objects, each root followed by its subtree (children in sibling order).</summary>
	static List<GameObject> HierarchyOrder()
	{
		List<GameObject> l = new List<GameObject>();
		foreach (GameObject g in EngineLoop.SceneObjects())
			if (g.transform.parent == null) AddTree(g.transform, l);
		return l;
	}

	static void AddTree(Transform t, List<GameObject> l)
	{
		if (!t.gameObject.activeSelf) return;
		l.Add(t.gameObject);
		foreach (Transform c in t) AddTree(c, l);
	}

	static readonly string[] sScreens = { "BOOT", "MENU", "GAME", "DEBUG", "LOGIN" };

	static void Show()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("--- show (frame " + Time.frameCount + ")\n");
		foreach (GameObject g in HierarchyOrder())
		{
			UILabel label = null;
			UISprite sprite = null;
			UIProgressBar bar = null;
			UIPanel clip = null;
			foreach (Component c in g.GetComponents<Component>())
			{
				if (label == null && c is UILabel && ((UILabel)c).enabled) label = (UILabel)c;
				if (sprite == null && c is UISprite && ((UISprite)c).enabled) sprite = (UISprite)c;
				if (bar == null && c is UIProgressBar) bar = (UIProgressBar)c;
				if (clip == null && c is UIPanel && ((UIPanel)c).baseClipRegion.z != 0f) clip = (UIPanel)c;
			}
			if (label == null && sprite == null && bar == null && clip == null) continue;
			string text = label != null ? (label.text ?? string.Empty).Replace("\r", "").Replace("\n", "\\n") : string.Empty;
			sb.Append(PathOf(g) + " | " + text + " | " + (sprite != null ? sprite.spriteName : string.Empty)
				+ (bar != null ? " | value=" + bar.value.ToString("0.00", CultureInfo.InvariantCulture) : string.Empty)
				+ (clip != null ? " | clip=" + (clip.enabled ? Math.Max(0f, clip.baseClipRegion.z) : 0f).ToString("0", CultureInfo.InvariantCulture) : string.Empty) + "\n");
		}
		int screen = (int)SysManager.sRNo[0];
		sb.Append("state: sRNo=" + (screen >= 0 && screen < sScreens.Length ? sScreens[screen] : screen.ToString()) + "/" + (int)SysManager.sRNo[1]
			+ " sUINo=" + SysManager.sUINo + " sGameMode=" + SysManager.sGameMode + "\n");
		sb.Append("---");
		Console.WriteLine(sb.ToString());
	}
}
