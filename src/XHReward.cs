using UnityEngine;

/// <summary>
/// Every field is an int, so a default instance is an all-zero reward.
/// </summary>
public struct XHReward
{
    //奖励Id
    public int rewId;
    //奖励类型
    public int rewType;
    //奖励数量
    public int rewNumber;
    //回收的时候对应的各种价值点
    public int rewConversion;
}
