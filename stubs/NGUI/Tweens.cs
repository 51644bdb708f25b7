// Stand-in for NGUI's TweenPosition, TweenRotation, TweenScale, TweenAlpha, TweenColor and TweenVolume: each blends from..to by the tween factor onto its target.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	public bool worldSpace;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		Vector3 v = from * (1f - factor) + to * factor;
		if (worldSpace) transform.position = v;
		else transform.localPosition = v;
	}
}

public class TweenRotation : UITweener
{
	// Euler angles.
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localEulerAngles = from * (1f - factor) + to * factor;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = new Vector3(1f, 1f, 1f);
	public Vector3 to = new Vector3(1f, 1f, 1f);

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = from * (1f - factor) + to * factor;
	}
}

// Fades the widget or panel on the same object.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect != null) rect.alpha = from * (1f - factor) + to * factor;
	}
}

// Tints the widget on the same object.
public class TweenColor : UITweener
{
	public Color from = new Color(1f, 1f, 1f, 1f);
	public Color to = new Color(1f, 1f, 1f, 1f);

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget == null) return;
		float k = 1f - factor;
		widget.color = new Color(from.r * k + to.r * factor, from.g * k + to.g * factor, from.b * k + to.b * factor, from.a * k + to.a * factor);
	}
}

// Turns the volume of the AudioSource on the same object.
public class TweenVolume : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float value
	{
		get
		{
			AudioSource source = GetComponent<AudioSource>();
			return source != null ? source.volume : 0f;
		}
		set
		{
			AudioSource source = GetComponent<AudioSource>();
			if (source != null) source.volume = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from * (1f - factor) + to * factor;
	}
}
