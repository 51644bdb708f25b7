/*
 * Lazily created singleton holding hero attributes and a level-to-experience table. SaveHeroData
 * merges each record with the hero's XML data and sets the next-level experience from the table,
 * so experience rows must be saved first. SortHero applies five sorts in turn. Clear empties the
 * hero list but keeps the table.
 */
using System.Collections.Generic;

public class XHHeroUpgradeDataManager
{
	private static XHHeroUpgradeDataManager instance;

	private List<XHHeroAttribute> heroAttriList = new List<XHHeroAttribute>();

	private List<XHHeroExp> heroExpXml = new List<XHHeroExp>();

	public static XHHeroUpgradeDataManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new XHHeroUpgradeDataManager();
			}
			return instance;
		}
	}

	public void SaveHeroData(XHHeroUpgrade hero)
	{
		XHHeroAttribute xHHeroAttribute = new XHHeroAttribute();
		XHHeroXMLAttribute heroDataByHeroID = XHHeroXMLDataManage.Instance.GetHeroDataByHeroID(hero.heroId);
		if (heroDataByHeroID != null)
		{
			xHHeroAttribute.heroXml = heroDataByHeroID;
		}
		xHHeroAttribute.star = hero.star;
		xHHeroAttribute.heroState = 0;
		xHHeroAttribute.heroXml.heroColor = hero.color;
		xHHeroAttribute.heroXml.heroLevel = hero.lv;
		xHHeroAttribute.heroXml.heroStar = hero.star;
		xHHeroAttribute.heroExp = hero.exp;
		xHHeroAttribute.heroNextExp = GetHeroExpByLevel(hero.lv);
		heroAttriList.Add(xHHeroAttribute);
	}

	public void SortHero()
	{
		// Each sort result replaces the list, and SortHeroTabel runs last.
		heroAttriList = XHHeroDataManage.Instance.SortHeroColor(heroAttriList);
		heroAttriList = XHHeroDataManage.Instance.SortHeroStar(heroAttriList);
		heroAttriList = XHHeroDataManage.Instance.SortHeroLevel(heroAttriList);
		heroAttriList = XHHeroDataManage.Instance.SortHeroProfess(heroAttriList);
		heroAttriList = XHHeroDataManage.Instance.SortHeroTabel(heroAttriList);
	}

	public XHHeroAttribute GetHeroByID(int heroID)
	{
		int count = heroAttriList.Count;
		for (int i = 0; i < count; i++)
		{
			if (heroID == heroAttriList[i].heroXml.heroID)
			{
				return heroAttriList[i];
			}
		}
		return null;
	}

	public List<XHHeroAttribute> GetAllHero => heroAttriList;

	public void Clear()
	{
		heroAttriList.Clear();
	}

	public void SaveHeroExpData(XHHeroExp exp)
	{
		heroExpXml.Add(exp);
	}

	/// <summary>
	/// Levels above the table's last entry clamp to it; with the last row at level 80, lv 95
	/// returns level 80's exp. A level that is not found returns 0. The table must hold at least
	/// one row.
	/// </summary>
	public int GetHeroExpByLevel(int lv)
	{
		int count = heroExpXml.Count;
		if (lv > heroExpXml[count - 1].level)
		{
			lv = heroExpXml[count - 1].level;
		}
		for (int i = 0; i < count; i++)
		{
			if (lv == heroExpXml[i].level)
			{
				return heroExpXml[i].exp;
			}
		}
		return 0;
	}
}
