using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Socket错误提示.
/// </summary>
public class TFTipMessage
{
	/// <summary>
	/// Socket出错误了.
	/// </summary>
	public const string Socket_Error = "网络出现异常，请检查是否已打开网络！";
	
	/// <summary>
	/// The result error.
	/// </summary>
	public const string Result_Error1 = "服务器处理异常";
	
	public const string Result_Error2 = "帐号在其他地方登录,您已被迫下线";
	
	public const string Result_Error3 = "请求接口不存在";
	
	/// <summary>
	/// 欢迎界面的邮箱不能为空.
	/// </summary>
	public const string Welcome_Email = "邮箱不能为空！";
	
	/// <summary>
	/// 欢迎界面的密码不能为空.
	/// </summary>
	public const string Welcome_Password = "密码不能为空！";
	
	/// <summary>
	/// 注册界面的邮箱格式不匹配
	/// </summary>
	public const string Register_Email = "邮箱格式不正确，请重新输入！";
	
	/// <summary>
	/// The register password.
	/// </summary>
	public const string Register_Password = "密码长度不符，请重新输入！";
	
	/// <summary>
	/// The register email exist.
	/// </summary>
	public const string Register_EmailExist = "该帐号已存在，请重新输入！";
	
	/// <summary>
	/// The register sure password.
	/// </summary>
	public const string Register_SurePassword = "确认密码不能为空！";
	
	/// <summary>
	/// The register result password.
	/// </summary>
	public const string Register_ResultPassword = "2次输入的密码不相同！";
	
	public const string Login_Emial = "该账号不存在，请重新输入！";
	
	public const string Login_Password = "密码错误，请重新输入密码！";
	
	/// <summary>
	/// The role much.
	/// </summary>
	public const string Role_Much = "当前在线人数过多,请稍后再试！";
	
	/// <summary>
	/// The role name.
	/// </summary>
	public const string Role_Name = "角色名称不能为空！";
	
	/// <summary>
	/// The role exist.
	/// </summary>
	public const string Role_Exist = "角色名称已被占用！";
	
	/// <summary>
	/// The hero select zero.
	/// </summary>
	public const string Hero_SelectZero = "请选择出战英雄！";
	
	public const string Master_SelectZero = "请选择出战主公！";
	
	public const string Hero_EmbattleZero = "请布阵出战英雄！";
	
	public const string Sweep_Clearance = "未达3星,不能扫荡";
	
	public const string Sweep_Limit = "攻打次数上线";
	
	public const string Sweep_Roll = "扫荡券不足";
	
	public const string Sweep_Strength = "体力不足";
	
	public const string RewardBox1 = "条件还没达到";
	
	public const string RewardBox2 = "已经领取过";

	/// <summary>
	/// Loading-screen tips; entries are plain display text with no required order.
	/// </summary>
	public static List<string> lsTip = new List<string>()
	{
		"开战前，根据英雄特点布好阵容很重要哦",
		"商城里有许多珍贵的物品，记得多去逛逛，总有你需要的~~~",
		"每个英雄都有各自的特点，征战之时，别忘了多试试",
		"duang~daung~惊喜不断，豪礼天天，一起征战属于你的三国",
		"战士是个肉盾，虽然攻击范围较小，却是一场战斗胜利不可缺少的伙伴",
		"射手、炮手、法师、军师都是输出，攻击范围较大，但血量较少",
		"谋士是个辅助，总以他炫酷的技能助力战争的胜果",
		"法师、炮手是隐身怪唯一的克制职业",
		"听说飞行怪最怕我们的敏捷的射手哦",
		"分裂怪要提前消灭哦，怪蜀黍说每次它一分裂，他就哭了~~~",
		"主公的技能要找准时机释放，才能有最大的价值",
		"主公能吸引怪物的目光，减缓怪物前进的节奏",
		"BOSS关卡有丰厚的奖励……",
		"副本通关后还有关卡宝箱奖励",
		"每个职业的主公拥有可为对应职业所有武将提升属性的被动技能",
		"在一场战斗开始前，要慎重的选择出战主公",
		"哎呀！！！充点小钱玩玩，会更酸爽DI……",
		"加载时不耗流量的~~~"
	};
}
