/*
 * Builds the online-reward list panel. When the grid prefab is ready, it loads the item prefab and
 * reads the online reward rows from the CSV helper. Each row's reward entries become items,
 * grouped by row id in rewardAttribute, and their icons are queued for loading. Once the icons are
 * loaded, one grid row is laid out per reward, and FillReward sets each row's state from the
 * server's current online record. A claim sends act_2031 with the clicked button's name as the id.
 * A successful reply is parsed and shown, and UpdateRewardState moves the countdown to the row for
 * the server's new id. The fields times, online and nowClickBtn carry state between these steps.
 */
using System.Collections.Generic;
using UnityEngine;

public class XHOnlineRewardView : XHArrangeBase
{
    /// <summary>
    /// 奖励预制体
    /// </summary>
    private GameObject rewardPrefab;
    /// <summary>
    /// 当前点击的按钮
    /// </summary>
    private Transform nowClickBtn;
    /// <summary>
    /// 倒计时的时间
    /// </summary>
    private int times;
    /// <summary>
    /// 在线奖励列表
    /// </summary>
    private List<XHOnlineReward> onlineXmlReward = new List<XHOnlineReward>();
    /// <summary>
    /// 生成奖励物品的位置
    /// </summary>
    private Vector3 rewardPos = new Vector3(-340f, 0f, 0f);
    /// <summary>
    /// 物品位移的间隔
    /// </summary>
    private int interval = 85;
    /// <summary>
    /// 读取CSV表中的每一条数据
    /// </summary>
    private XHOnlineReward online = new XHOnlineReward();
    /// <summary>
    /// 物品列表字典
    /// </summary>
    private Dictionary<int, List<XHItemSingle>> rewardAttribute = new Dictionary<int, List<XHItemSingle>>();


    /// <summary>
    /// NGUI colour prefix put in front of the claim text once a countdown ends.
    /// </summary>
    private string color = "[E6B692]";


    /// <summary>
    /// 初始化
    /// </summary>
    private void Start()
    {
        gridPath = "XHUI/Public/ItemOnLine";
        panelDepth = 4;
        panelPos = new Vector3(0f, -34f, 0f);
        LoadUIElement();
    }

    /// <summary>
    /// 当UI界面销毁时调用的函数
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Drops the data manager instance when the panel goes away, and turns the main scene panel
        // back on.
        XHOnlineRewardDataManager.Instance = null;
        XHScenePanelManager.instance.SetMainScenePanelEnabel(true);
    }

    /// <summary>
    /// this.gridPath指定的预制体加载完成时回调
    /// </summary>
    protected override void LoadGridFinsh()
    {
        // Runs after ItemBasicNoName loads; the loaded object is kept as rewardPrefab for
        // FillRewardTask to clone reward icons from.
        LoaderInfo.CallBack callBack = delegate(Object gridTarget)
        {
            SetPanelBtnEvent();
            rewardPrefab = gridTarget as GameObject;
            onlineXmlReward = XHHelpModelCSV.Instance.GetOnlineRewardList();
            int length = onlineXmlReward.Count;
            int count = 0;
            for (int i = 0; i < length; i++)
            {
                count = onlineXmlReward[i].rewardList.Count;
                for (int j = 0; j < count; j++)
                {
                    // Every reward entry is filled using the player's current level, stored under
                    // its row id, and its typeId and iconId are queued for the icon load that
                    // follows.
                    XHItemSingle itemAttribute = XHUIFillFunction.FillSingleGift(onlineXmlReward[i].rewardList[j], Singleton<TcpPlayerBaseData>.instance.lv);
                    SaveReward(onlineXmlReward[i].id, itemAttribute);
                    XHLoadAssetBundle.SaveSingleLoadElement(itemAttribute.typeId, itemAttribute.iconId);
                }
            }

            // Assigned before LoadAssetResIcon is called, so the grid is built inside this handler
            // and not straight away.
            XHLoadAssetBundle.loadFinshHandle = delegate()
            {
                gameTargetPanel.alpha = 1f;
                PanelAlphaFinsh(true, string.Empty);
                this.panelPath = "Panel";
                // One grid row per CSV reward row; ArrangeElement shows four of them at a time.
                this.totalCount = length;
                this.ArrangeElement();
                this.CreateGridPanel();
                FillReward();
            };
            XHLoadAssetBundle.LoadAssetResIcon();
        };
        TFResources.LoadUIPrefabs("XHUI/Public/ItemBasicNoName", callBack, true);
    }

    /// <summary>
    /// 保存奖励的属性
    /// </summary>
    /// <param name="attribute"></param>
    private void SaveReward(int key,XHItemSingle attribute)
    {
        // Creates the list the first time a key is seen, then appends to it. For example, two
        // entries for id 3 end up as one list with two items under key 3.
        if (!rewardAttribute.ContainsKey(key))
        {
            List<XHItemSingle> itemList = new List<XHItemSingle>();
            rewardAttribute.Add(key, itemList);
        }
        // The loop finds the list for the key and stops at the first match; the key is known to
        // exist at this point.
        foreach (KeyValuePair<int, List<XHItemSingle>> kvp in rewardAttribute)
        {
            if (kvp.Key == key)
            {
                kvp.Value.Add(attribute);
                break;
            }
        }
    }

    /// <summary>
    /// 指定初始化参数
    /// </summary>
    protected override void ArrangeElement()
    {
        arrange.line = 4;
        arrange.column = 1;
        arrange.startPos = new Vector3(0f, 174f, 0f);
        arrange.lineDis = 114;
        arrange.isVertical = true;
        arrange.clipSize = new Vector2(910f, 440f);
        arrange.totalCount = totalCount;
    }

    /// <summary>
    /// 填充奖励物品
    /// </summary>
    private void FillReward()
    {
        // Grid row i is paired with onlineXmlReward[i], so the CSV list order decides which reward
        // each row shows, and the CSV list must have at least itemCount entries.
        int itemCount = itemList.Count;
        XHMark[] jugde = null;
        BoxCollider2D bc = null;
        UIButton btns = null;
        XHServerOnline online2 = XHOnlineRewardDataManager.Instance.serverOnline;
        for (int i = 0; i < itemCount; i++)
        {
            online = onlineXmlReward[i];
            // The first XHMark found under the row, including inactive ones, is used as that row's
            // claim button.
            jugde = itemList[i].GetComponentsInChildren<XHMark>(true);
            btns = jugde[0].GetComponent<UIButton>();
            Transform element = itemList[i].Find("Element");
            // Compares the server's current reward id with this row's id to choose one of three
            // states.
            if (online2.id != online.id)
            {
                bc = btns.gameObject.GetComponent<BoxCollider2D>();
                bc.enabled = false;
                // Later rows get a grey, unclickable button showing the unlock minutes, padded to
                // two digits. For example, timee 5 shows "05:00" and timee 30 shows "30:00".
                if (online2.id < online.id)
                {
                    btns.normalSprite = "anjian_galy";
                    btns.gameObject.SetActive(true);
                    element.gameObject.SetActive(false);
                    UILabel times = btns.transform.Find("Label").GetComponent<UILabel>();
                    if (online.timee >= 10)
                    {
                        times.text = "[FFFFFF]" + online.timee.ToString() + ":00";
                    }
                    else
                    {
                        times.text = "[FFFFFF]0" + online.timee.ToString() + ":00";
                    }
                }
                else
                {
                    // Earlier rows hide the button and show Element instead.
                    btns.gameObject.SetActive(false);
                    element.gameObject.SetActive(true);
                }
            }
            else
            {
                // For the current row, a countdown starts only when recAb is 0. The remaining
                // value is timee*60 minus the server time. For example, timee 10 and time 420 give
                // 180.
                if (online2.recAb == 0)
                {
                    times = online.timee * 60 - online2.time;
                    
                    Transform timeblack = jugde[0].transform.Find("Label");
                    XHTimeLabel xlbale = timeblack.gameObject.GetComponent<XHTimeLabel>();
                    
                    xlbale.PerformTimes(times, XHPublicTimeFunction.XHTimeType.Minutes);
                    // When the countdown finishes, EndTimeCallBack makes the button clickable.
                    xlbale.endTimeEvent += new XHTimeLabel.EndTimeHandle(EndTimeCallBack);
                }
                btns.gameObject.SetActive(true);
                element.gameObject.SetActive(false);
                // The button is renamed to the reward id because RequestReward sends the clicked
                // button's name as the id.
                jugde[0].name = online.id.ToString();
                EventDelegate.Add(btns.onClick, RequestReward);
            }

            // Places this row's reward items from rewardAttribute, starting at rewardPos and
            // spaced by interval.
            XHUIFillFunction.FillRewardTask(itemList[i], rewardAttribute, online.id, rewardPos, interval, rewardPrefab, XHRewardFunction.Instance.ItemBtnEvent);
        }
    }

    /// <summary>
    /// 更新奖励状态
    /// </summary>
    private void UpdateRewardState()
    {
        // Marks the claimed row by hiding its button and showing its Element.
        nowClickBtn.gameObject.SetActive(false);
        Transform element = nowClickBtn.parent.Find("Element");
        element.gameObject.SetActive(true);
        //判断是否领取后是否有下一个
        XHServerOnline serveronline = XHOnlineRewardDataManager.Instance.serverOnline;
        // Looks for the grid row named item_ plus the server id minus one. If no such row exists,
        // nothing further is set.
        Transform currect = base.transform.Find("Panel/GridPanel/Panel/UIChild/Page_0/item_" + (serveronline.id - 1).ToString());
        //如果存在下一个
        if (currect != null)
        {
            //读取表格
            int length = onlineXmlReward.Count;
            // Picks the CSV row whose id matches the server's id. If none matches, online keeps
            // its previous value.
            for (int j = 0; j < length; j++)
            {
                if (serveronline.id == onlineXmlReward[j].id)
                {
                    online = onlineXmlReward[j];
                    break;
                }
            }

            // Same countdown formula as in FillReward.
            times = online.timee * 60 - serveronline.time;
            Transform btn = currect.Find("ButtonOne");
            UIButton btns = btn.gameObject.GetComponent<UIButton>();
            btns.normalSprite = "anjian";
            // The collider is not changed here; EndTimeCallBack enables it when the countdown
            // ends.
            btns.gameObject.SetActive(true);
            // As FillReward does for the current row: the button carries the reward's id and claims it.
            btns.name = serveronline.id.ToString();
            EventDelegate.Add(btns.onClick, RequestReward);
            btn = btn.Find("Label");
            UILabel timeLabel = btn.GetComponent<UILabel>();
            XHTimeLabel xlbale = timeLabel.gameObject.GetComponent<XHTimeLabel>();

            xlbale.PerformTimes(this.times, XHPublicTimeFunction.XHTimeType.Minutes);
            xlbale.endTimeEvent += new XHTimeLabel.EndTimeHandle(EndTimeCallBack);
        }
    }

    /// <summary>
    /// 倒计时结束时的回调
    /// </summary>
    /// <param name="obj"></param>
    void EndTimeCallBack(GameObject obj)
    {
        // obj is the label's object. Its parent holds the button, which gets the claim text, an
        // enabled collider and the normal sprite.
        UILabel label = obj.GetComponent<UILabel>();
        label.text = color+"领 取";
        UIButton btn = obj.transform.parent.GetComponent<UIButton>();
        BoxCollider2D bc = btn.gameObject.GetComponent<BoxCollider2D>();
        bc.enabled = true;
        btn.normalSprite = "anjian";
    }

    /// <summary>
    /// 领取奖励
    /// </summary>
    private void RequestReward()
    {
        // Remembers the clicked button so UpdateRewardState can update that row; its name carries
        // the reward id.
        nowClickBtn = UIButton.current.transform;
        Dictionary<string, object> dic = new Dictionary<string, object>()
        {
            {"action","act_2031"},
            {"id",nowClickBtn.name}
        };
        // The reply handler is registered before the request is sent.
        ValteTra.RegisterReceiveEvent("act_2031", ReceieveRewardMesg);
        ValteTra.SendData("act2", dic);
    }

    /// <summary>
    /// 接收领取奖励的消息
    /// </summary>
    private void ReceieveRewardMesg(string mesg)
    {
        // Reward parsing, display and the row update happen only when ReceieveResult accepts the
        // reply.
        if (ReceieveResult(mesg, XHServerModel.OnlineGetReqard))
        {
            //解析金条
            XHHelpPareJsonData.ParseOnlineReward(mesg);

            XHUIViewPublicFunction.ShowRewardPanel(mesg);

            UpdateRewardState();

        }
    }
}
