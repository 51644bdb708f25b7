/*
 * Caches table rows for several activity features in one shared instance: Save methods append rows
 * and Get methods search them by id, type, action id or fund id. Trial tower rewards are
 * deduplicated when saved, activity rows are grouped by type in a dictionary, and single trial
 * tower and fund rows are handed out as shallow clones. Lookups return null or an empty list when
 * nothing matches. The list getters return the cached lists themselves.
 */
using System.Collections.Generic;

public class XHTwoHelpModelCSV
{
    //开服7天&首测
    List<XHSevenDayAndFirst> serverDayAndFirst = new List<XHSevenDayAndFirst>();
    //试练塔
    List<XHTrialTower> trialTowerList = new List<XHTrialTower>();
    //累计充值累计消费单笔充值单笔消费甜心玩家升级，等级
    Dictionary<int, List<XHActivityData>> activityData = new Dictionary<int, List<XHActivityData>>();
    //甜心玩家升级，等级
    List<XHActivityData> activityUpgroundData = new List<XHActivityData>();
    //全民基金
    List<XHActivityFund> activityFundList = new List<XHActivityFund>();
    //全民基金领取状态
    List<XHActivityFundType> activityFundTypeList = new List<XHActivityFundType>();

    //##################
    //开服7天&首测
    public void SaveServerDayAndFirst(XHSevenDayAndFirst data)
    {
        serverDayAndFirst.Add(data);
    }
    public List<XHGiftReward> GetServerDayAndFirstData(int id)
    {
        // Returns the cached reward list of the first row with this id, so changes made by the
        // caller alter the cache; null if the id is absent.
        int count = serverDayAndFirst.Count;
        for (int i = 0; i < count; i++)
        {
            if (id == serverDayAndFirst[i].id)
            {
                return serverDayAndFirst[i].rewardList;
            }
        }
        return null;
    }


    //##################
    //查询试练塔
    public void SaveTrialTower(XHTrialTower data)
    {
        // First pass sets basicCount to 0 on each reward and copies the rewards aside so the
        // original list can be rebuilt.
        int count = data.rewardList.Count;
        List<XHGiftReward> tempList = new List<XHGiftReward>();
        for (int i = 0; i < count; i++)
        {
            data.rewardList[i].basicCount = 0;
            tempList.Add(data.rewardList[i]);
        }
        count = tempList.Count;
        // Rebuilds the list keeping only the first reward for each (id, typeId) pair, in the
        // original order. For example, rewards (1,2), (3,2), (1,2) become (1,2), (3,2).
        data.rewardList.Clear();
        for (int i = 0; i < count; i++)
        {
            bool isRepeat = false;
            for (int j = 0; j < data.rewardList.Count; j++)
            {
                if (tempList[i].id == data.rewardList[j].id && tempList[i].typeId == data.rewardList[j].typeId)
                {
                    isRepeat = true;
                    break;
                }
            }
            if (!isRepeat)
            {
                data.rewardList.Add(tempList[i]);
            }
        }
        trialTowerList.Add(data);
    }
    public XHTrialTower GetTrialTowerData(int id)
    {
        int count = trialTowerList.Count;
        for (int i = 0; i < count; i++)
        {
            if (id == trialTowerList[i].id)
            {
                // MemberwiseClone is shallow, so the clone shares rewardList with the cached entry
                // and editing that list changes the cache.
                return (XHTrialTower)trialTowerList[i].Clone();
            }
        }
        return null;
    }
    public List<XHTrialTower> GetTrialTowerListData()
    {
        return trialTowerList;
    }


    //##################
    //查询累计充值
    public void SaveActivity(XHActivityData data)
    {
        // Creates an empty group the first time a type appears; the loop below then finds exactly
        // that one key and appends the row. Duplicate rows are not checked.
        if (!activityData.ContainsKey(data.type))
        {
            List<XHActivityData> actDataList = new List<XHActivityData>();
            activityData.Add(data.type, actDataList);
        }
        foreach (KeyValuePair<int, List<XHActivityData>> kvp in activityData)
        {
            if (kvp.Key == data.type)
            {
                kvp.Value.Add(data);
            }
        }
    }
    //同时查询类型和ID
    public XHActivityData GetActivityData(int type, int id)
    {
        // Searches only within the given type and returns the first row whose activityId matches;
        // null if either the type or the id is missing.
        foreach (KeyValuePair<int, List<XHActivityData>> kvp in activityData)
        {
            if (kvp.Key == type)
            {
                int length = kvp.Value.Count;
                for (int i = 0; i < length; i++)
                {
                    if (id == kvp.Value[i].activityId)
                    {
                        return kvp.Value[i];
                    }
                }
            }
        }
        return null;
    }
    //依照类型查找列表
    public List<XHActivityData> GetActivityListData(int type)
    {
        foreach (KeyValuePair<int, List<XHActivityData>> kvp in activityData)
        {
            if (kvp.Key == type)
            {
                // Returns the cached list itself, or null for a type that has no rows.
                return kvp.Value;
            }
        }
        return null;
    }

    //##################
    //甜心玩家升级，等级
    public void SaveActivityUpground(XHActivityData activity)
    {
        activityUpgroundData.Add(activity);
    }
    public List<XHActivityData> GetActivityUpground()
    {
        return activityUpgroundData;
    }


    //##################
    //全民基金信息
    public void SaveActivityFundData(XHActivityFund data)
    {
        activityFundList.Add(data);
    }
    public List<XHActivityFund> GetActivityFundActionId(int actionId)
    {
        List<XHActivityFund> linshiFundList = new List<XHActivityFund>();
        for (int i = 0; i < activityFundList.Count; i++)
        {
            if (actionId == activityFundList[i].actionId)
            {
                // The new object is replaced at once by the clone below; only the clone is added.
                XHActivityFund xhActivity = new XHActivityFund();
                // XHActivityFund holds only ints and strings, so a memberwise copy can be changed
                // without touching the cached row.
                xhActivity = (XHActivityFund)activityFundList[i].Clone();
                linshiFundList.Add(xhActivity);
            }
        }
        return linshiFundList;
    }
    /// <summary>
    /// Matches on fundId and returns a clone of the first match, or null.
    /// </summary>
    public XHActivityFund GetActivityByCSVId(int fundId)
    {
        for (int i = 0; i < activityFundList.Count; i++)
        {
            if (fundId == activityFundList[i].fundId)
            {
                return (XHActivityFund)activityFundList[i].Clone();
            }
        }
        return null;
    }
    //全民基金领取状态
    public void SaveActivityFundType(XHActivityFundType data)
    {
        activityFundTypeList.Add(data);
    }
    public List<XHActivityFundType> GetActivityFundTypeId(int fundId)
    {
        // Selects status rows by their fundId field, cloning each one; the result is empty when
        // none match.
        List<XHActivityFundType> linshiFundTypeList = new List<XHActivityFundType>();
        for (int i = 0; i < activityFundTypeList.Count; i++)
        {
            if (fundId == activityFundTypeList[i].fundId)
            {
                XHActivityFundType xhActivity = new XHActivityFundType();
                xhActivity = (XHActivityFundType)activityFundTypeList[i].Clone();
                linshiFundTypeList.Add(xhActivity);
            }
        }
        return linshiFundTypeList;
    }


    /// <summary>
    /// Created eagerly; unlike XHActivityDataManager there is no setter, so the cache cannot be
    /// replaced from outside.
    /// </summary>
    private static XHTwoHelpModelCSV instance = new XHTwoHelpModelCSV();
    public static XHTwoHelpModelCSV Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new XHTwoHelpModelCSV();
            }
            return instance;
        }
    }
}

public class XHSevenDayAndFirst
{
    public int id;
    public List<XHGiftReward> rewardList = new List<XHGiftReward>();
}
public class XHTrialTower : System.ICloneable
{
    public int id;
    public string bossIcon;
    public string bossName;
    public int bossLevel;
    public int color;
    public int profess;
    public int bossPower;
    public int playNumber;
    public List<XHGiftReward> rewardList = new List<XHGiftReward>();
    /// <summary>
    /// Shallow copy: the id, boss fields and counters are copied, but rewardList is still shared
    /// with the original.
    /// </summary>
    public object Clone()
    {
        return this.MemberwiseClone();
    }
}
public class XHActivityData
{
    public int type;
    public int level;
    public int activityId;
    public int actionId;
    public int condition;
    public string desc;
    public List<XHGiftReward> rewardList = new List<XHGiftReward>();
}
public class XHActivityFund : System.ICloneable
{
    public int fundId;
    public string fundName;
    public int actionId;
    public int type;
    public int preid;
    public string descOne;
    public string descTwo;
    public object Clone()
    {
        return this.MemberwiseClone();
    }
}
public class XHActivityFundType : System.ICloneable
{
    public int csvId;
    public int fundId;
    public int getDay;
    public int getLevel;
    public int getYuanBao;
    public string desc;
    public object Clone()
    {
        return this.MemberwiseClone();
    }
}
