/*
 * Parses a reply's emForm hero and master lists into RidingHeroData records and its em section
 * into a RigingPlayerData. ClearData runs first and puts fresh empty objects in place, so neither
 * playerData nor masterData is null after it.
 */
using System.Collections.Generic;

public class RidingHeroData : SelectHeroData
{
    public int hpRate; //hp百分比
}

public class TcpRidingHero : Singleton<TcpRidingHero>, IData
{
    public RigingPlayerData playerData;
    public RidingHeroData masterData;
    /// <summary>
    /// Keyed by hero id from heroLt; Add throws on a repeated id.
    /// </summary>
    public Dictionary<int, RidingHeroData> dicAllHero = new Dictionary<int, RidingHeroData>();
    public void ExplainData(string data)
    {
        ClearData();
        Dictionary<string, object> jsonRoot = Json.Deserialize(data) as Dictionary<string, object>;
        Dictionary<string, object> dicEmForm = jsonRoot["emForm"] as Dictionary<string, object>;
        Dictionary<string, object> dicAllhero = dicEmForm["heroLt"] as Dictionary<string, object>;
        foreach (string heroIdStr in dicAllhero.Keys)
        {
            var jsonHeroPair = dicAllhero[heroIdStr] as Dictionary<string, object>;
            int heroId = int.Parse(heroIdStr);
            dicAllHero.Add(heroId, ParseHeroData(heroId, jsonHeroPair));
        }
        
        var jsonMaster = dicEmForm["majestLt"] as Dictionary<string, object>;
        // masterData is overwritten on each pass, so only the last entry enumerated is kept. An
        // empty majestLt leaves the blank record from ClearData.
        foreach (string key in jsonMaster.Keys)
        {
            var jsonHeroPair = jsonMaster[key] as Dictionary<string, object>;
            int heroId = int.Parse(key);
            masterData = ParseHeroData(heroId, jsonHeroPair);
        }

        // lv, name, hdicon and zdl are all required in em.
        Dictionary<string, object> dicEm = jsonRoot["em"] as Dictionary<string, object>;
        playerData = new RigingPlayerData();
        playerData.lv = System.Convert.ToInt32(dicEm["lv"]);
        playerData.name = System.Convert.ToString(dicEm["name"]);
        playerData.hdicon = System.Convert.ToInt32(dicEm["hdicon"]);
        playerData.zdl = System.Convert.ToInt32(dicEm["zdl"]);
    }

    public void ClearData()
    {
        dicAllHero.Clear();
        playerData = new RigingPlayerData();
        masterData = new RidingHeroData();

    }

    /// <summary>
    /// Unlike TcpSelectHero's parse, cz is required here, while zdl and hprate stay 0 when absent.
    /// </summary>
    private RidingHeroData ParseHeroData(int heroId, Dictionary<string, object> jsonHero)
    {
        RidingHeroData heroData = new RidingHeroData();
        heroData.heroId = heroId;
        heroData.heroName = System.Convert.ToString(jsonHero["name"]);
        heroData.lv = System.Convert.ToInt32(jsonHero["lv"]);
        heroData.star = System.Convert.ToInt32(jsonHero["star"]);
        heroData.color = System.Convert.ToInt32(jsonHero["color"]);
        heroData.occur = System.Convert.ToInt32(jsonHero["occur"]);
        heroData.cz = System.Convert.ToInt32(jsonHero["cz"]);
        if(jsonHero.ContainsKey("zdl"))
        {
            heroData.zdl = System.Convert.ToInt32(jsonHero["zdl"]);            
        }   
        
        if(jsonHero.ContainsKey("hprate"))
        {
            heroData.hpRate = System.Convert.ToInt32(jsonHero["hprate"]);         
        }
        return heroData;
    }
}
