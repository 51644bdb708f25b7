using System.Collections.Generic;
/// <summary>
/// Copying this struct shares the lsRewarProp list reference. A default instance has it null, so
/// check before iterating rewards.
/// </summary>
public struct HardLevel
{
    /// <summary>
    /// 波数
    /// </summary>
    public int monster_wave;

    /// <summary>
    /// 地图id
    /// </summary>
    public int map_id;

    /// <summary>
    /// 需要通过的波数
    /// </summary>
    public int need_monster_wave;

    /// <summary>
    /// 地图名字
    /// </summary>
    public string map_name;

    /// <summary>
    /// 建议战力
    /// </summary>
    public int advise_power;

    /// <summary>
    /// 次数
    /// </summary>
    public int play_num;

    /// <summary>
    /// 关卡id
    /// </summary>
    public int chapters_id;

    /// <summary>
    /// 体力
    /// </summary>
    public int cost;

    /// <summary>
    /// 难度
    /// </summary>
    public int star;

    /// <summary>
    /// 奖励
    /// </summary>
    public List<RewardProp> lsRewarProp;

}
