/*
 * Loads a paged item panel and fills its slots, then indexes each slot by item type so the view
 * can be filtered by tab. PreformInit instantiates the UIItemPanel prefab; for "XHHeroPanel" it
 * first also loads LineWarn. It then fires createPrefabEvent, which subscribes to the creator's
 * loadPageEvent. SetAllItemElement and FilleElement set icons, labels and click handlers on
 * "Panel/UIChild/Page_n/item_m" slots and record each slot in itemContenDict. Filtering,
 * detaching, page destruction and removal all work on that dictionary, with key 0 meaning every
 * type. Awake binds the three delegates to virtual hooks and OnDestroy unbinds them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class XHElementBase : XHDestroyWindow
{
	protected delegate void LoadTextureSuccessed();
	protected LoadTextureSuccessed loadSuccessed;

	protected delegate void FirstItemHandle(Texture tex);
	protected FirstItemHandle firstItemEvent;

	protected delegate void CreatePrefabHandel(GameObject obj);
	protected CreatePrefabHandel createPrefabEvent;

	/// <summary>
	/// Maps a type key to its slot transforms. Type 81 is stored under 31, and type 21 is keyed by
	/// element.profess parsed as an int.
	/// </summary>
	protected Dictionary<int,List<Transform>> itemContenDict = new Dictionary<int, List<Transform>>();

	/// <summary>
	/// Rebuilt by GetItemList from itemContenDict for the current key.
	/// </summary>
	protected List<Transform> nowItemTypeList = new List<Transform>();

	/// <summary>
	/// While true, UpdateItemTypeChange does nothing.
	/// </summary>
	protected bool isFirstOpen = true;

	protected XHCreatUIItem createUIItemScr;

	protected GameObject itemPanelTarget;

	protected UIPanel itemPanel;

	protected int nowItemId;

	protected int serverId;

	protected string itemIconId;

	protected Transform nowClickItem;

	protected int typeID;

	protected virtual void Awake()
	{
		loadSuccessed += LoadSuccessedHandle;
		firstItemEvent += ShowFirstItemInfo;
		createPrefabEvent += CreatePrefabSuccessed;
	}

	protected virtual void Start()
	{}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		loadSuccessed -= LoadSuccessedHandle;
		firstItemEvent -= ShowFirstItemInfo;
		createPrefabEvent -= CreatePrefabSuccessed;

		// loadPageEvent is subscribed only in CreatePrefabSuccessed, so it is removed only if the
		// panel was created.
		if (createUIItemScr != null)
		{
			createUIItemScr.loadPageEvent -= AddPageEvent;
		}
	}

	protected virtual void CreatePrefabSuccessed(GameObject obj)
	{
		if (createUIItemScr != null)
		{
			// Runs after PreformInit has created the panel and set createUIItemScr, so the
			// subscription pairs with the removal in OnDestroy.
			createUIItemScr.loadPageEvent += AddPageEvent;
		}
	}

	protected virtual void LoadSuccessedHandle()
	{

	}

	protected virtual void ShowFirstItemInfo(Texture tex)
	{}

	protected virtual void AddPageEvent(int itemCount,int pageCount)
	{

	}
	
	protected UITexture GetTextureId(GameObject obj)
	{
		nowClickItem = obj.transform;
		UITexture texture = obj.GetComponentInChildren<UITexture>();
		// The texture object's name must be an integer string, or int.Parse throws
		// FormatException. The clicked slot and its id are kept for later use, such as
		// UpdateItemPosition.
		nowItemId = int.Parse(texture.name);
		
		return texture;
	}

	protected virtual void CloseWindow(GameObject obj)
	{
		StartCoroutine(XHPublicFunction.ShootDestroy(gameObject));
	}

	protected virtual void CreatePagePanel()
	{
		LoaderInfo.CallBack c_objCallBack = (target) =>
		{
			// Grid creation waits until the ItemNull prefab has loaded and passes it as the last
			// argument.
			XHDrawPageFunction.CreateGrid(16,new Vector2(4,4),new Vector2(400,360),new Vector4(10,10,0,0),true,false,target as GameObject);
		};

		TFResources.LoadUIPrefabs("XHUI/Public/ItemNull",c_objCallBack,true);
	}

	protected virtual void PreformInit(Vector3 pos,int count,int interval,int depth)
	{
		LoaderInfo.CallBack c_objCallBack = (target) =>
		{
			if (target != null)
			{
				// The panel is parented to this window under the name "PanelParent". If the load
				// returns null, nothing is created and no event fires.
				itemPanelTarget = XHPublicFunction.CreateObjReture(transform,target as GameObject, pos, "PanelParent");

				createUIItemScr = itemPanelTarget.GetComponent<XHCreatUIItem>();

				// The hero window needs a second load, and StartHeroPerform runs only when
				// LineWarn arrives. count and interval are used only on this path; other windows
				// use isTurnPage instead. In both paths itemPanel is assigned before
				// createPrefabEvent fires.
				if (gameObject.name == "XHHeroPanel")
				{
					LoaderInfo.CallBack c_objCallBack1 = (linWarn) => 
					{
						createUIItemScr.StartHeroPerform(count,interval,null,depth,linWarn as GameObject);
						itemPanel = itemPanelTarget.GetComponentInChildren<UIPanel>();
						
						if (createPrefabEvent != null)
						{
							createPrefabEvent.Invoke(itemPanelTarget);
						}
					};
					
					TFResources.LoadUIPrefabs("XHUI/Public/LineWarn",c_objCallBack1,true);
				}
				else
				{
					createUIItemScr.StartPerform(isTurnPage,depth);
					
					itemPanel = itemPanelTarget.GetComponentInChildren<UIPanel>();
					
					if (createPrefabEvent != null)
					{
						createPrefabEvent.Invoke(itemPanelTarget);
					}
				}
			}
		};
		
		TFResources.LoadUIPrefabs("XHUI/Public/UIItemPanel",c_objCallBack,true);
	}

	protected bool isTurnPage;

	public void PanelReset(Vector3 clip)
	{
		// Position and clip offset move oppositely in y, for example clip (0,120,0) gives position
		// (0,120,0) and offset (0,-120). Destroying the SpringPanel stops a running spring from
		// moving the panel further. itemPanel exists only after PreformInit has finished loading.
		itemPanel.transform.localPosition 	= new Vector3(clip.x,clip.y,clip.z);
		itemPanel.clipOffset 				= new Vector3(clip.x,-clip.y,clip.z);
		SpringPanel panel = itemPanel.gameObject.GetComponent<SpringPanel>();
		if (panel != null)
		{
			GameObject.Destroy(panel);
		}
	}

	//第一个格子的处理工作
	protected void FirstGridTexture(XHPropType propType)
	{
		// Looks only at slot 0 of page 0. The icon is resolved from itemIconId, which must be set,
		// and the info hook runs when the texture callback returns.
		nowClickItem =  itemPanelTarget.transform.Find("Panel/UIChild/Page_" + 0 + "/item_" + 0);

		if (nowClickItem != null)
		{
			XHLoadAssetBundle.CallbackTexture
				(XHLoadAssetBundle.ResultPatn(itemIconId,propType),
				 (texture) =>{
					if (firstItemEvent != null)
					{
						ShowFirstItemInfo(texture as Texture);
					}
				});
		}
	}

	//加载背包的格子
	public IEnumerator SetAllItemElement(List<XHFillChildElement> childList,int pagegridecount,EventDelegate.Callback btnEvent,float times)
	{
		// Without paging every element goes to Page_0 with item index equal to its list index.
		// With paging, each multiple of pagegridecount starts a new page and resets the index. For
		// example, with 16 per page element 17 lands in Page_1/item_1. Icons are filled in texture
		// callbacks, which can finish after loadSuccessed has already fired. All work runs before
		// the single yield, including the loadSuccessed call when itemPanelTarget is null.
		if (itemPanelTarget != null)
		{
			Transform pageparent  			=  itemPanelTarget.transform.Find("Panel/UIChild");
			Transform item     				=  null;
			Transform parent    			=  null;
			
			if (!isTurnPage)
			{
				parent 					=  pageparent.Find("Page_" + 0);
			}
			
			int number 						= 0 ;
			
			for (int i = 0,count = childList.Count; i < count; i++) 
			{
				XHFillChildElement element 	= new XHFillChildElement();
				element 					= childList[i];

				if (isTurnPage && (i % pagegridecount) ==  0)
				{
					parent 					= pageparent.Find("Page_" + (i /pagegridecount));
					number   				= 0;
				}
				
				if (parent != null)
				{
					item 					= parent.Find("item_" + number);
				}

				XHPropType type = XHBackPackDataManage.Instance.GetBackPackType(element.propTypeID);

				XHLoadAssetBundle.CallbackTexture(XHLoadAssetBundle.ResultPatn(element.iconId,type),
				(texture) =>{
					element.iconTex = texture as Texture;

					XHPublicFunction.FillTexture(item,texture as Texture,element.isRestore,element.itemId);

				});

				FilleElement(element,item,btnEvent);

				number 					= number + 1;
			}
			childList = null;
		}

		if (loadSuccessed != null)
		{
			loadSuccessed.Invoke();
		}

		yield return 0;
	}

	//填充背包中的格子的信息
	protected void FilleElement(XHFillChildElement element,Transform item,EventDelegate.Callback btnEvent)
	{
		//加载元素 每个格子的处理事情
		SetSingleItemElement(element,item,btnEvent);
		
		// Type 21 is indexed by its profess value, which must parse as an int. The slot is indexed
		// even when item is null, and later loops skip null entries.
		if (element.propTypeID == 21)
		{
			SaveItemTarget(int.Parse(element.profess),item);
		}
		else
		{
			SaveItemTarget(element.propTypeID,item);
		}
	}

	protected void FilleElement(XHFillChildElement element,Transform root)
	{
		XHPropType type = XHBackPackDataManage.Instance.GetBackPackType(element.propTypeID);

		// In this overload the slot is indexed only inside the texture callback, so it joins
		// itemContenDict when the icon arrives. Background and number are set immediately.
		XHLoadAssetBundle.CallbackTexture(XHLoadAssetBundle.ResultPatn(element.iconId,type),
		                                  
		(texture) =>{
			element.iconTex = texture as Texture;
			
			if (element.propTypeID != 21)
			{
				SaveItemTarget(element.propTypeID,root);
			}
			else
			{
				SaveItemTarget(int.Parse(element.profess),root);
			}
			
			if (root == null)
			{
				return;
			}
			
			XHPublicFunction.FillTexture(root,element.iconTex,element.isRestore,element.itemId);
			
		});
		
		if (element.propTypeID != 21)
		{
			XHPublicFunction.SetUISpriteContentPath(root,"Background",element.bgFrame,element.isRestore);
		}

		if (element.number > 0)
		{
			XHPublicFunction.SetUILabelContentPath(root,"Number",element.number.ToString());
		}

	}

	public virtual void SetSingleItemElement(XHFillChildElement element,Transform root,EventDelegate.Callback btnEvent)
	{
		// A missing slot is skipped entirely, so no click handler is attached.
		if (root == null)
		{
			return;
		}
		
		if (element.propTypeID != 21)
		{
			XHPublicFunction.SetUISpriteContentPath(root,"Background",element.bgFrame,element.isRestore);
		}
		
		if (element.number > 0)
		{
			XHPublicFunction.SetUILabelContentPath(root,"Number",element.number.ToString());
		}
		
		// Types 61 and 31 show the "Mark" child, which must exist on the slot.
		if (element.propTypeID == 61 || element.propTypeID == 31)
		{
			Transform mark = root.Find("Mark");
			
			mark.gameObject.SetActive(true);
		}
		
		UIButton btn = root.GetComponent<UIButton>();
		
		// Adds btnEvent to the button's existing onClick list, so calling this twice on one slot
		// attaches the handler twice.
		EventDelegate.Add(btn.onClick,btnEvent);
	}
	
	protected void GetItemList(int key)
	{
		// Key 0 selects the union of all types, in the dictionary's enumeration order.
		if (key == 0)
		{
			GetItemContentAllList();
		}
		else
		{
			GetItemContentTypeList(key);
		}
	}
	
	protected void GetItemContentAllList()
	{
		nowItemTypeList.Clear();
		
		foreach (var item in itemContenDict)
		{
			for (int i = 0; i < item.Value.Count; i++) 
			{
				nowItemTypeList.Add(item.Value[i]);
			}
		}
	}
	
	protected List<Transform> GetItemTypeContentList(int key)
	{
		// Returns a new list, which is empty when the key is absent, so callers can change it
		// without touching itemContenDict.
		List<Transform> values = new List<Transform>();
		
		foreach (var item in itemContenDict)
		{
			if (key == item.Key)
			{
				for (int i = 0; i < item.Value.Count; i++) 
				{
					values.Add(item.Value[i]);
				}
				break;
			}
		}
		
		return values;
	}
	
	protected void GetItemContentTypeList(int key)
	{
		nowItemTypeList.Clear();
		
		foreach (var item in itemContenDict)
		{
			if (key == item.Key)
			{
				for (int i = 0; i < item.Value.Count; i++) 
				{
					nowItemTypeList.Add(item.Value[i]);
				}
				break;
			}
		}
	}
	
	protected void UpdateItemTypeChange(int key)
	{
		if (!isFirstOpen)
		{
			// Detaches the slots of the shown key, or of every key when it is 0, before the pages
			// are destroyed.
			if (key == 0)
			{
				AllItemParentMove();
			}
			else
			{
				ItemTypeParentMove(key);
			}
			
			DestroyPage();
		}
	}
	
	protected void ItemParentMove(Transform item)
	{
		// Reparenting out of the pages keeps the slot alive when DestroyPage destroys the Page
		// objects that held it. It is hidden until reused.
		item.parent = itemPanelTarget.transform;
		item.gameObject.SetActive(false);
	}
	
	protected void AllItemParentMove()
	{
		foreach (var item in itemContenDict)
		{
			for (int i = 0; i < item.Value.Count; i++) 
			{
				if (item.Value[i] == null)
				{
					continue;
				}
				
				ItemParentMove(item.Value[i]);
			}
		}
	}
	
	protected void ItemTypeParentMove(int key)
	{
		foreach (var item in itemContenDict)
		{
			if (key != item.Key)
			{

			}
			else
			{
				for (int i = 0; i < item.Value.Count; i++) 
				{
					if (item.Value[i] == null)
					{
						continue;
					}
					
					ItemParentMove(item.Value[i]);
				}
			}
		}
	}
	
	//销毁page
	protected void DestroyPage()
	{
		// Destroys Page_0, Page_1 and so on, stopping at the first missing index.
		int forIndex = 0;
		Transform parent = itemPanelTarget.transform.Find("Panel/UIChild/Page_" + (forIndex ++));
		while (parent != null) 
		{
			Destroy(parent.gameObject);
			parent = itemPanelTarget.transform.Find("Panel/UIChild/Page_" + (forIndex ++));
		}
	}
	
	//写道里加入键
	protected void SaveItemTarget(int key,Transform obj)
	{		
		// Types 81 and 31 share one list.
		if (key == 81)
		{
			key = 31;
		}

		// A new key gets an empty list first, so the loop below always finds a list to add to. The
		// same transform can be added more than once.
		if (!itemContenDict.ContainsKey(key))
		{
			List<Transform> items = new List<Transform>();
			
			itemContenDict.Add(key,items);
		}

		foreach (var item in itemContenDict)
		{
			if (item.Key == key)
			{
				item.Value.Add(obj);
				break;
			}
		}
	}
	
	protected void RemoveItem(Transform root,int typeId)
	{
		// Key 0 searches every list and removes the first match in each one.
		if (typeId == 0)
		{
			RemoveDeleteItemByAll(root);
		}
		else
		{
			RemoveDeleteItemBySingleType(root,typeId);
		}
	}
	
	protected void RemoveDeleteItemByAll(Transform root)
	{
		foreach (var item in itemContenDict)
		{
			for (int i = 0; i < item.Value.Count; i++) 
			{
				if (root == item.Value[i])
				{
					item.Value.Remove(item.Value[i]);
					break;
				}
			}
		}
	}
	
	protected void RemoveDeleteItemBySingleType(Transform root,int typeId)
	{
		foreach (var item in itemContenDict)
		{
			if (typeId != item.Key)
			{

			}
			else
			{
				for (int i = 0; i < item.Value.Count; i++) 
				{
					if (root == item.Value[i])
					{
						item.Value.Remove(item.Value[i]);
						break;
					}
				}
			}
		}
	}
	
	protected void UpdateItemPosition(int pageTotal,int pageInterval)
	{
		//获取当前item
		GetItemList(typeID);
		List<Transform> items = new List<Transform>();
		
		// Snapshot of the current slots taken before ExchangeCoontenPosition replaces
		// nowItemTypeList.
		int count1 = nowItemTypeList.Count;
		
		for (int i = 0; i < count1; i++) 
		{
			items.Add(nowItemTypeList[i]);
		}
		
		Transform panel = itemPanelTarget.transform.Find("Panel");

		nowItemTypeList = XHWindowPanelFunction.ExchangeCoontenPosition(panel,nowItemTypeList,nowClickItem,pageTotal,pageInterval,true);
		
		List<Transform> deleteList = new List<Transform>();
		
		//获取要删的数据
		for (int i = 0; i < items.Count; i++) 
		{
			bool result = false;
			for (int j = 0; j < nowItemTypeList.Count; j++) 
			{
				if (items[i] == nowItemTypeList[j])
				{
					result = true;
					break;
				}
			}
			
			if (result == false)
			{
				deleteList.Add(items[i]);
			}
		}
		
		//删除数据
		count1 = deleteList.Count;
		
		for (int i = 0; i < count1; i++) 
		{
			RemoveItem(deleteList[i],typeID);
		}
		
		items 			= null;
		deleteList 		= null;
	}
}
