/*
 * Turns JSON message strings into the game's data objects and either returns them or stores them
 * in singleton managers such as XHBackPackDataManage, XHHeroDataManage, XHMasterDataManage,
 * XHChatDataManage and XHArenaDataManager. The entry points take a message string, deserialize it
 * with Json.Deserialize and cast the root to a string-keyed dictionary. They then read fixed keys
 * and hand each element to a small private mapper that builds one typed object through Convert
 * calls. Many entry points clear the target manager first and then add entries in message order,
 * sorting or merging only after every entry is stored. Keys are mostly read without a check, so a
 * missing key throws KeyNotFoundException, and a value of the wrong shape makes the "as" cast give
 * null, which throws on its next use.
 */
using System;
using System.Collections.Generic;

public class XHParsJsonData
{
    private void ParseJson(string jsonData)
    {
    }

    /// <summary>
    /// Clears the backpack before parsing, then saves one XHBackpackServer per element of the root
    /// "pack" array, in array order. "pack" is read at the root, so the string passed in must
    /// already be the inner data object rather than the full reply shown in the sample. Because
    /// clearing comes first, an exception on a later entry leaves the backpack holding only the
    /// entries saved before it.
    /// </summary>
    public static void ParseBackpackData(string mesg)
    {
        //{"result":0,"data":{"pack":[{"istr":null,"seq":1004,"gdId":10001,"type":1,"num":3,"lv":3,"exp":0,"st":0}]}}
        XHBackPackDataManage.Instance.ClearBack();
        Dictionary<string, object> userData = Json.Deserialize(mesg) as Dictionary<string, object>;
        List<object> packList = userData["pack"] as List<object>;
        int count = packList.Count;
        for (int i = 0; i < count; i++)
        {
            // userData is reused as the cursor for each array element; an element that is not an
            // object reaches the mapper as null and throws on its first key.
            userData = packList[i] as Dictionary<string, object>;
            XHBackPackDataManage.Instance.SaveServerData(BackpackServerData(userData));
        }
    }

    /// <summary>
    /// Maps one backpack entry and needs every listed key: "gdId" becomes gdId, "type" becomes
    /// typeId and "st" becomes part, and Convert.ToInt32 gives 0 for a JSON null. The sample entry
    /// {"seq":1004,"gdId":10001,"type":1,"num":3,"lv":3,"exp":0,"st":0} yields gdId 10001, typeId
    /// 1, seq 1004, lv 3, num 3, exp 0, part 0. MasterAitifactStar reuses it for "zb" entries.
    /// </summary>
    static private XHBackpackServer BackpackServerData(Dictionary<string, object> data)
    {
        XHBackpackServer id = new XHBackpackServer()
        {
            gdId = Convert.ToInt32(data["gdId"]),
            typeId = Convert.ToInt32(data["type"]),
            seq = Convert.ToInt32(data["seq"]),
            lv = Convert.ToInt32(data["lv"]),
            num = Convert.ToInt32(data["num"]),
            exp = Convert.ToInt32(data["exp"]),
            part = Convert.ToInt32(data["st"])
        };
        return id;
    }

    /// <summary>
    /// Reads the "rwd" array from the root and delegates to the list overload;
    /// ParseTrialTowerRewardData differs only in reading "rwdLt".
    /// </summary>
    public static Dictionary<int, List<XHItemSingle>> ParseRewardData(string mesg)
    {
        Dictionary<string, object> userData = Json.Deserialize(mesg) as Dictionary<string, object>;
        List<object> reward = userData["rwd"] as List<object>;
        return ParseRewardData(reward);
    }

    public static Dictionary<int, List<XHItemSingle>> ParseTrialTowerRewardData(string mesg)
    {
        Dictionary<string, object> userData = Json.Deserialize(mesg) as Dictionary<string, object>;
        List<object> reward = userData["rwdLt"] as List<object>;
        return ParseRewardData(reward);
    }

    /// <summary>
    /// Builds a dictionary keyed by position in the outer array, each value holding the items of
    /// the inner array at that position. For the sample [[{"id":10001,"type":1,"num":5}],[]] the
    /// result is {0: [one item], 1: []}, so an empty inner array still gets a key with an empty
    /// list. Each outer element must be an array and each inner element an object with "id",
    /// "type", "num" and "zh".
    /// </summary>
    public static Dictionary<int, List<XHItemSingle>> ParseRewardData(List<object> reward)
    {
        //{"result":0,"data":{"rwd":[[{"id":10001,"type":1,"num":5}],[]]}}
        Dictionary<int, List<XHItemSingle>> list = new Dictionary<int, List<XHItemSingle>>();
        int count = reward.Count;
        int count1 = 0;
        Dictionary<string, object> newReward = new Dictionary<string, object>();
        for (int i = 0; i < count; i++)
        {
            // Keys are added only here and i rises by one each pass, so key i is always new and
            // its list exists before the scan below.
            if (!list.ContainsKey(i))
            {
                List<XHItemSingle> rewardList = new List<XHItemSingle>();
                list.Add(i, rewardList);
            }
            // Only the entry whose key equals i, the one just added, is filled; earlier entries
            // are passed over, and the dictionary itself is not modified during this enumeration.
            foreach (KeyValuePair<int, List<XHItemSingle>> item in list)
            {
                if (i == item.Key)
                {
                    List<object> newone = reward[i] as List<object>;
                    count1 = newone.Count;
                    for (int j = 0; j < count1; j++)
                    {
                        newReward = newone[j] as Dictionary<string, object>;
                        item.Value.Add(RewardSingleData(newReward));
                    }
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Maps "id" to itemId, "type" to typeId, "num" to count and "zh" to conver; all four keys must
    /// be present.
    /// </summary>
    static private XHItemSingle RewardSingleData(Dictionary<string, object> data)
    {
        XHItemSingle id = new XHItemSingle()
        {
            itemId = Convert.ToInt32(data["id"]),
            typeId = Convert.ToInt32(data["type"]),
            count = Convert.ToInt32(data["num"]),
            conver = Convert.ToInt32(data["zh"])
        };
        return id;
    }

    /// <summary>
    /// Unlike ParseBackpackData this returns the parsed entries instead of saving them, and maps
    /// them with RewardData, which reads "id" rather than "gdId". Elements of "rwd" are read in
    /// order and each must be an object.
    /// </summary>
    public static List<XHBackpackServer> ParseUpdateBackpackData(string mesg)
    {
        //{"result":0,"data":{"rwd":[{"istr":"[REQUEST.DATABASE INSERT:PACKAGE][] OK.","seq":993,"id":99091,"type":9,"num":1205}]}}
        List<XHBackpackServer> list = new List<XHBackpackServer>();
        Dictionary<string, object> userData = Json.Deserialize(mesg) as Dictionary<string, object>;
        List<object> rewardList = userData["rwd"] as List<object>;
        int count = rewardList.Count;
        for (int i = 0; i < count; i++)
        {
            userData = rewardList[i] as Dictionary<string, object>;
            list.Add(RewardData(userData));
        }
        return list;
    }

    /// <summary>
    /// Only gdId, typeId, num and heroConver are set; seq, lv, exp and part are not assigned here
    /// even when the entry carries "seq". The sample {"seq":993,"id":99091,"type":9,"num":1205}
    /// gives gdId 99091, typeId 9, num 1205, with heroConver taken from "zh", which must be
    /// present.
    /// </summary>
    static private XHBackpackServer RewardData(Dictionary<string, object> data)
    {
        XHBackpackServer id = new XHBackpackServer()
        {
            gdId = Convert.ToInt32(data["id"]),
            typeId = Convert.ToInt32(data["type"]),
            num = Convert.ToInt32(data["num"]),
            heroConver = Convert.ToInt32(data["zh"])
        };
        return id;
    }

    /// <summary>
    /// Clears the upgrade manager, saves one XHHeroUpgrade per "hulLt" element, and sorts only
    /// after every entry is saved, so SortHero sees the complete set. An empty "hulLt" leaves the
    /// manager cleared and then sorted with nothing in it.
    /// </summary>
    public static void ParseHeroUpgrade(string mesg)
    {
        XHHeroUpgradeDataManager.Instance.Clear();
        Dictionary<string, object> userData = Json.Deserialize(mesg) as Dictionary<string, object>;
        List<object> hulList = userData["hulLt"] as List<object>;
        int count = hulList.Count;
        for (int i = 0; i < count; i++)
        {
            userData = hulList[i] as Dictionary<string, object>;
            XHHeroUpgrade heroUpgrade = new XHHeroUpgrade();
            heroUpgrade.heroId = Convert.ToInt32(userData["heroId"]);
            heroUpgrade.color = Convert.ToInt32(userData["color"]);
            heroUpgrade.star = Convert.ToInt32(userData["star"]);
            heroUpgrade.lv = Convert.ToInt32(userData["lv"]);
            heroUpgrade.exp = Convert.ToInt32(userData["exp"]);
            XHHeroUpgradeDataManager.Instance.SaveHeroData(heroUpgrade);
        }
        XHHeroUpgradeDataManager.Instance.SortHero();
    }

    /// <summary>
    /// Targets the hero or the master manager, chosen by type, in a fixed order: clear, then save
    /// the "hlLt" entries with state 2, the "hlableLt" entries with state 1, and each "hulLt" entry
    /// built by GetHeroData. Only after all lists are stored does it finish. Heroes are merged
    /// through HeroServerDataIntergra, while masters get their attribute object by parsing the same
    /// message again through GetSignleHeroAttribute. All three arrays must be present.
    /// </summary>
    public static void ParseHeroData(string mesg, XHRoleType type)
    {
        //{"result":0,"data":{"hlLt":[{"heroId":1012,"sNum":0,"nNum":0}],"hlableLt":[{"heroId":1005,"sNum":10,"nNum":0},{"heroId":1009,"sNum":10,"nNum":0},{"heroId":1001,"sNum":10,"nNum":0},{"heroId":1012,"sNum":10,"nNum":0}]}}
        if (type == XHRoleType.Hero)
        {
            XHHeroDataManage.Instance.ClearList();
        }
        else
        {
            XHMasterDataManage.Instance.ClearList();
        }
        Dictionary<string, object> userData = Json.Deserialize(mesg) as Dictionary<string, object>;
        List<object> hlList = userData["hlLt"] as List<object>;
        List<object> hlableLt = userData["hlableLt"] as List<object>;
        // The state argument picks the target inside HeroData: for heroes 1 goes to the hlable
        // list and anything else to the hlLt list; for masters it is passed to SaveActivateMaster
        // unchanged.
        HeroData(hlList, 2, type);
        HeroData(hlableLt, 1, type);

        List<object> clvList = userData["hulLt"] as List<object>;
        int count = clvList.Count;
        for (int i = 0; i < count; i++)
        {
            userData = clvList[i] as Dictionary<string, object>;
            XHHeroServer data = GetHeroData(userData, type);
            if (type == XHRoleType.Hero)
            {
                XHHeroDataManage.Instance.SaveHeroData(data);
            }
            else
            {
                XHMasterDataManage.Instance.SaveReceievedMaster(data);
            }
        }

        if (type == XHRoleType.Hero)
        {
            XHHeroDataManage.Instance.HeroServerDataIntergra();
        }
        else
        {
            // With model Master, GetSignleHeroAttribute reads the root "hi" object, its
            // "majestyId", "weapon", "wing" and "towSkill", so a master message must carry all of
            // these besides the arrays above.
            XHMasterDataManage.Instance.masterAttribute = GetSignleHeroAttribute(mesg, XHHeroModel.Master, type);
        }
    }

    /// <summary>
    /// Reads the id from "heroId" for heroes and from "majestyId" for masters, plus "sNum" and
    /// "nNum". For heroes, state 2 and any value other than 1 are handled alike by
    /// SaveHlLtListData.
    /// </summary>
    static public void HeroData(List<object> pack, int state, XHRoleType type)
    {
        int count = pack.Count;
        for (int i = 0; i < count; i++)
        {
            Dictionary<string, object> dict = pack[i] as Dictionary<string, object>;
            XHIsActivateHero id = new XHIsActivateHero();
            if (type == XHRoleType.Hero)
            {
                id.heroId = Convert.ToInt32(dict["heroId"]);
            }
            else
            {
                id.heroId = Convert.ToInt32(dict["majestyId"]);
            }
            id.sNum = Convert.ToInt32(dict["sNum"]);
            id.nNum = Convert.ToInt32(dict["nNum"]);
            if (type == XHRoleType.Hero)
            {
                if (state == 1)
                {
                    XHHeroDataManage.Instance.SaveHlabeltListData(id);
                }
                else
                {
                    XHHeroDataManage.Instance.SaveHlLtListData(id);
                }
            }
            else
            {
                XHMasterDataManage.Instance.SaveActivateMaster(id, state);
            }
        }
    }

    /// <summary>
    /// Builds XHHeroServer from the id key matching type, "color", "star", "lv" and the "eq"
    /// object. Equipment keys are read as "1" up to the number of entries in "eq", so they must run
    /// consecutively from 1: six entries read "1" to "6", while entries {"1":..,"3":..} make the
    /// lookup of "2" throw. Only a "flag" of 0 leads to reading "ev"."eqId"; any other flag records
    /// just part and state.
    /// </summary>
    public static XHHeroServer GetHeroData(Dictionary<string, object> data, XHRoleType type)
    {
        XHHeroServer id = new XHHeroServer();
        if (type == XHRoleType.Hero)
        {
            id.heroId = Convert.ToInt32(data["heroId"]);
        }
        else
        {
            id.heroId = Convert.ToInt32(data["majestyId"]);
        }
        id.color = Convert.ToInt32(data["color"]);
        id.star = Convert.ToInt32(data["star"]);
        id.lv = Convert.ToInt32(data["lv"]);
        // data is reassigned to the "eq" object here, so every root field has to be read before
        // this line.
        data = data["eq"] as Dictionary<string, object>;
        for (int i = 0; i < data.Count; i++)
        {
            Dictionary<string, object> equip = data[(i + 1).ToString()] as Dictionary<string, object>;
            XHHeroServerWearEquip wearEquip = new XHHeroServerWearEquip();
            wearEquip.eqPart = i + 1;
            wearEquip.eqState = Convert.ToInt32(equip["flag"]);
            if (wearEquip.eqState == 0)
            {
                equip = equip["ev"] as Dictionary<string, object>;
                wearEquip.eqId = Convert.ToInt32(equip["eqId"]);
            }
            id.wearEquipList.Add(wearEquip);
        }
        return id;
    }

    /// <summary>
    /// Builds XHHeroAttribute from one hero or master object. model decides which root key holds it
    /// and which extra sections are read; type decides the id key and the config lookup. Unlock
    /// reads "heroInfo" and skips stars, "sNum", "nNum", "exp" and "lvExp"; SingSkill and Master
    /// also read tower skills. Side effects land in managers: heroes refill heroStarInfoList, and
    /// masters overwrite the master weapon and wing.
    /// </summary>
    public static XHHeroAttribute GetSignleHeroAttribute(string mesg, XHHeroModel model, XHRoleType type)
    {
        //英雄属性
        //{"result":0,"data":{"hi":{"heroId":1011,"color":1,"star":1,"level":1,"exp":0,"eq":{"1":{"flag":1},"2":{"flag":1},"3":{"flag":1},"4":{"flag":1},"5":{"flag":1},"6":{"flag":1}}}}}
        Dictionary<string, object> heroData = Json.Deserialize(mesg) as Dictionary<string, object>;
        Dictionary<string, object> newHeroData = new Dictionary<string, object>();
        Dictionary<string, object> newHeroSkill = new Dictionary<string, object>();
        // With the second test this condition reduces to model != Unlock: any model other than Unlock
        // reads "hi", and Unlock reads "heroInfo".
        if (model != XHHeroModel.Unlock || model == XHHeroModel.Master)
        {
            newHeroData = heroData["hi"] as Dictionary<string, object>;
        }
        else
        {
            newHeroData = heroData["heroInfo"] as Dictionary<string, object>;
        }
        XHHeroAttribute heroArr = new XHHeroAttribute();
        XHHeroXMLAttribute heroXml = new XHHeroXMLAttribute();
        if (type == XHRoleType.Hero)
        {
            // heroArr.heroXml carries only the parsed id at this point; further down it is
            // replaced by the record looked up with that id.
            heroArr.heroXml.heroID = Convert.ToInt32(newHeroData["heroId"]);
            heroXml = XHHeroXMLDataManage.Instance.GetHeroDataByHeroID(heroArr.heroXml.heroID);
            // Star entries ("xz") are read only for models other than Unlock, and the shared
            // heroStarInfoList is cleared first, so it always holds the stars of the last hero
            // parsed here.
            if (model != XHHeroModel.Unlock)
            {
                XHHeroDataManage.Instance.heroStarInfoList.Clear();
                heroData = newHeroData["xz"] as Dictionary<string, object>;
                foreach (KeyValuePair<string, object> item in heroData)
                {
                    newHeroSkill = heroData[item.Key] as Dictionary<string, object>;
                    XHStarInfo data = new XHStarInfo();
                    data.heroId = heroArr.heroXml.heroID;
                    // Each "xz" key is a star id written as a decimal string and its value is the
                    // level, so {"2":5} gives starId 2 and starLv 5; a key that is not an integer
                    // makes int.Parse throw FormatException.
                    data.starId = int.Parse(item.Key);
                    data.starLv = Convert.ToInt32(item.Value);
                    XHHeroDataManage.Instance.heroStarInfoList.Add(data);
                }
            }
        }
        else
        {
            // Masters use "majestyId" and the master config, and also push "weapon" into the
            // master weapon and the "wing" object into the master wing data.
            heroArr.heroXml.heroID = Convert.ToInt32(newHeroData["majestyId"]);
            heroXml = XHMasterXmlDataManage.Instance.GetMasterDataById(heroArr.heroXml.heroID);
            UpdateWeap(newHeroData);
            UpdateMasterWingData(newHeroData, "wing");
        }
        // Color, level and star below are written onto this looked-up record rather than onto the
        // default one created with heroArr.
        heroArr.heroXml = heroXml;
        // "sNum", "nNum", "exp" and "lvExp" are required for every model except Unlock.
        if (model != XHHeroModel.Unlock)
        {
            heroArr.sNum = Convert.ToInt32(newHeroData["sNum"]);
            heroArr.nNum = Convert.ToInt32(newHeroData["nNum"]);
            heroArr.heroExp = Convert.ToInt32(newHeroData["exp"]);
            heroArr.heroNextExp = Convert.ToInt32(newHeroData["lvExp"]);
        }
        heroArr.heroXml.heroColor = Convert.ToInt32(newHeroData["color"]);
        heroArr.heroXml.heroLevel = Convert.ToInt32(newHeroData["lv"]);
        heroArr.star = Convert.ToInt32(newHeroData["star"]);
        heroArr.heroXml.heroStar = heroArr.star;
        // Equipment follows the same consecutive-key rule as GetHeroData, starting from "1".
        heroArr.wearList = JsonEquipEq(newHeroData);
        if (model == XHHeroModel.SingSkill || model == XHHeroModel.Master)
        {
            // "towSkill" must be an object for these models, even though each slot inside it is
            // optional.
            Dictionary<string, object> towSkill = newHeroData["towSkill"] as Dictionary<string, object>;
            int key = 0;
            // Slots are tried in the order 6, 1, 2, 3, 4, 5: j 0 maps to key 6 and j 1 to 5 map to
            // themselves. Missing keys are skipped, so the sample "towSkill" with keys "1" to "5"
            // yields five skills indexed 1 to 5 and no slot 6.
            for (int j = 0; j < 6; j++)
            {
                if (j == 0)
                {
                    key = 6;
                }
                else
                {
                    key = j;
                }
                if (towSkill.ContainsKey(key.ToString()))
                {
                    newHeroSkill = towSkill[key.ToString()] as Dictionary<string, object>;
                    XHHeroGetSkill skill = new XHHeroGetSkill();
                    skill.skillIndex = key;
                    skill.skillLevel = Convert.ToInt32(newHeroSkill["level"]);
                    heroArr.getTowerSkillList.Add(skill);
                }
            }
        }
        return heroArr;
    }

    /// <summary>
    /// Reads the "weapon" object from the given dictionary and overwrites color, star, starExp and
    /// level of the shared master weapon; its other fields keep their values.
    /// </summary>
    public static void UpdateWeap(Dictionary<string, object> data)
    {
        data = data["weapon"] as Dictionary<string, object>;
        XHMasterDataManage.Instance.masterWeapon.color = Convert.ToInt32(data["color"]);
        XHMasterDataManage.Instance.masterWeapon.star = Convert.ToInt32(data["star"]);
        XHMasterDataManage.Instance.masterWeapon.starExp = Convert.ToInt32(data["starExp"]);
        XHMasterDataManage.Instance.masterWeapon.level = Convert.ToInt32(data["level"]);
    }

    /// <summary>
    /// Same traversal as the equipment block in GetHeroData, but returns a fresh list: keys "1" up
    /// to the count of "eq", with eqId read from "ev" only when "flag" is 0. The parameter is
    /// reassigned as the cursor for each entry, which leaves the caller's dictionary reference
    /// untouched.
    /// </summary>
    private static List<XHHeroServerWearEquip> JsonEquipEq(Dictionary<string, object> packHi)
    {
        //"hi":{"heroId":1006,"color":1,"star":10,"level":150,"towSkill":{"1":{"level":1},"2":{"level":1},"3":{"level":1},"4":{"level":1},"5":{"level":1}},"starLvLt":[10,10,1,10,1]},
        List<XHHeroServerWearEquip> list = new List<XHHeroServerWearEquip>();
        Dictionary<string, object> equip = packHi["eq"] as Dictionary<string, object>;
        for (int i = 0; i < equip.Count; i++)
        {
            packHi = equip[(i + 1).ToString()] as Dictionary<string, object>;
            XHHeroServerWearEquip data = new XHHeroServerWearEquip();
            data.eqPart = i + 1;
            data.eqState = Convert.ToInt32(packHi["flag"]);
            if (data.eqState == 0)
            {
                packHi = packHi["ev"] as Dictionary<string, object>;
                data.eqId = Convert.ToInt32(packHi["eqId"]);
            }
            list.Add(data);
        }
        return list;
    }

    /// <summary>
    /// The root itself must contain "weapon", since UpdateWeap receives the whole root.
    /// </summary>
    public static void FunctionMesg(string mesg)
    {
        Dictionary<string, object> userData = Json.Deserialize(mesg) as Dictionary<string, object>;
        UpdateWeap(userData);
    }

    /// <summary>
    /// Always stores "qhsj" as the crystal count and "bhf" as the protect count, then returns true
    /// only when isShow is false and "upSuc" equals 1. With the first sample upSuc 0 gives false.
    /// When isShow is true "upSuc" is not even read, because the &amp;&amp; short-circuits.
    /// </summary>
    public static bool MasterAitifactStren(string mesg, bool isShow)
    {
        //{"result":0,"data":{"qhsj":1344,"upSuc":0,"bhf":0}}
        //{"result":0,"data":{"qhsj":1314,"upSuc":0,"bhf":1}}
        Dictionary<string, object> userData = Json.Deserialize(mesg) as Dictionary<string, object>;
        XHMasterDataManage.Instance._crystalNum = Convert.ToInt32(userData["qhsj"]);
        XHMasterDataManage.Instance._protectNum = Convert.ToInt32(userData["bhf"]);
        if (!isShow && (Convert.ToInt32(userData["upSuc"]) == 1))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Clears propList first, so it holds only this message's "zb" entries, mapped like backpack
    /// entries. Weapon star and starExp change only when isShow is false; with isShow true they
    /// keep their earlier values while propList is still rebuilt.
    /// </summary>
    public static void MasterAitifactStar(string mesg, bool isShow)
    {
        //{"result":0,"data":{"star":1,"starExp":50,"zb":[{"istr":null,"seq":1004,"gdId":10010,"type":1,"num":1,"lv":1,"exp":0,"st":1}]}}
        XHMasterDataManage.Instance.propList.Clear();
        Dictionary<string, object> userData = Json.Deserialize(mesg) as Dictionary<string, object>;
        if (!isShow)
        {
            XHMasterDataManage.Instance.masterWeapon.star = Convert.ToInt32(userData["star"]);
            XHMasterDataManage.Instance.masterWeapon.starExp = Convert.ToInt32(userData["starExp"]);
        }
        List<object> zbList = userData["zb"] as List<object>;
        int count = zbList.Count;
        for (int i = 0; i < count; i++)
        {
            userData = zbList[i] as Dictionary<string, object>;
            XHMasterDataManage.Instance.propList.Add(BackpackServerData(userData));
        }
    }

    /// <summary>
    /// propCountList ends with exactly four values in the order "dj1" to "dj4", so index 0 holds
    /// dj1; the third sample gives [0, 0, 1, 1].
    /// </summary>
    public static void MasterAitifactGoods(string mesg)
    {
        //{"result":0,"data":{"dj1":0,"dj2":0,"dj3":0,"dj4":0}}
        //{"result":0,"data":{"dj1":0,"dj2":0,"dj3":1,"dj4":0}}
        //{"result":0,"data":{"dj1":0,"dj2":0,"dj3":1,"dj4":1}}
        XHMasterDataManage.Instance.propCountList.Clear();
        Dictionary<string, object> userData = Json.Deserialize(mesg) as Dictionary<string, object>;
        XHMasterDataManage.Instance.propCountList.Add(Convert.ToInt32(userData["dj1"]));
        XHMasterDataManage.Instance.propCountList.Add(Convert.ToInt32(userData["dj2"]));
        XHMasterDataManage.Instance.propCountList.Add(Convert.ToInt32(userData["dj3"]));
        XHMasterDataManage.Instance.propCountList.Add(Convert.ToInt32(userData["dj4"]));
    }

    /// <summary>
    /// With isEquipList the wing list is cleared and every value of "wlt" is saved through
    /// SaveWingProp, with its key ignored; otherwise the single "wv" wing replaces the current
    /// master wing. With isOpen, "dj" is also stored as the advance number; the two flags are
    /// independent.
    /// </summary>
    public static void ParseMasterWing(string mesg, bool isEquipList, bool isOpen)
    {
        //{"result":0,"data":{"dj":1,"wlt":[{"seq":1,"id":1,"color":1,"pro":{"att":200,"hp":200,"def":200}},
        //{"result":0,"data":{"wv":{"seq":1,"id":1,"color":1,"pro":{"att":200,"hp":200,"def":200}},"dj":1}}
        Dictionary<string, object> userData = Json.Deserialize(mesg) as Dictionary<string, object>;
        Dictionary<string, object> dict = new Dictionary<string, object>();
        if (isEquipList)
        {
            XHMasterDataManage.Instance.masterWingList.Clear();
            dict = userData["wlt"] as Dictionary<string, object>;
            foreach (KeyValuePair<string, object> item in dict)
            {
                XHMasterDataManage.Instance.SaveWingProp(MasterWingData(item.Value as Dictionary<string, object>));
            }
        }
        else
        {
            UpdateMasterWingData(userData, "wv");
        }
        if (isOpen)
        {
            XHMasterDataManage.Instance._advanceNumber = Convert.ToInt32(userData["dj"]);
        }
    }

    /// <summary>
    /// RestoreWingData runs before the new wing is read, so if key is missing or the wing is
    /// malformed the restore has already happened while _masterWingData keeps its previous value.
    /// </summary>
    static void UpdateMasterWingData(Dictionary<string, object> data, string key)
    {
        XHMasterDataManage.Instance.RestoreWingData();
        Dictionary<string, object> wing = data[key] as Dictionary<string, object>;
        XHMasterDataManage.Instance._masterWingData = MasterWingData(wing);
    }

    /// <summary>
    /// proList gets three values in the fixed order "att", "hp", "def", so
    /// {"att":200,"hp":150,"def":90} gives [200, 150, 90]; "pro" must be an object with all three
    /// keys.
    /// </summary>
    static XHMasterWing MasterWingData(Dictionary<string, object> data)
    {
        XHMasterWing masterWing = new XHMasterWing();
        masterWing.seqid = Convert.ToInt32(data["seq"]);
        masterWing.id = Convert.ToInt32(data["id"]);
        masterWing.color = Convert.ToInt32(data["color"]);
        data = data["pro"] as Dictionary<string, object>;
        masterWing.proList.Add(Convert.ToInt32(data["att"]));
        masterWing.proList.Add(Convert.ToInt32(data["hp"]));
        masterWing.proList.Add(Convert.ToInt32(data["def"]));
        return masterWing;
    }

    /// <summary>
    /// Reads "add" and copies each "proAdd" entry with its key parsed as an integer, so
    /// {0:100,1:200,2:300} gives 0→100, 1→200, 2→300. A non-integer key makes int.Parse throw, and
    /// "tips" is not read.
    /// </summary>
    public static XHMasterWingCultivate MasterWingCultivate(string mesg)
    {
        //{add:1,proAdd:{0:100,1:200,2:300}, tips?:x}
        XHMasterWingCultivate masterWing = new XHMasterWingCultivate();
        Dictionary<string, object> userData = Json.Deserialize(mesg) as Dictionary<string, object>;
        masterWing.add = Convert.ToInt32(userData["add"]);
        Dictionary<string, object> wing = userData["proAdd"] as Dictionary<string, object>;
        foreach (KeyValuePair<string, object> item in wing)
        {
            masterWing.proAdd.Add(int.Parse(item.Key), Convert.ToInt32(item.Value));
        }
        return masterWing;
    }

    /// <summary>
    /// Clears chat messages once, then fills lists by model. Compre and All parse guild, private
    /// and world in that order, so such messages need "lmLt", "pLt" and "wdLt", while a
    /// single-channel model reads only its own key. Any other model value clears and parses
    /// nothing.
    /// </summary>
    public static void GetChatMesg(string mesg, XHChatType model)
    {
        XHChatDataManage.Instance.ClearChatMesg();
        Dictionary<string, object> chat = Json.Deserialize(mesg) as Dictionary<string, object>;
        switch (model)
        {
            case XHChatType.Compre:
            case XHChatType.All:
                ReseGuildChat(chat["lmLt"] as List<object>);
                ReseWorldOrPrivateChat(chat["pLt"] as List<object>, XHChatType.Private);
                ReseWorldOrPrivateChat(chat["wdLt"] as List<object>, XHChatType.World);
                break;
            case XHChatType.Guild:
                ReseGuildChat(chat["lmLt"] as List<object>);
                break;
            case XHChatType.Private:
                ReseWorldOrPrivateChat(chat["pLt"] as List<object>, model);
                break;
            case XHChatType.World:
                ReseWorldOrPrivateChat(chat["wdLt"] as List<object>, model);
                break;
        }
    }

    /// <summary>
    /// Appends one XHGuildChat per entry and calls SaveChatMesgId once per entry. guildID is
    /// overwritten each time, so it ends as the id of the last entry in array order; an empty array
    /// leaves it unchanged.
    /// </summary>
    public static void ReseGuildChat(List<object> pack)
    {
        int count = pack.Count;
        for (int i = 0; i < count; i++)
        {
            Dictionary<string, object> chatData = pack[i] as Dictionary<string, object>;
            XHGuildChat chat;
            chat = new XHGuildChat();
            chat.chat = new XHChat();
            chat.chat.id = Convert.ToInt32(chatData["id"]);
            chat.chat.content = Convert.ToString(chatData["content"]);
            chat.chat.timee = Convert.ToString(chatData["time"]);
            chat.chat.sId = Convert.ToString(chatData["sId"]);
            chat.chat.sName = Convert.ToString(chatData["sName"]);
            chat.lmId = Convert.ToInt32(chatData["lmId"]);
            chat.lmName = Convert.ToString(chatData["lmName"]);
            chat.lmIcon = Convert.ToString(chatData["lmIcon"]);
            chat.head = Convert.ToInt32(chatData["head"]);
            XHChatDataManage.Instance.guildChatList.Add(chat);
            XHChatDataManage.Instance.guildID = chat.chat.id;
            XHChatDataManage.Instance.SaveChatMesgId(XHChatType.Guild, chat.chat.id);
        }
    }

    /// <summary>
    /// Reads the common fields for both channels; only Private also reads "rId" and "rName". Any
    /// model other than Private is filed into the world list and worldID. The stored id ends as the
    /// last entry's id, so ids 7, 9, 12 leave 12.
    /// </summary>
    public static void ReseWorldOrPrivateChat(List<object> pack, XHChatType model)
    {
        int count = pack.Count;
        for (int i = 0; i < count; i++)
        {
            Dictionary<string, object> chatData = pack[i] as Dictionary<string, object>;
            XHChat chat;
            chat = new XHChat();
            chat.id = Convert.ToInt32(chatData["id"]);
            chat.content = Convert.ToString(chatData["content"]);
            chat.timee = Convert.ToString(chatData["time"]);
            chat.sId = Convert.ToString(chatData["sId"]);
            chat.sName = Convert.ToString(chatData["sName"]);
            if (model == XHChatType.Private)
            {
                chat.rId = Convert.ToString(chatData["rId"]);
                chat.rName = Convert.ToString(chatData["rName"]);
                XHChatDataManage.Instance.privateChatList.Add(chat);
                XHChatDataManage.Instance.privateID = chat.id;
            }
            else
            {
                XHChatDataManage.Instance.worldChatlist.Add(chat);
                XHChatDataManage.Instance.worldID = chat.id;
            }
            XHChatDataManage.Instance.SaveChatMesgId(model, chat.id);
        }
    }

    /// <summary>
    /// Does not clear the post manager; each "lt" entry becomes one XHPost saved through
    /// SavePostList, with its "rwdLt" array turned into XHReward objects. A post with an empty
    /// "rwdLt" still gets an empty, non-null rewardList.
    /// </summary>
    public static void ResePostData(string mesg)
    {
        Dictionary<string, object> postDate = Json.Deserialize(mesg) as Dictionary<string, object>;
        List<object> postList = postDate["lt"] as List<object>;
        int count = postList.Count;
        for (int i = 0; i < count; i++)
        {
            postDate = postList[i] as Dictionary<string, object>;
            XHPost post;
            post = new XHPost();
            post.seq = Convert.ToInt32(postDate["seq"]);
            post.content = Convert.ToString(postDate["content"]);
            post.type = Convert.ToInt32(postDate["type"]);
            post.rFlag = Convert.ToInt32(postDate["rFlag"]);
            post.title = Convert.ToString(postDate["title"]);
            post.utime = Convert.ToString(postDate["utime"]);
            post.days = Convert.ToInt32(postDate["days"]);
            // Every post field is read before postDate is reused below as the cursor for each
            // reward, so the reuse loses nothing.
            List<object> rewardList = postDate["rwdLt"] as List<object>;
            int count1 = rewardList.Count;
            post.rewardList = new List<XHReward>();
            for (int j = 0; j < count1; j++)
            {
                XHReward reward;
                reward = new XHReward();
                postDate = rewardList[j] as Dictionary<string, object>;
                reward.rewId = Convert.ToInt32(postDate["id"]);
                reward.rewType = Convert.ToInt32(postDate["type"]);
                reward.rewNumber = Convert.ToInt32(postDate["num"]);
                reward.rewConversion = Convert.ToInt32(postDate["zh"]);
                post.rewardList.Add(reward);
            }
            XHPostDataManage.Instance.SavePostList(post);
        }
    }

    //"myInfo":{"heroId":45,"zg":15,"name":"...","power":575,"rank":200001,"wing":{"id":8,"color":5},
    public static void ParseArenaPlayerData(string mesg, bool isFirst)
    {
        // Clears the arena players, stores "myInfo" as the own entry and saves each "emLt" entry,
        // then sorts once after all are saved. "pk", "buy", "md" and "cost" are read from the root
        // only when isFirst is true; otherwise the earlier values remain.
        XHArenaDataManager.Instance.ArenaPlayerClear();
        Dictionary<string, object> arenaData = Json.Deserialize(mesg) as Dictionary<string, object>;
        Dictionary<string, object> playerData = arenaData["myInfo"] as Dictionary<string, object>;
        //"weapon":{"id":1,"color":2},"pk":5,"buy":0,"rank":1,"cost":10,"md":80},"rc":0}
        XHArenaDataManager.Instance.arenaMyPlayer = ArenaPlayerData(playerData, true);

        List<object> emLt = arenaData["emLt"] as List<object>;
        int count = emLt.Count;
        for (int i = 0; i < count; i++)
        {
            playerData = emLt[i] as Dictionary<string, object>;
            XHArenaPlayerInfo arenaPlayer = ArenaPlayerData(playerData, false);
            XHArenaDataManager.Instance.SaveArenaPlayerInfo(arenaPlayer);
        }
        if (isFirst)
        {
            XHArenaDataManager.Instance._pkNumber = Convert.ToInt32(arenaData["pk"]);
            XHArenaDataManager.Instance._pkBuyNumber = Convert.ToInt32(arenaData["buy"]);
            XHArenaDataManager.Instance._exploit = Convert.ToInt32(arenaData["md"]);
            XHArenaDataManager.Instance._cost = Convert.ToInt32(arenaData["cost"]);
        }
        XHArenaDataManager.Instance.SortArenaPlayer();
    }

    public static void ParseArenaBuyNumberData(string mesg)
    {
        Dictionary<string, object> arenaData = Json.Deserialize(mesg) as Dictionary<string, object>;
        // Updates only the cost; nothing is cleared.
        XHArenaDataManager.Instance._cost = Convert.ToInt32(arenaData["cost"]);
    }

    /// <summary>
    /// Reads "zg" into masterId and needs the nested "wing" and "weapon" objects, each with "id"
    /// and "color". uid is read only for other players.
    /// </summary>
    static private XHArenaPlayerInfo ArenaPlayerData(Dictionary<string, object> data, bool isMy)
    {
        XHArenaPlayerInfo arenaPlayer = new XHArenaPlayerInfo();
        if (!isMy)
        {
            arenaPlayer.uid = Convert.ToString(data["uid"]);
        }
        arenaPlayer.masterId = Convert.ToInt32(data["zg"]);
        arenaPlayer.name = Convert.ToString(data["name"]);
        arenaPlayer.power = Convert.ToInt32(data["power"]);
        arenaPlayer.rank = Convert.ToInt32(data["rank"]);
        Dictionary<string, object> itemData = data["wing"] as Dictionary<string, object>;
        arenaPlayer.wingId = Convert.ToInt32(itemData["id"]);
        arenaPlayer.wingColor = Convert.ToInt32(itemData["color"]);
        itemData = data["weapon"] as Dictionary<string, object>;
        arenaPlayer.weaponId = Convert.ToInt32(itemData["id"]);
        arenaPlayer.weaponColor = Convert.ToInt32(itemData["color"]);
        return arenaPlayer;
    }

    public static void ParseArenaShopData(string mesg, bool isFirst, bool isArena)
    {
        // Clears the shop and refills goods from "siLt", whose elements are plain numbers rather
        // than objects. Only when isFirst is true are bought goods from "buyLt" recorded, and for
        // a non-arena shop "lmb" is stored into _exploit. "rft", "djs" and "cost" are read on
        // every call.
        XHArenaDataManager.Instance.ClearShop();
        Dictionary<string, object> shopData = Json.Deserialize(mesg) as Dictionary<string, object>;
        List<object> siLt = shopData["siLt"] as List<object>;
        int count = siLt.Count;
        for (int i = 0; i < count; i++)
        {
            XHArenaDataManager.Instance.SaveShopGoodsList(Convert.ToInt32(siLt[i]));
        }
        if (isFirst)
        {
            siLt = shopData["buyLt"] as List<object>;
            count = siLt.Count;
            for (int j = 0; j < count; j++)
            {
                XHArenaDataManager.Instance.SaveHasBuyGoodsList(Convert.ToInt32(siLt[j]));
            }
            if (!isArena)
            {
                XHArenaDataManager.Instance._exploit = Convert.ToInt32(shopData["lmb"]);
            }
        }
        XHArenaDataManager.Instance._updateNumber = Convert.ToInt32(shopData["rft"]);
        XHArenaDataManager.Instance._times = Convert.ToInt32(shopData["djs"]);
        XHArenaDataManager.Instance._buyResetPrice = Convert.ToInt32(shopData["cost"]);
    }

    public static void ParseArenaShopBuyData(string mesg, bool isArena)
    {
        // Clears the shop too, then stores _exploit from "md" for the arena and from "lmb"
        // otherwise, the same keys ParseArenaPlayerData and ParseArenaShopData read into it.
        XHArenaDataManager.Instance.ClearShop();
        Dictionary<string, object> shopData = Json.Deserialize(mesg) as Dictionary<string, object>;
        if (isArena)
        {
            XHArenaDataManager.Instance._exploit = Convert.ToInt32(shopData["md"]);
        }
        else
        {
            XHArenaDataManager.Instance._exploit = Convert.ToInt32(shopData["lmb"]);
        }
    }

    /// <summary>
    /// Appends the "rankLt" entries to the list for type without clearing it, so a second call adds
    /// to what the first stored, and returns how many entries this message held. "myRk" is then
    /// parsed as the own rank.
    /// </summary>
    public static int ParseArenaRankData(string mesg, XHArenaRankType type, int start)
    {
        Dictionary<string, object> rankData = Json.Deserialize(mesg) as Dictionary<string, object>;
        List<object> rankList = rankData["rankLt"] as List<object>;
        Dictionary<string, object> next = new Dictionary<string, object>();
        int count = rankList.Count;        
        for (int i = 0; i < count; i++)
        {
            next = rankList[i] as Dictionary<string, object>;
            // GOON entries additionally need "mpId" and "show_wave", and HERO entries need
            // "heroId" and "heroStar".
            XHArenaRank rank = RankData(next, type);
            switch (type)
            {
                case XHArenaRankType.MASTER:
                    XHArenaRankDataManager.Instance.masterRankList.Add(rank);
                    break;
                case XHArenaRankType.GOON:
                    XHArenaGoOnRank goOnRank = new XHArenaGoOnRank();
                    goOnRank.arenaRank = rank;
                    goOnRank.mpId = Convert.ToInt32(next["mpId"]);
                    goOnRank.show_wave = Convert.ToInt32(next["show_wave"]);
                    XHArenaRankDataManager.Instance.goOnRankList.Add(goOnRank);
                    break;
                case XHArenaRankType.HERO:
                    XHHeroArenaRank heroRank = new XHHeroArenaRank();
                    heroRank.arenaRank = rank;
                    heroRank.heroId = Convert.ToInt32(next["heroId"]);
                    heroRank.heroStar = Convert.ToInt32(next["heroStar"]);
                    XHArenaRankDataManager.Instance.heroRankList.Add(heroRank);
                    break;
                case XHArenaRankType.ARENA:
                    XHArenaRankDataManager.Instance.arenaRankList.Add(rank);                
                    break;
            }
        }
        XHArenaRank myRank = new XHArenaRank();
        next = rankData["myRk"] as Dictionary<string, object>;
        myRank = RankData(next, type);
        // MASTER and ARENA only replace arenaRank inside the existing myArenaRank and keep its
        // other fields; GOON replaces myArenaRank with a new object, and HERO writes myHeroRank
        // instead.
        switch (type)
        {
            case XHArenaRankType.MASTER:
            case XHArenaRankType.ARENA:
                XHArenaRankDataManager.Instance.myArenaRank.arenaRank = myRank;
                break;
            case XHArenaRankType.GOON:
                XHArenaGoOnRank goOnRank = new XHArenaGoOnRank();
                goOnRank.arenaRank = myRank;
                goOnRank.mpId = Convert.ToInt32(next["mpId"]);
                goOnRank.show_wave = Convert.ToInt32(next["show_wave"]);
                XHArenaRankDataManager.Instance.myArenaRank = goOnRank;
                break;
            case XHArenaRankType.HERO:
                XHHeroArenaRank heroRank = new XHHeroArenaRank();
                heroRank.arenaRank = myRank;
                heroRank.heroId = Convert.ToInt32(next["heroId"]);
                heroRank.heroStar = Convert.ToInt32(next["heroStar"]);
                XHArenaRankDataManager.Instance.myHeroRank = heroRank;
                break;
        }
        return count;
    }
    //"left":10},"mpId":14,"show_wave":1
    static private XHArenaRank RankData(Dictionary<string, object> data, XHArenaRankType type)
    {
        // Always reads "rank", "uid" and "uname". Non-HERO types also read "hdicon" and "lv",
        // MASTER and ARENA add "vlv", and every type but MASTER reads "score". So GOON reads
        // hdicon, lv and score but not vlv, and HERO reads the three common keys plus score.
        XHArenaRank rank = new XHArenaRank();
        rank.rank = Convert.ToInt32(data["rank"]);
        rank.uid = Convert.ToString(data["uid"]);
        rank.uname = Convert.ToString(data["uname"]);
        if (type != XHArenaRankType.HERO)
        {
            rank.headIcon = Convert.ToString(data["hdicon"]);
            rank.level = Convert.ToInt32(data["lv"]);
            if (type == XHArenaRankType.MASTER || type == XHArenaRankType.ARENA)
            {
                rank.vipLevel = Convert.ToInt32(data["vlv"]);
            }
        }
        if (type != XHArenaRankType.MASTER)
        {
            rank.score = Convert.ToInt32(data["score"]);
        }
        return rank;
    }

    /// <summary>
    /// Fills two lists from two root arrays: "lt" into arenaGrandList and "gslt" into
    /// arenaHeightGrandList. The second list is cleared only after the first is filled, so a
    /// failure in "gslt" leaves the first list refreshed and the second one cleared or partly
    /// filled.
    /// </summary>
    public static void ParseArenaGrandData(string mesg)
    {
        //{"result":0,"data":{"lt":[{"uid":10,"name":"aa","hd":0,"wf":9003,"ra":2002,"rank":1,
        XHArenaDataManager.Instance.arenaGrandList.Clear();
        Dictionary<string, object> grandData = Json.Deserialize(mesg) as Dictionary<string, object>;
        List<object> gbList = grandData["lt"] as List<object>;
        Dictionary<string, object> grand = new Dictionary<string, object>();
        int count = gbList.Count;
        for (int i = 0; i < count; i++)
        {
            grand = gbList[i] as Dictionary<string, object>;            
            XHArenaDataManager.Instance.arenaGrandList.Add(ArenaGrandData(grand));
        }

        XHArenaDataManager.Instance.arenaHeightGrandList.Clear();
        gbList = grandData["gslt"] as List<object>;
        count = gbList.Count;
        for (int i = 0; i < count; i++)
        {
            grand = gbList[i] as Dictionary<string, object>;
            XHArenaDataManager.Instance.arenaHeightGrandList.Add(ArenaGrandData(grand));
        }
    }

    /// <summary>
    /// Each record needs thirteen keys: six plain ones, the six "em"-prefixed ones read the same
    /// way, and "time".
    /// </summary>
    static private XHArenaGrand ArenaGrandData(Dictionary<string, object> data)
    {
        XHArenaGrand arenaGrand = new XHArenaGrand()
        {
            uid = Convert.ToInt32(data["uid"]),
            name = Convert.ToString(data["name"]),
            hd = Convert.ToInt32(data["hd"]),
            wf = Convert.ToInt32(data["wf"]),
            ra = Convert.ToInt32(data["ra"]),
            rank = Convert.ToInt32(data["rank"]),
            emUid = Convert.ToInt32(data["emUid"]),
            emName = Convert.ToString(data["emName"]),
            emHd = Convert.ToInt32(data["emHd"]),
            emWf = Convert.ToInt32(data["emWf"]),
            emRa = Convert.ToInt32(data["emRa"]),
            emRank = Convert.ToInt32(data["emRank"]),
            time = Convert.ToString(data["time"])
        };
        return arenaGrand;
    }

    /// <summary>
    /// Returns a new XHStarMapSoul rather than storing it; "xh" is kept as a string and "shxh" as
    /// an int. upgradeState is read from "upSuc" only when isUpgrade is true and is not assigned
    /// otherwise.
    /// </summary>
    public static XHStarMapSoul ParseStarMapData(string mesg, bool isUpgrade)
    {
        Dictionary<string, object> starMap = Json.Deserialize(mesg) as Dictionary<string, object>;
        XHStarMapSoul data = new XHStarMapSoul();
        data.soul = Convert.ToString(starMap["xh"]);
        data.starSoul = Convert.ToInt32(starMap["shxh"]);
        if (isUpgrade)
        {
            data.upgradeState = Convert.ToInt32(starMap["upSuc"]);
        }
        return data;
    }

    /// <summary>
    /// Joins "item1", "item2" and "item3" in that order with '|', so values 5, 0 and 12 give
    /// "5|0|12".
    /// </summary>
    public static string ParseChipData(string mesg)
    {
        Dictionary<string, object> chipData = Json.Deserialize(mesg) as Dictionary<string, object>;
        return (Convert.ToString(chipData["item1"]) + "|" + Convert.ToString(chipData["item2"]) + "|" + Convert.ToString(chipData["item3"]));
    }

    /// <summary>
    /// Passes the root to JsonEquipEq, so this message must carry "eq" at its root, with keys
    /// running consecutively from "1".
    /// </summary>
    public static List<XHHeroServerWearEquip> ParseEquipChipData(string mesg)
    {
        Dictionary<string, object> chipData = Json.Deserialize(mesg) as Dictionary<string, object>;
        return JsonEquipEq(chipData);
    }
}
