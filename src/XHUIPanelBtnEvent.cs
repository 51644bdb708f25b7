/*
 * A Unity component whose OnClick handler does nothing.
 */
using UnityEngine;

public class XHUIPanelBtnEvent : MonoBehaviour 
{
	void OnClick()
	{
	}
}
