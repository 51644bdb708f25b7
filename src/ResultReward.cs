using System.Security.Permissions;

/// <summary>
/// zh holds the hero war-soul amount the reward converts into.
/// </summary>
public struct ResultReward
{
    /// <summary>
    /// id
    /// </summary>
    public int id;

    /// <summary>
    /// 物品类型
    /// </summary>
    public int type;

    /// <summary>
    /// 数量
    /// </summary>
    public int num;

    /// <summary>
    /// 转换英雄战魂
    /// </summary>
    public int zh;
}
