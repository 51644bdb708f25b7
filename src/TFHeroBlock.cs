/*
 * Grid cell that records which hero stands on it; CompareTo orders cells by blockId.
 */
using UnityEngine;

public class TFHeroBlock : MonoBehaviour
{

	#region Member.
	public TFPKHero chara;
	public int blockId;
	#endregion

	public int CompareTo (object target)
	{
		TFHeroBlock other = target as TFHeroBlock;
		return this.blockId.CompareTo (other.blockId);
	}
}
