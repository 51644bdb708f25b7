// Stand-in for NGUI's UIButtonMessage: on a click sends functionName to target (its own object when none is set), with the clicked object as the argument, as the inspector sets it.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (enabled)
			(target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
