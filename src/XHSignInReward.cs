using UnityEngine;

public class XHSignInReward
{
	public int id;			//签到信息ID
	public int day_num;	//累计签到天数
	/// <summary>
	/// Entries are separated by commas.
	/// </summary>
	public string itemReward;	//内容"IdXNumX否允许VIPX倍数,"
	public int vip_level;		//所需VIP等级
	public int multiple;		//含免费倍数
}
