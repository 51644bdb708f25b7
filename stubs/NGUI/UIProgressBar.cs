// Stand-in for NGUI's UIProgressBar, UISlider and UIScrollBar: a value from 0 to 1 (in steps when numberOfSteps > 1) that runs onChange when it changes, and once at its Start, as NGUI does.
using System;
using System.Collections.Generic;

public partial class UIProgressBar
{
	public enum FillDirection { LeftToRight, BottomToTop, TopToBottom }

	public FillDirection fillDirection = FillDirection.LeftToRight;
	public int numberOfSteps;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Math.Clamp(value, 0f, 1f);
			if (numberOfSteps > 1) v = MathF.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
			if (v == mValue) return;
			mValue = v;
			EventDelegate.Execute(onChange);
		}
	}

	protected void Start()
	{
		EventDelegate.Execute(onChange);
	}
}

public partial class UIScrollBar
{
	public float barSize = 1f;
}
