/*
 * Keeps the player's backpack in memory and completes each entry from static item templates.
 * XHBackPackDataManage stores server item records grouped by XHPropType, turning numeric type ids
 * into types through GetBackPackType. Each record saved with SaveServerData is then filled from a
 * template held by XHBackPackXMLDataManage, which keeps general templates and piece templates in
 * two separate dictionaries. XHBackPackTypeData is a thin front end where type id 0 means every
 * type and any other id selects one type. Templates must be saved before server records arrive, or
 * FillValue leaves those records with their server fields only.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;


/// <summary>
/// Singleton holding the backpack contents. Every accessor walks itemAttriDict and compares keys
/// instead of indexing it, and most lookups hand back the stored objects themselves, so a caller's
/// changes land in the backpack.
/// </summary>
public class XHBackPackDataManage
{
    private static XHBackPackDataManage instance;
    /// <summary>
    /// Order in which GetSortItemData lists types. Each entry is a numeric type id mapped through
    /// GetBackPackType, so two ids that map to the same type would list that type twice.
    /// </summary>
    public List<int> sorteRule = new List<int>(); 
    
    /// <summary>
    /// 保存背包数据
    /// </summary>                       
    private Dictionary<XHPropType, List<XHItemAttribute>> itemAttriDict = new Dictionary<XHPropType, List<XHItemAttribute>>();

    /// <summary>
    /// Private, so instances come only from Instance. It fills sorteRule from the comma-separated
    /// literal, so with these numbers equipment (51) comes first and boxes (41) last.
    /// </summary>
    private XHBackPackDataManage()
    {
        string sortRuleStr = "51,61,21,31,81,11,41";
        sorteRule = XHPublicFunction.GetIntInterception(sortRuleStr, ',');
    }                                
    /// <summary>
    /// Created lazily on first access and kept for the rest of the run; ClearBack empties the
    /// contents but keeps the object.
    /// </summary>
    public static XHBackPackDataManage Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new XHBackPackDataManage();
            }
            return instance;                                      
        }
    }

    /// <summary>
    /// 清空背包数据
    /// </summary>
    public void ClearBack()
    {
        // Drops every type key together with its list, so FindPropType returns false until new
        // records arrive.
        itemAttriDict.Clear();
    }

    /// <summary>
    /// 通过类型保存相应服务器数据
    /// </summary>
    /// <param name="itemData"></param>
    public void SaveServerData(XHBackpackServer itemData)
    {
        // Unknown type ids fall back to propType in GetBackPackType, so such records land in the
        // general item list.
        XHPropType type = GetBackPackType(itemData.typeId);
        // Creates the list on the first record of a type, so the loop below always finds a
        // matching key.
        if (!itemAttriDict.ContainsKey(type))
        {
            List<XHItemAttribute> itemList = new List<XHItemAttribute>();
            itemAttriDict.Add(type, itemList);
        }
        foreach (KeyValuePair<XHPropType, List<XHItemAttribute>> item in itemAttriDict)
        {
            if (item.Key == type)
            {
                XHItemAttribute itemAttribute  = new XHItemAttribute();
                itemAttribute.itemSingle.typeId = itemData.typeId;
                itemAttribute.itemSingle.itemId = itemData.gdId;
                // Any nonzero isHc marks the item as combinable; only 0 means not.
                if (itemData.isHc == 0)
                {
                    itemAttribute.isCombination = false;
                }
                else
                {
                    itemAttribute.isCombination = true;
                }
                itemAttribute.itemSingle.count = itemData.num;
                itemAttribute.itemSingle.level = itemData.lv;
                itemAttribute.itemPart = itemData.part;
                itemAttribute.itemExp = itemData.exp;
                // Appended at the end of the list; FillValue relies on this by searching from the
                // back.
                item.Value.Add(itemAttribute);
                break;
            }
        }
        // Must run after the record is added, because FillValue searches the list for it. When ids
        // repeat, only the last match, which is the record just added, is completed.
        FillValue(type, itemData.gdId);
    }

    /// <summary>
    /// 将物品数据填充
    /// </summary>
    public void FillValue(XHPropType type, int id)
    {
         // Copies template fields from XHBackPackXMLDataManage onto the stored record with this
         // type and id. Count, level, part, exp and the combination flag come from the server and
         // are left alone.
         foreach (KeyValuePair<XHPropType, List<XHItemAttribute>> item in itemAttriDict)
        {
            if (type == item.Key)
            {
                // Walks backwards so that, with repeated ids, the most recently added record is
                // the one filled.
                for (int j = item.Value.Count - 1; j >= 0; j--)
                {
                    if (item.Value[j].itemSingle.itemId == id)
                    {
                        XHItemAttribute itemXml = XHBackPackXMLDataManage.Instance.GetItemXmlByID(type, id);
                        // Without a template the record keeps only its server fields, yet the
                        // search still stops at this first match.
                        if (itemXml != null)
                        {
                            item.Value[j].itemCombNum = itemXml.itemCombNum;
                            item.Value[j].fightAttriList = itemXml.fightAttriList;
                            item.Value[j].fightAttValue = itemXml.fightAttValue;
                            item.Value[j].itemCombId = itemXml.itemCombId;
                            item.Value[j].itemCombNum = itemXml.itemCombNum;
                            item.Value[j].itemDescOne = itemXml.itemDescOne;
                            item.Value[j].itemDescTwo = itemXml.itemDescTwo;
                            item.Value[j].itemSingle.iconId = itemXml.itemSingle.iconId;
                            item.Value[j].itemSingle.name = itemXml.itemSingle.name;
                            item.Value[j].itemOverlap = itemXml.itemOverlap;
                            item.Value[j].itemPrice = itemXml.itemPrice;
                            item.Value[j].itemPriceArg = itemXml.itemPriceArg;
                            item.Value[j].itemProfess = itemXml.itemProfess;
                            item.Value[j].itemSingle.color = itemXml.itemSingle.color;
                            item.Value[j].itemRewardList = itemXml.itemRewardList;
                            item.Value[j].itemShow_Btn = itemXml.itemShow_Btn;     
                            // itemType is taken from the parameter, not from the template.
                            item.Value[j].itemType = type;
                            item.Value[j].itemUpID = itemXml.itemUpID;
                            item.Value[j].itemUseLevel = itemXml.itemUseLevel;
                            item.Value[j].itemVipLevel = itemXml.itemVipLevel;
                            item.Value[j].wearHeroID = itemXml.wearHeroID;
                            item.Value[j].source = itemXml.source;
                        }
                        break;
                    }
                }
                break;
            }
        }
    }
    /// <summary>
    /// 通过类型删除背包数据（非聚类，精灵碎片，装备碎片，军宝碎片）
    /// </summary>
    /// <param name="propType"></param>
    /// <param name="itemID"></param>
    public void RemoveItemDataByItemID(XHPropType propType,int itemID)
    {
        // Removes every record of this type that has the id, not just the first.
        foreach (KeyValuePair<XHPropType, List<XHItemAttribute>> item in itemAttriDict)
        {
            if (propType == item.Key)
            {
                int count = item.Value.Count;
                // Backward iteration keeps the remaining indices valid while entries are removed.
                for (int i = count - 1; i >= 0; i--)
                {
                    if (item.Value[i].itemSingle.itemId == itemID)
                    {
                        item.Value.Remove(item.Value[i]);
                    }
                }

            }
        }
    }

    /// <summary>
    /// 通过传入的id删除所有类型相匹配的id
    /// </summary>
    public void RemoveAllTypeByClickID(int itemID)
    {
        // Searches the types in dictionary order and removes only the first record with the id
        // found anywhere in the backpack.
        foreach (KeyValuePair<XHPropType, List<XHItemAttribute>> item in itemAttriDict)
        {
            int count = item.Value.Count;
            for (int i = 0; i < count; i++)
            {
                if (item.Value[i].itemSingle.itemId == itemID)
                {
                    item.Value.Remove(item.Value[i]);
                    // Returning right after the removal means the cached count is never used on
                    // the shortened list.
                    return;
                }
            }
        }
    }

    /// <summary>
    /// 通过传入的id和类型删除
    /// </summary>
    public void RemoveSingleTypeByClickID(int typeId,int itemID)
    {
        // Removes at most one record: the first with the id inside the type mapped from typeId.
        int count = 0;
        XHPropType type = GetBackPackType(typeId);
        foreach (KeyValuePair<XHPropType, List<XHItemAttribute>> item in itemAttriDict)
        {
            if (type == item.Key)
            {
                count = item.Value.Count;
                for (int i = 0; i < count; i++)
                {
                    if (item.Value[i].itemSingle.itemId == itemID)
                    {
                        item.Value.Remove(item.Value[i]);
                        // Breaking right after the removal keeps the loop from reading past the
                        // shortened list.
                        break;
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// 删除背包数据
    /// </summary>
    public void RemoveItemDataByAllItemID(int itemID)
    {
        // Unlike RemoveAllTypeByClickID, removes the first matching record in each type, so an id
        // held by two types loses one entry in both.
        foreach (KeyValuePair<XHPropType, List<XHItemAttribute>> item in itemAttriDict)
        {
            int count = item.Value.Count;
            for (int i = 0; i < count; i++)
            {
                if (item.Value[i].itemSingle.itemId == itemID)
                {
                    item.Value.Remove(item.Value[i]);
                    // Breaks after the removal so the cached count never overruns the shortened
                    // list.
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 删除整个类型数据
    /// </summary>
    /// <param name="propType"></param>
    public void RemoveTypeItemData(XHPropType propType)
    {
        foreach (KeyValuePair<XHPropType, List<XHItemAttribute>> item in itemAttriDict)
        {
            if (propType == item.Key)
            {
                // Removing from the dictionary inside foreach works only because the loop breaks
                // at once; going on with the enumeration would throw.
                itemAttriDict.Remove(item.Key);
                break;
            }
        }
    }

    /// <summary>
    /// 获取所有数据
    /// </summary>
    public List<XHItemAttribute> GetAllBackPackData
    {
        get
        {
            // Builds a new flat list on each call, in dictionary enumeration order; the records in
            // it are the stored ones.
            List<XHItemAttribute> itemAttriAll = new List<XHItemAttribute>();
            if (itemAttriDict != null)
            {
                foreach (KeyValuePair<XHPropType, List<XHItemAttribute>> item in itemAttriDict)
                {
                    int count = item.Value.Count;
                    for (int i = 0; i < count; i++)
                    {
                        itemAttriAll.Add(item.Value[i]);
                    }
                }
            }
            return itemAttriAll;
        }
    }
    /// <summary>
    /// 获取所有数据的物品数量
    /// </summary>
    public int GetAllBackPackDataCount
    {
        get
        {
            int count = 0;
            // Counts records, not quantities: a stack with count 5 adds 1.
            foreach (KeyValuePair<XHPropType, List<XHItemAttribute>> item in itemAttriDict)
            {
                count += item.Value.Count;
            }
            return count;
        }
    }

    /// <summary>
    /// 判断背包中是否有该类型
    /// </summary>
    public bool FindPropType(XHPropType type)
    {
        // Gives the same result as a key lookup: true while the type has a list, even one left
        // empty by removals.
        if (itemAttriDict.Count == 0)
        {
            return false;
        }
        foreach (KeyValuePair<XHPropType, List<XHItemAttribute>> item in itemAttriDict)
        {
            if (type == item.Key)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 通过类型获取数据
    /// </summary>
    public List<XHItemAttribute> GetItemByType(XHPropType type)
    {
        // Returns a new list, so adding to it or removing from it leaves the backpack unchanged,
        // while the records in it are the stored ones.
        List<XHItemAttribute> itemAttList = new List<XHItemAttribute>();
        List<XHItemAttribute> item = new List<XHItemAttribute>();
        item = GetItemByAllType(type, itemAttriDict);

        int count = 0;
        if (item != null)
        {
            count = item.Count;
            for (int i = 0; i < count; i++)
            {
                itemAttList.Add(item[i]);
            }
        }
        //精灵碎片
        if (type == XHPropType.heroPieceType)
        {
            // The hero piece view also lists masterSton records after the hero pieces; for
            // example, 3 pieces and 2 stones give 5 entries.
            item = GetItemByAllType(XHPropType.masterSton, itemAttriDict);
            if (item != null)
            {
                count = item.Count;
                for (int i = 0; i < count; i++)
                {
                    itemAttList.Add(item[i]);
                }
            }
        }
        return itemAttList;
    }

    /// <summary>
    /// 通过类型获取物品数量
    /// </summary>
    public int GetItemByTypeCount(XHPropType type)
    {
        int count = 0;
        foreach (KeyValuePair<XHPropType, List<XHItemAttribute>> item in itemAttriDict)
        {
            // For heroPieceType the loop adds up the heroPieceType and masterSton lists, matching
            // GetItemByType; for any other type it takes that type's list and stops.
            if (type == XHPropType.heroPieceType)
            {
                if (type == item.Key||item.Key == XHPropType.masterSton)
                {
                    count += item.Value.Count;
                }
                continue;
            }
            if (type == item.Key)
            {
                count = item.Value.Count;
                break;
            }
        }

        return count;
    }

    /// <summary>
    /// 通过分类获取背包数据
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public List<XHItemAttribute> GetItemByAllType(XHPropType type, Dictionary<XHPropType, List<XHItemAttribute>> itemDict)
    {
        // Returns the stored list itself, or null when the type has no entry; callers that modify
        // it modify the backpack.
        foreach (KeyValuePair<XHPropType, List<XHItemAttribute>> item in itemDict)
        {
            if (type == item.Key)
            {
                return item.Value;
            }
        }
        return null ;
    }

    /// <summary>
    /// 通过id获取所有属性中相应的物品
    /// </summary>
    public XHItemAttribute GetItemAllByItemID(int itemID)
    {
        // Returns the first match in dictionary order; if several types hold the same id, which
        // record comes back depends on enumeration order.
        foreach (KeyValuePair<XHPropType, List<XHItemAttribute>> item in itemAttriDict)
        {
            for (int i = 0; i < item.Value.Count; i++)
            {
                if (itemID == item.Value[i].itemSingle.itemId)
                {
                    return item.Value[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 通过类型获取ItemAttribute
    /// </summary>
    public XHItemAttribute GetItemByID(XHPropType type, int itemID)
    {
        return GetItemByID(type, itemID, itemAttriDict);
    }

    /// <summary>
    /// 通过分类获取物品
    /// </summary>
    public XHItemAttribute GetItemByID(XHPropType type, int itemID, Dictionary<XHPropType, List<XHItemAttribute>> itemDict)
    {
        // Searches only the given type and returns its first record with the id, or null once that
        // list is exhausted.
        foreach (KeyValuePair<XHPropType, List<XHItemAttribute>> item in itemDict)
        {
            if (type == item.Key )
            {
                for (int i = 0; i < item.Value.Count; i++)
                {
                    if (item.Value[i].itemSingle.itemId == itemID)
                    {
                        return item.Value[i];
                    }
                }
                break;
            }
        }
        return null;
    }

    /// <summary>
    /// 通过类型获取ItemAttribute
    /// </summary>
    /// <param name="type">物品类型</param>
    /// <param name="itemQuality">物品品质</param>
    public XHItemAttribute GetItemByQuality(XHPropType type, int itemQuality)
    {
        return GetItemByQuality(type, itemQuality, itemAttriDict);
    }

    /// <summary>
    /// Returns the first record of the type whose color equals quality, in list order, so which one
    /// comes back depends on whether SortItemData ran.
    /// </summary>
    public XHItemAttribute GetItemByQuality(XHPropType type, int quality, Dictionary<XHPropType, List<XHItemAttribute>> itemDict)
    {
        foreach (KeyValuePair<XHPropType, List<XHItemAttribute>> item in itemDict)
        {
            if (type == item.Key)
            {
                for (int i = 0; i < item.Value.Count; i++)
                {
                    if (item.Value[i].itemSingle.color == quality)
                    {
                        return item.Value[i];
                    }
                }
                break;
            }
        }
        return null;
    }

    /// <summary>
    /// 通过类型获取ItemAttribute
    /// </summary>
    /// <param name="type">物品类型</param>
    /// <param name="itemStar">物品星级</param>
    public XHItemAttribute GetItemByStar(XHPropType type, int itemStar)
    {
        return GetItemByStar(type, itemStar, itemAttriDict);
    }

    /// <summary>
    /// 通过类型获取星级
    /// </summary>                                   
    public XHItemAttribute GetItemByStar(XHPropType type, int itemStar, Dictionary<XHPropType, List<XHItemAttribute>> itemDict)
    {
        foreach (KeyValuePair<XHPropType, List<XHItemAttribute>> item in itemDict)
        {
            if (type == item.Key)
            {
                int count = item.Value.Count;

                for (int i = 0; i < count; i++)
                {
                }
                break;
            }
        }
        return null;

    }

    /// <summary>
    /// 获得英雄的已穿戴装备
    /// </summary>
    public List<XHItemAttribute> GetItemWearEquipList(int heroServerID)
    {
        // Scans equipment only; a record matches when its wearHeroID equals the hero's server id.
        List<XHItemAttribute> itemWearList = new List<XHItemAttribute>();
        List<XHItemAttribute> itemList = GetItemAttributeList(XHPropType.equipType);
        int count = itemList.Count;
        for(int i = 0; i < count;i++)
        {
            if (itemList[i].wearHeroID == heroServerID)
            {
                itemWearList.Add(itemList[i]);
            }
        }
        // No worn equipment yields null rather than an empty list, so callers must check for null.
        if (itemWearList.Count == 0) return null;
        return itemWearList;
    }

    public XHItemAttribute CalculateEquipValue(XHItemAttribute itemData)
    {
        return itemData;
    }

    /// <summary>
    /// Grows linearly with level: level 1 gives basic, and basic 10 with arg 5 at level 3 gives 10
    /// + 2 * 5 = 20.
    /// </summary>
    public int CompValue(int level, int basic, int arg)
    {
        return basic + (level - 1) * arg;
    }

    /// <summary>
    /// 替换背包物品数据
    /// </summary>
    public void UpdateItemCount(XHPropType type, XHItemAttribute items)
    {
        // GetItemAttributeList hands back the stored list, so writing into itemList replaces the
        // record in the backpack. An absent type yields an empty list and nothing changes.
        List<XHItemAttribute> itemList = GetItemAttributeList(type);

        int itemCount = itemList.Count;
        for (int i = 0; i < itemCount; i++)
        {
            if (itemList[i].itemSingle.itemId == items.itemSingle.itemId)
            {
                // The whole object is swapped, so references still held to the old record no
                // longer see later changes.
                itemList[i] = items;
                break;
            }
        }
    }

    /// <summary>
    /// 减少背包物品的数量
    /// </summary>
    public void UpdateItemCount(XHPropType type, int itemId, int number)
    {
        // number is added to count, so a negative number reduces it: count 3 with -1 leaves 2, and
        // with -3 reaches 0 and the record is removed.
        foreach (KeyValuePair<XHPropType, List<XHItemAttribute>> item in itemAttriDict)
        {
            if (type != item.Key)
            {
                continue;
            }
            int itemCount = item.Value.Count;
            for (int i = 0; i < itemCount; i++)
            {
                if (item.Value[i].itemSingle.itemId == itemId)
                {
                    int surplus = item.Value[i].itemSingle.count + number;
                    if (surplus <= 0)
                    {
                        // Removes every record of this type with the id, then breaks, because the
                        // list just shrank and the cached itemCount no longer matches it.
                        RemoveItemDataByItemID(type, itemId);
                        break;
                    }
                    else
                    {
                        // When the result stays positive the loop goes on, so each matching record
                        // of the type gets the same change.
                        item.Value[i].itemSingle.count = surplus;
                    }
                }
            }
            // Only the matching type is processed.
            break;
        }

    }
    
    /// <summary>
    /// 判断是否存在
    /// </summary>
    public bool GetIsExist(int typeId, int itemId)
    {
        // Only the mapped type is searched. An absent type gives an empty list, so the answer is
        // false.
        XHPropType type = GetBackPackType(typeId);
        List<XHItemAttribute> itemList = GetItemAttributeList(type);
        int count = itemList.Count;
        bool isExist = false;
        for (int i = 0; i < count; i++)
        {
            if (itemList[i].itemSingle.itemId == itemId)
            {
                isExist = true;
                break;
            }
        }
        return isExist;
    }
    
    /// <summary>
    /// 通过类型获取列表
    /// </summary>
    public List<XHItemAttribute> GetItemAttributeList(XHPropType type)
    {
        // When the type is found, the stored list itself is returned; otherwise a fresh empty list
        // that is not added to the dictionary.
        List<XHItemAttribute> itemAttriList = new List<XHItemAttribute>();
        foreach (KeyValuePair<XHPropType, List<XHItemAttribute>> item in itemAttriDict)
        {
            if (type == item.Key)
            {
                itemAttriList = item.Value;
                break;
            }
        }
        return itemAttriList;
    }

    /// <summary>
    /// 将传入的typeId转换为XHPropType枚举变量值
    /// </summary>
    /// <param name="number">typeid</param>
    /// <returns>XHPropType</returns>
    public XHPropType GetBackPackType(int number)
    {
        // 1, 2, 3, 4, 11 and 91, and every id not listed below, map to propType, so several ids
        // share one list.
        XHPropType type = XHPropType.propType;
        switch (number)
        {
            case 1:
            case 2:
            case 3:
            case 4:
            case 11:
                type = XHPropType.propType;
                break;
            case 41:
                type = XHPropType.boxType;
                break;
            case 51:
                type = XHPropType.equipType;
                break;
            case 61:
                type = XHPropType.equipPieceType;
                break;
            case 21:
                type = XHPropType.heroType;
                break;
            case 31:
                type = XHPropType.heroPieceType;
                break;
            case 81:
                type = XHPropType.masterSton;
                break;
            case 91:
                type = XHPropType.propType;
                break;
            case 100:
                type = XHPropType.skill;
                break;
            case 120:
                type = XHPropType.master;
                break;
        }
        return type;
    }

    /// <summary>
    /// 获得排序过的ItemList
    /// </summary>
    public List<XHItemAttribute> GetSortItemData()
    {
        // Joins the type lists in sorteRule order and keeps each list's own order, so the result
        // is sorted within types only as far as SortItemData left them.
        List<XHItemAttribute> itemInitAttList = new List<XHItemAttribute>();
        List<XHItemAttribute> itemAttList = new List<XHItemAttribute>();
        XHPropType type = XHPropType.equipType;
        for (int i = 0; i < sorteRule.Count; i++)
        {
            type = XHBackPackDataManage.Instance.GetBackPackType(sorteRule[i]);
            // A type missing from the backpack contributes nothing, because GetItemAttributeList
            // returns an empty list for it.
            itemInitAttList = XHBackPackDataManage.Instance.GetItemAttributeList(type);
            int count = itemInitAttList.Count;
            for (int j = 0; j < count; j++)
            {
                itemAttList.Add(itemInitAttList[j]);
            }
        }
        return itemAttList;
    }

    /// <summary>
    /// 总背包数据
    /// </summary>
    public void SortItemData()
    {
        // Sorts each type's list in place, quality first and then id. This order matters because
        // the id pass swaps only neighbours of equal color.
        foreach (KeyValuePair<XHPropType, List<XHItemAttribute>> item in itemAttriDict)
        {
            //首先按照物品品质排列
            StorItemQuality(item.Value);
            //其次按照物品表内id排列
            StorItemTabel(item.Value);
        }
    }

    /// <summary>
    /// 按照物品品质排列
    /// </summary>
    public List<XHItemAttribute> StorItemQuality(List<XHItemAttribute> ItemList)
    {
        // Bubble sort in place that swaps neighbours only when they share typeId and the later one
        // has a higher color, so higher quality moves forward among records of the same typeId. A
        // record of another typeId between them blocks the swap.
        for (int i = 0; i < ItemList.Count; i++)
        {
            for (int j = 0; j < ItemList.Count - i - 1; j++)
            {
                if (ItemList[j].itemSingle.typeId == ItemList[j + 1].itemSingle.typeId
                    && ItemList[j].itemSingle.color < ItemList[j + 1].itemSingle.color)
                {
                    XHItemAttribute temp = ItemList[j + 1];
                    ItemList[j + 1] = ItemList[j];
                    ItemList[j] = temp;
                }
            }
        }
        return ItemList;
    }

    /// <summary>
    /// 按照物品ID排列
    /// </summary>
    public List<XHItemAttribute> StorItemTabel(List<XHItemAttribute> ItemList)
    {
        // Second bubble pass: among neighbours with equal typeId and color, the lower itemId moves
        // forward. For example, ids 7 then 3 of the same color end up as 3, 7.
        for (int i = 0; i < ItemList.Count; i++)
        {
            for (int j = 0; j < ItemList.Count - i - 1; j++)
            {
                if (ItemList[j].itemSingle.typeId == ItemList[j + 1].itemSingle.typeId
                    && ItemList[j].itemSingle.color == ItemList[j + 1].itemSingle.color
                    && ItemList[j].itemSingle.itemId > ItemList[j + 1].itemSingle.itemId)
                {
                    XHItemAttribute temp = ItemList[j + 1];
                    ItemList[j + 1] = ItemList[j];
                    ItemList[j] = temp;
                }
            }
        }
        return ItemList;
    }
}

/// <summary>
/// Front end that turns a numeric type id into backpack queries, with 0 meaning the whole backpack.
/// </summary>
public class XHBackPackTypeData
{
    private static XHBackPackTypeData insatnce;

    public XHBackPackTypeData()
    {
    }

    /// <summary>
    /// Created lazily on first access. The constructor is public, so other instances can exist
    /// beside this one.
    /// </summary>
    public static XHBackPackTypeData Instance
    {
        get
        {
            if (insatnce == null)
            {
                insatnce = new XHBackPackTypeData();
            }
            return insatnce;
        }
    }

    /// <summary>
    /// 通过typeId获得背包数据
    /// </summary>
    public List<XHItemAttribute> GetBackPackData(int typeId)
    {
        // 0 selects every type; other ids map through GetBackPackType, and unknown ids end up as
        // propType.
        if (typeId == 0) return XHBackPackDataManage.Instance.GetAllBackPackData;
        XHPropType type = XHBackPackDataManage.Instance.GetBackPackType(typeId);
        return XHBackPackDataManage.Instance.GetItemByType(type);
    }

    /// <summary>
    /// 通过typeId获得相应背包物品数量
    /// </summary>
    public int GetBackpackDataCount(int typeId)
    {
        if (typeId == 0)
        {
            // Record count over all types.
            return XHBackPackDataManage.Instance.GetAllBackPackDataCount;
        }
        XHPropType type = XHBackPackDataManage.Instance.GetBackPackType(typeId);
        return XHBackPackDataManage.Instance.GetItemByTypeCount(type);
    }

    /// <summary>
    /// 通过物品id和typeId获得物品属性
    /// </summary>
    public XHItemAttribute GetBackPackItemAttbut(int typeId ,int itemId)
    {
        if (typeId == 0)
        {
            // With 0, returns the first record with the id in any type.
            return XHBackPackDataManage.Instance.GetItemAllByItemID(itemId);
        }
        XHPropType type = XHBackPackDataManage.Instance.GetBackPackType(typeId);
        return XHBackPackDataManage.Instance.GetItemByID(type, itemId);
    }

    /// <summary>
    /// 删除所有iten属性集的值
    /// </summary>
    public void RemoveItemAttbutData(int typeId,int itemID)
    {
        if (typeId == 0)
        {
            // With 0, removes the first match anywhere; otherwise the first match in the mapped
            // type.
            XHBackPackDataManage.Instance.RemoveAllTypeByClickID(itemID);
        }
        else
        {
            XHBackPackDataManage.Instance.RemoveSingleTypeByClickID(typeId, itemID);
        }
    }

    /// <summary>
    /// 通过item点击id获取itemAttribute
    /// </summary>
    /// <param name="typeId"></param>
    public XHItemAttribute GetItemAttbutByClickId(int typeId,int itemId)
    {
        XHItemAttribute item = null;
        if (typeId == 0)
        {
            item = XHBackPackDataManage.Instance.GetItemAllByItemID(itemId);
        }
        else
        {
            XHPropType type = XHBackPackDataManage.Instance.GetBackPackType(typeId);
            item = XHBackPackDataManage.Instance.GetItemByID(type, itemId);
            if (item == null)
            {
                // Falls back to masterSton because the hero piece view also lists stones, so
                // clicking a stone there still finds it. The fallback applies for every nonzero
                // typeId.
                item  = XHBackPackDataManage.Instance.GetItemByID(XHPropType.masterSton, itemId);
            }
        }
        return item;
    }
}

/// <summary>
/// Singleton holding item templates. Piece types are kept in debrisXmlDict and everything else in
/// itemXmlAttriDict, and lookups return clones.
/// </summary>
public class XHBackPackXMLDataManage
{
    private static XHBackPackXMLDataManage instance;

    /// <summary>
    /// 保存礼包，宝石，装备，精灵，礼包数据
    /// </summary>                       
    public Dictionary<XHPropType, List<XHItemAttribute>> itemXmlAttriDict = new Dictionary<XHPropType, List<XHItemAttribute>>();

    /// <summary>
    /// 保存所有碎片信息
    /// </summary>
    private Dictionary<XHPropType, List<XHItemAttribute>> debrisXmlDict = new Dictionary<XHPropType, List<XHItemAttribute>>();


    private XHBackPackXMLDataManage()
    {
    }

    public static XHBackPackXMLDataManage Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new XHBackPackXMLDataManage();
            }
            return instance;
        }
    }

    /// <summary>
    /// 保存物品属性数据
    /// </summary>
    /// <param name="itemData"></param>
    public void SaveItemData(XHItemAttribute itemData)
    {
        // Sets itemType from typeId before grouping, overwriting any value the caller set.
        itemData.itemType = XHBackPackDataManage.Instance.GetBackPackType(itemData.itemSingle.typeId);
        if (!itemXmlAttriDict.ContainsKey(itemData.itemType))
        {
            List<XHItemAttribute> itemList = new List<XHItemAttribute>();
            itemXmlAttriDict.Add(itemData.itemType, itemList);
        }
        foreach (KeyValuePair<XHPropType, List<XHItemAttribute>> item in itemXmlAttriDict)
        {
            if (item.Key == itemData.itemType)
            {
                itemData = XHBackPackDataManage.Instance.CalculateEquipValue(itemData);
                item.Value.Add(itemData);
                break;
            }
        }
    }

    /// <summary>
    ///  通过typeId，和物品id获取属性
    /// </summary>
    public XHItemAttribute GetItemXmlByID(int typeId, int itemID)
    {
        // Piece types must have been saved with SaveDebrisData and all others with SaveItemData,
        // because each is searched only in its own dictionary.
        XHPropType type = XHBackPackDataManage.Instance.GetBackPackType(typeId);
        if (type == XHPropType.heroPieceType
            || type == XHPropType.equipPieceType
            || type == XHPropType.masterSton)
        {
            return GetItemByID(type, itemID, debrisXmlDict);
        }
        return GetItemByID(type, itemID, itemXmlAttriDict);
    }

    /// <summary>
    /// 通过typeId，和物品id(iconid)获取物品属性
    /// </summary>
    public XHItemAttribute GetItemXmlChipByIcon(int typeId, int itemID)
    {
        // Compares iconId strings with the number's text, so 12 matches "12" but not "012"; only
        // piece templates are searched.
        XHPropType type = XHBackPackDataManage.Instance.GetBackPackType(typeId);
        foreach (KeyValuePair<XHPropType, List<XHItemAttribute>> item in debrisXmlDict)
        {
            if (type == item.Key)
            {
                int count = item.Value.Count;
                for (int i = 0; i < count; i++)
                {
                    if (item.Value[i].itemSingle.iconId == itemID.ToString())
                    {
                        // Returns the result of Clone rather than the stored template.
                        return (XHItemAttribute)item.Value[i].Clone();
                    }
                }
                break;
            }
        }
        return null;
    }

   /// <summary>
    ///  通过typeId和物品id获取属性
    /// </summary>
    public XHItemAttribute GetItemXmlByID(XHPropType type, int itemID)
    {
        // Same routing as the typeId overload, for callers that already hold the enum, such as
        // FillValue.
        if (type == XHPropType.heroPieceType
           || type == XHPropType.equipPieceType
           || type == XHPropType.masterSton)
        {
            return GetItemByID(type, itemID, debrisXmlDict);
        }
        return GetItemByID(type, itemID, itemXmlAttriDict);
    }

    /// <summary>
    /// 通过字典获取属性
    /// </summary>
    private XHItemAttribute GetItemByID(XHPropType type, int itemID, Dictionary<XHPropType, List<XHItemAttribute>> itemDict)
    {
        // Returns a clone of the first template with the id in the given type, or null.
        foreach (KeyValuePair<XHPropType, List<XHItemAttribute>> item in itemDict)
        {
            if (type == item.Key)
            {
                int count = item.Value.Count;

                for (int i = 0; i < count; i++)
                {
                    if (item.Value[i].itemSingle.itemId == itemID)
                    {
                        // Returns the result of Clone rather than the stored template.
                        return (XHItemAttribute)item.Value[i].Clone();
                    }
                }
                break;
            }
        }
        return null;
    }

    /// <summary>
    /// 保存碎片数据
    /// </summary>
    public void SaveDebrisData(XHItemAttribute itemData)
    {
        // Works like SaveItemData but stores into the piece dictionary; a non-piece type saved
        // here would not be found by GetItemXmlByID.
        itemData.itemType = XHBackPackDataManage.Instance.GetBackPackType(itemData.itemSingle.typeId);
        if (!debrisXmlDict.ContainsKey(itemData.itemType))
        {
            List<XHItemAttribute> itemList = new List<XHItemAttribute>();
            debrisXmlDict.Add(itemData.itemType, itemList);
        }
        foreach (KeyValuePair<XHPropType, List<XHItemAttribute>> item in debrisXmlDict)
        {
            if (item.Key == itemData.itemType)
            {
                itemData = XHBackPackDataManage.Instance.CalculateEquipValue(itemData);
                item.Value.Add(itemData);
                break;
            }
        }
    }
}
