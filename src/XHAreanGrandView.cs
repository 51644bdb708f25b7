/*
 * Arena screens driven by shared singleton data. Server replies are parsed into
 * XHArenaDataManager. XHArenaMainView then loads each distinct wing and hero model for the local
 * player and the listed opponents, counting load callbacks so that one stage finishes before the
 * next begins, and only then fills the three rank slots and wires the buttons. Opening the record
 * view first fetches and parses the record lists, then loads XHAreanGrandView, which fills its
 * grid from those lists and reactivates the main view when it is destroyed. XHArenaRankDataManager
 * only holds rank lists for other code.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Grid panel subclass. The base class drives it through the overridden hooks ArrangeElement,
/// LoadGridFinsh and TypeItemBtn.
/// </summary>
public class XHAreanGrandView : XHArrangeFunctionBase 
{
    /// <summary>
    /// gridPath and panelDepth are assigned after base.Start and before LoadUIElement is called.
    /// </summary>
    protected override void Start()
    { 
        XHScenePanelManager.instance.AddTitleTarget(this.gameObject);
        base.Start();
        gridPath = "XHUI/Arena/ItemArenaGrand";
        panelDepth = 4;
        LoadUIElement();
    }
    /// <summary>
    /// Runs once the grid has loaded. It makes the panel fully opaque and fills the default tab
    /// from arenaGrandList.
    /// </summary>
    protected override void LoadGridFinsh()
    {
        gameTargetPanel.alpha = 1;
        PanelAlphaFinsh(true, "zhan_bao1");
        FillGrandElement(XHArenaDataManager.Instance.arenaGrandList); 
    }
    /// <summary>
    /// Relies on XHArenaMainView.Instance, which that view's Awake sets, to show the main arena
    /// view again.
    /// </summary>
    protected override void OnDestroy()
    { 
        base.OnDestroy();
        XHArenaMainView.Instance.gameObject.SetActive(true); 
    }
    /// <summary>
    /// Vertical layout with one column and three rows visible. Rows sit 140 apart, starting at y
    /// 156, inside a 900x460 clip. totalCount must already be set, which FillGrandElement does
    /// before calling this.
    /// </summary>
    protected override void ArrangeElement() 
    {
        arrange.line = 3;
        arrange.column = 1;
        arrange.startPos = new Vector3(0, 156, 0);
        arrange.columDis = 140;
        arrange.lineDis = 140;
        arrange.isVertical = true;
        arrange.clipSize = new Vector2(900, 460);
        arrange.totalCount = totalCount;
    }
    /// <summary>
    /// After base handling, the grid is refilled from arenaHeightGrandList only when isChange is
    /// set, the pressed button's type string is "BtnTwo", and JudgeCreate returns true.
    /// </summary>
    protected override void TypeItemBtn(GameObject obj)
    {
        base.TypeItemBtn(obj);
        if (isChange && btnTypeStr == "BtnTwo" && JudgeCreate())
        {   
            FillGrandElement(XHArenaDataManager.Instance.arenaHeightGrandList);
        }
    }
    /// <summary>
    /// Sets totalCount from the list size, rearranges and builds the grid, then fills one row per
    /// entry. It expects itemList to hold at least as many rows as the list has entries. For
    /// example, 5 entries give totalCount 5 and rows 0 to 4 are filled. An empty list gives
    /// totalCount 0, and the loop does not run.
    /// </summary>
    private void FillGrandElement(List<XHArenaGrand> grandList)
    { 
        int grandCc = grandList.Count;
        totalCount = grandCc;
        ArrangeElement();
        CreateGridPanel();

        Transform itemTransform = null;
        XHArenaGrand arenaGrand = null;

        for (int i = 0; i < grandCc; i++)
        {
            itemTransform = itemList[i];
            arenaGrand = grandList[i];
            // Both names carry the nameRGB colour prefix from XHWordTextDesc in front of the text.
            XHPublicFunction.SetUILabelContentPath(itemTransform, "Left/Name", XHWordTextDesc.Instance.nameRGB + arenaGrand.name);
            XHPublicFunction.SetUILabelContentPath(itemTransform, "Right/Name", XHWordTextDesc.Instance.nameRGB + arenaGrand.emName);
            XHPublicFunction.SetUILabelContentPath(itemTransform, "Time", arenaGrand.time.ToString());
            // Rank labels are built as a fixed text prefix, then the colour prefix, then the
            // number.
            XHPublicFunction.SetUILabelContentPath(itemTransform, "Left/List", "排名: " + XHWordTextDesc.Instance.nameRGB + arenaGrand.rank.ToString());
            XHPublicFunction.SetUILabelContentPath(itemTransform, "Right/List", "排名: " + XHWordTextDesc.Instance.nameRGB + arenaGrand.emRank.ToString());
            // wf equal to 1 picks sprite "shen", and any other value picks "bai". The right side
            // applies the same rule to emWf.
            if (arenaGrand.wf == 1)XHPublicFunction.SetUISpriteContentPath(itemTransform, "Left/make", "shen");
            else XHPublicFunction.SetUISpriteContentPath(itemTransform, "Left/make", "bai");
            if (arenaGrand.emWf == 1)XHPublicFunction.SetUISpriteContentPath(itemTransform, "Right/make", "shen");
            else XHPublicFunction.SetUISpriteContentPath(itemTransform, "Right/make", "bai");
            // ra 1 picks "up", 2 picks "down", and any other value, including 0, picks "same".
            // emRa follows the same mapping for the right side.
            if (arenaGrand.ra == 1)XHPublicFunction.SetUISpriteContentPath(itemTransform, "Left/Sprite", "up");
            else if (arenaGrand.ra == 2) XHPublicFunction.SetUISpriteContentPath(itemTransform, "Left/Sprite", "down");
            else XHPublicFunction.SetUISpriteContentPath(itemTransform, "Left/Sprite", "same");

            if (arenaGrand.emRa == 1) XHPublicFunction.SetUISpriteContentPath(itemTransform, "Right/Sprite", "up");
            else if (arenaGrand.emRa == 2) XHPublicFunction.SetUISpriteContentPath(itemTransform, "Right/Sprite", "down");
            else XHPublicFunction.SetUISpriteContentPath(itemTransform, "Right/Sprite", "same");
            // Every row's ButtonBack goes to ViewFightBack, which only shows a reminder message.
            XHPublicFunction.AddBtnEventByPath(itemTransform, "ButtonBack", ViewFightBack, XHButtonEventType.UIButton);
        }

    }
    private void ViewFightBack()
    {
       XHUIViewPublicFunction.LoadRemind("该功能暂未开放");
    }

}
/// <summary>
/// One arena participant. The string uid is compared with TcpPlayerData.uId. wingId and wingColor
/// join into the "id_color" wing resource key, and masterId names the hero resource.
/// </summary>
public class XHArenaPlayerInfo
{
    public string uid ;
    public int masterId;
    public int rank;
    public string name;
    public int power;
    public int wingId; 
    public int wingColor;
    public int weaponId;
    public int weaponColor; 
}
/// <summary>
/// One record row. Plain fields describe the left side and em-prefixed fields the right side.
/// wf/emWf and ra/emRa select sprites as in FillGrandElement.
/// </summary>
public class XHArenaGrand
{
    public int uid;
    public string name;
    public int hd;
    public int wf;
    public int ra;
    public int rank;
    public int emUid;
    public string emName;
    public int emHd;
    public int emWf;
    public int emRa;
    public int emRank;
    public string time;
}
/// <summary>
/// Singleton store of arena state. _pkNumber is shown on the main view and raised after a purchase,
/// _cost is shown in the buy dialog, and _exploit is shown in the title.
/// </summary>
public class XHArenaDataManager
{
    public int _pkNumber;
    public int _pkBuyNumber;
    public int _exploit;
    public int _updateNumber;
    public int _times; 
    public int _cost;
    public int _buyResetPrice;
    /// <summary>
    /// GetArenaPlayerList hands out this same list object, so callers holding it see later Add and
    /// Clear calls.
    /// </summary>
    private List<XHArenaPlayerInfo> arenaPlayerList = new List<XHArenaPlayerInfo>();
    public XHArenaPlayerInfo arenaMyPlayer = new XHArenaPlayerInfo();
    private List<int> hasBuyShopList = new List<int>();
    private List<int> shopGoodsList = new List<int>();
    public List<XHArenaGrand> arenaGrandList = new List<XHArenaGrand>();
    public List<XHArenaGrand> arenaHeightGrandList = new List<XHArenaGrand>();
    #region init
    /// <summary>
    /// Created eagerly. The getter builds a new instance again if the setter was given null.
    /// </summary>
    private static XHArenaDataManager instance = new XHArenaDataManager();
    public static XHArenaDataManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new XHArenaDataManager();
            } 
            return instance;
        }
        set { instance = value; }
    }
    #endregion
    /// <summary>
    /// Empties only the player list. Shop lists and record lists keep their contents.
    /// </summary>
    public void Clear()
    {
        arenaPlayerList.Clear();
    }
    public void ArenaPlayerClear()
    {
        arenaPlayerList.Clear();
    }
    public void SaveArenaPlayerInfo(XHArenaPlayerInfo info)
    {
        arenaPlayerList.Add(info);
    }
    public List<XHArenaPlayerInfo> GetArenaPlayerList()
    {
        return arenaPlayerList;
    }
    /// <summary>
    /// Bubble sort, ascending by rank. It swaps only on strictly greater, so equal ranks keep their
    /// order, and every pass runs with no early exit. Example with ranks [3,1,2]: j=0 swaps to
    /// [1,3,2], j=1 swaps to [1,2,3], and later passes change nothing. Zero or one entry does
    /// nothing.
    /// </summary>
    public void SortArenaPlayer()
    {
        int count = arenaPlayerList.Count;
        for (int i = 0; i < count;i++)
        {
            for (int j = 0; j < count - i - 1;j++)
            {
                if (arenaPlayerList[j].rank > arenaPlayerList[j + 1].rank)
                {
                    XHArenaPlayerInfo pkMaster = arenaPlayerList[j + 1];
                    arenaPlayerList[j + 1] = arenaPlayerList[j];
                    arenaPlayerList[j] = pkMaster;
                }
            }
        }
    }
    /// <summary>
    /// Empties both shop lists. The Save methods append without checking for duplicates.
    /// </summary>
    public void ClearShop()
    {
        hasBuyShopList.Clear();
        shopGoodsList.Clear();
    }
    public void SaveHasBuyGoodsList(int itemId)
    {
        hasBuyShopList.Add(itemId);
    }
    public void SaveShopGoodsList(int itemId)
    {
        shopGoodsList.Add(itemId);
    }
    public List<int> GetHasBuyGoodsList()
    {
        return hasBuyShopList;
    }
    public List<int> GetShopGoodsList()
    {
        return shopGoodsList;
    }
}
public class XHArenaMainView : XHDestroyWindow
{
    public static XHArenaMainView Instance;
    /// <summary>
    /// Points at the manager's list. It is reassigned in Start and after a refresh.
    /// </summary>
    List<XHArenaPlayerInfo> arenaPlayerList = new List<XHArenaPlayerInfo>();
    private List<Transform> rankList = new List<Transform>(); 
    /// <summary>
    /// Distinct resource keys to load. The two counters count finished load callbacks per stage and
    /// are compared against these lists' counts.
    /// </summary>
    private List<string> hasLoadWing = new List<string>();
    private List<string> hasLoadMaster = new List<string>();
    private int loadWingCount = 0;
    private int loadMasterCount = 0; 
    /// <summary>
    /// True from Start until the first full load completes. It keeps button wiring and the count
    /// label to one run per opening.
    /// </summary>
    private bool isFirstOpen = false;
    private Transform buyDialogTarget;
    private UIButton threeFightBtn;
    /// <summary>
    /// Takes children ItemS/1 to ItemS/3 as rank slots and caches the third slot's ButtonFight for
    /// the guide step.
    /// </summary>
    void Awake()
    {
        Instance = this; 
        for (int i = 0; i < 3; i++)
        {
            Transform rankItem = this.transform.Find("ItemS/" + (i + 1));
            rankList.Add(rankItem); 
            if (i == 2)
                threeFightBtn = rankItem.Find("ButtonFight").GetComponent<UIButton>();
        }
    }
    /// <summary>
    /// Must run before a reload. Otherwise the counters start above zero and the equality checks in
    /// the load callbacks can be passed without ever matching.
    /// </summary>
    void Init()
    {
        loadWingCount = 0;
        loadMasterCount = 0;
        hasLoadWing.Clear();
        hasLoadMaster.Clear();
    }
    /// <summary>
    /// Sets isArenaShop, then starts the chain: wings, then heroes, then filling.
    /// </summary>
    void Start()
    {
        isFirstOpen = true;
        arenaPlayerList = XHArenaDataManager.Instance.GetArenaPlayerList();
    
        XHFixedConstFunction.Insatnce.isArenaShop = true;

        InitLoadWing();
    }
  
    /// <summary>
    /// Builds a duplicate-free list of wing keys, with the player's own key first. Example: own
    /// "3_1" and opponents "3_1" and "5_2" give ["3_1","5_2"], so two loads run. The loading panel
    /// opened here is closed at the end of the hero stage.
    /// </summary>
    private void InitLoadWing()
    {
        XHScenePanelManager.instance.LoadOpenPanel();
        string findStr = XHArenaDataManager.Instance.arenaMyPlayer.wingId.ToString() + "_" + XHArenaDataManager.Instance.arenaMyPlayer.wingColor.ToString();
        hasLoadWing.Add(findStr);
        for (int i = 0; i < arenaPlayerList.Count; i++)
        {
            bool hasLoadBool = false;
            findStr = arenaPlayerList[i].wingId.ToString() + "_" + arenaPlayerList[i].wingColor.ToString();
            for (int j = 0; j < hasLoadWing.Count; j++)
            {
                if (findStr == hasLoadWing[j])
                {
                    hasLoadBool = true;
                    break;
                }
            }
            if (!hasLoadBool)
            {
                hasLoadWing.Add(findStr);
            }
        }
        for (int i = 0; i < hasLoadWing.Count;i++ )
        {
            // Every callback shares one counter. Whichever load finishes last starts
            // InitLoadMaster, once, whatever the completion order.
            LoaderInfo.CallBack wingLoad = delegate(UnityEngine.Object target)
            {
                loadWingCount++;
                if (loadWingCount == hasLoadWing.Count)
                {
                    InitLoadMaster();
                }
            };
            TFResources.LoadCharacter("Wing/" + hasLoadWing[i], wingLoad);
        }

    }
    /// <summary>
    /// Same duplicate-free collection for masterId values as strings. When all hero loads have
    /// called back, the slots are filled, first-open setup runs, and the loading dialog ends.
    /// </summary>
    private void InitLoadMaster()
    {
        string findStr = XHArenaDataManager.Instance.arenaMyPlayer.masterId.ToString();
        hasLoadMaster.Add(findStr);
        for (int i = 0; i < arenaPlayerList.Count; i++)
        {
            bool hasLoadBool = false;
            findStr = arenaPlayerList[i].masterId.ToString();
            for (int j = 0; j < hasLoadMaster.Count; j++)
            {
                if (findStr == hasLoadMaster[j])
                {
                    hasLoadBool = true;
                    break;
                }
            }
            if (!hasLoadBool)
            {
                hasLoadMaster.Add(findStr);
            }
        }

        for (int i = 0; i < hasLoadMaster.Count; i++)
        {
            LoaderInfo.CallBack pkLoad = delegate(UnityEngine.Object target)
            {
                loadMasterCount++;
                if (loadMasterCount == hasLoadMaster.Count)
                {
                    FillArenaPlayer();
                    if (isFirstOpen)
                    {
                        AddLinsterHandle();
                        XHPublicFunction.SetUILabelContentPath(this.transform, "BottomRight/Numbers/Value", XHArenaDataManager.Instance._pkNumber.ToString());
                        isFirstOpen = false;
                    }
                    XHScenePanelManager.instance.EndUplodeDialog();
                }
            };
            TFResources.LoadCharacter("Hero/" + hasLoadMaster[i], pkLoad);
        }
    }
    /// <summary>
    /// Maps child buttons, inactive ones included, to handlers by GameObject name. Names not listed
    /// are ignored. Keys are the UIButton objects, so two buttons with the same name do not
    /// collide. The map is registered under this GameObject's name.
    /// </summary>
    public void AddLinsterHandle()
    {
        Dictionary<UIButton, XHDelegateListen.UIPanelBtnHandle> btn_dic = new Dictionary<UIButton, XHDelegateListen.UIPanelBtnHandle>();
        UIButton[] btns = this.gameObject.GetComponentsInChildren<UIButton>(true);
        for (int i = 0, btnLen = btns.Length; i < btnLen; i++)
        {
            switch (btns[i].name)
            {
                case "BtnClose":
                    btn_dic.Add(btns[i], CloseWindow);
                    break;
                case "BtnExchange":
                    btn_dic.Add(btns[i], OpenExchangeShopPanel);
                    break;
                case "BtnRank":
                    btn_dic.Add(btns[i], OpenRankPanel);
                    break;
                case "BtnDefense":
                    btn_dic.Add(btns[i], OpenDefensePanel);
                    break;
                case "BtnFightInfo":
                    btn_dic.Add(btns[i], OpenGrandPanel);
                    break;
                case "BtnUpdate":
                    btn_dic.Add(btns[i], UpdateArenaPlayer);
                    break;
                case "BuyPKNumber":
                    btn_dic.Add(btns[i], LoadBuyDialog);
                    break;
                case "BtnInstruction":
                    btn_dic.Add(btns[i], OpenRulePanel);
                    break;
                    
            }
        }
        XHDelegateListen.AddBtnEventByUIButton(btn_dic, XHUIButtonEvent, this.gameObject.name);
    }
    /// <summary>
    /// Subscribes before requesting the panel so the finished-window event reaches OpenBuyDialog.
    /// </summary>
    private void LoadBuyDialog(GameObject obj)
    {
        XHDelegateListen.openWindowFinsh += OpenBuyDialog;
        XHUIViewPublicFunction.GetLoadUIPanel("XHUI/SmallDialog/BuyDialogPanel", "XHBuyDialogPanel");
    }
    private void OpenBuyDialog(GameObject obj)
    {
        // Unsubscribes at once, so one request wires exactly one dialog.
        XHDelegateListen.openWindowFinsh -= OpenBuyDialog;
         
        // Kept so DestroyBuyDialog can remove the dialog. OK, cancel and the background collider
        // all close it, and the Value label shows _cost.
        buyDialogTarget = obj.transform;
        XHPublicFunction.AddBtnEventByPath(buyDialogTarget, "ButtonOk", BuyReset, XHButtonEventType.UIButton);
        XHPublicFunction.AddBtnEventByPath(buyDialogTarget, "ButtonCanel", DestroyBuyDialog, XHButtonEventType.UIButton);
        XHPublicFunction.AddBtnEventByPath(buyDialogTarget, "BoxCollider", DestroyBuyDialog, XHButtonEventType.UIButton);
        XHPublicFunction.SetUILabelContentPath(buyDialogTarget, "Value", XHArenaDataManager.Instance._cost.ToString());
    }
    /// <summary>
    /// Sends act_10004 and closes the dialog without waiting. The reply is handled in
    /// ReceieveBuyPkNumber.
    /// </summary>
    private void BuyReset()
    {
        XHServerCommData.UnifiedPanelRequest("act10", "act_10004", ReceieveBuyPkNumber);
        DestroyBuyDialog();
    }
    private void DestroyBuyDialog()
    {
        Destroy(buyDialogTarget.gameObject);
    }
    /// <summary>
    /// Clears the PK UI textures, loads the scene, and destroys this window through a coroutine.
    /// </summary>
    private void CloseWindow(GameObject obj)
    {
        TFCharacter.ClearPKMasterUITexture(); 
        XHScenePanelManager.instance.LoadScene();
        StartCoroutine(XHPublicFunction.ShootDestroy(this.gameObject));
        
    }
    public void OpenExchangeShopPanel(GameObject obj)
    { 
        XHScenePanelManager.instance.OpenExchangeShopPanel(obj);
    }
    public void OpenRankPanel(GameObject obj)
    {
        XHScenePanelManager.instance.OpenRankPanel();
    }
    public void OpenDefensePanel(GameObject obj)
    { 
        XHUIViewPublicFunction.LoadRemind("暂未开放");
       
    }
    public void OpenRulePanel(GameObject obj)
    {
        XHUIViewPublicFunction.LoadUIPanel("XHUI/Arena/XHRuleUI", "XHRulePanel");
    }
    /// <summary>
    /// Requests act_10011. On success the data is parsed into the manager before the record panel
    /// loads, so that panel's LoadGridFinsh finds the lists filled.
    /// </summary>
    public void OpenGrandPanel(GameObject obj)
    {
        XHServerCommData.UnifiedPanelRequest("act10", "act_10011", ReceieveGrandMesg);
    }
    private void ReceieveGrandMesg(string mesg)
    {
        if (ReceieveResult(mesg))
        {
            XHParsJsonData.ParseArenaGrandData(mesg);
            XHUIViewPublicFunction.LoadUIPanel("XHUI/Arena/XHArenaGrandUI", "XHArenaGrandPanel");
        }
    }
    private void UpdateArenaPlayer(GameObject obj)
    {
        XHServerCommData.UnifiedPanelRequest("act10", "act_10001", ReceieveUpdateMesg);
    }
    /// <summary>
    /// Resets counters and key lists, clears textures, parses new opponents, re-reads the list and
    /// reruns the load chain. isFirstOpen is already false, so buttons are not wired again.
    /// </summary>
    private void ReceieveUpdateMesg(string mesg)
    {
        if (ReceieveResult(mesg))
        {
            Init();
            TFCharacter.ClearPKMasterUITexture();
            XHParsJsonData.ParseArenaPlayerData(mesg, false);
            arenaPlayerList = XHArenaDataManager.Instance.GetArenaPlayerList();
            InitLoadWing();
        }
    }
    private void BuyPKNumber(GameObject obj)
    {
        XHServerCommData.UnifiedPanelRequest("act10", "act_10004", ReceieveBuyPkNumber);
    }
    /// <summary>
    /// After a successful reply and parse, the local count rises by one and the label is refreshed.
    /// </summary>
    private void ReceieveBuyPkNumber(string mesg)
    {
        if (ReceieveResult(mesg))
        {
            XHParsJsonData.ParseArenaBuyNumberData(mesg);
            XHArenaDataManager.Instance._pkNumber++;
            XHPublicFunction.SetUILabelContentPath(this.transform, "BottomRight/Numbers/Value", XHArenaDataManager.Instance._pkNumber.ToString());
        }
    }
    /// <summary>
    /// Writes exploit with a colour prefix and fills the player's own panel with the level from
    /// TcpPlayerBaseData. Slot i is filled while i is below the player count and hidden otherwise.
    /// With 2 players, slots 0 and 1 are filled and slot 2 is hidden.
    /// </summary>
    private void FillArenaPlayer()
    {
        XHPublicFunction.SetUILabelContentPath(this.transform, "Title/Value/Fate/Value", "[dfd093]" + XHArenaDataManager.Instance._exploit.ToString());
        Transform my = this.transform.Find("BottomRight/My");
        FillElement(my, XHArenaDataManager.Instance.arenaMyPlayer);
        XHPublicFunction.SetUILabelContentPath(my, "LV", "等级: " + Singleton<TcpPlayerBaseData>.instance.lv.ToString());
        int playerCount = arenaPlayerList.Count;
        int rankCount = rankList.Count;
        for (int i = 0; i < rankCount; i++)
        {
            if (playerCount > i)
            {
                FillElement(rankList[i], arenaPlayerList[i]);
            }
            else
            {
                rankList[i].gameObject.SetActive(false);
            }
        }

    }
    /// <summary>
    /// Shows and fills content only when the uid differs from the local uid or the rank is below 3.
    /// Otherwise content is left as it is.
    /// </summary>
    private void FillElement(Transform content,XHArenaPlayerInfo info)
    {
        if (info.uid != Singleton<TcpPlayerData>.instance.uId ||  info.rank < 3)
        {
            content.gameObject.SetActive(true);
            XHPublicFunction.SetUILabelContentPath(content, "Rank", info.rank.ToString());
            XHPublicFunction.SetUILabelContentPath(content, "Name", info.name); 
            XHPublicFunction.SetUILabelContentPath(content, "Pow", info.power.ToString());
            // Opponent slots get FightBtnEvent on their first UIButton only if it has no onClick
            // handlers yet, so refills do not stack handlers. During guide wave 25 with tiro
            // "25-1.0", the cached third button is also wired.
            if (content.name != "My")
            {
                if (TFGuideManager.guideWave == 25 && Singleton<TcpPlayerData>.instance.tiro == "25-1.0")
                {
                    EventDelegate.Add(threeFightBtn.onClick, FightBtnEvent);
                    if (content != null)
                    {
                        // 查找挑战按钮
                        UIButton[] uibuttons = content.GetComponentsInChildren<UIButton>(true);
                        if (uibuttons.Length != 0)
                        {
                            if (uibuttons[0].onClick.Count == 0)
                            {
                                EventDelegate.Add(uibuttons[0].onClick, FightBtnEvent);
                            }
                        }
                    }
                }
                else
                {
                    UIButton[] uibuttons = content.GetComponentsInChildren<UIButton>(true);
                    if (uibuttons[0].onClick.Count == 0)
                    {
                        EventDelegate.Add(uibuttons[0].onClick, FightBtnEvent);
                    }
                }
               
            }

            // The texture's name carries the uid. FightBtnEvent reads it back to find the
            // opponent.
            UITexture texture = content.GetComponentInChildren<UITexture>();
            texture.name = info.uid;
            XHHeroXMLAttribute hero = XHMasterXmlDataManage.Instance.GetMasterDataById(info.masterId);
            // A missing hero or weapon entry ends the method before the model texture is set.
            if (hero == null)
                return;
            XHArtifact weapon = XHMasterXmlDataManage.Instance.GetArtifactByColorID(info.weaponColor, hero.weaponId);
            if (weapon == null)
                return;

            // The weapon comes from weaponColor and the hero's weaponId. The wing key uses the
            // same "id_color" form that InitLoadWing loaded.
            TFCharacter.SetPKMasterUITexture(
                texture,
                info.masterId,
                info.wingId.ToString() + "_" + info.wingColor.ToString(),
                weapon.iconId,
                350);
        }
      
    }
    /// <summary>
    /// Picks the slot: rankList[2] during the guide step, otherwise the clicked button's parent. It
    /// reads the uid from that slot's texture and scans the list. A zero _pkNumber shows a reminder
    /// and stops the scan. A match enters combat unless it is the local uid, which shows a reminder
    /// instead. An empty list does nothing.
    /// </summary>
    private void FightBtnEvent()
    { 
        Transform btntransfrom = null;
        if (TFGuideManager.guideWave == 25 && Singleton<TcpPlayerData>.instance.tiro == "25-1.0")
        {
            btntransfrom = rankList[2];
        }
        else
        {
            btntransfrom = UIButton.current.transform.parent;
        }
        string useridStr = btntransfrom.GetComponentInChildren<UITexture>().name;
        for (int i = 0, playerCount = arenaPlayerList.Count; i < playerCount; i++)
        { 
            if (XHArenaDataManager.Instance._pkNumber == 0)
            {
                XHUIViewPublicFunction.LoadRemind("挑战次数已用完，请购买后在挑战");
                break;
            }
            if (useridStr == arenaPlayerList[i].uid)
            {
                if (arenaPlayerList[i].uid != Singleton<TcpPlayerData>.instance.uId)
                {
                    TFMainSceneManager.instance.EnterPKCombat(arenaPlayerList[i]);
                }
                else
                {
                    XHUIViewPublicFunction.LoadRemind("不能挑战自己");
                }
                break;
            }
        }

    }
}
/// <summary>
/// One ranking entry, shared by the rank wrappers below.
/// </summary>
public class XHArenaRank
{
    public string uid;
    public int rank;
    public int vipLevel;
    public string uname;
    public int level;
    public string headIcon;
    public int score;
}
/// <summary>
/// Rank entry with show_wave and mpId alongside it.
/// </summary>
public class XHArenaGoOnRank
{
    public int show_wave;
    public int mpId;
    public XHArenaRank arenaRank = new XHArenaRank();
}
/// <summary>
/// Rank entry with heroId and heroStar alongside it.
/// </summary>
public class XHHeroArenaRank
{
    public int heroId;
    public int heroStar;
    public XHArenaRank arenaRank = new XHArenaRank();
}
/// <summary>
/// Singleton holding ranking lists. Clear empties the four lists but keeps myArenaRank and
/// myHeroRank.
/// </summary>
public class XHArenaRankDataManager      
{
    public List<XHArenaRank> masterRankList = new List<XHArenaRank>();
    public List<XHArenaGoOnRank> goOnRankList = new List<XHArenaGoOnRank>();
    public List<XHHeroArenaRank> heroRankList = new List<XHHeroArenaRank>();
    public List<XHArenaRank> arenaRankList = new List<XHArenaRank>();
    public XHArenaGoOnRank myArenaRank = new XHArenaGoOnRank();
    public XHHeroArenaRank myHeroRank = new XHHeroArenaRank();
    #region init
    private static XHArenaRankDataManager instance = new XHArenaRankDataManager();
    public static XHArenaRankDataManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new XHArenaRankDataManager(); 
            }
            return instance;
        }
        set { instance = value; }
    }
    #endregion
    public void Clear()
    {
        masterRankList.Clear();
        goOnRankList.Clear();
        heroRankList.Clear();
        arenaRankList.Clear();
    }
}
