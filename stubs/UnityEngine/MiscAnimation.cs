// Stand-in for the Unity engine's Animator (Unity 4 calls such as AnimationInfo), AnimationClip, AnimationEvent, AnimationCurve and Keyframe: holders of what is set; no clip is played.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Animator
	{
		readonly Dictionary<string, int> integers = new Dictionary<string, int>();
		string state;
		float stateStart;

		public float speed { get; set; } = 1f;

		/// <summary>Makes the named state the current one, from its start.</summary>
		public void Play(string stateName)
		{
			state = stateName;
			stateStart = Time.time;
		}

		public void SetInteger(string name, int value)
		{
			integers[name] = value;
		}

		/// <summary>The current state; its time runs from the last Play, taking each clip as one second long.</summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(state, (Time.time - stateStart) * speed);
		}

		/// <summary>The clip of the current state, or none before the first Play.</summary>
		public AnimationInfo[] GetCurrentAnimationClipState(int layerIndex)
		{
			if (string.IsNullOrEmpty(state))
				return new AnimationInfo[0];
			return new[] { new AnimationInfo(new AnimationClip { name = state }) };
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

		public void AddEvent(AnimationEvent evt)
		{
			events.Add(evt);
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
