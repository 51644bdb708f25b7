// Stand-in for NGUI's UIToggledObjects: a toggle shows the objects it activates while it is on and hides them while it is off, as the inspector sets a screen's tabs up.
using System.Collections.Generic;
using UnityEngine;

public partial class UIToggledObjects
{
	public List<GameObject> activate = new List<GameObject>();

	void Awake()
	{
		EventDelegate.Add(GetComponent<UIToggle>().onChange, Toggle);
	}

	public void Toggle()
	{
		bool val = UIToggle.current.value;
		if (!enabled) return;
		foreach (GameObject go in activate) go.SetActive(val);
	}
}
