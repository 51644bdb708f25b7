/*
 * Drives the trial tower screen: a vertical column of floor rows, plus an info panel for one floor
 * with its boss and a strip of rewards. LoadGridFinsh keeps the grid prefab as the floor prefab,
 * then loads the reward item prefab. In that load's callback it reads the floor table and the
 * player's reached floor, fills the info panel, binds the buttons and builds the column. layerId
 * is the shared floor cursor: sweeping, resetting and clicking a floor all move it and redraw.
 * Sweep, reset and bought-reset requests go out through RequestMesg, and their replies update
 * XHTrialTowerDataManager and the view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class XHTrialTowerView : XHArrangeBase
{
    private GameObject towerPrefab;
    private GameObject rewardPrefab;
    private Transform buyDialogTarget;
    private Transform panelTarget;
    /// <summary>
    /// Last action sent by RequestMesg. ReceieveReset reads it to tell a reset (act_13007) from a
    /// bought reset (act_13008), because both replies are handled there.
    /// </summary>
    private string actionId;
    /// <summary>
    /// True until the first FillTower finishes, so that first fill skips ResetPosition.
    /// </summary>
    private bool isFirstOpen;
    public static XHTrialTowerView instance;//试炼塔界面祝脚本实例
    /// <summary>
    /// Floor cursor. It starts at the reached floor from XHTrialTowerDataManager and is moved by
    /// sweeps, resets and floor clicks. FillTower and ResetPosition set lock states and the active
    /// window around it.
    /// </summary>
    private int layerId = 1;
    /// <summary>
    /// The floor whose details the info panel shows, and which the fight button sends into combat.
    /// </summary>
    private XHTrialTower trialTower = new XHTrialTower();
    private XHArrangementGrid scrollGrid;
    private UIPanel towerPanel;   
    private UIButton fightBtn;
    private List<XHTrialTower> trialTowerList = new List<XHTrialTower>();
    /// <summary>
    /// Reward cells of the info panel. They are reused from floor to floor, with cells added or
    /// hidden as the reward count changes.
    /// </summary>
    private List<Transform> towerRewardList = new List<Transform>();
    /// <summary>
    /// Every floor row built so far, bottom floor first; the row at index i shows
    /// trialTowerList[i].
    /// </summary>
    private List<Transform> towerGridList = new List<Transform>();
    /// <summary>
    /// The rows that ScrollBarMoveEvent shows or hides by position.
    /// </summary>
    private List<Transform> updateTowerGridList = new List<Transform>();
    private BoxCollider2D fightBoxCollider;
    protected override void Awake() { base.Awake(); instance = this; }
    void Start()
    {
        // Raised before loading so that the first FillTower keeps the default scroll and does not
        // call ResetPosition.
        isFirstOpen = true;
        gridPath = "XHUI/FightUI/ItemTrialTower";
        panelDepth = 4;
        LoadUIElement();
        XHScenePanelManager.instance.AddTitleTarget(gameObject);
    }
    //overwrite method
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // The scene panel manager may be null here, so the title cleanup and the scene re-enable
        // run only when it still exists.
        if (XHScenePanelManager.instance != null)
        {
            XHScenePanelManager.instance.ClearTitleElement();
            XHScenePanelManager.instance.EnableFalseScene(true);
        }
    }
    //overwrite method
    protected override void LoadGridFinsh()
    {
        // The grid prefab is saved here because later layouts swap arrange.gridPrefab between the
        // reward prefab and the floor prefab.
        towerPrefab = arrange.gridPrefab;
        //载入奖励预设
        LoaderInfo.CallBack loader = delegate(UnityEngine.Object target) 
        {
            trialTowerList = XHTwoHelpModelCSV.Instance.GetTrialTowerListData();
            // The callback reads the floor table and starts the cursor at the reached floor stored
            // in XHTrialTowerDataManager.
            layerId = XHTrialTowerDataManager.Instance._hasTowerNum;
            gameTargetPanel.alpha = 1;
            PanelAlphaFinsh(true, "zhug0_zhug1_shi_lian");
            // rewardPrefab is set before InitTowerInfo because the reward strip is built from it.
            rewardPrefab = target as GameObject;
            InitTowerInfo();//初始化塔信息
            SetPanelBtnEvent();
            TowerLayer();//初始化塔楼层信息
        };
        TFResources.LoadUIPrefabs("XHUI/Public/ItemBasicNoName", loader, true);
    }
    //overwrite method
    protected override void SetPanelBtnEvent()
    {
        // Collects buttons, including inactive ones, and maps each known name to its handler in
        // uiButtDict. Dictionary.Add throws if a button is already a key, so this must not run
        // twice on the same buttons.
        btnBaseS = gameObject.GetComponentsInChildren<UIButton>(true);
        for (int i = 0, max = btnBaseS.Length; i < max; i++)
        {
            switch (btnBaseS[i].name)
            {
                case "ButtonTowerReward":
                    uiButtDict.Add(btnBaseS[i], ViewTowerRewardEvent);
                    break;
                case "ButtonSweeping":
                case "BuyResetNum":
                case "ButtonReset":
                    uiButtDict.Add(btnBaseS[i], PanelBtnEvent);
                    break;
                case "ButtonFight":
                    // The fight button and its collider are kept so that SetFightBtn can switch
                    // the button per floor.
                    fightBtn = btnBaseS[i];
                    fightBoxCollider = fightBtn.GetComponent<BoxCollider2D>();
                    uiButtDict.Add(btnBaseS[i], FightBtnEvent);
                    break;

            }

        }
        XHDelegateListen.AddBtnEventByUIButton(uiButtDict, XHUIButtonEvent, gameObject.name);
    }
    private void FightBtnEvent(GameObject obj)
    {
        // Sends the floor currently shown in the info panel into combat; a floor click may have
        // changed that floor.
        TFMainSceneManager.instance.EnterTrialTowerCombat(trialTower);

    }
    private void PanelBtnEvent(GameObject obj)
    {
        switch (obj.name)
        {
            case "BuyResetNum":
                // A price of zero means no reset can be bought, so a reminder is shown instead of
                // the dialog.
                if (XHTrialTowerDataManager.Instance._buyResetPrice == 0)
                {
                    XHUIViewPublicFunction.LoadRemind("不可购买");
                    return;
                }
                LoadBuyDialog();
                break;
            case "ButtonReset":
                // A reset and a bought reset both reply to ReceieveReset; sweeping replies to
                // ReceieveReward.
                RequestMesg("act_13007", ReceieveReset);
                break;
            case "ButtonSweeping":
                RequestMesg("act_13006", ReceieveReward);
                break;
            default:
                break;
        }
    }
    //加载buy窗口
    private void LoadBuyDialog()
    {
        // Subscribes before the load so the open event reaches OpenBuyDialog, which unsubscribes
        // itself so later windows do not reach it.
        XHDelegateListen.openWindowFinsh += OpenBuyDialog;
        XHUIViewPublicFunction.GetLoadUIPanel("XHUI/SmallDialog/BuyDialogPanel", "XHBuyDialogPanel");  
    }
    //打开buy窗口
    private void OpenBuyDialog(GameObject obj)
    {
        XHDelegateListen.openWindowFinsh -= OpenBuyDialog;
        buyDialogTarget = obj.transform;
        // Confirm, cancel and the background collider are bound. Cancel and background both just
        // close the dialog, and the label shows the price that was checked before opening.
        XHPublicFunction.AddBtnEventByPath(buyDialogTarget, "ButtonOk", BuyReset, XHButtonEventType.UIButton);
        XHPublicFunction.AddBtnEventByPath(buyDialogTarget, "ButtonCanel", DestroyBuyDialog, XHButtonEventType.UIButton);
        XHPublicFunction.AddBtnEventByPath(buyDialogTarget, "BoxCollider", DestroyBuyDialog, XHButtonEventType.UIButton);
        XHPublicFunction.SetUILabelContentPath(buyDialogTarget, "Value", 
            XHTrialTowerDataManager.Instance._buyResetPrice.ToString());
    }
    //请求购买
    private void BuyReset()
    {
        // The reply arrives later through ReceieveReset; the dialog closes at once without waiting
        // for it.
        RequestMesg("act_13008", ReceieveReset);
        DestroyBuyDialog();
    }
    //销毁buy窗口
    private void DestroyBuyDialog()
    {
        GameObject.Destroy(buyDialogTarget.gameObject);
    }
    //发送请求
    private void RequestMesg(string action, ValteTra.ReceiveDelegate callback)
    {
        actionId = action;
        Dictionary<string, object> sendDict = new Dictionary<string, object>();
        sendDict.Add("action", action);
        // The callback is registered under the action name, and the data goes out on act13 with
        // that name in its action field.
        ValteTra.RegisterReceiveEvent(action, callback);
        ValteTra.SendData("act13", sendDict);
    }
    //收到请求扫荡
    private void ReceieveReward(string mesg)
    {
        if (ReceieveResult(mesg, XHServerModel.TrialTowerSweep))
        {
            Dictionary<int, List<XHItemSingle>> dict = XHParsJsonData.ParseTrialTowerRewardData(mesg);
            // The shared reward popup is shown only when a listener is attached to
            // publicRewardDictEvent.
            if (XHRewardFunction.Instance.publicRewardDictEvent != null)
            {
                XHRewardFunction.Instance.publicRewardDictEvent(dict, null, string.Empty, 0);            
            }
            // Each dictionary entry counts as one swept floor, so the cursor advances by the entry
            // count: from floor 5, three entries give floor 8.
            layerId += dict.Count;
            XHTrialTowerDataManager.Instance._hasTowerNum = layerId;
            InitTowerInfo();   
            TowerLayer();       
        }
    }
    //收到请求重置
    private void ReceieveReset(string mesg)
    {
        if (ReceieveResult(mesg, XHServerModel.TrialTowerReset))
        {
            //重置
            if (actionId == "act_13007")
            {
                // A full reset sends the cursor to 0. TowerInfoRewardArrange then raises it to 1
                // while filling the info panel, and FillTower redraws the lock states from that
                // point.
                layerId = 0;
                XHTrialTowerDataManager.Instance._hasTowerNum = 0;
                InitTowerInfo();             
                FillTower();
            }         
            // For both kinds of reset the reply is parsed and the reset count label rewritten. A
            // bought reset leaves the floor and the column as they are.
            XHHelpPareJsonData.PareTrialTowerReset(mesg);
            XHPublicFunction.SetUILabelContentPath(transform, 
                "TowerInfo/AddFightNumber/Value", 
                XHTrialTowerDataManager.Instance._resetHaveNum.ToString());
        }
    }
    //信息奖励列表处理
    private void TowerInfoRewardArrange()
    {
        //加载或处理信息界面奖励列表
        if (layerId > trialTowerList.Count)
        {
            // Past the end of the table the info panel reads layerId-1: with 30 floors and layerId
            // 31, data 30 is read. A cursor of 0 is raised to 1.
            trialTower = XHTwoHelpModelCSV.Instance.GetTrialTowerData(layerId - 1);
        }
        else if (layerId == 0)
        {
            layerId += 1;
            trialTower = XHTwoHelpModelCSV.Instance.GetTrialTowerData(layerId);
        }
        else
        {
            trialTower = XHTwoHelpModelCSV.Instance.GetTrialTowerData(layerId);
        }
        // arrange, totalCount and panelPath are shared with the floor column, so each layout sets
        // the values it uses before building.
        XHFixedConstFunction.Insatnce.gridLocalScale = 
            new Vector3(0.8f, 0.8f, 0);
        totalCount = trialTower.rewardList.Count;
        arrange.gridPrefab = rewardPrefab;
        arrange.line = 1;
        arrange.startPos = new Vector3(-132, 0, 0);
        arrange.columDis = 90;
        arrange.isVertical = false;
        arrange.clipSize = new Vector2(354, 110);
        arrange.totalCount = totalCount;
        panelPath = "TowerInfo/TowerRewardPanel";
        // The first call builds the strip and caches its scroll grid and panel. Later calls adjust
        // the existing cells to the new floor's reward count.
        if (towerRewardList.Count == 0)
        {
            CreateGridPanel();
            for (int i = 0, max = itemList.Count; i < max; i++)
            {
                towerRewardList.Add(itemList[i]);
            }
            scrollGrid = transform.Find(panelPath + "/GridPanel").
                GetComponent<XHArrangementGrid>();
            towerPanel = transform.Find(panelPath + "/GridPanel/Panel").
                GetComponent<UIPanel>();
        }
        else
        {
            int max = towerRewardList.Count;
            totalCount = trialTower.rewardList.Count - max;
            if (totalCount > 0)
            {
                // New cells start one column step right of the last cell: a last cell at x 48 with
                // columDis 90 puts the first new cell at x 138.
                arrange.startPos = new Vector3(towerRewardList[towerRewardList.Count - 1].localPosition.x + arrange.columDis,
                    arrange.startPos.y, 0);
                arrange.totalCount = totalCount;
                Transform parent =
                    transform.Find("TowerInfo/TowerRewardPanel/GridPanel/Panel/UIChild/Page_0");
                towerRewardList = XHUIFillFunction.AddGrid(towerRewardList, parent, arrange);
                scrollGrid.contentList.Clear();
                for (int i = 0; i < max; i++)
                {
                    scrollGrid.contentList.Add(towerRewardList[i]);
                }
            }
            else if (totalCount < 0)
            {
                // With fewer rewards than cells, surplus cells are hidden and only the shown cells
                // go back into the content list. An equal count changes nothing.
                int tempId = trialTower.rewardList.Count - 1;
                scrollGrid.contentList.Clear();
                for (int i = 0; i < max; i++)
                {
                    if (i < tempId)
                    {
                        scrollGrid.contentList.Add(towerRewardList[i]);
                        towerRewardList[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        towerRewardList[i].gameObject.SetActive(false);
                    }
                }
            }
        }

       
    }
    //初始化层信息
    private void InitTowerInfo()
    {
        TowerInfoRewardArrange();
        // Labels use NGUI colour tags such as [DFCF91], with [-] ending a colour.
        XHPublicFunction.SetUILabelContentPath(transform, 
            "TowerInfo/LayerNumber", "[FBEFD5]第" + trialTower.id.ToString() + "层");
        XHPublicFunction.SetUILabelContentPath(transform, 
            "TowerInfo/Name", "[DFCF91]" + trialTower.bossName);
        XHPublicFunction.SetUILabelContentPath(transform,
            "TowerInfo/Lv", "[DFCF91]Lv: " + trialTower.bossLevel);
        XHPublicFunction.SetUILabelContentPath(transform,
            "TowerInfo/Power", "[DFCF91]战力: [-][FC0004]" + trialTower.bossPower);
        XHPublicFunction.SetUILabelContentPath(transform,
            "TowerInfo/AddFightNumber/Value", 
            XHTrialTowerDataManager.Instance._resetHaveNum.ToString());
        XHUIFillFunction.FillGiftReward(trialTower.rewardList, towerRewardList,
            XHFixedConstFunction.Insatnce.gridLocalScale, 1, XHRewardFunction.Instance.ItemBtnEvent);
        // The boss head is drawn as a hero item. bossIcon is also used as the item id, so
        // int.Parse throws if it is not numeric.
        XHItemSingle item = new XHItemSingle();
        item.color = trialTower.color;
        item.iconId = trialTower.bossIcon;
        item.profess = trialTower.profess;
        item.typeId = (int)XHItemType.Hero;
        item.itemId = int.Parse(trialTower.bossIcon);
        XHUIFillFunction.FilleElement(item, transform.Find("TowerInfo/Head"), null);
        // After the cells change, the reward panel is moved back to its start and the scroll grid
        // is refreshed.
        XHUIViewPublicFunction.PanelReset(towerPanel.transform, towerPanel, Vector3.zero);
        scrollGrid.ScrollBarMoveEvent();
    }
    //楼层信息处理
    private void TowerLayer()
    {
        int trialTowerCount = 0;
        panelDepth = 4;
        panelPos = new Vector3(-280, 290, 0);
        // Rows are built only up to three floors past the cursor, capped at the table size: cursor
        // 5 with 30 floors gives 8 rows, and cursor 29 gives 30.
        totalCount = layerId + 3;
        if (totalCount > trialTowerList.Count)
        {
            totalCount = trialTowerList.Count;
        }
        arrange.gridPrefab = towerPrefab;
        arrange.line = 4;
        arrange.column = 1;
        arrange.startPos = new Vector3(0, -140, 0);
        arrange.lineDis = -220;
        arrange.isVertical = true;
        arrange.clipSize = new Vector2(420, 580);
        arrange.totalCount = totalCount;
        panelPath = "TowerPanel/Panelparent";
        // The first build creates the column and copies every row into both lists. It wires the
        // scroll bar to ScrollBarMoveEvent only once, guarded by panelTarget being null.
        if (towerGridList.Count == 0)
        {
            CreateGridPanel();
            trialTowerCount = itemList.Count;
            for (int i = 0; i < trialTowerCount; i++)
            {
                towerGridList.Add(itemList[i]);
                updateTowerGridList.Add(itemList[i]);
            }
            arrangeScripte.contentList.Clear();
            if (panelTarget == null)
            {
                panelTarget = panelTypeParent.Find("GridPanel/Panel");
                UIScrollBar scrollBar = panelTypeParent.Find("GridPanel/ScrollBar")
                    .GetComponent<UIScrollBar>();
                scrollBar.onChange.Clear();
                EventDelegate.Add(scrollBar.onChange, ScrollBarMoveEvent);
                UIScrollView scrollView = panelTarget.GetComponent<UIScrollView>();
                scrollView.dragEffect = UIScrollView.DragEffect.Momentum;
            }
        }
        else
        {
            trialTowerCount = towerGridList.Count;
            int tempId = layerId + 3;
            if (tempId > trialTowerList.Count)
            {
                tempId = trialTowerList.Count;
            }
            totalCount = tempId - trialTowerCount;
            if (totalCount > 0)
            {
                // lineDis is -220, so subtracting it places new rows 220 above the top row: a top
                // row at y 1400 puts the next one at 1620, so floors stack upward.
                arrange.startPos = new Vector3(arrange.startPos.x, 
                    towerGridList[towerGridList.Count - 1].localPosition.y - arrange.lineDis, 0);
                arrange.totalCount = totalCount;
                Transform parent = panelTarget.Find("UIChild/Page_0");
                towerGridList = XHUIFillFunction.AddGrid(towerGridList, parent, arrange);
                trialTowerCount = towerGridList.Count;
                // After the column grows, every row goes back into the list that
                // ScrollBarMoveEvent checks.
                updateTowerGridList.Clear();
                for (int i = 0; i < trialTowerCount; i++)
                {
                    updateTowerGridList.Add(towerGridList[i]);
                }
            }
        }
        trialTowerCount = towerGridList.Count;
        // Once every floor has a row, the TowerUpTexture prefab is loaded and attached 105 units
        // above the top row, sized to its texture.
        if (trialTowerCount == trialTowerList.Count)
        {
            LoaderInfo.CallBack load = delegate(UnityEngine.Object texture) 
            {
                Transform towerUp = XHPublicFunction.CreateObj(
                    towerGridList[towerGridList.Count - 1], 
                    texture as GameObject,
                    new Vector3(0, 105, 0), "up");
                UITexture upTexture = towerUp.GetComponent<UITexture>();
              
                upTexture.MakePixelPerfect();
            };
            TFResources.LoadUIPrefabs("XHUI/Public/TowerUpTexture", load, true);
        }
        FillTower();
    }
    //楼层ScroolBar移动ActiveEvent
    public void ScrollBarMoveEvent()
    {
        int max = updateTowerGridList.Count;
        for (int i = 0; i < max; i++)
        {
            if (updateTowerGridList[i] == null) continue;
            // A row's position is the sum of the panel, page and row offsets. Rows with y strictly
            // between -580 and 580 stay active, and the rest are hidden; null entries are skipped.
            Vector3 pos = panelTarget.localPosition + updateTowerGridList[i].parent.localPosition
                + updateTowerGridList[i].localPosition;
            if (pos.y > -580f && pos.y < 580f)
            {
                updateTowerGridList[i].gameObject.SetActive(true);
            }
            else
            {
                updateTowerGridList[i].gameObject.SetActive(false);
            }
        }
    }
    //填充楼层信息
    private void FillTower()
    {
        int count = towerGridList.Count;
        Transform itemTransform = null;
        Transform lockObj = null;
        Transform lockBg = null;
        Transform state = null;
        // tempId is the cursor as a zero-based row index. With cursor 3, rows 0 and 1 show the
        // lock background and state marker, row 2 shows neither, and rows from 3 up show the lock.
        int tempId = layerId - 1;
        for (int i = 0; i < count; i++)
        {
            itemTransform = towerGridList[i];
            // Each row is renamed to its floor id, and TowerBtnEvent reads this name back from the
            // clicked button's parent.
            itemTransform.name = trialTowerList[i].id.ToString();
            XHPublicFunction.SetUILabelContentPath(itemTransform, "Layer",
                "第" + trialTowerList[i].id.ToString() + "层");
            XHItemSingle item = new XHItemSingle();
            item.typeId = (int)XHItemType.Hero;
            item.itemId = int.Parse(trialTowerList[i].bossIcon);
            item.color = trialTowerList[i].color;
            item.iconId = trialTowerList[i].bossIcon.ToString();
            item.profess = trialTowerList[i].profess;
            item.name = trialTowerList[i].bossName;
            lockBg = itemTransform.Find("ItemBasic/LockBg");
            state = itemTransform.Find("ItemBasic/State");
            lockObj = itemTransform.Find("ItemBasic/Lock");
            if (i > tempId)
            {
                lockBg.gameObject.SetActive(true);
                lockObj.gameObject.SetActive(true);
                state.gameObject.SetActive(false);
            }
            else if (i < tempId)
            {
                lockBg.gameObject.SetActive(true);
                lockObj.gameObject.SetActive(false);
                state.gameObject.SetActive(true);
            }
            else
            {
                lockBg.gameObject.SetActive(false);
                lockObj.gameObject.SetActive(false);
                state.gameObject.SetActive(false);
            }
            XHPublicFunction.AddBtnEventByPath(itemTransform, "ItemBasic", TowerBtnEvent, XHButtonEventType.UIButton);
            XHUIFillFunction.FilleElement(item, itemTransform.Find("ItemBasic"), null);
            itemTransform = itemTransform.Find("Towerdizuo");
            // Towerdizuo shows only on the top built row, and only while more floors remain
            // unbuilt.
            if (i == count - 1 && i != trialTowerList.Count - 1)
            {
                itemTransform.gameObject.SetActive(true);
            }
            else
            {
                itemTransform.gameObject.SetActive(false);
            }
        }
        if (!isFirstOpen)
        {
            ResetPosition();
        }
        // Above floor 3, the panel is scrolled so the fourth-from-last row of updateTowerGridList
        // sits at the origin, using its negated y. Otherwise the panel returns to zero.
        if (layerId > 3)
        {
            Vector3 tempPos = updateTowerGridList[updateTowerGridList.Count - 4].localPosition;
            XHUIViewPublicFunction.PanelReset(panelTarget,
                panelTarget.GetComponent<UIPanel>(),
                new Vector3(tempPos.x, -tempPos.y, tempPos.z));
        }
        else
        {
            XHUIViewPublicFunction.PanelReset(panelTarget,
               panelTarget.GetComponent<UIPanel>(), Vector3.zero);
        }
        isFirstOpen = false;
    }

    //只激活当前层附近的楼层
    private void ResetPosition()
    {
        // Keeps rows from cursor-3 to cursor+3 active, clamped to 0 and the row count, and hides
        // the rest: cursor 6 with 20 rows activates rows 3 to 9. The list for ScrollBarMoveEvent
        // gets every row up to the upper bound, including the hidden rows below the window.
        int max = towerGridList.Count;
        int tempId = layerId - 3;
        if (tempId < 0)
        {
            tempId = 0;
        }
        int max2 = layerId + 3;
        if (max < max2)
        {
            max2 = max;
        }
        updateTowerGridList.Clear();
        for (int i = 0; i < max; i++)
        {
            if (i < tempId || i > max2)
            {
                towerGridList[i].gameObject.SetActive(false);
            }
            else
            {
                towerGridList[i].gameObject.SetActive(true);
            }
            if(i<=max2) updateTowerGridList.Add(towerGridList[i]);
        }
    }
    //魔塔楼层按钮事件
    private void TowerBtnEvent()
    {
        XHFixedConstFunction.Insatnce.gridLocalScale =
           new Vector3(0.8f, 0.8f, 1.0f); 
        // The clicked button is ItemBasic. An active Lock child marks a locked floor, and for a
        // locked floor the fight button is disabled.
        nowClickItem = UIButton.current.transform;
        Transform animTarget = nowClickItem.Find("Lock");
        if (animTarget != null)
        {
            if (animTarget.gameObject.activeSelf)
            {
                SetFightBtn(false);
            }
            else
            {
                SetFightBtn(true);  
            }
        }
        // The cursor moves to the clicked floor through the row name set in FillTower, so later
        // sweeps and column fills start from that floor.
        layerId = int.Parse(nowClickItem.parent.name);
        InitTowerInfo();
    }
    //切换战斗界面按钮状态
    private void SetFightBtn(bool result)
    {
        // Disabling the collider blocks clicks, and the sprite change marks the state.
        fightBoxCollider.enabled = result;
        if (result)
        {
            fightBtn.normalSprite = "btn_yello";
        }
        else
        {
            fightBtn.normalSprite = "btn_galy";
        }
    }
    private void ViewTowerRewardEvent(GameObject obj)
    {
        // Opens the trial fight reward info window whichever button sent the event.
        XHUIViewPublicFunction.LoadUIPanel("XHUI/FightUI/TrialFightRewardInfoUI", "XHTrialFightRewardInfoPanel");
    }
}
