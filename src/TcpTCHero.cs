/*
 * Turns JSON payloads into combat hero records, stored in three dictionaries keyed by hero id.
 * ExplainData clears all three dictionaries. It then fills dicCombatHero from "heroLt", using base
 * records from TcpSelectHero, and fills dicCombatMaster with the single "majest" entry.
 * ExplainExterHero fills dicCombatHelpHero on its own, building its base records from "heroBaseLt"
 * in the same payload. Both paths share ParseHeroData for stats and skill levels. Because
 * ClearData also empties dicCombatHelpHero, calling ExplainData after ExplainExterHero discards
 * the help heroes.
 */
using System.Collections.Generic;

public class TcpTCHero : Singleton<TcpTCHero>, IData
{
    /// <summary>
    /// Holds the id of the master from the last ExplainData call; ClearData does not reset it.
    /// </summary>
    public int masterId;
    public Dictionary<int, TCHeroData> dicCombatHero = new Dictionary<int, TCHeroData>();
    public Dictionary<int, TCHeroData> dicCombatMaster = new Dictionary<int, TCHeroData>();
    public Dictionary<int, TCHeroData> dicCombatHelpHero = new Dictionary<int, TCHeroData>();

    /// <summary>
    /// Clears first so a repeated call replaces the data instead of hitting duplicate keys in Add.
    /// A hero id missing from TcpSelectHero's dicAllHero makes the indexer throw
    /// KeyNotFoundException.
    /// </summary>
    public void ExplainData(string data)
    {
        ClearData();
        Dictionary<string, object> dic = Json.Deserialize(data) as Dictionary<string, object>;
        Dictionary<string, object> dicHero = dic["heroLt"] as Dictionary<string, object>;
        foreach (string key in dicHero.Keys)
        {
            Dictionary<string, object> jsonHero = dicHero[key] as Dictionary<string, object>;
            int heroId = int.Parse(key);
            SelectHeroData selectHeroData = Singleton<TcpSelectHero>.instance.dicAllHero[heroId];
            dicCombatHero.Add(heroId, ParseHeroData(selectHeroData, jsonHero));
        }
        Dictionary<string, object> jsonMaster = dic["majest"] as Dictionary<string, object>;
        // This local shadows the field, which is only assigned at the end once parsing has
        // succeeded.
        int masterId = System.Convert.ToInt32(jsonMaster["heroId"]);
        SelectHeroData selectMasterData = Singleton<TcpSelectHero>.instance.dicAllMaster[masterId];
        TCHeroData tCMaster = ParseHeroData(selectMasterData, jsonMaster);
        // Only the master gets wing and weapon attributes; ordinary heroes leave these fields at
        // their defaults.
        tCMaster.wingAttr = ParseAddAttr(jsonMaster, "wing");
        tCMaster.weaponAttr = ParseAddAttr(jsonMaster, "weapon");
        dicCombatMaster.Add(masterId, tCMaster);
        this.masterId = masterId;
    }

    public void ClearData()
    {
        dicCombatHero.Clear();
        dicCombatMaster.Clear();
        dicCombatHelpHero.Clear();
    }

    /// <summary>
    /// Identity fields come from the base record when it is non-null, while stats always come from
    /// the "pro" object. Two JSON keys differ from the field names: "eva" fills evade and
    /// "toughness" fills tenacity. Skill levels are read from "sk", keyed by skill id; for example
    /// "sk": {"3": {"level": 2}} gives dicSkillLevel[3] = 2.
    /// </summary>
    private TCHeroData ParseHeroData(SelectHeroData selectHeroData, Dictionary<string, object> jsonHero)
    {
        TCHeroData tCHero = new TCHeroData();
        if (selectHeroData != null)
        {
            tCHero.heroId = selectHeroData.heroId;
            tCHero.heroName = selectHeroData.heroName;
            tCHero.lv = selectHeroData.lv;
            tCHero.star = selectHeroData.star;
            tCHero.color = selectHeroData.color;
            tCHero.cz = selectHeroData.cz;
            tCHero.occur = selectHeroData.occur;
            tCHero.zdl = selectHeroData.zdl;
        }
        Dictionary<string, object> pro = jsonHero["pro"] as Dictionary<string, object>;
        tCHero.defense = System.Convert.ToInt32(pro["defense"]);
        tCHero.hp = System.Convert.ToInt32(pro["hp"]);
        tCHero.hit = System.Convert.ToSingle(pro["hit"]);
        tCHero.speed = System.Convert.ToSingle(pro["speed"]);
        tCHero.guard = System.Convert.ToSingle(pro["guard"]);
        tCHero.crit = System.Convert.ToSingle(pro["crit"]);
        tCHero.rang = System.Convert.ToInt32(pro["rang"]);
        tCHero.evade = System.Convert.ToSingle(pro["eva"]);
        tCHero.kill = System.Convert.ToInt32(pro["kill"]);
        tCHero.tenacity = System.Convert.ToSingle(pro["toughness"]);
        tCHero.attack = System.Convert.ToInt32(pro["attack"]);
        tCHero.dicSkillLevel = new Dictionary<int, int>();
        Dictionary<string, object> dicSkillLv = jsonHero["sk"] as Dictionary<string, object>;
        foreach (string key in dicSkillLv.Keys)
        {
            Dictionary<string, object> jsonSkLv = dicSkillLv[key] as Dictionary<string, object>;
            tCHero.dicSkillLevel[System.Convert.ToInt32(key)] = System.Convert.ToInt32(jsonSkLv["level"]);
        }
        return tCHero;
    }

    /// <summary>
    /// Reads id and color from the nested object under the given key, such as "wing" or "weapon".
    /// </summary>
    public static HeroAddAttr ParseAddAttr(Dictionary<string, object> jsonHero, string key)
    {
        HeroAddAttr tCAdd;
        tCAdd = new HeroAddAttr();
        var json = jsonHero[key] as Dictionary<string, object>;
        tCAdd.id = System.Convert.ToInt32(json["id"]);
        tCAdd.color = System.Convert.ToInt32(json["color"]);
        return tCAdd;
    }

    public void ExplainExterHero(string data)
    {
        // When the guide wave is past 10, the method returns without clearing, so earlier help
        // heroes stay in place.
        if (TFGuideManager.guideWave > 10)
        {
            return;
        }
        dicCombatHelpHero.Clear();
        Dictionary<string, object> dic = Json.Deserialize(data) as Dictionary<string, object>;
        // The first pass collects base records so the second pass can look them up by id. A hero
        // in "heroLt" with no "heroBaseLt" entry throws KeyNotFoundException.
        Dictionary<int, SelectHeroData> dicBaseHero = new Dictionary<int, SelectHeroData>();
        Dictionary<string, object> dicBaseData = dic["heroBaseLt"] as Dictionary<string, object>;
        foreach (string key in dicBaseData.Keys)
        {
            Dictionary<string, object> jsonHero = dicBaseData[key] as Dictionary<string, object>;
            int heroId = int.Parse(key);
            dicBaseHero.Add(heroId, ParseHeroData(heroId, jsonHero));
        }

        Dictionary<string, object> dicHero = dic["heroLt"] as Dictionary<string, object>;
        foreach (string key in dicHero.Keys)
        {
            Dictionary<string, object> jsonHero = dicHero[key] as Dictionary<string, object>;
            int heroId = int.Parse(key);
            // Wave 1 keeps only 1004, and wave 2 keeps 1004 and 1040. In any other wave, maps 1
            // and 2 keep only 1016 and all other maps keep every hero.
            if (TFGuideManager.guideWave == 1)          //测试1只需要1004
            {
                if (heroId != 1004) continue;
            }
            else if (TFGuideManager.guideWave == 2)     //测试2需要1004和1040
            {
                if (heroId != 1004 && heroId != 1040) continue;
            }
            else if ((TFMapLevelPanel.curMapId == 1
                || TFMapLevelPanel.curMapId == 2)
                && heroId != 1016)
            {
                continue;
            }
            dicCombatHelpHero.Add(heroId, ParseHeroData(dicBaseHero[heroId], jsonHero));
        }
    }

    /// <summary>
    /// Builds a base record straight from JSON; "cz" and "zdl" are optional and stay at their
    /// defaults when absent.
    /// </summary>
    private SelectHeroData ParseHeroData(int heroId, Dictionary<string, object> jsonHero)
    {
        SelectHeroData data = new SelectHeroData();
        data.heroId = heroId;
        data.heroName = System.Convert.ToString(jsonHero["name"]);
        data.lv = System.Convert.ToInt32(jsonHero["lv"]);
        data.star = System.Convert.ToInt32(jsonHero["star"]);
        data.color = System.Convert.ToInt32(jsonHero["color"]);
        data.occur = System.Convert.ToInt32(jsonHero["occur"]);
        if (jsonHero.ContainsKey("cz"))
            data.cz = System.Convert.ToInt32(jsonHero["cz"]);
        if (jsonHero.ContainsKey("zdl"))
            data.zdl = System.Convert.ToInt32(jsonHero["zdl"]);
        return data;
    }
}
