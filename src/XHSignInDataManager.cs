using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the sign-in reward rows and the sign-in status values.
/// </summary>
public class XHSignInDataManager
{
	private static XHSignInDataManager instance = new XHSignInDataManager ();
	private List<XHSignInReward> singleReward = new List<XHSignInReward> ();		//单个物品列表
	public int _hasDays;			//已经签到多少天
	/// <summary>
	/// 1 means not signed in today, 0 means signed in.
	/// </summary>
	public int _daySingleState;	//当前累计签单状态1-1未签到，0-已签到
	public int _monNumber;		//本月签到总天数
	public int _totalDay;			//累计签到多少天
	public int _canDay;			//补签剩余次数
	public int _singleItemNum; //单签/补签双倍使用物品数量
	
	public static XHSignInDataManager Instance{   //工厂模式
		get{
			if(instance == null)
			{
				instance = new XHSignInDataManager();
			}
			return	instance;
		}
	}
	
	
	/// <summary>
	/// 保存单个物品列表
	/// </summary>
	public void SaveSingleReward(XHSignInReward reward)
	{
		singleReward.Add (reward);
	}

	public int GetRewardCount()
	{
		return singleReward.Count;
	}
	
	/// <summary>
	/// 获取单个物品
	/// </summary>
	/// <returns>The single item.</returns>
	/// <param name="id">Identifier.</param>
	public XHSignInReward GetSingleReward(int id)
	{
		int count = singleReward.Count;
		for (int i=0; i<count; i++) {
			if(id == singleReward[i].id)
			{
				return singleReward[i];
			}
		}
		return null;
	}
	/// <summary>
	/// 获取奖励列表
	/// </summary>
	/// <returns>The single item list.</returns>
	public List<XHSignInReward> GetSingleRewardList()
	{
		return singleReward;
	}
}
