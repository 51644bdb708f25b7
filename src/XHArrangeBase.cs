/*
 * Builds a grid window in two asynchronous steps. First it loads the shared ArrangeGridPanel
 * prefab. Only then does it load the item prefab at gridPath and call the LoadGridFinsh hook. A
 * subclass sets gridPath, panelPath and totalCount, then calls CreateGridPanel. That places a
 * "GridPanel" child under panelPath and asks its XHArrangementGrid to build the item transforms
 * from the shared arrange settings. Button clicks are routed through uiButtDict.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class XHArrangeBase : XHDestroyWindow 
{
	protected GameObject panelPrefab;
	
	/// <summary>
	/// Layout settings passed to PerformCreateGrid. gridPrefab is filled in by the second load in
	/// LoadUIElement.
	/// </summary>
	protected XHArrangeGrid arrange = new XHArrangeGrid();

	protected string gridPath;

	protected string panelPath;

	protected Transform panelTypeParent;
	
	protected XHArrangementGrid arrangeScripte;

	protected List<Transform> itemList = new List<Transform>();

	protected List<Transform> updateGridList = new List<Transform>();
		
	protected Dictionary<UIButton,XHDelegateListen.UIPanelBtnHandle> uiButtDict = new Dictionary<UIButton, XHDelegateListen.UIPanelBtnHandle>();

	protected int totalCount;

	protected int panelDepth;

	protected Transform nowClickItem;

	protected UIPanel gameTargetPanel;

	protected Vector3 panelPos = Vector3.zero;

	protected UIButton[] btnBaseS;

	protected virtual void Awake ()
	{
		gameTargetPanel = gameObject.GetComponent<UIPanel>();
		// The window starts fully transparent, so it stays invisible until something raises the
		// alpha.
		gameTargetPanel.alpha = 0;
	}

	protected virtual void LoadUIElement()
	{
		// The loads are nested, so the grid prefab request is sent only after the panel prefab has
		// arrived. LoadGridFinsh therefore sees both panelPrefab and arrange.gridPrefab set.
		// gridPath must be assigned before this call.
		LoaderInfo.CallBack c_objCallBack = (target) =>
		{
			panelPrefab = target as GameObject;
			
			LoaderInfo.CallBack  cdc_objCallBack =  (gridTarget) =>
			{
				arrange.gridPrefab = gridTarget as GameObject;
				
				LoadGridFinsh();
			};

			TFResources.LoadUIPrefabs(gridPath,cdc_objCallBack,true);
		};

		TFResources.LoadUIPrefabs("XHUI/Public/ArrangeGridPanel",c_objCallBack,true);
	}

	protected virtual void CloseWindow(GameObject obj)
	{
		StartCoroutine(XHPublicFunction.ShootDestroy(gameObject));
	}

	protected virtual void LoadGridFinsh()
	{
	}

	protected void FirstGridIsFalse(bool result)
	{
		// Copies every current item into updateGridList and then empties the grid script's content
		// list. arrangeScripte comes from CreateGridPanel, so that must have run first.
		for (int i = 0,count = itemList.Count; i < count; i++) 
		{
			updateGridList.Add(itemList[i]);
		}
		arrangeScripte.contentList.Clear();
	}

	protected virtual void SetPanelBtnEvent()
	{
		// Passing true also collects buttons on inactive children. Dictionary.Add throws on a
		// button that is already a key, so this runs once per instance.
		btnBaseS = gameObject.GetComponentsInChildren<UIButton>(true); 
		
		for (int i = 0,count = btnBaseS.Length; i < count; i++) 
		{
			switch (btnBaseS[i].name)
			{
			case "BtnClose":
				uiButtDict.Add(btnBaseS[i],CloseWindow);
				break;
			}
		}
		
		XHDelegateListen.AddBtnEventByUIButton(uiButtDict,XHUIButtonEvent,gameObject.name);
	}
	
	protected bool JudgeCreate()
	{
		// Returns true when no grid exists yet under panelPath. For example, with
		// "PanelType/OnePanel" it looks for "PanelType/OnePanel/GridPanel". As a side effect,
		// panelTypeParent is overwritten and is null when the result is true.
		panelTypeParent = transform.Find(panelPath + "/GridPanel");
		
		if (panelTypeParent == null)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	protected void CreateGridPanel()
	{
		// An empty or negative count creates nothing, so JudgeCreate keeps returning true for this
		// panel.
		if (totalCount <= 0)
		{
			return;
		}
		arrange.totalCount = totalCount;
		
		panelTypeParent = transform.Find(panelPath);
		
		if (panelPrefab != null)
		{
			// The child is named "GridPanel", which is the name JudgeCreate searches for. itemList
			// is replaced by the list the grid script returns.
			GameObject modeItem1 = XHPublicFunction.CreateFirstUIPanel(panelTypeParent,panelPrefab,panelPos,"GridPanel");
			arrangeScripte 	= modeItem1.GetComponent<XHArrangementGrid>();
			itemList  = arrangeScripte.PerformCreateGrid(arrange,panelDepth);
			
		}
	}

	protected virtual void GridBtnEvent()
	{}
	
	protected XHItemSingle LoadTexture(int typeId,int id,int num)
	{
		// When the item exists, its count is set to num, it is recorded in the reward list and its
		// icon is queued for loading. A missing id returns default(XHItemSingle).
		XHItemAttribute attr = XHBackPackXMLDataManage.Instance.GetItemXmlByID(typeId, id);

		if (attr != null)
		{
			attr.itemSingle.count = num;
			XHRewardFunction.Instance.SaveItemList(attr);
			XHLoadAssetBundle.SaveSingleLoadElement(attr.itemSingle.typeId,attr.itemSingle.iconId);
		}
		return attr != null ? attr.itemSingle : default(XHItemSingle);
	}

	protected XHItemSingle LoadHeroTexture(int typeId,int id,int num,int conver)
	{
		XHItemSingle item = new XHItemSingle();
		XHHeroXMLAttribute attr = XHHeroXMLDataManage.Instance.GetHeroDataByHeroID(id);
		
		if (attr != null)
		{
			// With conver set to 1 the hero turns into its stone pieces, for example num 2 and
			// heroStoneNum 10 gives a count of 20. Otherwise the hero itself is recorded and its
			// head icon is queued under the caller's typeId. In that branch, or when the hero is
			// missing, the new empty item is returned.
			if (conver == 1)
			{
				XHItemAttribute attr1 = XHBackPackXMLDataManage.Instance.GetItemXmlByID(XHPropType.heroPieceType, attr.heroStoneId);
				
				if (attr1 != null)
				{
					attr1.itemSingle.count = num * attr.heroStoneNum;
					XHRewardFunction.Instance.SaveItemList(attr1);
					item = attr1.itemSingle;
					// This passes the ids of the converted piece item, attr1, and that item
					// is also what gets returned.
					XHLoadAssetBundle.SaveSingleLoadElement(item.typeId,item.iconId);
				}
			}
			else
			{
				XHRewardFunction.Instance.SaveHeroList(attr);
				XHLoadAssetBundle.SaveSingleLoadElement(typeId,attr.heroHeadIcon);
			}
		}
		return item;
	}

	protected virtual void ArrangeElement()
	{
		// Default layout of one horizontal row with three columns inside a 900 by 500 clip.
		// Subclasses override this to change it.
		arrange.line 		= 1;
		arrange.column 		= 3;
		arrange.startPos 	= new Vector3(-308,10,0);
		arrange.columDis 	= 293;
		arrange.isVertical 	= false;
		arrange.clipSize 	= new Vector2(900,500);
		arrange.totalCount = totalCount;
	}
}
