// Stand-in for NGUI's UIEventTrigger: callback lists for click, press and release, with UIEventTrigger.current set while they run.
using System.Collections.Generic;

public partial class UIEventTrigger
{
	public static UIEventTrigger current;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();

	void Run(List<EventDelegate> list)
	{
		if (!enabled) return;
		UIEventTrigger previous = current;
		current = this;
		try
		{
			EventDelegate.Execute(list);
		}
		finally
		{
			current = previous;
		}
	}

	protected void OnClick()
	{
		Run(onClick);
	}

	protected void OnPress(bool isPressed)
	{
		Run(isPressed ? onPress : onRelease);
	}
}
