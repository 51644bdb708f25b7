/*
 * Shows where a hero chip, master chip or item can be obtained, as a scrolling list of sources.
 * Perform works out the chip item and the required count from whichever item, hero or ids it is
 * given. It then splits the item's source string into plain source ids and stage keys and sends
 * them to the server. The reply is parsed, and Init loads the grid. LoadGridFinsh then lays out
 * one row per source, and a click either jumps to another scene, enters a stage or sends a sweep
 * request. Closing the panel reports whether a sweep happened.
 */
using System.Collections.Generic;
using UnityEngine;

public class XHHeroSourceView : XHArrangeBase
{
	private int chipId;

	private int chipNum;

	private int fubId;

	/// <summary>
	/// Set once a sweep reply arrives, and passed to performOpenFinsh on destroy.
	/// </summary>
	private bool isUpdate;

	/// <summary>
	/// Source ids without '_' from the item's source string; their rows come first in the grid.
	/// </summary>
	private List<int> otherSystem = new List<int>();

	/// <summary>
	/// Stage keys containing '_'; their rows follow the otherSystem rows, and they are joined into
	/// the request's src field.
	/// </summary>
	private List<string> fightSystem = new List<string>();

	/// <summary>
	/// Item whose icon fills every row; Perform sets it before the request is sent.
	/// </summary>
	private XHItemAttribute chipItem = new XHItemAttribute();

	/// <summary>
	/// Per-stage star and map data keyed by stage key, taken from XHHeroSourceDataManager in Init.
	/// </summary>
	private Dictionary<string, XHSourceInfo> starNumList = new Dictionary<string, XHSourceInfo>();

	/// <summary>
	/// Sets up the grid and loads the UI. It runs after the server reply, or straight from Perform
	/// when no item was resolved. The star sprite size is written to a shared singleton, not to
	/// this panel.
	/// </summary>
	private void Init()
	{
		panelDepth = 12;
		gridPath = "XHUI/Public/ItemSource";
		panelPath = "Parent";
		starNumList = XHHeroSourceDataManager.starNumList;
		XHFixedConstFunction.Insatnce.starSpriteSize = new Vector2(34f, 34f);
		LoadUIElement();
	}

	/// <summary>
	/// Works out the chip and its required count, then requests source data. With no attribute
	/// objects, the ids drive the lookups: type 51 reads the item and its combine target, while 21
	/// and 120 read a hero or master and swap itemId for its stone id. Types are then remapped
	/// (51→61, 21→31, 120→81). For example, (21, 1005) loads hero 1005 and then the item (31, stone
	/// id).
	/// </summary>
	public void Perform(XHItemAttribute itemAttribute, XHHeroXMLAttribute heroAttribute, int itemTypeId, int itemId)
	{
		if (itemAttribute == null && heroAttribute == null)
		{
			if (itemTypeId == 51)
			{
				itemAttribute = XHBackPackXMLDataManage.Instance.GetItemXmlByID(itemTypeId, itemId);
				if (itemAttribute != null)
				{
					XHUIFillFunction.FilleElement(itemAttribute.itemSingle, base.transform.Find("Info"));
					chipId = int.Parse(itemAttribute.itemCombId);
					chipNum = itemAttribute.itemCombNum;
				}
				// Remapped after the lookup, so RequestInfo receives 61 rather than 51.
				itemTypeId = 61;
			}
			else
			{
				if (itemTypeId == 21)
				{
					heroAttribute = XHHeroXMLDataManage.Instance.GetHeroDataByHeroId(itemId);
					// Falls back to the given id when no hero is found; heroAttribute stays null,
					// so no item is looked up.
					itemId = (heroAttribute != null) ? heroAttribute.heroStoneId : itemId;
					itemTypeId = 31;
				}
				else if (itemTypeId == 120)
				{
					heroAttribute = XHMasterXmlDataManage.Instance.GetMasterDataById(itemId);
					itemTypeId = 81;
					itemId = (heroAttribute != null) ? heroAttribute.heroStoneId : itemId;
				}
				if (heroAttribute != null)
				{
					itemAttribute = XHBackPackXMLDataManage.Instance.GetItemXmlByID(itemTypeId, itemId);
					chipId = heroAttribute.heroStoneId;
					chipNum = heroAttribute.heroStoneNum;
				}
			}
		}
		else
		{
			if (itemTypeId == 51)
			{
				itemTypeId = 61;
			}
			else if (itemTypeId == 21)
			{
				itemTypeId = 31;
			}
			else if (itemTypeId == 120)
			{
				itemTypeId = 81;
			}
			if (itemAttribute != null)
			{
				XHUIFillFunction.FilleElement(itemAttribute.itemSingle, base.transform.Find("Info"));
				// chipNum starts at the first equip material count. For types 31 and 81 it is
				// replaced by the hero or master stone count, read via iconId. For any type other
				// than 11, 31, 61 and 81, itemAttribute is replaced by its combine target, whose
				// id becomes chipId.
				chipNum = itemAttribute.equipMaterial1.number;
				if (itemAttribute.itemSingle.typeId != 11 && itemAttribute.itemSingle.typeId != 61)
				{
					if (itemAttribute.itemSingle.typeId == 31)
					{
						chipNum = XHHeroXMLDataManage.Instance.GetHeroDataByHeroId(int.Parse(itemAttribute.itemSingle.iconId)).heroStoneNum;
					}
					else if (itemAttribute.itemSingle.typeId == 81)
					{
						chipNum = XHMasterXmlDataManage.Instance.GetMasterDataById(int.Parse(itemAttribute.itemSingle.iconId)).heroStoneNum;
					}
					else
					{
						itemAttribute = XHBackPackXMLDataManage.Instance.GetItemXmlByID(itemTypeId, int.Parse(itemAttribute.itemCombId));
					}
				}
				// The request asks for the item whose sources are listed (the chip for an equipment).
				chipId = itemAttribute.itemSingle.itemId;
			}
			else if (heroAttribute != null)
			{
				itemAttribute = XHBackPackXMLDataManage.Instance.GetItemXmlByID(itemTypeId, heroAttribute.heroStoneId);
				chipId = heroAttribute.heroStoneId;
				chipNum = heroAttribute.heroStoneNum;
			}
		}
		// When no item was resolved, no request is sent and Init runs with both source lists left
		// empty.
		if (itemAttribute != null)
		{
			itemId = chipId;
			string text = itemAttribute.source;
			if (heroAttribute != null)
			{
				// With a hero or master, the Info area shows the hero itself, replacing any item
				// fill done above.
				XHUIFillFunction.FilleElement(XHClassConversion.HeroConverItemSingle(heroAttribute), base.transform.Find("Info"));
			}
			chipItem = itemAttribute;
			// Example: the source "1|602|1_12" gives otherSystem [1, 602] and fightSystem
			// ["1_12"]; empty pieces are skipped.
			string[] strArray = XHPublicFunction.GetStrArray(text, '|');
			for (int i = 0; i < strArray.Length; i++)
			{
				text = strArray[i];
				if (!string.IsNullOrEmpty(text))
				{
					if (XHPublicFunction.IsContainChar(text, '_'))
					{
						fightSystem.Add(text);
					}
					else
					{
						// A piece without '_' must be numeric, or int.Parse throws.
						otherSystem.Add(int.Parse(text));
					}
				}
			}
			RequestInfo(itemId, itemTypeId);
		}
		else
		{
			Init();
		}
	}

	/// <summary>
	/// Builds the rows. totalCount must be set before ArrangeElement copies it, and FillItemElement
	/// runs last because it walks itemList.
	/// </summary>
	protected override void LoadGridFinsh()
	{
		gameTargetPanel.alpha = 1f;
		base.totalCount = otherSystem.Count + fightSystem.Count;
		SetPanelBtnEvent();
		ArrangeElement();
		CreateGridPanel();
		FillItemElement();
	}

	/// <summary>
	/// Lays the rows out vertically in one column, 118 units apart, starting from (-9, 150) and
	/// clipped to 450 by 428.
	/// </summary>
	protected override void ArrangeElement()
	{
		arrange.line = 3;
		arrange.column = 1;
		arrange.startPos = new Vector3(-9f, 150f, 0f);
		arrange.columDis = 118;
		arrange.lineDis = 118;
		arrange.isVertical = true;
		arrange.clipSize = new Vector2(450f, 428f);
		arrange.totalCount = base.totalCount;
	}

	/// <summary>
	/// Clears the shared open flag and tells any listener whether a sweep was made while the panel
	/// was open.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
		XHFixedConstFunction.Insatnce.isOpenSourcePanel = false;
		if (XHDelegateListen.performOpenFinsh != null)
		{
			XHDelegateListen.performOpenFinsh(isUpdate);
		}
	}

	/// <summary>
	/// Fills each grid row. Row i below otherSystem.Count is a plain source; later rows index
	/// fightSystem at i minus that count. For example, with 2 plain sources, row index 3 uses
	/// fightSystem[1].
	/// </summary>
	public void FillItemElement()
	{
		if (chipItem.itemSingle.typeId == 31 || chipItem.itemSingle.typeId == 81)
		{
			// For hero or master chips, shows the owned count over the needed count, e.g.
			// "(12/30)".
			XHPublicFunction.SetUILabelContentPath(base.transform, "Number", "(" + XHHeroSourceDataManager._pNum + "/" + chipNum + ")");
		}
		else
		{
			XHPublicFunction.SetUILabelContentPath(base.transform, "Number", string.Empty);
		}
		int count = otherSystem.Count;
		Transform transform = null;
		int num = 0;
		for (int i = 0; i < itemList.Count; i++)
		{
			transform = itemList[i];
			XHUIFillFunction.FilleElement(chipItem.itemSingle, transform.Find("Info"));
			if (i < count)
			{
				XHPublicFunction.SetUILabelContentPath(transform, "Type", string.Empty);
				// A label containing '|' splits into description and type; for example, 602 puts
				// its first part in Desc and its second part in Type.
				string[] strArray = XHPublicFunction.GetStrArray(SourceDesc(otherSystem[i]), '|');
				XHPublicFunction.SetUILabelContentPath(transform, "Desc", "[FCFDF5]" + strArray[0]);
				if (strArray.Length > 1)
				{
					XHPublicFunction.SetUILabelContentPath(transform, "Type", strArray[1]);
				}
				XHPublicFunction.AddBtnEvent(transform.gameObject, ItemBtnEvent);
				SetDisable(transform, "One");
				SetDisable(transform, "Ten");
				// The row is named by its source id so that ItemBtnEvent can parse it from
				// UIButton.current.name.
				transform.name = otherSystem[i].ToString();
				continue;
			}
			num = i - count;
			XHSourceInfo xHSourceInfo = FillStar(fightSystem[num], transform);
			List<int> intInterception = XHPublicFunction.GetIntInterception(fightSystem[num], '_');
			// Keys whose first number is 1 also show the wave from the matched source info.
			if (intInterception[0] == 1)
			{
				XHPublicFunction.SetUILabelContentPath(transform, "Type", "(第" + xHSourceInfo.wave_Id + "波)");
			}
			XHPublicFunction.AddBtnEvent(transform.gameObject, FightItemBtnEvent);
			// The row is named by its stage key, the same name FillStar gives the One and Ten
			// buttons.
			transform.name = fightSystem[num];
		}
	}

	/// <summary>
	/// Turns off the button's collider so clicks are ignored, and swaps its Background sprite.
	/// </summary>
	private void SetDisable(Transform grid, string path)
	{
		Transform transform = grid.Find(path);
		transform.GetComponent<BoxCollider2D>().enabled = false;
		XHPublicFunction.SetUISpriteContentPath(transform, "Background", "anjian_galy", isRestore: false);
	}

	/// <summary>
	/// Finds the stage key in starNumList and writes the chapter and map name. Sweeping is enabled
	/// only at 3 or more stars, and earned stars are marked. When the key is absent, it returns a
	/// new empty info and leaves the row's buttons and stars untouched.
	/// </summary>
	private XHSourceInfo FillStar(string str, Transform root)
	{
		foreach (KeyValuePair<string, XHSourceInfo> starNum in starNumList)
		{
			if (starNum.Key == str)
			{
				XHPublicFunction.SetUILabelContentPath(root, "Desc", "[FCFDF5]第" + TFGameManager.instance.mapLevel.lsMapLevel[starNum.Value.mapId].chapters_id + "章 " + TFGameManager.instance.mapLevel.lsMapLevel[starNum.Value.mapId].map_name);
				if (starNum.Value.starNum >= 3)
				{
					Transform transform = root.Find("Ten");
					// The button names carry the stage key, which SweepMesg splits.
					transform.name = starNum.Key;
					XHPublicFunction.AddBtnEvent(transform.gameObject, TenBtnEvent);
					transform = root.Find("One");
					transform.name = starNum.Key;
					XHPublicFunction.AddBtnEvent(transform.gameObject, OneBtnEvent);
				}
				else
				{
					SetDisable(root, "One");
					SetDisable(root, "Ten");
				}
				root = root.Find("Star");
				root.gameObject.SetActive(value: true);
				UISprite[] componentsInChildren = root.GetComponentsInChildren<UISprite>(includeInactive: true);
				// Marks at most three sprites. With starNum 2, sprites 0 and 1 turn white and are
				// renamed "tongguo", the name FightItemBtnEvent searches for.
				for (int i = 1; i < 4; i++)
				{
					if (i <= starNum.Value.starNum)
					{
						componentsInChildren[i - 1].color = Color.white;
						componentsInChildren[i - 1].name = "tongguo";
					}
				}
				return starNum.Value;
			}
		}
		return new XHSourceInfo();
	}

	/// <summary>
	/// Opens the scene for the clicked source id; on success it clears panel titles and destroys
	/// this panel. Ids 601–604 share one target, and ids with no case, such as 7, do nothing.
	/// </summary>
	private void ItemBtnEvent()
	{
		switch (int.Parse(UIButton.current.name))
		{
		case 1:
			if (XHScenePanelManager.instance.ResponseMainScene(35, XHMainSceneEvent.TIANCAIDB))
			{
				XHScenePanelManager.instance.ClearAllPanelTitleElement();
				StartCoroutine(XHPublicFunction.ShootDestroy(base.gameObject));
			}
			break;
		case 2:
			if (XHScenePanelManager.instance.ResponseMainScene(3, XHMainSceneEvent.HERORECRUIT))
			{
				XHScenePanelManager.instance.ClearAllPanelTitleElement();
				StartCoroutine(XHPublicFunction.ShootDestroy(base.gameObject));
			}
			break;
		case 301:
			if (XHScenePanelManager.instance.ResponseMainScene(19, XHMainSceneEvent.MASTERTRIAL))
			{
				XHScenePanelManager.instance.ClearAllPanelTitleElement();
				StartCoroutine(XHPublicFunction.ShootDestroy(base.gameObject));
			}
			break;
		case 302:
			if (XHScenePanelManager.instance.ResponseMainScene(25, XHMainSceneEvent.QIANLI))
			{
				XHScenePanelManager.instance.ClearAllPanelTitleElement();
				StartCoroutine(XHPublicFunction.ShootDestroy(base.gameObject));
			}
			break;
		case 4:
			if (XHScenePanelManager.instance.ResponseMainScene(1, XHMainSceneEvent.SHOP))
			{
				XHScenePanelManager.instance.ClearAllPanelTitleElement();
				StartCoroutine(XHPublicFunction.ShootDestroy(base.gameObject));
			}
			break;
		case 5:
			// The arena shop uses its own open check and opens the exchange shop panel before
			// closing this one.
			if (XHScenePanelManager.instance.ArenaShopOpen(XHMainSceneEvent.ARENA, 24))
			{
				XHScenePanelManager.instance.OpenExchangeShopPanel(base.gameObject);
				XHScenePanelManager.instance.ClearAllPanelTitleElement();
				StartCoroutine(XHPublicFunction.ShootDestroy(base.gameObject));
			}
			break;
		case 601:
		case 602:
		case 603:
		case 604:
			if (XHScenePanelManager.instance.ResponseMainScene(15, XHMainSceneEvent.HEROTRIAL))
			{
				XHScenePanelManager.instance.ClearAllPanelTitleElement();
				StartCoroutine(XHPublicFunction.ShootDestroy(base.gameObject));
			}
			break;
		}
	}

	/// <summary>
	/// A stage with no earned star has no "tongguo" child, so only a reminder is shown. Otherwise
	/// map data is requested and the panel closes.
	/// </summary>
	private void FightItemBtnEvent()
	{
		Transform transform = UIButton.current.transform.Find("Star/tongguo");
		if (transform == null)
		{
			XHUIViewPublicFunction.LoadRemind("未通关");
			return;
		}
		XHScenePanelManager.instance.ClearTitleElement();
		TFMainSceneManager.instance.RequestMapLevelData();
		StartCoroutine(XHPublicFunction.ShootDestroy(base.gameObject));
	}

	/// <summary>
	/// Needs _sNum above zero; TenBtnEvent needs at least 10.
	/// </summary>
	private void OneBtnEvent()
	{
		if (XHHeroSourceDataManager._sNum > 0)
		{
			SweepMesg(UIButton.current.name, 1);
		}
		else
		{
			XHUIViewPublicFunction.LoadRemind("扫荡卷不足");
		}
	}

	/// <summary>
	/// Splits the stage key and sends a sweep. Keys starting with 2 get 20000 added to the id, so
	/// "2_15" sends 20015 while "1_15" sends 15.
	/// </summary>
	private void SweepMesg(string name, int number)
	{
		List<int> intInterception = XHPublicFunction.GetIntInterception(name, '_');
		if (intInterception[0] == 2)
		{
			TFMainSceneManager.instance.RequestSweepCombat(number, XHHeroSourceDataManager._sNum, intInterception[0], intInterception[1] + 20000, SweepPanelEvent);
		}
		else
		{
			TFMainSceneManager.instance.RequestSweepCombat(number, XHHeroSourceDataManager._sNum, intInterception[0], intInterception[1], SweepPanelEvent);
		}
	}

	/// <summary>
	/// Linear lookup by key that returns null when the key is absent, unlike FillStar, which falls
	/// back to an empty info.
	/// </summary>
	private XHSourceInfo GetSourceData(string key)
	{
		foreach (KeyValuePair<string, XHSourceInfo> starNum in starNumList)
		{
			if (key == starNum.Key)
			{
				return starNum.Value;
			}
		}
		return null;
	}

	/// <summary>
	/// Runs on the sweep reply. It records the update for OnDestroy and raises every UIPanel under
	/// the sweep panel by 6 depth, so they draw later in NGUI order than before.
	/// </summary>
	private void SweepPanelEvent()
	{
		isUpdate = true;
		UIPanel[] componentsInChildren = TFMainSceneManager.instance.sweepPanel.GetComponentsInChildren<UIPanel>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			componentsInChildren[i].depth += 6;
		}
	}

	private void TenBtnEvent()
	{
		if (XHHeroSourceDataManager._sNum >= 10)
		{
			SweepMesg(UIButton.current.name, 10);
		}
		else
		{
			XHUIViewPublicFunction.LoadRemind("扫荡卷不足");
		}
	}

	/// <summary>
	/// Display label for each plain source id; a '|' separates description from type. Unknown ids
	/// give string.Empty.
	/// </summary>
	private string SourceDesc(int id)
	{
		switch (id)
		{
		case 1:
			return "天材地宝";
		case 2:
			return "武将招募";
		case 301:
			return "试炼塔";
		case 302:
			return "千里走单骑";
		case 4:
			return "普通商店";
		case 5:
			return "竞技商店";
		case 601:
			return "武将试炼|魔法世界";
		case 602:
			return "武将试炼|刀剑世界";
		case 603:
			return "武将试炼|一骑平天下";
		case 604:
			return "武将试炼|三炮定江山";
		case 7:
			return "千里走单骑商店";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Sends the id, the type and the stage keys joined with ':'; for example, ["1_12", "2_3"]
	/// becomes "1_12:2_3". The receiver is registered before sending so that the act_5006 reply
	/// reaches ReceieveMesg.
	/// </summary>
	private void RequestInfo(int id, int typeId)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("id", id);
		dictionary.Add("type", typeId);
		string empty = string.Empty;
		for (int i = 0; i < fightSystem.Count; i++)
		{
			if (i == 0)
			{
				empty = fightSystem[i];
			}
			else
			{
				empty = empty + ":" + fightSystem[i];
			}
		}
		dictionary.Add("src", empty);
		dictionary.Add("action", "act_5006");
		ValteTra.RegisterReceiveEvent("act_5006", ReceieveMesg);
		ValteTra.SendData("act5", dictionary);
	}

	/// <summary>
	/// Only a successful result is parsed. Parsing comes before Init, which reads starNumList from
	/// XHHeroSourceDataManager and loads the grid.
	/// </summary>
	private void ReceieveMesg(string mesg)
	{
		if (ReceieveResult(mesg))
		{
			XHHelpPareJsonData.PareSource(mesg);
			Init();
		}
	}
}
