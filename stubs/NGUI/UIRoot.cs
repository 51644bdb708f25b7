// Stand-in for NGUI's UIRoot: the fixed UI height and the pixel-to-UI-unit factor derived from it.
using UnityEngine;

public partial class UIRoot
{
	public int manualHeight = 720;

	// UI units per screen pixel for an object under a UIRoot; 1 when there is none.
	public static float GetPixelSizeAdjustment(GameObject go)
	{
		Transform t = go != null ? go.transform : null;
		while (t != null)
		{
			UIRoot root = t.GetComponent<UIRoot>();
			if (root != null)
			{
				return Screen.height > 0 ? (float)root.manualHeight / Screen.height : 1f;
			}
			t = t.parent;
		}
		return 1f;
	}
}
