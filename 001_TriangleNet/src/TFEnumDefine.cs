/// <summary>
/// Enums shared by the TC battle code.
/// </summary>
public class TFEnumDefine
{
	//怪物类型（MonsterData.monster_type），名称同 TFTCCombatPanel.GetMonsterTypeName
	public enum TFMonsterType
	{
		Normal = 1,		//普通
		Flying = 2,		//飞行
		Phantom = 3,	//隐身：半透明显示
		PhysicsDef = 4,	//物抗
		MagicDef = 5,	//魔抗
		Split = 6,		//分裂
		Archive = 7,	//Boss：走到仓库算三次漏怪
	}
}
