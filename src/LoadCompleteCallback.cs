using UnityEngine;

/// <summary>
/// 加载完成回调
/// </summary>
public delegate void LoadCompleteCallback();
