using UnityEngine;

/// <summary>
/// Any non-zero part counts as a hero-affecting buff, not just 1. A default instance has part 0 and
/// a null effect_id.
/// </summary>
public struct HeroBuffData
{

    /// <summary>
    /// buffid
    /// </summary>
    public int id;

    /// <summary>
    /// 持续时间
    /// </summary>
    public float insist_time;

    /// <summary>
    /// 速度
    /// </summary>
    public BaseFormat speed;

    /// <summary>
    /// 范围
    /// </summary>
    public BaseFormat range;

    /// <summary>
    /// 攻击力
    /// </summary>
    public BaseFormat atk;

    /// <summary>
    /// 暴击
    /// </summary>
    public BaseFormat crit;

    /// <summary>
    /// 杀意
    /// </summary>
    public BaseFormat kill;

    /// <summary>
    /// 特效id
    /// </summary>
    public string effect_id;

    /// <summary>
    /// 作用范围  0 为英雄发卡buff   非0为 英雄影响buff
    /// </summary>
    public int part;
}
