using UnityEngine;

/// <summary>
/// 星位信息
/// </summary>
public class XHStarInfo {
	
	public int heroId;					//侠客id
	public int starId;					//星位id
	/// <summary>
	/// The comment says active, but the field is an int level, so use it by value.
	/// </summary>
	public int starLv;					//是否激活
	
}

/// <summary>
/// 星空图英雄魂魄
/// </summary>
public class XHStarMapSoul {
	
	public int upgradeState;		//是否满足侠客升级
	public int starSoul;			//魂魄数量
	public string soul;				//魂魄icon
	
}
