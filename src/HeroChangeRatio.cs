/// <summary>
/// Per-hero multipliers on the attribute values in the harm formulas. Nothing changes them yet, so
/// each stays at 1 and the raw attribute counts as it is.
/// </summary>
public class HeroChangeRatio
{
	public float attack_arg = 1f;
	public float defense_arg = 1f;
	public float hit_arg = 1f;
	public float eva_arg = 1f;
	public float crit_arg = 1f;
	public float toughness_arg = 1f;
	public float kill_arg = 1f;
	public float guard_arg = 1f;
}
