/*
 * Holds one hero's level, star, color, id and experience for SaveHeroData.
 */
using UnityEngine;

public class XHHeroUpgrade
{
	public int lv;

	public int star;

	public int color;

	public int heroId;

	public int exp;
}
