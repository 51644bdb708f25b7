using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Data for one friend entry; state is 1 online, 2 offline.
/// </summary>
public class XHFriend   //单个好友数据结构
{
	public string uid;			//好友Id
	public int vip;				//vip
	public int level;			//等级
	public string name;			//名字
	public int state;			//状态 	1在线2离线
	public float powe;			//战队战力
	public string head;			//头像

}



/// <summary>
/// Keeps friend, request, recommend and blacklist lists, each with a count field that the Save
/// methods raise and the Clear methods reset to zero.
/// </summary>
public class XHFriendDataManager
{
	private static XHFriendDataManager instance = new XHFriendDataManager ();
	private List<XHFriend> friendList = new List<XHFriend> ();		//已经好友列表
	private List<XHFriend> requestFriendList = new List<XHFriend> ();		//好友申请列表
	private List<XHFriend> recommendFriendList = new List<XHFriend> ();	//推荐好友列表
	private List<XHFriend> blackFriendList = new List<XHFriend> ();		//黑名单列表
	
	public int friendCount = 0;  	//好友数量
	public int requestCount = 0;	//好友申请数量
	public int recommendFriendCount = 0;//推荐好友数量
	public int blackCount = 0;		//黑名单数量
	
	public static XHFriendDataManager Instance{   //工厂模式
		get{
			if(instance == null)
			{
				instance = new XHFriendDataManager();
			}
			return	instance;
		}
	}
	/// <summary>
	/// 清空所有数据--退出好友面板
	/// </summary>
	public void Clear()
	{
		requestFriendList.Clear ();
		friendList.Clear ();
		recommendFriendList.Clear ();
		blackFriendList.Clear ();
		requestCount = 0;
		friendCount = 0;
		blackCount = 0;
		recommendFriendCount = 0;
	}

	/// <summary>
	/// 请求黑名单清空数据--
	/// </summary>
	public void ClearBlack()
	{
		blackFriendList.Clear ();
		blackCount = 0;
	}

	/// <summary>
	/// Moves the matching request into the friend list and counts the friend; requestCount is left
	/// as it is. If no request has this uid, a blank XHFriend is still added to the friend list.
	/// </summary>
	public void UpdateFriend(string uid)
	{
		int count = requestFriendList.Count;
		XHFriend xhFriend = new XHFriend ();
		for (int i=0; i<count; i++) {
			if(requestFriendList[i].uid == uid)
			{
				xhFriend = requestFriendList[i];
				requestFriendList.Remove(requestFriendList[i]);
				break;
			}
		}
		friendList.Add (xhFriend);
		friendCount++;
	}


	/// <summary>
	/// 保存好友信息
	/// </summary>
	/// <param name="friend">Friend.</param> 
	public void SaveFriendData(XHFriend friend)
	{
		friendList.Add (friend);
		friendCount++;
	}

	/// <summary>
	/// 保存好友申请信息
	/// </summary>
	/// <param name="friend">Friend.</param>
	public void SaveRequestFriendData(XHFriend friend)
	{
		requestFriendList.Add (friend);
		requestCount++;
	}

	/// <summary>
	/// 清除推荐好友
	/// </summary>
	public void ClearRecommend()
	{
		recommendFriendList.Clear ();
		recommendFriendCount = 0;
	}
	/// <summary>
	/// 清除好友
	/// </summary>
	public void ClearPrifend()
	{
		friendList.Clear ();
		friendCount = 0;
	}

	/// <summary>
	/// 保存推荐好友
	/// </summary>
	/// <param name="friend">Friend.</param>
	public void SaveRecommendFriendData(XHFriend friend)
	{
		recommendFriendList.Add (friend);
		recommendFriendCount++;
	}

	/// <summary>
	/// 保存黑名单信息
	/// </summary>
	/// <param name="friend">Friend.</param>
	public void SaveBalckFriendData(XHFriend friend)
	{
		blackFriendList.Add (friend);
		blackCount++;
	}
	/// <summary>
	/// 获取好友列表
	/// </summary>
	/// <returns>The friend list.</returns>
	public List<XHFriend> GetFriendList()
	{
		return friendList;
	}

	/// <summary>
	/// 获取申请好友列表
	/// </summary>
	/// <returns>The request friend list.</returns>
	public List<XHFriend> GetRequestFriendList()
	{
		return requestFriendList;
	}

	/// <summary>
	/// 获取推荐好友列表
	/// </summary>
	/// <returns>The recommend friend list.</returns>
	public List<XHFriend> GetRecommendFriendList()
	{
		return recommendFriendList;
	}

	/// <summary>
	/// 获取黑名单好友列表
	/// </summary>
	/// <returns>The black friend list.</returns>
	public List<XHFriend> GetBlackFriendList()
	{
		return blackFriendList;
	}

	/// <summary>
	/// 删除某个好友申请
	/// </summary>
	/// <param name="uid">Uid.</param>
	public void RemoveRequestFriend(string uid)
	{	
		int count = requestFriendList.Count;
		for(int i=0;i<count;i++)
		{
			if(uid == requestFriendList[i].uid)
			{
				requestFriendList.Remove (requestFriendList[i]);
				break;
			}
		}
	}
	
	/// <summary>
	/// 删除某个好友
	/// </summary>
	/// <param name="uid">Uid.</param>
	public void RemoveFriend(string uid)
	{
		if (friendList.Remove (GetFriend (uid)))
		{
			friendCount--;
		}
	}
	
	/// <summary>
	/// 通过ID获取好友
	/// </summary>
	/// <returns>The friend.</returns>
	/// <param name="uid">Uid.</param>
	public XHFriend GetFriend(string uid)
	{	
		int count = friendList.Count;
		for(int i=0;i<count;i++)
		{
			if(uid == friendList[i].uid)
			{
				return friendList[i];
			}
		}
		return null;
	}

	public XHFriend GetRequestFriend(string uid)
	{
		int count = requestFriendList.Count;
		for(int i=0;i<count;i++)
		{
			if(uid == requestFriendList[i].uid)
			{
				return requestFriendList[i];
			}
		}
		return null;
	}
}
