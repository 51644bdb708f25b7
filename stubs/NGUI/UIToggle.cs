// Stand-in for NGUI's UIToggle: an on/off value; turning one on turns the others of its group off; onChange runs with UIToggle.current set.
using System.Collections.Generic;

public partial class UIToggle
{
	public static UIToggle current;

	// Enabled toggles, searched for the members of a group.
	static List<UIToggle> sEnabled = new List<UIToggle>();

	public int group;
	public UIWidget activeSprite;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mValue;

	// A toggle of a group cannot be switched off through value, only by Set or by another member.
	public bool value
	{
		get { return mValue; }
		set { if (group == 0 || value) Set(value); }
	}

	public void Set(bool state)
	{
		if (mValue == state) return;
		mValue = state;
		if (state && group != 0)
		{
			foreach (UIToggle other in sEnabled.ToArray())
			{
				if (other != this && other.group == group && other.mValue) other.Set(false);
			}
		}
		if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
		UIToggle previous = current;
		current = this;
		try
		{
			EventDelegate.Execute(onChange);
		}
		finally
		{
			current = previous;
		}
	}

	protected void OnEnable()
	{
		if (!sEnabled.Contains(this)) sEnabled.Add(this);
	}

	protected void OnDisable()
	{
		sEnabled.Remove(this);
	}

	protected void OnClick()
	{
		if (enabled) value = !mValue;
	}
}
