/*
 * Shows the arena ranking-reward table in a scrolling grid, with one row for each reward band from
 * XHArenaModelCSV, each listing its rank range and its reward counts. Two tab buttons slide a
 * highlight background, and a close button shuts the window.
 */
using System.Collections.Generic;
using VeldeNix;
using UnityEngine;

public class XHArenaRuleView : XHArrangeBase
{
    Transform backgroundMove;

    void Start()
    {
        gridPath = "XHUI/Arena/ItemRule";
        panelPath = "PanelType/OnePanel";
        backgroundMove = this.transform.Find("BtnType/Background");
        panelDepth = 4;
        LoadUIElement();
    }

    protected override void LoadGridFinsh()
    {
        gameTargetPanel.alpha = 1;
        SetPanelBtnEvent();
        // The row count comes from the reward table, so each band gets exactly one row.
        List<XHArenaPKReward> pkRewardList = XHArenaModelCSV.Instance.GetPKRewardList();
        totalCount = pkRewardList.Count;       
        ArrangeElement();
        CreateGridPanel();
        XHGiftReward giftReward = new XHGiftReward();
        for (int i = 0; i < totalCount; i++)
        {
            // A band covering several ranks prints "第start—end名"; a single rank prints "第N名".
            if (pkRewardList[i].start_Id != pkRewardList[i].end_Id)
            {
                XHPublicFunction.SetUILabelContentPath(itemList[i], "Rank", "第" + pkRewardList[i].start_Id + "—" + pkRewardList[i].end_Id + "名");
            }
            else
            {
                XHPublicFunction.SetUILabelContentPath(itemList[i], "Rank", "第" + pkRewardList[i].start_Id + "名");
            }
            // Reward j goes into the child labelled "j/Label", so row prefabs need a numbered
            // child for each reward.
            for (int j = 0; j < pkRewardList[i].rewardList.Count; j++)
            {
                giftReward = pkRewardList[i].rewardList[j];
                XHPublicFunction.SetUILabelContentPath(itemList[i], j + "/Label", giftReward.basicCount.ToString());
            }
        }
    }

    /// <summary>
    /// Six rows are visible at a time, with rows 103 apart inside a 500 by 440 clip.
    /// </summary>
    protected override void ArrangeElement()
    {
        arrange.line = 6;
        arrange.column = 1;
        arrange.startPos = new Vector3(0, 200, 0);
        arrange.lineDis = 103;
        arrange.isVertical = true;
        arrange.clipSize = new Vector2(500, 440);
        arrange.totalCount = totalCount;
    }

    /// <summary>
    /// Only the close button and the two tab buttons get handlers; other buttons are left unwired.
    /// </summary>
    protected override void SetPanelBtnEvent()
    {
        btnBaseS = this.gameObject.GetComponentsInChildren<UIButton>(true);
        for (int i = btnBaseS.Length, j = 0; j < i; j++)
        {
            switch (btnBaseS[j].name)
            {
                case "BtnClose":
                    uiButtDict.Add(btnBaseS[j], CloseWindow);
                    break;
                case "BtnOne":
                case "BtnTwo":
                    uiButtDict.Add(btnBaseS[j], TypeItemBtn);
                    break;
            }
        }
        XHDelegateListen.AddBtnEventByUIButton(uiButtDict, XHUIButtonEvent, gameObject.name);
    }

    /// <summary>
    /// Moves the highlight to the clicked button's x and keeps its own y.
    /// </summary>
    void TypeItemBtn(GameObject obj)
    {
        backgroundMove.localPosition = new Vector3(obj.transform.localPosition.x, backgroundMove.localPosition.y, 0);
    }
}
