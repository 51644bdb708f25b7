/*
 * Shows heroes in a 3x3 scrolling grid and levels them by spending an upgrade item whose count
 * comes from XHBackpackView. Pressing a hero's head snapshots its level, experience and the item
 * total. One item is spent at once, and after a 1 s hold one more every 0.1 s; each adds propExp,
 * and UpdateLevel rolls excess experience into levels. On release the accumulated count goes out
 * as a single act_5011 request. Success keeps the new values and adds the count to reductCount;
 * refusal, or nothing spent, restores the snapshot. reductCount is handed to the backpack's
 * UpgradeUse when the view is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 英雄突飞类
/// </summary>
public class XHUpgradeHeroView : XHArrangeBase
{
    /// <summary>
    /// 点击按钮次数
    /// </summary>
	private int propCount = 0;
    /// <summary>
    /// Running total of items the server has confirmed, reported to the backpack in OnDestroy.
    /// </summary>
    private int reductCount = 0;
    private int total = 0;
    private int propId = 0;
    private int propExp = 0;
    /// <summary>
    /// originalTotal through originalLv are the press-time snapshot that FalseUpground writes back.
    /// </summary>
    private int originalTotal = 0;
    private int originalExp = 0;
    private int originalTotalExp = 0;
    private int originalLv = 0;
    private UILabel numberText;
    private List<XHHeroAttribute> heroList = new List<XHHeroAttribute>();
    private XHHeroAttribute heroAttribute = new XHHeroAttribute();

    protected override void Awake()
    {   //设置星大小
        base.Awake();
        // Sets the shared star sprite size to 24x24 after the base Awake.
        XHFixedConstFunction.Insatnce.starSpriteSize = new Vector2(24F, 24F);
    }

    private void Start()
    {
        numberText = transform.Find("Number").GetComponent<UILabel>();
        total = XHBackpackView.instance.propCount;
        numberText.text = total.ToString();
        propId = XHBackpackView.instance.propId;
        // Experience per item comes from the game-limit entry keyed by propId + 2; int.Parse
        // throws if that value is not numeric.
        propExp = int.Parse(XHHelpModelCSV.Instance.GetGameLimit(propId + 2).value);
        XHScenePanelManager.instance.AddTitleTarget(gameObject);
        // Position and load paths are assigned before LoadUIElement is called.
        panelPos = new Vector3(0, -52f, 0);
        panelPath = "PanelType";
        gridPath = "XHUI/HeroPanelUI/HeroUpdradeItem";
        LoadUIElement();
        XHRewardFunction.Instance.isEffectType = true;
        StartCoroutine(WaitShoot());
    } 

    IEnumerator WaitShoot()
    {
        // The backpack panel is hidden after 0.1 s if it still exists.
        yield return new WaitForSeconds(0.1f);
        if (XHBackpackView.instance != null)
        {
            XHBackpackView.instance.gameObject.SetActive(false);
        }
    }

    protected override void LoadGridFinsh()
    {
        gameTargetPanel.alpha = 1f;
        panelDepth = 4;
        PanelAlphaFinsh(true, "wujiang_jiang_up_grade");
        heroList = XHHeroUpgradeDataManager.Instance.GetAllHero;
        totalCount = heroList.Count;
        ArrangeElement();
        CreateGridPanel();
        // Items and heroes are paired by index, in the order GetAllHero returns them.
        int length = itemList.Count;
        for (int i = 0; i < length; i++)
        {
            SetSingleItemElement(heroList[i], itemList[i]);
        }
    }

    /// <summary>
    /// 排版规则
    /// </summary>
    protected override void ArrangeElement()
    {
        arrange.line = 3;
        arrange.column = 3;
        arrange.startPos = new Vector3(-292f, 152f, 0);
        arrange.columDis = 298;
        arrange.lineDis = 152;
        arrange.isVertical = true;
        arrange.clipSize = new Vector2(910F, 465F);
        arrange.totalCount = totalCount;
    }

    protected override void OnDestroy()
    {
        if (XHBackpackView.instance != null)
        {
            // Only server-confirmed spends are passed back.
            XHBackpackView.instance.UpgradeUse(reductCount);
        }
        base.OnDestroy();

    }

    /// <summary>
    /// 设置单个格子里面的内容
    /// </summary>
    private void SetSingleItemElement(XHHeroAttribute element, Transform grid)
    {
        Transform iconTF = null;
        Transform heroTF = grid.Find("Head");
        XHUIFillFunction.LoadTextureFill(heroTF, false, element.heroXml.heroID, XHPropType.heroType, element.heroXml.heroHeadIcon);
        XHPublicFunction.SetUILabelContentPath(grid, "LV", "等级: " + element.heroXml.heroLevel.ToString());
        int quality = XHWordTextDesc.Instance.Quality(element.heroXml.heroColor);
        XHPublicFunction.SetUISpriteContentPath(heroTF, "Background", "item_" + quality, false);
        XHUIFillFunction.FillMarkHero(heroTF, element.heroXml.heroProfess, quality, element.heroXml.heroID, 21);
        XHPublicFunction.SetUILabelContentPath(grid, "Name", XHWordTextDesc.Instance.GetNameRGB(element.heroXml.heroColor, element.heroXml.heroName, 21));
        XHPublicFunction.SetProgressValue(grid.Find("ProgressBar"), element.heroExp, element.heroNextExp);
        XHHeroPublicFunction.Instance.FillStarElement(grid, element.star, 16, 2,-4,false);
        iconTF = grid.Find("Sprite");
        if (iconTF != null)
        {
            // The Sprite child is renamed to the hero's state text.
            iconTF.name = element.heroState.ToString();
        }
        UIEventTrigger eventTrigger = heroTF.GetComponent<UIEventTrigger>();
        // Pressing starts spending and releasing ends it and sends the request.
        EventDelegate.Add(eventTrigger.onPress, ItemBtnPressEvent);
        EventDelegate.Add(eventTrigger.onRelease, ItemBtnHoverOutEvent);
    }

    private void ItemBtnHoverOutEvent()
    {
        CancelInvoke("AddPropCount");
        ReceieveSend();
    }

    /// <summary>
    /// Stops the repeat; if exactly one item was spent, it redraws the level and bar from the
    /// current hero data and sends.
    /// </summary>
    private void ItemBtnEvent()
    {
        CancelInvoke("AddPropCount");//如果在相加之前，就点击，立即停止相加，并加1
        if (propCount == 1)
        {
            XHPublicFunction.SetUILabelContentPath(nowClickItem, "LV", "等级: " + heroAttribute.heroXml.heroLevel.ToString());
            XHPublicFunction.SetProgressValue(nowClickItem.Find("ProgressBar"), heroAttribute.heroExp, heroAttribute.heroNextExp);
            ReceieveSend();
        }
    }

    /// <summary>
    /// 点击事件
    /// </summary>
    private void ItemBtnPressEvent()
    {
        UIEventTrigger eventTrigger = UIEventTrigger.current;
        nowClickItem = eventTrigger.transform.parent;
        // The hero ID is read from the name of the UITexture under Head; a non-numeric name makes
        // int.Parse throw.
        GetHeroByID(int.Parse(nowClickItem.Find("Head").GetComponentInChildren<UITexture>().name));
        originalLv = heroAttribute.heroXml.heroLevel;
        originalExp = heroAttribute.heroExp;
        originalTotalExp = heroAttribute.heroNextExp;
        originalTotal = total;
        propCount = 0;
        // With no items left nothing is spent, so propCount stays 0 and the release restores the
        // snapshot.
        if (total > 0)
        {
            AddPropCount();
            InvokeRepeating("AddPropCount", 1f, 0.1f);
        }
    }

    /// <summary>
    /// 加突飞令
    /// </summary>
    private void AddPropCount()
    {
        // With total 2, two calls spend one each; the third call takes total to -1, resets it to
        // 0, stops the repeat and shows a shortage notice without changing propCount.
        total--;
        if (total >= 0)
        {
            propCount++;
        }
        else
        {
            total = 0;
            CancelInvoke("AddPropCount");//取消调用
            numberText.text = total.ToString();
            XHUIViewPublicFunction.LoadRemind("突飞令不足");
            return;
        }
        heroAttribute.heroExp = heroAttribute.heroExp + propExp;
        UpdateLevel();
        // Past the player's level, the spend still counts and the repeat keeps running, but the
        // display is not refreshed; ReceieveSend later restores the snapshot.
        if (heroAttribute.heroXml.heroLevel > Singleton<TcpPlayerBaseData>.instance.lv)
        {
            XHUIViewPublicFunction.LoadRemind("已达到顶级，请先升级主公");
            return;
        }
        numberText.text = total.ToString();
        XHPublicFunction.SetUILabelContentPath(nowClickItem, "LV", "等级: " + heroAttribute.heroXml.heroLevel.ToString());
        XHPublicFunction.SetProgressValue(nowClickItem.Find("ProgressBar"), heroAttribute.heroExp, heroAttribute.heroNextExp);
    }
    /// <summary>
    /// 还原数据
    /// </summary>
    private void FalseUpground()
    {
        total = originalTotal;
        heroAttribute.heroXml.heroLevel = originalLv;
        heroAttribute.heroExp = originalExp;
        heroAttribute.heroNextExp = originalTotalExp;
    }

    /// <summary>
    /// 更新突飞等级
    /// </summary>
    private void UpdateLevel()
    {
       
        // Carries overflow into the next level and recurses. For example, 90 + 50 = 140 against
        // 100 leaves 40, raises the level by one and loads the next requirement from the level
        // table.
        if (heroAttribute.heroExp >= heroAttribute.heroNextExp)
        {
            heroAttribute.heroExp = heroAttribute.heroExp - heroAttribute.heroNextExp;
            heroAttribute.heroXml.heroLevel++;
            heroAttribute.heroNextExp = XHHeroUpgradeDataManager.Instance.GetHeroExpByLevel(heroAttribute.heroXml.heroLevel);
            UpdateLevel();
        }
    }

    private void ReceieveSend()
    {
        // Nothing spent, or a level above the player's, restores the snapshot and its display and
        // sends no request.
        if (propCount <= 0 || heroAttribute.heroXml.heroLevel > Singleton<TcpPlayerBaseData>.instance.lv)
        {
            FalseUpground();
            numberText.text = total.ToString();
            XHPublicFunction.SetUILabelContentPath(nowClickItem, "LV", "等级: " + originalLv.ToString());
            XHPublicFunction.SetProgressValue(nowClickItem.Find("ProgressBar"), originalExp, originalTotalExp);
            return;
        }
        // The request carries the item count, item id and hero id.
        Dictionary<string, object> dic = new Dictionary<string, object>()
        {
            {"action" ,"act_5011"},
            {"num",propCount}, //英雄升级
            {"propId",propId},
            {"heroId",heroAttribute.heroXml.heroID}
        };
        // The reply handler is registered before every send.
        ValteTra.RegisterReceiveEvent("act_5011", SucceedMesg);
        ValteTra.SendData("act5", dic);
    }

    /// <summary>
    /// Takes the first hero with a matching ID; if none matches, the previous selection stays.
    /// </summary>
    public void GetHeroByID(int heroID)
    {
        int length = heroList.Count;
        for(int i=0;i<length;i++)
        {
            if(heroID == heroList[i].heroXml.heroID)
            {
                heroAttribute = heroList[i];
                break;
            }
        }
    }
    /// <summary>
    /// 升级成功处理
    /// </summary>
    /// <param name="mesg"></param>
    private void SucceedMesg(string mesg)
    {
        if (ReceieveResult(mesg, XHServerModel.HeroUpgrade))
        {
            // Only confirmed spends are added to reductCount; the local hero data keeps the new
            // level.
            reductCount += propCount;
            // The congratulation is shown only when the level rose above the snapshot.
            if (heroAttribute.heroXml.heroLevel - originalLv > 0)
            {
                XHUIViewPublicFunction.LoadRemind("恭喜你升级了");
            }
        }
        else
        {
            // On refusal the hero, the item total and the display go back to the snapshot.
            FalseUpground();
            numberText.text = total.ToString();
            XHPublicFunction.SetUILabelContentPath(nowClickItem, "LV", "等级: " + originalLv.ToString());
            XHPublicFunction.SetProgressValue(nowClickItem.Find("ProgressBar"), originalExp, originalTotalExp);
        }
    }
	
}
