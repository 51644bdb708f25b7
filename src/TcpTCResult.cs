/*
 * Parses a result reply: top-level exp, max exp, sdq, star and level, totals of the type 4 and 5
 * reward amounts, and per-hero results keyed by hid. Each section is optional. ClearData zeroes
 * every value first, so missing ones read as 0 and the sums start from 0.
 */
using System.Collections.Generic;

public class TcpTCResult : Singleton<TcpTCResult>, IData
{
    /// <summary>
    /// Per-hero result copied from one hlt entry; as a struct, reading it from the map gives a
    /// copy.
    /// </summary>
    public struct ResultHero
    {
        public int expMax;
        public int exp;
        public int hid;
        public string heroName;
        public int lvup;
        public int lv;
    }

    public int expMax;
    public int exp;
    public int sdq;
    public int star;
    public int lv;
    public int masterExpAdd;
    public int heroExpAdd;
    /// <summary>
    /// Keyed by hid; Add throws if two hlt entries share one.
    /// </summary>
    public Dictionary<int, ResultHero> dicResultHero = new Dictionary<int, ResultHero>();

    public void ExplainData(string data)
    {
        ClearData();
        Dictionary<string, object> jsonRoot = Json.Deserialize(data) as Dictionary<string, object>;
        if(jsonRoot.ContainsKey("expMax"))
        {
            expMax = System.Convert.ToInt32(jsonRoot["expMax"]);
        }

        if(jsonRoot.ContainsKey("exp"))
        {
            exp = System.Convert.ToInt32(jsonRoot["exp"]);
        }
        if(jsonRoot.ContainsKey("sdq"))
        {
            sdq = System.Convert.ToInt32(jsonRoot["sdq"]);
        }
        if(jsonRoot.ContainsKey("star"))
        {
            star = System.Convert.ToInt32(jsonRoot["star"]);
        }
        if(jsonRoot.ContainsKey("lv"))
        {
            lv = System.Convert.ToInt32(jsonRoot["lv"]);
        }

        if(jsonRoot.ContainsKey("rwd"))
        {
            var jsonRwd = jsonRoot["rwd"] as List<object>;
            // Rewards are parsed only to sum amounts by type. Type 5 entries with num 30 and 20
            // give heroExpAdd 50, and other types add nothing.
            foreach(var jsonDataRwd in jsonRwd)
            {
                ResultReward rewardData = new ResultReward();
                var jsonRwdPair = jsonDataRwd as Dictionary<string, object>;
                rewardData.id = System.Convert.ToInt32(jsonRwdPair["id"]);
                rewardData.type = System.Convert.ToInt32(jsonRwdPair["type"]);
                rewardData.num = System.Convert.ToInt32(jsonRwdPair["num"]);
                rewardData.zh = System.Convert.ToInt32(jsonRwdPair["zh"]);
                //类型4为主角经验 5为英雄经验
                if(rewardData.type == 4)
                {
                    masterExpAdd += rewardData.num;
                }
                if(rewardData.type == 5)
                {
                    heroExpAdd += rewardData.num;
                }
            }
        }

        if(jsonRoot.ContainsKey("hlt"))
        {
            var jsonHlt = jsonRoot["hlt"] as List<object>;
            foreach(var jsonDataHlt in jsonHlt)
            {
                ResultHero heroData = new ResultHero();
                var jsonHltPair = jsonDataHlt as Dictionary<string, object>;
                heroData.expMax = System.Convert.ToInt32(jsonHltPair["expMax"]);
                heroData.exp = System.Convert.ToInt32(jsonHltPair["exp"]);
                heroData.hid = System.Convert.ToInt32(jsonHltPair["hid"]);
                
                heroData.heroName = System.Convert.ToString(jsonHltPair["name"]);
                heroData.lvup = System.Convert.ToInt32(jsonHltPair["lvup"]);
                heroData.lv = System.Convert.ToInt32(jsonHltPair["lv"]);
                dicResultHero.Add(heroData.hid, heroData);
            }
        }
    }

    public void ClearData()
    {
        dicResultHero.Clear();
        // Resetting here matters because masterExpAdd and heroExpAdd are added to with +=, not
        // assigned.
        expMax = 0; exp = 0; sdq = 0; star = 0; lv = 0;
        masterExpAdd = 0; heroExpAdd = 0;
    }
}
