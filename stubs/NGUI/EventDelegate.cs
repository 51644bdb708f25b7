// Stand-in for NGUI's EventDelegate: a list entry that wraps one callback, or a script's method as the inspector sets it in a view; Add/Set/Remove edit such lists, Execute runs them.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public partial class EventDelegate
{
	Callback mCallback;
	MonoBehaviour mTarget;
	string mMethodName;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	// A method of the target with no parameters, found when it runs (a copy of a view calls its own copy of the target).
	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	void Call()
	{
		if (mCallback != null)
			mCallback();
		else if (mTarget != null)
			((Callback)mTarget.GetType().GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).CreateDelegate(typeof(Callback), mTarget))();
	}

	// Adds the callback unless the list already holds it; returns the entry.
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null || callback == null) return null;
		foreach (EventDelegate ed in list)
		{
			if (ed != null && ed.mCallback == callback) return ed;
		}
		EventDelegate added = new EventDelegate(callback);
		list.Add(added);
		return added;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null || ev == null) return;
		foreach (EventDelegate ed in list)
		{
			if (ed == ev || (ed != null && ev.mCallback != null && ed.mCallback == ev.mCallback)) return;
		}
		list.Add(ev);
	}

	// Replaces the whole list with this one callback.
	public static void Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return;
		list.Clear();
		if (callback != null) list.Add(new EventDelegate(callback));
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		return list.RemoveAll(ed => ed != null && ed.mCallback == callback) > 0;
	}

	// Runs the entries in order. The list is read live: after a callback that removes itself the
	// entry now at its place runs next, and one that clears the list stops the rest.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate ed = list[i];
			if (ed != null)
			{
				ed.Call();
				if (i >= list.Count) break;
				if (list[i] != ed) continue;
			}
			++i;
		}
	}
}
