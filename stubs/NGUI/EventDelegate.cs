// Stand-in for NGUI's EventDelegate (NGUI replacement): a call to a method of a MonoBehaviour by name, or to a callback, kept in lists.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	// An argument given in the inspector: the object itself (a GameObject's component when the method wants a component).
	[Serializable]
	public class Parameter
	{
		public UnityEngine.Object obj;
		public Parameter() { }
		public Parameter(UnityEngine.Object obj) { this.obj = obj; }
		internal object Value(Type expected)
		{
			GameObject go = obj as GameObject;
			if (go != null && typeof(Component).IsAssignableFrom(expected)) return go.GetComponent(expected);
			return obj;
		}
	}

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	[SerializeField] Parameter[] mParameters;
	Callback mCachedCallback;
	public bool oneShot = false;

	public EventDelegate() { }
	public EventDelegate(Callback call) { mCachedCallback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	public MonoBehaviour target { get { return mTarget; } }
	public string methodName { get { return mMethodName; } }

	bool Same(EventDelegate other)
	{
		if (mCachedCallback != null || other.mCachedCallback != null) return Equals(mCachedCallback, other.mCachedCallback);
		return mTarget == other.mTarget && mMethodName == other.mMethodName;
	}

	public bool Execute()
	{
		if (mCachedCallback != null) { mCachedCallback(); return true; }
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		MethodInfo m = mTarget.GetType().GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
		if (m == null) { Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType()); return false; }
		ParameterInfo[] ps = m.GetParameters();
		object[] args = new object[ps.Length];
		for (int i = 0; i < ps.Length; i++) args[i] = mParameters != null && i < mParameters.Length ? mParameters[i].Value(ps[i].ParameterType) : ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
		try { m.Invoke(mTarget, args); }
		catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		return true;
	}

	public override string ToString()
	{
		if (mCachedCallback != null) return mCachedCallback.Method.Name;
		return mTarget != null ? mTarget.GetType().Name + "/" + mMethodName : null;
	}

	// Runs every delegate of the list in order (a failing one is logged, as NGUI does); one-shot delegates are removed after they ran.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				try { del.Execute(); }
				catch (Exception e) { Debug.LogException(e); }
				if (i >= list.Count) break;
				if (list[i] != del) continue;
				if (del.oneShot) { list.RemoveAt(i); continue; }
			}
			++i;
		}
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null) return;
		list.Clear();
		list.Add(del);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		// A null list returns null here with no log, whereas NGUI logs a warning first.
		if (list == null) return null;
		EventDelegate del = new EventDelegate(callback);
		foreach (EventDelegate d in list) if (d != null && d.Same(del)) return d;
		del.oneShot = oneShot;
		list.Add(del);
		return del;
	}
}
