/*
 * Turns a JSON PK reply into stat records for both sides: the player's and the enemy's heroes and
 * masters, the enemy formation, optional saved hp and nq values per id, and a bonus rate.
 * ExplainData clears the maps first, then reads each section in turn through ParsePKHeroData,
 * ParsePKMasterData, GetEnemyForm and GetSaveData. Player heroes take their name, level and other
 * base fields from TcpSelectHero.instance.dicAllHero, so that reply must be parsed first. Enemy
 * heroes get only stats and their id. Most keys are read without a presence check, so a missing
 * one throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TcpPKHero : Singleton<TcpPKHero>, IData
{
    /// <summary>
    /// The reply gives a whole-number percent that is scaled here, so 25 becomes 0.25. ClearData
    /// does not reset it, so a reply without addRate keeps the previous value.
    /// </summary>
    public float addRate = 0;
    /// <summary>
    /// Keyed by hero id and rebuilt on each ExplainData; Add throws if the same id comes twice.
    /// </summary>
    public Dictionary<int, PKHeroData> dicPlayerCombatHero = new Dictionary<int, PKHeroData>();
    public Dictionary<int, PKHeroData> dicEnemyCombatHero = new Dictionary<int, PKHeroData>();
    /// <summary>
    /// Maps each emForm key, parsed as int, to its int value.
    /// </summary>
    public Dictionary<int, int> dicEnemyForm = new Dictionary<int, int>();
    /// <summary>
    /// Replaced with a new object on each parse rather than cleared.
    /// </summary>
    public PKMasterData playerMaster = new PKMasterData();
    public PKMasterData enemyMaster = new PKMasterData();

    /// <summary>
    /// Optional saved hp and nq per id, filled only when the reply has sHpnq.
    /// </summary>
    public Dictionary<int, HeroSaveData> dicPlayerSaveHero = new Dictionary<int, HeroSaveData>();
    public Dictionary<int, HeroSaveData> dicEnemySaveHero = new Dictionary<int, HeroSaveData>();

    public TcpPKHero()
    {
    }

    public void ExplainData(string data)
    {
        // Clearing first makes each reply replace the previous one's heroes, formation and save
        // maps instead of adding to them.
        ClearData();
        Dictionary<string, object> jsonRoot = Json.Deserialize(data) as Dictionary<string, object>;
        if(jsonRoot.ContainsKey("addRate"))
        {
            addRate = Convert.ToInt32(jsonRoot["addRate"]) / 100f;
        }

        var jsonSelf = jsonRoot["self"] as Dictionary<string, object>;

        var jsonEm = jsonRoot["em"] as Dictionary<string, object>;

        var jsonEmForm = jsonRoot["emForm"] as Dictionary<string, object>;
        GetEnemyForm(jsonEmForm);

		// emHpnq is read whenever sHpnq exists, so both must come together. When sHpnq is absent,
		// both save maps stay empty from ClearData.
		if (jsonRoot.ContainsKey("sHpnq"))
		{
			var jsonsHpnq = jsonRoot["sHpnq"] as Dictionary<string, object>;
			dicPlayerSaveHero = GetSaveData(jsonsHpnq);

			var jsonemHpnq = jsonRoot["emHpnq"] as Dictionary<string, object>;
			dicEnemySaveHero = GetSaveData(jsonemHpnq);
		}


        var jsonHeroLi = jsonSelf["heroLt"] as Dictionary<string, object>;
        foreach (string heroIdStr in jsonHeroLi.Keys)
        {
            var jsonHeroPair = jsonHeroLi[heroIdStr] as Dictionary<string, object>;
            var jsonHeroPro = jsonHeroPair["pro"] as Dictionary<string, object>;
            var jsonHeroSkill = jsonHeroPair["sk"] as Dictionary<string, object>;
            // Looks up the id in the hero list from TcpSelectHero; an id missing there throws
            // KeyNotFoundException.
            var heroData = ParsePKHeroData(TcpSelectHero.instance.dicAllHero[int.Parse(heroIdStr)], jsonHeroPro, jsonHeroSkill);
            dicPlayerCombatHero.Add(heroData.heroId, heroData);
        }
        var jsonMajestPair = jsonSelf["majest"] as Dictionary<string, object>;
        var jsonMajestPro = jsonMajestPair["pro"] as Dictionary<string, object>;
        var jsonMajestSkill = jsonMajestPair["sk"] as Dictionary<string, object>;
        playerMaster = ParsePKMasterData(jsonMajestPro, jsonMajestSkill);
        // ParsePKMasterData reads only stats and skills, so id and level are set here from the
        // majest entry.
        playerMaster.heroId = Convert.ToInt32(jsonMajestPair["heroId"]);
        playerMaster.lv = Convert.ToInt32(jsonMajestPair["lv"]);
        playerMaster.wingAttr = TcpTCHero.ParseAddAttr(jsonMajestPair, "wing");
        playerMaster.weaponAttr = TcpTCHero.ParseAddAttr(jsonMajestPair, "weapon");

        var jsonEmHeroLi = jsonEm["heroLt"] as Dictionary<string, object>;
        foreach (string heroIdStr in jsonEmHeroLi.Keys)
        {
            var jsonHeroPair = jsonEmHeroLi[heroIdStr] as Dictionary<string, object>;
            var jsonHeroPro = jsonHeroPair["pro"] as Dictionary<string, object>;
            var jsonHeroSkill = jsonHeroPair["sk"] as Dictionary<string, object>;
            // No base record exists for enemy heroes, so name, level, star and the rest stay at
            // defaults and only the id is set from the key.
            var heroData = ParsePKHeroData(null, jsonHeroPro, jsonHeroSkill);
            heroData.heroId = int.Parse(heroIdStr);
            dicEnemyCombatHero.Add(heroData.heroId, heroData);
        }
        var jsonEmMajestPair = jsonEm["majest"] as Dictionary<string, object>;
        var jsonEmMajestPro = jsonEmMajestPair["pro"] as Dictionary<string, object>;
        var jsonEmMajestSkill = jsonEmMajestPair["sk"] as Dictionary<string, object>;
        enemyMaster = ParsePKMasterData(jsonEmMajestPro, jsonEmMajestSkill);
        enemyMaster.wingAttr = TcpTCHero.ParseAddAttr(jsonEmMajestPair, "wing");
        enemyMaster.weaponAttr = TcpTCHero.ParseAddAttr(jsonEmMajestPair, "weapon");

        // The enemy master id is read from the reply, as for the player master.
        enemyMaster.heroId = Convert.ToInt32(jsonEmMajestPair["heroId"]);
        enemyMaster.lv = Convert.ToInt32(jsonEmMajestPair["lv"]);
    }

    /// <summary>
    /// Empties the hero, formation and save maps; addRate and both masters are left as they are.
    /// </summary>
    public void ClearData()
    {
        dicPlayerCombatHero.Clear();
        dicEnemyCombatHero.Clear();
        dicEnemyForm.Clear();

        dicPlayerSaveHero.Clear();
        dicEnemySaveHero.Clear();
    }

    /// <summary>
    /// Builds a PK hero by copying base fields from selectHeroData when one is given, then stats
    /// from dicJsonPro and skill levels from dicJsonSkill.
    /// </summary>
    private PKHeroData ParsePKHeroData(SelectHeroData selectHeroData, Dictionary<string, object> dicJsonPro, Dictionary<string, object> dicJsonSkill)
    {
        PKHeroData heroData = new PKHeroData();
        if(selectHeroData != null)
        {
            heroData.heroId = selectHeroData.heroId;
            heroData.heroName = selectHeroData.heroName;
            heroData.lv = selectHeroData.lv;
            heroData.star = selectHeroData.star;
            heroData.color = selectHeroData.color;
            heroData.cz = selectHeroData.cz;
            heroData.occur = selectHeroData.occur;
            heroData.zdl = selectHeroData.zdl;
        }
        
        // defense is a float but goes through ToInt32, so any fraction in the reply is lost. The
        // reply keys eva and toughness feed evade and tenacity.
        heroData.defense = Convert.ToInt32(dicJsonPro["defense"]);
        heroData.hp = Convert.ToInt32(dicJsonPro["hp"]);
        heroData.hit = Convert.ToSingle(dicJsonPro["hit"]);
        heroData.speed = Convert.ToSingle(dicJsonPro["speed"]);
        heroData.guard = Convert.ToSingle(dicJsonPro["guard"]);
        heroData.crit = Convert.ToSingle(dicJsonPro["crit"]);
        heroData.rang = Convert.ToInt32(dicJsonPro["rang"]);
        heroData.evade = Convert.ToSingle(dicJsonPro["eva"]);
        heroData.kill = Convert.ToInt32(dicJsonPro["kill"]);
        heroData.tenacity = Convert.ToSingle(dicJsonPro["toughness"]);
        heroData.attack = Convert.ToInt32(dicJsonPro["attack"]);

        // Each skill code key becomes an int mapped to its level entry. The indexer lets a later
        // key that parses to the same int overwrite the earlier one.
        heroData.dicSkillLevel = new Dictionary<int, int>();
        foreach (string skillCodeStr in dicJsonSkill.Keys)
        {
            var jsonSkillPair = dicJsonSkill[skillCodeStr] as Dictionary<string, object>;
            heroData.dicSkillLevel[Convert.ToInt32(skillCodeStr)] = Convert.ToInt32(jsonSkillPair["level"]);
        }

        return heroData;
    }

     /// <summary>
     /// Same stat and skill parse as ParsePKHeroData but with no base record, so heroId, lv and the
     /// add-ons are set by the caller.
     /// </summary>
     private PKMasterData ParsePKMasterData(Dictionary<string, object> dicJsonPro, Dictionary<string, object> dicJsonSkill)
    {
        PKMasterData masterData = new PKMasterData();
        masterData.defense = Convert.ToInt32(dicJsonPro["defense"]);
        masterData.hp = Convert.ToInt32(dicJsonPro["hp"]);
        masterData.hit = Convert.ToSingle(dicJsonPro["hit"]);
        masterData.speed = Convert.ToSingle(dicJsonPro["speed"]);
        masterData.guard = Convert.ToSingle(dicJsonPro["guard"]);
        masterData.crit = Convert.ToSingle(dicJsonPro["crit"]);
        masterData.rang = Convert.ToInt32(dicJsonPro["rang"]);
        masterData.evade = Convert.ToSingle(dicJsonPro["eva"]);
        masterData.kill = Convert.ToInt32(dicJsonPro["kill"]);
        masterData.tenacity = Convert.ToSingle(dicJsonPro["toughness"]);
        masterData.attack = Convert.ToInt32(dicJsonPro["attack"]);
        masterData.dicSkillLevel = new Dictionary<int, int>();
        foreach (string skillCodeStr in dicJsonSkill.Keys)
        {
            var jsonSkillPair = dicJsonSkill[skillCodeStr] as Dictionary<string, object>;
            masterData.dicSkillLevel[Convert.ToInt32(skillCodeStr)] = Convert.ToInt32(jsonSkillPair["level"]);
        }
        return masterData;
    }

    /// <summary>
    /// Copies each formation entry into dicEnemyForm, with the key parsed by int.Parse and the
    /// value by Convert.ToInt32; a non-numeric key throws.
    /// </summary>
    private void GetEnemyForm(Dictionary<string, object> dicForm)
    {
        foreach (var playerFormPair in dicForm)
        {
            dicEnemyForm.Add(int.Parse(playerFormPair.Key), Convert.ToInt32(playerFormPair.Value));
        }
    }


	/// <summary>
	/// Builds a fresh map from id to saved values. For example, key "3" with hp 120 and nq 40
	/// becomes entry 3, and every entry must have both fields.
	/// </summary>
	Dictionary<int, HeroSaveData> GetSaveData(Dictionary<string, object> dicRoot)
	{
		Dictionary<int, HeroSaveData> dicTemp = new Dictionary<int, HeroSaveData>();
		foreach (string keyStr in dicRoot.Keys)
		{
			Dictionary<string, object> jsonMonsterPair = dicRoot[keyStr] as Dictionary<string, object>;
            HeroSaveData heroData = new HeroSaveData();
			heroData.hp = Convert.ToInt32(jsonMonsterPair["hp"]);
			heroData.nq = Convert.ToInt32(jsonMonsterPair["nq"]);

			int id = int.Parse(keyStr);
			dicTemp.Add(id, heroData);
        }
        return dicTemp;
	}
}
