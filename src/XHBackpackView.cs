/*
 * Runs the backpack window: once the base class has loaded the grid, it fetches the items for the
 * selected category, fills reusable grid cells, and shows the clicked item in a detail dialog
 * whose bottom buttons are wired from that item's button codes. Selling and opening go through a
 * quantity input window and a server request, and the replies update local backpack data and
 * shrink or refresh the grid. For opened boxes they also add rewards, convert heroes into pieces
 * and load icons for new items. nowClickItem, nowItemAttbut, typeID and openBox are the shared
 * state that ties these steps together.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class XHBackpackView:XHArrangeFunctionBase
{
	/// <summary>
	/// Left-side detail panel, activated once a clicked cell resolves to item data.
	/// </summary>
	private GameObject itemShowDialog;
	
	//查看对话框脚本
	private XHItemShowDialog showDialogScr;
	
	//UI类型
	private OpenBox openBox;
	
	//选择物品ID	
	private XHItemAttribute nowItemAttbut;

	/// <summary>
	/// Quantity input window reported by openWindowFinsh; it is read for the count and destroyed
	/// after a successful server reply.
	/// </summary>
	private GameObject inputTarget;
		
	/// <summary>
	/// Quantity for the pending sell, open or upgrade use; UpdateItemData subtracts it from the
	/// selected item's count.
	/// </summary>
	private int useNumber;
    private int nowClickItemId;    
    /// <summary>
    /// Category key passed to XHBackPackTypeData: 0 for the all-items tab, otherwise the value
    /// TypeItemBtn sets for the pressed tab.
    /// </summary>
    private int typeID;
	private Transform gridPanelTarget;
	private UIPanel gridPanel;
    /// <summary>
    /// Set in Start to the most recently started view.
    /// </summary>
    public static XHBackpackView instance;
    /// <summary>
    /// Items for the current category, in the same order as the grid cells that show them.
    /// </summary>
    private List<XHItemAttribute> nowItemAttbutList = new List<XHItemAttribute>();
    /// <summary>
    /// propCount and propId hold the item's count and id at the moment the upgrade button is
    /// pressed.
    /// </summary>
    public int propCount;
    public int propId;
   
    
    /// <summary>
    /// When true, FillGridElement uses nowItemAttbutList as already set; when false it refetches by
    /// typeID first. It is reset to false once a fill gets past the empty-data check.
    /// </summary>
    bool isGoodsList = true;
	
	/// <summary>
	/// Cells currently bound to data, in order; this list is handed to arrangeScripte as its
	/// content list.
	/// </summary>
	List<Transform> updateItemList = new List<Transform>();

	//初始装饰
	protected override void Start ()
	{
        instance = this;
        XHScenePanelManager.instance.AddTitleTarget(this.gameObject);
		
		backgroundMove = transform.Find("RightElement/BtnType/Background");
		
		 itemShowDialog = transform.Find("LeftElement/Element").gameObject;
		
		 showDialogScr = itemShowDialog.GetComponent<XHItemShowDialog>();

        // Subscribed so InputMesg captures each input window as it opens; OnDestroy removes the
        // handler so the static event does not keep calling a destroyed view.
        XHDelegateListen.openWindowFinsh += InputMesg;
		
		// The grid prefab path, panel path, panel position and initial tab must be set before
		// LoadUIElement runs.
		gridPath = "XHUI/Public/ItemBasicNoName";
		typeID = 0;		
		panelPath = "RightElement/PanelType";
		panelPos = new Vector3(210f,-53f,0f);
		btnTypeStr = "BtnAll";
		LoadUIElement();
		
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		XHDelegateListen.openWindowFinsh -= InputMesg;
	}

	//根据加载模式重写完成加载方法
	protected override void LoadGridFinsh ()
	{
        gameTargetPanel.alpha = 1;
        PanelAlphaFinsh(true,"bei_bao");
		panelDepth = 4;
		
		// Data is fetched before ArrangeElement because arrange.totalCount copies totalCount.
		nowItemAttbutList = XHBackPackTypeData.Instance.GetBackPackData(typeID);
		totalCount = nowItemAttbutList.Count;
		
		XHFixedConstFunction.Insatnce.gridLocalScale = new Vector3(0.9f,0.9f,1.0f);
		SetPanelBtnEvent();
		ArrangeElement();
		
		CreateGridPanel();
		
		if(null != panelTypeParent)
		{
			gridPanelTarget = panelTypeParent.Find("GridPanel/Panel");
			gridPanel = gridPanelTarget.GetComponent<UIPanel>();
		}
        // Full fill: binds the cells and selects the first item for the dialog.
        FillGridElement(true);
	}
	
	protected override void ArrangeElement ()
	{
		// Layout is 5 lines by 5 columns, 100 units apart, starting at (-212, 190) and clipped to
		// 520 by 450.
		arrange.line = 5;
		
		arrange.column = 5;
		
		arrange.startPos = new Vector3(-212f, 190f, 0f);
		
		arrange.columDis = 100;
		
		arrange.lineDis = 100;
		
		arrange.isVertical = true;
		
		arrange.clipSize = new Vector2 (520, 450);
		
		arrange.totalCount = totalCount;
	}

    /// <summary>
    /// Binds data to existing cells by index, so cell i shows item i and surplus cells are hidden;
    /// with isUpdate the first cell becomes the selection. No cells are created here, so items
    /// beyond itemList.Count are not shown.
    /// </summary>
    void FillGridElement(bool isUpdate)
    {
        if (!isGoodsList)
        {
            // Refetches for typeID and enables or disables the dialog depending on whether any
            // data came back.
            GetBackPackData();
        }
        else if (null == nowItemAttbutList)
        {
            SetShowElementEnabled(false);
            return;
        }
        
        int totalItem = itemList.Count;
        //没有数据默认关闭
        if (null == nowItemAttbutList || nowItemAttbutList.Count == 0)
        {
            // No data: hide every cell and clear the arranged content list.
            for (int i = 0; i < totalItem; i++)
            {
                itemList[i].gameObject.SetActive(false);
            }
            if (null != arrangeScripte)
            {
                arrangeScripte.contentList.Clear();
            }
            return;
        }

		updateItemList.Clear();
		
		//数据量
		int dataCount = nowItemAttbutList.Count;
		//加载前totalItem个
		for(int index = 0; index < totalItem; index++)
		{
			//克隆的一个物体
			Transform singleItem = itemList[index];
            if (index >= dataCount)
            {
				singleItem.gameObject.SetActive(false);
                continue;
            }

            XHItemAttribute attbut = nowItemAttbutList[index];

			//注册button事件
			UIButton butScript = singleItem.GetComponent<UIButton>();
			
			// The listener is added only once per cell, because cells are reused across fills and
			// tabs.
			if(butScript.onClick.Count == 0)
			{
				EventDelegate.Add(butScript.onClick,ItemBtnEvent);
			}
			
			XHUIFillFunction.FilleElement(attbut.itemSingle, singleItem,null);
			
			// Renamed by position, so names follow the current order.
			singleItem.name = "item_" + index;

			updateItemList.Add(singleItem);
		}

        if (isUpdate)
        {
			if(null != arrangeScripte)
			{
				arrangeScripte.contentList = updateItemList;
			}
            // The empty check above guarantees at least one item here.
            nowClickItem = itemList[0];
			
            nowItemAttbut = nowItemAttbutList[0];

			FirstFill();
        }
       

        isGoodsList = false;
	}

    void ItemBtnEvent()
    {
        // Clicks on the already selected cell are ignored; any other click selects that cell and
        // refreshes the dialog.
        UIButton clickTarget = UIButton.current;
        if (nowClickItem == clickTarget.transform)
        {
            return;
        }

        nowClickItem = clickTarget.transform;

        FirstFill();
    }

	void FirstFill()
	{
		// Splits the first UITexture's name at '_' and parses the second part as the click id, so
		// a name of the form x_12 looks up id 12 within typeID. The dialog is activated only when
		// a match is found.
		UITexture [] attbutTarget = nowClickItem.GetComponentsInChildren<UITexture>(true);
		
		string [] split = XHPublicFunction.GetStrArray(attbutTarget[0].name,'_');
		
		nowItemAttbut = XHBackPackTypeData.Instance.GetItemAttbutByClickId(typeID,int.Parse(split[1]));
		
		if(null != nowItemAttbut)
			itemShowDialog.gameObject.SetActive(true);
		
		ShowFirstItemInfo(attbutTarget[0].mainTexture);
	}
	
	
	private void GetBackPackData()
	{
		//获取道具对话框内容
		nowItemAttbutList = XHBackPackTypeData.Instance.GetBackPackData(typeID);
		if(null != nowItemAttbutList && nowItemAttbutList.Count >0)
		{
			SetShowElementEnabled(true);
		}
		else
		{
			SetShowElementEnabled(false);
		}
	}
	
	private void SetShowElementEnabled(bool result)
	{
		if(null != showDialogScr)
		{
			showDialogScr.SetElement(result);
		}
	}

	
	protected override void TypeItemBtn(GameObject obj)
	{
		// Each tab maps to a fixed typeID; pressing the current tab leaves isChange false, so
		// nothing reloads.
		isChange = false;
		switch(obj.name)
		{
		case "BtnAll":
			if(btnTypeStr != "BtnAll")
			{
				isChange = true;
				typeID = 0;
				// The all tab takes the sorted list directly and marks it as preset. The other
				// tabs rely on FillGridElement refetching by the new typeID, because isGoodsList
				// is already false after an earlier fill.
				nowItemAttbutList = XHBackPackDataManage.Instance.GetSortItemData();
                isGoodsList = true;
			}
			break;
		case "BtnOne":
			if(btnTypeStr != "BtnOne")
			{
				isChange = true;							
				typeID = 51;
			}
			break;
		case "BtnTwo":
			if(btnTypeStr != "BtnTwo")
			{
				isChange = true;
				typeID = 61;
			}
			break;
		case "BtnThree":
			if(btnTypeStr != "BtnThree")
			{
				isChange = true;
				typeID = 31;
			}
			break;
		case "BtnFour":
			if(btnTypeStr != "BtnFour")
			{
				isChange = true;
				typeID = 11;	
			}
			break;
		case "BtnFive":
			if(btnTypeStr != "BtnFive")
			{
				isChange = true;
				typeID = 41;
			}
			break;
		}
		btnTypeStr = obj.name;
		
		

        if (isChange)
        {
			if(updateItemList.Count > 0)
			{
            	nowClickItem = updateItemList[0];
			}
            // Slides the highlight background to the pressed button's x.
            backgroundMove.localPosition = new Vector3(obj.transform.localPosition.x, backgroundMove.localPosition.y, 0f);

            FillGridElement(true);
			
			XHUIViewPublicFunction.PanelReset(gridPanelTarget, gridPanel, new Vector3(0,-17,0));
        }
        
       
	}
	
	

	
	

	//显示窗口启动对话框显示道具的相关信息
	void ShowFirstItemInfo(Texture tex)
	{	
		if(null == nowItemAttbut)
		{
			return;
		}
		
		
		// Drops the handlers that the previous item registered for this dialog before the new ones
		// are added.
		XHDelegateListen.RemoveUIPanelBtnEvent(itemShowDialog.name);				
		
		//左下角btn的路径
		string LeftBtnPath = "Bottom/LeftBtn";
		
		//填充道具基本信息
		showDialogScr.InitItem(nowItemAttbut,tex);
		
		//初始化按钮添加方法
		List<string> btnArray = XHPublicFunction.GetStrInterception(nowItemAttbut.itemShow_Btn,'|');
		//只有一个值
		if(btnArray.Count == 1)
		{
			if(btnArray[0] == "1")
			{
				XHDelegateListen.AddBtnSingleEvent(ShowDialogBtnHandleSell,ShowDialogBtnEvent,itemShowDialog.transform,LeftBtnPath);
			}
			else if(btnArray[0] == "2")
			{
				XHDelegateListen.AddBtnSingleEvent(ShowDialogBtnHandleOpen,ShowDialogBtnEvent,itemShowDialog.transform,LeftBtnPath);
			}
			else if(btnArray[0] == "3")
			{
				XHDelegateListen.AddBtnSingleEvent(ShowDialogBtnHandleView,ShowDialogBtnEvent,itemShowDialog.transform,LeftBtnPath);
			}
			else if(btnArray[0] == "4")
			{
				XHDelegateListen.AddBtnSingleEvent(ShowDialogBtnHandleUse,ShowDialogBtnEvent,itemShowDialog.transform,LeftBtnPath);
			}
		}
		else
		{
			string RightBtnPath = "Bottom/RightBtn";
			for(int i = 0;i < btnArray.Count;i ++)
			{
				if(btnArray[i] == "1")
				{
					XHDelegateListen.AddBtnSingleEvent(ShowDialogBtnHandleSell,ShowDialogBtnEvent,itemShowDialog.transform,LeftBtnPath);
				}
				else if(btnArray[i] == "2")
				{
					XHDelegateListen.AddBtnSingleEvent(ShowDialogBtnHandleOpen,ShowDialogBtnEvent,itemShowDialog.transform,RightBtnPath);
				}
				else if(btnArray[i] == "3")
				{
					XHDelegateListen.AddBtnSingleEvent(ShowDialogBtnHandleView,ShowDialogBtnEvent,itemShowDialog.transform,RightBtnPath);
				}
				else if(btnArray[i] == "4")
				{
					XHDelegateListen.AddBtnSingleEvent(ShowDialogBtnHandleUse,ShowDialogBtnEvent,itemShowDialog.transform,RightBtnPath);
				}
			}
		}
		
	}
	
	public void ShowDialogBtnEvent()
	{
		// Shared click handler for dialog buttons; it dispatches to whatever XHDelegateListen has
		// registered under the dialog's name.
		UIButton btn = UIButton.current;
		
		XHDelegateListen.PerformUIPanelBtnEvent(itemShowDialog.name,btn);
	}

    void InputMesg(GameObject obj)
    {
        // Keeps each opened window; for the open action, the child named Single is hidden.
        inputTarget = obj;
        if (openBox == OpenBox.Use)
		{
			Transform singleElement = inputTarget.transform.Find("Single");
			if(null != singleElement)
			{
				singleElement.gameObject.SetActive(false);	
			}
		}
    }
	//出售
	public void ShowDialogBtnHandleSell(GameObject obj)
	{
		// Set before the window opens so that InputMesg and InputDialogHandle see which action is
		// being confirmed.
		openBox = OpenBox.Sell;
		
		XHUIViewPublicFunction.InputWindow(transform,InputDialogHandle,InputDialogBtnEvent,nowItemAttbut,XHInputType.Sell);
	}
	//使用
	void InputDialogHandle(GameObject obj)
	{
        // Does nothing until InputMesg has captured the window.
        if (inputTarget != null)
        {
			// Reads the chosen quantity, bounded by the owned count.
			useNumber = XHUIViewPublicFunction.GetInputCount(inputTarget,nowItemAttbut.itemSingle.count);

            // Sell and open both send through act5 with their own action key and reply handler;
            // the handler is registered before SendData so the reply is routed to it.
            if (openBox == OpenBox.Sell)
            {
                //出售参数
                Dictionary<string, object> parameter = new Dictionary<string, object>();
				
				parameter.Add("id",nowItemAttbut.itemSingle.itemId);
				parameter.Add("num", useNumber);
                parameter.Add("action", "act_5002");
                parameter.Add("type", nowItemAttbut.itemSingle.typeId);

                //出售的接收方法
                ValteTra.RegisterReceiveEvent("act_5002", ReceiveSellMesg);

                //出售的发送方法
                ValteTra.SendData("act5", parameter);
            }
            else if (openBox == OpenBox.Use)
            {
                //开箱参数
                Dictionary<string, object> parameter = new Dictionary<string, object>();

                //物品ID
                parameter.Add("giftId", nowItemAttbut.itemSingle.itemId);
                //物品使用数量
                parameter.Add("num", useNumber);
                parameter.Add("action", "act_5003");

                //开箱的接收方法
                ValteTra.RegisterReceiveEvent("act_5003", ReceieveUseItem);

                //开箱的发送方法
                ValteTra.SendData("act5", parameter);
            }
        }
	}
	
	//出售
	public void InputDialogBtnEvent()
	{

		UIButton btn = UIButton.current;
		
		// Dispatches the input window's buttons by that window's name.
		XHDelegateListen.PerformUIPanelBtnEvent(inputTarget.name,btn);
	}
	
	//出售接收数据
	void ReceiveSellMesg(string mesg)
	{
        // Only a successful result updates the counts, closes the input window and shows the
        // notice.
        if (ReceieveResult(mesg,XHServerModel.BackpackSell))
        {
			UpdateItemData();

			GameObject.Destroy(inputTarget);

			XHUIViewPublicFunction.LoadRemind("出售成功");
        }	
	}

    /// <summary>
    /// 更新物品数据，状态
    /// </summary>
    public bool UpdateItemData()
    {
        // Subtracts useNumber from the selected item and returns true when that uses it up. With
        // count 3 and useNumber 3 the result is 0, so the cell moves to the end of itemList, is
        // hidden and unbound, and the item is removed from the category data. With count 5 and
        // useNumber 2 the shared data drops by 2, and both labels are rewritten from
        // nowItemAttbut.itemSingle.count.
        if(nowItemAttbut.itemSingle.count - useNumber <= 0)
		{
			itemList = XHWindowPanelFunction.MoveCoontenPositionEnd(itemList,nowClickItem);
			
			nowClickItem.gameObject.SetActive(false);
			
            updateItemList.Remove(nowClickItem);

			arrangeScripte.contentList = updateItemList;
			
			//物品表删除
			XHBackPackTypeData.Instance.RemoveItemAttbutData(typeID,nowItemAttbut.itemSingle.itemId);
			//重新加载一次获取数据
            if (openBox == OpenBox.Sell)
            {
            	// After a sale the first cell is selected and the dialog is refilled; the open
            	// path does its own reselection after it handles the rewards.
            	nowClickItem = itemList[0];

                GetBackPackData();
				
				FirstFill();
            }
			
			return true;
			
        }
		
		//完成数据修改操作
		XHBackPackDataManage.Instance.UpdateItemCount(nowItemAttbut.itemType,nowItemAttbut.itemSingle.itemId,-useNumber);
		
		//重新获取数据
        nowItemAttbutList = XHBackPackTypeData.Instance.GetBackPackData(typeID);
		
		XHPublicFunction.SetUILabelContentPath(nowClickItem,"Number",nowItemAttbut.itemSingle.count.ToString());
		XHPublicFunction.SetUILabelContentPath(itemShowDialog.transform,"Number","拥有 " + nowItemAttbut.itemSingle.count);
        
        
        return false;
	}
	
	
	//跳升方法
	public void ShowDialogBtnHandleUse(GameObject obj)
	{
		// Opens hero upgrade and records this item's count and id; UpgradeUse later applies a
		// count to the same selected item.
		XHScenePanelManager.instance.HeroUpgrade();
        propCount = nowItemAttbut.itemSingle.count;
        propId = nowItemAttbut.itemSingle.itemId;
	}

    public void UpgradeUse(int count)
    {
        // Reactivates the view and its title, then deducts count from the selected item through
        // UpdateItemData.
        gameObject.SetActive(true);
        XHTitleElementView.Insatnce.SetTitleWord("bei_bao");
		XHTitleElementView.Insatnce.SetEnable(true);
        useNumber = count;
        UpdateItemData();
    }
	
	//开箱方法
	public void ShowDialogBtnHandleOpen(GameObject obj)
	{
		// Same flow as selling, but InputDialogHandle sends the open request.
		openBox = OpenBox.Use;
		
		XHUIViewPublicFunction.InputWindow(transform,InputDialogHandle,InputDialogBtnEvent,nowItemAttbut,XHInputType.Use);
	}
	
	//开箱方法
	public void ReceieveUseItem(string mesg)
	{
        if (ReceieveResult(mesg,XHServerModel.BackpackUse))
        {			
			//开箱子成功后关闭输入数量对话框
			GameObject.Destroy(inputTarget);
			
			// On success each reward becomes an XHItemSingle for the reward popup. Entries already
			// in the backpack gain the amount, and new entries are stored only when their typeId
			// is above 5 and not 21. New entries with XML data are also queued for icon loading
			// and new cells.
			List<XHBackpackServer> rewardPar = XHParsJsonData.ParseUpdateBackpackData(mesg);
			
			List<XHItemSingle> getRwardSingleList = new List<XHItemSingle>();
			
			//不能显示的物品
			List<RewardGoods> updateGoodsList = new List<RewardGoods>();
			
			int rewardListCount = rewardPar.Count;
			for(int i = 0; i < rewardListCount; i++)
			{
				//修改背包数据 增加物品或创建物品信息				
				XHItemSingle serverItem = new XHItemSingle();
				serverItem.itemId = rewardPar[i].gdId;		
				serverItem.typeId = rewardPar[i].typeId;
				serverItem.count =  rewardPar[i].num;
				
				serverItem.conver = rewardPar[i].heroConver;
				
				getRwardSingleList.Add(serverItem);
				
				//根据后端修改的类型转换前端的修改属性
				XHPropType itemProp = XHBackPackDataManage.Instance.GetBackPackType(rewardPar[i].typeId);
				
				//如果背包中存在
				if(XHBackPackDataManage.Instance.GetIsExist(rewardPar[i].typeId,rewardPar[i].gdId))
				{
					//更新背包数据
					XHBackPackDataManage.Instance.UpdateItemCount(itemProp,rewardPar[i].gdId,rewardPar[i].num);
				}
				else
				{
					// New rewards with typeId 5 or below, or 21, only appear in the popup and are
					// not stored here.
					if(rewardPar[i].typeId > 5 && rewardPar[i].typeId != 21)
					{
						XHBackPackDataManage.Instance.SaveServerData(rewardPar[i]);

						XHItemAttribute nowAttembut = XHBackPackXMLDataManage.Instance.GetItemXmlByID(itemProp,rewardPar[i].gdId);

						if(null != nowAttembut)
						{
							RewardGoods singleGoods = new RewardGoods();
							singleGoods.id = nowAttembut.itemSingle.itemId;
							singleGoods.iconId = nowAttembut.itemSingle.iconId;
							singleGoods.typeId = nowAttembut.itemSingle.typeId;
							updateGoodsList.Add(singleGoods);
						}
					}
				}
			}
			
			if(XHRewardFunction.Instance.openRewardEvent != null)
			{
				XHRewardFunction.Instance.openRewardEvent(getRwardSingleList,null,string.Empty,string.Empty,false);
			}
			
			int listCount = getRwardSingleList.Count;
			for(int i = 0;i < listCount;i ++)
			{
					// Rewards with conver 1 also credit hero pieces at count times heroStoneNum,
					// so 2 heroes at 10 stones each add 20 to heroStoneId.
					if(getRwardSingleList[i].conver == 1)
					{
						//通过ID获取到英雄的横排属性
						XHHeroXMLAttribute heroAttr = XHHeroXMLDataManage.Instance.GetHeroDataByHeroID(getRwardSingleList[i].itemId);
						
						if(null != heroAttr)
						{			
							//数量
							int num = getRwardSingleList[i].count * heroAttr.heroStoneNum;
							XHBackPackDataManage.Instance.UpdateItemCount(XHPropType.heroPieceType,heroAttr.heroStoneId,num);				
							
						}
					}	
			}
			
			// The opened boxes are deducted last; true means the box item ran out.
			bool resultEnd = UpdateItemData();
			
			if(resultEnd)
			{
				// Box used up and nothing new to load: select and show the first remaining item
				// immediately.
				if(updateGoodsList.Count == 0)
				{
					nowClickItem = itemList[0];
					GetBackPackData();	
					if(null != nowItemAttbutList && nowItemAttbutList.Count > 0)
					{
						nowItemAttbut = nowItemAttbutList[0];
						FirstFill();
					}
				}				
				AddRewardItem(true,updateGoodsList);
			}
			else
			{
				// Box remains: cells are refilled without reselecting, so the current selection
				// stays.
				AddRewardItem(false,updateGoodsList);
			}
		}
	}



	/// <summary>
	/// Id, type and icon of a newly stored reward, used to queue its icon load.
	/// </summary>
	public class RewardGoods 
	{
		public int typeId;
		public int id;
		public string iconId;
	}

	private enum OpenBox
	{
		Sell = 0,
		Use = 1,
	}
	
	/// <summary>
	/// With no new goods it only refills. Otherwise every icon is queued. If the all-items count
	/// plus the new goods exceeds the number of cells, one hidden cell per good is created on the
	/// first page, continuing the grid after the last cell. The refill waits until the icons have
	/// loaded.
	/// </summary>
	public void AddRewardItem(bool isUpdate,List<RewardGoods> getRewardList)
	{
		int count = getRewardList.Count;

		if(count == 0)
		{
			FillGridElement(isUpdate);

			return;
		}

		int totalItem = itemList.Count;

		//数据量 超过界面可现实对象 则clone 否则只加载资源,如果新增则刷新界面
		if(count + XHBackPackTypeData.Instance.GetBackpackDataCount(0) > totalItem)
		{
			// With 5 by 5 and 23 cells, line is 23 % 5 = 3 and column is 23 / 5 = 4, so the first
			// new cell sits at (-212 + 300, 190 - 400) = (88, -210). After the second new cell,
			// line wraps to 0 and column becomes 5.
			int line = totalItem % arrange.line;
			
			int column = totalItem / arrange.column;

			Transform pageTarget = panelTypeParent.Find("GridPanel/Panel/UIChild/Page_0");

			for(int index = 0; index < count; index ++)
			{
				XHLoadAssetBundle.SaveSingleLoadElement(getRewardList[index].typeId,getRewardList[index].iconId);

				Vector3 pos = new Vector3(arrange.startPos.x + line * arrange.columDis,arrange.startPos.y - column * arrange.lineDis,arrange.startPos.z);
				
				//在page下生成一个新对象
				Transform newItem = XHPublicFunction.CreateObj(pageTarget,arrange.gridPrefab,pos,"item_" + (totalItem + index).ToString());
				newItem.gameObject.SetActive(false);

				itemList.Add(newItem);
				
				line ++;
				
				if(line % arrange.line == 0)
				{
					line = 0;
					column ++;
				}
				
			}
		}
		else
		{
			for(int index = 0; index < count; index ++)
			{
				XHLoadAssetBundle.SaveSingleLoadElement(getRewardList[index].typeId,getRewardList[index].iconId);
			}
		}
		
		// Assigned before LoadAssetResIcon so the refill runs after the queued icons load; sorting
		// first makes the cells follow the new order.
		XHLoadAssetBundle.loadFinshHandle = delegate {
            XHBackPackDataManage.Instance.SortItemData();
			FillGridElement(isUpdate);
        };		
		XHLoadAssetBundle.LoadAssetResIcon();
	}

	//查看方法
	public void ShowDialogBtnHandleView(GameObject obj)
	{
		XHUIViewPublicFunction.LoadSourcePanel(nowItemAttbut,null,nowItemAttbut.itemSingle.typeId,nowItemAttbut.itemSingle.itemId);
	}

}
