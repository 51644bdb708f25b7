/*
 * Builds reward popups from item, hero and wing configuration. Reward entries get their names,
 * colours and icon ids from the config, and their icons are queued with XHLoadAssetBundle; a panel
 * prefab is then loaded and filled after the icon load finishes. Each display path keeps the same
 * order: queue icons through LoadTexture or LoadHeroTex, store a completion handler in the static
 * XHLoadAssetBundle.loadFinshHandle, then call LoadAssetResIcon. Configs found during lookups are
 * cached on the lazily created singleton and can be read back by id through GetItemData and
 * GetHeroData. Public delegate fields let other components react when a panel is created, as
 * XHRewardViewManage does to keep the reward panel for reuse.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

public class XHRewardFunction
{
	private static XHRewardFunction instance;
	/// <summary>
	/// Raised with the root panel by PublicTwoTypeReward and by UpdateRecruiteReward; the second
	/// raises it after icons load but before the items are handed to the view.
	/// </summary>
	public CreateRewardHandle rewardEvent;
	public CreateConverRewardHandle converRewardEvent;
	public RewardLoadSuccessedHandle rewardLoadEvent;
	public ReceviceSuccessedHandle successedEvent;
	public ReceviceRecUpdateHandle recUpdateEvent;
	public RewardNewHeroHandle newHeroRewardEvent;
	/// <summary>
	/// Invoked by NewHeroData with the filled hero panel, before newHeroRewardEvent.
	/// </summary>
	public HeroRewardDel rewardHeroPanel;
	/// <summary>
	/// Cached reward light effect. Once it is set, LoadRewardEffect replays it instead of loading
	/// again, so the three flags below only choose the prefab on the first load.
	/// </summary>
	public Transform rewardEffect;
	public bool isEffectType;
	public bool isEnableEffect;
	public bool isTenReward;

	/// <summary>
	/// Config caches filled by LoadTexture and FillAddition; entries stay until ClearData.
	/// </summary>
	private List<XHItemAttribute> itemAttriList;
	private List<XHHeroXMLAttribute> heroAttriList;

	public XHRewardFunction()
	{
		itemAttriList = new List<XHItemAttribute>();
		heroAttriList = new List<XHHeroXMLAttribute>();
	}

	public static XHRewardFunction Instance
	{
		get
		{
			if (instance == null)
				instance = new XHRewardFunction();
			return instance;
		}
	}

	public void ClearData()
	{
		itemAttriList.Clear();
		heroAttriList.Clear();
	}

	/// <summary>
	/// Adds the config only if no cached entry has the same itemId. typeId is not compared, so the
	/// first config stored for an id stays, and GetItemData asked with a different typeId for that
	/// id returns null.
	/// </summary>
	public void SaveItemList(XHItemAttribute itemAttri)
	{
		bool isSave = false;
		for (int i = 0; i < itemAttriList.Count; i++)
		{
			if (itemAttri.itemSingle.itemId == itemAttriList[i].itemSingle.itemId)
			{
				isSave = true;
				break;
			}
		}
		if (!isSave)
		{
			itemAttriList.Add(itemAttri);
		}
	}

	/// <summary>
	/// Linear search that needs both ids to match; returns null when nothing matches, including
	/// after ClearData.
	/// </summary>
	public XHItemAttribute GetItemData(int typeId, int itemId)
	{
		for (int i = 0; i < itemAttriList.Count; i++)
		{
			if (itemAttriList[i].itemSingle.itemId == itemId && itemAttriList[i].itemSingle.typeId == typeId)
			{
				return itemAttriList[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Caches the hero config unless one with the same heroID is already stored; the first stored
	/// config for an id wins.
	/// </summary>
	public void SaveHeroList(XHHeroXMLAttribute heroXml)
	{
		bool isSave = false;
		for (int i = 0; i < heroAttriList.Count; i++)
		{
			if (heroXml.heroID == heroAttriList[i].heroID)
			{
                isSave = true;
				break;
			}
		}
		if (!isSave)
		{
            heroAttriList.Add(heroXml);
		}
	}

	public XHHeroXMLAttribute GetHeroData(int heroId)
	{
		for (int i = 0; i < heroAttriList.Count; i++)
		{
			if (heroAttriList[i].heroID == heroId)
			{
				return heroAttriList[i];
			}
		}

		return null;
	}

	/// <summary>
	/// 兑换英雄碎片奖励
	/// </summary>
	public void HeroConDebrisReward(XHItemSingle role,XHDelegateListen.UIPanelBtnHandle handle,Transform parent)
	{
        // Runs once the dialog prefab is loaded. The hero reward is swapped for its stone item,
        // and LoadHeroTex queues that icon; the dialog is created under parent only after the icon
        // load completes.
        LoaderInfo.CallBack itemHeroCallBack = delegate(Object target)
        {
			role = LoadHeroTex(role);
			XHLoadAssetBundle.loadFinshHandle = delegate 
			{
				GameObject obj = XHPublicFunction.CreateObjReture(parent, target as GameObject, Vector3.zero, "RecRewardChangeDialog");
				XHRewardChangeView rewardChange = obj.GetComponent<XHRewardChangeView>();
				rewardChange.LoadItemTarget(handle, role);

				if (converRewardEvent != null)
					converRewardEvent(obj);
			};
			XHLoadAssetBundle.LoadAssetResIcon();
        };
        TFResources.LoadUIPrefabs("XHUI/SmallDialog/RewardHeroShip", itemHeroCallBack, true);
	}


	/// <summary>
	/// 开启普通两种类型的奖励显示
	/// </summary>
	public void PublicTwoTypeReward<T>(T data, XHDelegateListen.UIPanelBtnHandle handle, string price, int btnNum)
	{
		// data is tried as a list first, then as an int-keyed dictionary. If it is neither, the
		// panel is still created and rewardEvent still fires, but no items are filled.
		LoaderInfo.CallBack itemCallBack = delegate(Object target)
		{
			GameObject parent = XHPublicFunction.CreateObjReture(XHFixedConstFunction.Insatnce.uiParentTarget, target as GameObject, Vector3.zero, "XHRewardDialogPanel");
			List<XHItemSingle> list = new List<XHItemSingle>();
            Dictionary<int, List<XHItemSingle>> rewardData = new Dictionary<int, List<XHItemSingle>>();

            if ((list = data as List<XHItemSingle>) != null)
            {
                PublicLoadRewardListRes(list, parent, handle, price, btnNum);
            }
            else
            {
                if ((rewardData = data as Dictionary<int, List<XHItemSingle>>) != null)
                {
					PublicLoadRewardDictRes(rewardData, parent, handle, price, btnNum);
                }
            }

            //parent添加奖励面板的脚本
			if (rewardEvent != null)
				rewardEvent(parent);
		};
		TFResources.LoadUIPrefabs("XHUI/SmallDialog/PublicTwoTypeRewardDialog", itemCallBack, true);
	}

	/// <summary>
	/// Fills the list in place and queues its icons. After the icon load completes, the list goes
	/// to the XHPublicRewardView on obj.
	/// </summary>
	public void PublicLoadRewardListRes(List<XHItemSingle> list, GameObject obj, XHDelegateListen.UIPanelBtnHandle handle, string price, int btnNum)
	{
		list = LoadTexture(list);
		// loadFinshHandle is a single static slot, so it is set before LoadAssetResIcon is called;
		// assigning it again before it is invoked replaces this handler.
		XHLoadAssetBundle.loadFinshHandle = delegate
		{
			XHPublicRewardView rewardView = obj.GetComponent<XHPublicRewardView>();
			rewardView.LoadItemTarget(list, handle, price, btnNum);
		};
		XHLoadAssetBundle.LoadAssetResIcon();
	}

	public void PublicLoadRewardDictRes(Dictionary<int, List<XHItemSingle>> rewardData, GameObject obj, XHDelegateListen.UIPanelBtnHandle handle, string price, int btnNum)
	{
		// Each value list is filled in place, so the dictionary handed to the view already carries
		// names and icon ids; the returned list is not needed.
		foreach (KeyValuePair<int, List<XHItemSingle>> iter in rewardData)
		{
			LoadTexture(iter.Value);
		}

		XHLoadAssetBundle.loadFinshHandle = delegate
		{
			XHPublicRewardView rewardView = obj.GetComponent<XHPublicRewardView>();
			rewardView.LoadItemTarget(rewardData, handle, price, btnNum);
		};
		XHLoadAssetBundle.LoadAssetResIcon();
	}

	/// <summary>
	/// 确定首次加载资源信息
	/// </summary>
	public void PublicReward(List<XHItemSingle> attributList, XHDelegateListen.UIPanelBtnHandle handle, string price, string btnStr, bool isAddReward)
	{
		// Creates the panel from the loaded prefab and passes the rest to UpdateRecruiteReward,
		// which XHRewardViewManage also calls directly when it already holds a panel.
		LoaderInfo.CallBack itemCallBack = delegate(Object target)
		{
			//创建物品界面编号
			GameObject parent = XHPublicFunction.CreateObjReture(XHFixedConstFunction.Insatnce.uiParentTarget, target as GameObject, Vector3.zero, "XHRewardDialogPanel");
			UpdateRecruiteReward(parent,attributList, handle, price, btnStr,isAddReward);
		};
		TFResources.LoadUIPrefabs("XHUI/SmallDialog/PublicRewardDialog", itemCallBack, true);
	}

	/// <summary>
	/// 更改界面Item的数据
	/// </summary>
	public void UpdateRecruiteReward(GameObject obj, List<XHItemSingle> attributList,
		XHDelegateListen.UIPanelBtnHandle handle, string price, string btnStr, bool isAddReward)
	{
		// LoadTexture returns the same list it was given, so the caller's list is filled and later
		// edited here.
		attributList = LoadTexture(attributList);
		//添加功能函数设置界面
		XHLoadAssetBundle.loadFinshHandle = delegate
		{
			XHRewardView rewardView = obj.GetComponent<XHRewardView>();
			int itemId = 0;
			// With an extra reward and at least two entries, the last entry goes to the separate
			// addition slot as a copy built from config. Example: itemIds 5, 8, 12 with
			// isAddReward true show 12 in the addition slot and leave 5 and 8 for the grid.
			if (isAddReward && attributList.Count > 1)
			{
				XHItemSingle itemSingle = FillAddition(attributList[attributList.Count - 1].itemId,
					attributList[attributList.Count - 1].count, attributList[attributList.Count - 1].typeId);
				rewardView.FillAddition(itemSingle);
                itemId = attributList[attributList.Count - 1].itemId;
			}

			// Removes the first entry whose itemId equals itemId, which is the last entry unless
			// an earlier one shares its id. Without an addition itemId stays 0, so an entry with
			// itemId 0 is taken out here. The removal changes the caller's list.
			for (int i = 0; i < attributList.Count; i++)
			{
                if (itemId == attributList[i].itemId)
				{
					attributList.Remove(attributList[i]);
					break;
				}
			}

			//父类中添加奖励面板事件(需要用到引导)
			if (rewardEvent != null)
				rewardEvent(obj);

			rewardView.LoadItemTarget(handle, attributList, price, btnStr, isAddReward);
		};
		XHLoadAssetBundle.LoadAssetResIcon();
	}

	/// <summary>
	/// Builds a display copy from the item config. count is set to num only when the config exists;
	/// otherwise the returned item keeps XHItemSingle defaults. The config is cached through
	/// Instance because this method is static.
	/// </summary>
	public static XHItemSingle FillAddition(int itemId, int num, int typeId)
	{
		XHPropType propType = XHBackPackDataManage.Instance.GetBackPackType(typeId);
		XHItemAttribute itemAttri = XHBackPackXMLDataManage.Instance.GetItemXmlByID(propType, itemId);
		XHItemSingle itemSingle = new XHItemSingle();
		if (itemAttri != null)
		{
			itemSingle.name = itemAttri.itemSingle.name;
			itemSingle.color = itemAttri.itemSingle.color;
			itemSingle.count = num;
			itemSingle.iconId = itemAttri.itemSingle.iconId;
			itemSingle.itemId = itemAttri.itemSingle.itemId;
			itemSingle.typeId = itemAttri.itemSingle.typeId;
			Instance.SaveItemList(itemAttri);
		}
		return itemSingle;
	}

	/// <summary>
	/// Click handler for an item slot. The child UITexture's name is split on '_' and both parts
	/// are parsed as ints, with part 1 passed first and part 0 second. For example, "3_1001" gives
	/// 1001 and 3. A name without '_' or with non-numeric parts throws.
	/// </summary>
	public void ItemBtnEvent()
	{
		UIButton uiBut = UIButton.current;
		string[] typeAndIst = XHPublicFunction.GetStrArray(uiBut.gameObject.GetComponentInChildren<UITexture>().name, '_');
		XHUIViewPublicFunction.LoadPropTipPanel(int.Parse(typeAndIst[1]), int.Parse(typeAndIst[0]), null, null);
	}

	public delegate void CreateConverRewardHandle(GameObject obj);
	public delegate void CreateRewardHandle(GameObject obj);
	public delegate void HeroRewardDel(Transform root);
	public delegate void OpenPublicRewardPanelCallback<T> (T rewardList, XHDelegateListen.UIPanelBtnHandle handle, string price, int btnNumber);
	public OpenPublicRewardPanelCallback <Dictionary<int, List<XHItemSingle>>> publicRewardDictEvent;
	public OpenPublicRewardPanelCallback <List<XHItemSingle>> publicRewardListEvent;
    //开始购买奖励
    public delegate void OpenRewardPanelHandle(List<XHItemSingle> rewardList, XHDelegateListen.UIPanelBtnHandle handle, string price, string btnStr, bool isAddReward);
    public OpenRewardPanelHandle openRewardEvent;

    public delegate void RewardLoadSuccessedHandle();
	public delegate void ReceviceSuccessedHandle();
	public delegate void ReceviceRecUpdateHandle();
	public delegate void RewardNewHeroHandle(GameObject obj);
	#region 英雄相关的
	/// <summary>
	/// Loads the prefab named path under XHUI/SmallDialog/, creates it under root, passes handle
	/// and back to AddRewardViewHandle, then fills it through NewHeroData. The star sprite size is
	/// set to 40 by 40 before the stars are built.
	/// </summary>
	public void FillHero(Vector3 vectValue, XHHeroXMLAttribute hero, Transform root, XHDelegateListen.UIPanelBtnHandle handle, EventDelegate.Callback back, string path)
	{
		LoaderInfo.CallBack backCall = delegate(Object itemTarget)
		{
			XHFixedConstFunction.Insatnce.starSpriteSize = new Vector2(40, 40);
			Transform rewardHeroPanel = XHPublicFunction.CreateObj(root, itemTarget as GameObject, Vector3.zero, "RewardHeroPanel");
			XHUIViewPublicFunction.AddRewardViewHandle(handle, back, rewardHeroPanel, "RewardHeroPanel");
			NewHeroData(hero, rewardHeroPanel, vectValue);
		};
		TFResources.LoadUIPrefabs("XHUI/SmallDialog/" + path, backCall, true);
	}

	/// <summary>
	/// Fills the name label, hero texture and stars, then hides every XHStarTweenAnimation child,
	/// inactive ones included. It then raises rewardHeroPanel, followed by newHeroRewardEvent.
	/// </summary>
	public void NewHeroData(XHHeroXMLAttribute hero,Transform target,Vector3 vectValue)
	{
		XHPublicFunction.SetUILabelContentPath(target, "Label",
			XHWordTextDesc.Instance.GetNameRGB(hero.heroColor, hero.heroName, 21));
		UITexture heroIcon = target.Find("Icon").GetComponent<UITexture>();
		//英雄图片
		TFCharacter.SetHeroUITexture(heroIcon, hero.heroID, 450, true, string.Empty, string.Empty);
		XHHeroPublicFunction.Instance.FillStarElement(target, hero.heroStar, 40, 2, 2, false);
		var countList = target.GetComponentsInChildren<XHStarTweenAnimation>(true);
		for (int i = 0; i < countList.Length; i++)
		{
			countList[i].gameObject.SetActive(false);
		}

		if (rewardHeroPanel != null)
			rewardHeroPanel(target);

		if (newHeroRewardEvent != null)
			newHeroRewardEvent(target.gameObject);
	}

	/// <summary>
	/// Copies six fields into a new instance, so later edits to the result leave the config's
	/// itemSingle unchanged.
	/// </summary>
	public XHItemSingle GetRewardItemData(XHItemAttribute item)
	{
		XHItemSingle itemSingle = new XHItemSingle()
		{
			name = item.itemSingle.name,
			color = item.itemSingle.color,
			count = item.itemSingle.count,
			iconId = item.itemSingle.iconId,
			itemId = item.itemSingle.itemId,
			typeId = item.itemSingle.typeId
		};
		return itemSingle;
	}

    /// <summary>
    /// Maps hero config onto an item entry: iconId comes from the head icon, while count and typeId
    /// come from the caller.
    /// </summary>
    public XHItemSingle GetRewardHeroData(XHHeroXMLAttribute heroXml, int count, int typeId)
    {
        XHItemSingle itemSingle = new XHItemSingle()
        {
            name = heroXml.heroName,
            color = heroXml.heroColor,
            count = count,
            iconId = heroXml.heroHeadIcon,
            itemId = heroXml.heroID,
            typeId = typeId
        };
        return itemSingle;
    }
    #endregion

    #region 提示配置需要用到的item

    /// <summary>
    /// 加载物品材质图片
    /// 进行单次加载
    /// 允许提升加载性能
    /// </summary>
    public static List<XHItemSingle> LoadTexture(List<XHItemSingle> rewardList)
	{
		// Fills each entry in place and returns the same list. typeId 21 entries are read from
		// hero config and cached, and typeId 91 entries come from GetMasterWingData with second
		// argument 1. Every other type is read from the backpack config for its XHPropType. In
		// every branch the icon is queued, so an entry with no config is queued with its existing
		// iconId.
		for (int i = rewardList.Count, j = 0; j < i; j++)
		{
			if (rewardList[j].typeId == 21)
			{
				XHHeroXMLAttribute hero = XHHeroXMLDataManage.Instance.GetHeroDataByHeroID(rewardList[j].itemId);
				if (hero != null)
				{
					rewardList[j].color = hero.heroColor;
					rewardList[j].name = hero.heroName;
					rewardList[j].iconId = hero.heroHeadIcon;
					Instance.SaveHeroList(hero);
				}
			}
			else if (rewardList[j].typeId == 91)
			{
				XHMasterWingInfo info = XHMasterXmlDataManage.Instance.GetMasterWingData(rewardList[j].itemId, 1);
				rewardList[j].color = info.wingColor;
				rewardList[j].name = info.wingName;
				rewardList[j].iconId = info.iconId;
			}
			else
			{
				XHPropType propType = XHBackPackDataManage.Instance.GetBackPackType(rewardList[j].typeId);
				XHItemAttribute itemAttri = XHBackPackXMLDataManage.Instance.GetItemXmlByID(propType, rewardList[j].itemId);
				if (itemAttri != null)
				{
					// The reward count is written onto the shared config object before caching, so
					// the cached item carries the count of the latest reward with that id.
					itemAttri.itemSingle.count = rewardList[j].count;
					rewardList[j].color = itemAttri.itemSingle.color;
					rewardList[j].name = itemAttri.itemSingle.name;
					rewardList[j].iconId = itemAttri.itemSingle.iconId;
					Instance.SaveItemList(itemAttri);
				}
			}
			XHLoadAssetBundle.SaveSingleLoadElement(rewardList[j].typeId, rewardList[j].iconId);
		}
		return rewardList;
	}

	/// <summary>
	/// Returns a new list. Entries whose hero and stone config exist become stone clones; the
	/// others are the same objects as in rewardList.
	/// </summary>
	public List<XHItemSingle> LoadHeroTexture(List<XHItemSingle> rewardList)
	{
		int count = rewardList.Count;
		List<XHItemSingle> newItemList = new List<XHItemSingle>();
		for (int i = 0; i < count; i++)
		{
			newItemList.Add(LoadHeroTex(rewardList[i]));
		}
		return newItemList;
	}

	/// <summary>
	/// Converts a hero reward into the hero's stone item. Example: count 2 with heroStoneNum 10
	/// gives a stone item with count 20. If the hero or stone config is missing, the input is
	/// returned unchanged and no icon is queued.
	/// </summary>
	public XHItemSingle LoadHeroTex(XHItemSingle single)
	{
		XHHeroXMLAttribute hero = XHHeroXMLDataManage.Instance.GetHeroDataByHeroID(single.itemId);
		if (hero != null)
		{
			int num = single.count;
			XHItemAttribute itemAttri = XHBackPackXMLDataManage.Instance.GetItemXmlByID(XHPropType.heroPieceType,
				hero.heroStoneId);
			if (itemAttri != null)
			{
				// single is a copy of the config's itemSingle, so the count set below leaves the
				// config and other rewards of the same stone as they were.
				single = (XHItemSingle)itemAttri.itemSingle.Clone();
				single.count = num * hero.heroStoneNum;
				XHLoadAssetBundle.SaveSingleLoadElement(single.typeId, single.iconId);
			}
		}
		return single;
	}

	/// <summary>
	/// 定义物品数量
	/// </summary>
	public static List<XHItemSingle> LoadTexture(List<XHGiftReward> rewardList)
	{
		// Builds new entries from gift rewards instead of editing them. typeId 21 reads hero
		// config and any other type reads backpack config. A missing config leaves name, colour
		// and iconId at their defaults, and the icon is still queued.
		List<XHItemSingle> newItemList = new List<XHItemSingle>();
		for (int j = rewardList.Count, i = 0; i < j; i++)
		{
			XHItemSingle itemSingle = new XHItemSingle();
			itemSingle.itemId = rewardList[i].id;
			itemSingle.typeId = rewardList[i].typeId;
			if (rewardList[i].typeId != 21)
			{
				XHPropType propType = XHBackPackDataManage.Instance.GetBackPackType(rewardList[i].typeId);
				XHItemAttribute itemAttri = XHBackPackXMLDataManage.Instance.GetItemXmlByID(propType, rewardList[i].id);
				if (itemAttri != null)
				{
					itemSingle.color = itemAttri.itemSingle.color;
					itemSingle.name = itemAttri.itemSingle.name;
					itemSingle.iconId = itemAttri.itemSingle.iconId;
					Instance.SaveItemList(itemAttri);

				}
			}
			else
			{
				XHHeroXMLAttribute hero = XHHeroXMLDataManage.Instance.GetHeroDataByHeroID(rewardList[i].id);
				if (hero != null)
				{
					itemSingle.color = hero.heroColor;
					itemSingle.name = hero.heroName;
					itemSingle.iconId = hero.heroHeadIcon;
					Instance.SaveHeroList(hero);
				}
			}

			// argCount is multiplied by zero, so the count is basicCount cast to int; basicCount 5
			// gives 5 whatever argCount holds.
			itemSingle.count = (int)(rewardList[i].basicCount + 0f * rewardList[i].argCount);
			newItemList.Add(itemSingle);
			XHLoadAssetBundle.SaveSingleLoadElement(itemSingle.typeId, itemSingle.iconId);
		}
		return newItemList;
	}

	#endregion

	/// <summary>
	/// Calls LoadBoxcollider(true), then either loads the reward light effect or replays the cached
	/// one. On the first load, EffectOperation(false, false) runs unless isEnableEffect is set, and
	/// the flags build the path; with isEffectType and isTenReward both true it is
	/// XHUI/UIEffect/Recruit_Light_Orange_10.
	/// </summary>
	public void LoadRewardEffect()
	{
		XHScenePanelManager.instance.LoadBoxcollider(true);
		if (rewardEffect == null)
		{
			if (!isEnableEffect)
			{
				XHScenePanelManager.instance.EffectOperation(false, false);
			}
			//加载物品获取特效
			string path = "XHUI/UIEffect/Recruit_Light_Blue";
			if (isEffectType)
			{
				path = "XHUI/UIEffect/Recruit_Light_Orange";
			}
			if (isTenReward)
			{
				path += "_10";
			}
			// rewardEffect is only set when this callback runs, so a second call before then also
			// starts a load.
			LoaderInfo.CallBack rollNumberItemCall = delegate(Object taregt)
			{
				rewardEffect = XHPublicFunction.CreateObj(XHScenePanelManager.instance.effect2DParent, taregt as GameObject,
					Vector3.zero, "RewardLightEffect");
			};
			TFResources.LoadUIPrefabs(path, rollNumberItemCall, true);
		}
		else
		{
			// Reactivates the cached effect and restarts every child ParticleSystem. The flags are
			// not read here, so the colour and variant stay as chosen at the first load.
			rewardEffect.gameObject.SetActive(true);
			ParticleSystem[] particles = rewardEffect.gameObject.GetComponentsInChildren<ParticleSystem>();
			for (int i = 0; i < particles.Length; i++)
			{
				particles[i].Play();
			}
		}
	}
}
