/// <summary>
/// Training tier row; the view shows costItemNum and gates the tier by vipLevel.
/// </summary>
public class XHMasterWingTrain
{
	public int id;
	public int costItemId;
	public int costItemTypeId;
	public int costItemNum;
	public int randomMin;
	public int randomMax;
	public int vipLevel;
}
