/*
 * Keeps the player's sprite collection on the client and draws it into list cells. Server results
 * are first buffered into three lists (seen, fragment and owned) through the Save methods.
 * HeroServerDataIntergra then joins each entry with its XML definition into one merged list,
 * appending fragments, then owned, then seen, and SortHero reorders the owned block. Other screens
 * read and patch that merged list through the shared instance, and XHHeroPublicFunction walks it
 * to fill each cell's icon, name, level, quality frame, stars, and equipment slots or fragment
 * progress.
 */
using UnityEngine;
using System.Collections.Generic;

/*精灵*/

//激活的精灵属性已经获得的
public class XHHeroDataManage
{
	/// <summary>
	/// 存储 已见数据 从服务器返回
	/// </summary>
	private List<XHIsActivateHero> heroHlLtList = new List<XHIsActivateHero>();

	/// <summary>
	/// 存储碎片数据
	/// </summary>
	private List<XHIsActivateHero> heroHlabeltList = new List<XHIsActivateHero>();

	/// <summary>
	/// 服务器数据
	/// </summary>
	private List<XHHeroServer> heroHeroServerList = new List<XHHeroServer>();

	/// <summary>
	/// 精灵清清单
	/// </summary>
	private List<XHHeroAttribute> heroAttriList = new List<XHHeroAttribute>();

	/// <summary>
	/// 星阶list
	/// </summary>
	public List<XHStarInfo> heroStarInfoList = new List<XHStarInfo>();

	private static XHHeroDataManage instance = new XHHeroDataManage();

	public static XHHeroDataManage Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new XHHeroDataManage();
			}
			return instance;
		}
	} 

	/// <summary>
	/// 清理所有的数据
	/// </summary>
	public void ClearList()
	{
		// heroStarInfoList is not cleared here. Clearing before the next merge matters because
		// HeroServerDataIntergra only appends, so merging twice without this would list every
		// sprite twice.
		heroHlLtList.Clear();
		heroHlabeltList.Clear();
		heroHeroServerList.Clear();
		heroAttriList.Clear();
	}

	/// <summary>
	///  已见数据 从服务器返回
	/// </summary>
	/// <param name="hero">Hero.</param>
	public void SaveHlLtListData(XHIsActivateHero hero)
	{
		heroHlLtList.Add(hero);
	}

	/// <summary>
	///  碎片数据 从服务器返回
	/// </summary>
	/// <param name="hero">Hero.</param>
	public void SaveHlabeltListData(XHIsActivateHero hero)
	{
		heroHlabeltList.Add(hero);
	}


	public void SaveHeroData(XHHeroServer hero)
	{
		heroHeroServerList.Add(hero);
	}
	/// <summary>
	/// 整合
	/// </summary>
	public void HeroServerDataIntergra()
	{
		List<XHHeroAttribute> heroAttribute_YJList = new List<XHHeroAttribute>();
		// Seen entries get state 2, and fragment entries on the next call get state 1; owned
		// entries built below get state 0.
		heroAttribute_YJList = ResultList(heroHlLtList, false);

		List<XHHeroAttribute> heroAttribute_PSList = new List<XHHeroAttribute>();
		heroAttribute_PSList = ResultList(heroHlabeltList, true);

		List<XHHeroAttribute> heroAttribute_JHList = new List<XHHeroAttribute>();
		int count = heroHeroServerList.Count;
		//把服务器返回精灵数据 添加到需要的数据结构中
		for (int i = 0; i < count; i++)
		{
			XHHeroAttribute heroAttribute = new XHHeroAttribute();
			// When the XML lookup returns null, heroXml keeps whatever the XHHeroAttribute
			// constructor gave it, and the next lines still write into it.
			XHHeroXMLAttribute heroAttribute_Xml = XHHeroXMLDataManage.Instance.GetHeroDataByHeroID(heroHeroServerList[i].heroId);
			if (heroAttribute_Xml != null)
			{
				heroAttribute.heroXml = heroAttribute_Xml;
			}
			// Server star, color and level are written onto heroXml, which is the object that
			// SortHero and the cell filler read.
			heroAttribute.star = heroHeroServerList[i].star;
			heroAttribute.heroState = 0;//0，激活
			heroAttribute.heroXml.heroColor = heroHeroServerList[i].color;
			heroAttribute.heroXml.heroLevel = heroHeroServerList[i].lv;
			heroAttribute.heroXml.heroStar = heroHeroServerList[i].star;

			heroAttribute.wearList = heroHeroServerList[i].wearEquipList;
			heroAttribute_JHList.Add(heroAttribute);
		}

		//所有精灵
		//碎片排序
		count = heroAttribute_PSList.Count;
		// Append order gives fragments, then owned, then seen. The sorts only ever swap two
		// neighbours that are both state 0, so the owned block stays between the other two groups.
		for (int i = 0; i < count; i++)
		{
			heroAttriList.Add(heroAttribute_PSList[i]);
		}
		//激活排序
		count = heroAttribute_JHList.Count;
		for (int i = 0; i < count; i++)
		{
			heroAttriList.Add(heroAttribute_JHList[i]);
		}
		//已见精灵
		count = heroAttribute_YJList.Count;
		for (int i = 0; i < count; i++)
		{
			heroAttriList.Add(heroAttribute_YJList[i]);
		}
	}

	/// <summary>
	/// 填充精灵的 趋势 乐平特征等数据 
	/// </summary>
	/// <param name="list">List.</param>
	/// <param name="state">If set to <c>true</c> state.</param>
	private List<XHHeroAttribute> ResultList(List<XHIsActivateHero> list, bool state)
	{
		// Builds one attribute per buffered server entry. The fragment counts (sNum, nNum) and
		// star are copied only when the XML definition is found; otherwise the entry is still
		// added, with only its state set.
		List<XHHeroAttribute> heroAttribute_YJList = new List<XHHeroAttribute>();
		int count = list.Count;
		for (int i = 0; i < count; i++)
		{
			XHHeroAttribute heroAttribute = new XHHeroAttribute();
			XHHeroXMLAttribute heroAttribute_Xml = XHHeroXMLDataManage.Instance.GetHeroDataByHeroID(list[i].heroId);
			if (heroAttribute_Xml != null)
			{
				heroAttribute.heroXml = heroAttribute_Xml;
				heroAttribute.sNum = list[i].sNum;
				heroAttribute.nNum = list[i].nNum;
				heroAttribute.star = heroAttribute_Xml.heroStar;
				heroAttribute.heroXml.heroLevel = heroAttribute_Xml.heroLevel;
			}
			if (state)
			{
				heroAttribute.heroState = 1;//1，碎片 
			}
			else
			{
				heroAttribute.heroState = 2;//2 ，已见元
			}
			heroAttribute_YJList.Add(heroAttribute);
		}
		return heroAttribute_YJList;
	}

	/// <summary>
	/// 把 服务器传的数据 整合到所有需要的结构中   排序
	/// </summary>
	public void SortHero()
	{
		// Five passes give a combined order. Each later pass only swaps neighbours that tie on
		// every earlier key, so the result is color descending, then star descending, level
		// descending, profession ascending and table ID ascending. Reordering the passes would
		// break the ties differently.
		heroAttriList = SortHeroColor(heroAttriList);
		heroAttriList = SortHeroStar(heroAttriList);
		heroAttriList = SortHeroLevel(heroAttriList);
		heroAttriList = SortHeroProfess(heroAttriList);
		heroAttriList = SortHeroTabel(heroAttriList);

	}

	/// <summary>
	/// Moves the entry at index to the last non-seen slot (count - 1) by successive swaps, shifting
	/// the entries in between left by one. Example: index 1 with count 4 swaps 2↔1, then 3↔2, and
	/// the entry ends at 3. If index is at or past count - 1, nothing moves.
	/// </summary>
	public void SortHeroPosEnd(int index)
	{
		int count = GetAllHasHeroCount();
		for (int i = index + 1; i < count; i++)
		{
			XHHeroAttribute hero1 = heroAttriList[i];
			heroAttriList[i] = heroAttriList[i - 1];
			heroAttriList[i - 1] = hero1;
		}
	}
	/// <summary>
	/// 按颜色排序
	/// </summary>
	/// <param name="heroList">Hero list.</param>
	public List<XHHeroAttribute> SortHeroColor(List<XHHeroAttribute> heroList)
	{
		// Bubble sort, descending by color, that only compares pairs where both are owned.
		// Fragment and seen entries never move and act as barriers. Example: owned colors [3,5]
		// become [5,3].
		for (int i = 0; i < heroList.Count; i++)
		{
			for (int j = 0; j < heroList.Count - i - 1; j++)
			{
				if (heroList[j].heroState == 0 && heroList[j + 1].heroState == 0)//都是激活
				{
					if (heroList[j].heroXml.heroColor < heroList[j + 1].heroXml.heroColor)
					{
						XHHeroAttribute heroTmp = heroList[j + 1];
						heroList[j + 1] = heroList[j];
						heroList[j] = heroTmp;
					}
				}

			}
		}
		return heroList;
	}

	/// <summary>
	/// 按星阶 排序
	/// </summary>
	/// <param name="heroList">Hero list.</param>
	public List<XHHeroAttribute> SortHeroStar(List<XHHeroAttribute> heroList)
	{
		// Only neighbours with equal color are compared, so stars are ordered within each color
		// group that SortHeroColor left contiguous.
		for (int i = 0; i < heroList.Count; i++)
		{
			for (int j = 0; j < heroList.Count - i - 1; j++)
			{
				//都是激活且颜色相同
				if (heroList[j].heroState == 0 && heroList[j + 1].heroState == 0 && heroList[j].heroXml.heroColor == heroList[j + 1].heroXml.heroColor)
				{
					//星阶
					if (heroList[j].heroXml.heroStar < heroList[j + 1].heroXml.heroStar)
					{
						XHHeroAttribute heroTmp = heroList[j + 1];
						heroList[j + 1] = heroList[j];
						heroList[j] = heroTmp;
					}
				}

			}
		}
		return heroList;
	}

	/// <summary>
	/// 按等级 排序
	/// </summary>
	/// <param name="heroList">Hero list.</param>
	public List<XHHeroAttribute> SortHeroLevel(List<XHHeroAttribute> heroList)
	{
		// Level order applies only inside groups that already tie on color and star.
		for (int i = 0; i < heroList.Count; i++)
		{
			for (int j = 0; j < heroList.Count - i - 1; j++)
			{
				//都是激活 且颜色和星阶相同
				if (heroList[j].heroState == 0 && heroList[j + 1].heroState == 0 && heroList[j].heroXml.heroColor == heroList[j + 1].heroXml.heroColor && heroList[j].heroXml.heroStar == heroList[j + 1].heroXml.heroStar)
				{
					//比较 等级	
					if (heroList[j].heroXml.heroLevel < heroList[j + 1].heroXml.heroLevel)
					{
						XHHeroAttribute heroTmp = heroList[j + 1];
						heroList[j + 1] = heroList[j];
						heroList[j] = heroTmp;
					}
				}
			}
		}
		return heroList;
	}

	/// <summary>
	/// 按职业排序
	/// </summary>
	/// <param name="heroList">Hero list.</param>
	public List<XHHeroAttribute> SortHeroProfess(List<XHHeroAttribute> heroList)
	{
		int count = heroList.Count;
		for (int i = 0; i < count; i++)
		{
			// Unlike the earlier keys, profession is ascending: the swap happens when the left
			// value is greater.
			for (int j = 0; j < count - i - 1; j++)
			{
				//都是激活 且颜色和 星阶  等级相同
				if (heroList[j].heroState == 0 && heroList[j + 1].heroState == 0 && heroList[j].heroXml.heroColor == heroList[j + 1].heroXml.heroColor && heroList[j].heroXml.heroStar == heroList[j + 1].heroXml.heroStar && heroList[j].heroXml.heroLevel == heroList[j + 1].heroXml.heroLevel)
				{
					//比较 职业
					if (heroList[j].heroXml.heroProfess > heroList[j + 1].heroXml.heroProfess)
					{
						XHHeroAttribute heroTmp = heroList[j + 1];
						heroList[j + 1] = heroList[j];
						heroList[j] = heroTmp;
					}
				}
			}
		}
		return heroList;
	}

	/// <summary>
	/// 按表Id排序  
	/// </summary>
	/// <param name="heroList">Hero list.</param>
	public List<XHHeroAttribute> SortHeroTabel(List<XHHeroAttribute> heroList)
	{
		// Final tie-break, ascending by table ID, among owned entries that match on all four
		// earlier keys.
		int count = heroList.Count;
		for (int i = 0; i < count; i++)
		{
			for (int j = 0; j < count - i - 1; j++)
			{
				//都是激活 且颜色和 星阶  等级 职业相同
				if (heroList[j].heroState == 0 && heroList[j + 1].heroState == 0 && heroList[j].heroXml.heroColor == heroList[j + 1].heroXml.heroColor && heroList[j].heroXml.heroStar == heroList[j + 1].heroXml.heroStar && heroList[j].heroXml.heroLevel == heroList[j + 1].heroXml.heroLevel && heroList[j].heroXml.heroProfess == heroList[j + 1].heroXml.heroProfess)
				{
					//比较 表Id
					if (heroList[j].heroXml.heroID > heroList[j + 1].heroXml.heroID)
					{
						XHHeroAttribute heroTmp = heroList[j + 1];
						heroList[j + 1] = heroList[j];
						heroList[j] = heroTmp;
					}
				}
			}
		}
		return heroList;
	}

	/// <summary>
	/// 根据英雄的表ID 查找一个英雄的所有数据
	/// </summary>
	/// <returns>The hero by I.</returns>
	public XHHeroAttribute GetHeroByID(int heroID)
	{
		// Linear search that returns the first entry with that XML ID, in any state, or null when
		// none matches.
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

	/// <summary>
	/// 拥有的所有数量 包括激活已见碎片
	/// </summary>
	/// <returns>The has hero count.</returns>
	public int GetAllHasHeroCount()
	{
		// Counts states 0 and 1, so fragments are counted together with owned sprites and only
		// seen entries are left out. Because of the append order, this is also the index of the
		// first seen entry, which SortHeroPosEnd relies on.
		int countNum = heroAttriList.Count;
		int tagNum = 0;
		for (int i = 0; i < countNum; i++)
		{
			if (heroAttriList[i].heroState != 2)
			{
				tagNum++;
			}
		}
		return tagNum;
	}

	/// <summary>
	/// 得到玩家拥有的英雄根据职业
	/// </summary>
	/// <returns>The has hero count by profess.</returns>
	/// <param name="profess">Profess.</param>
	public int GetHasHeroCountByProfess(int profess)
	{
		int countNum = heroAttriList.Count;
		int tagNum = 0;
		for (int i = 0; i < countNum; i++)
		{

			// Same rule as GetAllHasHeroCount, restricted to one profession.
			if (profess == (int)heroAttriList[i].heroXml.heroProfess && heroAttriList[i].heroState != 2)
			{
				tagNum++;
			}
		}
		return tagNum;
	}
	/// <summary>
	/// 得到泛型指针
	/// </summary>
	/// <value>The get allhero list.</value>
	public List<XHHeroAttribute> GetAllheroList
	{
		get
		{
			// Returns the live list itself, so callers that reorder or edit it change the
			// manager's data.
			return heroAttriList;
		}
	}


	/// <summary>
	/// 得到玩家已经激活的英雄根据职业
	/// </summary>
	/// <returns>The hero list by profess.</returns>
	/// <param name="profess">Profess.</param>
	public List<XHHeroAttribute> GetHeroListByProfess(int profess)
	{
		List<XHHeroAttribute> tagHeroAttriList = new List<XHHeroAttribute>();
		int countNum = heroAttriList.Count;
		for (int i = 0; i < countNum; i++)
		{
			// Has no state filter: seen (2) and fragment (1) entries of the profession are
			// returned along with owned ones.
			if (profess == (int)heroAttriList[i].heroXml.heroProfess)
			{
				tagHeroAttriList.Add(heroAttriList[i]);
			}
		}
		return tagHeroAttriList;
	}

	/// <summary>
	/// 刷新一个英雄的客户端数据  数量 等级 颜色等数据
	/// </summary>
	/// <param name="hero">Hero.</param>
	public void UpdateHeroActivite(XHHeroAttribute hero)
	{

		//先刷新客户端数据
		UpdateHeroData(hero);
		//删除碎片中数据
		int count = heroHlabeltList.Count;
		// The fragment buffer is searched by server heroId against the XML ID of the updated
		// sprite.
		for (int i = 0; i < count; i++)
		{
			if (heroHlabeltList[i].heroId == hero.heroXml.heroID)
			{
				// Only the first match is removed. The break is required because Remove shifts
				// later items left while the loop bound count stays at the old length, which would
				// run past the end.
				heroHlabeltList.Remove(heroHlabeltList[i]);
				break;
			}
		}

	}

	/// <summary>
	/// 刷新一个英雄的客户端数据  数量 等级 颜色等数据
	/// </summary>
	/// <param name="hero">Hero.</param>
	public void UpdateHeroData(XHHeroAttribute hero)
	{
		//保存到需要的List中
		int count = heroAttriList.Count;
		for (int i = 0; i < count; i++)
		{
			// Every merged entry with the same ID is patched and switched to owned. Its position
			// in the list is not changed here.
			if (heroAttriList[i].heroXml.heroID == hero.heroXml.heroID)
			{
				heroAttriList[i].sNum = hero.sNum;
				heroAttriList[i].nNum = hero.nNum;
				heroAttriList[i].star = hero.star;
				heroAttriList[i].heroXml.heroStar = hero.star;
				heroAttriList[i].heroXml.heroColor = hero.heroXml.heroColor;
				heroAttriList[i].heroExp = hero.heroExp;
				heroAttriList[i].heroNextExp = hero.heroNextExp;
				heroAttriList[i].wearList = hero.wearList;
				// Setting state 0 makes the entry take part in the owned-only sorts and the
				// equipment display from now on.
				heroAttriList[i].heroState = 0;//改为激活状态
			}
		}
	}

}

/*public functon*/
public class XHHeroPublicFunction
{
	/// <summary>
	/// Created lazily on first read of Instance. The setter can replace or clear it, and a cleared
	/// instance is rebuilt on the next read.
	/// </summary>
	private static XHHeroPublicFunction instance;
	#region 初始化

	public XHHeroPublicFunction ()
	{
	}
	/// <summary>
	/// 获取单件 静态
	/// </summary>
	/// <value>The instance.</value>
	public static XHHeroPublicFunction Instance {
		get {
			if (instance == null) {
				instance = new XHHeroPublicFunction ();
			}
			return instance;
		}
		set {
			instance = value;
		}
	}
	#endregion
	/// <summary>
	/// 通用填充装备元素
	/// </summary>
	/// <param name="root">Root.</param>
	public void FillEquipElement (Transform root, XHHeroAttribute hero, string name, XHRoleType type)
	{
		// Only slots listed in wearList are touched. Slots the server leaves out keep whatever
		// RestoreEquipElement set.
		int count = hero.wearList.Count; 
		root.gameObject.SetActive (true);
		Transform childTrans = null;
		for (int i = 0; i < count; i++) {          //这是保险起见 ，可能服务器返回不够数量6个
			// Slot objects are found by prefix plus part number, e.g. "item_" with eqPart 3 finds
			// "item_3".
			childTrans = root.Find (name + hero.wearList [i].eqPart);
			SingleEquip (hero.wearList [i].eqState, hero.wearList [i].eqId, childTrans);
		}
	}

	/// <summary>
	/// 展现单个装备的方法
	/// </summary>
	/// <param name="wearState">Wear state.</param>
	/// <param name="equipId">Equip identifier.</param>
	/// <param name="equip">Equip.</param>
	public void SingleEquip (int wearState, int equipId, Transform equip)
	{
		Transform childTrans = null;
		// State 0: equipment present. The icon is loaded asynchronously, while the state text is
		// cleared, the Mark and Add markers are hidden and the quality frame is set straight away.
		if (wearState == 0)   //有装备数据
		{
			XHItemAttribute item = XHBackPackXMLDataManage.Instance.GetItemXmlByID (XHPropType.equipType, equipId);
			if (item != null) {
				// The callback runs after loading and writes the texture into every UITexture
				// under the slot, including inactive ones.
				TFResources.LoadImage (XHLoadAssetBundle.ResultPatn (item.itemSingle.iconId, XHPropType.equipType), new LoaderInfo.CallBack ((Object texture) =>
				{
					UITexture[] textures = equip.GetComponentsInChildren<UITexture>(true);
					for (int i = 0;i < textures.Length; i++)
					{
						textures[i].mainTexture = texture as Texture;
						textures[i].MakePixelPerfect();
					}
				}), false);   //有装备数据 fill  icon
			}
			XHPublicFunction.SetUILabelContentPath (equip, "State", string.Empty);   //清空状态字段
			childTrans = equip.Find ("Mark");  //标记
			if (childTrans != null)
			{
				childTrans.gameObject.SetActive (false);
			}
			childTrans = equip.Find ("Add");   //加号
			if (childTrans != null)
			{
				childTrans.gameObject.SetActive (false);
			}
			// The quality background is set only when the lookup found the item.
			if (item != null) {
				XHPublicFunction.SetUISpriteContentPath (equip, "Background", "item_" + XHWordTextDesc.Instance.Quality (item.itemSingle.color), false);
			}
		}


		// States 1, 2 and 3 recolor the Add sprite and set the matching state text. The Add
		// object's active flag is not changed here. Other values outside 0 to 4 pass this test but
		// match no branch.
		if (wearState != 0 && wearState != 4)  //查看状态  0有数据 ，了解状态，4，无  显示 小加号 状态 ，状态指，去装备，可装备，可合成，等级不足
		{
			childTrans = equip.Find ("Add");
			if (wearState == 1)    //可装备
			{
				XHPublicFunction.SetUISpriteContent (childTrans.gameObject, "add_green", false);
				XHPublicFunction.SetUILabelContentPath (equip, "State", "可装备");
			}
			else if (wearState == 2)  //等级不足
			{
				XHPublicFunction.SetUISpriteContent (childTrans.gameObject, "add_red", false);
				XHPublicFunction.SetUILabelContentPath (equip, "State", "等级不足");
			}
			else if (wearState == 3)  //可合成
			{
				XHPublicFunction.SetUISpriteContent (childTrans.gameObject, "add_yello", false);
				XHPublicFunction.SetUILabelContentPath (equip, "State", "可合成");
			}
		}
		// State 4 shows the empty background and the no-equipment text.
		if (wearState == 4)    //没有装备
		{
			XHPublicFunction.SetUISpriteContentPath (equip, "Background", "kong", false);
			XHPublicFunction.SetUILabelContentPath (equip, "State", "无装备");
		}
	}

	/// <summary>
	/// 通用还原装备元素到初始化状态
	/// </summary>
	/// <param name="root">Root.</param>
	public void RestoreEquipElement (Transform root, string name)
	{
		Transform childTrans = null;
		// Resets exactly six slots, named prefix + 1 through prefix + 6, to the empty look before
		// a fill.
		for (int i = 1; i < 7; i++) {
			childTrans = root.Find (name + i);
			UISprite[] sprites = childTrans.GetComponentsInChildren<UISprite> (true);
			for (int j = 0; j < sprites.Length; j++) {
				if (sprites [j].name == "Add") {       //加号
					sprites [j].gameObject.SetActive (false);       
				} else if (sprites [j].name == "Background") {  //背景
					sprites [j].spriteName = "kong";
				} else if (sprites [j].name == "Mark") { //标记
					sprites [j].gameObject.SetActive (true);
				}
			}
			// Only the first UITexture of each slot is cleared.
			UITexture[] textures = childTrans.GetComponentsInChildren<UITexture> (true);  //还原图片
			if (textures [0] != null) {
				textures [0].mainTexture = null;
			}
			// Without the includeInactive flag, only labels that are currently active are found,
			// so State labels that are already hidden are skipped.
			UILabel[] labels = childTrans.GetComponentsInChildren<UILabel> ();
			for (int j = 0; j < labels.Length; j++) {
				if (labels [j].name == "State") {    //隐藏状态字段
					labels [j].gameObject.SetActive (false);
				}
			}
		}
	}

	/// <summary>
	/// 还原单个星星
	/// </summary>
	/// <param name="starS">Star s.</param>
	public void RestoreStarElement (UISprite[] starS)
	{
		int count = starS.Length;
		for (int i = 0; i < count; i++) {
			// Unity's Destroy takes effect at the end of the frame, so the old stars are still
			// children while new ones are instantiated in the same call.
			GameObject.Destroy (starS [i].gameObject);
		}
	}

	/// <summary>
	/// Fills the element.
	/// </summary>
	/// <param name="root">Root.</param>
	public void FillStarElement (Transform root, int count, int distance, int depth, int intervel, bool isVertical)
	{
		// The raw star count picks an icon kind and a shown number. Example: 7 gives "moon" with 2
		// icons, and 13 gives "sun" with 3.
		Transform childTrans = root.Find ("Star");
		string starType = StarType (count);
		count = StarNumber (count);
		UISprite[] starS = childTrans.GetComponentsInChildren<UISprite> (true);
		RestoreStarElement (starS);
		Vector3 startPos = Vector3.zero;
		if (isVertical == false)    //横向
		{
			// Centers the row. With n = 3, sprite width 20 and intervel -6, x = -(2*10 + 2*(-6)) =
			// -8. The vertical case uses the same formula on the sprite height with a positive
			// sign.
			startPos.x = -(float)((float)(count - 1) * ((float)XHFixedConstFunction.Insatnce.starSpriteSize.x / 2.0f) + (count - 1) * intervel);
		} 
		else                       //纵向
		{
			startPos.y = (float)((float)(count - 1) * ((float)XHFixedConstFunction.Insatnce.starSpriteSize.y / 2.0f) + (count - 1) * intervel);
		}
		StarFillElement (childTrans, startPos, count, isVertical, distance, depth, starType);
	}
	/// <summary>
	/// Stars the fill element.
	/// </summary>
	/// <param name="parent">Parent.</param>
	/// <param name="star">Star.</param>
	private void StarFillElement (Transform parent, Vector3 startPos, int count, bool isVertical, int distance, int depth,string spriteName)
	{
		UISprite sprite = null;
		// Star i is placed at start + distance * i along one axis. A negative count from
		// StarNumber makes no stars.
		for (int i = 0; i < count; i++) {
			GameObject child = GameObject.Instantiate (XHScenePanelManager.instance.starPrefab)as GameObject;
			child.name = "star_" + i;
			child.transform.parent = parent;
			if (isVertical == false) {
				child.transform.localPosition = new Vector3 (startPos.x + distance * i, 0f, 0f);
			} else {
				child.transform.localPosition = new Vector3 (0f, startPos.y + distance * i, 0f);
			} 
			child.transform.localScale = Vector3.one;
			child.transform.localEulerAngles = Vector3.zero;
			sprite = child.GetComponent<UISprite> ();
			sprite.width = (int)XHFixedConstFunction.Insatnce.starSpriteSize.x;
			sprite.height = (int)XHFixedConstFunction.Insatnce.starSpriteSize.y;
			// Earlier stars draw above later ones. With count 3 and depth 2, the depths are 5, 4
			// and 3.
			sprite.depth = count - i + depth;
			sprite.spriteName = spriteName;
		}
		// The container is shown even when no stars were added.
		if(!parent.gameObject.activeSelf)
		parent.gameObject.SetActive(true);
	}

	/// <summary>
	/// 判断星种类
	/// </summary>
	/// <returns>The star type.</returns>
	/// <param name="count">Count.</param>
	private string StarType (int count)
	{
		// 1 to 5 gives star and 6 to 10 gives moon. Anything else, including 0 and negatives,
		// gives sun.
		if (count > 0 && count <= 5)
		{
			return "star";
		}
		else if (count > 5 && count <= 10)
		{
			return "moon";
		}
		else
		{
			return "sun";
		}
	}

	/// <summary>
	/// Subtracts the band start. Example: 0 gives -10, which yields no icons.
	/// </summary>
	private int StarNumber (int count)
	{
		if (count > 0 && count <= 5)
		{
			return count;
		}
		else if (count > 5 && count <= 10)
		{
			return count - 5;
		}
		else
		{
			return count - 10;
		}
	}

	/// <summary>
	/// Fills the column star element.
	/// </summary>
	/// <param name="root">Root.</param>
	/// <param name="count">Count.</param>
	/// <param name="isVertical">If set to <c>true</c> is vertical.</param>
	public void FillColumnStarElement (Transform root, int count, int distance, int depth, bool isVertical)
	{
		// Same as FillStarElement but starts at the origin with no centering or spacing offset.
		Transform childTran = root.Find ("Star");
		string starType = StarType (count);
		count = StarNumber (count);
		UISprite[] starS = childTran.GetComponentsInChildren<UISprite> (true);
		RestoreStarElement (starS);
		StarFillElement (childTran, Vector3.zero, count, isVertical, distance, depth, starType);
	}


	/// <summary>
	/// 设置每个item的数据元素
	/// </summary>
	/// <param name="parent">Parent.</param>
	public void SetSingleHeroItemElement (Transform parent, EventDelegate.Callback unLockEvent, XHRoleType type)
	{
		// Cell i of the page is filled from merged entry i, so the cells follow the list's current
		// order and need one "item_" + i child per entry.
		List<XHHeroAttribute> heroList = XHHeroDataManage.Instance.GetAllheroList;
		int count = heroList.Count;
		parent = parent.Find ("Panel/UIChild/Page_0");
		for (int i = 0; i < count; i++) {
			Transform itemTrans = parent.Find ("item_" + i);    //得到单个经灵   

			XHHeroAttribute hero = new XHHeroAttribute ();

			hero = heroList [i];
			string heroName = XHWordTextDesc.Instance.Quality (hero.heroXml.heroColor).ToString ();

			Transform icontex = null;
			//fill display
			//header icon
			UITexture icon = itemTrans.gameObject.GetComponentInChildren<UITexture>();
			if (icon != null)
			{
				icontex = icon.transform;
			}
			else
			{
				icontex = itemTrans.Find("Texture");
			}
			if (icontex != null) {
				icontex.name = hero.heroXml.heroID.ToString ();
				XHLoadAssetBundle.CallbackTexture (XHLoadAssetBundle.ResultPatn (hero.heroXml.heroHeadIcon, XHPropType.heroType), delegate (Object texture) { 
					XHPublicFunction.SetUITextureContent (icontex.gameObject, texture as Texture, false);
				});
			}
			//职业     
			XHPublicFunction.SetUISpriteContentPath (itemTrans, "Profess", "profess_" + hero.heroXml.heroProfess, true); 
			//名字
			XHPublicFunction.SetUILabelContentPath (itemTrans, "Name", XHWordTextDesc.Instance.GetColorRGB (hero.heroXml.heroColor) + hero.heroXml.heroName);
			//等级
			XHPublicFunction.SetUILabelContentPath (itemTrans, "LV", hero.heroXml.heroLevel.ToString ()); 
			//品质框 
			XHPublicFunction.SetUISpriteContentPath (itemTrans, "HeroBox", "item_" + heroName, false);
			Transform bg = itemTrans.Find ("Background");
			UISprite bgSp = bg.GetComponent<UISprite> ();
			// The background tint follows the quality string. Values other than "1" to "5" leave
			// the sprite's color unchanged.
			if (heroName == "1") {
				bgSp.color = XHWindowPanelFunction.GetColorRGB (236, 236, 253, 1.0f); 
			} else if (heroName == "2") {
				bgSp.color = XHWindowPanelFunction.GetColorRGB (66, 255, 66, 1.0f);
			} else if (heroName == "3") {
				bgSp.color = XHWindowPanelFunction.GetColorRGB (51, 78, 218, 1.0f);
			} else if (heroName == "4") {
				bgSp.color = XHWindowPanelFunction.GetColorRGB (183, 30, 240, 1.0f);
			} else if (heroName == "5") {
				bgSp.color = XHWindowPanelFunction.GetColorRGB (240, 89, 30, 1.0f);
			} 
			//星
			FillStarElement (itemTrans, hero.star, 14, 2, -6, true);
			//装备
			if (hero.heroState == 0) {
				//equip			
				bg = itemTrans.Find ("EquipS");
				// Restoring first resets all six slots, so slots absent from this sprite's
				// wearList do not keep the equipment of a sprite shown earlier in the same cell.
				RestoreEquipElement (bg, "item_");
				FillEquipElement (bg, hero, "item_", type);
			} else {           //判断碎片状态 碎片和已经获得的 "ComBin"
				// Fragments (state 1) get a clickable combine button. Seen sprites (state 2) show
				// the NoCom object instead.
				if (hero.heroState == 1) {
					bg = itemTrans.Find ("ComBin/ButtonCom");
					UIButton btn = bg.GetComponent<UIButton>();
					// The handler is removed before being added, so refilling the page does not
					// leave it on onClick twice.
					EventDelegate.Remove(btn.onClick, unLockEvent);
					XHPublicFunction.AddBtnEvent(bg.gameObject, unLockEvent, XHButtonEventType.UIButton);
				} else {
					bg = itemTrans.Find ("ComBin/NoCom");
				}
				bg.gameObject.SetActive (true);
				//碎片进度
				XHPublicFunction.SetProgressValue (itemTrans, "ComBin/ProgressBar", hero.sNum, hero.nNum);
			}
			XHMark mark = itemTrans.GetComponentInChildren<XHMark> ();
			if (mark != null) {
				// The mark object's name is set to the state digit ("0", "1" or "2").
				mark.gameObject.name = hero.heroState.ToString ();
			}
		}
	}
}
