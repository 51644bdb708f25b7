/*
 * Runs the mail list window. On load it takes the post list from XHPostDataManage and builds one
 * row per mail, named "item_" plus the mail seq, stacked downward. It tracks rows ticked for
 * deletion in deleItemList and shows a "chosen/total" label. Clicking a row loads the reward
 * dialog prefab once, opens it and passes the mail id through XHDelegateListen.byIdFindContent; a
 * true performFinsh result then removes that row and its mail. Delete sends act_8003 with the seq
 * strings of ticked rows and removes those rows when the reply succeeds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class XHPostView : XHScrollBarEvent
{
    Transform itemParent;
    List<XHPost> postList = new List<XHPost>();
    /// <summary>
    /// Holds the row Transforms themselves, so later matching against itemList is by reference.
    /// Each row name carries the mail seq after the five-character "item_" prefix.
    /// </summary>
    List<Transform> deleItemList = new List<Transform>();

    /// <summary>
    /// Rows are placed at y = startPosY - interval * i, so with -32 and 102 the third row (i = 2)
    /// sits at -236.
    /// </summary>
    int startPosY;
    bool isAllChoose;
    /// <summary>
    /// Numerator of the label. Select-all sets it straight to postList.Count instead of counting
    /// deleItemList.
    /// </summary>
    int chooseCount;
    UILabel numLabel;
    GameObject rewardPrefab;
    UIPanel panel;
    int mailId;

    void Start()
    {   
        XHScenePanelManager.instance.AddTitleTarget(gameObject);
        prefabPath = "ItemPost";
        InitPerform();
        // Subscribed here and removed in OnDestroy, so a destroyed view no longer receives
        // reward-close results.
        XHDelegateListen.performFinsh += CloseReward;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();  
        XHDelegateListen.performFinsh -= CloseReward;
    }

    protected override void LoadFinsh()
    {
        gamePanel.alpha = 1;
        //主动调用窗口各种效果
        PanelAlphaFinsh(true, "youxiang_xiang");        
        panelTarget = transform.Find("PostPanel/Panel");
        itemParent = panelTarget.Find("UIChild");
        slidingRang = 430;
        startPosY = -32;
        interval = 102;
        panel = panelTarget.GetComponent<UIPanel>();
        postList = XHPostDataManage.Instance.GetPostList();
        AddScrollBarEnevtByParent(panelTarget);
        PerformFillItem();
        chooseCount = 0;
        numLabel = transform.Find("SendMesg/Number").GetComponent<UILabel>();
        // Starts as "0/N", for example "0/3" with three mails.
        numLabel.text = chooseCount + "/" + postList.Count;
    }

    /// <summary>
    /// itemList is filled in postList order, so right after loading itemList[i] is the row for
    /// postList[i].
    /// </summary>
    void PerformFillItem()
    {
        int len = postList.Count;
        Transform itemRoot = null;
        string showStr = string.Empty;
        for(int i = 0; i < len; i++)
        {
            // The row name is how every other method gets the mail seq back, via Substring(5).
            itemRoot = XHPublicFunction.CreateObj(itemParent, itemPrefab, new Vector3(55, startPosY - interval * i, 0), "item_" + postList[i].seq);
            showStr = "主题:" + postList[i].title;
            XHPublicFunction.SetUILabelContentPath(itemRoot, "Title", showStr);
            showStr = "发件人: 系统邮件";
            XHPublicFunction.SetUILabelContentPath(itemRoot, "Source", showStr);
            XHPublicFunction.SetUILabelContentPath(itemRoot, "Timee", postList[i].utime.ToString());
            XHPublicFunction.SetUILabelContentPath(itemRoot, "Day", postList[i].days + "天后自动删除");

            // A click on the whole row opens the reward dialog, while the "Toggle" child only
            // changes the delete selection.
            XHPublicFunction.AddBtnEvent(itemRoot.gameObject, new EventDelegate.Callback(ItemButtEvent), XHButtonEventType.UIButton);
            XHPublicFunction.AddBtnEventByPath(itemRoot, "Toggle", new EventDelegate.Callback(ToggleBtnEvent), XHButtonEventType.UIButton);
            itemList.Add(itemRoot);
        }
    }

    void AllChooseState()
    {       
        int len = itemList.Count;
        TweenAlpha[] alphas = null;
        for (int i = 0; i < len; i++)
        {
            alphas = itemList[i].GetComponentsInChildren<TweenAlpha>(true);
            for (int j = 0; j < alphas.Length; j++)
            {                
                // The break below means only the first tween named "Checkmark" in each row is
                // played. Inactive children are searched too.
                if (alphas[j].name == "Checkmark")
                {
                    if (!isAllChoose)
                    {
                        alphas[j].PlayReverse();
                        // Rows already ticked one by one are in deleItemList before select-all, so
                        // they are not added a second time. Every copy of the row is taken out.
                        deleItemList.RemoveAll(t => t == itemList[i]);
                    }
                    else
                    {
                        alphas[j].PlayForward();
                        if (!deleItemList.Contains(itemList[i]))
                            deleItemList.Add(itemList[i]);
                    }
                    break;
                }
            }
        }        
    }

    /// <summary>
    /// 状态栏
    /// </summary>
    public void ToggleBtnEvent()
    {
        // The toggle sits directly under the row, so its parent is the same Transform held in
        // itemList. ReceieveDele can then find it by reference.
        UIButton butt = UIButton.current;
        if (XHPublicFunction.ChangeChooseState())
        {
            deleItemList.Add(butt.transform.parent);
            chooseCount++;
        }
        else
        {
            deleItemList.Remove(butt.transform.parent);
            chooseCount--;
        }
        
        numLabel.text = chooseCount + "/" + postList.Count;
    }

    public void DeleteBtnEvent()
    {
        int len = deleItemList.Count;
        // With nothing ticked, no request is sent.
        if (len > 0)
        {
            List<string> seqList = new List<string>();
            for (int i = 0; i < len; i++)
            {
                // For example "item_12".Substring(5, 7 - 5) gives "12".
                seqList.Add(deleItemList[i].name.Substring(5, deleItemList[i].name.Length - 5));
            }            
            Dictionary<string, object> data;
            data = new Dictionary<string, object>
		    {
			    { "action", "act_8003" },			    
                { "seqLt", seqList }
            };
            // The reply handler is registered before the send, so the act_8003 answer is routed to
            // ReceieveDele.
            ValteTra.RegisterReceiveEvent("act_8003", ReceieveDele);
            ValteTra.SendData("act8", data);
        }    
    }   

    protected override void ItemButtEvent()
    {
        base.ItemButtEvent();
        // The dialog prefab loads on the first row click only and is kept in rewardPrefab. Later
        // clicks build the dialog straight away.
        if (rewardPrefab == null) {
            LoaderInfo.CallBack call = (UnityEngine.Object target) =>
            {
                rewardPrefab = target as GameObject;
                CreateRewardPanel();
            };
            TFResources.LoadUIPrefabs("XHUI/SmallDialog/PostReward", call, true);            
        }
        else
        {
            CreateRewardPanel();
        }
    }

    void CreateRewardPanel()
    {
        Transform rewardPanel = XHPublicFunction.CreateObjReture(XHFixedConstFunction.Insatnce.uiParentTarget, rewardPrefab, Vector3.zero, "XHPostRewardPanel").transform;
        // mailId is stored here so CloseReward can remove the same mail from postList later.
        mailId = int.Parse(nowClickItem.name.Substring(5, nowClickItem.name.Length - 5));
        // The content lookup only runs if some listener has subscribed to byIdFindContent.
        if (XHDelegateListen.byIdFindContent != null)
        {
            XHDelegateListen.byIdFindContent(mailId);
        }
    }

    protected override void UIButtonEvent()
    {
        UIButton butt = UIButton.current;
        switch (butt.name)
        {
            case "BtnClose":
                StartCoroutine(XHPublicFunction.ShootDestroy(gameObject));
                break;
            case "BtnDelete":
                DeleteBtnEvent();
                break;
            // Each press flips select-all. With four mails the first press shows "4/4" and the
            // second "0/4", and AllChooseState then syncs checkmarks and deleItemList.
            case "AllChoose":
                if (!isAllChoose)
                {
                    isAllChoose = true;
                    chooseCount = postList.Count;
                    numLabel.text = chooseCount + "/" + postList.Count;
                }
                else
                {
                    isAllChoose = false;
                    chooseCount = 0;
                    numLabel.text = chooseCount + "/" + postList.Count;
                }
                AllChooseState();
                break;
        }
    }

    void CloseReward(bool result)
    {
        // A false result leaves the list untouched.
        if (result)
        {
            int len = itemList.Count;           
            for (int i = 0; i < len; i++)
            {
                if (itemList[i] == nowClickItem)
                {
                    // The row's position i + 1 and the row are handed to ExchangeCoontenPosition,
                    // whose returned list replaces itemList. The scroll is then refreshed and the
                    // mail dropped from postList.
                    itemList = XHWindowPanelFunction.ExchangeCoontenPosition(itemList, i + 1, nowClickItem, true);
                    ScrollBarMoveEvent();
                    UpdatePost(mailId);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// 收到删除邮件的结果
    /// </summary>
    void ReceieveDele(string mesg)
    {
        if (ReceieveResult(mesg, XHServerModel.PostDele))
        {
            XHWindowPanelFunction.PanelReset(new Vector3(0, 5, 0), panelTarget, panel);
            int len = 0; 
            // Only the counts are compared. When every row is ticked, all rows are destroyed in
            // one pass instead of one by one.
            if (deleItemList.Count == itemList.Count)
            {
                len = itemList.Count;
                for (int i = 0; i < len; i++)
                {
                    Destroy(itemList[i].gameObject);
                }
                itemList.Clear();
                deleItemList.Clear();
                postList.Clear();
                chooseCount = 0;
                // postList is already empty here, so UpdatePost finds no match and only sets the
                // label to "0/0".
                UpdatePost(0);
            }
            else
            {
                len = deleItemList.Count;
                for (int i = 0; i < len; i++)
                {
                    // Each ticked row is looked up in the current itemList, which is reassigned
                    // after every removal, so the search restarts against the updated list.
                    for (int j = 0; j < itemList.Count; j++)
                    {
                        if (itemList[j] == deleItemList[i])
                        {
                            chooseCount--;
                            UpdatePost(int.Parse(itemList[j].name.Substring(5, itemList[j].name.Length - 5)));
                            itemList = XHWindowPanelFunction.ExchangeCoontenPosition(itemList, j + 1, itemList[j], true);
                            ScrollBarMoveEvent();
                            break;
                        }
                    }
                }
            }
            // Both branches end with an empty selection.
            deleItemList.Clear();            
        }
    }

    /// <summary>
    /// Removes at most the first mail whose seq equals id. An id with no match, such as 0 on an
    /// empty list, only refreshes the label.
    /// </summary>
    void UpdatePost(int id)
    {
        int len = postList.Count;
        for (int i = 0; i < len; i++)
        {
            if (id == postList[i].seq)
            {
                postList.Remove(postList[i]);
                break;
            }
        }
        numLabel.text = chooseCount + "/" + postList.Count;
    }
}
