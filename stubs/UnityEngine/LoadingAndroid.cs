// Stand-in for Unity's AndroidJavaObject as the pay activity: calls are recorded and answer nothing (unpaid) unless a test has set answerPaid.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		// Every call made on any AndroidJavaObject, as "method(arg, arg, ...)".
		public static readonly List<string> calls = new List<string>();

		// Only a test sets this: then the pay call "GetUnityMesg" answers paid the way the activity
		// does, by sending "1" to the pay panel's GetAndroidResult.
		public static bool answerPaid;

		public void Call(string methodName, params object[] args)
		{
			lock (calls)
			{
				calls.Add(methodName + "(" + string.Join(", ", args ?? new object[0]) + ")");
			}
			if (answerPaid && methodName == "GetUnityMesg")
			{
				GameObject panel = GameObject.Find("XHPaySDKPanel");
				if (panel != null)
				{
					panel.SendMessage("GetAndroidResult", "1");
				}
			}
		}
	}
}
