/*
 * Holds seven kinds of table rows in one singleton: game limits, online rewards, diamond shop
 * goods, pay goods, VIP limits, tasks and card drops. Pay goods are split into pay and monthly
 * lists by isPay, and tasks into daily and achievement lists by isDay. Each Save method appends
 * without checking for duplicates, and each lookup scans from the start and returns the first
 * match or null. The list getters hand out the live lists, while GetTask returns a copy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 1.游戏上限
/// </summary>
public class XHLimit
{
	public Int32    id;
	public String   value;
	public String desc;
}
/// <summary>
/// 2.在线礼包
/// </summary>
public class XHOnlineReward
{
	public Int32    id;
	public Int32    timee;
	public List<XHGiftReward> rewardList = new List<XHGiftReward>();
}
/// <summary>
/// 3.钻石商城
/// </summary>
public class XHShopGoods
{
	public Int32    id;
	public Int32    itemId;
	public Int32 item_type;
	public Int32    gold;
	public Int32    vip_gold;
	public Int32    vip_level;
	public int colorId;
	public int costTypeId;
}
/// <summary>
/// 4.充值商城
/// </summary>
public class XHPayGoods
{
	public Int32    id;
	public Int32    rmb;
	public Int32    gold;
	public Int32    day;
	public Int32    day_gold;
	public Int32    free_gold;
	public String   remarks;
	public String   name;
}
/// <summary>
/// 5.【上限表】VIP商城
/// </summary>
public class XHVIPLimit
{
	public Int32    id;
	public Int32    vip_Level;
	public Int32    android_gold;
	public Int32    ios_gold;
	public Int32    pack_num;
	public Int32    fight_num;
	public Int32    pk_num;
	public Int32    dj_gj_num;
	public Int32 towerNum;
}
/// <summary>
/// 6.任务
/// </summary>
public class XHTask:ICloneable
{
	public Int32    id;
	public Int32    order;
	public Int32    preId;
	public String   taskName;
	public Int32    limitLv;
	public Int32    condition;
	public Int32 para;
	public String   desc;
	public String   icon;
	public Int32    performState;	//是否开启

	/* 后台传来的数据 */
	public Int32    state;				
	public Int32    hasNum;
	public Int32    needNum;
	public Int32    orderNum;

	public List<XHGiftReward> rewardList = new List<XHGiftReward>();
	/// <summary>
	/// MemberwiseClone is shallow: the copy has its own state and count fields, but its rewardList
	/// is the same list object as the stored row's.
	/// </summary>
	public object Clone()
	{
		return this.MemberwiseClone();
	}
}
/// <summary>
/// 7.篇卡掉落
/// </summary>
public class XHArtifactFall
{
	public Int32    id;
	public Int32    type;
	public Int32    show;
	public Int32    boxType;
	public List<XHGiftReward> rewardList = new List<XHGiftReward>();
}
public class XHHelpModelCSV
{
	private static XHHelpModelCSV instance=new XHHelpModelCSV();
	public static XHHelpModelCSV Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new XHHelpModelCSV();
			}
			
			return instance;
		}
	}


	private List<XHLimit> limitList=new List<XHLimit>();
	private List<XHOnlineReward> onlineRewardList=new List<XHOnlineReward>();
	private List<XHShopGoods> shopGoodsList=new List<XHShopGoods>();
	private List<XHPayGoods>  monthPayList=new List<XHPayGoods>();
	private List<XHPayGoods>  payList=new List<XHPayGoods>();
	private List<XHVIPLimit>  vipLimitList=new List<XHVIPLimit>();
	private List<XHTask> taskDayList=new List<XHTask>();
	private List<XHTask> taskAchList=new List<XHTask>();
	private List<XHArtifactFall> artifactFallList=new List<XHArtifactFall>();
	/*
	 * 1.游戏上限
	 */
	public void SaveGameLimitData(XHLimit limit)
	{
		// Rows are kept in load order, and GetVipLimit relies on that order for its top-level
		// fallback.
		limitList.Add(limit);
	}
	public XHLimit GetGameLimit(int id)
	{
		int count = limitList.Count;
		for (int i=0;i<count;i++)
		{
			if(limitList[i].id == id)
			{
				return limitList[i];
			}
		}
		return null;
	}
	/*
	 * 2.在线礼包
	 */
	public void SaveOnlineRewardData(XHOnlineReward limit)
	{
		onlineRewardList.Add(limit);
	}
	public List<XHOnlineReward> GetOnlineRewardList(){
		return onlineRewardList;
	}
	/*
	 * 3.钻石商城
	 */
	public void SaveShopGoodsData(XHShopGoods shop)
	{
		shopGoodsList.Add(shop);
	}
	/// <summary>
	/// Rows are matched on itemId, not on id, so the argument is an item id.
	/// </summary>
	public XHShopGoods GetShopGoods(int id)
	{
		int count = shopGoodsList.Count;
		for (int i=0;i<count;i++)
		{
			if(shopGoodsList[i].itemId == id)
			{
				return shopGoodsList[i];
			}
		}
		return null;
	}
	public List<XHShopGoods> GetShopGoodsList(){
		return shopGoodsList;
	}
	/*
	 * 4.充钱商城
	 */
	public void SavePayData(XHPayGoods pay,bool isPay)
	{
		if(isPay)
		{
			payList.Add(pay);
		}
		else
		{
			monthPayList.Add(pay);
		}
	}
	public XHPayGoods GetMonthPay(int id)
	{
		int count = monthPayList.Count;
		for (int i=0;i<count;i++)
		{
			if(monthPayList[i].id == id)
			{
				return monthPayList[i];
			}
		}
		return null;
	}
	public XHPayGoods GetPay(int id)
	{
		int count = payList.Count;
		for (int i=0;i<count;i++)
		{
			if(payList[i].id == id)
			{
				return payList[i];
			}
		}
		return null;
	}
	/// <summary>
	/// A false isPay returns the monthly list.
	/// </summary>
	public List<XHPayGoods> GetPayList(bool isPay){
		if(isPay)
		{
			return payList;
		}
		return monthPayList;
	}

	/*
	 * 5.VIP商城
	 */
	public void SaveVipLimitData(XHVIPLimit vip)
	{
		vipLimitList.Add (vip);
	}
	/// <summary>
	/// Needs at least one row, with the highest vip_Level stored last. For example, if the last row
	/// is level 15, a request for level 20 returns that row, while a level below the top that has
	/// no row of its own returns null.
	/// </summary>
	public XHVIPLimit GetVipLimit(int level)
	{
		int count = vipLimitList.Count;
		if(level>vipLimitList[count-1].vip_Level)
		{
			return vipLimitList[count-1];
		}
		for (int i=0;i<count;i++)
		{
			if(vipLimitList[i].vip_Level == level)
			{
				return vipLimitList[i];
			}
		}
		return null;
	}
	/// <summary>
	/// Returns the row count minus one, which equals the top VIP level only if the rows cover
	/// levels 0 upward with no gaps; 16 rows give 15.
	/// </summary>
	public int GetVipLimitMaxLevel(){
		return vipLimitList.Count-1;
	}

	/*
	 * 6.任务
	 */
	public void SaveTask(XHTask task,bool isDay)
	{
		if(isDay)
		{
			taskDayList.Add(task);
		}
		else
		{
			taskAchList.Add(task);
		}
	}
	/// <summary>
	/// Picks the daily or achievement list, then returns a clone of the first task with this id.
	/// Callers can then set state and progress on the clone without changing the stored row.
	/// </summary>
	public XHTask GetTask(int id,bool isDay)
	{
		List<XHTask> tempList = new List<XHTask>();
		if (isDay) {
			tempList=taskDayList;
		}
		else
		{
			tempList=taskAchList;
		}
		int count = tempList.Count;
		for (int i=0;i<count;i++)
		{
			if(tempList[i].id == id)
			{
				return (XHTask)tempList[i].Clone();
			}
		}
		return null;
	}
	public List<XHTask> GetTaskList(bool isDay){
		if (isDay) {
			return taskDayList;
		}else{
			return taskAchList;
		}
	}
	/*
	 * 7.篇卡掉落
	 */
	public void SaveArtifactFall(XHArtifactFall fall)
	{
		artifactFallList.Add(fall);
	}
	/// <summary>
	/// Card drop rows are matched on id, and null is returned when none matches.
	/// </summary>
	public XHArtifactFall GetArtifactFall(int id)
	{
		int count = artifactFallList.Count;
		for (int i=0;i<count;i++)
		{
			if(artifactFallList[i].id == id)
			{
				return artifactFallList[i];
			}
		}
		return null;
	}

	public List<XHArtifactFall> GetArtifactFallList(){
		return artifactFallList;
	}
}
