// Stand-in for the NGUI UI library: EventDelegate, a call of a method named by a string on a target script,
// with parameters bound by the caller. Not the real library.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	/// <summary>One argument of the bound method: a value set by the caller, or a member (or the object itself) read at call time.</summary>
	[Serializable]
	public class Parameter
	{
		[SerializeField] UnityEngine.Object mObj;
		[SerializeField] string mField;
		[SerializeField] object mValue;
		[SerializeField] bool mValueSet;
		[NonSerialized] internal Type expectedType = typeof(void);

		public Parameter() { }

		public Parameter(UnityEngine.Object obj, string field)
		{
			mObj = obj;
			mField = field;
		}

		public object value
		{
			get
			{
				if (mValueSet) return mValue;
				if ((object)mObj == null) return null;
				if (!string.IsNullOrEmpty(mField))
				{
					Type t = mObj.GetType();
					PropertyInfo p = t.GetProperty(mField, BindingFlags.Instance | BindingFlags.Public);
					if (p != null && p.GetIndexParameters().Length == 0) return p.GetValue(mObj, null);
					FieldInfo f = t.GetField(mField, BindingFlags.Instance | BindingFlags.Public);
					if (f != null) return f.GetValue(mObj);
				}
				return mObj;
			}
			set
			{
				mValue = value;
				mValueSet = true;
			}
		}
	}

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	[SerializeField] Parameter[] mParameters;
	[NonSerialized] MethodInfo mMethod;
	[NonSerialized] bool mCached;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
		Cache();
	}

	/// <summary>The arguments of the bound method, one per declared parameter.</summary>
	public Parameter[] parameters
	{
		get
		{
			Cache();
			return mParameters;
		}
	}

	/// <summary>Finds the method by name on the target's class or its bases (any access) and sizes the parameters to it.</summary>
	void Cache()
	{
		if (mCached) return;
		mCached = true;
		mMethod = null;
		if ((object)mTarget != null && !string.IsNullOrEmpty(mMethodName))
		{
			for (Type t = mTarget.GetType(); t != null && mMethod == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == mMethodName) { mMethod = m; break; }
				}
			}
			if (mMethod == null) Debug.LogError("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName);
		}
		ParameterInfo[] infos = mMethod != null ? mMethod.GetParameters() : new ParameterInfo[0];
		if (mParameters == null || mParameters.Length != infos.Length)
		{
			Parameter[] ps = new Parameter[infos.Length];
			for (int i = 0; i < ps.Length; i++)
				ps[i] = (mParameters != null && i < mParameters.Length && mParameters[i] != null) ? mParameters[i] : new Parameter();
			mParameters = ps;
		}
		for (int i = 0; i < infos.Length; i++)
		{
			if (mParameters[i] == null) mParameters[i] = new Parameter();
			mParameters[i].expectedType = infos[i].ParameterType;
		}
	}

	/// <summary>Calls the method with the parameters' values. Nothing happens once the target is destroyed.</summary>
	public bool Execute()
	{
		Cache();
		if (mTarget == null || mMethod == null) return false;
		try
		{
			ParameterInfo[] infos = mMethod.GetParameters();
			object[] args = new object[infos.Length];
			for (int i = 0; i < infos.Length; i++)
			{
				object v = (i < mParameters.Length && mParameters[i] != null) ? mParameters[i].value : null;
				args[i] = Convert(v, infos[i].ParameterType);
			}
			mMethod.Invoke(mTarget, args);
		}
		catch (Exception e)
		{
			// As in the engine, a failing handler is logged and the caller goes on.
			EngineLoop.LogException(e);
		}
		return true;
	}

	static object Convert(object v, Type type)
	{
		if (v == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
		if (type.IsInstanceOfType(v)) return v;
		if (v is GameObject && typeof(Component).IsAssignableFrom(type)) return ((GameObject)v).GetComponent(type);
		if (v is Component && type == typeof(GameObject)) return ((Component)v).gameObject;
		if (v is IConvertible && typeof(IConvertible).IsAssignableFrom(type)) return System.Convert.ChangeType(v, type);
		return type.IsValueType ? Activator.CreateInstance(type) : null;
	}

	/// <summary>
	/// The call a missing prefab bound in the editor, named "Class.Method" (the first live Class at or above `from`)
	/// or "Method" (the first script at or above `from` that has it); a GameObject parameter gets `from`'s object.
	/// Null (and an error logged) when no such script is found.
	/// </summary>
	internal static EventDelegate Bound(Component from, string spec)
	{
		int dot = spec.LastIndexOf('.');
		string cls = dot >= 0 ? spec.Substring(0, dot) : null;
		string method = spec.Substring(dot + 1);
		for (Transform t = from.transform; t != null; t = t.parent)
		{
			foreach (Component c in t.GetComponents(typeof(MonoBehaviour)))
			{
				if (cls != null && c.GetType().Name != cls) continue;
				if (c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) == null) continue;
				EventDelegate del = new EventDelegate((MonoBehaviour)c, method);
				foreach (Parameter p in del.parameters)
					if (p.expectedType == typeof(GameObject)) p.value = from.gameObject;
				return del;
			}
		}
		Debug.LogError("EventDelegate: no script at or above " + from.name + " for " + spec);
		return null;
	}

	/// <summary>Runs every delegate of the list, in order, on a copy (a handler may change the list).</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
		{
			if (del != null) del.Execute();
		}
	}
}
