// Stand-in for the Unity engine's Animator (Unity 4 calls such as AnimationInfo), its controller, AnimationClip, AnimationEvent, AnimationCurve and Keyframe: an Animator runs its controller each frame (states, transitions, clip time, speed) and fires the events of the playing clip.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public partial class Animator
	{
		static readonly List<Animator> all = new List<Animator>();

		readonly Dictionary<string, int> integers = new Dictionary<string, int>();
		RuntimeAnimatorController.State state;
		float stateTime;

		public float speed { get; set; } = 1f;

		/// <summary>The controller whose states it plays (a plain text file, see RuntimeAnimatorController).</summary>
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		Animator()
		{
			all.Add(this);
		}

		/// <summary>Enters the named state of the controller from its start; an unknown state changes nothing.</summary>
		public void Play(string stateName)
		{
			RuntimeAnimatorController.State named = runtimeAnimatorController != null ? runtimeAnimatorController.Find(stateName) : null;
			if (named != null)
				Enter(named);
		}

		public void SetInteger(string name, int value)
		{
			integers[name] = value;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Ready();
			return state == null ? new AnimatorStateInfo() : new AnimatorStateInfo(state.clip.name, stateTime / state.clip.length);
		}

		/// <summary>The clip of the current state, or none without a controller.</summary>
		public AnimationInfo[] GetCurrentAnimationClipState(int layerIndex)
		{
			Ready();
			if (state == null)
				return new AnimationInfo[0];
			return new[] { new AnimationInfo(state.clip) };
		}

		// Until a state is entered, the controller's default state.
		void Ready()
		{
			if (state == null && runtimeAnimatorController != null)
				Enter(runtimeAnimatorController.states[0]);
		}

		void Enter(RuntimeAnimatorController.State next)
		{
			state = next;
			stateTime = 0f;
		}

		/// <summary>
		/// One frame of every enabled Animator in the scene, after the scripts' Update and before
		/// their LateUpdate.
		/// </summary>
		internal static void UpdateAll()
		{
			all.RemoveAll(a => a.destroyed);
			foreach (Animator animator in all.ToArray())
			{
				if (!animator.gameObject.isAsset && animator.isActiveAndEnabled && animator.runtimeAnimatorController != null)
					animator.Step(Time.deltaTime * animator.speed);
			}
		}

		/// <summary>
		/// Takes the first transition whose parameter holds its value, moves the clip's time on, sends
		/// the clip's events passed on the way, and at the clip's end takes the transition made there.
		/// </summary>
		void Step(float delta)
		{
			Ready();
			RuntimeAnimatorController.Transition taken = state.transitions.Find(t => t.parameter != null && integers.TryGetValue(t.parameter, out int value) && value == t.value);
			if (taken != null)
				Enter(taken.to);
			if (delta <= 0f)
				return;
			RuntimeAnimatorController.State playing = state;
			RuntimeAnimatorController.Transition atEnd = state.transitions.Find(t => t.parameter == null);
			float from = stateTime;
			stateTime += delta;
			playing.clip.Fire(gameObject, from, playing.loop && atEnd == null ? stateTime : Math.Min(stateTime, playing.clip.length), playing.loop);
			// An event's receiver may have entered another state.
			if (state == playing && atEnd != null && stateTime >= playing.clip.length)
				Enter(atEnd.to);
		}
	}

	/// <summary>
	/// An Animator's controller, read from a plain text file (a view names it by its path under
	/// Assets). Each line not indented is a state: its name (also its clip's), the clip's length in
	/// seconds, and "loop" for a looping clip; the first state is the default one. Each indented line
	/// below a state is a transition from it: the state it goes to, then "name=value" (an int
	/// parameter holding that value) or "end" (the clip's end); or an event of its clip, as the
	/// clip's asset holds it: "event", the function's name and its time. "#" starts a comment line.
	/// </summary>
	public class RuntimeAnimatorController : Object
	{
		internal sealed class State
		{
			public AnimationClip clip;
			public bool loop;
			public readonly List<Transition> transitions = new List<Transition>();
		}

		internal sealed class Transition
		{
			public State to;
			public string parameter;
			public int value;
		}

		internal readonly List<State> states = new List<State>();

		internal State Find(string name)
		{
			return states.Find(s => s.clip.name == name);
		}

		/// <summary>The clip of the named state, null when there is none.</summary>
		internal AnimationClip Clip(string name)
		{
			State found = Find(name);
			return found != null ? found.clip : null;
		}

		internal static RuntimeAnimatorController FromFile(string file)
		{
			var controller = new RuntimeAnimatorController { name = Path.GetFileNameWithoutExtension(file) };
			State from = null;
			var transitions = new List<(State from, string[] words)>();
			foreach (string line in File.ReadAllLines(file))
			{
				string[] words = line.Trim().Split(' ');
				if (words[0].Length == 0 || words[0].StartsWith("#"))
					continue;
				if (!line.StartsWith("\t"))
				{
					from = new State { clip = new AnimationClip { name = words[0], length = float.Parse(words[1], CultureInfo.InvariantCulture) }, loop = words.Length > 2 && words[2] == "loop" };
					controller.states.Add(from);
				}
				else
					transitions.Add((from, words));
			}
			foreach (var (state, words) in transitions)
			{
				if (words[0] == "event")
				{
					state.clip.AddEvent(new AnimationEvent { functionName = words[1], time = float.Parse(words[2], CultureInfo.InvariantCulture) });
					continue;
				}
				var transition = new Transition { to = controller.Find(words[0]) };
				if (transition.to == null)
					throw new InvalidDataException(file + " names an unknown state " + words[0]);
				if (words[1] != "end")
				{
					string[] condition = words[1].Split('=');
					transition.parameter = condition[0];
					transition.value = int.Parse(condition[1]);
				}
				state.transitions.Add(transition);
			}
			return controller;
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string state;

		internal AnimatorStateInfo(string state, float normalizedTime)
		{
			this.state = state;
			this.normalizedTime = normalizedTime;
		}

		/// <summary>The time in the state in lengths of its clip; a looping clip counts on past 1.</summary>
		public float normalizedTime { get; }

		/// <summary>True for the state's name, alone or after its layer ("Base Layer.idle").</summary>
		public bool IsName(string name)
		{
			if (string.IsNullOrEmpty(state) || name == null)
				return false;
			return name == state || name == "Base Layer." + state;
		}
	}

	public struct AnimationInfo
	{
		internal AnimationInfo(AnimationClip clip)
		{
			this.clip = clip;
		}

		public AnimationClip clip { get; }
	}

	public partial class AnimationClip
	{
		readonly List<AnimationEvent> events = new List<AnimationEvent>();

		public float length { get; internal set; } = 1f;

		public void AddEvent(AnimationEvent evt)
		{
			events.Add(evt);
		}

		/// <summary>
		/// Sends the events whose time the clip passes from one time in the state to a later one
		/// (a looping clip passes them on each loop): SendMessage(functionName, intParameter).
		/// </summary>
		internal void Fire(GameObject target, float from, float to, bool loop)
		{
			if (to <= from)
				return;
			float start = loop ? (float)Math.Floor(from / length) * length : 0f;
			for (; start <= to; start += length)
			{
				foreach (AnimationEvent e in events.ToArray())
				{
					float at = start + e.time;
					if (at >= from && (at < to || (!loop && at == to && to == length)))
						target.SendMessage(e.functionName, e.intParameter, SendMessageOptions.DontRequireReceiver);
				}
				if (!loop)
					break;
			}
		}
	}

	public class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; }
		public int intParameter { get; set; }
	}

	public struct Keyframe
	{
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}

		public float time { get; }
		public float value { get; }
		public float inTangent { get; }
		public float outTangent { get; }
	}

	public class AnimationCurve
	{
		readonly Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}
	}
}
