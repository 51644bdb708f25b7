/*
 * Shows a modal alert from the Common/AlertDialog prefab, with one button (Show1) or two (Show2).
 * The Show methods copy their arguments into static fields because the load callback
 * InstantiateAleraDialog receives only the loaded object. That callback then reads the message,
 * title, button labels and callbacks from those fields. After the first load the prefab is cached
 * in pfbAlertDialog, so later calls instantiate it directly. Only one set of arguments is held at
 * a time.
 */
using UnityEngine;

public class TFAlertDialog
{
	private static GameObject pfbAlertDialog;
	private static string dMessage;
	
	private static UIButton button1;
	private static UIButton button2;
	
	private static EventDelegate.Callback dCallback1;
	private static EventDelegate.Callback dCallback2;
	private static string dTitle;
	private static string dButton1Str;
	private static string dButton2Str;

	public static void Show1(string message, EventDelegate.Callback callback1 = null, string title = "提示",string button1Str = "确定")
	{
		dMessage = message;
		
		dCallback1 = callback1;
		dTitle = title;
		dButton1Str = button1Str;

		if(null == pfbAlertDialog)
		{
			TFResources.Load("Common/AlertDialog", InstantiateAleraDialog, true);
		}
		else
		{
			InstantiateAleraDialog(pfbAlertDialog);
		}
		// These lines use the button1 and button2 that InstantiateAleraDialog assigned, so they
		// assume that callback has already run. They centre the single button horizontally, keep
		// its height, and hide the second button.
		button1.transform.localPosition = new Vector3(0, button1.transform.localPosition.y, 0);
		button2.gameObject.SetActive(false);
	}

	public static void Show2(string message, EventDelegate.Callback callback1 = null, EventDelegate.Callback callback2 = null, string title = "提示",string button1Str = "确定",string button2Str = "取消")
	{
		dMessage = message;
		
		dCallback1 = callback1;
		dCallback2 = callback2;
		dTitle = title;
		dButton1Str = button1Str;
		dButton2Str = button2Str;

		if(null == pfbAlertDialog)
		{
			TFResources.LoadUIPrefabs("Common/AlertDialog", InstantiateAleraDialog, true);
		}
		else
		{
			InstantiateAleraDialog(pfbAlertDialog);
		}

	}

	/// <summary>
	/// Each call creates a new dialog instance and overwrites button1 and button2 with that
	/// instance's buttons.
	/// </summary>
	private static void InstantiateAleraDialog(Object target)
	{
		if(null == pfbAlertDialog)
		{
			pfbAlertDialog = target as GameObject;
		}
		
		GameObject dialog = TFGlobal.InstantiateUIObject (pfbAlertDialog, TFGameManager.instance.UIRootParent,1f);
		
		UILabel messageLabel = dialog.transform.Find("Panel/messageLabel").GetComponent<UILabel>();
		messageLabel.text = dMessage;

		button1 = dialog.transform.Find("Panel/Button1").GetComponent<UIButton>();
		button2 = dialog.transform.Find("Panel/Button2").GetComponent<UIButton>();
		
		// The caller's callbacks are added before the destroy delegates below, so on a click each
		// callback runs while the dialog still exists.
		EventDelegate.Add (button1.onClick, dCallback1);
		EventDelegate.Add (button2.onClick, dCallback2);

		UILabel titleLabel = dialog.transform.Find("Panel/titleLabel").GetComponent<UILabel>();
		titleLabel.text = dTitle;

		UILabel button1Label = button1.transform.Find("Label").GetComponent<UILabel>();
		button1Label.text = dButton1Str;
		UILabel button2Label = button2.transform.Find("Label").GetComponent<UILabel>();
		button2Label.text = dButton2Str;
		
		EventDelegate.Add (button1.onClick, delegate() {
			Object.Destroy(dialog);
		});
		EventDelegate.Add (button2.onClick, delegate() {
			Object.Destroy(dialog);
		});
		
		// Clicking the Box object closes the dialog without running either callback.
		var box = dialog.transform.Find("Box").gameObject;
		UIEventListener.Get(box).onClick = delegate(GameObject obj) {
			GameObject.Destroy(dialog);
		};
	}
}
