// Stand-in for NGUI's UITweener: moves a factor from 0 to 1 (or back) over duration after delay, driven by Update with Time.deltaTime, then runs onFinished.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	// Kept as set; the easing comes from method.
	public AnimationCurve animationCurve;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mDirection = 1f;
	bool mStarted;
	float mDelayLeft;

	protected abstract void OnUpdate(float factor, bool isFinished);

	public virtual void SetStartToCurrentValue() { }
	public virtual void SetEndToCurrentValue() { }

	// Gets or adds the tween on the object and starts it forward from the beginning.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.style = Style.Once;
		comp.mDirection = 1f;
		comp.mFactor = 0f;
		comp.mStarted = false;
		comp.enabled = true;
		return comp;
	}

	protected void Update()
	{
		float delta = Time.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= delta;
			if (mDelayLeft > 0f) return;
			delta = -mDelayLeft;
			mDelayLeft = 0f;
		}

		mFactor += (duration > 0f ? delta / duration : 1f) * mDirection;
		if (style == Style.Loop && mFactor > 1f)
		{
			mFactor -= MathF.Floor(mFactor);
		}
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
			mFactor = Math.Clamp(mFactor, 0f, 1f);
			mDirection = -mDirection;
		}

		bool done = style == Style.Once && (duration <= 0f || (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f));
		if (!done)
		{
			Sample(mFactor, false);
			return;
		}
		mFactor = mDirection > 0f ? 1f : 0f;
		Sample(mFactor, true);
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	void Sample(float factor, bool isFinished)
	{
		float f = Math.Clamp(factor, 0f, 1f);
		switch (method)
		{
			case Method.EaseIn: f = f * f; break;
			case Method.EaseOut: f = 1f - (1f - f) * (1f - f); break;
			case Method.EaseInOut: f = f * f * (3f - 2f * f); break;
		}
		OnUpdate(f, isFinished);
	}

	public void PlayForward()
	{
		Play(1f);
	}

	public void PlayReverse()
	{
		Play(-1f);
	}

	// Plays on from where it stands: back when it has moved, forward when it is at its start.
	public void Toggle()
	{
		Play(mFactor > 0f ? -1f : 1f);
	}

	void Play(float direction)
	{
		mDirection = direction;
		enabled = true;
	}

	public void SetOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Set(onFinished, del);
	}
}
