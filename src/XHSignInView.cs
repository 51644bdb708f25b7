/*
 * Shows the monthly sign-in calendar. Start queues the icon of every reward in the sign-in list,
 * and once loading finishes it sets the panel and grid paths and calls LoadUIElement.
 * LoadGridFinsh then lays out totalCount cells and FillPanel marks each day as signed, signable
 * today, or open for a make-up sign-in. A normal sign-in sends act_2006 and a make-up sends
 * act_2007; serverModel records which one so the reply is checked against it. After success the
 * cell shows signed and the following cell may become a make-up cell.
 */
using UnityEngine;
using System.Collections.Generic;

public class XHSignInView : XHArrangeBase 
{
	UILabel itemNumber;
    /// <summary>
    /// Overwritten before every request and read by the reply handler.
    /// </summary>
    XHServerModel serverModel = XHServerModel.SignIn;
    /// <summary>
    /// The clicked cell, which UpdateSignInState marks as signed after the reply.
    /// </summary>
    Transform nowSignIn;
    GameObject tipPanel;

    void Start()
    {
        tipPanel = transform.Find("TipPanel").gameObject;
        // The tip panel is opened by the title's remind button and closed by clicking its "bg1"
        // background.
        XHPublicFunction.AddBtnEventByPath(tipPanel.transform, "bg1", new EventDelegate.Callback(BtnTipBox), XHButtonEventType.UIEventTrigger);
        XHPublicFunction.AddBtnEventByPath(transform, "Title/ButtonRemind", new EventDelegate.Callback(BtnRemind), XHButtonEventType.UIButton);
        List<XHSignInReward> signInRewardList = XHSignInDataManager.Instance.GetSingleRewardList();        
        for (int i = 0; i < signInRewardList.Count; i++)
        {
            List<XHGiftReward> giftReward = XHPublicFunction.GetGiftReward(signInRewardList[i].itemReward);
            for (int j = 0; j < giftReward.Count; j++)
            {
                XHItemSingle tempSingle = XHUIFillFunction.GetItemSingleItem(giftReward[j], 1);
                XHLoadAssetBundle.SaveSingleLoadElement(tempSingle.typeId, tempSingle.iconId);
            }
        }


        // Assigned before LoadAssetResIcon is called so the grid setup runs after the icons are
        // loaded.
        XHLoadAssetBundle.loadFinshHandle = () =>
        {
            panelPath = "Panel";
            gridPath = "XHUI/Public/ItemSignIn";
            itemNumber = transform.Find("Title/Number").GetComponent<UILabel>();

            LoadUIElement();
        };
        XHLoadAssetBundle.LoadAssetResIcon();
    }

    void BtnRemind()
    {
        tipPanel.SetActive(true);
    }

    void BtnTipBox()
    {
        tipPanel.SetActive(false);
    }

    protected override void LoadGridFinsh()
    {
        gameTargetPanel.alpha = 1;
        PanelAlphaFinsh(true, string.Empty);        
        panelDepth = 4;
        // ArrangeElement copies totalCount into the layout, so it must be set before that call.
        totalCount = XHSignInDataManager.Instance._totalDay;    
        SetPanelBtnEvent();
        ArrangeElement();
        CreateGridPanel();
        FillPanel();
    }

    protected override void ArrangeElement()
    {
        arrange.line = 4;
        arrange.column = 5;
        arrange.startPos = new Vector3(-314, 160, 0);
        // Columns are 158 apart from x = -314, so the fifth column (index 4) sits at x = 318.
        arrange.columDis = 158;
        arrange.lineDis = 136;
        arrange.isVertical = true;
        arrange.clipSize = new Vector2(870, 454);
        arrange.totalCount = totalCount;
    }

    protected override void CloseWindow(GameObject obj)
    {
        base.CloseWindow(obj);
        TFCharacter.ClearHeroUITexture();
        XHScenePanelManager.instance.SetMainScenePanelEnabel(true);
    }

    void FillPanel()
    {
        XHPublicFunction.SetUILabelContentPath(transform, "Title/Title", XHSignInDataManager.Instance._monNumber.ToString());
        itemNumber.text = XHSignInDataManager.Instance._singleItemNum.ToString();
        List<XHSignInReward> signInList = XHSignInDataManager.Instance.GetSingleRewardList();
        int len = itemList.Count;
        int nowDay = 0;
        bool result = false;

        for (int i = 0; i < len; i++)
        {
            result = false;
            // Rewards are read by cell index, so the reward list needs at least as many entries as
            // there are cells.
            XHSignInReward tempInReward = signInList[i];
            nowDay = i + 1;
            // Tracing with _hasDays 5: days 1 to 4 show signed. Day 5 shows signed if
            // _daySingleState is 2, else it gets the sign-in click. Day 6 becomes a make-up cell
            // only if the state is 2 and _canDay is above 5. Later days get no action.
            if (nowDay< XHSignInDataManager.Instance._hasDays)
            {
                HasSignIn(itemList[i]);
            }
            else if (nowDay > XHSignInDataManager.Instance._hasDays)
            {
                if (XHSignInDataManager.Instance._daySingleState == 2 && XHSignInDataManager.Instance._hasDays + 1 == nowDay && XHSignInDataManager.Instance._canDay > (nowDay-1))
                {
                    result = true;
                    FillCheck(itemList[i]);
                }                                       
            }
            else
            {
                if (XHSignInDataManager.Instance._daySingleState == 2)
                {
                    HasSignIn(itemList[i]);
                }
                else
                {
                    result = true;
                    XHPublicFunction.AddBtnEvent(itemList[i].gameObject, new EventDelegate.Callback(SignInEvent), XHButtonEventType.UIButton);
                }
            }
            // result is true only for the cell given a sign-in or make-up action. Its reward icons
            // then get no item click callback.
            SetElement(itemList[i], tempInReward.itemReward,result);  
            // The badge shows only for a positive VIP level; level 3 with multiple 2 shows "x2"
            // and "v3".
            if (tempInReward.vip_level > 0)
            {
                SetVip(tempInReward.vip_level,tempInReward.multiple,itemList[i]);
            }
        }
    }

    void SetElement(Transform item, string str,bool isReward)
    {
        List<XHGiftReward> rewardList = XHPublicFunction.GetGiftReward(str);
        int len = rewardList.Count;
        for (int i = 0; i < len; i++)
        {
            if (isReward)
            {
                XHUIFillFunction.FilleElement(XHUIFillFunction.FillSingleGift(rewardList[i], Singleton<TcpPlayerBaseData>.instance.lv), item, null);
            }
            else
            {
                XHUIFillFunction.FilleElement(XHUIFillFunction.FillSingleGift(rewardList[i], Singleton<TcpPlayerBaseData>.instance.lv), item, new EventDelegate.Callback(XHRewardFunction.Instance.ItemBtnEvent));
            }           
        }
    }

    void SetVip(int vipLevel,int multiple,Transform item)
    {
        item = item.Find("Vip");
        item.gameObject.SetActive(true);
        XHPublicFunction.SetUILabelContentPath(item, "Number", "x" + multiple);
        XHPublicFunction.SetUILabelContentPath(item, "VipValue", "v" + vipLevel);
    }

    /// <summary>
    /// 补签
    /// </summary>
    /// <param name="item"></param>
    void FillCheck(Transform item)
    {
        Transform tempFill = item.Find("NoneState");
        tempFill.gameObject.SetActive(true);
        ChangeBtnEvent(item, new EventDelegate.Callback(FillCheckEvent));
    }

    void ChangeBtnEvent(Transform item,EventDelegate.Callback callBack)
    {
        UIButton tempButton = item.GetComponent<UIButton>();
        // Existing callbacks are cleared first, so the cell ends up with only the new one.
        if (tempButton.onClick.Count > 0)
        {
            tempButton.onClick.Clear();
        }
        EventDelegate.Add(tempButton.onClick, callBack);
    }

    /// <summary>
    /// 已经签到
    /// </summary>
    /// <param name="item"></param>
    void HasSignIn(Transform item)
    {
        Transform tempHasState = item.Find("HasState");
        tempHasState.gameObject.SetActive(true);
        tempHasState = item.Find("BlackBg");
        tempHasState.gameObject.SetActive(true);
    }

    void UpdateSignInState()
    {
        // The make-up item count shown is kept at zero or above.
        if (XHSignInDataManager.Instance._singleItemNum < 0)
        {
            XHSignInDataManager.Instance._singleItemNum = 0;
        }
        itemNumber.text = XHSignInDataManager.Instance._singleItemNum.ToString();
        Transform tempHasState = nowSignIn.Find("HasState");
        tempHasState.gameObject.SetActive(true);
        tempHasState = nowSignIn.Find("BlackBg");
        tempHasState.gameObject.SetActive(true);
        tempHasState = nowSignIn.Find("NoneState");
        tempHasState.gameObject.SetActive(false);
        // A signed cell's click is switched to the reward item handler, so it cannot be signed a
        // second time.
        ChangeBtnEvent(nowSignIn, new EventDelegate.Callback(XHRewardFunction.Instance.ItemBtnEvent));
        int len = itemList.Count;
        for (int i = 0; i < len;i++ )
        {
            // For example with _canDay 7 and the signed cell at index 4, 5 < 7 so the cell at
            // index 5 becomes a make-up cell. The last cell never opens a next one.
            if (nowSignIn == itemList[i] && (i + 1) < XHSignInDataManager.Instance._canDay && i < len-1)
            {
                FillCheck(itemList[i + 1]);
                break;
            }
        }        
    }

    void SignInEvent()
    {
        UIButton butt = UIButton.current;
        nowSignIn = butt.transform;
        serverModel = XHServerModel.SignIn;//行为选择  
        //act_2006  ||  act_2007
        RequestSignIn("act_2006");
    }

    /// <summary>
    /// 补签事件
    /// </summary>
    void FillCheckEvent()
    {
        UIButton butt = UIButton.current;
        nowSignIn = butt.transform;
        serverModel = XHServerModel.SignInFillCheck;//行为选择  
        //act_2006  ||  act_2007
        RequestSignIn("act_2007");
    }

    void RequestSignIn(string act)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("action", act);
        ValteTra.RegisterReceiveEvent(act, ReceieveSignInRewardMesg);
        ValteTra.SendData("act2", data);
    }

    void ReceieveSignInRewardMesg(string mesg)
    {
        if (ReceieveResult(mesg, serverModel))
        {
            XHUIViewPublicFunction.ShowRewardPanel(mesg);
            // Only a make-up sign-in uses up a make-up item. Both kinds increase the signed-day
            // count.
            if (serverModel == XHServerModel.SignInFillCheck)
            {
                XHSignInDataManager.Instance._singleItemNum--;
            }            
            XHSignInDataManager.Instance._hasDays++;
            UpdateSignInState();
        }
    }
}
