using UnityEngine;

/// <summary>
/// 移动完成回调
/// </summary>
public delegate void MoveCompleteCallback();
