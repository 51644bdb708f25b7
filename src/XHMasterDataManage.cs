/*
 * Keeps in-memory master (hero) data behind the static Instance property: a list of hero attribute
 * records built from server data and XML configuration, artifact and wing prop lists, and the
 * current weapon and wing. Save methods append records, and the Update methods find records by
 * heroXml.heroID and either replace them or copy fields into them. The Clear and Restore methods
 * reset state in place. GetIconId combines icon ids looked up through XHMasterXmlDataManage from
 * the current wing and weapon.
 */
using System;
using System.Collections.Generic;

public class XHMasterDataManage
{
    public int _protectNum = 0;
    public int _crystalNum = 0;
    public int _advanceNumber = 0;
    private List<XHIsActivateHero> masterHlLtList = new List<XHIsActivateHero>();
    private List<XHIsActivateHero> masterHlabeltList = new List<XHIsActivateHero>();
    private List<XHHeroServer> masterServerList = new List<XHHeroServer>();
    private List<XHHeroAttribute> masterAttriList = new List<XHHeroAttribute>();

    public XHHeroAttribute masterAttribute = new XHHeroAttribute();
    public XHMasterWeapon masterWeapon = new XHMasterWeapon();
    public List<XHBackpackServer> propList = new List<XHBackpackServer>();
    public List<int> propCountList = new List<int>();

    public List<XHMasterWing> masterWingList = new List<XHMasterWing>();
    public XHMasterWing _masterWingData = new XHMasterWing();

    public XHMasterDataManage()
    {

    }
    /// <summary>
    /// Created when the type is initialized, so the getter's null check only rebuilds it if this
    /// field has been set to null.
    /// </summary>
    private static XHMasterDataManage instance = new XHMasterDataManage();


    public static XHMasterDataManage Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new XHMasterDataManage();
            }
            return instance;
        }
    }

    public void RestoreWingData()
    {
        // Resets the existing object instead of replacing it, so code holding a reference to
        // _masterWingData sees the cleared values.
        _masterWingData.color = 0;
        _masterWingData.id = 0;
        _masterWingData.proList.Clear();
        _masterWingData.seqid = 0;
    }

    public void RestoreWeaponData()
    {
        masterWeapon.color = 0;
        masterWeapon.level = 0;
        masterWeapon.star = 0;
        masterWeapon.starExp = 0;
    }


    /// <summary>
    /// 清空list
    /// </summary>
    public void ClearList()
    {
        // Only the hero lists are cleared here; propList, propCountList and masterWingList keep
        // their entries.
        masterHlLtList.Clear();
        masterHlabeltList.Clear();
        masterServerList.Clear();
        masterAttriList.Clear();
    }
    /// <summary>
    /// 上装备包还是披风包
    /// </summary>
    public string GetIconId(int state)
    {
        // Any non-zero state returns just the separator. For state 0, wing icon "w1" and artifact
        // icon "a2" give "w1|a2", and a missing wing gives "|a2".
        if (state != 0)
            return "|";

        XHMasterWingInfo masterWingInfo = XHMasterXmlDataManage.Instance.GetMasterWingData(_masterWingData.id, _masterWingData.color);
        // masterAttribute.heroXml must be set before this runs, or reading weaponId throws.
        XHArtifact art = XHMasterXmlDataManage.Instance.GetArtifactByColorID(masterWeapon.color, masterAttribute.heroXml.weaponId);
        string iconId = "|";
        if (masterWingInfo != null)
        {
            iconId = masterWingInfo.iconId + iconId;
        }
        if (art != null)
        {
            iconId += art.iconId;
        }
        return iconId;
    }

    /// <summary>
    /// 保存未激活大将信息
    /// </summary>
    /// <param name="masterData">大将属性</param>
    /// <param name="state">是否激活</param>
    public void SaveActivateMaster(XHIsActivateHero masterData, int state)
    {
        XHHeroAttribute activateData = new XHHeroAttribute();
        XHHeroXMLAttribute heroData = XHMasterXmlDataManage.Instance.GetMasterDataById(masterData.heroId);
        // Builds six empty wear slots with parts 1 through 6, each with eqState 4 and eqId 0.
        for (int i = 1; i < 7; i++)
        {
            XHHeroServerWearEquip wear = new XHHeroServerWearEquip();
            wear.eqPart = i;
            wear.eqState = 4;
            wear.eqId = 0;
            activateData.wearList.Add(wear);
        }
        activateData.heroXml = heroData;
        activateData.sNum = masterData.sNum;
        activateData.nNum = masterData.nNum;
        activateData.heroState = state;
        masterAttriList.Add(activateData);
    }
    /// <summary>
    /// 保存已经已领取的大将信息
    /// </summary>
    public void SaveReceievedMaster(XHHeroServer masterDate)
    {
        XHHeroAttribute activatedData = new XHHeroAttribute();
        XHHeroXMLAttribute heroXmlData = XHMasterXmlDataManage.Instance.GetMasterDataById(masterDate.heroId);
        if (heroXmlData != null)
        {
            activatedData.heroXml = heroXmlData;
        }
        activatedData.star = masterDate.star;
        activatedData.heroState = 0;
        activatedData.heroXml.heroColor = masterDate.color;
        activatedData.heroXml.heroLevel = masterDate.lv;
        // Assigns the server's list object itself, so later changes to either list are visible
        // through both.
        activatedData.wearList = masterDate.wearEquipList;
        masterAttriList.Add(activatedData);
    }

    /// <summary>
    /// 获得大将列表
    /// </summary>
    public List<XHHeroAttribute> GetMasterList
    {
        // Returns the live list rather than a copy, so callers that edit it change the stored
        // records.
        get { return masterAttriList; }
    }

    /// <summary>
    /// 更新大将
    /// </summary>
    public void UpdateMaster(XHHeroAttribute master)
    {
        // Only the first record with a matching heroID is replaced, and the loop stops there. If
        // none matches, nothing is added.
        for (int i = 0; i < masterAttriList.Count; i++)
        {
            if (master.heroXml.heroID == masterAttriList[i].heroXml.heroID)
            {
                masterAttriList[i] = master;
                // Runs on the newly stored object, so the caller's master also ends up with
                // heroState 0.
                masterAttriList[i].heroState = 0;
                break;
            }
        }
    }

    /// <summary>
    /// 更新大将数据
    /// </summary>
    public void UpdateMasterData(XHHeroAttribute hero)
    {
        // The count is read once into i, and the loop has no break, so every record with a
        // matching heroID is updated in place. The existing object is kept and only the listed
        // fields are copied.
        for (int i = masterAttriList.Count,j=0; j < i; j++)
        {
            if (masterAttriList[j].heroXml.heroID == hero.heroXml.heroID)
            {
                masterAttriList[j].sNum = hero.sNum;
                masterAttriList[j].nNum = hero.nNum;
                masterAttriList[j].star = hero.star;
                // Keeps the XML star in step with the record's star.
                masterAttriList[j].heroXml.heroStar = hero.star;
                masterAttriList[j].heroXml.heroColor = hero.heroXml.heroColor;
                masterAttriList[j].heroExp = hero.heroExp;
                masterAttriList[j].heroNextExp = hero.heroNextExp;
                masterAttriList[j].wearList = hero.wearList;
                masterAttriList[j].heroState = 0;
            }
        }
    }

    /// <summary>
    /// 保存神器道具
    /// </summary>
    public void SaveArtifactProp(XHBackpackServer data)
    {
        // Appends without checking for an existing entry with the same gdId, so duplicates are
        // possible.
        propList.Add(data);
    }

    /// <summary>
    /// 获取神器道具列表
    /// </summary>
    public List<XHBackpackServer> GetArtifactPropList
    {
        get { return propList; }
    }

    /// <summary>
    /// 根据道具id获取道具信息
    /// </summary>
    public XHBackpackServer GetArtifactPropData(int id)
    {
        // Returns the first entry whose gdId matches, or null when none does.
        for (int i = propList.Count,j=0; j < i; j++)
        {
            if (propList[j].gdId == id)
                return propList[j];
        }
        return null;
    }

    /// <summary>
    /// 获取神器数据
    /// </summary>
    public XHMasterWeapon GetMasterWeaponData()
    {
        // Hands out the result of Clone instead of the stored weapon object.
        return (XHMasterWeapon)masterWeapon.Clone();
    }

    /// <summary>
    /// 保存披风道具
    /// </summary>
    public void SaveWingProp(XHMasterWing data)
    {
        // Appends without checking whether seqid is already present.
        masterWingList.Add(data);
    }

    /// <summary>
    /// 获取披风道具列表
    /// </summary>
    public List<XHMasterWing> GetMasterWingPropList
    {
        get { return masterWingList; }
    }

    /// <summary>
    /// 根据道具id获取道具信息
    /// </summary>
    public XHMasterWing GetMasterWingPropData(int seqId)
    {
        // Returns the first wing whose seqid matches, or null if the list has none.
        for (int i = masterWingList.Count, j = 0; j < i; j++)
        {
            if (masterWingList[j].seqid == seqId)
                return masterWingList[j];
        }
        return null;
    }
}
