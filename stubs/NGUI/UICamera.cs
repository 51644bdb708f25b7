// Stand-in for NGUI's UICamera: the static pointer state the game reads, as plain values that whoever delivers the presses sets.
using System.Collections.Generic;
using UnityEngine;

public partial class UICamera
{
	public delegate void BoolDelegate(GameObject go, bool state);

	// Called for every press and release, before the pressed object gets its OnPress.
	public static BoolDelegate onPress;
	// The object under the pointer (the pressed one while a press lasts); null when none.
	public static GameObject hoveredObject;
	// True while the pointer is over a UI object.
	public static bool isOverUI;

	static Camera sCurrentCamera;
	// UI cameras in the scene, the first of which answers currentCamera when none was set.
	static List<UICamera> sList = new List<UICamera>();

	public static Camera currentCamera
	{
		get
		{
			if (sCurrentCamera != null) return sCurrentCamera;
			foreach (UICamera cam in sList)
			{
				if (cam != null)
				{
					Camera c = cam.GetComponent<Camera>();
					if (c != null) return c;
				}
			}
			return null;
		}
		set { sCurrentCamera = value; }
	}

	public static bool IsPressed(GameObject go)
	{
		return go != null && go == hoveredObject;
	}

	protected void Awake()
	{
		sList.Add(this);
	}

	protected void OnDestroy()
	{
		sList.Remove(this);
	}
}
