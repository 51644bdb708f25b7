/*
 * Drives the single-ride stage map screen. After the base grid loads, LoadGridFinsh wires the
 * buttons and reads stage and box progress from XHQianLiZouDataManager. It then adds up to two
 * extra pages, fills them with stages and boxes, and scrolls to the latest page. The panel's
 * UIButtons alternate stage, box, stage, box, so FillCheckElement, RecetCheckElement and
 * ReceieveBoxMesg treat even indexes as stages and odd ones as boxes. Claiming a box, resetting
 * and lowering the difficulty each send a server request, and their reply handlers update the
 * shared data and the map.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
///  千里走单骑视图层
/// </summary>
public class XHQianLiZouView : XHArrangeBase
{
    /// <summary>
    /// Static handle to the running view, assigned in Start.
    /// </summary>
    public static XHQianLiZouView Insatnce;
    private GameObject itemTwoPrefab;                                     // item2.0预置
    private Vector3 position;                                             // 默认位置坐标
    /// <summary>
    /// Number of stage pages to show, derived in LoadGridFinsh from progress and capped at 3; it
    /// also sets the initial scroll offset.
    /// </summary>
    private float maxCheckID;                                             // 最开始为1，最大关卡对应
    private GameObject hardCheck;                                         // 难度选择中勾选部分
    private GameObject normalCheck;                                       // 难度选择中勾选部分
    /// <summary>
    /// Stage and box buttons under the grid panel, with even indexes for stages and odd ones for
    /// boxes; kept after FillCheckElement so ReceieveBoxMesg can find the stage after a claimed
    /// box.
    /// </summary>
    private UIButton[] checkBtn;                                          // 查找并保存关卡单元和宝箱中的按钮

    private UIPanel panelComp;                                            // panel的UIPanel组件
    private Transform panelTarget;                                        // panel组件
    private GameObject textureBg;                                         // 当关卡层 > 13
    private BoxCollider2D hardBoxCollider;                                // 碰撞模式
    private BoxCollider2D nomalBoxCollider;                               // 碰撞模式
    private Transform buyDialogTarget;                                    // 购买弹板操作
    /// <summary>
    /// The difficulty toggle currently in effect; CheckTypeBtn compares clicks against it, so
    /// clicking the active toggle does nothing.
    /// </summary>
    private GameObject btnClick;

    private UIScrollView scroll;                                          // 开启关闭scroll
    private XHArrangementGrid arrangementGrid;

    void Start()
    {
        Insatnce = this;

        // These base loading fields are assigned before LoadUIElement is called.
        gridPath = "XHUI/FightUI/QianLiZou/Item1";
        panelPath = "Panel";

        panelDepth = 4;

        hardCheck = transform.Find("Element/HardToggle/Checkmark").gameObject;
        normalCheck = transform.Find("Element/NormalToggle/Checkmark").gameObject;

        // 添加标题数据
        XHScenePanelManager.instance.AddTitleTarget(gameObject);

        // 加载UI界面
        LoadUIElement();

        XHFixedConstFunction.Insatnce.isArenaShop = false;
    }

    /// <summary>
    /// 容灾处理
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Guarded so title cleanup and re-enabling the scene are skipped when the scene manager
        // instance is null.
        if (XHScenePanelManager.instance != null)
        {
            XHScenePanelManager.instance.ClearTitleElement();
            XHScenePanelManager.instance.EnableFalseScene(true);
        }
    }

    /// <summary>
    /// 成功加载界面显示
    /// </summary>
    protected override void LoadGridFinsh()
    {
        gameTargetPanel.alpha = 1;

        // 指定面板动画效果
        PanelAlphaFinsh(true, "qianliz0_qianliz1_qianliz2_qianliz3_qianliz4");

        // 设置通用面板按钮事件
        SetPanelBtnEvent();

        // 默认显示一个
        totalCount = 1;

        // 排列元素
        ArrangeElement();

        // 查找get组件赋值
        Transform hard = transform.Find("Element/HardToggle");
        hardBoxCollider = hard.gameObject.GetComponent<BoxCollider2D>();
        // The hard toggle starts with its collider off, so it is not clickable on this screen.
        hardBoxCollider.enabled = false;

        Transform normal = transform.Find("Element/NormalToggle");
        nomalBoxCollider = normal.gameObject.GetComponent<BoxCollider2D>();

        // 难度选择的选中效果
        if (XHQianLiZouDataManager._qianLiData.checkDiff == 2)
        {
            // Records which toggle matches the stored difficulty; checkDiff 2 is hard, and any
            // other value counts as normal.
            btnClick = hardBoxCollider.gameObject;
        }
        else
        {
            btnClick = nomalBoxCollider.gameObject;
        }
        ChangeCheckState();

        // 可重置次数
        XHPublicFunction.SetUILabelContentPath(transform, "Element/ResetNumber", "重置次数: " + XHQianLiZouDataManager._hasResetNum);

        // Progress counts cleared stages plus claimed boxes, and every four steps fill roughly one
        // page. Example: hasLayer 5 and 4 boxes give 9, and 9/4 = 2.25 rounds to 2 pages; a total
        // of 4 or less stays on one page.
        int max = XHQianLiZouDataManager._qianLiData.hasLayer + XHQianLiZouDataManager._hasReceieveBox;
        if (max <= 4)
        {
            maxCheckID = 1;
        }
        else
        {
            maxCheckID = Mathf.Round(max/4.0f);
        }

        CreateGridPanel();

        panelTarget = panelTypeParent.Find("GridPanel/Panel");
        panelComp = panelTarget.GetComponent<UIPanel>();

        scroll = panelTarget.GetComponent<UIScrollView>();
        scroll.dragEffect = UIScrollView.DragEffect.Momentum;
        scroll.enabled = false;

        // With a single page the stages are filled here; CreateItem fills them in its load
        // callback once every extra page exists.
        if (maxCheckID < 2)
        {
            FillCheckElement();
        }
        else if(maxCheckID >= 2 && maxCheckID < 3)
        {
            // Two pages: only item_1 is added, and its load callback fills the stages.
            CreateItem(2);
        }
        else if (maxCheckID >= 3)
        {
            // Three or more pages: both extra pages are requested and maxCheckID is clamped to 3,
            // so the scroll offset never goes past the third page.
            CreateItem(2);
            CreateItem(3);
            maxCheckID = 3;
        }

        textureBg = transform.Find("Element/Texture").gameObject;
        // Past stage 13 the background texture is hidden; ReceieveResetMesg shows it again after a
        // reset.
        if (XHQianLiZouDataManager._qianLiData.hasLayer > 13)
        {
            textureBg.SetActive(false);
        }

        arrangementGrid = panelTypeParent.Find("GridPanel").GetComponent<XHArrangementGrid>();
        // Scrolls so the last page is in view, with pages 958 wide; maxCheckID 3 gives x = -1916
        // and 1 gives 0. Scrolling is re-enabled only after this reset.
        XHUIViewPublicFunction.PanelReset(panelTarget, panelComp, -(maxCheckID - 1) * 958, 0); 
        scroll.enabled = true;
        arrangementGrid.ScrollBarMoveEvent();
    }

    /// <summary>
    /// 设置UI按钮事件
    /// </summary>
    protected override void SetPanelBtnEvent()
    {
        // Collects every UIButton under the view, inactive ones included; only four names get a
        // handler, and both difficulty toggles share CheckTypeBtn.
        btnBaseS = base.gameObject.GetComponentsInChildren<UIButton>(true);

        int len = btnBaseS.Length;
        for (int i = 0; i < len; i++)
        {
            switch (btnBaseS[i].name)
            {
                case "ButtonFight":
                    uiButtDict.Add(btnBaseS[i], FightBtn);
                    break;
                case "ButtonReset":
                    uiButtDict.Add(btnBaseS[i], ResetBtn);
                    break;
                case "ButtonShop":
                    uiButtDict.Add(btnBaseS[i], ShopBtn);
                    break;

                case "HardToggle":
                case "NormalToggle":
                    uiButtDict.Add(btnBaseS[i], CheckTypeBtn);
                    break;
            }
        }

        XHDelegateListen.AddBtnEventByUIButton(uiButtDict, XHUIButtonEvent, gameObject.name);
    }

    /// <summary>
    /// 排列元素
    /// </summary>
    protected override void ArrangeElement()
    {
        // One row of three horizontal slots, 980 apart, in a 940x550 clip; totalCount is 1, so the
        // grid builds only the first page and CreateItem adds the rest.
        arrange.line = 1;
        arrange.column = 3;
        arrange.startPos = new Vector3(0, 0, 0);
        arrange.columDis = 980;
        arrange.isVertical = false;
        arrange.clipSize = new Vector2(940, 550);
        arrange.totalCount = totalCount;
    }

    /// <summary>
    /// 改变状态
    /// </summary>
    private void ChangeCheckState()
    {
        // checkDiff 1 ticks the normal toggle; any other value, including 2, ticks hard.
        if (XHQianLiZouDataManager._qianLiData.checkDiff == 1)
        {
            hardCheck.SetActive(false);
            normalCheck.SetActive(true);
        }
        else
        {
            hardCheck.SetActive(true);
            normalCheck.SetActive(false);
        }
    }

    /// <summary>
    /// 第一步重置UI
    /// </summary>
    private void RecetCheckElement()
    {
        // Undoes what FillCheckElement adds: boxes go back to the closed sprite and lose their
        // glow, stages lose the fight marker, and click handlers are cleared so the refill does
        // not stack them.
        checkBtn = panelTypeParent.gameObject.GetComponentsInChildren<UIButton>(true);

        int len = checkBtn.Length;
        Transform btnTarget = null;

        for (int i = 0; i < len; i++)
        {
            btnTarget = checkBtn[i].transform;

            if (i % 2 != 0)
            {
                XHPublicFunction.SetUISpriteContentPath(btnTarget, "Background", "baoxiang", false, new Vector2(68, 60));

                Transform lightCheck = btnTarget.Find("rewardLight");
                if (lightCheck != null)
                {
                    Destroy(lightCheck.gameObject);
                }
            }
            else
            {
                Transform fight = btnTarget.Find("fight");
                
                if (fight != null)
                {
                    Destroy(fight.gameObject);
                }
            }

            UIButton btn = btnTarget.GetComponent<UIButton>();
            if (btn.onClick.Count > 0)
            {
                btn.onClick.Clear();
            }
        }

        // FillCheckElement gathers the array again right after this during a reset.
        checkBtn = null;
    }

    /// <summary>
    /// 当前可挑战关卡标识
    /// </summary>
    /// <param name="root"></param>
    private void Fight(Transform root)
    {
        // The marker is parented to the stage at (16,-22), at half scale, under the name fight,
        // which RecetCheckElement looks up to remove it.
        LoaderInfo.CallBack head = (target) =>
        {
            root = XHPublicFunction.CreateObj(root, target as GameObject, new Vector3(16, -22, 0), "fight");
            root.localScale = new Vector3(0.5f, 0.5f, 1);
        };
        TFResources.LoadUIPrefabs("XHUI/FightUI/QianLiZou/Fight", head, true);
    }

    /// <summary>
    /// 把关卡数据填充起来
    /// </summary>
    private void FillCheckElement()
    {
        checkBtn = panelTypeParent.gameObject.GetComponentsInChildren<UIButton>(true);

        int len = checkBtn.Length;

        // hasLayer is the number of cleared stages and hasBox the number of claimed boxes. Stage n
        // opens only when its earlier box is claimed, and box n glows when it is the next
        // unclaimed one behind a cleared stage. Example: hasLayer 2, hasBox 1 shows box 0 empty
        // and box 1 glowing and clickable, while stage 2 stays locked.
        int hasLayer = XHQianLiZouDataManager._qianLiData.hasLayer;
        int hasBox = XHQianLiZouDataManager._hasReceieveBox;
        int checkIndex = 0;
        int boxIndex = 0;

        Transform btnTarget = null;

        for (int i = 0; i < len; i ++ )
        {
            btnTarget = checkBtn[i].transform;

            // 关卡操作
            if (i % 2 == 0)
            {
                BoxCollider2D boxCollider = btnTarget.GetComponent<BoxCollider2D>();
                boxCollider.enabled = true;
                // On a fresh run the first stage is open and gets the fight marker.
                if (hasLayer == 0 && checkIndex == 0)
                {
                    XHPublicFunction.AddBtnEvent(btnTarget.gameObject, CheckBtn, XHButtonEventType.UIButton);
                    Fight(btnTarget);
                }
                else if (checkIndex == hasLayer)
                {
                    // 当关卡总数小于等于领取宝箱数才开启
                    if (hasLayer <= hasBox)
                    {
                        XHPublicFunction.AddBtnEvent(btnTarget.gameObject, CheckBtn, XHButtonEventType.UIButton);
                        Fight(btnTarget);
                    }
                    else
                    {
                        boxCollider.enabled = false;
                    }
                }
                else
                {
                    // Stages other than the current one keep their collider off and cannot be
                    // clicked.
                    boxCollider.enabled = false;
                }

                checkIndex++;
            }
            else    // 宝箱操作
            {
                // 宝箱每次进来都为false，避免没打完有碰撞事件
                BoxCollider2D boxCollider = btnTarget.GetComponent<BoxCollider2D>();
                boxCollider.enabled = false;

                // The very first box becomes clickable, with glow and open sprite, only once stage
                // 1 is cleared (hasLayer > 0).
                if (hasBox == 0 && boxIndex == 0)
                {
                    if (hasLayer > hasBox)
                    {
                        boxCollider.enabled = true;

                        XHPublicFunction.AddBtnEvent(btnTarget.gameObject, RequestBoxBtn, XHButtonEventType.UIButton);

                        LoaderInfo.CallBack head = (target) =>
                        {
                            Transform light = XHPublicFunction.CreateObj(btnTarget, target as GameObject, Vector3.zero, "rewardLight");
                            UITexture[] textures = light.GetComponentsInChildren<UITexture>(true);
                            for (int j = 0; j < textures.Length; j++)
                            {
                                textures[j].depth = 1;
                            }
                        };
                        TFResources.LoadUIPrefabs("XHUI/UIEffect/RewardLight", head, true);

                        XHPublicFunction.SetUISpriteContentPath(btnTarget, "Background", "baoxiangkai", false, new Vector2(70, 70));
                    }
                }
                else if (hasBox > boxIndex)
                {
                    XHPublicFunction.SetUISpriteContentPath(btnTarget, "Background", "baoxiangkong", false, new Vector2(70, 70));
                }
                else if (hasBox == boxIndex)
                {
                    if (hasBox < hasLayer)
                    {
                        boxCollider.enabled = true;

                        XHPublicFunction.AddBtnEvent(btnTarget.gameObject, RequestBoxBtn, XHButtonEventType.UIButton);

                        Transform light = btnTarget.Find("rewardLight");
                        // The glow is added only when missing, so a box that already glows does
                        // not get a second one.
                        if (light == null)
                        {
                            LoaderInfo.CallBack head = (target) =>
                            {
                                light = XHPublicFunction.CreateObj(btnTarget, target as GameObject, Vector3.zero, "rewardLight");
                                UITexture[] textures = light.GetComponentsInChildren<UITexture>(true);
                                for (int j = 0; j < textures.Length; j++)
                                {
                                    textures[j].depth = 1;
                                }
                            };
                            TFResources.LoadUIPrefabs("XHUI/UIEffect/RewardLight", head, true);

                            XHPublicFunction.SetUISpriteContentPath(btnTarget, "Background", "baoxiangkai", false, new Vector2(70, 70));
                        }
                    }
                    // 前置两轮官方自动开，当不满足该次数时出现打开情况
                    else if (hasBox > hasLayer)
                    {
                        XHPublicFunction.SetUISpriteContentPath(btnTarget, "Background", "baoxiangkong", false, new Vector2(70, 70));
                    }
                }
                else
                {
                    // Boxes further ahead stay closed and unclickable.
                    XHPublicFunction.SetUISpriteContentPath(btnTarget, "Background", "baoxiang", false, new Vector2(68, 60));
                }

                boxIndex++;
            }
        }
    }

    /// <summary>
    /// 宝箱请求
    /// </summary>
    private void RequestBoxBtn()
    {
        // The clicked box is kept in nowClickItem so the reply handler knows which box to update.
        UIButton btn = UIButton.current;
        nowClickItem = btn.transform;

        XHServerCommData.UnifiedPanelRequest("act14", "act_14006", ReceieveBoxMesg);
    }

    /// <summary>
    /// 领取宝箱返回数据
    /// </summary>
    /// <param name="mesg"></param>
    private void ReceieveBoxMesg(string mesg)
    {
        // On success the shared run data is refreshed from the reply, rewards are shown if a
        // reward handler is registered, and the box turns empty and unclickable with its glow
        // removed.
        if (ReceieveResult(mesg, XHServerModel.QianLiReceieveBox))
        {
            Singleton<TcpRidingHero>.instance.ExplainData(mesg);         // 设置突破相关信息
            XHHelpPareJsonData.PareQianLiZou(mesg, true);

            // 获取奖励播放动画
            List<XHItemSingle> itemList = XHHelpPareJsonData.ParseRewardData(mesg);
            if (XHRewardFunction.Instance.openRewardEvent != null)
            {
                XHRewardFunction.Instance.openRewardEvent(itemList, null, string.Empty, string.Empty, false);
            }

            // 改变箱子状态
            XHPublicFunction.SetUISpriteContentPath(nowClickItem, "Background", "baoxiangkong", false);
            BoxCollider2D boxCollider = nowClickItem.GetComponent<BoxCollider2D>();
            boxCollider.enabled = false;
            Transform light = nowClickItem.Find("rewardLight");
            if (light != null)
            {
                Destroy(light.gameObject);
            }

            // 开启下关卡
            int len = checkBtn.Length;
            int index = 0;
            light = null;
            // Finds the claimed box in checkBtn and opens the stage at the next index with a
            // marker and click handler. Example: with 6 buttons, the box at index 3 opens stage 4,
            // and the box at index 5 opens nothing.
            for (int i = 0; i < len; i++)
            {
                light = checkBtn[i].transform;
                if (light == nowClickItem)
                {
                    index = i;
                    if (i < len - 2)
                    {
                        light = checkBtn[index + 1].transform;
                        boxCollider = light.GetComponent<BoxCollider2D>();
                        boxCollider.enabled = true;
                        Fight(light);
                        XHPublicFunction.AddBtnEvent(light.gameObject, CheckBtn, XHButtonEventType.UIButton);
                    }
                    break;
                }
            }
        }

    }

    /// <summary>
    /// 进入关卡
    /// </summary>
    private void CheckBtn()
    {
        // The clicked stage is not passed on; the battle starts from the shared run data alone.
        TFMainSceneManager.instance.EnterRidingCombat(XHQianLiZouDataManager._qianLiData);
    }

    /// <summary>
    /// 商城请求
    /// </summary>
    /// <param name="obj"></param>
    private void ShopBtn(GameObject obj)
    {
        XHServerCommData.UnifiedPanelRequest("act14", "act_14100", ReceieveShopMesg);
    }

    /// <summary>
    /// 解析数据
    /// </summary>
    /// <param name="mesg"></param>
    private void ReceieveShopMesg(string mesg)
    {
        if (ReceieveResult(mesg, XHServerModel.Null))
        {
            // The reply is parsed as arena shop data before the exchange shop panel is loaded.
            XHParsJsonData.ParseArenaShopData(mesg, true, false);

            // 加载商店界面
            XHUIViewPublicFunction.LoadUIPanel("XHUI/Arena/XHExchShopUI", "XHExchShopPanel");
        }
    }

    /// <summary>
    /// 重置事件
    /// </summary>
    /// <param name="obj"></param>
    private void ResetBtn(GameObject obj)
    {
        LoaderInfo.CallBack head = (target) =>
        {
            // The dialog is created as a child named QianLiZouDialog, which AddResetBtnEvent looks
            // up by that name to destroy it.
            Transform diClone = XHPublicFunction.CreateObj(transform, target as GameObject, Vector3.zero, "QianLiZouDialog");

            XHPublicFunction.AddBtnEventByPath(diClone, "BoxCollider", AddResetBtnEvent, XHButtonEventType.UIButton);
            XHPublicFunction.AddBtnEventByPath(diClone, "HardToggle", AddResetBtnEvent, XHButtonEventType.UIButton);
            XHPublicFunction.AddBtnEventByPath(diClone, "NormalToggle", AddResetBtnEvent, XHButtonEventType.UIButton);

            // With a best of 15 stages or more, the dialog's hard toggle is shown; otherwise its
            // Background child is shown.
            if (XHQianLiZouDataManager._hasMaxLayer >= 15)
            {
                diClone = diClone.Find("HardToggle");
            }
            else
            {
                diClone = diClone.Find("Background");
            }
            diClone.gameObject.SetActive(true);

        };
        TFResources.LoadUIPrefabs("XHUI/FightUI/QianLiZou/QianLiDialog", head, true);
    }

    /// <summary>
    /// 添加重置按钮事件
    /// </summary>
    private void AddResetBtnEvent()
    {
        // Any of the three dialog buttons closes the dialog first. BoxCollider only closes it,
        // while either toggle sets checkDiff and sends act_14007 with that difficulty.
        UIButton btn = UIButton.current;

        Transform qinaliClone = transform.Find("QianLiZouDialog");
        Destroy(qinaliClone.gameObject);

        if (btn.name == "HardToggle")
        {
            XHQianLiZouDataManager._qianLiData.checkDiff = 2;
        }
        else if (btn.name == "NormalToggle")
        {
            XHQianLiZouDataManager._qianLiData.checkDiff = 1;
        }

        if (btn.name != "BoxCollider")
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("action", "act_14007");
            dic.Add("diff", XHQianLiZouDataManager._qianLiData.checkDiff);
            // The reply handler is registered before sending, so the act_14007 answer reaches
            // ReceieveResetMesg.
            ValteTra.RegisterReceiveEvent("act_14007", ReceieveResetMesg);
            ValteTra.SendData("act14", dic);
        }
    }

    /// <summary>
    /// 接收返回数据
    /// </summary>
    /// <param name="mesg"></param>
    private void ReceieveResetMesg(string mesg)
    {
        // On success the run restarts: claimed boxes and cleared stages drop to 0, the remaining
        // reset count falls by one but not below 0, and the toggle tick follows the chosen
        // difficulty.
        if (ReceieveResult(mesg, XHServerModel.QianLiReset))
        {
            Singleton<TcpRidingHero>.instance.ExplainData(mesg);         // 设置突破相关信息

            // 重置相关数据
            XHQianLiZouDataManager._hasReceieveBox = 0;

            if (XHQianLiZouDataManager._hasResetNum > 0)
            {
                XHQianLiZouDataManager._hasResetNum--;
            }

            XHQianLiZouDataManager._qianLiData.hasLayer = 0;

            if (XHQianLiZouDataManager._qianLiData.checkDiff == 2)
            {
                hardCheck.SetActive(true);
                normalCheck.SetActive(false);
                btnClick = hardBoxCollider.gameObject;
            }
            else
            {
                btnClick = nomalBoxCollider.gameObject;
                hardCheck.SetActive(false);
                normalCheck.SetActive(true);
            }
            XHPublicFunction.SetUILabelContentPath(transform, "Element/ResetNumber", "重置次数: " + XHQianLiZouDataManager._hasResetNum);

            // 第一步，把UI不需要数据先重置
            RecetCheckElement();

            // 第二步，重新填充判断从第几个世界开始，关卡的开启判断操作
            FillCheckElement();

            // 重置滚动条，把按钮都删除，尽量保持一个关卡第一次显示出来
            XHUIViewPublicFunction.PanelReset(panelTarget, panelComp, Vector3.zero);  

            // Only page 0 is kept: item_0 is re-added as the sole content entry, and the extra
            // pages from CreateItem are destroyed, so the map matches a fresh run.
            Transform copyBtn = panelTarget.Find("UIChild/Page_0/item_0");
            arrangeScripte.contentList.Clear();
            if (copyBtn != null)
            {
                copyBtn.gameObject.SetActive(true);
                arrangeScripte.contentList.Add(copyBtn);
            }

            copyBtn = panelTarget.Find("UIChild/Page_0/item_1");
            if (copyBtn != null)
            {
                Destroy(copyBtn.gameObject);
            }

            copyBtn = panelTarget.Find("UIChild/Page_0/item_2");
            if (copyBtn != null)
            {
                Destroy(copyBtn.gameObject);
            }

            textureBg.SetActive(true);
        }
    }

    /// <summary>
    /// 战斗收益
    /// </summary>
    /// <param name="obj"></param>
    private void FightBtn(GameObject obj)
    {
        XHUIViewPublicFunction.LoadRemind("暂未开放");
    }

    private void CheckTypeBtn(GameObject obj)
    {
        // Clicking the toggle already in effect does nothing. Normal goes through a confirm dialog
        // and a server reply, while hard is applied locally at once.
        if (btnClick != obj)
        {
            if ("NormalToggle" == obj.name)
            {
                LoadBuyDialog();
            }
            else
            {
                btnClick = obj;
                XHQianLiZouDataManager._qianLiData.checkDiff = 2;
            }
        }
    }

    /// <summary>
    /// 普通模式的处理
    /// </summary>
    private void LoadBuyDialog()
    {
        // 注册事件，等待请求成功
        XHDelegateListen.openWindowFinsh += OpenBuyDialog;
        // OpenBuyDialog is subscribed before the load and unsubscribes itself on its first call,
        // so it handles only this one dialog.
        XHUIViewPublicFunction.GetLoadUIPanel("XHUI/SmallDialog/BuyDialogPanel", "XHBuyDialogPanel");
    }

    private void OpenBuyDialog(GameObject obj)
    {
        XHDelegateListen.openWindowFinsh -= OpenBuyDialog;

        buyDialogTarget = obj.transform;

        // The generic buy dialog is reused as a confirm box: its text is replaced and its coin
        // sprite hidden.
        XHPublicFunction.SetUILabelContentPath(buyDialogTarget, "Label", "降低难度后将无法返回精英难度");
        Transform cion = buyDialogTarget.Find("Sprite");
        cion.gameObject.SetActive(false);

        XHPublicFunction.AddBtnEventByPath(buyDialogTarget, "ButtonOk", BuyReset, XHButtonEventType.UIButton);
        XHPublicFunction.AddBtnEventByPath(buyDialogTarget, "ButtonCanel", DestroyBuyDialog, XHButtonEventType.UIButton);
        XHPublicFunction.AddBtnEventByPath(buyDialogTarget, "BoxCollider", DestroyBuyDialog, XHButtonEventType.UIButton);
    }

    private void BuyReset()
    {
        // The dialog closes right away; the difficulty changes only when DiffReceieveMesg gets a
        // success reply.
        XHServerCommData.UnifiedPanelRequest("act14", "act_14008", DiffReceieveMesg);
        DestroyBuyDialog();
    }

    /// <summary>
    /// 接受返回结果
    /// </summary>
    /// <param name="mesg"></param>
    private void DiffReceieveMesg(string mesg)
    {
        if (ReceieveResult(mesg, XHServerModel.QianLiJiangDiDiff))
        {
            XHQianLiZouDataManager._qianLiData.checkDiff = 1;
            btnClick = nomalBoxCollider.gameObject;
            // After lowering to normal, that toggle's collider is disabled so it cannot be clicked
            // again.
            nomalBoxCollider.enabled = false;
            ChangeCheckState();
        }
    }

    private void DestroyBuyDialog()
    {
        Destroy(buyDialogTarget.gameObject);
    }

    /// <summary>
    /// 添加item
    /// </summary>
    private void CreateItem(int number)
    {
        if (number == 2)
        {
            // Page 2 sits at x 944 and page 3 at x 1884, to the right of page 0.
            position = new Vector3(944, 0, 0);
        }
        else if (number == 3)
        {
            position = new Vector3(1884, 0, 0);
        }

        LoaderInfo.CallBack head = (target) =>
        {
            Transform page0 = panelTypeParent.Find("GridPanel/Panel/UIChild/Page_0");
            page0 = XHPublicFunction.CreateObj(page0, target as GameObject, position, "item_" + (number - 1));
            arrangeScripte.contentList.Add(page0);
            // The page is added under page 0's parent as item_1 or item_2. Stages are filled right
            // away when only page 2 is needed, or for three pages only once both item_1 and item_2
            // exist.
            if (maxCheckID < 3 || (page0.parent.Find("item_1") != null && page0.parent.Find("item_2") != null))
            {
                FillCheckElement();
            }
        };
        TFResources.LoadUIPrefabs("XHUI/FightUI/QianLiZou/Item" + number, head, true);
    }
}
