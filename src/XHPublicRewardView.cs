/*
 * Drives the public reward window in two modes. Mode ONE is a flat item list filled cell by cell.
 * Mode TWO is a dictionary whose entries each become a row holding its own item grid.
 * LoadItemTarget picks the mode, resets the counters, lays out the buttons and calls
 * SetPanelElement. The first call binds the buttons and loads the UI; later calls destroy the old
 * grids and rebuild in place. In mode TWO, FillDistGrid chains NextFillReward through
 * rewardTypeTwoCallback, so each row starts after the previous one is filled.
 */
using UnityEngine;
using System.Collections.Generic;

public class XHPublicRewardView : XHRewardBase
{
    /// <summary>
    /// Stays true until the first SetPanelElement; it gates the one-time button binding, path setup
    /// and UI load.
    /// </summary>
    private bool isFirstOpen = true;
    /// <summary>
    /// Nullable so BtnOk's original position is captured once, before SetBtnShowState first moves
    /// it.
    /// </summary>
    private Vector3? btnOkPos;
    /// <summary>
    /// Clears the reward data, destroys every row and the GridPanel, and stops the fill coroutine.
    /// </summary>
    private void BtnContinueEvent()
    {
        Reduction();
        rewardKey = 0;
        rewardData.Clear();
        for (int i = 0; i < updateGridList.Count; i++)
        {
            Destroy(updateGridList[i].gameObject);
        }
        Transform trans = transform.Find(panelPath + "/GridPanel");
        if (trans != null) Destroy(trans.gameObject);
        updateGridList.Clear();
        gridRewardList.Clear();
        // Stopping by name only affects coroutines started with the string "FillRewardPanel", as
        // this class does.
        StopCoroutine("FillRewardPanel");
    }

    protected override void LoadRewardGridPrefab()
    {
        base.LoadRewardGridPrefab();
        if (panelRewardType == RewardPanelType.ONE)
        {
            StartCoroutine("FillRewardPanel");
        }
        else
        {
            // Unsubscribed first so repeated loads never chain NextFillReward twice; FillDistGrid
            // subscribes it again.
            rewardTypeTwoCallback -= NextFillReward;
            // The row item prefab is loaded once and then reused from the cached field.
            if (twoRewardGridPrefab == null)
            {
                LoaderInfo.CallBack callback = (gridTarget) =>
                {
                    twoRewardGridPrefab = gridTarget as GameObject;
                    FillDistGrid();
                };
                TFResources.LoadUIPrefabs("XHUI/Public/ItemBasic", callback, true);
            }
            else
            {
                FillDistGrid();
            }
        }
    }
    private void FillDistGrid()
    {
        rewardTypeTwoCallback += NextFillReward;
        NextFillReward();
    }


    /// <summary>
    /// Sets two rows of six columns, 110 apart from (-280, 54), clipped to 680 by 210. The sixth
    /// column lands at -280 + 5 × 110 = 270.
    /// </summary>
    protected override void ArrangeElement()
    {
        arrange.line = 2;
        arrange.column = 6;
        arrange.startPos = new Vector3(-280f, 54f, 0f);
        arrange.columDis = 110;
        arrange.lineDis = 110;
        arrange.isVertical = true;
        arrange.clipSize = new Vector2(680f, 210f);
        arrange.totalCount = totalCount;
    }

    private void SetPanelElement(XHDelegateListen.UIPanelBtnHandle handle, string price)
    {
        // An empty or null price leaves the previous label text in place.
        if (!string.IsNullOrEmpty(price)) XHPublicFunction.SetUILabelContentPath(transform, "RewardBgElement/BottomRight/Price/Label", price);
        if (isFirstOpen)
        {
            XHPublicFunction.AddBtnEventByPath(transform, "RewardBgElement/BottomRight/ButtonContinue", BtnContinueEvent, XHButtonEventType.UIButton);
            panelPath = "ItemS";
            panelDepth = 8;
            if (panelRewardType == RewardPanelType.ONE)
            {
                gridPath = "XHUI/Public/ItemReward";
            }
            else
            {
                gridPath = "XHUI/Public/ItemRewardTwo";
                // Mode TWO resets the item scale to 1, hides RewardLight and moves BoxKai to y
                // 243.
                XHFixedConstFunction.Insatnce.gridLocalScale = Vector3.one;
                Transform otherTrans = transform.Find("RewardLight");
                otherTrans.gameObject.SetActive(false);
                otherTrans = transform.Find("RewardBgElement/BoxKai");
                otherTrans.localPosition = new Vector3(0f, 243f, 0f);
            }
            PanelBtnEvent(handle);
            LoadUIElement();
            isFirstOpen = false;
        }
        else
        {
            // On a reopen the UI is already loaded, so old rows and the GridPanel are destroyed
            // and the grid is rebuilt directly.
            FirstGridIsFalse(false);
            for (int i = 0, length = updateGridList.Count; i < length; i++)
            {
                if (updateGridList[i] != null) Destroy(updateGridList[i].gameObject);
            }
            updateGridList.Clear();
            Transform trans = transform.Find("ItemS/GridPanel");
            if (trans != null) Destroy(trans.gameObject);
            LoadRewardGridPrefab();
        }
    }
    /// <summary>
    /// Collects every UIButton under RewardBgElement, inactive ones included. BtnOk is mapped to
    /// closing the window, and ButtonContinue to handle when one is given. The map is registered
    /// under this object's name.
    /// </summary>
    private void PanelBtnEvent(XHDelegateListen.UIPanelBtnHandle handle)
    {
        btnBaseS = transform.Find("RewardBgElement").GetComponentsInChildren<UIButton>(true);
        int length = btnBaseS.Length;
        for (int i = 0; i < length; i++)
        {
            switch (btnBaseS[i].name)
            {
                case "BtnOk":
                    uiButtDict.Add(btnBaseS[i], CloerRewardWindow);
                    break;
                case "ButtonContinue":
                    if (handle != null) uiButtDict.Add(btnBaseS[i], handle);
                    break;
            }
        }
        XHDelegateListen.AddBtnEventByUIButton(uiButtDict, XHUIButtonEvent, gameObject.name);
    }
    public void LoadItemTarget(List<XHItemSingle> reward, XHDelegateListen.UIPanelBtnHandle handle, string price, int btnNumber)
    {
        panelRewardType = RewardPanelType.ONE;
        Reduction();
        for (int i = 0, length = reward.Count; i < length; i++)
        {
            // Items are copied one by one into loadTextureList, which Reduction has just cleared.
            loadTextureList.Add(reward[i]);
        }
        SetBtnShowState(btnNumber);
        SetPanelElement(handle, price);
    }
    public void LoadItemTarget(Dictionary<int, List<XHItemSingle>> rewardDict, XHDelegateListen.UIPanelBtnHandle handle, string price, int btnNumber)
    {
        panelRewardType = RewardPanelType.TWO;
        Reduction();
        rewardKey = 0;
        rewardData.Clear();
        // The incoming dictionary is kept by reference rather than copied.
        rewardData = rewardDict;
        SetBtnShowState(btnNumber);
        SetPanelElement(handle, price);
    }
    /// <summary>
    /// A btnNumber of 0 or 1 hides BottomRight and moves BtnOk to (0, -220). Any other value shows
    /// BottomRight and restores BtnOk's captured position.
    /// </summary>
    private void SetBtnShowState(int btnNumber)
    {
        if (btnOkPos == null) btnOkPos = transform.Find("RewardBgElement/BtnOk").localPosition;
        if (btnNumber == 1 || btnNumber == 0)
        {
            Transform trans = transform.Find("RewardBgElement/BottomRight");
            trans.gameObject.SetActive(false);
            trans = transform.Find("RewardBgElement/BtnOk");
            trans.localPosition = new Vector3(0f, -220f, 0f);
        }
        else
        {
            transform.Find("RewardBgElement/BottomRight").gameObject.SetActive(true);
            transform.Find("RewardBgElement/BtnOk").localPosition = btnOkPos.Value;
        }
    }

    /// <summary>
    /// Sets one column with a row per dictionary entry, 120 apart from y 105 in a 680 by 300 clip,
    /// so the visible rows sit at 105, -15 and -135.
    /// </summary>
    protected override void RewardTwoPanel()
    {
        panelPos = new Vector3(0f, 50f, 0);
        arrange.line = 3;
        arrange.column = 1;
        arrange.startPos = new Vector3(0f, 105f, 0f);
        arrange.lineDis = 120;
        arrange.isVertical = true;
        arrange.clipSize = new Vector2(680f, 300f);
        totalCount = rewardData.Count;
        arrange.totalCount = totalCount;
    }
}
