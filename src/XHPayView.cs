/*
 * Drives one window holding both the recharge list and the VIP privilege page. Perform must run
 * before the grid finishes loading: it parses the server's VIP level, total and first-recharge
 * flag, and records which page to open. LoadGridFinsh fills the header progress toward the next
 * level and opens the page chosen by isPay. The recharge grid is built from two CSV pay lists
 * joined together. Clicking an item opens the payment SDK panel with its amount, price, type and
 * id, then hides this window. The privilege page steps through levels using showVipLevel, with its
 * arrows hidden at level 1 and at the maximum.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 充值界面
/// </summary>
public class XHPayView : XHArrangeBase {

    /// <summary>
    /// 本类
    /// </summary>
    public static XHPayView instance;

    /// <summary>
    /// 充值列表界面
    /// </summary>
    private GameObject payPanel;

    /// <summary>
    /// VIP特权界面
    /// </summary>
    private GameObject droitPanel;

    /// <summary>
    /// 充值界面按钮
    /// </summary>
    private GameObject btnPay;

    /// <summary>
    /// VIP权限界面按钮
    /// </summary>
    private GameObject btnDroit;

    /// <summary>
    /// 是否为充值界面
    /// </summary>
    private bool isPay = false;
    /// <summary>
    /// 充值物品列表
    /// </summary>
    private List<XHPayGoods> payList = new List<XHPayGoods>();

    /// <summary>
    /// 网格面板
    /// </summary>
    private Transform gridUIPane;

    /// <summary>
    /// Tween动画回调面板
    /// </summary>
    private UIPanel panel;
    /// <summary>
    /// 玩家vip等级
    /// </summary>
    private int vipLevel = 0;
    /// <summary>
    /// 玩家充值总额
    /// </summary>
    private int goldNumber = 0;
    /// <summary>
    /// VIP规则的最大等级
    /// </summary>
    private int maxVipLevel = 0;
    /// <summary>
    /// VIP左Panel
    /// </summary>
    private Transform vipLeft;
    /// <summary>
    /// Vip右Panel
    /// </summary>
    private Transform vipRight;
    /// <summary>
    /// Vip信贷等级显示
    /// </summary>
    private int showVipLevel;
    /// <summary>
    /// VIP限制
    /// </summary>
    private XHVIPLimit vipLimit = new XHVIPLimit();
    /// <summary>
    /// 标题精灵
    /// </summary>
    private UISprite titleSprite;

    /// <summary>
    /// 是否是首充
    /// </summary>
    private int isFirst = 0;
    /// <summary>
    /// 充值类型
    /// </summary>
    private string payType;
    void Start () 
    {
        instance = this;
        payPanel = base.transform.Find("PanelType/PayPanel").gameObject;
        droitPanel = base.transform.Find("PanelType/DroitPanel").gameObject;
        btnPay = base.transform.Find("BtnType/BtnPay").gameObject;
        btnDroit = base.transform.Find("BtnType/BtnDroit").gameObject;
        vipLeft = droitPanel.transform.Find("Left");
        vipRight = droitPanel.transform.Find("Right");
        gridPath = "XHUI/Public/ItemPay";
        panelPath = "PanelType/PayPanel";
        panelDepth = 11;
        titleSprite = base.transform.Find("TitleFont").GetComponent<UISprite>();
        LoadUIElement();
        XHScenePanelManager.instance.EffectOperation(false,false);
    }

    /// <summary>
    /// 当界面销毁时调用的函数
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (XHScenePanelManager.instance.titlePanelList.Count == 0)
        {
            XHScenePanelManager.instance.SetMainScenePanelEnabel(true);
        }
        XHScenePanelManager.instance.EffectOperation(false, true);
    }

    /// <summary>
    /// 接收服务器发送过来的信息初始化
    /// </summary>
    /// <param name="result"></param>
    /// <param name="serverMesg"></param>
    public void Perform(bool result,string serverMesg)
    {
        // The message is split on '_' into integers read as level, total and first flag. For
        // example, "3_500_1" gives vipLevel 3, goldNumber 500 and isFirst 1. At least three values
        // are needed.
        List<int> vipAndGold = XHPublicFunction.GetIntInterception(serverMesg,'_');
        vipLevel = vipAndGold[0];
        if (vipLevel == 0)
        {
            // Level 0 is handled as level 1 for the rest of the window.
            vipLevel = 1;
        }
        goldNumber = vipAndGold[1];
        isFirst = vipAndGold[2];
        showVipLevel = vipLevel;
        // The limit is loaded for the next level, so the header measures progress toward it.
        vipLimit = XHHelpModelCSV.Instance.GetVipLimit(vipLevel+1);
        maxVipLevel = XHHelpModelCSV.Instance.GetVipLimitMaxLevel();
        //是否打开了充值界面
        isPay = result;
    }
    /// <summary>
    /// 预制体加载完成后
    /// </summary>
    protected override void LoadGridFinsh()
    {
        gameTargetPanel.alpha = 1f;
        PanelAlphaFinsh(true, string.Empty);

        // Init fills the header before either page is opened.
        Init();
        //判断是充值打开还是Vip特权打开
        if (isPay)
        {
            // PayInit runs before PayChangePanel, which sets gridUIPane so PayChangePanel does not
            // build the grid a second time.
            PayInit();
            PayChangePanel(base.gameObject);
        }
        else
        {
            DroitChangePanel(base.gameObject);
            DroitInit();
        }

        // Buttons are wired after the page setup is done.
        SetPanelBtnEvent();
        
    }

    /// <summary>
    /// 设置按钮事件
    /// </summary>
    protected override void SetPanelBtnEvent()
    {
        base.SetPanelBtnEvent();
        // Clears what the base call put in the dictionary, so only the four buttons named below
        // are routed to this class.
        uiButtDict.Clear();
        int length = this.btnBaseS.Length;
        for (int i = 0; i < length; i++)
        {
            switch (this.btnBaseS[i].name)
            { 
            //充值按钮
                case "BtnPay":
                    uiButtDict.Add(btnBaseS[i], PayChangePanel);
                    break;

            //VIP按钮
                case "BtnDroit":
                    uiButtDict.Add(btnBaseS[i], DroitChangePanel);
                    break;

            //Vip左按钮
                case "ButtonLeft":
                    // The left arrow lowers the shown level and the right arrow raises it.
                    uiButtDict.Add(btnBaseS[i], ChangeNextVip);
                    break;

            //Vip右按钮
                case "ButtonRight":
                    uiButtDict.Add(btnBaseS[i], ChangeBeforeVip);
                    break;
            }
        }
        XHDelegateListen.AddBtnEventByUIButton(uiButtDict, XHUIButtonEvent, this.gameObject.name);
    }

  
    /// <summary>
    /// 指定界面的初始化参数
    /// </summary>
    protected override void ArrangeElement()
    {
        // A single horizontal row of three columns 226 units apart, starting 269 units left of
        // centre.
        arrange.line = 1;
        arrange.column = 3;
        arrange.startPos = new Vector3(-269f, 0f, 0f);
        arrange.columDis = 226;
        arrange.lineDis = 1;
        arrange.isVertical = false;
        arrange.clipSize = new Vector2(756f, 420f);
        arrange.totalCount = totalCount;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        XHPublicFunction.SetUILabelContentPath(base.transform, "Title/VIP", "VIP" + vipLevel.ToString());
        XHPublicFunction.SetUILabelContentPath(base.transform, "Title/VIPNext", "VIP" + (vipLevel + 1).ToString());
        // The bar shows goldNumber against the next level's android_gold. The label shows the
        // remainder; for example, 1000 minus 400 shows "600元宝".
        XHPublicFunction.SetProgressValue(base.transform, "Title/ProgressBar", goldNumber, vipLimit.android_gold);
        XHPublicFunction.SetUILabelContentPath(base.transform, "Title/Value", (vipLimit.android_gold - goldNumber).ToString() + "元宝");
    }

    #region 充值界面

    /// <summary>
    /// 初始化充值界面
    /// </summary>
    private void PayInit()
    {
        // The list from GetPayList(false) comes first and GetPayList(true) is appended after it;
        // this order is the grid order.
        List<XHPayGoods> pList = XHHelpModelCSV.Instance.GetPayList(false);
        int length = pList.Count;
        for (int i = 0; i < length; i++)
        {
            payList.Add(pList[i]);
        }
        pList = XHHelpModelCSV.Instance.GetPayList(true);
        length = pList.Count;
        for (int i = 0; i < length; i++)
        {
            payList.Add(pList[i]);
        }
        // The grid is sized to both lists together.
        totalCount = payList.Count;
        ArrangeElement();
        CreateGridPanel();
        // gridUIPane and panel are kept so DroitChangePanel can reset the scroll; a non-null
        // gridUIPane also marks the grid as built.
        gridUIPane = base.transform.Find("PanelType/PayPanel/GridPanel/Panel");
        panel = gridUIPane.GetComponent<UIPanel>();
        FillPay();
    }

    private void FillPay()
    {
        // The inner loop just pairs row i with payList[i]. Rows past the end of payList are left
        // unfilled.
        int childCount = itemList.Count;
        int payCount = payList.Count;
        Transform item = null;
        XHPayGoods pay = new XHPayGoods();
        for (int i = 0; i < childCount; i++)
        {
            for (int j = 0; j < payCount; j++)
            {
                if (i == j)
                {
                    item = itemList[i];
                    pay = payList[j];
                    // A remarks value of "0" marks a monthly card, which shows the day count and
                    // daily gold. Any other item shows free_gold, and its day label is reused,
                    // centred, to show gold followed by remarks.
                    if (pay.remarks == "0")
                    {
                        XHPublicFunction.AddBtnEventByPath(item, "ButtonBuy", MonthEvent, XHButtonEventType.UIButton);
                        XHPublicFunction.SetUILabelContentPath(item, "Value/day", "[E5AC8E]连续"+pay.day.ToString()+"天");
                        XHPublicFunction.SetUILabelContentPath(item, "Value/Value", pay.day_gold.ToString());
                        // Both the buy button and the whole item open the monthly purchase.
                        XHPublicFunction.AddBtnEvent(item.gameObject, MonthEvent, XHButtonEventType.UIButton);
                    }
                    else
                    {
                        XHPublicFunction.SetUISpriteContentPath(item, "type", "yuanbaoMuch", true);
                        XHPublicFunction.SetUILabelContentPath(item, "Value/Value", pay.free_gold.ToString());
                        XHPublicFunction.AddBtnEventByPath(item, "ButtonBuy", PayEvent, XHButtonEventType.UIButton);
                        Transform desc = item.Find("Value/desc");
                        if (desc != null)
                        {
                            desc.gameObject.SetActive(false);
                        }
                        desc = item.Find("Value/day");
                        UILabel descLbl = desc.GetComponent<UILabel>();
                        descLbl.pivot = UIWidget.Pivot.Center;
                        descLbl.text = pay.gold.ToString() + pay.remarks;
                        desc.localPosition = new Vector3(0, desc.localPosition.y, 0);
                        desc = item.Find("TitleDouble");
                        // The TitleDouble badge appears only while isFirst is 0.
                        if (isFirst == 0 && desc != null)
                        {
                            desc.gameObject.SetActive(true);
                        }
                        XHPublicFunction.AddBtnEvent(item.gameObject, PayEvent, XHButtonEventType.UIButton);
                    }
                    // The item is renamed to the pay id, which LoadPaySDKUI passes on through
                    // nowClickItem.name.
                    item.name = pay.id.ToString();
                    XHPublicFunction.SetUILabelContentPath(item, "Price/Num", pay.rmb.ToString());
                    XHPublicFunction.SetUILabelContentPath(item, "Title", pay.name.ToString());
                    break;
                }
            }
        }
    }


    /// <summary>
    /// 月卡模式
    /// </summary>
    private void MonthEvent()
    {
        // Sets type "2" for a monthly card, then reads the amount and price back from the clicked
        // item's labels. For a monthly card the amount is day_gold.
        payType = "2";
        nowClickItem = UIButton.current.transform;
        string count = nowClickItem.Find("Value/Value").GetComponent<UILabel>().text;
        string price = nowClickItem.Find("Price/Num").GetComponent<UILabel>().text;
        LoadPaySDKUI(count, price);
    }


    /// <summary>
    /// 首充Event
    /// </summary>
    private void PayEvent()
    {
        // Sets type "1" for a regular item; the amount read back here is free_gold.
        payType = "1";
        nowClickItem = UIButton.current.transform;
        string count = nowClickItem.Find("Value/Value").GetComponent<UILabel>().text;
        string price = nowClickItem.Find("Price/Num").GetComponent<UILabel>().text;
        LoadPaySDKUI(count, price);
    }


    /// <summary>
    /// 加载充值界面
    /// </summary>
    /// <param name="count">充值数量</param>
    /// <param name="price">充值价格</param>
    private void LoadPaySDKUI(string count, string price)
    {
        LoaderInfo.CallBack callBack = delegate(Object target)
        {
            // Creates the SDK panel under the scene panel manager and passes it the amount, price,
            // type and pay id.
            GameObject payPanel = XHPublicFunction.CreateObjReture(XHScenePanelManager.instance.transform, target as GameObject, Vector3.zero, "XHPaySDKPanel");
            XHPaySDKView xhPayPanel = payPanel.GetComponent<XHPaySDKView>();
            if (xhPayPanel != null)
            {
                xhPayPanel.SetBuyCount(count, price, payType,nowClickItem.name);
            }
            // This window is hidden 0.1 seconds later by the coroutine below.
            StartCoroutine(WaitGameObjFalse()); 
        };
        TFResources.LoadUIPrefabs("XHUI/XHPaySDK_ui", callBack,true);
    }

    IEnumerator WaitGameObjFalse()
    {
        yield return new WaitForSeconds(0.1f);
        base.gameObject.SetActive(false);
    }
    #endregion

    #region VIP特权
    /// <summary>
    /// 初始化VIP特权
    /// </summary>
    private void DroitInit()
    {
        //如果是会员说明返回的同等级
        if (showVipLevel > 0 && showVipLevel <= maxVipLevel)
        {
            // Descriptions are shown only for levels from 1 up to the maximum. The lines for the
            // matching level are joined with newlines; for example, ["a","b"] becomes "a\nb". If
            // no level matches, the text stays empty.
            vipLimit = XHHelpModelCSV.Instance.GetVipLimit(showVipLevel);
            string desc = string.Empty;
            //根据vip等级查找描述
            foreach (KeyValuePair<int, List<string>> kvp in XHVIPLimitTXTDesc.limitDesc)
            {
                if (vipLimit.vip_Level == kvp.Key)
                {
                    int length = kvp.Value.Count;
                    for (int i = 0; i < length; i++)
                    {
                        if (i == 0)
                        {
                            desc = kvp.Value[i];
                        }
                        else
                        {
                            desc = desc + "\n" + kvp.Value[i];
                        }
                    }
                    break;
                }
            }
            XHPublicFunction.SetUILabelContentPath(droitPanel.transform, "Droit", desc);
        }
        else
        {
            XHPublicFunction.SetUILabelContentPath(droitPanel.transform, "Droit", string.Empty);
        }
        XHPublicFunction.SetUILabelContentPath(droitPanel.transform, "NowVip", "VIP"+showVipLevel.ToString());
        // At or above the maximum, the level is clamped and the right arrow is hidden. For
        // example, with a maximum of 10, stepping right from 9 shows level 10 text, hides the
        // right arrow and labels the left arrow VIP9.
        if (showVipLevel >= maxVipLevel)
        {
            showVipLevel = maxVipLevel;
            vipRight.gameObject.SetActive(false);
        }
        else
        {
            vipRight.gameObject.SetActive(true);
            XHPublicFunction.SetUILabelContentPath(vipRight, "Vip",  "VIP" + (showVipLevel + 1).ToString());
        }
        // At 1 or below, the level is clamped to 1 and the left arrow is hidden. Because the
        // labels were already set above, the clamped value only matters for the next step.
        if (showVipLevel <= 1)
        {
            showVipLevel = 1;
            vipLeft.gameObject.SetActive(false);
        }
        else
        {
            vipLeft.gameObject.SetActive(true);
            XHPublicFunction.SetUILabelContentPath(vipLeft, "Vip", "VIP" + (showVipLevel - 1).ToString());
        }
    }
    #endregion

    #region 界面切换
    /// <summary>
    /// 充值列表界面
    /// </summary>
    private void PayChangePanel(GameObject obj)
    {
        payPanel.SetActive(true);
        // The recharge grid is built only the first time this page is opened.
        if (gridUIPane == null)
        {
            PayInit();
        }
        droitPanel.SetActive(false);
        btnPay.SetActive(false);
        btnDroit.SetActive(true);
        titleSprite.spriteName = "chongzhi";
        titleSprite.MakePixelPerfect();
    }

    /// <summary>
    /// Vip特权界面
    /// </summary>
    private void DroitChangePanel(GameObject obj)
    {
        // Resets the pay grid scroll position once PayInit has set gridUIPane and panel.
        if (gridUIPane != null)
        {
            // Resets the recharge grid's scroll position, but only after PayInit has set
            // gridUIPane and panel.
            XHWindowPanelFunction.PanelReset(new Vector3(5f, 0f, 0f), gridUIPane, panel);
        }
        droitPanel.SetActive(true);
        payPanel.SetActive(false);
        btnDroit.SetActive(false);
        btnPay.SetActive(true);
        // Each time the privilege page opens, it starts again from the player's own level.
        showVipLevel = vipLevel;
        titleSprite.spriteName = "tequan";
        titleSprite.MakePixelPerfect();
        DroitInit();
    }
    #endregion

    #region Vip特权界面切换
    /// <summary>
    /// 切换上一个Vip权限界面
    /// </summary>
    private void ChangeNextVip(GameObject obj)
    {
        // Steps down one level; DroitInit hides the left arrow at level 1, so it cannot go lower.
        showVipLevel--;
        DroitInit();
    }

    /// <summary>
    /// 切换下一个Vip权限支持
    /// </summary>
    private void ChangeBeforeVip(GameObject obj)
    {
        // Steps up one level; DroitInit hides the right arrow at the maximum.
        showVipLevel++;
        DroitInit();
    }

    #endregion
}
