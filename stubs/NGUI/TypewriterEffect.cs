// Stand-in for NGUI's TypewriterEffect: the label's text counts as typed after one second per charsPerSecond characters; then onFinished runs once.
using System.Collections.Generic;
using UnityEngine;

public partial class TypewriterEffect
{
	public int charsPerSecond = 20;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mElapsed;
	bool mFinished;

	public void ResetToBeginning()
	{
		mElapsed = 0f;
		mFinished = false;
	}

	protected void Update()
	{
		if (mFinished) return;
		mElapsed += Time.deltaTime;
		UILabel label = GetComponent<UILabel>();
		int length = label != null ? label.text.Length : 0;
		if (mElapsed * charsPerSecond < length) return;
		mFinished = true;
		EventDelegate.Execute(onFinished);
	}
}
