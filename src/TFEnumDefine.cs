/// <summary>
/// Enums shared by the TC battle code.
/// </summary>
public class TFEnumDefine
{
	//怪物类型（MonsterData.monster_type），名称同 TFTCCombatPanel.GetMonsterTypeName
	public enum TFMonsterType
	{
		Phantom = 3,	//隐身：半透明显示
		Archive = 7,	//Boss：走到仓库算三次漏怪
	}
}
