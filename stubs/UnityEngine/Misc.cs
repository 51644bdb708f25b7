// Stand-in for small Unity engine types: Screen, SleepTimeout, SystemInfo and the enums Space, HideFlags, CameraClearFlags, RenderTextureFormat.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public enum Space
	{
		World,
		Self
	}

	[Flags]
	public enum HideFlags
	{
		HideInHierarchy = 1
	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Depth = 3
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0
	}

	/// <summary>A phone screen in landscape, 1280 x 720.</summary>
	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class SystemInfo
	{
		static string deviceId;

		/// <summary>A stable id for this machine: a hash of its machine id, or of its host name.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (deviceId == null)
				{
					string seed = Environment.MachineName;
					try
					{
						if (File.Exists("/etc/machine-id"))
							seed = File.ReadAllText("/etc/machine-id").Trim();
					}
					catch (IOException)
					{
					}
					byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(seed));
					deviceId = Convert.ToHexString(hash).ToLowerInvariant();
				}
				return deviceId;
			}
		}
	}
}
