using UnityEngine;

/// <summary>
/// 英雄穿戴附加属性
/// </summary>
public struct HeroAddAttr
{
    /// <summary>
    /// 高级
    /// </summary>
    public int id;

    /// <summary>
    /// 低级
    /// </summary>
    public int color;
}
