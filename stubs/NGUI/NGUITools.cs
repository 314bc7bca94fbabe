// Stand-in for the NGUI UI library: NGUITools, helpers that build and take apart UI objects on the
// engine stand-in's object tree. Not the real library.
using UnityEngine;

public static class NGUITools
{
	/// <summary>An instance of prefab (named as the prefab) under parent, at the parent's origin, on its layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null)
		{
			go.name = prefab.name;
			Attach(parent, go);
		}
		return go;
	}

	/// <summary>A new widget of type T on a new child of go, drawn above the widgets already under go.</summary>
	public static T AddWidget<T>(GameObject go) where T : UIWidget
	{
		int depth = 0;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true))
		{
			if (w.depth + 1 > depth) depth = w.depth + 1;
		}
		return AddWidget<T>(go, depth);
	}

	public static T AddWidget<T>(GameObject go, int depth) where T : UIWidget
	{
		string name = typeof(T).Name;
		if (name.StartsWith("UI")) name = name.Substring(2);
		GameObject child = new GameObject(name);
		Attach(go, child);
		T widget = child.AddComponent<T>();
		widget.depth = depth;
		return widget;
	}

	/// <summary>A new sprite showing spriteName of atlas, on a new child of go.</summary>
	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
	{
		UISprite sp = AddWidget<UISprite>(go);
		sp.atlas = atlas;
		sp.spriteName = spriteName;
		return sp;
	}

	/// <summary>A new UI tree on layer: "UI Root" (UIRoot + UIPanel) with a child "Camera" that sees that layer. Returns its panel.</summary>
	public static UIPanel CreateUI(bool advanced3D, int layer)
	{
		GameObject root = new GameObject("UI Root");
		root.layer = layer;
		root.AddComponent<UIRoot>();
		GameObject camObj = new GameObject("Camera");
		Attach(root, camObj);
		Camera cam = camObj.AddComponent<Camera>();
		cam.cullingMask = 1 << layer;
		cam.orthographic = true;
		return root.AddComponent<UIPanel>();
	}

	/// <summary>Takes obj out of its parent at once (so a grid no longer counts it), then destroys it.</summary>
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		if (obj is Transform) obj = ((Transform)obj).gameObject;
		if (obj is GameObject) ((GameObject)obj).transform.parent = null;
		Object.Destroy(obj);
	}

	/// <summary>The camera that draws layer: first one whose culling mask holds it, else one on that layer.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		Object[] cams = Object.FindObjectsOfType(typeof(Camera));
		foreach (Object o in cams)
		{
			Camera c = (Camera)o;
			if ((c.cullingMask & mask) != 0) return c;
		}
		foreach (Object o in cams)
		{
			Camera c = (Camera)o;
			if (c.gameObject.layer == layer) return c;
		}
		return null;
	}

	static void Attach(GameObject parent, GameObject go)
	{
		if (parent == null) return;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}
}
