/*
 * Runs the shop screen in one of two modes, arena shop or an alternate shop, chosen in
 * LoadGridFinsh from XHFixedConstFunction.Insatnce.isArenaShop; the isArana flag then picks the
 * CSV goods list, the title sprite and the server request keys (act10/act_101xx or
 * act14/act_141xx). Once the grid has loaded, GetShopData filters the CSV goods by the server's
 * current ids and FillGridElement fills the grid rows, matching each row to a shop entry by
 * position. A purchase goes BuyEvent → input window (captured by InputMesg through
 * openWindowFinsh) → InputDialogHandle sends the request → ReceiveBuyMesg marks the row as bought.
 * A refresh goes UpdateShopGoods → confirmation dialog (OpenBuyDialog) → BuyReceieve sends the
 * request → ReceieveUpdateShopGoods reloads the data and refills the rows. The selected entry
 * (arenaShop), the clicked row (nowClickItem) and the open dialogs (inputTarget, buyDialogTarget)
 * are shared across these callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
///  竞技场商店
/// </summary>
public class XHArenaShopView : XHArrangeBase
{
    /// <summary>
    /// Input window received through openWindowFinsh in InputMesg; InputDialogHandle sends a
    /// purchase only while it is set, and ReceiveBuyMesg destroys it on success.
    /// </summary>
    GameObject inputTarget;

    /// <summary>
    /// Goods on sale, in CSV order; FillGridElement pairs shopList[i] with itemList[i].
    /// </summary>
    List<XHArenaShop> shopList = new List<XHArenaShop>();
    /// <summary>
    /// Entry chosen by the last click, set by GetArenaShop; InputDialogHandle sends its id. If the
    /// lookup finds no match, the previous entry stays.
    /// </summary>
    XHArenaShop arenaShop = new XHArenaShop();

    XHTimeLabel mediumTimeScr;
    UILabel timeLabel;
    UILabel propNumber;

    /// <summary>
    /// Stays true unless LoadGridFinsh finds isArenaShop false.
    /// </summary>
    bool isArana = true;

    /// <summary>
    /// Ids of goods already bought, replaced on every GetShopData call and checked per row in
    /// FillGridElement.
    /// </summary>
    List<int> hasBuyShop = new List<int>();

    /// <summary>
    /// Refresh confirmation dialog set by OpenBuyDialog; DestroyBuyDialog removes it.
    /// </summary>
    Transform buyDialogTarget; 

    void Start()
    {
        XHScenePanelManager.instance.AddTitleTarget(gameObject);

        gridPath = "XHUI/Arena/ItemArenaShop";
        panelDepth = 4;
        panelPath = "PanelType/OnePanel";

        timeLabel = transform.Find("Times").GetComponent<UILabel>();
        // The countdown component lives on the same object as the Times label.
        mediumTimeScr = timeLabel.GetComponent<XHTimeLabel>();

        propNumber = transform.Find("Prop/Value").GetComponent<UILabel>();

        SetPanelBtnEvent();
        LoadUIElement();
    }

    #region 功能函数

    protected override void SetPanelBtnEvent()
    {
        // Passing true also collects buttons on inactive children.
        btnBaseS = gameObject.GetComponentsInChildren<UIButton>(true);

        for (int i = 0, len = btnBaseS.Length; i < len; i++)
        {
            // Only buttons named BtnClose and BtnUpdate get handlers. BtnUpdate opens the
            // confirmation dialog and does not refresh directly.
            switch (btnBaseS[i].name)
            {
                case "BtnClose":
                    uiButtDict.Add(btnBaseS[i], CloseWindow);
                    break;
                case "BtnUpdate":
                    uiButtDict.Add(btnBaseS[i], UpdateShopGoods);
                    break;
            }
        }

        XHDelegateListen.AddBtnEventByUIButton(uiButtDict, XHUIButtonEvent, gameObject.name);
    }

    protected override void LoadGridFinsh()
    {
        // For the alternate shop, clear isArana before anything reads it, hide the QianLiZou view
        // after a short delay, and swap the currency icon.
        if (!XHFixedConstFunction.Insatnce.isArenaShop)
        {
            isArana = false;

            if (XHQianLiZouView.Insatnce != null)
            {
                StartCoroutine(WaitQianLiZou());
            }

            XHPublicFunction.SetUISpriteContentPath(transform, "Prop/Icon", "mabi", true);
        }

        gameTargetPanel.alpha = 1;

        if (isArana)
        {
            PanelAlphaFinsh(true, "jing_ji_chang_shang_dian");
        }
        else 
        {
            PanelAlphaFinsh(true, "shang_dian");
        }

        // The countdown starts only when time remains. When it ends, UpdateTimeEndEvent opens the
        // refresh dialog.
        if (XHArenaDataManager.Instance._times > 0)
        {
            mediumTimeScr.endTimeEvent += UpdateTimeEndEvent;
            mediumTimeScr.PerformTimes(XHArenaDataManager.Instance._times, XHPublicTimeFunction.XHTimeType.Hours);
        }

        // Order matters: GetShopData sets totalCount, ArrangeElement copies it into the layout
        // before CreateGridPanel builds the rows, and FillGridElement then indexes shopList by row
        // position.
        GetShopData();
        ArrangeElement();
        CreateGridPanel();
        FillGridElement();

        arrangeScripte.SlidingGridFalse();

        UpdatePropNumber();
    }

    void UpdatePropNumber() 
    {
        // A negative value is clamped to 0 in the shared data manager itself, not only in the
        // label.
        if (XHArenaDataManager.Instance._exploit < 0)
        {
            XHArenaDataManager.Instance._exploit = 0;
        }

        propNumber.text = XHArenaDataManager.Instance._exploit.ToString();
    }

    IEnumerator WaitQianLiZou()
    {
        // Waits 0.2 seconds before hiding the view.
        yield return new WaitForSeconds(0.2f);

        XHQianLiZouView.Insatnce.gameObject.SetActive(false);
    }


    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Closing this view shows the arena main view again.
        if (XHArenaMainView.Instance != null)
        {
            XHArenaMainView.Instance.gameObject.SetActive(true);   
        }


        // Unsubscribing keeps the countdown from calling into this destroyed view.
        mediumTimeScr.endTimeEvent -= UpdateTimeEndEvent;

        if (XHQianLiZouView.Insatnce != null)
        {
            XHScenePanelManager.instance.BackQianLiZouPanel();
        }
    }

    void UpdateTimeEndEvent(GameObject obj) 
    {
        // Forces the label to zero, then opens the same refresh confirmation as BtnUpdate.
        timeLabel.text = "00:00:00";
        UpdateShopGoods(obj);
    }

    #endregion
    #region 商店数据

    void GetShopData()
    {
        hasBuyShop = XHArenaDataManager.Instance.GetHasBuyGoodsList();

        List<XHArenaShop> shopAll = XHArenaModelCSV.Instance.GetShopGoodsList(isArana);
        List<int> shopIds = XHArenaDataManager.Instance.GetShopGoodsList();

        shopList.Clear();

        int lenAll = shopAll.Count;
        int len = shopIds.Count;

        // The nested loop keeps CSV order and drops server ids missing from the CSV. For example,
        // CSV ids [5,7,9] and server ids [9,5] give shopList [5,9].
        for (int i = 0; i < lenAll; i++)
        {
            for (int j = 0; j < len; j++)
            {
                if (shopAll[i].id == shopIds[j])
                {
                    shopList.Add(shopAll[i]);
                    break;
                }
            }
        }

        totalCount = shopList.Count;
    }

    /// <summary>
    /// 设置布局
    /// </summary>
    protected override void ArrangeElement()
    {
        // A 3-line by 2-column vertical layout starting at (-224,144), clipped to 900×440.
        arrange.line = 3;
        arrange.column = 2;
        arrange.startPos = new Vector3(-224f, 144f, 0f);
        arrange.columDis = 453;
        arrange.lineDis = 145;
        arrange.isVertical = true;
        arrange.clipSize = new Vector2(900f, 440f);

        arrange.totalCount = totalCount;
    }

    /// <summary>
    /// Linear search by id. With no match, arenaShop is left unchanged.
    /// </summary>
    void GetArenaShop(int id) 
    {
        int lenAll = shopList.Count;

        for (int j = 0; j < lenAll; j++)
        {
            if (shopList[j].id == id)
            {
                arenaShop = shopList[j];
                break;
            }
        }
    }

    #endregion

    #region 填充网格数据

    void FillGridElement()
    {
        // The loop runs over the row count, so shopList needs at least as many entries as
        // itemList.
        int len = itemList.Count;

        Transform icon = null;
        Transform tf = null;

        for (int i = 0; i < len; i++)
        {
            tf = itemList[i];
            XHArenaShop tempShop = shopList[i];

            icon = tf.Find("Icon");

            // The row is named after the shop id, and BuyEvent reads it back with int.Parse to
            // find the entry.
            tf.name = tempShop.id.ToString();

            // Types 21 and 120 take the hero branch: 21 loads a hero and 120 a master before the
            // name is set.
            if (tempShop.item_type != 21 && tempShop.item_type != 120)
            {
                XHItemAttribute item = XHBackPackXMLDataManage.Instance.GetItemXmlByID(tempShop.item_type, tempShop.item_Id); ;

                XHUIFillFunction.FilleElement(item.itemSingle, icon, null);

                XHPublicFunction.SetUILabelContentPath(icon, "Name", XHWordTextDesc.Instance.GetNameRGB(item.itemSingle.color, item.itemSingle.name, item.itemSingle.typeId));
            }
            else 
            {
                XHHeroXMLAttribute hero = null;

                if (tempShop.item_type == 21)
                {
                    hero = XHHeroXMLDataManage.Instance.GetHeroDataByHeroID(tempShop.item_Id);
                    XHUIFillFunction.HeroBasicElement(icon, hero, 21);
                }
                else if (tempShop.item_type == 120)
                {
                    hero = XHMasterXmlDataManage.Instance.GetMasterDataById(tempShop.item_Id);
                    XHUIFillFunction.HeroBasicElement(icon, hero, 120);
                }

                // Heroes and masters both pass type 21 when their name colour is built.
                XHPublicFunction.SetUILabelContentPath(icon, "Name", XHWordTextDesc.Instance.GetNameRGB(hero.heroColor, hero.heroName, 21));
            }
            
            XHUIFillFunction.SetCostSprite(tf, tempShop.cost_item_type);

            XHPublicFunction.SetUILabelContentPath(tf, "Value", XHWordTextDesc.Instance.yellowRGB + tempShop.cost_item_num.ToString());
            XHPublicFunction.SetUILabelContentPath(tf, "Icon/Number", tempShop.item_num.ToString());

            // Bought rows get HasBuy and the others get BuyEvent. onClick is cleared first because
            // the same rows are refilled after a refresh.
            if (hasBuyShop.Contains(tempShop.id))
            {
                SetHasBuy(tf);
            }
            else 
            {
                UIButton btn = tf.GetComponent<UIButton>();
                btn.onClick.Clear();
                EventDelegate.Add(btn.onClick, BuyEvent);
            }
        }
    }

    /// <summary>
    /// 刷新
    /// </summary>
    void BuyReceieve()
    {
        if (isArana)
        {
            // The confirmation dialog is destroyed right after the request is sent, without
            // waiting for the reply.
            XHServerCommData.UnifiedPanelRequest("act10", "act_10101", ReceieveUpdateShopGoods);
        }
        else 
        {
            XHServerCommData.UnifiedPanelRequest("act14", "act_14101", ReceieveUpdateShopGoods);
        }

        DestroyBuyDialog();
    }

    void UpdateShopGoods(GameObject obj)
    {
        // Subscribes before loading so OpenBuyDialog receives the new dialog. OpenBuyDialog
        // unsubscribes on its first call.
        XHDelegateListen.openWindowFinsh += OpenBuyDialog;
        XHUIViewPublicFunction.GetLoadUIPanel("XHUI/SmallDialog/BuyDialogPanel", "XHBuyDialogPanel");
    }

    #endregion

    #region 购买刷新物品

    void OpenBuyDialog(GameObject obj) 
    {
        XHDelegateListen.openWindowFinsh -= OpenBuyDialog;
        buyDialogTarget = obj.transform;

        // OK sends the refresh request; Cancel and the background collider just close the dialog.
        XHPublicFunction.AddBtnEventByPath(buyDialogTarget, "ButtonOk", BuyReceieve, XHButtonEventType.UIButton);
        XHPublicFunction.AddBtnEventByPath(buyDialogTarget, "ButtonCanel", DestroyBuyDialog, XHButtonEventType.UIButton);
        XHPublicFunction.AddBtnEventByPath(buyDialogTarget, "BoxCollider", DestroyBuyDialog, XHButtonEventType.UIButton);

        // Shows the refresh price from the data manager.
        XHPublicFunction.SetUILabelContentPath(buyDialogTarget, "Value", XHArenaDataManager.Instance._buyResetPrice.ToString());
    }

    void DestroyBuyDialog() 
    {
        Destroy(buyDialogTarget.gameObject);
    }

    void ReceieveUpdateShopGoods(string mesg)
    {
        // On success, parse the new goods, restart the countdown when time remains, then rebuild
        // shopList and refill the existing rows.
        if (ReceieveResult(mesg, XHServerModel.Null))
        {
            XHParsJsonData.ParseArenaShopData(mesg, false, isArana);

            if (XHArenaDataManager.Instance._times > 0)
            {
                mediumTimeScr.PerformTimes(XHArenaDataManager.Instance._times, XHPublicTimeFunction.XHTimeType.Hours);
            }

            GetShopData();
            FillGridElement();
        }
    }

    #endregion


    #region 购买
    /// <summary>
    /// 购买事件
    /// </summary>
    void BuyEvent()
    {
        UIButton btn = UIButton.current;

        // Kept so ReceiveBuyMesg can mark this row once the server confirms.
        nowClickItem = btn.transform;

        // Subscribes before InputWindow opens the dialog, so InputMesg receives it.
        XHDelegateListen.openWindowFinsh += InputMesg;

        GetArenaShop(int.Parse(btn.name));

        XHItemAttribute item = null;

        // Types 21 and 120 are converted from hero and master data; every other type, including
        // 81, is looked up as an item.
        if (arenaShop.item_type != 21 && arenaShop.item_type != 120)
        {
            item = XHBackPackXMLDataManage.Instance.GetItemXmlByID(arenaShop.item_type, arenaShop.item_Id);
        }
        else 
        {
            XHHeroXMLAttribute hero = arenaShop.item_type == 21 ? XHHeroXMLDataManage.Instance.GetHeroDataByHeroId(arenaShop.item_Id) : XHMasterXmlDataManage.Instance.GetMasterDataById(arenaShop.item_Id);
            item = XHClassConversion.HeroConverItemAttribute(hero);
        }

        // Count, price and cost type are overwritten from the shop entry, so the dialog shows the
        // shop's terms rather than the item's defaults.
        item.itemSingle.count = arenaShop.item_num;
        item.itemPrice = arenaShop.cost_item_num;
        item.costTypeId = arenaShop.cost_item_type;

        XHUIViewPublicFunction.InputWindow(transform, InputDialogHandle, InputDialogBtnEvent, item, XHInputType.Exchange);
    }

    /// <summary>
    /// 输入窗口
    /// </summary>
    /// <param name="obj"></param>
    void InputMesg(GameObject obj)
    {
        inputTarget = obj;

        if (inputTarget != null)
        {
            XHInputDialog dialog = inputTarget.GetComponent<XHInputDialog>();

            if (dialog != null)
            {
                // The quantity is not editable and is set to its maximum; the Single child is
                // hidden below.
                dialog.isInput = false;
                dialog.SetNumberMax();
            }
        }

        Transform tf = inputTarget.transform.Find("Single");
        tf.gameObject.SetActive(false);

        XHDelegateListen.openWindowFinsh -= InputMesg;
    }



    void InputDialogHandle(GameObject obj)
    {
        if (inputTarget != null)
        {
            // Both modes send siId; only the action key and channel differ.
            Dictionary<string, object> dataDic = new Dictionary<string, object>();

            if (isArana)
            {
                dataDic.Add("siId", arenaShop.id);
                dataDic.Add("action", "act_10102");

                // The reply handler is registered before the request is sent.
                ValteTra.RegisterReceiveEvent("act_10102", ReceiveBuyMesg);
                ValteTra.SendData("act10", dataDic);
            }
            else 
            {
                dataDic.Add("siId", arenaShop.id);
                dataDic.Add("action", "act_14102");

                ValteTra.RegisterReceiveEvent("act_14102", ReceiveBuyMesg);
                ValteTra.SendData("act14", dataDic);
            }  
        }
    }

    public void InputDialogBtnEvent()
    {
        UIButton btn = UIButton.current;
        // Forwards the click to the handlers registered under the input window's name.
        XHDelegateListen.PerformUIPanelBtnEvent(inputTarget.name, btn);
    }

    void ReceiveBuyMesg(string mesg)
    {
        // On success, apply the purchase, refresh the currency label, close the input window, show
        // a toast, then switch the clicked row to bought.
        if (ReceieveResult(mesg, XHServerModel.ArenaShopBuy))
        {
            XHParsJsonData.ParseArenaShopBuyData(mesg, isArana);
            UpdatePropNumber();
            Destroy(inputTarget);

            XHUIViewPublicFunction.LoadRemind("恭喜你，购买成功");
            
            SetHasBuy(nowClickItem);
        }
    }

    void SetHasBuy(Transform root)
    {
        UIButton btn = root.GetComponent<UIButton>();

        btn.onClick.Clear();
        EventDelegate.Add(btn.onClick, HasBuy);

        UILabel label = root.Find("Value").GetComponent<UILabel>();

        // The bracketed hex prefix is an NGUI colour tag for the label text.
        label.text = "[DFCF94]已购买";
        label.fontSize = 30;
    }

    void HasBuy()
    {
        XHUIViewPublicFunction.LoadRemind("已买过");
    }

    #endregion
}
