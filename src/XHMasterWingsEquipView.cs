/*
 * Lists the master's wings in a single row of cells. The first wing is also shown in the EquipInfo
 * panel. Each cell's equip button is renamed to the wing's seqid. Clicking it hands that id to
 * XHMasterWingsView and closes this list.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class XHMasterWingsEquipView : XHArrangeBase 
{
	void Start () 
	{
		panelPath = "PanelType";
		
		gridPath = "XHUI/Master/ItemWingEquip";
		
		panelDepth = 9;
		
		LoadUIElement();
	}

	/// <summary>
	/// totalCount must be set before ArrangeElement and CreateGridPanel so that one cell exists per
	/// wing.
	/// </summary>
	protected override void LoadGridFinsh ()
	{
		gameTargetPanel.alpha = 1;
		
		List<XHMasterWing> wingList = XHMasterDataManage.Instance.masterWingList;
		
		totalCount = wingList.Count;
		
		SetPanelBtnEvent();
		
		ArrangeElement();
		
		CreateGridPanel();
		
		for(int i = 0;i<totalCount;i++)
		{
			FillWing(wingList[i],itemList[i]);
			
			if(i == 0)
			{
				FillWing(wingList[i],transform.Find("EquipInfo"));
			}
		}
	}
	
	/// <summary>
	/// Power is the sum of three wing properties, each weighted by a game-limit value. For example,
	/// proList {10,20,30} with weights 1.5, 2 and 0.5 gives 15+40+15 = 70. The cast truncates the
	/// fractional part. EquipInfo uses different child paths from the grid cells.
	/// </summary>
	void FillWing(XHMasterWing wing,Transform grid)
	{
		XHMasterWingInfo wingData = XHMasterXmlDataManage.Instance.GetMasterWingData(wing.id,wing.color);
		
		XHPublicFunction.SetUILabelContentPath(grid,"Name",wingData.wingName);
		
		float temp = wing.proList[0] * float.Parse(XHHelpModelCSV.Instance.GetGameLimit(2).value, CultureInfo.InvariantCulture);
		temp += wing.proList[1] * float.Parse(XHHelpModelCSV.Instance.GetGameLimit(5).value, CultureInfo.InvariantCulture);
		temp += wing.proList[2] * float.Parse(XHHelpModelCSV.Instance.GetGameLimit(14).value, CultureInfo.InvariantCulture);
		
		XHPublicFunction.SetUILabelContentPath(grid,"Pow",((int)temp).ToString());
		
		
		if(grid.name == "EquipInfo")
		{
			XHPublicFunction.SetUISpriteContentPath(grid,"Background","item_"+
													XHWordTextDesc.Instance.Quality(wing.color),true);
								
			XHUIFillFunction.LoadTextureFill(grid.Find("Texture").GetComponent<UITexture>(),true,wingData.wingId,XHPropType.propType,wingData.iconId);
		}
		else
		{
			XHPublicFunction.SetUISpriteContentPath(grid,"Icon/Box","item_"+
													XHWordTextDesc.Instance.Quality(wing.color),true);
			
			XHUIFillFunction.LoadTextureFill(grid.Find("Icon/Texture").GetComponent<UITexture>(),true,wingData.wingId,XHPropType.propType,wingData.iconId);
		}
		// Only targets that have a ButtonEquip child get a button. The seqid name is what
		// EquipWing parses.
		grid = grid.Find("ButtonEquip");
		if(grid != null)
		{
			grid.name = wing.seqid.ToString();

			XHPublicFunction.AddBtnEvent(grid.gameObject,EquipWing,XHButtonEventType.UIButton);
		}
	}
	
	void EquipWing()
	{
		UIButton btn = UIButton.current;
		
		XHMasterWingsView.Instance.EquipWing(int.Parse(btn.name));
		
		Destroy(gameObject);
	}

	/// <summary>
	/// One row of four columns, laid out horizontally.
	/// </summary>
	protected override void ArrangeElement ()
	{
		arrange.line = 1;
		arrange.column = 4;
		
		arrange.startPos = new Vector3(-300,10,0);
		
		arrange.columDis = 200;

		arrange.isVertical = false;
		
		arrange.clipSize = new Vector2(800,500);
		
		arrange.totalCount = totalCount;
	}
}
