using UnityEngine;
using System.Collections.Generic;

public class XHSourceInfo
{
	public XHSourceInfo()
	{

	}
	/// <summary>
	/// 地图ID
	/// </summary>
	public int mapId;

	/// <summary>
	/// 第几波
	/// </summary>
	public int wave_Id;

	/// <summary>
	/// 所获得的星数量
	/// </summary>
	public int starNum;

}
public class XHHeroSourceDataManager
{

	//精灵来源获取
	public static Dictionary<string, XHSourceInfo> starNumList = new Dictionary<string, XHSourceInfo>();

	//主题界面推送消息通知 来源提示
	public static int _pNum;
	/// <summary>
	/// Static counters shared across all instances.
	/// </summary>
	public static int _sNum;

	public XHHeroSourceDataManager()
	{

	}

}
