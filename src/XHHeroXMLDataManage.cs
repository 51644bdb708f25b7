/*
 * Holds hero configuration tables in memory behind a lazily created single instance. Loaders call
 * the Save methods one record at a time, and callers query with the Get methods afterwards. Hero
 * attributes are grouped into lists per profession value, and color and star rows into lists per
 * hero ID. Level, fate, tower skill, PK skill and star map rows sit in flat lists. Each
 * single-record lookup is a linear scan that returns the first match, so a duplicate saved later
 * into the same list is never returned. Some getters hand out the stored object itself and others
 * a copy or a Clone result, so callers must know which one they got before changing it.
 */
using System.Collections.Generic;

public class XHHeroXMLDataManage
{
    /// <summary>
    /// Attribute rows keyed by heroProfess; each list keeps the order in which rows were saved.
    /// </summary>
    private Dictionary<int, List<XHHeroXMLAttribute>> heroXmlDataDict;
    /// <summary>
    /// Color rows keyed by hero ID, several per hero, told apart by csvID or heroColor.
    /// </summary>
    private Dictionary<int, List<XHHeroXMLColor>> heroXmlColorDict;
    /// <summary>
    /// Star rows keyed by hero ID, several per hero, told apart by csvID or heroStar.
    /// </summary>
    private Dictionary<int, List<XHHeroXMLStar>> heroXmlStarDict;
    private List<XHHeroLevelData> heroXmlLevelList;
    private List<XHHeroFate> heroFateList;
    /// <summary>
    /// Tower and PK skills use the same record type but separate lists, so one skillId can resolve
    /// to different rows in each.
    /// </summary>
    private List<XHTowerSkill> heroTowerSkillList;
    private List<XHTowerSkill> heroPKSkillList;
    private List<XHStarMap> starMapList;
    private static XHHeroXMLDataManage instance;
    private XHHeroXMLDataManage()
    {
        heroXmlDataDict = new Dictionary<int, List<XHHeroXMLAttribute>>();
        heroXmlLevelList = new List<XHHeroLevelData>();
        heroXmlStarDict = new Dictionary<int, List<XHHeroXMLStar>>();
        heroXmlColorDict = new Dictionary<int, List<XHHeroXMLColor>>();
        heroFateList = new List<XHHeroFate>();
        heroPKSkillList = new List<XHTowerSkill>();
        heroTowerSkillList = new List<XHTowerSkill>();
        starMapList = new List<XHStarMap>();
    }
    /// <summary>
    /// Created on first access and kept from then on; there is no setter, so the tables are never
    /// cleared by replacing the instance.
    /// </summary>
    public static XHHeroXMLDataManage Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new XHHeroXMLDataManage();
            }
            return XHHeroXMLDataManage.instance;
        }
    }
    /// <summary>
    /// Creates the profession's list on first use, then appends to it. No equality check is made,
    /// so saving the same hero twice leaves two rows.
    /// </summary>
    public void SaveHeroXmlData(XHHeroXMLAttribute heroXml)
    {
        if (!heroXmlDataDict.ContainsKey(heroXml.heroProfess)) {
            List<XHHeroXMLAttribute> heroList = new List<XHHeroXMLAttribute>();
            heroXmlDataDict.Add(heroXml.heroProfess, heroList);
        }
        foreach (KeyValuePair<int, List<XHHeroXMLAttribute>> kp in heroXmlDataDict) {
            if (heroXml.heroProfess == kp.Key) {
                kp.Value.Add(heroXml);
                break;
            }
        }
    }
    /// <summary>
    /// Scans only the list under profess and returns the stored entry itself, so edits by the
    /// caller change the table. Returns null when the profession is absent or holds no such heroID.
    /// </summary>
    public XHHeroXMLAttribute GetHeroDataByHeroID(int profess, int heroID)
    {
        foreach (KeyValuePair<int, List<XHHeroXMLAttribute>> kp in heroXmlDataDict) {
            if (profess == kp.Key) {
                int count = kp.Value.Count;
                for (int i = 0; i < count; i++) {
                    if (kp.Value[i].heroID == heroID) {
                        return kp.Value[i];
                    }
                }
                break;
            }
        }
        return null;
    }
    /// <summary>
    /// Searches every profession in the dictionary's enumeration order, so the first profession
    /// holding heroID wins. The result is a field-by-field copy from GetHeroXMl.
    /// </summary>
    public XHHeroXMLAttribute GetHeroDataByHeroID(int heroID) {
        foreach (KeyValuePair<int, List<XHHeroXMLAttribute>> kp in heroXmlDataDict) {
            int count = kp.Value.Count;
            for (int i = 0; i < count; i++) {
                if (kp.Value[i].heroID == heroID) {
                    return GetHeroXMl(kp.Value[i]);
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Builds a new attribute object and assigns sixteen fields from hero. Reference-typed fields
    /// end up shared with the source rather than duplicated, and any field not listed keeps the new
    /// object's initial value.
    /// </summary>
    public XHHeroXMLAttribute GetHeroXMl(XHHeroXMLAttribute hero)
    {
        XHHeroXMLAttribute heroData = new XHHeroXMLAttribute ();
        heroData.heroColor = hero.heroColor;
        heroData.heroDesc = hero.heroDesc;
        heroData.heroFromList = hero.heroFromList;
        heroData.heroHeadIcon = hero.heroHeadIcon;
        heroData.heroID = hero.heroID;
        heroData.heroLevel = hero.heroLevel;
        heroData.heroName = hero.heroName;
        heroData.heroNeedItemId = hero.heroNeedItemId;
        heroData.heroNeedItemNum = hero.heroNeedItemNum;
        heroData.heroPKSkillList = hero.heroPKSkillList;
        heroData.heroProfess = hero.heroProfess;
        heroData.heroRelationship = hero.heroRelationship;
        heroData.heroStar = hero.heroStar;
        heroData.heroStoneId = hero.heroStoneId;
        heroData.heroStoneNum = hero.heroStoneNum;
        heroData.heroTowerSkillList = hero.heroTowerSkillList;
        return heroData;
    }
    /// <summary>
    /// Exposes the live dictionary, so adding or removing entries through it changes what every
    /// getter sees.
    /// </summary>
    public Dictionary<int, List<XHHeroXMLAttribute>> GetHeroDataDict
    {
        get
        {
            return heroXmlDataDict;
        }
    }
    /// <summary>
    /// profess 0 means all professions: each list is appended and the loop continues. Any other
    /// value copies only the matching list and stops. With 3 heroes under key 1 and 2 under key 2,
    /// profess 0 gives 5 entries and profess 2 gives 2. The returned list is new but holds the
    /// stored objects.
    /// </summary>
    public List<XHHeroXMLAttribute> GetAllHeroData(int profess)
    {
        List<XHHeroXMLAttribute> heroList = new List<XHHeroXMLAttribute>();
        foreach (KeyValuePair<int, List<XHHeroXMLAttribute>> kp in heroXmlDataDict) {
            int count = kp.Value.Count;
            if (profess == 0){
                for (int i = 0; i < count; i++) {
                    heroList.Add(kp.Value[i]);
                }
                continue;
            }
            if (profess == kp.Key) {
                for (int i = 0; i < count; i++) {
                    heroList.Add(kp.Value[i]);
                }
                break;
            }
        }
        return heroList;
    }
    /// <summary>
    /// Uses the same search as the one-argument GetHeroDataByHeroID but returns the entry's Clone
    /// result instead of a GetHeroXMl copy.
    /// </summary>
    public XHHeroXMLAttribute GetHeroDataByHeroId(int heroId)
    {
        foreach (KeyValuePair<int, List<XHHeroXMLAttribute>> kp in heroXmlDataDict) {
            int count = kp.Value.Count;
            for (int i = 0; i < count; i++) {
                if (heroId == kp.Value[i].heroID) {
                    return (XHHeroXMLAttribute)kp.Value[i].Clone();
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Groups color rows by heroID, creating the list on first use and appending to it afterwards.
    /// </summary>
    public void SaveHeroColorXmlData(XHHeroXMLColor heroXml)
    {
        if (!heroXmlColorDict.ContainsKey(heroXml.heroID)) {
            List<XHHeroXMLColor> colorList = new List<XHHeroXMLColor>();
            heroXmlColorDict.Add(heroXml.heroID, colorList);
        }
        foreach (KeyValuePair<int, List<XHHeroXMLColor>> kp in heroXmlColorDict) {
            if (heroXml.heroID == kp.Key) {
                kp.Value.Add(heroXml);
                break;
            }
        }
    }
    /// <summary>
    /// Looks only at heroID's list and returns the first row with csvID as the stored object, or
    /// null.
    /// </summary>
    public XHHeroXMLColor GetHeroColorXmlDataByCsvID(int csvID, int heroID)
    {
        foreach (KeyValuePair<int, List<XHHeroXMLColor>> kp in heroXmlColorDict) {
            if (heroID == kp.Key) {
                int count = kp.Value.Count;
                for (int i = 0; i < count; i++) {
                    if (kp.Value[i].csvID == csvID) {
                        return kp.Value[i];
                    }
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Returns a Clone of the first row for heroId whose heroColor equals color, or null when none
    /// does.
    /// </summary>
    public XHHeroXMLColor GetHeroColorXmlDataByColor(int heroId, int color)
    {
        foreach (KeyValuePair<int, List<XHHeroXMLColor>> kp in heroXmlColorDict) {
            if (heroId == kp.Key) {
                int count = kp.Value.Count;
                for (int i = 0; i < count; i++) {
                    if (kp.Value[i].heroColor == color) {
                        return (XHHeroXMLColor)kp.Value[i].Clone();
                    }
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Uses the same grouping as the color table. The loop has no break, but dictionary keys are
    /// unique, so the row is appended once.
    /// </summary>
    public void SaveHeroStarXmlData(XHHeroXMLStar heroXml)
    {
        if (!heroXmlStarDict.ContainsKey(heroXml.heroID)) {
            List<XHHeroXMLStar> starList = new List<XHHeroXMLStar>();
            heroXmlStarDict.Add(heroXml.heroID, starList);
        }
        foreach (KeyValuePair<int, List<XHHeroXMLStar>> kp in heroXmlStarDict) {
            if (heroXml.heroID == kp.Key) {
                kp.Value.Add(heroXml);
            }
        }
    }
    /// <summary>
    /// Searches only heroId's list and returns the stored row itself for csvId, or null.
    /// </summary>
    public XHHeroXMLStar GetHeroStarDataByCsvId(int heroId, int csvId)
    {
        foreach (KeyValuePair<int, List<XHHeroXMLStar>> kp in heroXmlStarDict) {
            if (kp.Key == heroId) {
                int count = kp.Value.Count;
                for (int i = 0; i < count; i++) {
                    if (csvId == kp.Value[i].csvID) {
                        return kp.Value[i];
                    }
                }
                break;
            }
        }
        return null;
    }
    /// <summary>
    /// Returns a Clone of the first row whose heroStar equals star. For example, heroId 5 with star
    /// 3 scans only hero 5's rows.
    /// </summary>
    public XHHeroXMLStar GetHeroStarDataByStar(int heroId, int star)
    {
        foreach (KeyValuePair<int, List<XHHeroXMLStar>> kp in heroXmlStarDict) {
            if (kp.Key == heroId) {
                int count = kp.Value.Count;
                for (int i = 0; i < count; i++) {
                    if (star == kp.Value[i].heroStar) {
                        return (XHHeroXMLStar)kp.Value[i].Clone();
                    }
                }
                break;
            }
        }
        return null;
    }
    /// <summary>
    /// Appends without checking levelID, so GetHeroLevelChange only ever sees the first row saved
    /// for each level.
    /// </summary>
    public void SaveHeroLevelXmlData(XHHeroLevelData heroLevelData)
    {
        heroXmlLevelList.Add(heroLevelData);
    }
    /// <summary>
    /// Returns the stored row itself, not a copy, or null when no row has levelID.
    /// </summary>
    public XHHeroLevelData GetHeroLevelChange(int levelID)
    {
        int count = heroXmlLevelList.Count;
        for (int i = 0; i < count; i++) {
            if (levelID == heroXmlLevelList[i].levelID) {
                return heroXmlLevelList [i];
            }
        }
        return null;
    }
    public void SaveHeroFateXmlData(XHHeroFate fate)
    {
        heroFateList.Add (fate);
    }
    /// <summary>
    /// Returns the first fate with fateId as the stored object, or null.
    /// </summary>
    public XHHeroFate GetHeroFateData(int fateId)
    {
        int count = heroFateList.Count;
        for (int i = 0; i < count; i++) {
            if (heroFateList [i].fateId == fateId) {
                return heroFateList [i];
            }
        }
        return null;
    }
    public void SaveHeroTowerSkill(XHTowerSkill skill)
    {
        heroTowerSkillList.Add (skill);
    }
    /// <summary>
    /// Searches only the tower skill list; a PK skill with the same skillId is not found here.
    /// </summary>
    public XHTowerSkill GetTowerSkillData(int skillId)
    {
        int count = heroTowerSkillList.Count;
        for (int i = 0; i < count; i++) {
            if (skillId == heroTowerSkillList [i].skillId) {
                return heroTowerSkillList [i];
            }
        }
        return null;
    }
    public void SaveHeroPKSkill(XHTowerSkill skill)
    {
        heroPKSkillList.Add (skill);
    }
    /// <summary>
    /// Searches only the PK skill list and returns the stored row, or null.
    /// </summary>
    public XHTowerSkill GetPKSkillData(int skillId)
    {
        int count = heroPKSkillList.Count;
        for (int i = 0; i < count; i++) {
            if (skillId == heroPKSkillList [i].skillId) {
                return heroPKSkillList [i];
            }
        }
        return null;
    }
    public void SaveStarMap(XHStarMap star)
    {
        starMapList.Add (star);
    }
    /// <summary>
    /// Returns the live list, so changes made by the caller affect GetStarMap.
    /// </summary>
    public List<XHStarMap> GetStarMapList()
    {
        return starMapList;
    }
    /// <summary>
    /// Both starId and starLv must match. For example, starId 2 with starLv 4 skips a row holding
    /// starId 2 and starLv 3. Returns a Clone.
    /// </summary>
    public XHStarMap GetStarMap(int starId,int starLv)
    {
        int count = starMapList.Count;
        for (int i = 0; i < count; i++) {
            if (starMapList[i].starId == starId && starMapList[i].starLv == starLv) {
                return (XHStarMap)starMapList[i].Clone();
            }
        }
        return null;
    }
    /// <summary>
    /// Matches on id alone and returns a Clone, or null.
    /// </summary>
    public XHStarMap GetStarMap(int id)
    {
        int count = starMapList.Count;
        for (int i = 0; i < count; i++) {
            if (starMapList[i].id == id) {
                return (XHStarMap)starMapList[i].Clone();
            }
        }
        return null;
    }
}
