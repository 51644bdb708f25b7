/*
 * Parses the rwd list of a reply into ResultReward entries, each with id, type, num and zh.
 */
using System;
using System.Collections.Generic;

public class TcpResultReward : Singleton<TcpResultReward>, IData
{
    /// <summary>
    /// Rebuilt on each ExplainData, in reply order.
    /// </summary>
    public List<ResultReward> lsTcReward = new List<ResultReward>();
    public void ExplainData(string data)
    {
        // Clearing first means a reply without rwd leaves the list empty instead of holding the
        // last rewards.
        ClearData();
        Dictionary<string, object> jsonRoot = Json.Deserialize(data) as Dictionary<string, object>;
        if(jsonRoot.ContainsKey("rwd"))
        {
            var jsonRwd = jsonRoot["rwd"] as List<object>;
            foreach(var rwdData in jsonRwd)
            {
                ResultReward rewardData = new ResultReward();
                var jsonRwdPair = rwdData as Dictionary<string, object>;
                rewardData.id = Convert.ToInt32(jsonRwdPair["id"]);
                rewardData.type = Convert.ToInt32(jsonRwdPair["type"]);
                rewardData.num = Convert.ToInt32(jsonRwdPair["num"]);
                rewardData.zh = Convert.ToInt32(jsonRwdPair["zh"]);
                lsTcReward.Add(rewardData);
            }
        }
    }

    public void ClearData()
    {
        lsTcReward.Clear();
    }
}
