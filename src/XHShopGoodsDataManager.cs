/*
 * Builds a shop item cache from the shop goods CSV list, grouped by item typeId, and serves copies
 * of those items. For item_type 91 the item is converted from master wing data; for any other type
 * it comes from the backpack item lookup. Every entry carries the cost type, VIP level and prices
 * of its goods row. SaveShopGoodsAttribute must run before the getters or LoadTexture, and running
 * it again appends the entries a second time.
 */
using UnityEngine;
using System.Collections.Generic;

public class XHShopGoodsDataManager
{
	private static XHShopGoodsDataManager instance = new XHShopGoodsDataManager ();
	private Dictionary<int,List<XHItemAttribute>> goodsAttribute = new Dictionary<int, List<XHItemAttribute>>(); //所有商品属性列表

	public static XHShopGoodsDataManager Instance{
		get{
			if(instance == null)
			{
				instance = new XHShopGoodsDataManager();
			}
			return	instance;
		}
	}
	public void SaveShopGoodsAttribute()
	{
		List<XHShopGoods> shopGoodsList = XHHelpModelCSV.Instance.GetShopGoodsList ();
		int count = shopGoodsList.Count;
		for (int i=0; i<count; i++) {
			XHItemAttribute itemAttribute = new XHItemAttribute();
			// For types other than 91, the blank attribute created above is replaced by the
			// looked-up one, and the cost type is then set on whichever object is used.
			if(shopGoodsList[i].item_type != 91)
			{
				itemAttribute = XHBackPackXMLDataManage.Instance.GetItemXmlByID(shopGoodsList[i].item_type,shopGoodsList[i].itemId);
			}
			else
			{
				XHMasterWingInfo masterWing = XHMasterXmlDataManage.Instance.GetMasterWingData(shopGoodsList[i].itemId,shopGoodsList[i].colorId);
				itemAttribute.itemSingle = XHClassConversion.WingsConverItemSingle(masterWing);
			}
			itemAttribute.costTypeId = shopGoodsList[i].costTypeId;
			SaveGoods(itemAttribute,shopGoodsList[i]);
		}
	}

	private void SaveGoods(XHItemAttribute attribute, XHShopGoods goods)
	{
		// The grouping key is itemSingle.typeId of the built item, not the goods row's item_type.
		if(!goodsAttribute.ContainsKey(attribute.itemSingle.typeId))
		{
			List<XHItemAttribute> itemAttributeList = new List<XHItemAttribute>();
			goodsAttribute.Add(attribute.itemSingle.typeId,itemAttributeList);
		}
	
		// This loop finds the list that was ensured just above. Prices and VIP level are copied
		// onto the attribute before it is stored.
		foreach(KeyValuePair<int, List<XHItemAttribute>> kvf in goodsAttribute)
		{
			if(kvf.Key == attribute.itemSingle.typeId)
			{
				attribute.itemVipLevel = goods.vip_level;
				attribute.itemPriceArg = goods.vip_gold;
				attribute.itemPrice = goods.gold;
				kvf.Value.Add(attribute);
				break;
			}
		}
	}

	public void LoadTexture()
	{
		foreach(KeyValuePair<int, List<XHItemAttribute>> kvf in goodsAttribute)
		{
			int count = kvf.Value.Count;
			for (int i=0; i<count; i++) {
				XHLoadAssetBundle.SaveSingleLoadElement(kvf.Value[i].itemSingle.typeId,kvf.Value[i].itemSingle.iconId);
			}
		}
	}
	public XHItemAttribute GetGoodsAttribute(int typeId,int goodsId)
	{
		// Looks in every group whose key is in the expanded id list, then matches on typeId and
		// itemId. It returns a clone of the first hit in dictionary enumeration order, or null
		// when nothing matches.
		List<int> tIDlist = GetIdList (typeId);
		int count=tIDlist.Count;
		foreach(KeyValuePair<int, List<XHItemAttribute>> kvf in goodsAttribute)
		{
			for (int n=0; n<count; n++) {
				if(kvf.Key == tIDlist[n])
				{
					int jcount = kvf.Value.Count;
					for (int j=0; j<jcount; j++) {
						if(kvf.Value[j].itemSingle.typeId == tIDlist[n] && kvf.Value[j].itemSingle.itemId == goodsId)
						{
							return (XHItemAttribute)kvf.Value[j].Clone();
						}
					}
				}
			}

		}
		return null;
	}
	/// <summary>
	/// 获取商品列表id集合
	/// </summary>
	/// <returns>The identifier list.</returns>
	/// <param name="typeId">Type identifier.</param>
	public List<int> GetIdList(int typeId)
	{
		List<int> tIDlist = new List<int> ();
		// typeId 11 expands to the seven ids 11, 21, 31, 51, 61, 81 and 120; any other value, such
		// as 21, yields a one-element list containing just that value.
		if (typeId == 11) {
			tIDlist.Add(11);
			tIDlist.Add(21);
			tIDlist.Add(31);
			tIDlist.Add(51);
			tIDlist.Add(61);
			tIDlist.Add(81);
			tIDlist.Add(120);
		}
		else
		{
			tIDlist.Add(typeId);
		}
		return tIDlist;
	}
	
	/// <summary>
	/// 获取商品列表
	/// </summary>
	/// <returns>The goods attribute list.</returns>
	/// <param name="typeId">Type identifier.</param>
	public List<XHItemAttribute> GetGoodsAttributeList(int typeId)
	{
		List<XHItemAttribute> attributeList = new List<XHItemAttribute> ();
		List<int> tIDlist = GetIdList (typeId);
		int count = tIDlist.Count;
		// Results are ordered by the dictionary's enumeration, not by the order of tIDlist. Each
		// entry is cloned, so callers can edit the returned items without changing the cache.
		foreach (KeyValuePair<int, List<XHItemAttribute>> kvf in goodsAttribute) {
			for (int n=0; n<count; n++) {
				if (kvf.Key == tIDlist [n]) {
					int jcount = kvf.Value.Count;
					for (int j=0; j<jcount; j++) {
						attributeList.Add((XHItemAttribute)kvf.Value[j].Clone());
					}
				}
			}
		}
		return attributeList;
	}
	/// <summary>
	/// 得到商品种类
	/// </summary>
	/// <returns>The shop goods type count.</returns>
	public int GetShopGoodsTypeCount()
	{
		// Sums the items across all groups; for example, two groups holding 3 and 4 items give 7,
		// not 2.
		int count = 0;
		foreach (KeyValuePair<int, List<XHItemAttribute>> kvf in goodsAttribute) {
			count+=kvf.Value.Count;
		}
		return count;
	}
}
