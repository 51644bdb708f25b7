/*
 * Adds tab switching to the grid window. Start selects "BtnOne" and its "PanelType/OnePanel" path,
 * then wires the buttons. A tab click updates panelPath and sets isChange only when a different
 * tab is chosen, and it slides the highlight background under the clicked button. PerformGridPanel
 * then builds that tab's grid once: it fills data through the GetShopData hook and calls
 * CreateGridPanel, but only if the tab changed and its "GridPanel" does not exist yet.
 */
using UnityEngine;

public class XHArrangeFunctionBase : XHArrangeBase 
{
	protected Transform backgroundMove;

	protected string btnTypeStr;

	/// <summary>
	/// Written by TypeItemBtn and read by PerformGridPanel. It is true only right after a click
	/// that switched tabs.
	/// </summary>
	protected bool isChange;

	protected virtual void Start ()
	{
		btnTypeStr = "BtnOne";
		
		backgroundMove = transform.Find("BtnType/Background");
		
		panelPath = "PanelType/OnePanel";
		
		SetPanelBtnEvent();
	}
	
	protected override void SetPanelBtnEvent()
	{
		btnBaseS = gameObject.GetComponentsInChildren<UIButton>(true); 
		
		for (int i = 0,count = btnBaseS.Length; i < count; i++) 
		{
			switch (btnBaseS[i].name)
			{
			case "BtnClose":
				uiButtDict.Add(btnBaseS[i],CloseWindow);
				break;
			// All listed tab names share one handler, which tells them apart by obj.name.
			case "BtnAll":
			case "BtnOne":
			case "BtnTwo":
			case "BtnThree":
			case "BtnFour":
			case "BtnFive":
			case "BtnSex":
				uiButtDict.Add(btnBaseS[i],TypeItemBtn);
				break;
			}
		}

		XHDelegateListen.AddBtnEventByUIButton(uiButtDict,XHUIButtonEvent,gameObject.name);
	}
	
	protected virtual void TypeItemBtn(GameObject obj)
	{
		// Cleared on every click, so a repeated click on the current tab, or on a name with no
		// case here such as "BtnSex", leaves it false. Such a click only moves the background.
		isChange  = false;
		
		switch (obj.name)
		{
		case "BtnAll":
			if (btnTypeStr != "BtnAll")
			{
				isChange = true;
				btnTypeStr 		= "BtnAll";
				panelPath = "PanelType/AllPanel";
			}
			break;
		case "BtnOne":
			if (btnTypeStr != "BtnOne")
			{
				isChange = true;
				btnTypeStr 		= "BtnOne";
				panelPath = "PanelType/OnePanel";
			}
			break;
		case "BtnTwo":
			if (btnTypeStr != "BtnTwo")
			{
				isChange = true;
				btnTypeStr 		= "BtnTwo";
				panelPath = "PanelType/TwoPanel";
			}
			break;
		case "BtnThree":
			if (btnTypeStr != "BtnThree")
			{
				isChange = true;
				btnTypeStr 		= "BtnThree";
				panelPath = "PanelType/ThreePanel";
			}
			break;
		case "BtnFour":
			if (btnTypeStr != "BtnFour")
			{
				isChange = true;
				btnTypeStr 		= "BtnFour";
				panelPath = "PanelType/FourPanel";
			}
			break;
		case "BtnFive":
			if (btnTypeStr != "BtnFive")
			{
				isChange = true;
				btnTypeStr 		= "BtnFive";
				panelPath = "PanelType/FivePanel";
			}
			break;
		}
		
		if (backgroundMove != null)
		{
			// Only x follows the clicked button. y is kept and z is forced to 0.
			backgroundMove.localPosition = new Vector3(obj.transform.localPosition.x,backgroundMove.localPosition.y,0);
		}
	}
	
	protected void PerformGridPanel()
	{
		// For example, the first switch from BtnOne to BtnTwo builds
		// "PanelType/TwoPanel/GridPanel". Returning to BtnTwo later finds that child and skips the
		// build. GetShopData runs first so a subclass can set totalCount before CreateGridPanel
		// reads it.
		if (isChange && JudgeCreate())
		{
			GetShopData();
			CreateGridPanel();
		}
	}
	
	protected virtual void GetShopData()
	{}
}
