/// <summary>
/// Wing table row; the view uses the max stats as bar caps and the upItem fields as the advance
/// cost.
/// </summary>
public class XHMasterWingInfo
{
	public int id;
	public int wingId;
	public string wingName;
	public int typeId;
	public int wingColor;
	public int maxAttack;
	public int maxHp;
	public int maxDefense;
	public int upItemId;
	public int upItemType;
	public int upItemNum;
	public string iconId;
}
