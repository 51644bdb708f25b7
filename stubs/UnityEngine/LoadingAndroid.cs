// Stand-in for Unity's AndroidJavaObject as the pay activity: calls answer nothing (unpaid) unless a test has set answerPaid.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		// Only a test sets this: then the pay call "GetUnityMesg" answers paid the way the activity
		// does, by sending "1" to the pay panel's GetAndroidResult.
		public static bool answerPaid;

		public void Call(string methodName, params object[] args)
		{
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
