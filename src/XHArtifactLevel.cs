/// <summary>
/// Plain data row for one level, with upgrade item fields and protextItemNum.
/// </summary>
public class XHArtifactLevel
{
	public int level;
	public int upItemId;
	public int upItemType;
	public int upItemNum;
	public int upProbability;
	public int protextItemNum;
}
