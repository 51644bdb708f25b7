/*
 * Captures Unity log messages and shows them in an on-screen panel, and separately shows frame
 * timing. TFScreenLog registers HandleLog while enabled and stores every message as a LogInfo.
 * OnGUI draws the stored messages newest first, filtered by lsLogType, which it rebuilds from the
 * toggles on each pass. The panel is opened or closed by the static OpenScreenLog and
 * CloseScreenLog methods, or by a drag gesture that isGestureDone checks in Update. TFFPS averages
 * frames over intervals of about one second.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VeldeNix
{
	/// <summary>
	/// Holds one captured message with its stack trace and type, exactly as HandleLog receives
	/// them.
	/// </summary>
	public class LogInfo
	{
		public string output = "";
		public string stack = "";
		public LogType logType = LogType.Log;

		public LogInfo(string output, string stack, LogType logType)
		{
			this.output = output;
			this.stack = stack;
			this.logType = logType;
		}
	}

	/// <summary>
	/// 輸出帧速率
	/// </summary>
	public class TFFPS : MonoBehaviour
	{
		private float updateInterval = 1;
		private float lastInterval;
		private float frames = 0;
		private float ms = 0;
		private float fps = 0;
		
		void Start()
		{
			lastInterval = Time.realtimeSinceStartup;
			frames = 0;
			
			// 控制游戲幀數
			Application.targetFrameRate = -1;
		}
		
		/// <summary>
		/// Time.realtimeSinceStartup ignores Time.timeScale, so the readout keeps updating while
		/// ErrorPause has frozen the game.
		/// </summary>
		void Update()
		{
			++frames;
			float timeNow = Time.realtimeSinceStartup;
			if(timeNow > lastInterval + updateInterval)
			{
				// Example: 61 frames are counted and 1.02 s have passed, so fps is about 59.8 and
				// ms is 1000 / 59.8, about 16.7.
				fps = frames / (timeNow - lastInterval);
				// Mathf.Max keeps the divisor above zero. Until the first interval closes, both
				// fps and ms stay 0.
				ms = 1000.0f / Mathf.Max(fps, 0.00001f);
				frames = 0;
				lastInterval = timeNow;
			}
		}
		
		void OnGUI()
		{
			GUI.color = Color.red;
			// The area is anchored 25 pixels above the bottom edge of the screen.
			GUILayout.BeginArea(new Rect(0, Screen.height - 25, 500, 100));
			GUILayout.Label("<size=18><color=red>" + ms.ToString("f1") + "ms \t" + fps.ToString("f2") + "fps</color></size>");
			GUILayout.EndArea();
		}
	}


	/// <summary>
	/// Screen log.
	/// </summary>
	public class TFScreenLog : MonoBehaviour
	{
		private List<LogInfo> lsAllLogInfo = new List<LogInfo>();
		private List<LogType> lsLogType = new List<LogType>();
		private Rect infoRect;
		private Vector2 infoScroll;
		/// <summary>
		/// Static, so it is shared by every TFScreenLog and by the static open and close methods.
		/// </summary>
		private static bool isShowLog = false;
		
		private bool toggleLog;
		private bool toggleWarning;
		private bool toggleError;
		private bool toggleErrorPause;
		
		private List<Vector2> lsGestureDetector = new List<Vector2>();
		private Vector2 gestureSum = Vector2.zero;
		private float gestureLength = 0.0f;		

		/// <summary>
		/// The filter starts with all four log types, and every toggle starts on except ErrorPause.
		/// </summary>
		void OnEnable()
		{
			Application.RegisterLogCallback(HandleLog);
			infoRect = new Rect (10, 25, 0.8f*Screen.width, Screen.height -50);
			toggleLog = true;
			toggleWarning = true;
			toggleError = true;
			toggleErrorPause = false;
			lsLogType.Add(LogType.Log);
			lsLogType.Add(LogType.Warning);
			lsLogType.Add(LogType.Error);
			lsLogType.Add(LogType.Exception);
		}
		
		void OnDisable()
		{
			// Clears the callback so disabled components stop receiving messages.
			Application.RegisterLogCallback(null);
		}

		/// <summary>
		/// Messages accumulate without limit until Clear Log Info is pressed. The pause is
		/// triggered only by LogType.Error and not by Exception.
		/// </summary>
		void HandleLog(string output, string stack, LogType type)
		{
			LogInfo info = new LogInfo(output, stack, type);
			lsAllLogInfo.Add(info);

			if(toggleErrorPause && type == LogType.Error)
			{
				Time.timeScale = 0;
			}
		}
		
		private void Update()
		{
			if (Input.GetMouseButton (0)) {
				// isGestureDone runs only on frames where mouse button 0 is reported as held.
				if(isGestureDone())
				{
					isShowLog = !isShowLog;
				}
			}
		}
		
		/// <summary>
		/// 開啟螢幕log
		/// </summary>
		public static void OpenScreenLog()
		{
			isShowLog = true;
		}	
		
		/// <summary>
		/// 關閉螢幕log
		/// </summary>
		public static void CloseScreenLog()
		{
			isShowLog = false;
		}

	    void OnGUI()
	    {
			if (isShowLog) {
				GUILayout.BeginArea(infoRect);
				// The box is drawn in its own area as a backdrop, 20 pixels wider than the panel,
				// before the scrolling content goes on top.
				GUILayout.Box ("", GUILayout.Width(infoRect.width+20), GUILayout.Height(infoRect.height));
				GUILayout.EndArea();

				GUILayout.BeginArea (infoRect);
				infoScroll = GUILayout.BeginScrollView (infoScroll);
				GUILayout.BeginHorizontal ();
					// Because of the else-if, only one of the two buttons can act in a given GUI
					// event. ContinuePlay restores timeScale after ErrorPause has set it to 0.
					if(GUILayout.Button("Clear Log Info",GUILayout.ExpandWidth (true)))
					{
						lsAllLogInfo.Clear();
					}
					else if(GUILayout.Button("ContinuePlay",GUILayout.ExpandWidth (true)))
					{
						Time.timeScale = 1;
					}
					toggleLog = GUILayout.Toggle(toggleLog,"Log",GUILayout.ExpandWidth (true));
					
					GUI.color = Color.yellow;
					toggleWarning = GUILayout.Toggle(toggleWarning,"Warning",GUILayout.ExpandWidth (true));
					
					GUI.color = Color.red;
					toggleError = GUILayout.Toggle(toggleError,"Error",GUILayout.ExpandWidth (true));
					
					GUI.color = Color.red;
					toggleErrorPause = GUILayout.Toggle(toggleErrorPause,"ErrorPause",GUILayout.ExpandWidth (true));
				GUILayout.EndHorizontal();
						
				ShowLogInfo(lsLogType.ToArray());
				GUILayout.EndScrollView ();
				GUILayout.EndArea();
			}

			// The filter is synced after drawing, so a toggle change takes effect on the next
			// OnGUI pass. Exception is never removed, so exceptions always stay visible.
			if (toggleLog) {
					if(!lsLogType.Contains(LogType.Log))
					{
							lsLogType.Add(LogType.Log);
					}
					
			}else if (lsLogType.Contains(LogType.Log)) {
					lsLogType.Remove(LogType.Log);
			}

			if (toggleWarning) {
				if(!lsLogType.Contains(LogType.Warning))
				{
					lsLogType.Add(LogType.Warning);
				}
			}else if (lsLogType.Contains(LogType.Warning)) {
				lsLogType.Remove(LogType.Warning);
			}

			if (toggleError) {
				if(!lsLogType.Contains(LogType.Error))
				{
					lsLogType.Add(LogType.Error);
				}
			}else if (lsLogType.Contains(LogType.Error)) {
				lsLogType.Remove(LogType.Error);
			}
	    }

		/// <summary>
		/// Walks the list from the end so the newest message is on top. The break means each entry
		/// is drawn at most once.
		/// </summary>
		private void ShowLogInfo(LogType[] logtypes)
		{			
			int count = lsAllLogInfo.Count;
			for(int i = count;i > 0;i--)
			{
				var Log = lsAllLogInfo[i-1];
				
				foreach(LogType logtype in logtypes)
				{					
					if(Log.logType == logtype)
					{
						if(Log.logType == LogType.Log)
						{
							GUI.color = Color.white;
						}
						else if(Log.logType == LogType.Warning)
						{
							GUI.color = Color.yellow;
						}
						else if(Log.logType == LogType.Error)
						{
							GUI.color = Color.red;
						}
						
						// Exceptions are drawn in green.
						if(Log.logType == LogType.Exception)
						{
							GUI.color = Color.green;
						}
						
						GUILayout.BeginHorizontal();
						GUILayout.Label(Log.output);
						GUILayout.FlexibleSpace();
						GUILayout.Label(Log.stack);
							GUILayout.EndHorizontal();
						break;
					}
				}
			}
		}

		/// <summary>
		/// Ises the gesture done.
		/// function : 判定手勢成功
		/// </summary>
		/// <returns><c>true</c>, if gesture done was ised, <c>false</c> otherwise.</returns>
		private bool isGestureDone()
		{
			Vector2 position;
			// gesture detect
			if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				// reset
				if(Input.touches.Length != 1)
				{
					lsGestureDetector.Clear();
				}
				// reset
				else if(Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled)
				{
					lsGestureDetector.Clear();
				}
				// moving
				else if(Input.touches[0].phase == TouchPhase.Moved)
				{
					position = Input.touches[0].position;
					if(lsGestureDetector.Count == 0)
					{
						lsGestureDetector.Add(position);
					}
					else
					{
						// A new point is recorded only after moving more than 10 pixels from the
						// last sample, so small jitter adds no samples.
						if((position - lsGestureDetector[lsGestureDetector.Count - 1]).magnitude > 10.0f)
						{
							lsGestureDetector.Add(position);
						}
					}
				}
			}
			else
			{
				if(Input.GetMouseButtonUp(0))
				{
					lsGestureDetector.Clear();
				}
				// moving
				else if(Input.GetMouseButton(0))
				{
					position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
					if(lsGestureDetector.Count == 0)
					{
						lsGestureDetector.Add(position);
					}
					else
					{
						if((position - lsGestureDetector[lsGestureDetector.Count - 1]).magnitude > 10.0f)
						{
							lsGestureDetector.Add(position);
						}
					}
				}
			}
			
			// not enough
			if(lsGestureDetector.Count < 10)
			{
				return false;
			}
			
			// detect
			gestureSum = Vector2.zero;
			gestureLength = 0.0f;
			Vector2 prevDelta = Vector2.zero;
			// The loop stops at Count - 2, so the final segment is not checked.
			for(int i = 0; i < lsGestureDetector.Count - 2; ++i)
			{
				Vector2 delta = lsGestureDetector[i + 1] - lsGestureDetector[i];
				float deltaLength = delta.magnitude;
				gestureSum += delta;
				gestureLength += deltaLength;
				
				// A negative dot product means two consecutive segments turn by more than 90
				// degrees. The path is then discarded.
				float dot = Vector2.Dot(delta, prevDelta);
				if(dot < 0.0f)
				{
					lsGestureDetector.Clear();
					return false;
				}
				
				prevDelta = delta;
			}

			// Example: on a 1920x1080 screen, width is 750. The path must be longer than 750
			// pixels yet end less than 375 pixels from its start.
			int width = (Screen.width + Screen.height) / 4;
			if(gestureLength > width && gestureSum.magnitude < width / 2)
			{
				// Clearing the samples stops the same path from toggling the panel again on the
				// next frame.
				lsGestureDetector.Clear();
				return true;
			}
			
			// The samples are kept, so the drag can continue and be tested again on later frames.
			return false;
		}
	}
}
