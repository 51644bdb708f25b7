using UnityEngine;

/// <summary>
/// zdl is a 32-bit int, so combat power cannot exceed 2,147,483,647.
/// </summary>
public struct RigingPlayerData
{
    /// <summary>
    /// 等级
    /// </summary>
    public int lv;

    /// <summary>
    /// 玩家名字
    /// </summary>
    public string name;

    /// <summary>
    /// 头像
    /// </summary>
    public int hdicon;

    /// <summary>
    /// 战斗力
    /// </summary>
    public int zdl;

}
