/*
 * Defines the base hero record used across the other parsers and parses the hero list reply into
 * it. ExplainData clears all three maps, then fills dicAllHero from heroLt, dicAllMaster from
 * majestLt and, when present, dicAllHeroHpPercent from heroHp. TcpPKHero looks up player heroes in
 * dicAllHero, so this reply has to be parsed before a PK reply.
 */
using System;
using System.Collections.Generic;

public class SelectHeroData : IComparable
{
    public int heroId;
    public string heroName;
    public int lv;
    public int star;
    public int color;
    public int cz;
    public int occur;
    public int zdl;

    /// <summary>
    /// Orders by zdl ascending, so 300 sorts before 500. The target is cast with as, so an argument
    /// that is not a SelectHeroData gives null and throws when other.zdl is read.
    /// </summary>
    public int CompareTo(object target)
    {
        SelectHeroData other = target as SelectHeroData;
        return this.zdl.CompareTo(other.zdl);
    }
}

public class TcpSelectHero : Singleton<TcpSelectHero>, IData
{
    public Dictionary<int, SelectHeroData> dicAllHero = new Dictionary<int, SelectHeroData>();
    public Dictionary<int, SelectHeroData> dicAllMaster = new Dictionary<int, SelectHeroData>();
    /// <summary>
    /// Maps hero id to the heroHp value as given; left empty when heroHp is absent.
    /// </summary>
    public Dictionary<int, int> dicAllHeroHpPercent = new Dictionary<int, int>();
    public void ExplainData(string data)
    {
        ClearData();
        Dictionary<string, object> jsonRoot = Json.Deserialize(data) as Dictionary<string, object>;
        // heroLt and majestLt are required; a missing one throws KeyNotFoundException.
        var jsonHeroLi = jsonRoot["heroLt"] as Dictionary<string, object>;
        foreach (string heroIdStr in jsonHeroLi.Keys)
        {
            var jsonHeroPair = jsonHeroLi[heroIdStr] as Dictionary<string, object>;
            int heroId = int.Parse(heroIdStr);
            dicAllHero.Add(heroId, ParseHeroData(heroId, jsonHeroPair));
        }
        var jsonMasterLi = jsonRoot["majestLt"] as Dictionary<string, object>;
        foreach (string heroIdStr in jsonMasterLi.Keys)
        {
            var jsonMasterPair = jsonMasterLi[heroIdStr] as Dictionary<string, object>;
            int heroId = int.Parse(heroIdStr);
            dicAllMaster.Add(heroId, ParseHeroData(heroId, jsonMasterPair));
        }
        if (jsonRoot.ContainsKey("heroHp"))
        {
            var jsonHeroHp = jsonRoot["heroHp"] as Dictionary<string, object>;
            foreach (string heroIdStr in jsonHeroHp.Keys)
            {
                int heroId = int.Parse(heroIdStr);
                int heroHp = Convert.ToInt32(jsonHeroHp[heroIdStr]);
                dicAllHeroHpPercent.Add(heroId, heroHp);
            }
        }
    }

    public void ClearData()
    {
        dicAllHero.Clear();
        dicAllMaster.Clear();
        dicAllHeroHpPercent.Clear();
    }

    /// <summary>
    /// name, lv, star, color and occur are required; cz and zdl default to 0 when absent.
    /// </summary>
    private SelectHeroData ParseHeroData(int heroId, Dictionary<string, object> jsonHero)
    {
        SelectHeroData heroData = new SelectHeroData();
        heroData.heroId = heroId;
        heroData.heroName = System.Convert.ToString(jsonHero["name"]);
        heroData.lv = System.Convert.ToInt32(jsonHero["lv"]);
        heroData.star = System.Convert.ToInt32(jsonHero["star"]);
        heroData.color = System.Convert.ToInt32(jsonHero["color"]);
        heroData.occur = System.Convert.ToInt32(jsonHero["occur"]);
        if(jsonHero.ContainsKey("cz"))
        {
            heroData.cz = System.Convert.ToInt32(jsonHero["cz"]);
        }
        if(jsonHero.ContainsKey("zdl"))
        {
            heroData.zdl = System.Convert.ToInt32(jsonHero["zdl"]);
        }        
        return heroData;
    }
}
