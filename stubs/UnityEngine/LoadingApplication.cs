// Stand-in for Unity's Application and RuntimePlatform: the Android platform, the data paths, LoadLevel and Quit as requests the host reads, and the log callback.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		WindowsEditor,
		IPhonePlayer,
		Android
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		private static LogCallback logCallback;
		[ThreadStatic] private static bool inLogCallback;

		// Set by Quit; the host ends the program when it sees it.
		public static bool isQuitRequested;

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static int targetFrameRate { get; set; } = -1;

		public static int loadedLevel { get; private set; }

		// UNITY_DATA_PATH, else the nearest Assets folder at or above the current directory.
		public static string dataPath
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
				if (!string.IsNullOrEmpty(env))
				{
					return env;
				}
				string start = Directory.GetCurrentDirectory();
				for (string dir = start; dir != null; dir = Path.GetDirectoryName(dir))
				{
					if (Path.GetFileName(dir) == "Assets")
					{
						return dir;
					}
					if (Directory.Exists(Path.Combine(dir, "Assets")))
					{
						return Path.Combine(dir, "Assets");
					}
				}
				return Path.Combine(start, "Assets");
			}
		}

		public static string streamingAssetsPath
		{
			get { return dataPath + "/StreamingAssets"; }
		}

		// UNITY_PERSISTENT_DATA_PATH, else a folder under the system temp folder; it is created when missing.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
				{
					path = Path.Combine(Path.GetTempPath(), "game-persistent");
				}
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void Quit()
		{
			isQuitRequested = true;
		}

		public static void LoadLevel(int index)
		{
			loadedLevel = index;
			GameObject.DestroyScene();
			View.LoadScene(View.startScene);
		}

		// One handler at a time, as in Unity 4; null removes it.
		public static void RegisterLogCallback(LogCallback handler)
		{
			logCallback = handler;
		}

		// Called by Debug for each message; a message logged by the handler itself is not passed back to it.
		internal static void CallLogCallback(string condition, string stackTrace, LogType type)
		{
			LogCallback handler = logCallback;
			if (handler == null || inLogCallback)
			{
				return;
			}
			inLogCallback = true;
			try
			{
				handler(condition, stackTrace, type);
			}
			finally
			{
				inLogCallback = false;
			}
		}
	}
}
