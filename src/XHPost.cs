using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// rewardList is null in a default instance, so check before iterating.
/// </summary>
public struct XHPost
{
    //邮件Id
    public int seq;
    //类型
    public int type;
    //邮件内容
    public string content;
    //邮件标题
    public string title;
    //接收时间
    public string utime;
    //邮件领取标识 0为可领取，1为已领取
    public int rFlag;
    //邮件保存天数
    public int days;
    //领取奖励列表
    public List<XHReward> rewardList;
}
