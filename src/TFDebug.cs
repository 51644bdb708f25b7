/// <summary>
/// TFDebug.cs
/// 每個開關可停止對應的Unity Debug功能<br />
/// isPrintLog 顯示Log<br />
/// </summary>

using UnityEngine;

public class TFDebug
{
    /// <summary>
    /// This flag is write-only from outside. While it is false, messages never reach Debug, so log
    /// callbacks such as the screen log do not see them either.
    /// </summary>
    private static bool isPrintLog = true;
	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="TFDebug"/> is print log.
	/// </summary>
	/// <value><c>true</c> if is print log; otherwise, <c>false</c>.</value>
	public static bool IsPrintLog
	{
		set{isPrintLog = value;}
	}
	
	/// <summary>
	/// Log the specified message.
	/// </summary>
	/// <param name="message">Message.</param>
    public static void Log(object message)
    {
        // The message is only forwarded to Debug.Log when printing is on.
        if (isPrintLog)
        {
            Debug.Log(message);
        }
    }
	
	/// <summary>
	/// Logs the warning.
	/// </summary>
	/// <param name="message">Message.</param>
	public static void LogWarning(object message)
	{
		if (isPrintLog)
		{
			Debug.LogWarning(message);
		}
	}
	
	/// <summary>
	/// Logs the error.
	/// </summary>
	/// <param name="message">Message.</param>
	public static void LogError(object message)
	{
		if (isPrintLog)
		{
			Debug.LogError(message);
		}
	}
}
