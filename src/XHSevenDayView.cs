/*
 * Drives the seven-day login reward view from static state in XHSevenDayManager: the current day
 * catDay and receieveState. When that state is 1, the current day's box glows and can be claimed;
 * when it is 0, the box shows as already claimed. Start opens every box before the current day,
 * marks the current one, then runs the base start. Clicking one of the boxes named "1" to "7"
 * loads that day's rewards and sets the claim button by comparing that day with the current day.
 * Claiming sends act_2046 and, on success, empties the box and removes its glow.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class XHSevenDayManager
{
    public static int catDay;
    public static List<int> hasDayList = new List<int>();
    public static int receieveState;
}

public class XHSevenDayView : XHHelpModelBase 
{
    /// <summary>
    /// Current day number. A catDay of 0 is handled as day 1.
    /// </summary>
    int rewardId = 1;
    int state;
    Transform nowClick;
    Transform buttonReceieve;
    GameObject rewardLightPrefab;

    protected override void Start()
    {
        rewardId = XHSevenDayManager.catDay;
        // Day 0 has no own data, so day 1's rewards are shown.
        if (rewardId == 0)
        {
            rewardList = XHTwoHelpModelCSV.Instance.GetServerDayAndFirstData(rewardId + 1);
        }
        else
        {
            rewardList = XHTwoHelpModelCSV.Instance.GetServerDayAndFirstData(rewardId);
        }
        state = XHSevenDayManager.receieveState;
        buttonReceieve = transform.Find("ButtonReceieve");

        // For example with catDay 3, boxes 1 and 2 are set empty, box 3 goes through StateChange,
        // and if state is 0 box 3 is also emptied and the button greyed.
        Transform item = transform.Find("BoxItemPanel/" + 1);
        if (rewardId == 0)
        {
            StateChange(item);
            rewardId++;
        }
        else
        {
            for (int i = 1; i <= rewardId; i++)
            {
                item = transform.Find("BoxItemPanel/" + i);
                if (i == rewardId)
                {
                    StateChange(item);
                    if (state == 0)
                    {
                        SetBoxState(item);
                        SetBtnState(false,"已领取");
                    }
                }
                else
                {
                    SetBoxState(item);
                }
            }
        }
        base.Start();
    }

    /// <summary>
    /// Also sets nowClick to the current box, so a claim made before any box click applies to that
    /// box.
    /// </summary>
    void StateChange(Transform root)
    {
        if (state == 1)
        {
            if (rewardLightPrefab == null)
            {
                // On first use the glow is built only after the async prefab load returns. The
                // lambda captures root for that later call.
                LoaderInfo.CallBack call = (UnityEngine.Object target) =>
                {
                    rewardLightPrefab = target as GameObject;
                    CreateLight(root);
                };
                TFResources.LoadUIPrefabs("XHUI/UIEffect/RewardLight", call, true);
            }
            else
            {
                CreateLight(root);
            }
            
            UISprite spr = root.GetComponent<UISprite>();
            // The open box sprite is sized 65 by 80, the same as the empty box.
            spr.spriteName = "baoxiangkai";
            spr.SetDimensions(65, 80);
        }
        else
        {
            SetBtnState(false,"已领取");
        }
        nowClick = root;
    }

    void CreateLight(Transform parent)
    {
        // The glow child is named "rewardLight"; ReceieveRewardMesg looks up that name to destroy
        // it after a claim.
        Transform boxLight = XHPublicFunction.CreateObj(parent, rewardLightPrefab, new Vector3(0, 33, 0), "rewardLight");
        UITexture[] uiTextures = boxLight.GetComponentsInChildren<UITexture>(true);
        for (int i = 0; i < uiTextures.Length; i++)
        {
            uiTextures[i].depth = 3;
        }
    }

    /// <summary>
    /// Both the UIButton normal sprite and the UISprite are changed. The sprite alone would be
    /// reset by NGUI's UIButton on its next state change.
    /// </summary>
    void SetBoxState(Transform root)
    {
        if (root != null)
        {            
            UIButton button = root.GetComponent<UIButton>();
            button.normalSprite = "baoxiangkong";
            UISprite spr = root.GetComponent<UISprite>();
            spr.spriteName = "baoxiangkong";
            spr.SetDimensions(65, 80);
        }
    }

    protected override void LoadFinsh()
    {
        rewardGridScal = new Vector3(0.8f, 0.8f, 0);
        // Five reward slots in one row, 103 apart from x = -190, give x positions -190, -87, 16,
        // 119 and 222.
        arrange.totalCount = 5;
        arrange.startPos = new Vector3(-190, -3, 0);
        arrange.line = 1;        
        arrange.columDis = 103;
        XHScenePanelManager.instance.EndUplodeDialog();
    }

    protected override void SetUIButtonEvent()
    {
        base.SetUIButtonEvent();
        UIButton[] buttons = gameObject.GetComponentsInChildren<UIButton>(true);
        int len = buttons.Length;
        for (int i = 0; i < len; i++)
        {
            switch (buttons[i].name)
            {
                case "1":
                case "2":
                case "3":
                case "4":
                case "5":
                case "6":
                case "7":
                    // Box buttons are named by their day number, which BoxBtnEvent parses back
                    // into the day id.
                    uiButtDict.Add(buttons[i],BoxBtnEvent);
                    break;

                case "ButtonReceieve":
                    uiButtDict.Add(buttons[i], RequestReward);
                    break;
            }
        }
    }

    void BoxBtnEvent(GameObject obj)
    {
        nowClick = obj.transform;
        int id = int.Parse(obj.name);        
        this.rewardList = XHTwoHelpModelCSV.Instance.GetServerDayAndFirstData(id);

        List<XHItemSingle> singleList = new List<XHItemSingle>();
        for (int i = 0; i < rewardList.Count; i++)
        {           
            singleList.Add(XHUIFillFunction.FillSingleGift(rewardList[i], Singleton<TcpPlayerBaseData>.instance.lv));
        }
        
        XHLoadAssetBundle.FirstLoadIcon(singleList);
        // The fill callback is assigned before LoadAssetResIcon is called, so the reward grid is
        // filled once the icons are loaded.
        XHLoadAssetBundle.loadFinshHandle = () =>
        {
            XHScenePanelManager.instance.EndUplodeDialog();
            XHUIFillFunction.FillGiftReward(rewardList,itemList, rewardGridScal, Singleton<TcpPlayerBaseData>.instance.lv, null);
        };
        XHLoadAssetBundle.LoadAssetResIcon();

        // For example with current day 3, box 2 shows claimed, box 5 shows "未达成", and box 3
        // depends on state.
        if (rewardId > id)
        {
            SetBoxState(nowClick);
            SetBtnState(false, "已领取");
        }
        else if (rewardId < id)
        {
            SetBtnState(false,"未达成");
        }
        else
        {
            if (state == 0)
            {
                SetBoxState(nowClick);
                SetBtnState(false, "已领取");                
            }
            else
            {                
                SetBtnState(true, "领取奖励");
            }
        }        
    }

    void SetBtnState(bool result,string label)
    {
        // A disabled button uses the grey style and an enabled one the yellow style.
        if (!result)
        {
            XHPublicFunction.SetUIButtonState(buttonReceieve, "btn_galy", label, result);
        }
        else
        {
            XHPublicFunction.SetUIButtonState(buttonReceieve, "btn_yello", label, result);
        }
    }

    void RequestReward(GameObject obj)
    {
        // No day is sent; the request carries only the action.
        XHServerCommData.UnifiedPanelRequest("act2", "act_2046", ReceieveRewardMesg);
    }

    void ReceieveRewardMesg(string mesg)
    {
        if (ReceieveResult(mesg, XHServerModel.SevenDayReceieve))
        {            
            // Marks the day as claimed, so a later click on the same box shows "已领取".
            state = 0;
            XHUIViewPublicFunction.ShowRewardPanel(mesg);
            SetBoxState(nowClick.transform);
            SetBtnState(false, "已领取");
            Transform boxLight = nowClick.Find("rewardLight");
            if (boxLight != null)
            {
                Destroy(boxLight.gameObject);
            }            
        }
    }
}
