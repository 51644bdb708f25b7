using UnityEngine;

/// <summary>
/// 英雄信息
/// </summary>
public struct MasterData
{
    /// <summary>
    /// 英雄id
    /// </summary>
    public int heroId;

    /// <summary>
    /// 神翼
    /// </summary>
    public HeroAddAttr wingData;

    /// <summary>
    /// 神兵
    /// </summary>
    public HeroAddAttr weaponData;
}
