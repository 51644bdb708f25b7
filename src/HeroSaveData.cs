using UnityEngine;

/// <summary>
/// 英雄保留数据
/// </summary>
public struct HeroSaveData
{
    /// <summary>
    /// 血量
    /// </summary>
    public int hp;

    /// <summary>
    /// 怒气
    /// </summary>
    public int nq;

}
