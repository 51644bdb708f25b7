/*
 * Shows a trial tower reward preview. LoadFinsh sets a one-row, five-slot layout and loads the
 * rewards for the current id, and buttons named 1 to 6 switch that id and refill the grid with the
 * matching rewards.
 */
using UnityEngine;

/// <summary>
/// 试炼之塔奖励预览视图
/// </summary>
public class XHTrialTowerReward : XHHelpModelBase
{
    private int rewardId = 1;                       // 默认奖励ID

    /// <summary>
    /// 加载完成初始化界面
    /// </summary>
    protected override void LoadFinsh()
    {
        rewardGridScal = new Vector3(0.8f, 0.8f, 0);

        // Five slots in one row, 103 apart, starting at x -190, each scaled to 0.8.
        arrange.totalCount = 5;
        arrange.startPos = new Vector3(-190, -3, 0);
        arrange.line = 1;
        arrange.columDis = 103;
        rewardList = XHTwoHelpModelCSV.Instance.GetServerDayAndFirstData(rewardId);        // 获取默认奖励
    }

    /// <summary>
    /// 设置UI按钮回掉事件
    /// </summary>
    protected override void SetUIButtonEvent()
    {
        base.SetUIButtonEvent();

        UIButton[] btns = gameObject.GetComponentsInChildren<UIButton>(true);

        int len = btns.Length;
        for (int i = 0; i < len; i++)
        {
            switch (btns[i].name)
            {
                case "1":
                case "2":
                case "3":
                case "4":
                case "5":
                case "6":
                    // Each box button is named after the reward id it selects, so one handler
                    // serves all six.
                    uiButtDict.Add(btns[i], BoxBtnEvent);
                    break;

                case "ButtonReceieve":
                    uiButtDict.Add(btns[i], RequestReward);
                    break;
            }
        }
    }

    /// <summary>
    /// 玩家切换不同的奖励数据
    /// </summary>
    private void BoxBtnEvent(GameObject obj)
    {
        // The button name is parsed as the reward id; clicking the id already shown skips the
        // reload and refill.
        if (rewardId != int.Parse(obj.name))
        {
            rewardId = int.Parse(obj.name);
            rewardList = XHTwoHelpModelCSV.Instance.GetServerDayAndFirstData(rewardId);// 1.获取点击的奖励

            XHUIFillFunction.FillGiftReward(rewardList, itemList, rewardGridScal, Singleton<TcpPlayerBaseData>.instance.lv, null);

        }
    }

    /// <summary>
    /// 领取奖励按钮
    /// </summary>
    /// <param name="obj"></param>
    private void RequestReward(GameObject obj)
    {
       
    }
}
