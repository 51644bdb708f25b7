/*
 * Holds activity state in one shared manager. The private constructor fills lookup tables of
 * activity names and rules keyed by activity id, while the public fields carry values set by
 * callers. Activity records are added one at a time with SavePublicActivityData,
 * StorPublicActivity then orders them by ascending id, and GetActivityList returns the live list
 * rather than a copy. ClearPublicActivityData empties it so a new batch can be loaded.
 */
using System.Collections.Generic;

public class XHPublciActivity
{
    //已进行的次数
    public int hasNumber;
    //活动ID
    public int id;
    //活动状态
    public int state;
}
public class XHServerFundData
{
    public int fundId;
    public int buyState;
    public int day;
    public List<int> hasReceieveList = new List<int>();
}

public class XHActivityDataManager
{
    /// <summary>
    /// Created eagerly; the getter rebuilds it only if the setter was given null, and the setter
    /// lets callers replace the shared manager.
    /// </summary>
    private static XHActivityDataManager instance = new XHActivityDataManager();
    public static XHActivityDataManager Instance
    {
        get
        {
            if(instance == null)
            {
                instance = new XHActivityDataManager();
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }
    Dictionary<int, string> activityName = new Dictionary<int, string>();
    //活动规则
    Dictionary<int, string> activityRules = new Dictionary<int, string>();

    //活动开关
    public int _bunState;
    public string _startTime;
    public string _endTime;

    //过去几天
    public int _hasDay;
    public int _catHasTime;//剩余次数
    public int _catId;
    public int _catHaveNumber;
    public int _catTotalNumber;
    public int _catCost;
    public int _catReward;

    //活动编号
    public List<int> activityIdList = new List<int>();
    /// <summary>
    /// Private so that it is filled only through SavePublicActivityData and reordered only by
    /// StorPublicActivity.
    /// </summary>
    List<XHPublciActivity> activityList = new List<XHPublciActivity>();
    //登入奖励
    public List<int> upgroundHasList = new List<int>();

    //全民基金
    public List<XHServerFundData> fundDataList = new List<XHServerFundData>();
    
    //################
    //活动
    public string GetActivityName(int id)
    {
        // Linear scan over the table; an id that is not present gives string.Empty rather than an
        // exception.
        foreach (KeyValuePair<int, string> kvp in activityName)
        {
            if (kvp.Key == id)
            {
                return kvp.Value;
            }
        }
        return string.Empty;
    }
    public string GetActivityRules(int id)
    {
        // Rules exist only for ids 100 to 104, so for example GetActivityRules(105) returns
        // string.Empty even though 105 has a name.
        foreach (KeyValuePair<int, string> kvp in activityRules)
        {
            if (kvp.Key == id)
            {
                return kvp.Value;
            }
        }
        return string.Empty;
    }

    public void SavePublicActivityData(XHPublciActivity activity)
    {
        activityList.Add(activity);
    }
    public void StorPublicActivity()
    {
        // Bubble sort by id: each outer pass pushes the largest remaining id to the end. For ids
        // 103, 100, 101, the first pass swaps twice and gives 100, 101, 103. Equal ids are never
        // swapped, so their order is kept. An empty list makes count1 equal -1, so the inner loop
        // never runs.
        int count = activityList.Count;
        int count1 = count - 1;
        for (int i = 0; i < count; ++i)
        {
            for (int j = 0; j < count1 - i; j++)
            {
                if (activityList[j].id > activityList[j + 1].id)
                {
                    XHPublciActivity tmep = activityList[j + 1];
                    activityList[j + 1] = activityList[j];
                    activityList[j] = tmep;
                }
            }
        }
    }
    public void ClearPublicActivityData()
    {
        activityList.Clear();
    }
    public List<XHPublciActivity> GetActivityList()
    {
        return activityList;
    }
    /// <summary>
    /// Private, so the static field is the only way to reach the tables; ids 100 to 107 get names
    /// but only 100 to 104 get rules.
    /// </summary>
    private XHActivityDataManager()
    {
        activityName.Add(100, "累计充值");
        activityName.Add(101, "累计消费");
        activityName.Add(102, "每日充值");
        activityName.Add(103, "每日消费");
        activityName.Add(104, "登入奖励");
        activityName.Add(105, "招财猫");
        activityName.Add(106, "成长基金");
        activityName.Add(107, "兑换奖励");

        activityRules.Add(100, "在活动时间内满足充值条件即可领取奖励\n活动结束后未领取的奖励，将无法领取");
        activityRules.Add(101, "在活动时间内满足消费条件即可领取奖励\n活动结束后未领取的奖励，将无法领取");
        activityRules.Add(102, "当天满足充值条件即可领取奖励\n每日0点刷新所有充值进度\n当日未领取的，次日将无法领取");
        activityRules.Add(103, "当天满足消费条件即可领取奖励\n每日0点刷新所有消费进度\n当日未领取的，次日将无法领取");
        activityRules.Add(104, "每日登入游戏即可来此领取奖励\n活动结束后未领取奖励的，将无法领取");
    }

}
