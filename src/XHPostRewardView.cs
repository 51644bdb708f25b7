/*
 * Shows one mail's sender, time, text and attached rewards, and claims them. Awake subscribes
 * PostReward to byIdFindContent; when that is raised with a mail id, PostReward fills the labels
 * and turns each attachment into an item. LoadGridFinsh lays out and fills one cell per collected
 * item, so the id must arrive before the grid loads or the grid is empty. A claim sends act_8002
 * with the mail's seq. A successful reply shows the items and disables the button. OnDestroy
 * unsubscribes and reports through performFinsh whether the claim succeeded.
 */
using System.Collections.Generic;
using UnityEngine;

public class XHPostRewardView : XHArrangeBase
{
    /// <summary>
    /// 邮件生成的物品
    /// </summary>
    private List<XHItemSingle> itemSingle = new List<XHItemSingle>();
    /// <summary>
    /// 邮件类
    /// </summary>
    private XHPost post = new XHPost();
    /// <summary>
    /// 是否已领取
    /// </summary>
    private bool isReceieve;

    /// <summary>
    /// 领取按钮
    /// </summary>
    private UIButton btnReceieve;

    protected override void Awake()
    {
        base.Awake();
        XHDelegateListen.byIdFindContent += new XHDelegateListen.ByIDFindContentDel(PostReward);
        gridPath = "XHUI/Public/ItemBasicNoName";
        panelPath = "RewardLog/ItemPanel";
        panelDepth = 6;
        // Sets the grid scale on the shared constants instance to 0.7 before loading.
        XHFixedConstFunction.Insatnce.gridLocalScale = new Vector3(0.7f, 0.7f, 1f);
    }

    void Start()
    {
        LoadUIElement();
    }

    /// <summary>
    /// 当界面销毁
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Unsubscribing with a new delegate works because delegate equality compares target and
        // method.
        XHDelegateListen.byIdFindContent -= new XHDelegateListen.ByIDFindContentDel(PostReward);
        if (XHDelegateListen.performFinsh != null)
        {
            // Tells listeners whether a claim succeeded before the panel closed.
            XHDelegateListen.performFinsh(isReceieve);
        }
    }

    protected override void ArrangeElement()
    {
        // One horizontal row of four cells 86 units apart.
        arrange.line = 1;
        arrange.column = 4;
        arrange.startPos = new Vector3(-155f, -10f, 0f);
        arrange.columDis = 86;
        arrange.isVertical = false;
        arrange.clipSize = new Vector2(400f, 110f);
        arrange.totalCount = totalCount;
    }

    /// <summary>
    /// Grid加载完后
    /// </summary>
    protected override void LoadGridFinsh()
    {
        gameTargetPanel.alpha = 1f;
        ArrangeElement();
        CreateGridPanel();
        FirstGridIsFalse(false);
        int length = itemSingle.Count;
        for (int i = 0; i < length; i++)
        {
            // Cell i receives item i, so there must be at least as many cells as items.
            XHUIFillFunction.FilleElement(itemSingle[i], updateGridList[i], XHRewardFunction.Instance.ItemBtnEvent);
        }
        SetPanelBtnEvent();
    }

    /// <summary>
    /// 填充信息
    /// </summary>
    /// <param name="id"></param>
    private void PostReward(int id)
    {
        post = XHPostDataManage.Instance.GetPostData(id);
        XHPublicFunction.SetUILabelContentPath(base.transform, "Source", "发件人: 系统邮件");
        XHPublicFunction.SetUILabelContentPath(base.transform, "Timee", post.utime.ToString());
        XHPublicFunction.SetUILabelContentPath(base.transform, "Desc", post.content);
        int length = post.rewardList.Count;
        totalCount = length;
        for (int i = 0; i < length; i++)
        {
            XHReward reward = post.rewardList[i];
            // Type 21 is built with LoadHeroTexture, which also takes the conversion value; every
            // other type uses LoadTexture.
            if (reward.rewType != 21)
            {
                itemSingle.Add(LoadTexture(reward.rewType, reward.rewId, reward.rewNumber));
            }
            else
            {
                itemSingle.Add(LoadHeroTexture(reward.rewType, reward.rewId, reward.rewNumber, reward.rewConversion));
            }
        }
    }

    /// <summary>
    /// 设置按钮事件
    /// </summary>
    protected override void SetPanelBtnEvent()
    {
        // Collects every UIButton under this panel, including inactive ones, without calling the
        // base version; only BtnClose and BtnReward are wired.
        this.btnBaseS = this.gameObject.GetComponentsInChildren<UIButton>(true);
        int length = this.btnBaseS.Length;
        for (int i = 0; i < length; i++)
        {
            switch (this.btnBaseS[i].name)
            { 
                //关闭按钮
                case "BtnClose":
                    uiButtDict.Add(btnBaseS[i], CloseWindow);
                    break;

                //领取按钮
                case "BtnReward":
                    uiButtDict.Add(btnBaseS[i], GetReward);
                    // Kept so ReceieveReward can disable this button after a successful claim.
                    btnReceieve = btnBaseS[i];
                    break;
            }
        }
        XHDelegateListen.AddBtnEventByUIButton(uiButtDict, XHUIButtonEvent, this.gameObject.name);
    }

    /// <summary>
    /// 请求领取奖励
    /// </summary>
    private void GetReward(GameObject obj)
    {
        // Cleared when the request is sent; isReceieve becomes true only once the server confirms the
        // claim.
        isReceieve = false;
        Dictionary<string, object> dic = new Dictionary<string, object>()
        {
            {"action","act_8002"},
            {"seq",post.seq}
        };
        // The reply handler is registered before the request is sent.
        ValteTra.RegisterReceiveEvent("act_8002", ReceieveReward);
        ValteTra.SendData("act8", dic);
    }

    /// <summary>
    /// 接受服务器发过来的信息
    /// </summary>
    private void ReceieveReward(string mesg)
    {
        if (ReceieveResult(mesg, XHServerModel.PostReceieve))
        {
            XHUIViewPublicFunction.ShowHasRewardPanel(itemSingle);
            isReceieve = true;
            // Disables the button in every way shown here: the component, its grey sprite, the
            // "已接收" label and its collider.
            btnReceieve.enabled = false;
            XHPublicFunction.SetButtonImage(btnReceieve, "btn_galy", "btn_galy",false);
            XHPublicFunction.SetUILabelContentPath(btnReceieve.transform, "Label", "已接收");
            btnReceieve.gameObject.GetComponent<BoxCollider2D>().enabled = false;
        }
    }
}
