/*
 * Master shop with three tabs, each selecting a goods type (11, 41 or 91) whose items fill a 3×2
 * scrolling grid. A purchase flows from a grid click to a quantity dialog and then to the server.
 * The dialog object is captured through the openWindowFinsh event so its count can be read and the
 * dialog closed later. Shared state holds the goods list, the clicked item and the shop row id,
 * all set before the dialog confirms.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 主公商店 类
/// </summary>
public class XHMasterShopView : XHArrangeFunctionBase 
{
	/// <summary>
	/// 商品类型
	/// </summary>
	int typeID;
	
	/// <summary>
	/// 商品数据列表
	/// </summary>
	List<XHItemAttribute> goodsList;
	
	/// <summary>
	/// 购买商品对话框目标
	/// </summary>
	GameObject inputTarget;
	
	/// <summary>
	/// The item being bought. BuyGoods sets it, and the dialog handlers read it.
	/// </summary>
	XHItemAttribute nowItemAttbut;
	
	/// <summary>
	/// Shop row id sent as "id" in the buy request.
	/// </summary>
	int shopId;
	
	/// <summary>
	/// Paths and the default type are set before LoadUIElement, which loads the grid. The event
	/// subscription captures each newly opened window as the input dialog.
	/// </summary>
	protected override void Start () 
	{
		base.Start();
		
		XHScenePanelManager.instance.AddTitleTarget(this.gameObject);
		
		gridPath = "XHUI/Master/ItemWing";
		
		panelPath = "PanelType/OnePanel";
		
		typeID = 11;
		
		XHDelegateListen.openWindowFinsh += InputMesg;
		
		LoadUIElement();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		XHDelegateListen.openWindowFinsh -= InputMesg;
	}
	
	/// <summary>
	/// GetShopData must run before ArrangeElement, which copies totalCount into the grid settings.
	/// CreateGridPanel must run before FillGoods fills its cells.
	/// </summary>
	protected override void LoadGridFinsh ()
	{
		btnTypeStr = "BtnOne";
		
		gameTargetPanel.alpha = 1;
		
		PanelAlphaFinsh(true,"shang_dian");
	
		panelDepth = 4;
		
		GetShopData();

		ArrangeElement();
		
		CreateGridPanel();
		
		FillGoods();
	}
	
	/// <summary>
	/// Three rows and two columns, scrolling vertically inside a 920×425 clip.
	/// </summary>
	protected override void ArrangeElement ()
	{
		arrange.line = 3;
		arrange.column = 2;
		
		arrange.startPos = new Vector3(-218,145,0);
		
		arrange.columDis = 440;
		arrange.lineDis = 136;
		arrange.isVertical = true;
		arrange.clipSize = new Vector2(920,425);
		
		arrange.totalCount = totalCount;
	}
	
	/// <summary>
	/// Acts only when the base reports a tab change. An unrecognised button name keeps the previous
	/// typeID.
	/// </summary>
	protected override void TypeItemBtn (GameObject obj)
	{
		base.TypeItemBtn (obj);
		
		if(isChange)
		{
			switch(obj.name)
			{
				case "BtnOne":
					typeID = 11;
				break;
				
				case "BtnTwo":
					typeID = 41;
				break;
				
				case "BtnThree":
					typeID = 91;
				break;
			}
			GetShopData();
			
			PerformGridPanel();
			
			// A tab's goods go into its own grid, which a revisit does not build again.
			Transform grid = transform.Find(panelPath + "/GridPanel");
			if(grid != null)
			{
				itemList = grid.GetComponent<XHArrangementGrid>().contentList;
			}
			
			FillGoods();
		}
	}
	
	/// <summary>
	/// totalCount follows the number of goods of the current typeID.
	/// </summary>
	protected override void GetShopData ()
	{
		totalCount = 0;
		
		goodsList = XHShopGoodsDataManager.Instance.GetGoodsAttributeList(typeID);
		
		totalCount = goodsList.Count;
	}
	
	void InputMesg(GameObject obj)
	{
		inputTarget = obj;
	}
	
	/// <summary>
	/// Fills cell i with goods i for i below both counts. Six cells and four goods fill cells 0–3
	/// and leave the others untouched. Each cell is named by itemId so BuyGoods can look the goods
	/// up again.
	/// </summary>
	void FillGoods()
	{
		int num = itemList.Count;
		
		int Count = goodsList.Count;
		
		Transform target = null;
		
		Transform priceLabel = null;
		
		for(int i = 0; i < num;i++)
		{
			for(int j = 0; j < Count;j++)
			{
				if(i == j)
				{
					target = itemList[i];
					target.name = goodsList[i].itemSingle.itemId.ToString();
					
					XHPublicFunction.AddBtnEvent(target.gameObject,BuyGoods,XHButtonEventType.UIButton);
					
					XHUIFillFunction.FilleElement(goodsList[i].itemSingle,target.Find("Icon"),null);
					
					XHPublicFunction.SetUILabelContentPath(target,"Value",XHWordTextDesc.Instance.yellowRGB+
						goodsList[i].itemPrice.ToString());
					
					XHPublicFunction.SetUILabelContentPath(target,"Title","[FCF9F0]"+goodsList[i].itemSingle.name);
					
					priceLabel = target.Find("Price");
					
					Transform vipIcon = target.Find("Vip");
					
					// VIP goods show the VIP icon and level and a second price from itemPriceArg.
					// Other goods hide both.
					if(goodsList[i].itemVipLevel>0)
					{
						vipIcon.gameObject.SetActive(true);
						
						XHPublicFunction.SetUILabelContentPath(priceLabel,"Value",goodsList[i].itemPriceArg.ToString());
						
						XHPublicFunction.SetUILabelContentPath(target,"Vip/Number",goodsList[i].itemVipLevel.ToString());
						
						priceLabel.gameObject.SetActive(true);
					}
					else
					{
						vipIcon.gameObject.SetActive(false);
						
						priceLabel.gameObject.SetActive(false);
					}
					
					XHUIFillFunction.SetCostSprite(target,goodsList[i].costTypeId);
					
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the item's price and cost type from the shop CSV row, using vip_gold when the row
	/// has a VIP level. It sets count to 99, which InputDialogHandle later passes to GetInputCount,
	/// then opens the quantity dialog.
	/// </summary>
	void BuyGoods()
	{
		UIButton obj = UIButton.current;
		
		nowItemAttbut = XHShopGoodsDataManager.Instance.GetGoodsAttribute(typeID,int.Parse(obj.name));
		
		XHShopGoods shop = XHHelpModelCSV.Instance.GetShopGoods(nowItemAttbut.itemSingle.itemId);
		
		shopId = shop.id;
		
		if(shop.vip_level>0)
		{
			nowItemAttbut.itemPrice = shop.vip_gold;
		}
		else
		{
			nowItemAttbut.itemPrice = shop.gold;
		}
		
		nowItemAttbut.itemSingle.count = 99;
		
		nowItemAttbut.itemPriceArg = 0;

		nowItemAttbut.costTypeId = shop.costTypeId;
		
		XHUIViewPublicFunction.InputWindow(base.transform,InputDialogHandle,InputDialogBtnEvent,nowItemAttbut,XHInputType.Buy);
	}
	
	/// <summary>
	/// Does nothing until a dialog has been captured. The reply handler is registered before the
	/// request is sent.
	/// </summary>
	void InputDialogHandle(GameObject obj)
	{
		if(inputTarget != null)
		{
			int num = XHUIViewPublicFunction.GetInputCount(inputTarget,nowItemAttbut.itemSingle.count);
			
			Dictionary<string,object> parms = new Dictionary<string, object>()
			{
				{"id",shopId},
				{"num",num},
				{"action","act_2015"}
			};
			
			ValteTra.RegisterReceiveEvent("act_2015",RequestBuy);
			ValteTra.SendData("act2",parms);
		}
	}

	public void InputDialogBtnEvent()
	{
		UIButton ub = UIButton.current;
		
		XHDelegateListen.PerformUIPanelBtnEvent(inputTarget.name,ub);
	}
	
	/// <summary>
	/// On success, closes the dialog if it still exists and shows a confirmation.
	/// </summary>
	void RequestBuy(string mesg)
	{
		if(ReceieveResult(mesg,XHServerModel.BackpackSell))
		{
			if(inputTarget!=null)
			{
				Destroy(inputTarget);
			}
			XHUIViewPublicFunction.LoadRemind("恭喜你，购买成功");
		}
	}
}
