// Stand-in for NGUI's UIToggle: an on/off value; turning one on turns the others of its group off; onChange runs with UIToggle.current set. Until its Start a toggle only keeps the value it starts with; Start then notifies it, as NGUI does.
using System.Collections.Generic;

public partial class UIToggle
{
	public static UIToggle current;

	// Enabled toggles, searched for the members of a group.
	static List<UIToggle> sEnabled = new List<UIToggle>();

	public int group;
	public UIWidget activeSprite;
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mValue;
	bool mStarted;

	// A toggle of a group cannot be switched off through value, only by Set or by another member.
	public bool value
	{
		get { return mStarted ? mValue : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else if (group == 0 || value) Set(value);
		}
	}

	public void Set(bool state)
	{
		if (!mStarted)
		{
			mValue = state;
			startsActive = state;
			if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
			return;
		}
		if (mValue == state) return;
		if (state && group != 0)
		{
			foreach (UIToggle other in sEnabled.ToArray())
			{
				if (other != this && other.group == group) other.Set(false);
			}
		}
		mValue = state;
		if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
		// As in NGUI, a change made by another toggle's callback notifies nobody.
		if (current == null)
		{
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = null;
			}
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

	protected void Start()
	{
		mValue = !startsActive;
		mStarted = true;
		Set(startsActive);
	}

	protected void OnClick()
	{
		if (enabled) value = !value;
	}
}
