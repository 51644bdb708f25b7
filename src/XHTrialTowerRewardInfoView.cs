/*
 * Builds the trial tower reward list, with one entry for every fifth floor. InitData collects the
 * rewards for floors 5, 10, 15 and onward before base.Start runs, and FillParentElement labels
 * each row with its floor number in order.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 试炼之塔领取奖励视图
/// </summary>
public class XHTrialTowerRewardInfoView : XHFindRewardBase
{
    protected override void Start()
    {
        gridPath = "XHUI/FightUI/ItemLayer";

        InitData();

        base.Start();
    }

    /// <summary>
    /// 初始化每5层的奖励数据
    /// </summary>
    private void InitData()
    {
        List<XHTrialTower> tList = XHTwoHelpModelCSV.Instance.GetTrialTowerListData();

        int len = tList.Count;
        int layer = 0;
        for (int i = 0; i < len; i++)
        {
            // i is zero-based, so i = 4 gives (4+1) % 5 = 0 and stores floor 5's rewards under key
            // 5.
            layer = (i+1) % 5;
            if (layer == 0)
            {
                SaveItemSingle(tList[i].rewardList, i+1);
                totalCount++;
            }
        }
    }

    /// <summary>
    /// 填充父物体数据结构
    /// </summary>
    protected override void FillParentElement()
    {
        int len = rewardGridParentList.Count;

        int index = 0;
        // The index counter pairs the nth dictionary entry with the nth grid parent; entries
        // beyond the parent count get no label.
        foreach (KeyValuePair<int, List<XHItemSingle>> item in rewardData)
        {
            for (int i = 0; i < len; i++)
            {
                if (index == i)
                {
                    XHPublicFunction.SetUILabelContentPath(rewardGridParentList[i], "Layer", "[ebdec4]第" + item.Key + "层");
                    break;
                }
            }
            index++;
        }
    }
}
