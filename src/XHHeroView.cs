/*
 * Drives the hero list panel. After the base class loads the grid, it loads a divider prefab,
 * picks the heroes for the current filter from XHHeroDataManage, and lays them out three per row.
 * Heroes in state 2 are placed below a divider line. Tapping an item opens the single-hero view,
 * asks to unlock the hero, or opens a source panel, depending on heroState. Unlock and single-hero
 * requests go through ValteTra with a handler registered before each send, and the replies update
 * the shared hero data and redraw the items. isFirstOpen separates the first build, where items
 * are fresh, from later refreshes that reuse and reset them.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class XHHeroView : XHArrangeFunctionBase
{
    /// <summary>
    /// Filter chosen by the type buttons: 0 means all heroes, and 1 to 6 are passed to
    /// GetHeroListByProfess.
    /// </summary>
    private int typeID;
    //英雄个数
    private int heroCount;
    /// <summary>
    /// Hero behind the last clicked item; HeroUnlock reads its needed item count, and
    /// UpdatePanelElement leaves it on the last listed hero.
    /// </summary>
    private XHHeroAttribute heroAttribute;
    /// <summary>
    /// Hero ID parsed from the clicked item's texture name; sent with unlock and single-hero
    /// requests.
    /// </summary>
    private int nowItemId;
    private Transform unlockHeroPanel;
    public XHOpenSingleHeroHandel singleEvent;
    private GameObject lineWarnPrefab;
    private Transform lineWarnTarget;
    /// <summary>
    /// Set once FillHeroItem reaches a state 2 hero; every later item in that pass is positioned
    /// under the divider.
    /// </summary>
    private bool isLineWarn;
    private UIPanel heroGridPanel;
    private Transform gridPanelTarget;
    private GameObject btnType;
    private GameObject backGround;
    private List<XHHeroAttribute> heroAttbutList = new List<XHHeroAttribute>();
    //当前更新实例化英雄图片
    private List<Transform> updateList = new List<Transform>();
    /// <summary>
    /// True until LoadGridFinsh has filled the grid once; later fills must reload the list and
    /// reset reused item children.
    /// </summary>
    private bool isFirstOpen = true;

    public XHHeroView()
    {
    }

    protected override void Awake()
    {
        base.Awake();
        // Static handle used by other code to reach the live hero view; it is reassigned each time
        // a view wakes.
        XHHeroView.Insatnce = this;
        // The same star size is set again in WaitUpdatePanel when returning from the single-hero
        // panel.
        XHFixedConstFunction.Insatnce.starSpriteSize = new Vector2(24f, 24f);
        return;
    }

    protected override void ArrangeElement()
    {
        // A 3 by 3 grid stepping 298 across and 152 down from (-292, 150): columns sit at x -292,
        // 6 and 304, and the second row at y -2.
        this.arrange.line = 3;
        this.arrange.column = 3;
        this.arrange.startPos = new Vector3(-292f, 150f, 0f);
        this.arrange.columDis = 298;
        this.arrange.lineDis = 152;
        this.arrange.isVertical = true;
        this.arrange.clipSize = new Vector2(910f, 460f);
        // totalCount must already hold the hero count, so LoadGridFinsh sets it before calling
        // this.
        this.arrange.totalCount = this.totalCount;
        return;
    }

    private void CreateLineWarn(Transform grid)
    {
        // The divider is parented under Page_0 of the grid panel, found from panelPath set in
        // Start.
        this.panelTypeParent = base.transform.Find(this.panelPath + "/GridPanel/Panel/UIChild/Page_0");
        // The divider goes 80 below the given item's row; for an item at y 290 it lands at 210.
        var local_3 = new Vector3(-85f, grid.localPosition.y - 80f, grid.localPosition.z);
        if(this.heroCount == 0)
        {
                local_3 = new Vector3(-85f, 220f, grid.localPosition.z);
        }
        
        // The divider object is created once and only moved on later fills.
        if(this.lineWarnTarget != null)
        {
                this.lineWarnTarget.localPosition = local_3;
        }
        else
        {
                this.lineWarnTarget = XHPublicFunction.CreateObj(this.panelTypeParent, this.lineWarnPrefab, local_3, "LineWear");
        }
        
        this.lineWarnTarget.gameObject.SetActive(true);
    }

    protected override void LoadGridFinsh()
    {
        // The whole grid setup waits for the divider prefab, because FillHeroItem may need it to
        // build the divider.
        LoaderInfo.CallBack callBack = new LoaderInfo.CallBack((Object linWarn) =>
        {
            this.lineWarnPrefab = linWarn as GameObject;
            this.gameTargetPanel.alpha = 1f;
            this.panelDepth = 4;
            this.typeID = 0;
            this.PanelAlphaFinsh(true, "wujiang_jiang");
            // The list must be loaded before totalCount is read from it and before ArrangeElement
            // copies totalCount into the layout.
            this.UpdateHeroAttributeList();
            this.backgroundMove = base.transform.Find("BtnType/Background");
            this.totalCount = this.heroAttbutList.Count;
            this.SetPanelBtnEvent();
            this.ArrangeElement();
            this.CreateGridPanel();
            // The grid panel only exists after CreateGridPanel, so these lookups must follow it.
            this.gridPanelTarget = this.panelTypeParent.Find("GridPanel/Panel");
            this.heroGridPanel = this.gridPanelTarget.GetComponent<UIPanel>();
            this.FillHeroItem();
            // Cleared after the first fill so later fills reload the list and reset item children.
            this.isFirstOpen = false;
        });
        TFResources.LoadUIPrefabs("XHUI/Public/LineWarn", callBack, true);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Clears the shared hero list, resets the effect flag set in Start, and asks the scene
        // manager to refresh other panel info.
        XHHeroDataManage.Instance.ClearList();
        XHRewardFunction.Instance.isEffectType = false;
        XHScenePanelManager.instance.RequestOtherPanelInfo();
    }

    protected override void Start()
    {
        XHScenePanelManager.instance.AddTitleTarget(base.gameObject);
        this.panelPos = new Vector3(0f, -52f, 0f);
        // Paths and the starting filter button are set before LoadUIElement; CreateLineWarn later
        // builds its lookup from panelPath.
        this.panelPath = "PanelType";
        this.gridPath = "XHUI/HeroPanelUI/HeroItem";
        this.btnTypeStr = "BtnAll";
        this.btnType = base.transform.Find("BtnType").gameObject;
        this.backGround = base.transform.Find("BackGround").gameObject;
        this.LoadUIElement();
        XHRewardFunction.Instance.isEffectType = true;
        return;
    }

    private void SetSingleItemElement(XHHeroAttribute element, Transform grid)
    {
        // Hero 1031 registers its item name as guide path 7.
        if(element.heroXml.heroID == 1031)
        {
                XHGuidPathManager.Instance.SetNewPath(7, grid.name);
        }
        
        Transform child = null;
        // Reused items may still show equipment, unlock buttons or a progress bar from another
        // hero, so all of them are hidden before this hero's state turns on the right one.
        if(this.isFirstOpen == false)
        {
                child = grid.Find("EquipS");
                XHHeroPublicFunction.Instance.RestoreEquipElement(child, "item_");
                child.gameObject.SetActive(false);
                child = grid.Find("ComBin/ButtonCom");
                child.gameObject.SetActive(false);
                child = grid.Find("ComBin/NoCom");
                child.gameObject.SetActive(false);
                child = grid.Find("ComBin/ProgressBar");
                child.gameObject.SetActive(false);
        }
        
        Transform head = grid.Find("Head");
        XHUIFillFunction.LoadTextureFill(head, false, element.heroXml.heroID, XHPropType.heroType, element.heroXml.heroHeadIcon);
        XHPublicFunction.SetUILabelContentPath(grid, "LV", element.heroXml.heroLevel.ToString());
        int quality = XHWordTextDesc.Instance.Quality(element.heroXml.heroColor);
        XHPublicFunction.SetUISpriteContentPath(head, "Background", "item_" + quality, false);
        XHUIFillFunction.FillMarkHero(head, element.heroXml.heroProfess, quality, element.heroXml.heroID, 21);
        XHPublicFunction.SetUILabelContentPath(grid, "Name", XHWordTextDesc.Instance.GetNameRGB(element.heroXml.heroColor, element.heroXml.heroName, 21));
        XHHeroPublicFunction.Instance.FillStarElement(grid, element.star, 16, 2, -4, false);
        // State 0 shows equipment. State 1 shows the unlock button with a progress bar. Any other
        // state shows the NoCom marker with the progress bar.
        if(element.heroState == 0)
        {
                child = grid.Find("EquipS");
                child.gameObject.SetActive(true);
                XHHeroPublicFunction.Instance.FillEquipElement(child, element, "item_", XHRoleType.Hero);
        }
        else
        {
                if(element.heroState == 1)
                {
                        child = grid.Find("ComBin/ButtonCom");
                        // The unlock button handler is attached each time a state 1 hero is drawn
                        // into this item.
                        XHPublicFunction.AddBtnEvent(child.gameObject, new EventDelegate.Callback(this.HeroUnlockBtnEvent), XHButtonEventType.UIButton);
                }
                else
                {
                        child = grid.Find("ComBin/NoCom");
                }
                
                child.gameObject.SetActive(true);
                XHPublicFunction.SetProgressValue(grid, "ComBin/ProgressBar", element.sNum, element.nNum);
        }
        
        child = grid.Find("Sprite");
        // Find only matches while the child is still named Sprite, so the rename happens once per
        // item and later calls keep the first state name.
        if(child != null)
        {
                child.name = element.heroState.ToString();
        }
        
        UIButton button = grid.GetComponent<UIButton>();
        // Items are reused across fills, so the click handler is only added when none is present,
        // which avoids duplicate calls.
        if(button.onClick.Count == 0)
        {
                EventDelegate.Add(button.onClick, new EventDelegate.Callback(this.ItemBtnEvent));
        }
    }

    private void ItemBtnEvent()
    {
        UIButton button = UIButton.current;
        this.nowClickItem = button.transform;
        Transform head = this.nowClickItem.Find("Head");
        // The hero ID is taken from the name of the first UITexture under Head.
        this.nowItemId = int.Parse(head.GetComponentInChildren<UITexture>().name);
        this.heroAttribute = XHHeroDataManage.Instance.GetHeroByID(this.nowItemId);
        // State 0 opens the single-hero view, state 1 starts the unlock prompt, and other states
        // open the source panel.
        if(this.heroAttribute.heroState == 0)
        {
                this.StartCoroutine(this.WaitOpenSingle());
        }
        else if(this.heroAttribute.heroState == 1)
        {
                this.HeroUnlock();
        }
        else
        {
                XHUIViewPublicFunction.LoadSourcePanel(null, this.heroAttribute.heroXml, 21, this.nowItemId);
        }
    }

    private IEnumerator WaitOpenSingle()
    {
        // Input is blocked and the list hidden before the short wait; the block is lifted in
        // ReceieveSingleHeroMesg once the single panel is created.
        XHScenePanelManager.instance.LoadBoxcollider(true);
        this.gameTargetPanel.alpha = 0f;
        yield return new WaitForSeconds(0.05f);
        this.RequestSingleHero(this.nowItemId, XHSingleHeroState.DelegateEvent);
    }

    private void UpdateHeroAttributeList()
    {
        if(this.typeID == 0)
        {
                // The list reference comes straight from the data manager, not a copy.
                this.heroAttbutList = XHHeroDataManage.Instance.GetAllheroList;
        }
        else
        {
                this.heroAttbutList = XHHeroDataManage.Instance.GetHeroListByProfess(this.typeID);
        }
        
        this.heroCount = this.heroAttbutList.Count;
    }

    private void FillHeroItem()
    {
        if(this.isFirstOpen == false)
        {
                // On the first open LoadGridFinsh has already loaded the list, so it is only
                // reloaded on refreshes.
                this.UpdateHeroAttributeList();
        }
        
        if(this.lineWarnTarget != null)
        {
                this.lineWarnTarget.gameObject.SetActive(false);
        }
        
        // The panel stays hidden while items are moved and is shown again at the end.
        this.gameTargetPanel.gameObject.SetActive(false);
        int itemCount = this.itemList.Count;
        int columnIndex = 0;
        int lineIndex = 0;
        this.isLineWarn = false;
        this.updateList.Clear();
        for(int i = 0; i < itemCount; i++)
        {
            Transform item = this.itemList[i];
            // Surplus pooled items beyond the hero count are hidden and skipped.
            if(i >= this.heroCount)
            {
                    item.gameObject.SetActive(false);
                    continue;
            }
            
            this.SetSingleItemElement(this.heroAttbutList[i], item);
            if(this.isLineWarn)
            {
                    // After the divider, rows count down from 100 below it: with the divider at y
                    // -82, the second row under it sits at -82 - 100 - 152 = -334.
                    item.localPosition = new Vector3(this.arrange.startPos.x + columnIndex * this.arrange.columDis, this.lineWarnTarget.localPosition.y - 100f - lineIndex * this.arrange.lineDis, 0f);
            }
            else if(this.heroAttbutList[i].heroState == 2)
            {
                    // First state 2 hero: columns and rows restart under a new divider placed from
                    // this item's temporary position.
                    this.isLineWarn = true;
                    columnIndex = 0;
                    if(i == 0)
                    {
                            // The first item has no previous item, so it is put at y 290 and the
                            // divider lands at 210.
                            item.localPosition = new Vector3(item.localPosition.x, 290f, 0f);
                    }
                    else
                    {
                            // Borrowing the previous item's position puts the divider 80 below the
                            // last normal row; if item 3 sat at y -2, the divider goes to -82 and
                            // this item to -182.
                            item.localPosition = this.itemList[i - 1].localPosition;
                    }
                    
                    this.CreateLineWarn(item);
                    lineIndex = 0;
                    item.localPosition = new Vector3(this.arrange.startPos.x + columnIndex * this.arrange.columDis, this.lineWarnTarget.localPosition.y - 100f - lineIndex * this.arrange.lineDis, 0f);
            }
            else
            {
                    // Normal placement on the 3-column grid from startPos; for example i = 4 gives
                    // column 1 of row 1, at (6, -2).
                    item.localPosition = new Vector3(this.arrange.startPos.x + columnIndex * this.arrange.columDis, this.arrange.startPos.y - lineIndex * this.arrange.lineDis, 0f);
            }
            
            item.gameObject.SetActive(true);
            columnIndex++;
            // Every third item wraps to a new row.
            if(columnIndex % this.arrange.column == 0)
            {
                    columnIndex = 0;
                    lineIndex++;
            }
            
            // The "item_" prefix plus list index is parsed back in LockHeroEffect to find the
            // hero's position.
            item.name = "item_" + i;
            this.updateList.Add(item);
        }
        
        this.arrangeScripte.contentList = this.updateList;
        this.gameTargetPanel.gameObject.SetActive(true);
    }

    protected override void TypeItemBtn(GameObject obj)
    {
        // isChange is only set when a different button from the current one is pressed, so
        // repeated taps do nothing.
        this.isChange = false;
        switch(obj.name)
        {
            case "BtnAll":
                if(this.btnTypeStr != "BtnAll")
                {
                        this.isChange = true;
                        this.typeID = 0;
                }
                break;
            case "BtnOne":
                if(this.btnTypeStr != "BtnOne")
                {
                        this.isChange = true;
                        this.typeID = 1;
                }
                break;
            case "BtnTwo":
                if(this.btnTypeStr != "BtnTwo")
                {
                        this.isChange = true;
                        this.typeID = 2;
                }
                break;
            case "BtnThree":
                if(this.btnTypeStr != "BtnThree")
                {
                        this.isChange = true;
                        this.typeID = 3;
                }
                break;
            case "BtnFour":
                if(this.btnTypeStr != "BtnFour")
                {
                        this.isChange = true;
                        this.typeID = 4;
                }
                break;
            case "BtnFive":
                if(this.btnTypeStr != "BtnFive")
                {
                        this.isChange = true;
                        this.typeID = 5;
                }
                break;
            case "BtnSex":
                if(this.btnTypeStr != "BtnSex")
                {
                        this.isChange = true;
                        this.typeID = 6;
                }
                break;
        }
        
        // The button name is recorded even when nothing changes or the name matches no case.
        this.btnTypeStr = obj.name;
        if(this.isChange == false)
        {
                return;
        }
        
        // The highlight slides to the pressed button's x, and the scroll panel is reset before
        // refilling.
        this.backgroundMove.localPosition = new Vector3(obj.transform.localPosition.x, this.backgroundMove.localPosition.y, 0f);
        XHUIViewPublicFunction.PanelReset(this.gridPanelTarget, this.heroGridPanel, Vector3.zero);
        this.FillHeroItem();
    }

    protected void HeroUnlockBtnEvent()
    {
        UIButton button = UIButton.current;
        // The unlock button sits under ComBin inside the item, so two parent steps reach the item
        // itself.
        this.nowClickItem = button.transform.parent.parent;
        this.nowItemId = int.Parse(this.nowClickItem.GetComponentInChildren<UITexture>().name);
        this.heroAttribute = XHHeroDataManage.Instance.GetHeroByID(this.nowItemId);
        this.HeroUnlock();
    }

    protected void HeroUnlock()
    {
        // Opens a confirm prompt showing the hero's needed item count; confirming calls
        // RequestUnlock.
        XHUIViewPublicFunction.OpenPublicRemind(new XHDelegateListen.UIPanelBtnHandle(this.RequestUnlock), this.heroAttribute.heroXml.heroNeedItemNum.ToString(), XHDescType.ONETYPE, XHCostType.WING);
        return;
    }

    protected void RequestUnlock(GameObject obj)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("action", "act_6002");
        data.Add("heroId", this.nowItemId.ToString());
        // The handler is registered before the send so the reply is routed to
        // ReceieveUnlockHeroMesg.
        ValteTra.RegisterReceiveEvent("act_6002", new ValteTra.ReceiveDelegate(this.ReceieveUnlockHeroMesg));
        ValteTra.SendData("act6", data);
    }

    protected void ReceieveUnlockHeroMesg(string mesg)
    {
        if(this.ReceieveResult(mesg, XHServerModel.HeroUnlock) == false)
        {
                return;
        }
        
        this.StartCoroutine(this.LockHeroEffect(mesg));
    }

    /// <summary>
    /// Plays the reward effect and waits 1.5 seconds before updating data and showing the unlocked
    /// hero.
    /// </summary>
    private IEnumerator LockHeroEffect(string mesg)
    {
        XHRewardFunction.Instance.LoadRewardEffect();
        yield return new WaitForSeconds(1.5f);
        XHHeroAttribute hero = XHParsJsonData.GetSignleHeroAttribute(mesg, XHHeroModel.Unlock, XHRoleType.Hero);
        string itemName = this.nowClickItem.name;
        // Strips the five-letter "item_" prefix from the clicked item's name, so "item_7" gives
        // index 7.
        int number = int.Parse(itemName.Substring(5, itemName.Length - 5));
        XHHeroDataManage.Instance.SortHeroPosEnd(number);
        XHHeroDataManage.Instance.UpdateHeroActivite(hero);
        // The data manager moves the hero, marks it active and re-sorts before the items are
        // redrawn in place.
        XHHeroDataManage.Instance.SortHero();
        this.UpdatePanelElement();
        XHRewardFunction.Instance.rewardHeroPanel = new XHRewardFunction.HeroRewardDel((Transform content) =>
        {
            XHScenePanelManager.instance.LoadBoxcollider(false);
            // Stores the reward panel so UIButtonHandle can destroy it and XHUnlockButtonEvent can
            // pass its name on.
            this.unlockHeroPanel = content;
            this.StartCoroutine(XHUIViewPublicFunction.SetStarTweenAnimation(this.unlockHeroPanel));
        });
        XHRewardFunction.Instance.FillHero(new Vector3(14f, 70f, 2f), hero.heroXml, base.transform, new XHDelegateListen.UIPanelBtnHandle(this.UIButtonHandle), new EventDelegate.Callback(this.XHUnlockButtonEvent), "RewardHeroInfo");
    }

    protected void UIButtonHandle(GameObject obj)
    {
        // Closes the reward panel and hides the reward effect.
        UnityEngine.Object.Destroy(obj:  this.unlockHeroPanel.gameObject);
        XHRewardFunction.Instance.rewardEffect.gameObject.SetActive(false);
        return;
    }

    protected void XHUnlockButtonEvent()
    {
        UIButton button = UIButton.current;
        XHDelegateListen.PerformUIPanelBtnEvent(this.unlockHeroPanel.name, button);
    }

    public void RequestSingleHero(int heroId, XHSingleHeroState state)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("action", "act_6003");
        data.Add("heroId", heroId.ToString());
        // The handler is registered before the send so the reply reaches ReceieveSingleHeroMesg.
        ValteTra.RegisterReceiveEvent("act_6003", new ValteTra.ReceiveDelegate(this.ReceieveSingleHeroMesg));
        ValteTra.SendData("act6", data);
    }

    protected void ReceieveSingleHeroMesg(string mesg)
    {
        if(this.ReceieveResult(mesg, XHServerModel.Null) == false)
        {
                return;
        }
        
        XHScenePanelManager.instance.LoadOpenPanel();
        XHHeroAttribute hero = XHParsJsonData.GetSignleHeroAttribute(mesg, XHHeroModel.SingSkill, XHRoleType.Hero);
        LoaderInfo.CallBack callBack = new LoaderInfo.CallBack((Object target) =>
        {
            this.PerformPanel(false);
            // The list panel drops to depth 2 while the single-hero panel is open; WaitUpdatePanel
            // puts it back to 3.
            this.gameTargetPanel.depth = 2;
            XHPublicFunction.CreateFirstUIPanel(XHFixedConstFunction.Insatnce.uiParentTarget, target as GameObject, Vector3.zero, "XHSingleHeroPanel");
            // Listeners on singleEvent receive the hero parsed from the reply after the panel is
            // created.
            if(this.singleEvent != null)
            {
                    this.singleEvent.Invoke(hero);
            }
            
            XHScenePanelManager.instance.LoadBoxcollider(false);
        });
        TFResources.LoadUIPrefabs("XHUI/HeroPanelUI/XHSingHeroView", callBack, true);
    }

    private void PerformPanel(bool result)
    {
        // Shows or hides the filter buttons, background and grid together.
        this.btnType.SetActive(result);
        this.backGround.SetActive(result);
        this.gridPanelTarget.gameObject.SetActive(result);
    }

    private void UpdatePanelElement()
    {
        // Redraws item contents without moving them; it expects itemList to hold at least as many
        // entries as the list.
        if(this.isFirstOpen == false)
        {
                this.UpdateHeroAttributeList();
        }
        
        int heroNum = this.heroAttbutList.Count;
        Transform item = null;
        for(int i = 0; i < heroNum; i++)
        {
            item = this.itemList[i];
            this.heroAttribute = this.heroAttbutList[i];
            this.SetSingleItemElement(this.heroAttribute, item);
        }
    }

    public void SingleBackHeroPanel()
    {
        XHScenePanelManager.instance.LoadBoxcollider(true);
        // Invoke finds WaitUpdatePanel by name, so renaming that method stops the refresh.
        this.Invoke(methodName:  "WaitUpdatePanel", time:  0.05f);
    }

    private void WaitUpdatePanel()
    {
        XHScenePanelManager.instance.LoadBoxcollider(false);
        this.gameTargetPanel.alpha = 1f;
        // Asks for fresh hero data with action act_6001; the reply is handled in ReceieveHeroMesg.
        XHServerCommData.UnifiedPanelRequest("act6", "act_6001", new ValteTra.ReceiveDelegate(this.ReceieveHeroMesg));
        this.PerformPanel(true);
        this.gameTargetPanel.depth = 3;
        XHFixedConstFunction.Insatnce.starSpriteSize = new Vector2(24f, 24f);
        XHTitleElementView.Insatnce.SetEnable(true);
    }

    private void ReceieveHeroMesg(string mesg)
    {
        if(this.ReceieveResult(mesg, XHServerModel.Null) == false)
        {
                return;
        }
        
        // Parses the reply into the shared hero data, then reloads the filtered list and redraws
        // the items in place.
        XHParsJsonData.ParseHeroData(mesg, XHRoleType.Hero);
        this.UpdateHeroAttributeList();
        this.UpdatePanelElement();
    }

    public static XHHeroView Insatnce;
}
