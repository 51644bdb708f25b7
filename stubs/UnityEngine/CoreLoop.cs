// Stand-in for the Unity engine's player loop, Time and Debug: one call of PlayerLoop.RunFrame is one
// frame (the objects destroyed by input since the last frame, Start, 2D trigger contacts, Update,
// coroutines, Invoke, animators, LateUpdate, OnGUI, then the objects destroyed in it).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Application.CallLogCallback(message + "", GameStack(), LogType.Log);
		}

		public static void LogWarning(object message)
		{
			Application.CallLogCallback(message + "", GameStack(), LogType.Warning);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("Error: " + message);
			Application.CallLogCallback(message + "", GameStack(), LogType.Error);
		}

		/// <summary>The game's calls that led to the message, innermost first, one "Class:Method()" a line, as Unity hands them to the log callback.</summary>
		static string GameStack()
		{
			var stack = new StringBuilder();
			foreach (StackFrame frame in new StackTrace(2).GetFrames())
			{
				Type type = frame.GetMethod()?.DeclaringType;
				if (type != null && type.Assembly.GetName().Name == "Assembly-CSharp")
					stack.Append(type.FullName).Append(':').Append(frame.GetMethod().Name).Append("()\n");
			}
			return stack.ToString();
		}

		public static void LogException(Exception exception)
		{
			Console.Error.WriteLine(exception);
			Application.CallLogCallback(exception.GetType().Name + ": " + exception.Message, exception.StackTrace + "", LogType.Exception);
		}
	}

	/// <summary>
	/// The frame loop that Unity runs; the host calls RunFrame. Time moves on by FrameSeconds each frame.
	/// </summary>
	public static class PlayerLoop
	{
		public const float FrameSeconds = 1f / 30f;

		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour owner, string method, float at, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
		static readonly List<(Object target, float at)> destroys = new List<(Object, float)>();

		internal static void Register(MonoBehaviour mb)
		{
			if (!behaviours.Contains(mb))
				behaviours.Add(mb);
		}

		internal static void Forget(MonoBehaviour mb)
		{
			behaviours.Remove(mb);
			StopCoroutines(mb, c => true);
			CancelInvokes(mb, null);
		}

		public static void RunFrame()
		{
			// Input is handled within a frame in Unity: what a press destroyed is gone before the next frame.
			DestroyDue();
			Time.deltaTime = FrameSeconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.unscaledTime += FrameSeconds;
			Time.frameCount++;
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.isActiveAndEnabled && !mb.destroyed && !mb.started)
				{
					mb.started = true;
					mb.Call("Start");
				}
			}
			Physics2D.Simulate();
			Each("Update");
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.done && Ready(c))
					Step(c);
			}
			foreach (var entry in invokes.ToArray())
			{
				if (entry.at > Time.time || !invokes.Remove(entry))
					continue;
				if (entry.repeat >= 0)
					invokes.Add((entry.owner, entry.method, entry.at + Math.Max(entry.repeat, FrameSeconds), entry.repeat));
				entry.owner.Call(entry.method);
			}
			Animator.UpdateAll();
			Each("LateUpdate");
			GUI.BeginPass();
			Each("OnGUI", mb => GUI.BeginDrawing(mb.gameObject));
			coroutines.RemoveAll(c => c.done);
			DestroyDue();
		}

		static void DestroyDue()
		{
			foreach (var entry in destroys.ToArray())
			{
				if (entry.at <= Time.time && destroys.Remove(entry))
					entry.target.DestroyNow();
			}
			behaviours.RemoveAll(mb => mb.destroyed);
		}

		/// <summary>
		/// Whether the game is still busy with what it started (the host's settling, not Unity's): a
		/// one-shot Invoke due within the horizon, a coroutine waiting for a load, or a coroutine
		/// started within the horizon that has not ended.
		/// </summary>
		public static bool Busy(float horizon)
		{
			foreach (var entry in invokes)
			{
				if (entry.repeat < 0 && entry.at <= Time.time + horizon)
					return true;
			}
			foreach (Coroutine c in coroutines)
			{
				if (c.done)
					continue;
				if (c.startedAt + horizon >= Time.time || (c.waitFor != null && c.waitFor.GetType().GetProperty("isDone") != null && !Ready(c)))
					return true;
			}
			return false;
		}

		static void Each(string message, Action<MonoBehaviour> before = null)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.started && mb.isActiveAndEnabled && !mb.destroyed)
				{
					before?.Invoke(mb);
					mb.Call(message);
				}
			}
		}

		internal static void ScheduleDestroy(Object target, float at)
		{
			destroys.Add((target, at));
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, methodName = methodName, startedAt = Time.time };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in coroutines)
			{
				if (c.owner == (object)owner && match(c))
					c.done = true;
			}
		}

		static bool Ready(Coroutine c)
		{
			if (c.waitFor is Coroutine)
				return ((Coroutine)c.waitFor).done;
			if (c.waitFor != null)
			{
				var isDone = c.waitFor.GetType().GetProperty("isDone");
				if (isDone != null)
					return (bool)isDone.GetValue(c.waitFor);
			}
			return Time.frameCount >= c.resumeFrame && Time.time >= c.resumeAt;
		}

		/// <summary>Runs the coroutine to its next yield and notes what that yield waits for.</summary>
		static void Step(Coroutine c)
		{
			c.waitFor = null;
			while (c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					c.done = true;
					return;
				}
				if (!more)
				{
					c.stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator)
				{
					c.stack.Push((IEnumerator)current);
					continue;
				}
				if (current is WaitForSeconds)
					c.resumeAt = Time.time + ((WaitForSeconds)current).seconds;
				else
					c.resumeAt = Time.time;
				c.resumeFrame = Time.frameCount + 1;
				c.waitFor = current;
				return;
			}
			c.done = true;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
		{
			invokes.Add((owner, method, Time.time + delay, repeat));
		}

		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
		}
	}
}
