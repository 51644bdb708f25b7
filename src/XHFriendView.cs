/*
 * Drives the friends screen: on load it builds a grid of friend rows, and each tab switch resizes
 * the grid, then rebuilds it or reuses it and fills the rows from XHFriendDataManager lists. Row
 * buttons and panel buttons record the target row and uid, set serverModel to the kind of request,
 * and send an act3 message through ValteTra. The reply handler then reads serverModel to decide
 * how to parse the reply and which rows and counters to update. serverModel, friendUId,
 * requestType and nowClickItem are shared fields, so each reply is read using the values set by
 * the most recent click.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Friends screen with four tabs, keyed by btnTypeStr: BtnOne friends, BtnTwo suggested players,
/// BtnThree incoming requests, BtnFour block list. Server replies arrive through ValteTra
/// callbacks, and serverModel records which request is in flight.
/// </summary>
public class XHFriendView : XHArrangeFunctionBase
{
    /// <summary>
    /// 好友界面初始化位置
    /// </summary>
    private Vector3 startPos;
    /// <summary>
    /// 好友界面裁剪的范围大小
    /// </summary>
    private Vector2 clip;

    /// <summary>
    /// Search box on the suggested-players tab; RequestRecommend sends its text as reqName and
    /// refuses to send while it is empty.
    /// </summary>
    private UIInput inputFindFriend;


    /// <summary>
    /// Sent as the "type" parameter for accept (1) or refuse (2); Receieve updates the friend tab
    /// only when it is 1.
    /// </summary>
    private int requestType;
    /// <summary>
    /// Uid of the row last acted on, read back from the name of that row's XHMark; Request sends it
    /// as reqUid, and Receieve and CreateFriendChat reuse it once the reply arrives.
    /// </summary>
    private string friendUId;

    /// <summary>
    /// Data for the active tab; rows are paired with its entries by index.
    /// </summary>
    List<XHFriend> friendList = new List<XHFriend>();

    /// <summary>
    /// Result of JudgeCreate for the tab just selected: true means the rows are new and must be
    /// filled, false means existing rows are only collected.
    /// </summary>
    private bool isCreatePanel;

    /// <summary>
    /// Kind of request last sent; Receieve and the other reply handlers pass it to ReceieveResult
    /// and branch on it, so it must be set before each send.
    /// </summary>
    XHServerModel serverModel = XHServerModel.FriendAdd;

    /// <summary>
    /// 已经拥有好友的量
    /// </summary>
    private int haveFriend;
    /// <summary>
    /// Cached after the first load so later chats open without loading the prefab again.
    /// </summary>
    private GameObject friendChatPrefab;

    private UILabel limitLabel;

    /// <summary>
    /// Limit record whose value is the maximum shown after the slash in limitLabel.
    /// </summary>
    private XHLimit limitFriend;

    /// <summary>
    /// Every UIDragScrollView under the current GridPanel, inactive ones included; GetTypeItemList
    /// builds itemList from it.
    /// </summary>
    private UIDragScrollView[] dragScroll;

    protected override void Start()
    {
        base.Start();
        // Row prefab path, assigned before LoadUIElement runs so the element loading can use it.
        gridPath = "XHUI/Public/ItemFirend";
        limitLabel = transform.Find("BtnType/BtnOne/limit").GetComponent<UILabel>();
        limitFriend = XHHelpModelCSV.Instance.GetGameLimit(43);
        LoadUIElement();
    }

    /// <summary>
    /// Builds the first tab: it shows the panel, sets the tall layout, sizes the grid by the friend
    /// count, then creates and fills the grid and updates the limit label. ArrangeElement runs
    /// before CreateGridPanel so arrange already holds startPos, clip and totalCount when the grid
    /// is created.
    /// </summary>
    protected override void LoadGridFinsh()
    {
        gameTargetPanel.alpha = 1;
        PanelAlphaFinsh(true, string.Empty);
        panelPath = "PanelType/OnePanel";
        startPos = new Vector3(4f, 170f, 0);
        clip = new Vector2(860f, 436f);
        // Evaluates to (0, -8, 0), the same offset that tabs one and four use in TypeItemBtn.
        panelPos = new Vector3(0, 173f - 181.0f, 0f);
        panelDepth = 4;

        inputFindFriend = transform.Find("PanelType/TwoPanel/ChatInput").GetComponent<UIInput>();
        totalCount = XHFriendDataManager.Instance.friendCount;
        ArrangeElement();
        CreateGridPanel();

        FillItem();
        SetLimit();
    }


    /// <summary>
    /// Copies friendCount into haveFriend and shows it as count/limit after the bracketed prefix.
    /// For example, 12 friends with a limit value of 50 displays 12/50.
    /// </summary>
    private void SetLimit()
    {
        haveFriend = XHFriendDataManager.Instance.friendCount;
        limitLabel.text = "[928887]" + haveFriend + "/" + limitFriend.value;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Clears the cached friend data so the next opening starts from empty lists and counts.
        XHFriendDataManager.Instance.Clear();
        XHScenePanelManager.instance.SetMainScenePanelEnabel(true);
    }

    /// <summary>
    /// Rebuilds uiButtDict from the base's button array, binding only four named panel buttons and
    /// leaving the others unbound. Accept and refuse share BlackFromFriend, which tells them apart
    /// by the button name.
    /// </summary>
    protected override void SetPanelBtnEvent()
    {
        base.SetPanelBtnEvent();
        // Clearing after the base call drops any entries already in the dictionary, so only the
        // bindings below get registered.
        uiButtDict.Clear();
        int length = btnBaseS.Length;
        for (int i = 0; i < length; i++)
        {
            switch (btnBaseS[i].name)
            {
                case "ButtonFind":
                    uiButtDict.Add(btnBaseS[i], new XHDelegateListen.UIPanelBtnHandle(RequestRecommend));
                    break;
                case "ButtonUpdate":
                    uiButtDict.Add(btnBaseS[i], new XHDelegateListen.UIPanelBtnHandle(RequestUpdate));
                    break;
                case "ButtonAccept":
                case "ButtonRefused":
                    uiButtDict.Add(btnBaseS[i], new XHDelegateListen.UIPanelBtnHandle(BlackFromFriend));
                    break;
                default:
                    break;
            }
        }
        XHDelegateListen.AddBtnEventByUIButton(uiButtDict, XHUIButtonEvent, gameObject.name);
    }

    /// <summary>
    /// Set after the suggested tab first sends a refresh, so later visits to that tab don't request
    /// the list again.
    /// </summary>
    private bool isFrend = false;

    /// <summary>
    /// After the base handles the click, and only when the tab actually changed (isChange), applies
    /// the new tab's geometry. The block list tab is filled from the server reply in ReceieveBlack.
    /// Every other tab either fills a newly built grid or collects the rows already present.
    /// </summary>
    protected override void TypeItemBtn(GameObject obj)
    {
        base.TypeItemBtn(obj);
        if (isChange)
        {
            switch (btnTypeStr)
            {
                case "BtnOne":
                case "BtnFour":
                    startPos = new Vector3(4f, 170f, 0);
                    clip = new Vector2(860f, 436f);
                    panelPos = new Vector3(0, 173f - 181.0f, 0f);
                    break;
                case "BtnTwo":
                case "BtnThree":
                    startPos = new Vector3(4f, 120f, 0);
                    clip = new Vector2(850f, 330f);
                    panelPos = new Vector3(0, 53f, 0f);
                    // The first visit to the suggested tab also sends the act_3011 refresh; its
                    // reply rebuilds this tab through UpdateRecommendFriend.
                    if (btnTypeStr == "BtnTwo" && !isFrend)
                    {
                        RequestUpdate(gameObject);
                        isFrend = true;
                    }
                    break;
            }
            // Pushes the new geometry into arrange before the grid is rebuilt or reused.
            arrange.startPos = startPos;
            arrange.clipSize = clip;

            if (btnTypeStr == "BtnFour") //黑名单不改变界面
            {
                RequestBlack();
            }
            else
            {
                // When a new grid is reported its rows are blank and must be filled; otherwise
                // GetTypeItemList only collects the existing rows into itemList.
                isCreatePanel = JudgeCreate();

                PerformGridPanel();
                if (isCreatePanel)
                {
                    FillItem();
                }
                else
                {
                    GetTypeItemList();
                }

            }
        }
    }

    /// <summary>
    /// Sets totalCount from the counter that matches the active tab; an unrecognised tab leaves
    /// totalCount unchanged.
    /// </summary>
    protected override void GetShopData()
    {
        switch (btnTypeStr)
        {
            case "BtnOne":
                totalCount = XHFriendDataManager.Instance.friendCount;
                break;
            case "BtnTwo":
                totalCount = XHFriendDataManager.Instance.recommendFriendCount;
                break;
            case "BtnThree":
                totalCount = XHFriendDataManager.Instance.requestCount;
                break;
            case "BtnFour":
                totalCount = XHFriendDataManager.Instance.blackCount;
                break;
        }
    }

    /// <summary>
    /// Configures a vertical, single-column layout with rows 110 units apart, built from the
    /// current startPos, clip and totalCount. Those fields must therefore be set before this is
    /// called.
    /// </summary>
    protected override void ArrangeElement()
    {
        arrange.line = 4;
        arrange.column = 1;
        arrange.startPos = startPos;
        arrange.columDis = 113;
        arrange.lineDis = 110;
        arrange.isVertical = true;
        arrange.clipSize = clip;
        arrange.totalCount = totalCount;
    }

    /// <summary>
    /// Rebuilds itemList from the drag-scroll objects under the current panel's GridPanel and skips
    /// Page_0, the page object that holds the rows (ReceieveBlack creates rows inside it). If there
    /// is no GridPanel, itemList ends up empty.
    /// </summary>
    private void GetTypeItemList()
    {
        itemList.Clear();
        Transform t = transform.Find(panelPath + "/GridPanel");
        if (t != null)
        {
            dragScroll = t.gameObject.GetComponentsInChildren<UIDragScrollView>(true);
            int count = dragScroll.Length;
            for (int i = 0; i < count; i++)
            {
                if (dragScroll[i].name != "Page_0")
                {
                    itemList.Add(dragScroll[i].transform);
                }
            }
        }
    }

    /// <summary>
    /// Picks the data list for the active tab and then fills the rows; an unrecognised tab keeps
    /// the previous friendList.
    /// </summary>
    private void FillItem()
    {
        switch (btnTypeStr)
        {
            case "BtnOne":
                friendList = XHFriendDataManager.Instance.GetFriendList();
                break;
            case "BtnTwo":
                friendList = XHFriendDataManager.Instance.GetRecommendFriendList();
                break;
            case "BtnThree":
                friendList = XHFriendDataManager.Instance.GetRequestFriendList();
                break;
            case "BtnFour":
                friendList = XHFriendDataManager.Instance.GetBlackFriendList();
                break;
        }

        FillElement();
    }

    /// <summary>
    /// The inner loop pairs row i with entry i, so only the first min(rows, entries) rows are
    /// filled. For example, 4 rows and 3 friends fill rows 0 to 2 and leave row 3 as it was.
    /// </summary>
    private void FillElement()
    {
        GetTypeItemList();

        int length = itemList.Count;
        int friendCount = friendList.Count;
        for (int i = 0; i < length; i++)
        {
            for (int j = 0; j < friendCount; j++)
            {
                if (i == j)
                {
                    FillInfo(itemList[i], friendList[j], i);
                    FillButton(itemList[i], friendList[j]);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Writes the name, an offline or online tag with the level, and the VIP value into child
    /// labels; a state of 0 gives the offline tag and any other value gives the online tag.
    /// </summary>
    private void FillInfo(Transform item, XHFriend friend, int index)
    {
        XHPublicFunction.SetUILabelContentPath(item, "Name", friend.name);
        if (friend.state == 0)
        {
            XHPublicFunction.SetUILabelContentPath(item, "LVState", "[离线] LV" + friend.level);
        }
        else
        {
            XHPublicFunction.SetUILabelContentPath(item, "LVState", "[在线] LV" + friend.level);
        }
        XHPublicFunction.SetUILabelContentPath(item, "VIP", friend.vip.ToString());
    }

    /// <summary>
    /// Tags the row with the friend's uid, then finds ButtonOne and ButtonTwo and, depending on
    /// btnTypeStr, relabels them and attaches handlers. Tab one gets chat and delete, tab two gets
    /// add with ButtonOne hidden, tab three gets accept and refuse, and tab four gets remove with
    /// ButtonOne hidden.
    /// </summary>
    private void FillButton(Transform item, XHFriend friend)
    {
        UIButton[] uiButtons = item.GetComponentsInChildren<UIButton>(true);
        XHMark[] tagetIDs = item.GetComponentsInChildren<XHMark>(true);
        // The uid travels in the first XHMark's GameObject name; Parameter and ReceieveChat
        // recover it with GetComponentInChildren<XHMark>().name.
        tagetIDs[0].name = friend.uid.ToString();

        UIButton buttonOne = null;
        UIButton buttonTwo = null;
        for (int i = 0; i < uiButtons.Length; i++)
        {
            if (uiButtons[i].name == "ButtonOne")
            {
                buttonOne = uiButtons[i];
            }
            else if (uiButtons[i].name == "ButtonTwo")
            {
                buttonTwo = uiButtons[i];
            }
        }

        UILabel[] buttonLabel = null;

        switch (btnTypeStr)
        {
            case "BtnOne":
                XHPublicFunction.AddBtnEvent(buttonOne.gameObject, new EventDelegate.Callback(ReceieveChat));
                XHPublicFunction.AddBtnEvent(buttonTwo.gameObject, new EventDelegate.Callback(ReceieveFriendDele));
                break;
            case "BtnTwo":
                buttonOne.gameObject.SetActive(false);
                buttonLabel = buttonTwo.GetComponentsInChildren<UILabel>(true);
                buttonLabel[0].text = "加为好友";
                XHPublicFunction.AddBtnEvent(buttonTwo.gameObject, new EventDelegate.Callback(ReceieveAddFriend));
                break;
            case "BtnThree":                
                buttonLabel = buttonOne.GetComponentsInChildren<UILabel>(true);
                buttonLabel[0].text = "接受";
                buttonLabel = buttonTwo.GetComponentsInChildren<UILabel>(true);
                buttonLabel[0].text = "拒绝";
                XHPublicFunction.AddBtnEvent(buttonOne.gameObject, new EventDelegate.Callback(ReceieveAccept));
                XHPublicFunction.AddBtnEvent(buttonTwo.gameObject, new EventDelegate.Callback(ReceieveRefused));
                break;
            case "BtnFour":
                if (buttonOne != null)
                {
                    buttonOne.gameObject.SetActive(false);
                }
                buttonLabel = buttonTwo.GetComponentsInChildren<UILabel>(true);
                buttonLabel[0].text = "删除";
                XHPublicFunction.AddBtnEvent(buttonTwo.gameObject, new EventDelegate.Callback(ReceieveBlackDele));
                break;
        }
    }

    /// <summary>
    /// 黑名单 
    /// </summary>
    /// <param name="obj"></param>
    private void BlackFromFriend(GameObject obj)
    {
        if (obj.name == "ButtonAccept")
        {
            requestType = 1;
        }
        else
        {
            requestType = 2;
        }

        serverModel = XHServerModel.FriendAWithRequest;
        if (itemList.Count > 0)
        {
            Parameter(itemList[0], "act_3008");
        }
        else
        {
            XHUIViewPublicFunction.LoadRemind("没有好友请求信息");
        }
    }

    /// <summary>
    /// Looks up a player by the typed name on the selected server; the reply goes to
    /// ReceieveRecommend.
    /// </summary>
    private void RequestRecommend(GameObject obj)
    {
        if (string.IsNullOrEmpty(inputFindFriend.value))
        {
            XHUIViewPublicFunction.LoadRemind("请输入");
        }
        else
        {
            serverModel = XHServerModel.FriendFind;
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary.Add("action", "act_3006");
            dictionary.Add("serverId", Singleton<TcpPlayerData>.instance.selectServerId);
            dictionary.Add("reqName", inputFindFriend.value);
            ValteTra.RegisterReceiveEvent("act_3006", ReceieveRecommend);
            ValteTra.SendData("act3", dictionary);
        }
    }

    /// <summary>
    /// On success, discards the suggested tab's rows and grid and builds a one-row grid for the
    /// single result. It then writes into itemList[0], so it depends on CreateGridPanel leaving the
    /// new row in itemList.
    /// </summary>
    private void ReceieveRecommend(string mesg)
    {        
        if (ReceieveResult(mesg, serverModel))
        {
            DestroyRecommend();
            totalCount = 1;
            CreateGridPanel();
            XHFriend friend = XHHelpPareJsonData.ParseSingleFriendData(mesg);
            FillInfo(itemList[0], friend, 0);
            FillButton(itemList[0], friend);
        }
    }

    /// <summary>
    /// Also switches panelPath to the second tab's panel, so later lookups in this class target
    /// that panel. Destroys the rows in itemList and the GridPanel, and does nothing when that
    /// panel has no GridPanel.
    /// </summary>
    private void DestroyRecommend()
    {
        panelPath = "PanelType/TwoPanel";
        Transform trans = transform.Find(panelPath + "/GridPanel");
        if (trans != null)
        {
            int count = itemList.Count;
            for (int i = 0; i < count; i++)
            {
                Destroy(itemList[i].gameObject);
            }
            Destroy(trans.gameObject);
        }
    }

    /// <summary>
    /// 刷新好友推荐列表
    /// </summary>
    /// <param name="obj"></param>
    private void RequestUpdate(GameObject obj)
    {
        serverModel = XHServerModel.FriendGetList;
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("action", "act_3011");
        ValteTra.RegisterReceiveEvent("act_3011", Receieve);
        ValteTra.SendData("act3", dictionary);
    }

    /// <summary>
    /// Rebuilds the suggested tab from scratch with the short layout, then fills the rows by index
    /// like FillElement but without collecting rows first, using the itemList left by
    /// CreateGridPanel. Buttons are configured for whichever tab btnTypeStr names at that moment.
    /// </summary>
    private void UpdateRecommendFriend()
    {
        DestroyRecommend();
        startPos = new Vector3(4f, 120f, 0);
        clip = new Vector2(850f, 330f);
        panelPos = new Vector3(0, 53f, 0f);
        panelDepth = 4;

        totalCount = XHFriendDataManager.Instance.recommendFriendCount;
        ArrangeElement();
        CreateGridPanel();
        friendList = XHFriendDataManager.Instance.GetRecommendFriendList();
        int length = itemList.Count;
        int friendCount = friendList.Count;
        for (int i = 0; i < length; i++)
        {
            for (int j = 0; j < friendCount; j++)
            {
                if (i == j)
                {
                    FillInfo(itemList[i], friendList[j], i);
                    FillButton(itemList[i], friendList[j]);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 聊聊
    /// </summary>
    private void ReceieveChat()
    {
        UIButton button = UIButton.current;
        friendUId = button.transform.parent.GetComponentInChildren<XHMark>().name;
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("action", "act_3009");
        ValteTra.RegisterReceiveEvent("act_3009", ReceieveFriendChat);
        ValteTra.SendData("act3", dictionary);
    }

    /// <summary>
    /// On success, stores the chat data through the parser and then opens the dialog. The first
    /// time, the prefab is loaded and CreateFriendChat runs from the load callback; after that the
    /// cached prefab is used directly.
    /// </summary>
    private void ReceieveFriendChat(string mesg)
    {
        if (ReceieveResult(mesg, serverModel))
        {
            XHHelpPareJsonData.ParseFriendPrivateChat(mesg);

            if (friendChatPrefab == null)
            {
                LoaderInfo.CallBack callBack = delegate(UnityEngine.Object target)
                {
                    friendChatPrefab = target as GameObject;
                    CreateFriendChat();
                };
                TFResources.LoadUIPrefabs("XHUI/SmallDialog/FriendChatUI", callBack);
            }
            else
            {
                CreateFriendChat();
            }

        }
    }
    /// <summary>
    /// Creates the dialog under the shared UI parent and gives it friendUId, the uid of the row
    /// whose chat button was clicked.
    /// </summary>
    private void CreateFriendChat()
    {
        GameObject uiPanel = XHPublicFunction.CreateFirstUIPanel(XHFixedConstFunction.Insatnce.uiParentTarget, friendChatPrefab, Vector3.zero, "XHFriendChatPanel");
        XHFriendChat firendChat = uiPanel.GetComponent<XHFriendChat>();
        firendChat.friendId = friendUId;
    }
    /// <summary>
    /// 请求黑名单数据
    /// </summary>
    private void RequestBlack()
    {
        // The reply goes to ReceieveBlack, which checks against FriendGetBlack directly instead of
        // serverModel.
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("action", "act_3005");
        ValteTra.RegisterReceiveEvent("act_3005", ReceieveBlack);
        ValteTra.SendData("act3", dictionary);
    }

    /// <summary>
    /// Compares blackCount before and after parsing to find how many entries the reply added. If
    /// there is no page yet, it builds the grid sized to the full count; otherwise it appends one
    /// row per added entry below the existing rows. FillItem then refills every row from the block
    /// list.
    /// </summary>
    private void ReceieveBlack(string mesg)
    {
        if (ReceieveResult(mesg, XHServerModel.FriendGetBlack))
        {
            int previousCount = XHFriendDataManager.Instance.blackCount;
            XHHelpPareJsonData.ParseBlackFriendData(mesg);
            int count = XHFriendDataManager.Instance.blackCount;

            Transform pageTarget = transform.Find(panelPath + "/GridPanel/Panel/UIChild/Page_0");
            if (pageTarget == null)
            {
                totalCount = XHFriendDataManager.Instance.blackCount;
                CreateGridPanel();
            }
            else
            {
                GetTypeItemList();
                int listCount = itemList.Count;
                // For example, with 3 rows present and blackCount going from 3 to 5, otherCount is
                // 2 and item_3 and item_4 are created at y 170-330 and 170-440. A count that stays
                // the same or drops creates nothing.
                int otherCount = count - previousCount;
                for (int i = 0; i < otherCount; i++)
                {
                    // Each new row is placed one line below the one before it.
                    Vector3 pos = new Vector3(startPos.x, startPos.y - (listCount + i) * arrange.lineDis, startPos.z);
                    pageTarget.CreateObj(arrange.gridPrefab, pos, "item_" + (listCount + i));
                }
            }
            FillItem();
        }
    }

    /// <summary>
    /// Only lowers the counter; Receieve has already handled the row through UpdateFriendDele.
    /// </summary>
    private void RemoveBlack()
    {
        XHFriendDataManager.Instance.blackCount--;
    }

    //删除好友
    private void ReceieveFriendDele()
    {
        UIButton button = UIButton.current;
        // Set before Parameter so that both Request and the later Receieve treat this as a delete.
        serverModel = XHServerModel.FriendDelete;
        Parameter(button.transform, "act_3003");
    }
    //添加好友
    private void ReceieveAddFriend()
    {
        UIButton button = UIButton.current;
        // Receieve has no branch for FriendAdd, so a successful add only runs UpdateFriendDele and
        // UIPanelReset.
        serverModel = XHServerModel.FriendAdd;
        Parameter(button.transform, "act_3001");
    }
    //同意或不同意

    private void ReceieveAccept()
    {
        // Single-row accept: FriendWithRequest makes Request add type 1 alongside reqUid.
        UIButton button = UIButton.current;
        serverModel = XHServerModel.FriendWithRequest;
        requestType = 1;
        Parameter(button.transform, "act_3002");
    }

    private void ReceieveRefused()
    {
        UIButton button = UIButton.current;
        serverModel = XHServerModel.FriendWithRequest;
        requestType = 2;
        Parameter(button.transform, "act_3002");
    }
    //黑名单删除
    private void ReceieveBlackDele()
    {
        UIButton button = UIButton.current;
        // Receieve responds to this model by decrementing blackCount.
        serverModel = XHServerModel.FriendRemoveBlack;
        Parameter(button.transform, "act_3007");
    }
    /// <summary>
    /// root is the clicked button; its parent is the row, recorded as nowClickItem for
    /// UpdateFriendDele, and the row's XHMark name becomes friendUId.
    /// </summary>
    private void Parameter(Transform root,string act)
    {
        nowClickItem = root.parent;
        friendUId = root.parent.GetComponentInChildren<XHMark>().name;
        Request(act);
    }

    /// <summary>
    /// Builds the act3 payload. For example, accepting from a row sends action act_3002, reqUid and
    /// type 1, while the panel-wide accept sends only action act_3008 and type 1.
    /// </summary>
    private void Request(string act)
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        //如果是添加黑名单的则没有reqUid,参数为type为1、都为2再者为解除黑名单num
        if (serverModel != XHServerModel.FriendAWithRequest)
        {
            dictionary.Add("action", act);
            dictionary.Add("reqUid", friendUId);
            if (serverModel == XHServerModel.FriendWithRequest)
            {
                dictionary.Add("type",requestType);
            }
        }
        else
        {
            dictionary.Add("action", act);
            dictionary.Add("type",requestType);
        }
        // Every request sent from here replies into the same Receieve, which relies on serverModel
        // to tell the replies apart.
        ValteTra.RegisterReceiveEvent(act, Receieve);
        ValteTra.SendData("act3", dictionary);
    }

    /// <summary>
    /// Shared handler for the replies to Request and to the list refresh. Once ReceieveResult
    /// accepts the reply, UpdateFriendDele adjusts the rows first, and then the branch for the
    /// model updates the data. The list refresh returns early and skips UIPanelReset. Among accept
    /// and refuse replies, only accepts (requestType 1) add to the friend tab; refusals change only
    /// the rows.
    /// </summary>
    private void Receieve(string mesg)
    {
        if (ReceieveResult(mesg, serverModel))
        {
            UpdateFriendDele();
            if (serverModel == XHServerModel.FriendGetList)
            {
                XHHelpPareJsonData.ParseRecommendFriendListData(mesg);
                UpdateRecommendFriend();
                return;
            }
            else if (serverModel == XHServerModel.FriendWithRequest || serverModel == XHServerModel.FriendAWithRequest)
            {
                if (requestType == 1)
                {
                    // The bulk-accept path of UpdateFriendAdd resets haveFriend to 0 after this.
                    haveFriend = XHFriendDataManager.Instance.friendCount;
                    if (serverModel == XHServerModel.FriendAWithRequest)
                    {
                        // A bulk accept replaces the friend data with the full list carried in the
                        // reply.
                        XHFriendDataManager.Instance.ClearPrifend();
                        XHHelpPareJsonData.ParseFriendListData(mesg);
                    }
                    UpdateFriendAdd();
                    SetLimit();
                }
            }            
            else if (serverModel == XHServerModel.FriendRemoveBlack)
            {
                RemoveBlack();
            }
            else if (serverModel == XHServerModel.FriendDelete)
            {
                XHFriendDataManager.Instance.RemoveFriend(friendUId);
                SetLimit();
            }

            UIPanelReset();//牵扯到数量改变的则还需要调整panel的位置            
        }
    }

    /// <summary>
    /// For a bulk accept or refuse, destroys every row. Otherwise it finds the clicked row in
    /// itemList and passes the list, its position plus one and the row to ExchangeCoontenPosition,
    /// whose result replaces itemList. If the clicked row isn't in itemList, nothing changes.
    /// </summary>
    private void UpdateFriendDele()
    {
        int length = itemList.Count;
        if (serverModel == XHServerModel.FriendAWithRequest)
        {
            for (int i = 0; i < length; i++)
            {
                Destroy(itemList[i].gameObject);
            }
        }
        else
        {
            for (int i = 0; i < length; i++)
            {
                if (itemList[i] == nowClickItem)
                {
                    itemList = XHWindowPanelFunction.ExchangeCoontenPosition(itemList, i + 1, nowClickItem);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Requires panelPath's GridPanel/Panel to exist, because GetComponent is called on the Find
    /// result without a check.
    /// </summary>
    private void UIPanelReset()
    {
        Transform panelGrid = transform.Find(panelPath + "/GridPanel/Panel");
        UIPanel p = panelGrid.GetComponent<UIPanel>();
        XHWindowPanelFunction.PanelReset(new Vector3(0, 5f, 0f), panelGrid, p);
    }
    /// <summary>
    /// 更新好友数量信息界面
    /// </summary>
    private void UpdateFriendAdd()
    {
        string panelPathTemp = panelPath;
        string btnTypeStrTemp = btnTypeStr;
        int positionIndex = 0;
        panelPath = "PanelType/OnePanel";
        Transform panelGrid = transform.Find(panelPath + "/GridPanel");
        List<XHFriend> friends = new List<XHFriend>();
        List<Transform> items = new List<Transform>();
        // startPos stays at (0, 180, 0) after this method returns.
        startPos = new Vector3(0, 180f, 0);

        if (serverModel == XHServerModel.FriendAWithRequest && panelGrid != null)
        {
            haveFriend = 0;
            Destroy(panelGrid.gameObject);
            panelGrid = null;
        }
        else
        {
            XHFriendDataManager.Instance.UpdateFriend(friendUId);
            XHFriend friend = XHFriendDataManager.Instance.GetFriend(friendUId);
            friends.Add(friend);
        }

        if (panelGrid == null)
        {            
            if (serverModel == XHServerModel.FriendWithRequest)
            {
                totalCount = 1;
            }
            else
            {
                totalCount = XHFriendDataManager.Instance.friendCount;
            }
            // A grid built here uses its own offset and a larger clip than the values in
            // TypeItemBtn.
            panelPos = new Vector3(0, -33f, 0f);
            arrange.clipSize = new Vector2(920f, 460f);
            arrange.startPos = startPos;
            CreateGridPanel();

            if (serverModel == XHServerModel.FriendWithRequest)
            {
                items.Add(itemList[0]);
            }
            else
            {
                items = itemList;
                friends = XHFriendDataManager.Instance.GetFriendList();
            }
        }
        else
        {
            GetTypeItemList();
            panelGrid = panelGrid.Find("Panel/UIChild/Page_0");
            positionIndex = itemList.Count;
            // For example, with 3 existing rows the new row is item_3 at y = 180 - 3 * 110 = -150.
            Vector3 pos = new Vector3(startPos.x, startPos.y - positionIndex * arrange.lineDis, startPos.z);
            panelGrid = panelGrid.CreateObj(arrange.gridPrefab, pos, "item_" + positionIndex);
            items.Add(panelGrid);
        }
        // FillButton branches on btnTypeStr, so tab one is named here to get the chat and delete
        // buttons.
        btnTypeStr = "BtnOne";
        int length = items.Count;
        positionIndex = friends.Count;
        for (int i = 0; i < length; i++)
        {
            for (int j = 0; j < positionIndex; j++)
            {
                if (i == j)
                {
                    FillInfo(items[i], friends[j], haveFriend + i);
                    FillButton(items[i], friends[j]);
                    break;
                }
            }
        }
        btnTypeStr = btnTypeStrTemp;
        panelPath = panelPathTemp;
        // Re-collects rows for the restored panelPath, since itemList currently refers to tab
        // one's rows.
        GetTypeItemList();
    }

}//class end
