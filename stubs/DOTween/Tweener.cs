// Stand-in for DOTween's Tweener, Ease, LoopType and TweenCallback: a tween moves one Transform value to its end value over its duration, then calls OnComplete.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease
	{
		OutCubic
	}

	public enum LoopType
	{
		Yoyo
	}

	public class Tweener
	{
		// Every running tween; each target's DOTweenComponent steps the ones on its own transform.
		internal static readonly List<Tweener> running = new List<Tweener>();

		internal Transform target;
		private readonly System.Func<Vector3> getter;
		private readonly System.Action<Vector3> setter;
		// -1 tweens the whole vector; 0, 1, 2 only x, y or z.
		private readonly int axis;
		private readonly Vector3 endValue;
		private readonly float duration;
		private Vector3 startValue;
		private bool started;
		private float elapsed;
		private float delay;
		private bool hasEase;
		private Ease ease;
		private int loops = 1;
		private TweenCallback onComplete;

		internal Tweener(Transform target, System.Func<Vector3> getter, System.Action<Vector3> setter, int axis, Vector3 endValue, float duration)
		{
			this.target = target;
			this.getter = getter;
			this.setter = setter;
			this.axis = axis;
			this.endValue = endValue;
			this.duration = duration;
			running.Add(this);
			DOTweenComponent.Attach(target);
		}

		public Tweener SetDelay(float delay)
		{
			this.delay = delay;
			return this;
		}

		public Tweener SetEase(Ease ease)
		{
			this.ease = ease;
			hasEase = true;
			return this;
		}

		// loops -1 repeats forever; Yoyo runs every second loop backwards.
		public Tweener SetLoops(int loops, LoopType loopType)
		{
			this.loops = loops;
			return this;
		}

		public Tweener OnComplete(TweenCallback action)
		{
			onComplete = action;
			return this;
		}

		// Advances the tween; the start value is read when the delay is over.
		internal void Step(float deltaTime)
		{
			elapsed += deltaTime;
			if (elapsed < delay)
			{
				return;
			}
			if (!started)
			{
				started = true;
				startValue = getter();
			}
			float time = elapsed - delay;
			if (duration <= 0f || (loops >= 0 && time >= duration * loops))
			{
				int last = duration <= 0f ? 0 : (loops < 1 ? 0 : loops - 1);
				Apply(last % 2 == 0 ? 1f : 0f);
				running.Remove(this);
				if (onComplete != null)
				{
					onComplete();
				}
				return;
			}
			int loop = (int)(time / duration);
			float t = (time - loop * duration) / duration;
			Apply(loop % 2 == 0 ? Eased(t) : Eased(1f - t));
		}

		private float Eased(float t)
		{
			if (hasEase && ease == Ease.OutCubic)
			{
				float u = 1f - t;
				return 1f - u * u * u;
			}
			// DOTween's default ease is OutQuad.
			return 1f - (1f - t) * (1f - t);
		}

		private void Apply(float f)
		{
			Vector3 v = getter();
			// The ends are set exactly, without rounding from the arithmetic.
			Vector3 from = startValue;
			Vector3 to = endValue;
			float x = f >= 1f ? to.x : f <= 0f ? from.x : from.x + (to.x - from.x) * f;
			float y = f >= 1f ? to.y : f <= 0f ? from.y : from.y + (to.y - from.y) * f;
			float z = f >= 1f ? to.z : f <= 0f ? from.z : from.z + (to.z - from.z) * f;
			if (axis == -1 || axis == 0)
			{
				v.x = x;
			}
			if (axis == -1 || axis == 1)
			{
				v.y = y;
			}
			if (axis == -1 || axis == 2)
			{
				v.z = z;
			}
			setter(v);
		}
	}
}
