/*
 * Holds arena table rows in a singleton: two shop tables, chosen by isArena, and the PK reward
 * table. The Save methods only append, and lookups scan from the start and return the first match
 * or null, so with duplicate keys the earliest row wins. The list getters return the live internal
 * lists, so any change a caller makes is seen by every later lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class XHArenaShop
{
	public Int32    id;
	public Int32 item_Id;
	public Int32 item_type;
	public Int32 item_num;
	public Int32 weight;
	public int cost_item_type;
	public int cost_item_id;
	public int cost_item_num;
}
public class XHArenaPKReward
{
	public int id;
	public int start_Id;
	public int end_Id;
	public List<XHGiftReward> rewardList = new List<XHGiftReward>();
}

public class XHArenaModelCSV
{
	private static XHArenaModelCSV instance = new XHArenaModelCSV();
	public static XHArenaModelCSV Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new XHArenaModelCSV();
			}

			return instance;
		}
	}

	private List<XHArenaShop> arrenaShopList = new List<XHArenaShop>();
	private List<XHArenaPKReward> pkRewardList = new List<XHArenaPKReward>();
	private List<XHArenaShop> qianLiShopList = new List<XHArenaShop>();

	/*
	 * 保存商店的数据
	 */
	public void SaveShopGoodsData(XHArenaShop shop,bool isArena)
	{
		if(isArena)
		{
			arrenaShopList.Add(shop);
		}
		else
		{
			qianLiShopList.Add(shop);
		}
	}
	/// <summary>
	/// Shop rows are matched on item_Id, not on id.
	/// </summary>
	public XHArenaShop GetShopGoods(int itemId,bool isArena)
	{
		// In the else branch, count is reset to the second list's size before that list is
		// scanned.
		int count = arrenaShopList.Count;
		if(isArena)
		{
			for (int i=0;i<count;i++)
			{
				if(arrenaShopList[i].item_Id == itemId)
				{
					return arrenaShopList[i];
				}
			}
		}
		else
		{
			count = qianLiShopList.Count;
			for (int i=0;i<count;i++)
			{
				if(qianLiShopList[i].item_Id == itemId)
				{
					return qianLiShopList[i];
				}
			}
		}
		return null;
	}
	public List<XHArenaShop> GetShopGoodsList(bool isArena){
		if(isArena)
		{
			return arrenaShopList;
		}
		else
		{
			return qianLiShopList;
		}
	}
	/*
	 * 保存pk奖励
	 */
	public void SavePKRewardData(XHArenaPKReward shop)
	{
		pkRewardList.Add(shop);
	}
	/// <summary>
	/// PK reward rows are matched on id; null is returned when none matches.
	/// </summary>
	public XHArenaPKReward GetPKRewardGoods(int id)
	{
		int count = pkRewardList.Count;
		for (int i=0;i<count;i++)
		{
			if(pkRewardList[i].id == id)
			{
				return pkRewardList[i];
			}
		}
		return null;
	}
	public List<XHArenaPKReward> GetPKRewardList(){
		return pkRewardList;
	}
}
