/// <summary>
/// Per-monster multipliers on the defending attribute values in the harm formulas; each stays at 1.
/// </summary>
public class MonsterChangeRatio
{
	public float defense_arg = 1f;
	public float eva_arg = 1f;
	public float toughness_arg = 1f;
	public float guard_arg = 1f;
}
