/*
 * Parses a sweep reply: an optional showWave string and the required rwdLt list. Each rwdLt entry
 * becomes a SweepReward holding exp, max exp, level and its own item list.
 */
using System.Collections.Generic;

public class TcpSweepReward : Singleton<TcpSweepReward>, IData
{
    public string showWave;
    public List<SweepReward> lsSweepReward = new List<SweepReward>();
    public void ExplainData(string data)
    {
        ClearData();
        Dictionary<string, object> jsonRoot = Json.Deserialize(data) as Dictionary<string, object>;
        // ClearData does not reset showWave, so a reply without it keeps the previous value.
        if(jsonRoot.ContainsKey("showWave"))
        {
            showWave = System.Convert.ToString(jsonRoot["showWave"]);
        }
        var rwdLt = jsonRoot["rwdLt"] as List<object>;
        foreach(var rewardData in rwdLt)
        {
            SweepReward sweepReward = new SweepReward();
            var jsonDataRewardPair = rewardData as Dictionary<string, object>;
            sweepReward.expMax = System.Convert.ToInt32(jsonDataRewardPair["expMax"]);
            sweepReward.exp = System.Convert.ToInt32(jsonDataRewardPair["exp"]);
            sweepReward.lv = System.Convert.ToInt32(jsonDataRewardPair["lv"]);
            var rwd = jsonDataRewardPair["rwd"] as List<object>;
            // Each item maps the reply keys id, type, num and zh to itemId, typeId, count and
            // conver.
            foreach(var rewardSig in rwd)
            {
                XHItemSingle xhItem = new XHItemSingle();
                var jsonRewardPair = rewardSig as Dictionary<string, object>;
                xhItem.itemId = System.Convert.ToInt32(jsonRewardPair["id"]);
                xhItem.typeId = System.Convert.ToInt32(jsonRewardPair["type"]);
                xhItem.count = System.Convert.ToInt32(jsonRewardPair["num"]);
                xhItem.conver = System.Convert.ToInt32(jsonRewardPair["zh"]);
                sweepReward.lsReward.Add(xhItem);
            }
            lsSweepReward.Add(sweepReward);
        }
    }

    public void ClearData()
    {
        lsSweepReward.Clear();
    }


    public class SweepReward
    {
        public int expMax;
        public int exp;
        public int lv;
        /// <summary>
        /// Created with the object so the parse can Add to it directly.
        /// </summary>
        public List<XHItemSingle> lsReward = new List<XHItemSingle>();
    }
}
