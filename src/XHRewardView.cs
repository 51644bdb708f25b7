/*
 * Shows a reward grid popup built on XHRewardBase. Awake sets the item panel path, grid prefab and
 * depth, and binds the continue and OK buttons; LoadItemTarget then copies the rewards into
 * loadTextureList and runs SetPanelElement. The first fill sets the price, button label and
 * addition slot and calls LoadUIElement. After a continue label has been shown, later fills only
 * call LoadRewardGridPrefab, which starts the FillRewardPanel coroutine. BtnContinueEvent clears
 * the grid so the next fill starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class XHRewardView:XHRewardBase
{
	private bool isFirstOpen = true;
	public UIButton btnOk;

	protected override void Awake()
	{
		base.Awake();
		panelPath = "ItemS";
		gridPath = "XHUI/Public/ItemReward";
		panelDepth = 8;
        XHPublicFunction.AddBtnEventByPath(transform, "RewardBgElement/BottomRight/ButtonContinue", BtnContinueEvent, XHButtonEventType.UIButton);
		XHPublicFunction.AddBtnEventByPath(transform, "RewardBgElement/BtnOk", CloseRewardWindow, XHButtonEventType.UIButton);
	}

	private void CloseRewardWindow()
	{
		CloerRewardWindow(gameObject);
    }

	/// <summary>
	/// Destroys each grid item and the GridPanel child, then stops FillRewardPanel. The coroutine
	/// was started by its string name, which is what lets StopCoroutine by name halt it.
	/// </summary>
	private void BtnContinueEvent()
	{
		for (int i = 0; i < updateGridList.Count; i++)
		{
			Destroy(updateGridList[i].gameObject);
		}
		var gridObj = transform.Find(panelPath + "/GridPanel");
		if (gridObj != null)
		{
			Destroy(gridObj.gameObject);
		}
		updateGridList.Clear();
		StopCoroutine("FillRewardPanel");
	}

	/// <summary>
	/// Two lines of six columns give 12 slots spaced 110 apart; the 220 clip height equals two 110
	/// rows.
	/// </summary>
	protected override void ArrangeElement()
	{
		arrange.line = 2;
		arrange.column = 6;
		arrange.startPos = new Vector3(-228, 54, 0);
		arrange.columDis = 110;
		arrange.lineDis = 110;
		arrange.isVertical = true;
		arrange.clipSize = new Vector2(680, 220);
		arrange.totalCount = totalCount;
	}

	protected override void LoadRewardGridPrefab()
	{
		base.LoadRewardGridPrefab();
		StartCoroutine("FillRewardPanel");
	}

	public void FillAddition(XHItemSingle single)
	{
		XHUIFillFunction.FilleElement(single,
		transform.Find("RewardBgElement/BottomLeft/AdditionItem"), XHRewardFunction.Instance.ItemBtnEvent);
	}

    /// <summary>
    /// isFirstOpen turns false only when btnStr is non-empty, so a panel opened without a continue
    /// label repeats the full setup on its next fill.
    /// </summary>
    private void SetPanelElement(XHDelegateListen.UIPanelBtnHandle handle, string price, string btnStr, bool isAddReward)
    {
        if (isFirstOpen == true)
        {
            // The price sprite is chosen from isWings only when a price is shown; an empty price
            // leaves both label and sprite as they were.
            if (!string.IsNullOrEmpty(price))
            {
                XHPublicFunction.SetUILabelContentPath(transform, "RewardBgElement/BottomRight/Price/Label", price);
                if (XHFixedConstFunction.Insatnce.isWings)
                {
                    //将价格信息改为元宝
                    XHPublicFunction.SetUISpriteContentPath(transform, "RewardBgElement/BottomRight/Price/Sprite", "yuanbao", true);
                }
                else
                {
                    //将价格信息改为铜钱
                    XHPublicFunction.SetUISpriteContentPath(transform, "RewardBgElement/BottomRight/Price/Sprite", "tongqian", true);
                }
            }

            Transform buttom = null;
            PanelBtnEvent(handle);
            if (!string.IsNullOrEmpty(btnStr))
            {
                isFirstOpen = false;
                buttom = transform.Find("RewardBgElement/BottomRight");
                buttom.gameObject.SetActive(true);
                XHPublicFunction.SetUILabelContentPath(buttom, "ButtonContinue/Label", btnStr);
            }
            // Without an extra reward the bottom-left addition slot is hidden.
            if (!isAddReward)
            {
                buttom = transform.Find("RewardBgElement/BottomLeft");
                buttom.gameObject.SetActive(false);
            }

            LoadUIElement();
        }
        else
        {
            LoadRewardGridPrefab();
        }
    }

    /// <summary>
    /// Only the button named ButtonContinue is mapped, and only when handle is non-null; the map is
    /// then passed to AddBtnEventByUIButton with XHUIButtonEvent.
    /// </summary>
    private void PanelBtnEvent(XHDelegateListen.UIPanelBtnHandle handle)
    {
        //将具有功能面板事件的按钮添加到数组
        btnBaseS = transform.Find("RewardBgElement").GetComponentsInChildren<UIButton>(true);
        for (int i = btnBaseS.Length, j = 0; j < i; j++)
        {
            switch (btnBaseS[j].name)
            {
                case "ButtonContinue":
                    if(handle != null)
                        uiButtDict.Add(btnBaseS[j], handle);
                    break;
            }
        }
		XHDelegateListen.AddBtnEventByUIButton(uiButtDict, XHUIButtonEvent, gameObject.name);
    }

	/// <summary>
	/// Calls Reduction first, then appends every reward to loadTextureList in order and marks the
	/// panel as RewardPanelType.ONE before setup.
	/// </summary>
	public void LoadItemTarget(XHDelegateListen.UIPanelBtnHandle handle, List<XHItemSingle> reward, string price,
		string btnStr, bool isAddReward)
	{
		Reduction();
		for (int i = reward.Count, j = 0; j < i; j++)
		{
			loadTextureList.Add(reward[j]);
		}
		panelRewardType = RewardPanelType.ONE;
		SetPanelElement(handle, price, btnStr,isAddReward);
	}
}
