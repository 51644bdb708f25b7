// Stand-in for Unity's AndroidJavaObject and AndroidJavaClass: the player class gives its current activity, the pay
// activity, whose pay call shows what it is asked to charge and answers nothing (unpaid) unless a test has set answerPaid.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		// Only a test sets this: then the pay call "GetUnityMesg" answers paid the way the activity
		// does, by sending "1" to the pay panel's GetAndroidResult.
		public static bool answerPaid;

		public void Call(string methodName, params object[] args)
		{
			if (methodName != "GetUnityMesg")
			{
				return;
			}
			// The activity's pay screen, as the player sees it over the game.
			Console.WriteLine("pay activity: " + string.Join(" ", args));
			if (answerPaid)
			{
				GameObject panel = GameObject.Find("XHPaySDKPanel");
				if (panel != null)
				{
					panel.SendMessage("GetAndroidResult", "1");
				}
			}
		}

		// UnityPlayer.currentActivity is the pay activity; the stand-in knows no other Java field.
		public FieldType GetStatic<FieldType>(string fieldName)
		{
			return fieldName == "currentActivity" ? (FieldType)(object)new AndroidJavaObject() : default(FieldType);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
		}
	}
}
