/*
 * Turns table cell strings into game values: reward lists, buff id arrays, weekly opening-day text
 * and bracketed vectors. ConvertRewardProp splits a reward string on '|' and hands each piece to
 * GetPropData, which reads ':'-separated fields into a RewardProp. ParseItemSingle then maps a
 * RewardProp or a ResultReward onto an XHItemSingle. Numbers are read with int.Parse and
 * float.Parse, so a malformed field throws instead of being skipped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RewardProp
{
	public int pro;			//抽中几率
	public int propId;		//道具ID
	public int propType;	//道具类型 确定id对应的表 1.道具表 2.主公表 3.英雄表 4.装备表 5.符文表 6装备强化表
	public int baseNum;		//数量
	public float numRatio;	//数量增幅
}

public class TFDataHelper
{
	static Dictionary<string,int> li;

	/// <summary>
	/// 统一角色奖励表转换
	/// </summary>
	/// <returns>The prop.</returns>
	/// <param name="data">1:1:1:1:1|2:2:2:2:2...</param>
	public static List<RewardProp> ConvertRewardProp(string data)
	{
		List<RewardProp> result = new List<RewardProp> ();
		// A null or empty string gives an empty list rather than null.
		if(string.IsNullOrEmpty(data)){return result;}
		if(data.Contains("|"))
		{
			// An empty piece, such as the one after a trailing '|', makes GetPropData return null,
			// and that null is added to the list.
			string[] rps = data.Split(new char[]{'|'});
			foreach(var rp in rps)
			{
				result.Add(GetPropData(rp));
			}
		}else
		{
			result.Add(GetPropData(data));
		}
		return result;
	}
	
	static RewardProp GetPropData(string data)
	{
		if(string.IsNullOrEmpty(data)){return null;}
		RewardProp result = new RewardProp ();
		// Fields are positional: chance, id, type, count, ratio. For example, "50:1001:1:3:0.5"
		// gives pro 50, propId 1001, propType 1, baseNum 3, numRatio 0.5; fewer than five fields
		// throws IndexOutOfRangeException, and extra fields are ignored.
		string[] datas = data.Split (new char[]{':'});
		result.pro = int.Parse (datas [0]);
		result.propId = int.Parse(datas [1]);
		result.propType = int.Parse (datas [2]);
		result.baseNum = int.Parse (datas [3]);
		// numRatio is parsed as a float, so a fractional value in the table is kept.
		result.numRatio = float.Parse(datas[4]);
		return result;
	}

	/// <summary>
	/// 转换为ItemSingle
	/// </summary>
	/// <returns>The item single.</returns>
	/// <param name="reward">Reward.</param>
	public static XHItemSingle ParseItemSingle(RewardProp reward)
	{
		// Only id, type and base count are carried over; the draw chance pro and numRatio are
		// dropped.
		return new XHItemSingle{
			itemId = reward.propId,
			typeId = reward.propType,
			count = reward.baseNum
		};
	}

	public static XHItemSingle ParseItemSingle(ResultReward reward)
	{
		return new XHItemSingle{
			itemId = reward.id,
			typeId = reward.type,
			count = reward.num
		};
	}

	public static int[] BuffId(string data)
	{
		int[] result = null;
		// "7" gives {7} and "3|5" gives {3, 5}; every piece must parse as an int.
		if (!data.Contains ("|")) {
			result = new int[1];
			result[0] = int.Parse(data);
		} else {
			string[] datas = data.Split(new char[]{'|'});
			result = new int[datas.Length];
			for(int i =0; i < result.Length; i++)
			{
				result[i] = int.Parse(datas[i]);
			}
		}
		return result;
	}
						
	/// <summary>
	/// 解析arena开启日期
	/// </summary>
	/// <returns>The time string.</returns>
	/// <param name="data">Data.</param>
	public static string OpenTimeString(string data)
	{
		// For example, "1|3" builds "每周一,三开启"; a single day such as "7" builds "每周日开启".
		string result = "每周";
		if(data.Contains("|"))
		{
			string[] day = data.Split(new char[]{'|'});
			for(int i = 0; i < day.Length; i++)
			{
				result += ParseDay(day[i]);
				if(i != day.Length - 1)
				{
					result += ",";
				}
			}
		}else
		{
			result += ParseDay(data);
		}
		result += "开启";
		return result;
	}
	
	static string ParseDay(string data)
	{
		string result = string.Empty;
		// "1" to "6" map to their numerals and "7" maps to "日"; any other text maps to an empty
		// string, so an unknown day leaves only its comma in the output.
		switch(data)
		{
		case "1":
			result = "一";
			break;
		case "2":
			result = "二";
			break;
		case "3":
			result = "三";
			break;
		case "4":
			result = "四";
			break;
		case "5":
			result = "五";
			break;
		case "6":
			result = "六";
			break;
		case "7":
			result = "日";
			break;
		}
		return result;
	}

	/// <summary>
	/// 表格数值转换
	/// </summary>
	/// <returns>The vector3.</returns>
	/// <param name="str">String.</param>
	public static Vector3 ParseVector3(string str)
	{
		// Both brackets must be present: "(1,2.5,0)" becomes (1, 2.5, 0). Otherwise an error is
		// logged and Vector3.zero is returned, which callers cannot tell apart from a real zero
		// vector.
		if(str.Contains("(") && str.Contains(")"))
		{
			str = str.Replace("(",string.Empty).Replace(")",string.Empty);
			string[] datas = str.Split(new char[]{','});
			float x = float.Parse(datas[0]);
			float y = float.Parse(datas[1]);
			float z = float.Parse(datas[2]);
			Vector3 result = new Vector3(x,y,z);
			return result;
		}
		TFDebug.LogError(str + "---不满足转换为vector3的格式");
		return Vector3.zero;
	}
}
