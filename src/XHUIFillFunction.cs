/*
 * Static helpers that fill NGUI item cells. They resolve reward or item data into XHItemSingle,
 * load icons, and set the Name, Number, Background, Mark, MarkTwo and master children by the
 * quality tier from XHWordTextDesc.Quality. A typical path is that AddGrid or GetHasRewardGrid
 * creates the cells and a fill method such as FillGiftReward or FillHasRewardGrid then calls
 * FilleElement for each cell. FilleElement picks FillMarkHero or FillMark by typeId. Cells are
 * found by child names and components, so prefabs must carry them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class XHUIFillFunction
{
	/// <summary>
	/// Resolves the numeric type into an XHPropType through the backpack data manager and then
	/// delegates to the overload below.
	/// </summary>
	public static void LoadTextureFill(Transform root, bool result, int itemId, int typeId, string iconId)
	{
		XHPropType type = XHBackPackDataManage.Instance.GetBackPackType(typeId);
		LoadTextureFill(root, result, itemId, type, iconId);
	}
	
	public static void LoadTextureFill(Transform root, bool result, int itemId, XHPropType type, string iconId)
	{
		// Searches inactive children as well, and only the first UITexture found is filled; with
		// none, nothing happens.
		UITexture[] texS = root.gameObject.GetComponentsInChildren<UITexture>(true);
		if (texS.Length > 0)
		{
			UITexture texture = texS[0];
			LoadTextureFill(texture, result, itemId, type, iconId);
		}
	}
	
	public static void LoadTextureFill(UITexture textureTarget, bool result, int itemId, XHPropType type, string iconId)
	{
		if (textureTarget == null)
		{
			return;
		}
		// The icon path is built from icon id and type, and the texture is applied in the load
		// callback, which also activates a hidden texture object.
		string iconPath = XHLoadAssetBundle.ResultPatn(iconId, type);
		TFResources.LoadImage(iconPath, 
		(Object texture) => {
			textureTarget.mainTexture = texture as Texture;
			textureTarget.MakePixelPerfect();
			
			if(!textureTarget.gameObject.activeSelf)
			{
				textureTarget.gameObject.SetActive(true);
			}
			
		}, 
		false);
		
		// The name is set right away and does not wait for the texture callback.
		textureTarget.name = itemId.ToString();
	}
	
	/// <summary>
	/// Loads from a ready path. The UITexture is looked up inside the callback, so it must be on
	/// target by the time the load completes; result decides whether the texture is resized to
	/// pixel size.
	/// </summary>
	public static void LoadTextureFill(Transform target, bool result, string iconPath)
	{
		if(target == null)
		{
			return;
		}
		
		
		TFResources.LoadImage(iconPath, 
		(Object texture) => {
			UITexture textureTarget = target.GetComponent<UITexture>();
			if(textureTarget == null)
			{
				return;
			}
			
			textureTarget.mainTexture = texture as Texture;
			if(result)
			{
				textureTarget.MakePixelPerfect();
			}
			
			if(!textureTarget.gameObject.activeSelf)
			{
				textureTarget.gameObject.SetActive(true);
			}
			
		}, 
		false);
	}
    
    /// <summary>
    /// Fills a hero cell with the background by quality tier and the head icon, loaded as type 21.
    /// It then fills the profession and quality marks.
    /// </summary>
    public static void HeroBasicElement(Transform grid, XHHeroXMLAttribute attribute, int typeId)
    {
        if (attribute == null || grid == null)
        {
            return;
        }

		// 设置背景图
		XHPublicFunction.SetUISpriteContentPath(grid, "Background", "item_" + XHWordTextDesc.Instance.Quality(attribute.heroColor),false);
		
		// 加载英雄头像
		LoadTextureFill(grid, false, attribute.heroID, 21, attribute.heroHeadIcon);
		
		int color = XHWordTextDesc.Instance.Quality(attribute.heroColor);
		FillMarkHero(grid, attribute.heroProfess, color, attribute.heroID, typeId);
    }
	
	/// <summary>
	/// Sets only the quality mark and background sprites, with no icon or profession mark.
	/// </summary>
	public static void FillHeroBasicElement(Transform grid, XHHeroXMLAttribute attribute)
    {
        if (attribute == null || grid == null)
        {
            return;
        }
		
		int color = XHWordTextDesc.Instance.Quality(attribute.heroColor);
		// 品质层
		XHPublicFunction.SetUISpriteContentPath(grid, "MarkTwo", "mark_" + color,false);
		
		// 设置背景图
		XHPublicFunction.SetUISpriteContentPath(grid, "Background", "item_" + color,false);
	}
	
	public static void FillRewardTask(Transform parent, Dictionary<int, List<XHItemSingle>> rewardAttribute, int rewardId, Vector3 rewardPos, int interval, GameObject rewardPrefab, EventDelegate.Callback callBack)
	{
		// Scans for the entry whose key equals rewardId and fills from that list; if no key
		// matches, nothing changes.
		foreach(var value in rewardAttribute)
		{
			if(rewardId == value.Key)
			{
				FillRewardTask(parent, value.Value, rewardId, rewardPos, interval, rewardPrefab, callBack);
				break;
			}
		}
	}
	
	/// <summary>
	/// Reuses cells tagged with XHMark under the child ItemS, which must exist. When there are more
	/// rewards than cells, it creates new cells at rewardPos plus orignid×interval on x. For
	/// example, 3 tagged cells and 5 rewards reuse cells 0 to 2 and create two cells at offsets
	/// 3×interval and 4×interval.
	/// </summary>
	public static void FillRewardTask(Transform parent, List<XHItemSingle> rewardAttribute, int rewardId, Vector3 rewardPos, int interval, GameObject rewardPrefab, EventDelegate.Callback callBack)
	{
		if(rewardAttribute == null || parent == null)
		{
			return;
		}
		
		int orignid = 0;
		Transform itemRewardS = parent.Find("ItemS");
		int count = rewardAttribute.Count;
		
		
		
		// All tagged cells are hidden first, so cells left over from a longer earlier list stay
		// hidden.
		XHMark[] specListAll = itemRewardS.GetComponentsInChildren<XHMark>(true);
		for (int jk = 0; jk < specListAll.Length; jk++)
		{
			specListAll[jk].gameObject.SetActive(false);
		}
		
		for(int i = 0; i < count; i++)
		{
			XHItemSingle element = rewardAttribute[i];
			
			Transform obj = null;
			if (specListAll.Length > 0 && orignid < specListAll.Length)
			{
				obj = specListAll[orignid].transform;
				obj.gameObject.SetActive(true);
			}
			
			if (obj == null)
			{
				Vector3 pos = new Vector3(rewardPos.x +orignid * interval, rewardPos.y, rewardPos.z);
            	obj = XHPublicFunction.CreateObj(itemRewardS, rewardPrefab, pos, rewardId.ToString() + "_" + element.itemId);
				// Each new cell is tagged with XHMark so later calls find and reuse it instead of
				// creating another.
				obj.localScale = new Vector3(0.75f, 0.75f, 0f);
				
				obj.gameObject.AddComponent<XHMark>();
			}
			FilleElement(element, obj, callBack);
			orignid ++;
		}
	}
	
	public static void FillGridrewardConverItemSingle(Transform parent, List<XHGiftReward> giftReward, int rewardId, Vector3 rewardPos, int interval, GameObject rewardPrefab, EventDelegate.Callback callBack)
	{
		List<XHItemSingle> list_item = new List<XHItemSingle>();
		int length = giftReward.Count;
		for(int i = 0; i < length;i++)
		{
			// Each gift count is scaled by the current player level from TcpPlayerBaseData before
			// the list is laid out.
			XHItemSingle temp = XHUIFillFunction.FillSingleGift(giftReward[i],Singleton<TcpPlayerBaseData>.instance.lv);
			list_item.Add(temp);
		}
		XHUIFillFunction.FillRewardTask(parent, list_item, rewardId, rewardPos, interval, rewardPrefab, callBack);
	}

    
    /// <summary>
    /// 填充 预制件
    /// </summary>
    /// <param name="element"> 数据</param>
    /// <param name="grid"> 预置件内容</param>
    public static void FilleElement(XHItemSingle element, Transform grid, EventDelegate.Callback callBack = null)
    {
        // The grid is activated even if it was hidden. Number is only written when count is above
        // zero, so a zero count leaves the old number text on a reused cell.
        if (element == null || grid == null)
        {
            return;
        }
		if(!grid.gameObject.activeSelf)
		{
			grid.gameObject.SetActive(true);
		}

        int color = XHWordTextDesc.Instance.Quality(element.color);
		// 添加数量
        if (element.count > 0)
        {
            XHPublicFunction.SetUILabelContentPath(grid, "Number", element.count.ToString());
        }
		// 添加名字
        XHPublicFunction.SetUILabelContentPath(grid, "Name", "[E9DDC3]" + element.name);
		// 添加背景图片
		XHPublicFunction.SetUISpriteContentPath(grid, "Background", "item_" + color,false);
        
        // 加载icon
		UITexture[] texS = grid.GetComponentsInChildren<UITexture>(true);
		// Needs at least one UITexture in the grid; the first one is renamed typeId_itemId before
		// the icon arrives.
		texS[0].name = element.typeId + "_" + element.itemId;
		// Tries the asset-bundle loader first and falls back to TFResources with the same path
		// when that returns null; a null from both leaves the old texture.
		XHLoadAssetBundle.CallbackTexture( XHLoadAssetBundle.ResultPatn(element.iconId, element.typeId), 
		(Object itemTexture)=>
		{
			if( itemTexture == null )
			{
				TFResources.LoadImage(XHLoadAssetBundle.ResultPatn(element.iconId, element.typeId), 
				(Object icon) => {
				if (icon != null) { texS[0].mainTexture = icon as Texture;
				texS[0].MakePixelPerfect();}
				}, false);
			}
			else
			{
				texS[0].mainTexture = itemTexture as Texture;
				texS[0].MakePixelPerfect();
			}
		}
		);
		// 事件使用方式
		if(callBack != null)
		{
			// A callback needs a UIButton on the grid itself.
			UIButton btnEvents = grid.GetComponent<UIButton>();
			EventDelegate.Add(btnEvents.onClick, callBack);
		}
		// Types 21 and 120 get profession and quality marks; all other types go through FillMark.
		if(element.typeId == 21 || element.typeId == 120)
		{
			FillMarkHero(grid, element.profess, color, element.itemId, element.typeId);
		}
		else
		{
            // 填充 装备， 灵魂，假勾玉 
        	FillMark(grid, color, element.typeId, element.itemId);    
		}
    }
	
    /// <summary>
    /// 填充英雄品质
    /// </summary>
    /// <param name="root">Root Transform.</param>
    /// <param name="profess">Profess属性</param>
    /// <param name="quality">品质</param>
    public static void FillMarkHero(Transform root, int profess, int quality,int itemId,int typeId)
    {
        // 品质层
        Transform markTwo = root.Find("MarkTwo");
        // 职业层
        Transform mark = root.Find("Mark");
        
        // A profession of 0 triggers a lookup. Type 21 reads hero data and any other type reads
        // master data, and a found record replaces both profession and quality tier.
        if (profess == 0)
        {
            XHHeroXMLAttribute data = null;
            if (typeId == 21)
            {
                data = XHHeroXMLDataManage.Instance.GetHeroDataByHeroID(itemId);
            }
            else
            {
                // 魂魄
                data = XHMasterXmlDataManage.Instance.GetMasterDataById(itemId);
            }
            if (data != null)
            {
                profess = data.heroProfess;
                quality = XHWordTextDesc.Instance.Quality(data.heroColor);
            }
        }
        
        if (mark != null)
        {
            // Sprite names are built as profess_N and mark_N, so the atlas must hold a sprite for
            // each value used.
            XHPublicFunction.SetUISpriteContent(mark.gameObject, "profess_" + profess, true);
        }        
        
        if (markTwo != null)
        {
            XHPublicFunction.SetUISpriteContent(markTwo.gameObject, "mark_" + quality, true);
        }
    }
	
	//判断是否是主公
	public static void JudgeZhuMark(Transform root, int typeId, int itemId)
	{
		Transform master = root.Find("master");
		// The zhu marker shows only for types 51 and 61 with itemId strictly between 50000 and
		// 70000. It is created from starPrefab at (34, 30) the first time; in every other case an
		// existing marker is hidden.
		if(typeId == 61 || typeId == 51)
		{
			if(itemId > 50000 && itemId < 70000)
			{
				if(master == null)
				{
					master = XHPublicFunction.CreateObj(root, XHScenePanelManager.instance.starPrefab, new Vector3(34, 30, 0), "master");
				}
				UISprite spr = master.GetComponent<UISprite>();
				spr.spriteName = "zhu";
				spr.MakePixelPerfect();
				master.gameObject.SetActive(true);
			}
			else
			{
				if(master != null)
				{
					master.gameObject.SetActive(false);
				}
			}
		}
		else
		{
			if(master != null)
			{
				master.gameObject.SetActive(false);
			}
		}
	}
	
	public static void FillHasReward(List<XHItemSingle> rewardList, Vector3 rewardPos, int interval, Transform parent, GameObject prefab, Vector3 localScale, EventDelegate.Callback callback = null, bool isoffset = true)
	{	
		// Creates a new cell for every reward on each call, named by itemId, spaced interval apart
		// on x. No cells are reused.
		List<Transform> transs = new List<Transform>();
		int length = rewardList.Count;
		XHItemAttribute item = null;
		for(int i = 0; i < length; i++)
		{
			Vector3 pos = new Vector3(rewardPos.x + i * interval, rewardPos.y, rewardPos.z);
			Transform obj = XHPublicFunction.CreateObj(parent, prefab, pos, rewardList[i].itemId.ToString());
			obj.localScale = localScale;
			
			// Type 21 is read from hero data and converted to an item attribute; every other type
			// comes from the backpack XML.
			if(rewardList[i].typeId != 21)
			{
				item = XHBackPackXMLDataManage.Instance.GetItemXmlByID(rewardList[i].typeId, rewardList[i].itemId);
			}
			else
			{
				XHHeroXMLAttribute heroAttribute = XHHeroXMLDataManage.Instance.GetHeroDataByHeroID(rewardList[i].itemId);
				if(heroAttribute != null)
				{
					item = XHClassConversion.HeroConverItemAttribute(heroAttribute);
				}
			}
			if (item != null)
			{
				// The reward count is written into the looked-up item's itemSingle before the cell
				// is filled.
				item.itemSingle.count = rewardList[i].count;
				
				// Without a callback the cell click goes to
				// XHRewardFunction.Instance.ItemBtnEvent.
				if(callback == null)
				{
					FilleElement(item.itemSingle, obj, XHRewardFunction.Instance.ItemBtnEvent);
				}
				else
				{
					FilleElement(item.itemSingle, obj, callback);
				}
				
				transs.Add(obj);
			}
			
			
		}
		
		if(!parent.gameObject.activeSelf)
		{
			parent.gameObject.SetActive(true);
		}
	}

	public static List<Transform> GetHasRewardGrid(int length, Vector3 rewardPos, int interval, Transform parent, GameObject prefab)
	{	
		List<Transform> transs = new List<Transform>();
		// Fewer than six cells are centred around x = 0 at 105 units per step with integer
		// division, e.g. length 4 gives -(285 + 30)/2 = -157. Six or more start at -270; the
		// change only touches this method's copy of rewardPos.
		if(length < 6)
		{
			rewardPos.x = -((length -1) * 95 + (length-1) * 10)/2;
		}
		else
		{
			rewardPos.x = -270f;
		}
		
		for(int i = 0; i < length; i++)
		{
			Vector3 pos = new Vector3(rewardPos.x + i * interval, rewardPos.y, rewardPos.z);
			Transform obj = XHPublicFunction.CreateObj(parent, prefab, pos, "reward"+i);
			
			transs.Add(obj);
		}
		return transs;
	}
    
    /// <summary>
    /// Coroutine that waits 0.02 s and then activates the Name child of each cell that has one; a
    /// MonoBehaviour must start it.
    /// </summary>
    static IEnumerator ShootWait(List<Transform> itemList)
    {
		yield return new WaitForSeconds(0.02f);
		int length =  itemList.Count;
		for(int i = 0; i < length; i++)
		{
            Transform root = itemList[i].Find("Name");
            if (root != null)
            {
                root.gameObject.SetActive(true);
            }
		}
    }
	
	/// 填充道具
	public static void FillHasMultipleLineColumn(List<XHItemSingle> rewardList, List<Transform> itemList, EventDelegate.Callback callback)
	{
		// itemList must hold at least as many cells as rewardList.
		int length = rewardList.Count;
		for(int i = 0; i < length; i++)
		{
			FilleElement(rewardList[i], itemList[i], callback);
		}
	}
	
	public static void LabelTime(Transform parent, string path, int times, XHTimeLabel.EndTimeHandle timeHandle, XHPublicTimeFunction.XHTimeType timeType)
	{
		// If path does not resolve, the first UILabel under parent is used. The target must have
		// an XHTimeLabel, and each call adds timeHandle once more to its event.
		Transform target = parent.Find(path);
		if(target == null)
		{
			// 如果指定路径 获取不到对象
			UILabel[] labels = parent.GetComponentsInChildren<UILabel>(true);
			if(labels.Length > 0)
			{
				target = labels[0].transform;
			}
		}
		
		XHTimeLabel ti = target.GetComponent<XHTimeLabel>();
		ti.endTimeEvent += timeHandle;
		ti.PerformTimes(times, timeType);
	}


   	public static List<Transform> AddGrid(List<Transform> itemList, Transform parent, XHArrangeGrid arrange)
	{
		Transform tran = null;
		Vector3 pos = Vector3.zero;
		// For the ItemReward prefab, the start position is recentred as in GetHasRewardGrid. The y
		// value is reset to 0 only for fewer than six cells or exactly six.
		if(arrange.gridPrefab.name == "ItemReward")
		{
			if(arrange.totalCount < 6)
			{
				arrange.startPos.x = -((arrange.totalCount -1) * 95 + (arrange.totalCount-1) * 10)/2;
				arrange.startPos.y = 0f;
			}
			else
			{
				arrange.startPos.x = -270;
				if(arrange.totalCount == 6)
				{
					arrange.startPos.y = 0f;
				}
			}
		}

		// New cells are named item_N, with N continuing from the current list length, so names
		// stay unique when appending.
		int lengthCount = itemList.Count;
		// One row places cells columDis apart on x, and one column places them lineDis apart going
		// down. When both are 1 the row layout wins.
		if(arrange.line == 1 || arrange.column == 1)
		{
			for(int i = 0; i < arrange.totalCount; i++)
			{
				if(arrange.line == 1)
				{
					pos = new Vector3(arrange.startPos.x + i * arrange.columDis, arrange.startPos.y, 0);
				}
				else if (arrange.column == 1)
				{
					pos = new Vector3(arrange.startPos.x, arrange.startPos.y - i * arrange.lineDis, 0);
				}
				
				tran = XHPublicFunction.CreateObj(parent, arrange.gridPrefab, pos, "item_" + lengthCount);
				lengthCount ++;
				// All cells start inactive and become visible only when a fill method activates
				// them.
				tran.gameObject.SetActive(false);
				if(arrange.gridPrefab.name == "ItemBasicNoName" || arrange.gridPrefab.name == "ItemBasic" )
				{
					tran.localScale = XHFixedConstFunction.Insatnce.gridLocalScale;
				}
				
				itemList.Add(tran);
			}
		}
		else
		{
			int dimension = 0;
			if(!arrange.isVertical)
			{
				if(arrange.totalCount % arrange.line == 0)
				{
					dimension = arrange.totalCount / arrange.line;
				}
				else
				{
					dimension = arrange.totalCount/arrange.line + 1;
				}
			}
			
			int c = 0;
			int r = 0;
			for(int i = 0; i < arrange.totalCount; i++)
			{
				// The position is taken before c and r advance, so the first cell sits exactly at
				// startPos.
				pos = new Vector3(arrange.startPos.x + c * arrange.columDis, arrange.startPos.y - r * arrange.lineDis, 0);
				if(arrange.isVertical)
				{
					c++;
					// Vertical mode wraps after column cells, e.g. column 4 with 6 cells gives
					// rows of 4 and 2; column must be non-zero.
					if((i + 1) % arrange.column == 0)
					{
						c = 0;
						r++;
					}
				}
				else
				{
					c++;
					if(dimension == c)
					{
						r ++;
						c = 0;
					}
				}
				
				tran = XHPublicFunction.CreateObj(parent, arrange.gridPrefab, pos, "item_" + lengthCount);
				lengthCount ++;
				tran.gameObject.SetActive(false);
				if(arrange.gridPrefab.name == "ItemBasicNoName" || arrange.gridPrefab.name == "ItemBasic" )
				{
					tran.localScale = XHFixedConstFunction.Insatnce.gridLocalScale;
				}
				
				itemList.Add(tran);
			}
		}
		return itemList;
	}

    /// <summary>
    /// 填充 装备或灵魂
    /// </summary>
    /// <param name="root">根地址</param>
    /// <param name="quality">品质</param>
    /// <param name="typeId">类型</param>
    public static void FillMark(Transform root, int quality, int typeId, int itemId)
    {
        // 品质层
        Transform markTwo = root.Find("MarkTwo");
        // 职业层
        Transform mark = root.Find("Mark");
        
        // Types 31, 61 and 81 show the quality mark. Types 31 and 81 show linhunslattle, while 61
        // hides the quality layer again and shows shuipian. Other types hide both layers.
        if (typeId == 31 || typeId == 61 || typeId == 81)
        {
            if (markTwo != null)
            {
                XHPublicFunction.SetUISpriteContent(markTwo.gameObject, "mark_" + quality, true);
            }        
            if (mark != null)
            {
                if (typeId != 61)
                {
                    XHPublicFunction.SetUISpriteContent(mark.gameObject, "linhunslattle", true);
                }
                else
                {
					if (markTwo != null)
					{
						markTwo.gameObject.SetActive(false);
					}
                    XHPublicFunction.SetUISpriteContent(mark.gameObject, "shuipian", true);
                }
            }
        }
        else
        {
            if (markTwo != null)
            {
			    markTwo.gameObject.SetActive(false);
            }
			
			if (mark != null)
		    {
			    mark.gameObject.SetActive(false);
		    }
        }
		
		// Runs for every type, so a reused cell loses a master marker left by an earlier item.
		JudgeZhuMark(root, typeId, itemId);
    }

	public static void SetUIButtonSprite(UIButton btn, Color color)
	{
		// The button needs a child named Background with a UISprite.
		UISprite spr = btn.transform.Find("Background").GetComponent<UISprite>();
		spr.color = color;
	}

	/// <summary>
	/// 奖励 赋值
	/// </summary>
	/// <param name="rewardList">礼包.</param>
	/// <param name="itemList">item gameobject.</param>
	public static void FillGiftReward(List<XHGiftReward> rewardList, List<Transform> itemList, Vector3 scal, int level, EventDelegate.Callback callBack)
	{
		XHGiftReward giftReward = null;
		int rewardCount = rewardList.Count;
		int totalCount = itemList.Count;
		for(int i = 0; i < totalCount; i++)
		{
			// 奖品数量不外奖品格子 该格子不显示
			if(i > rewardCount - 1)
			{
				itemList[i].gameObject.SetActive(false);
			}
			else
			{
				giftReward = rewardList[i];
				FilleElement(FillSingleGift(giftReward, level), itemList[i], callBack);
				// A zero x in scal means the cell keeps its current scale.
				if(scal.x != 0)
				{
					itemList[i].localScale = scal;
				}
			}
		}
	}

	public static XHItemSingle FillSingleGift(XHGiftReward reward, int level)
	{        
		XHItemSingle element = null;
		// Type 91 is read as wing data at level 1, type 21 as hero data, and every other type from
		// the backpack XML.
		if(reward.typeId == 91)
		{
			XHMasterWingInfo win = XHMasterXmlDataManage.Instance.GetMasterWingData(reward.id, 1);
			if(win != null)
			{
				element = XHClassConversion.WingsConverItemSingle(win);
			}
		}
		else if(reward.typeId != 21)
		{
			XHItemAttribute item = XHBackPackXMLDataManage.Instance.GetItemXmlByID(reward.typeId, reward.id);
			if(item != null)
			{
				element = item.itemSingle;
			}
		}
		else
		{
			XHHeroXMLAttribute hero = null;
			if (reward.typeId == 21)
			{
				hero = XHHeroXMLDataManage.Instance.GetHeroDataByHeroId(reward.id);
			}
			else
			{
				// 魂魄
				hero = XHMasterXmlDataManage.Instance.GetMasterDataById(reward.id);
			}
			element = XHClassConversion.HeroConverItemSingle(hero, 0); 
		}
		
		if(element != null)
		{
			// Count grows linearly with level and is truncated to int, e.g. basicCount 100,
			// argCount 10 and level 5 give 100 + 4×10 = 140.
			element.count = (int)(reward.basicCount + (level -1) * reward.argCount);
			// The count is written into the looked-up element and a clone is returned. When
			// nothing is found an empty XHItemSingle is returned, never null.
			return (XHItemSingle)element.Clone();
		}
		
		return new XHItemSingle();
	}
    
    /// <summary>
    /// Uses the same lookup and count formula as FillSingleGift. It returns the looked-up element
    /// without cloning and returns null when nothing is found.
    /// </summary>
    public static XHItemSingle GetItemSingleItem(XHGiftReward reward, int level)
    {        
        XHItemSingle element = null;
        if (reward.typeId == 91)
        {
            XHMasterWingInfo win = XHMasterXmlDataManage.Instance.GetMasterWingData(reward.id, 1);
            if (win != null)
            {
                element = XHClassConversion.WingsConverItemSingle(win);
            }
        }
        else if (reward.typeId != 21)
        {
            XHItemAttribute item = XHBackPackXMLDataManage.Instance.GetItemXmlByID(reward.typeId, reward.id);
            if (item != null)
            {
                element = item.itemSingle;
            }                
        }
        else
        {
            XHHeroXMLAttribute hero = null;
            if (reward.typeId == 21)
            {
                hero = XHHeroXMLDataManage.Instance.GetHeroDataByHeroId(reward.id);
            }
            else
            {
                // 魂魄
                hero = XHMasterXmlDataManage.Instance.GetMasterDataById(reward.id);
            }
            element = XHClassConversion.HeroConverItemSingle(hero, 0); 
        }
        if (element != null)
        {
            element.count = (int)(reward.basicCount + (level - 1) * reward.argCount);
        }
        return element;
    }
	
	/// 填充道具
	public static IEnumerator FillHasRewardGrid(List<XHItemSingle> rewardList, List<Transform> itemList, EventDelegate.Callback callBack)
	{
		// Coroutine that waits 0.15 s before filling each cell with a reward. Extra cells are
		// hidden without waiting, e.g. 3 rewards in 5 cells fill at about 0.15, 0.30 and 0.45 s,
		// then hide two cells.
		int rewardLength = rewardList.Count;

		int length = itemList.Count;
		for(int i = 0; i < length; i++)
		{
			if(i > rewardLength - 1)
			{
				itemList[i].gameObject.SetActive(false);
			}
			else
			{
				yield return new WaitForSeconds(0.15f);
				FilleElement(rewardList[i], itemList[i], callBack);
			}
		}
	}

    
    /// <summary>
    /// 填充 装备
    /// </summary>
    public static void FillItemEquipAttribute(Transform parent, XHItemAttribute attribute)
    {
        string title = XHGameDescInfo.Instance.GetEquipDescByEquip(attribute);
        
        // Drops empty lines and rejoins the rest with newlines, e.g. A, blank, B becomes A and B
        // on two lines. If no line has text, the original description is kept.
        string[] datas = XHPublicFunction.GetStrArray(title, '\n');
        int count = 0;
        for(int i = 0; i < datas.Length; i++)
        {
            if (!string.IsNullOrEmpty(datas[i]))
            {
                if (count == 0)
                {
                    title = datas[i];
                }
                else
                {
                    title = title + "\n" + datas[i];
                }
                count ++;
            }
        }
        FillItemOtherAttribute(parent, title);
    }
	
	public static void FillItemOtherAttribute(Transform parent, string desc)
	{
		// The first XHLabelDialog under parent, including inactive ones, gets the text; at least
		// one must exist.
		XHLabelDialog[] labels = parent.GetComponentsInChildren<XHLabelDialog>(true);
		
		labels[0].SetUILabel(desc);
	}

	public static void SetCostSprite(Transform root, int constId)
	{
		XHMark[] marks = root.GetComponentsInChildren<XHMark>(true);
		// Every XHMark under root gets the cost sprite, and an unknown cost type gives an empty
		// sprite name.
		for(int j = 0; j < marks.Length; j++)
		{
			XHPublicFunction.SetUISpriteContent(marks[j].gameObject, XHWordTextDesc.Instance.GetCostName(constId), true);
		}
	}
	
	public static string SetValueRGB(int num, int totalNum)
	{
		// Builds NGUI color-tagged text, e.g. (3, 10) gives [FF1300]3[-]/[FCEEE5]10, with the
		// color closed after the first number.
		return "[FF1300]" + num + "[-]/[FCEEE5]" + totalNum;
	}
	
}
