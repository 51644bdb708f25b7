/// <summary>
/// Plain data row for one level: exp, levelMax, levelGivePower and bagNum.
/// </summary>
public class XHMasterLevelLimit
{
	public int level;
	public int exp;
	public int levelMax;
	public int levelGivePower;
	public int bagNum;
}
