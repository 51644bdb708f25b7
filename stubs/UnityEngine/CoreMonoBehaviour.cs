// Stand-in for the Unity engine's MonoBehaviour and coroutines: the script messages (Awake,
// OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), Invoke and StartCoroutine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public partial class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		static MethodInfo FindMethod(Type type, string name)
		{
			MethodInfo found;
			if (methods.TryGetValue((type, name), out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length <= 1)
					{
						found = m;
						break;
					}
				}
			}
			methods[(type, name)] = found;
			return found;
		}

		/// <summary>Calls a script message by name, as the engine does; an exception is logged, not thrown.</summary>
		internal bool Call(string name, object value = null)
		{
			MethodInfo m = FindMethod(GetType(), name);
			if (m == null)
				return false;
			try
			{
				object result = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
				if (result is IEnumerator)
					StartCoroutine((IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		/// <summary>Awake (once) and OnEnable; the script is queued for Start before its Awake runs, so
		/// scripts that Awake adds start after it.</summary>
		internal void Activate()
		{
			if (enabled && gameObject.activeInHierarchy)
				PlayerLoop.Register(this);
			if (!awoken)
			{
				awoken = true;
				Call("Awake");
			}
			if (enabled && !destroyed && gameObject.activeInHierarchy)
				Call("OnEnable");
		}

		/// <summary>OnDisable for a script that had its OnEnable; its coroutines stop (deactivation, Destroy).</summary>
		internal void Disable()
		{
			if (awoken && enabled)
			{
				StopAllCoroutines();
				Call("OnDisable");
			}
		}

		/// <summary>OnDestroy for a script that had its Awake; then none of its messages, coroutines or Invokes run.</summary>
		internal void Release()
		{
			if (awoken)
				Call("OnDestroy");
			PlayerLoop.Forget(this);
			destroyed = true;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return PlayerLoop.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = FindMethod(GetType(), methodName);
			object routine = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			return PlayerLoop.StartCoroutine(this, (IEnumerator)routine, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			PlayerLoop.StopCoroutines(this, c => c.methodName == methodName);
		}

		public void StopAllCoroutines()
		{
			PlayerLoop.StopCoroutines(this, c => true);
		}

		public void Invoke(string methodName, float time)
		{
			PlayerLoop.AddInvoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			PlayerLoop.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke(string methodName)
		{
			PlayerLoop.CancelInvokes(this, methodName);
		}
	}

	public class YieldInstruction
	{
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>A running coroutine: its script, its enumerators (nested ones on top) and what it waits for.</summary>
	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal float resumeAt;
		internal int resumeFrame;
		internal float startedAt;
		internal bool done;
	}
}
