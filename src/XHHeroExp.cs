/// <summary>
/// One row of the experience table: a level and its experience value.
/// </summary>
public class XHHeroExp
{
	public int level;

	public int exp;
}
