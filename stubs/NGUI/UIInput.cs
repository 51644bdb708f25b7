// Stand-in for NGUI's UIInput: keeps the typed text, shows it on its label and runs onChange when it changes.
using System.Collections.Generic;

public partial class UIInput
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			string text = value ?? "";
			if (text == mValue) return;
			mValue = text;
			UILabel label = GetComponentInChildren<UILabel>();
			if (label != null) label.text = text;
			EventDelegate.Execute(onChange);
		}
	}
}
