/*
 * Drives the main city screen. At Start it finds three zoom tweens by fixed path, collects every
 * UIButton under the panel, maps each by its GameObject name to a handler, and registers the map
 * with XHDelegateListen under this object's name. Feature buttons go through JudgeBtnEvent, which
 * checks the fade camera flag and an unlock condition before dispatching by name;
 * OpenSystemCondition runs the same dispatch from code with an added level gate. Each Open method
 * sends a server request with a reply callback registered under its action string. The callback
 * checks the reply with ReceieveResult, parses it into a data manager and only then loads the UI
 * panel, sometimes after icon bundles finish loading.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 主城界面;
/// </summary>
public class XHMainPanel : XHDestroyWindow {

    /// <summary>
    /// Assigned in Awake, so each new main panel replaces the previous one here.
    /// </summary>
    public static XHMainPanel Instance;

    /// <summary>
    /// Found by fixed child path in Start; ZoomBtnEvent always plays these three tweens together in
    /// the same direction.
    /// </summary>
    private TweenPosition zoomPosition;
    private TweenPosition zoomTwoPosition;
    private TweenRotation zoomRotation;

    /// <summary>
    /// Root of the player info popup built by OpenPlayerInfoPanel; its name is the key used to
    /// route and remove the popup's button handlers.
    /// </summary>
    private GameObject playerInfoTarget;
    /// <summary>
    /// True after the tweens were last played forward, so each ZoomBtn press alternates direction.
    /// </summary>
    private bool isZoom = false;

    /// <summary>
    /// Read when the sign-in request is sent and reused by ReceieveSignInMesg, so parsing uses the
    /// value from request time.
    /// </summary>
    int signInRewardCount;
    /// <summary>
    /// Raw pay reply held between ReceievePayMesg and OpenPay; OpenPay overwrites it with the
    /// parsed result.
    /// </summary>
    string serverMesg;

    public UIButton[] mainUIBtnS;

    void Awake() {

        // Unity runs Awake before any Start on scene objects, so Start code elsewhere can already
        // use Instance.
        Instance = this;
    }

	// Use this for initialization
    void Start () {

        zoomPosition = transform.Find("WindowPanel/ZoomTarget/Zoom/ElementOne").GetComponent<TweenPosition>();
        zoomTwoPosition = transform.Find("WindowPanel/ZoomTarget/Zoom/ElementTwo").GetComponent<TweenPosition>();
        zoomRotation = transform.transform.Find("WindowPanel/ZoomTarget/ZoomBtn/Rotation").GetComponent<TweenRotation>();

        // Passing true includes inactive children, so buttons hidden at startup still get
        // handlers.
        mainUIBtnS = gameObject.GetComponentsInChildren<UIButton>(true);

        // Must follow the line above, because AddLinsterHandle reads mainUIBtnS.
        AddLinsterHandle();
        XHScenePanelManager.instance.UpdatePlayerInfo();

        //请求任务数据;
        if (TDUpdateMesg.Insatnce != null) {

            TDUpdateMesg.Insatnce.MesgSend();
        }

        // Stores the current level as a baseline; XHPlayerUpgrade later shows this value as the
        // old level beside the new one, then updates it.
        XHFixedConstFunction.Insatnce.playerLv = Singleton<TcpPlayerBaseData>.instance.lv;
    }

    /// <summary>
    /// 添加监听处理
    /// </summary>
    public void AddLinsterHandle() {

        // Built fresh on each call and passed to XHDelegateListen with XHUIButtonEvent; this
        // object's name is the registration key.
        Dictionary<UIButton, XHDelegateListen.UIPanelBtnHandle> dic = new Dictionary<UIButton, XHDelegateListen.UIPanelBtnHandle>();

        int length = mainUIBtnS.Length;

        for (int i = 0; i < length; i++) {

            // Buttons are matched only by GameObject name, and unlisted names get no handler; two
            // buttons with the same listed name would make Dictionary.Add throw.
            switch (mainUIBtnS[i].name) {

                case "Btn0":
                case "Btn1":
                case "Btn2":
                case "Btn3":
                case "Btn4":
                case "Btn5":
                case "Btn6":
                case "Btn9":
                case "Btn10":
                case "Btn11":
                case "Chat":
                    // These buttons share JudgeBtnEvent, which switches on the same names again
                    // after the unlock check.
                    dic.Add(mainUIBtnS[i], JudgeBtnEvent);
                    break;

                case "Btn8":
                    dic.Add(mainUIBtnS[i], OtherEvent);
                    break;

                case "BtnHead":
                    dic.Add(mainUIBtnS[i], OpenPlayerInfoPanel);
                    break;

                case "ZoomBtn":
                 dic.Add(mainUIBtnS[i], ZoomBtnEvent);
                    break;
            }
        }
        XHDelegateListen.AddBtnEventByUIButton(dic, XHUIButtonEvent, gameObject.name);
    }

    /// <summary>
    /// Returns without action while TFFadeCamera.isValid is false.
    /// </summary>
    void JudgeBtnEvent(GameObject obj) {
        if (!TFFadeCamera.isValid) {
            return;
        }
        // A null or empty condition string means no restriction; otherwise ResultOpenFunction
        // tests it against TFMapLevelPanel.maxLevelWave, and a false result stops the click.
        string openStr = XHScenePanelManager.instance.IsOpenCondition(obj.name);
        if (!string.IsNullOrEmpty(openStr)) {
            bool condition = XHScenePanelManager.instance.ResultOpenFunction(TFMapLevelPanel.maxLevelWave, openStr);
            if (!condition) {
                return;
            }
        }

        // Passes the clicked object on, although the open methods shown here don't read it.
        switch (obj.name) {

            case "Btn0":            
                OpenHeroPanel(obj);
                break;

            case "Btn1":
                OpenFriendPanel(obj);
                break;

            case "Btn2":
                OpenBackpackTypePanel(obj);
                break;

            case "Btn3":
                OpenTaskPanel(obj);
                break;

            case "Btn4":
                OpenPayPanel(obj);
                break;

            case "Btn5":
                OpenSignInPanel(obj);
                break;

            case "Btn6":
                XHScenePanelManager.instance.OpenActivityPanel(obj);
                break;

            case "Btn9":
                OpenOnLinePanel(obj);
                break;

            case "Btn10":
                OpenFirstPayPanel(obj);
                break;

            case "Btn11":
                OpenSevenDayPanel(obj);
                break;

            case "Chat":
                OpenChatPanel(obj);
                break;
        }
        // Runs after every dispatch; most open methods have only sent a request by now, so their
        // panels appear later in the reply handlers.
        XHScenePanelManager.instance.LoadOpenPanel();
    }

    /// <summary>
    /// 判断开启模块的条件;
    /// </summary>
    public bool OpenSystemCondition(int level, string btnName) {

        // Same unlock check as JudgeBtnEvent, followed by a level gate, the fade camera check and
        // ClearTitleElement, in that order, before dispatching with a null object.
        string openStr = XHScenePanelManager.instance.IsOpenCondition(btnName);
        if (!string.IsNullOrEmpty(openStr)) {
            bool condition = XHScenePanelManager.instance.ResultOpenFunction(TFMapLevelPanel.maxLevelWave, openStr);
            if (!condition) { return false; }
        }
        // Example: with level 20 and a player at level 15, the reminder 20级开启该功能 is shown and the
        // method returns false.
        if (Singleton<TcpPlayerBaseData>.instance.lv < level) {
            XHUIViewPublicFunction.LoadRemind(level + "级开启该功能");
            // After a failed level check, the main scene target is reactivated if it was hidden.
            if (!XHScenePanelManager.instance.mainSceneTarget.activeSelf) {
                XHScenePanelManager.instance.SetMainScenePanelEnabel(true);
            }
            return false;
        }

        // Checked after the level gate here, whereas JudgeBtnEvent checks it first.
        if (!TFFadeCamera.isValid) {
            return false;
        }
        XHScenePanelManager.instance.ClearTitleElement();
        switch (btnName) {

            case "Btn0":
                OpenHeroPanel(null);
                break;

            case "Btn1":
                OpenFriendPanel(null);
                break;

            case "Btn2":
                OpenBackpackTypePanel(null);
                break;

            case "Btn3":
                OpenTaskPanel(null);
                break;

            case "Btn4":
                OpenPayPanel(null);
                break;

            case "Btn5":
                OpenSignInPanel(null);
                break;

            case "Btn6":
                XHScenePanelManager.instance.OpenActivityPanel(null);
                break;

            case "Btn9":
                OpenOnLinePanel(null);
                break;

            case "Btn10":
                OpenFirstPayPanel(null);
                break;

            case "Btn11":
                OpenSevenDayPanel(null);
                break;

            case "Chat":
                OpenChatPanel(null);
                break;

        }
        XHScenePanelManager.instance.LoadOpenPanel();
        // True means the dispatch ran, not that a panel is open; a btnName matching no case also
        // returns true.
        return true;
    }

    /// <summary>
    /// The flag flips before the tweens start, so presses alternate between PlayForward and
    /// PlayReverse.
    /// </summary>
    void ZoomBtnEvent(GameObject obj) {

        if (isZoom) {
            isZoom = false;
            zoomPosition.PlayReverse();
            zoomTwoPosition.PlayReverse();
            zoomRotation.PlayReverse();
        }
        else {
            isZoom = true;
            zoomPosition.PlayForward();
            zoomTwoPosition.PlayForward();
            zoomRotation.PlayForward();
        }
    }

    /// <summary>
    /// 打开头像界面;
    /// </summary>
    void OpenPlayerInfoPanel(GameObject obj) {

        // Runs once TFResources has loaded the prefab: it creates the popup under this transform,
        // wires its buttons and fills its labels.
        LoaderInfo.CallBack backCall = delegate(UnityEngine.Object target) {

            playerInfoTarget = XHPublicFunction.CreateFirstUIPanel(transform, target as GameObject, Vector3.zero, "XHPlayerInfoPanel");
            Dictionary<UIButton, XHDelegateListen.UIPanelBtnHandle> dic = new Dictionary<UIButton, XHDelegateListen.UIPanelBtnHandle>();
            // Searches this panel's whole hierarchy, inactive objects included, and keeps only the
            // four popup button names below.
            UIButton[] btnTarget =  gameObject.GetComponentsInChildren<UIButton>(true);
            int length = btnTarget.Length;
            for (int i = 0; i < length; i++) {
                switch (btnTarget[i].name) {
                    case "BtnReplace":
                        dic.Add(btnTarget[i], BtnReplaceEvent);
                        break;

                    case "BtnSystemSet":
                        dic.Add(btnTarget[i], BtnSystemSetEvent);
                        break;

                    case "BtnCancellation":
                        dic.Add(btnTarget[i], BtnCancellationEvent);
                        break;

                    case "BtnClose":

                        dic.Add(btnTarget[i], BtnCloseWindow);
                        break;
                }
            }
            // Registers under the literal XHPlayerInfoPanel, while XHPlayerInfoUIButtonEvent and
            // BtnCloseWindow use playerInfoTarget.name, so the created object's name has to match
            // that key.
            XHDelegateListen.AddBtnEventByUIButton(dic, XHPlayerInfoUIButtonEvent, "XHPlayerInfoPanel");

            XHPublicFunction.SetUILabelContentPath(playerInfoTarget.transform, "Player/Level", Singleton<TcpPlayerBaseData>.instance.lv.ToString());
            XHPublicFunction.SetUILabelContentPath(playerInfoTarget.transform, "Player/Name", Singleton<TcpPlayerData>.instance.userName);

            // The experience target comes from the table row for the current level. The VIP target
            // comes from vipLevel + 1: at VIP 2 it shows progress toward the VIP 3 row's
            // android_gold.
            var levelLimit = XHMasterXmlDataManage.Instance.GetMasterLevelLimitData(Singleton<TcpPlayerBaseData>.instance.lv);
            var vipLimit = XHHelpModelCSV.Instance.GetVipLimit(Singleton<TcpPlayerData>.instance.vipLevel + 1);
            // NGUI colour tag: [ebebc4] opens the colour and [-] closes it, so only the captions
            // are tinted.
            string colorStr = "[ebebc4]";
            string desc = colorStr + "主公等级：[-]" + Singleton<TcpPlayerBaseData>.instance.lv + "\n" +
                          colorStr + "主公经验：[-]" + Singleton<TcpPlayerData>.instance.exp + "/" + levelLimit.exp + "\n" +
                          colorStr + "下级VIP经验：[-]" + Singleton<TcpPlayerData>.instance.vipExp + "/" + vipLimit.android_gold + "\n" +
                          colorStr + "账号ID：" + Singleton<TcpPlayerData>.instance.uId;

            XHPublicFunction.SetUILabelContentPath(playerInfoTarget.transform, "Desc", desc);
        };

        TFResources.LoadUIPrefabs("XHUI/SmallDialog/PlayerInfoPanel", backCall, true);
    }

    /// <summary>
    /// 事件在子类实类化;
    /// </summary>
    protected virtual void XHPlayerInfoUIButtonEvent() {
        // UIButton.current is the NGUI button being clicked, routed to the handler registered
        // under the popup's name.
        UIButton btn = UIButton.current;
        XHDelegateListen.PerformUIPanelBtnEvent(playerInfoTarget.name, btn);
    }

    /// <summary>
    /// This handler and BtnSystemSetEvent only show a not-yet-open reminder.
    /// </summary>
    void BtnReplaceEvent(GameObject obj) {

        XHUIViewPublicFunction.LoadRemind("该功能暂未开放");
    }

    void BtnSystemSetEvent(GameObject obj) {

        XHUIViewPublicFunction.LoadRemind("该功能暂未开放");
    }

    void BtnCancellationEvent(GameObject obj) {

        TFGameManager.instance.LogOutGame();
    }

    void BtnCloseWindow(GameObject obj) {

        // Unregisters before Destroy, while playerInfoTarget.name can still be read; the field
        // still refers to the destroyed object afterwards.
        XHDelegateListen.RemoveUIPanelBtnEvent(playerInfoTarget.name);
        Destroy(playerInfoTarget);
    }

   //打开第一次充值界面;
    void OpenFirstPayPanel(GameObject obj) {

        // Requests follow one pattern: build a command with an action string, register the reply
        // callback under that string, then send on a channel.
        Dictionary<string, object> cmdData = new Dictionary<string, object>(){ { "action", "act_2041" } };
        // AddField returns the dictionary that replaces cmdData; the second argument is passed as
        // written.
        cmdData = XHServerCommData.AddField(cmdData,"11-1.0");
        ValteTra.RegisterReceiveEvent("act_2041", ReceieveFirstMesg);
        ValteTra.SendData("act2", cmdData);
    }

    void ReceieveFirstMesg(string mesg) {
        // Only a reply that passes ReceieveResult opens the panel.
        if (ReceieveResult(mesg, XHServerModel.Null)) {

            XHUIViewPublicFunction.LoadUIPanel("XHUI/XHFirstPayUI", "XHFirstPayPanel");
            // The parsed state is written only if XHFirstPayView.Instance exists right after
            // LoadUIPanel returns.
            if (XHFirstPayView.Instance != null) {

                XHFirstPayView.Instance.state = XHHelpPareJsonData.PareFirstPay(mesg);
            }
        }
    }

    //打开激活码七天送礼;
    void OpenSevenDayPanel(GameObject obj) {

        Dictionary<string, object> cmdData = new Dictionary<string, object>(){ { "action", "act_2045" } };
        cmdData = XHServerCommData.AddField(cmdData, "15-1.0");
        ValteTra.RegisterReceiveEvent("act_2045", ReceieveSevenDayMesg);
        ValteTra.SendData("act2", cmdData);
    }

    void ReceieveSevenDayMesg(string mesg) {

        if (ReceieveResult(mesg, XHServerModel.Null)) {

            // Parsing runs before the panel loads, so the panel finds the data in place.
            XHHelpPareJsonData.PareSevenDay(mesg);
            XHUIViewPublicFunction.LoadUIPanel("XHUI/XHSevenDayUI", "XHSevenDayPanel");
        }
    }

    //打开背包界面;
    public void OpenBackpackTypePanel(GameObject obj) {

        Dictionary<string, object> cmdData = new Dictionary<string, object>() { { "subType", "0" }, { "action", "act_5001" }, { "type", "0" } };
        ValteTra.RegisterReceiveEvent("act_5001", ReceiveBackpackMesg);
        ValteTra.SendData("act5", cmdData);
    }

    void ReceiveBackpackMesg(string mesg) {

        if (ReceieveResult(mesg, XHServerModel.Null)) {

            // Fills XHBackPackDataManage first, then queues one icon load for each item by typeId
            // and iconId.
            XHParsJsonData.ParseBackpackData(mesg);
            var elememtList = XHBackPackDataManage.Instance.GetAllBackPackData;

            int count = elememtList.Count;
            for (int i = 0; i < count; i++) {

                XHLoadAssetBundle.SaveSingleLoadElement(elememtList[i].itemSingle.typeId, elememtList[i].itemSingle.iconId);
            }
            // Clears only the local reference; the manager's list stays as it is.
            elememtList = null;

            // loadFinshHandle is a single static slot that this assignment replaces; the backpack
            // panel opens only when icon loading reports completion.
            XHLoadAssetBundle.loadFinshHandle = delegate() {

                XHUIViewPublicFunction.LoadUIPanel("XHUI/XHBackpackUI", "XHBackpackPanel");
            };
            XHLoadAssetBundle.LoadAssetResIcon();
        }
    }

    /// <summary>
    /// 打开英雄界面;
    /// </summary>
    public void OpenHeroPanel(GameObject obj) {

        // XHServerCommData builds the request for channel act6 and action act_6001 and wires
        // ReceieveHeroMesg as the reply handler.
        XHServerCommData.UnifiedPanelRequest("act6", "act_6001",ReceieveHeroMesg);
    }

    void ReceieveHeroMesg(string mesg) {

        if (ReceieveResult(mesg, XHServerModel.Null)) {
            XHParsJsonData.ParseHeroData(mesg, XHRoleType.Hero);
            // 21 takes the branch that queues icons from the player's parsed hero list.
            LoadHeroMaster(21);

            XHLoadAssetBundle.loadFinshHandle = delegate() {

                XHUIViewPublicFunction.LoadUIPanel("XHUI/HeroPanelUI/XHHeroUI", "XHHeroPanel");
            };
            XHLoadAssetBundle.LoadAssetResIcon();
        }
    }

    /// <summary>
    /// Queues one icon load per hero for a later LoadAssetResIcon call, with typeId as the type. 21
    /// reads the heroes from XHHeroDataManage; any other value, such as the 120 used for the master
    /// panel, reads every entry of the master XML list.
    /// </summary>
    void LoadHeroMaster(int typeId) {

        int count = 0;
        if (typeId == 21) {

            List<XHHeroAttribute> masterList = XHHeroDataManage.Instance.GetAllheroList;
            count = masterList.Count;
            for (int i = 0; i < count; i++) {

                XHLoadAssetBundle.SaveSingleLoadElement(typeId, masterList[i].heroXml.heroID.ToString());
            }
        }
        else {

            List<XHHeroXMLAttribute> heroListXml = XHMasterXmlDataManage.Instance.GetMasterListData();
            count = heroListXml.Count;
            for (int i = 0; i < count; i++) {

                XHLoadAssetBundle.SaveSingleLoadElement(typeId, heroListXml[i].heroID.ToString());
            }
        }
    }

    /// <summary>
    /// 打开主公界面;
    /// </summary>
    public void OpenMasterPanel(GameObject obj) {

        XHServerCommData.UnifiedPanelRequest("act9", "act_9001", ReceieveMasterMesg);
    }

    void ReceieveMasterMesg(string mesg) {

        if (ReceieveResult(mesg, XHServerModel.Null)) {

            XHParsJsonData.ParseHeroData(mesg, XHRoleType.Master);
            // 120 is not 21, so icons are queued from the full master XML list.
            LoadHeroMaster(120);

            XHLoadAssetBundle.loadFinshHandle = delegate() {

                XHUIViewPublicFunction.LoadUIPanel("XHUI/Master/XHMasterView", "XHMasterPanel");
            };
            XHLoadAssetBundle.LoadAssetResIcon();
        }
    }

    /// <summary>
    /// 打开聊天界面;
    /// </summary>
    public void OpenChatPanel(GameObject obj) {

        // The three LtId fields and type are all sent as 0.
        Dictionary<string, object> cmdData = new Dictionary<string, object>() { { "action", "act_3101" }, { "wdLtId", 0 }, { "zhLtId", 0 }, { "lmLtId", 0 }, { "type", 0 } };
        ValteTra.RegisterReceiveEvent("act_3101", ReceieveChatMesg);
        ValteTra.SendData("act3", cmdData);
    }

    void ReceieveChatMesg(string mesg) {

        if (ReceieveResult(mesg, XHServerModel.Null)) {

            // ClearCount is called before the reply is parsed with XHChatType.All.
            XHChatDataManage.Instance.ClearCount();
            XHParsJsonData.GetChatMesg(mesg, XHChatType.All);
            XHUIViewPublicFunction.LoadUIPanel("XHUI/CopyXHChatUI", "XHChatPanel");
        }
    }

    /// <summary>
    /// 打开签到界面;
    /// </summary>
    public void OpenSignInPanel(GameObject obj) {

        // The first field is 0 when the reward count is above zero and 1 otherwise; for example,
        // count 3 sends first=0 and count 0 sends first=1.
        signInRewardCount = XHSignInDataManager.Instance.GetRewardCount();
        Dictionary<string, object> cmdData = new Dictionary<string, object>() { { "action", "act_2005" } };
        if (signInRewardCount > 0) {

            cmdData.Add("first", 0);
        }
        else {

            cmdData.Add("first", 1);
        }
        ValteTra.RegisterReceiveEvent("act_2005", ReceieveSignInMesg);
        ValteTra.SendData("act2", cmdData);
    }

    void ReceieveSignInMesg(string mesg) {

        if (ReceieveResult(mesg, XHServerModel.Null)) {

            // Uses the count stored when the request was sent.
            XHHelpPareJsonData.ParseSignInRewardData(mesg, signInRewardCount);
            XHUIViewPublicFunction.LoadUIPanel("XHUI/XHSingInUI", "XHSingInPanel");
        }
    }

    /// <summary>
    /// 打开好友界面;
    /// </summary>
    void OpenFriendPanel(GameObject obj) {

        Dictionary<string, object> cmdData = new Dictionary<string, object>() { { "action", "act_3000" } };
        ValteTra.RegisterReceiveEvent("act_3000", ReceieveFriendMesg);
        ValteTra.SendData("act3", cmdData);
    }

    void ReceieveFriendMesg(string mesg) {

        if (ReceieveResult(mesg, XHServerModel.Null)) {

            XHHelpPareJsonData.ParseFriendData(mesg);
            XHUIViewPublicFunction.LoadUIPanel("XHUI/XHFriendUI", "XHFirendPanel");
        }
    }

    //打开在线奖励界面;
    void OpenOnLinePanel(GameObject obj) {

        XHServerCommData.UnifiedPanelRequest("act2", "act_2030", ReceieveOnlineMesg);
    }

    void ReceieveOnlineMesg(string mesg) {

        if (ReceieveResult(mesg, XHServerModel.Null)) {

            XHHelpPareJsonData.ParseOnlineReward(mesg);
            XHUIViewPublicFunction.LoadUIPanel("XHUI/XHOnlineUI", "XHOnlinePanel");
        }
    }

    /// <summary>
    /// 打开充值界面;
    /// </summary>
    public void OpenPayPanel(GameObject obj) {

        XHServerCommData.UnifiedPanelRequest("act2", "act_2003", ReceievePayMesg);
    }

    void ReceievePayMesg(string mesg) {

        if (ReceieveResult(mesg, XHServerModel.Null)) {

            // Keeps the raw reply and subscribes OpenPay before loading starts;
            // XHDelegateListen.openWindowFinsh then delivers the opened window to OpenPay.
            serverMesg = mesg;
            XHDelegateListen.openWindowFinsh += OpenPay;
            XHUIViewPublicFunction.GetLoadUIPanel("XHUI/XHPayUI", "XHPayPanel");
        }
    }

    /// <summary>
    /// 请求服务器数据后打开充值界面;
    /// </summary>
    void OpenPay(GameObject obj) {

        // Expects the delivered object to carry XHPayView; serverMesg is replaced by the parsed
        // data and passed to Perform.
        XHPayView pay = obj.GetComponent<XHPayView>();
        serverMesg = XHHelpPareJsonData.ParsePayData(serverMesg);
        pay.Perform(true, serverMesg);
        // Unsubscribes after one call, so each pay reply runs OpenPay once.
        XHDelegateListen.openWindowFinsh -= OpenPay;
    }

    /// <summary>
    /// 打开任务界面;
    /// </summary>
    void OpenTaskPanel(GameObject obj) {
        Dictionary<string, object> cmdData = new Dictionary<string, object>() { { "action", "act_11001" }, { "jkType", 1 } };
        ValteTra.RegisterReceiveEvent("act_11001", ReceieveTaskMesg);
        ValteTra.SendData("act11", cmdData);
    }

    void ReceieveTaskMesg(string mesg) {

        if (ReceieveResult(mesg, XHServerModel.Null)) {

            // Both task stores are reset before ParseTaskData fills them with XHTaskType.ALL.
            XHTaskDataManager.Instance.ClearDayTask();
            XHTaskDataManager.Instance.ClearAchTask();
            XHHelpPareJsonData.ParseTaskData(mesg, XHTaskType.ALL);
            XHUIViewPublicFunction.LoadUIPanel("XHUI/XHTaskUI", "XHTaskPanel");
        }
    }

    /// <summary>
    /// Bound to Btn8; it only shows a reminder.
    /// </summary>
    void OtherEvent(GameObject obj) {

        XHUIViewPublicFunction.LoadRemind("暂未开放");
    }

    /// <summary>
    /// Shows a fixed level 51 reminder and does nothing else.
    /// </summary>
    void Other2DSceneEvent(GameObject obj) {

        XHUIViewPublicFunction.LoadRemind("51级开放");
    }

    public void ZoomBottomLeft(GameObject obj) {


    }

    void TargetZoom(Transform target, bool result) {


    }
}
