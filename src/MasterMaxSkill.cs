using UnityEngine;

/// <summary>
/// Cooldown and effect times are ints, so fractional durations cannot be stored here.
/// </summary>
public struct MasterMaxSkill
{
    /// <summary>
    /// 服务器英雄Id
    /// </summary>
    public int masterId;

    /// <summary>
    /// 大招cd
    /// </summary>
    public int big_cd_time;

    /// <summary>
    /// 特效持续时间
    /// </summary>
    public int effect_time;

    /// <summary>
    /// 可释放次数
    /// </summary>
    public int max_num;

    /// <summary>
    /// 特效
    /// </summary>
    public string effect_name;

    /// <summary>
    /// 攻击范围
    /// </summary>
    public float atk_range;
}
