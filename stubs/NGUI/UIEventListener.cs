// Stand-in for NGUI's UIEventListener: per-object click and press delegates, fed by the OnClick/OnPress messages.
using UnityEngine;

public partial class UIEventListener
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;

	// The object's listener, added when it has none.
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}

	protected void OnClick()
	{
		if (onClick != null) onClick(gameObject);
	}

	protected void OnPress(bool isPressed)
	{
		if (onPress != null) onPress(gameObject, isPressed);
	}
}
