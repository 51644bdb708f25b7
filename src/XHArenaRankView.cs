/*
 * Shows arena leaderboards in four tabs (master, hero, go-on and arena), drawing rows from the
 * cached lists in XHArenaRankDataManager and asking the server through ValteTra for further ranks
 * in pages of up to ten. A tab click resets the paging state and calls RequestRank. Each reply
 * goes through ReceieveRankMesg, which parses it into the cache; FillRankTypeGrid then draws the
 * newly cached rows and UpdateRankPanel reopens requests. Scrolling runs NewScrollBarMoveEvent,
 * which hides rows outside the clip and hands them to AddGrid; once a row passes intervaleHeight,
 * AddGrid asks for the next page and adds ten more row objects. isGetReceieve lets only one
 * request be pending, and two empty replies lock requests for sixty seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using VeldeNix;
using UnityEngine;

public class XHArenaRankView : XHArrangeFunctionBase
{
    /// <summary>
    /// The tab being shown; every switch below uses it to pick the cache list, the action code and
    /// the row layout.
    /// </summary>
    XHArenaRankType rankType = XHArenaRankType.MASTER;
    float posY;
    /// <summary>
    /// Y distance a row must pass in AddGrid before the next page is asked for. FillRankTypeGrid
    /// sets it from the last filled row, or to clipSize.y when no row is filled, and a non-empty
    /// reply sets it to 0.
    /// </summary>
    float intervaleHeight = 800f;
    Transform panelTarget;
    UIPanel gridPanel;
    Transform gridParent;

    /// <summary>
    /// startRank starts as the cached count for the tab and is shifted in RequestRank to the first
    /// rank to ask for; endRank is the last rank asked for and caps how many rows AddGrid builds.
    /// </summary>
    int startRank;
    int endRank;

    /// <summary>
    /// First itemList index a Fill method writes; it equals updateGridList.Count, so rows that are
    /// already filled are skipped.
    /// </summary>
    int startIndex = 0;
    Transform myRankTarget;

    /// <summary>
    /// True when no request is pending, and RequestRank sends nothing while it is false. Sending
    /// clears it; UpdateRankPanel or the end of the ShootWait cooldown sets it again.
    /// </summary>
    bool isGetReceieve = true;
    /// <summary>
    /// Set by a tab click so that UpdateRankPanel redraws the player's own row. PerformRankType
    /// clears it, so pages fetched by scrolling leave that row alone.
    /// </summary>
    bool changeType;

    /// <summary>
    /// Number of replies that brought no entries; at 2, PerformRankType starts the cooldown instead
    /// of asking again.
    /// </summary>
    int intervalRequest;

    /// <summary>
    /// The tab whose request the reply being read answers.
    /// </summary>
    XHArenaRankType replyType;

    /// <summary>
    /// Label colour tags; each coloured run is closed with "[-]".
    /// </summary>
    string yellowColor = "[f4e39b]";
    string nameColor = "[ebdec4]";
    string whitColor = "[fffcf6]";
    
	/// <summary>
	/// gridPath must be set before LoadUIElement. The star size is written to the shared
	/// XHFixedConstFunction instance, so it also applies to later star fills, the hero tab's
	/// included.
	/// </summary>
	protected override void Start () {
        base.Start();
        gridPath = "XHUI/Arena/ItemArenaRank";
        XHFixedConstFunction.Insatnce.starSpriteSize = new Vector2(26, 26);
        LoadUIElement();
	}

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Clears the cached lists so the next opening fetches again, then shows the arena main
        // view if it exists, or else re-enables the main scene panel.
        XHArenaRankDataManager.Instance.Clear();
        if (XHArenaMainView.Instance != null)
        {
            XHArenaMainView.Instance.gameObject.SetActive(true);
        }
        else
        {
            XHScenePanelManager.instance.SetMainScenePanelEnabel(true);
        }       
    }

    protected override void LoadGridFinsh()
    {
        gameTargetPanel.alpha = 1;
        PanelAlphaFinsh(true, string.Empty);
        panelDepth = 4;
        totalCount = XHArenaRankDataManager.Instance.masterRankList.Count;
        // With nothing cached yet, twelve rows are still built, so the list has rows to scroll and
        // to fill once data arrives.
        if (totalCount == 0)
            totalCount = 12;
        myRankTarget = this.transform.Find("PanelType/MyRank");
        ArrangeElement();       
        CreateGridPanel();
        int count = itemList.Count;
        if (count > 0)
        {
            // The last row's distance from the top becomes the first threshold for AddGrid.
            intervaleHeight = Mathf.Abs(itemList[itemList.Count - 1].localPosition.y);
            arrangeScripte.AddNewScrollBarEvent(NewScrollBarMoveEvent);
            panelTarget = panelTypeParent.Find("GridPanel/Panel");
            gridPanel = panelTarget.GetComponent<UIPanel>();
            gridParent = panelTarget.Find("UIChild/Page_0");
            FillMasterGrid();
            // The player's own row starts with the master layout, which matches the default tab.
            PublicMasterOrArena(myRankTarget, XHArenaRankDataManager.Instance.myArenaRank.arenaRank);
        }
    }

    protected override void ArrangeElement()
    {
        arrange.line = 3;
        arrange.column = 1;
        arrange.startPos = new Vector3(-2, 124, 0);
        arrange.lineDis = 100;
        arrange.isVertical = true;
        arrange.clipSize = new Vector2(620, 350);
        arrange.totalCount = totalCount;
    }

    protected override void TypeItemBtn(GameObject obj)
    {
        base.TypeItemBtn(obj);
        // isChange comes from the base click handling; the tab is reset and refetched only when it
        // is set.
        if (isChange)
        {
            // A tab click ends any cooldown and allows a request at once, as the end of ShootWait
            // would.
            StopCoroutine("ShootWait");
            intervalRequest = 0;
            isGetReceieve = true;
            changeType = true;
            if (panelTarget != null)
            {
                // The panel is hidden and scrolled back to the origin while its rows are refilled,
                // and it is shown again at the end.
                panelTarget.gameObject.SetActive(false);
                XHUIViewPublicFunction.PanelReset(panelTarget, gridPanel, Vector3.zero);
            }
            NewScrollBarMoveEvent();
            // Emptying updateGridList makes the Fill methods start from row 0, so every row is
            // redrawn with the new tab's data.
            updateGridList.Clear();
            startIndex = 0;
            switch (obj.name)
            {
                case "BtnOne":
                    rankType = XHArenaRankType.MASTER;
                    // startRank is set to the cached count, so RequestRank either draws from the
                    // cache or asks for the ranks after it.
                    startRank = XHArenaRankDataManager.Instance.masterRankList.Count;
                    RequestRank("act_8010");
                    break;
                case "BtnTwo":
                    rankType = XHArenaRankType.HERO;
                    startRank = XHArenaRankDataManager.Instance.heroRankList.Count;
                    RequestRank("act_8011");
                    break;
                case "BtnThree":
                    rankType = XHArenaRankType.GOON;
                    startRank = XHArenaRankDataManager.Instance.goOnRankList.Count;
                    RequestRank("act_8012");
                    break;
                case "BtnFour":
                    rankType = XHArenaRankType.ARENA;
                    startRank = XHArenaRankDataManager.Instance.arenaRankList.Count;
                    RequestRank("act_8013");
                    break;
            }
            if (panelTarget != null)
            {
                panelTarget.gameObject.SetActive(true);
            }
        }
    }

    public void NewScrollBarMoveEvent()
    {
        int count = updateGridList.Count;
        for (int i = 0; i < count; i++)
        {
             // Gives the row's y relative to the clip centre: scroll offset plus page offset plus
             // row offset. With clipSize.y at 350, a row at -400 is hidden and passed to AddGrid.
             Vector3 posY = panelTarget.localPosition + updateGridList[i].parent.localPosition + updateGridList[i].localPosition;
             if ((posY.y > -arrange.clipSize.y) && (posY.y < arrange.clipSize.y))
             {
                 updateGridList[i].gameObject.SetActive(true);
             }
             else
             {
                 updateGridList[i].gameObject.SetActive(false);
                 AddGrid(updateGridList[i]);
             }
        }
    }

    void AddGrid(Transform root)
    {
        int count = itemList.Count;
        // Adds up the y of the row, its parent, and the parent's three ancestors to get the row's
        // depth in the scrolled view.
        posY = root.parent.parent.parent.parent.localPosition.y + root.parent.parent.parent.localPosition.y + root.parent.localPosition.y + root.localPosition.y;
        // Only a row past intervaleHeight triggers more data; PerformRankType then either sends a
        // request or starts the cooldown.
        if (posY > intervaleHeight)
        {
            PerformRankType();
            // Rows are added ten at a time, and only while fewer than 50 exist and fewer than
            // endRank.
            if (count < 50)
            {
                if (count < endRank)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        // Each new row sits one lineDis below the one before. With count 12 and
                        // startPos.y 124, rows item_12 to item_21 land at y -1076 down to -1976,
                        // and they get data when a Fill method reaches their index.
                        Transform itemGrid = XHPublicFunction.CreateObj(gridParent, arrange.gridPrefab, new Vector3(arrange.startPos.x, arrange.startPos.y - (count + i) * arrange.lineDis, 0),
                                                    "item_" + (count + i).ToString());
                        itemList.Add(itemGrid);
                    }
                    intervaleHeight = Mathf.Abs(updateGridList[updateGridList.Count - 1].localPosition.y);
                }
            }
        }
    }

    void PerformRankType()
    {
        // Fetches caused by scrolling must not redraw the player's own row in UpdateRankPanel.
        changeType = false;
        if (intervalRequest >= 2)
        {
            // After two empty replies, requests stay blocked until ShootWait ends sixty seconds
            // later.
            isGetReceieve = false;
            StartCoroutine("ShootWait");
        }
        else
        {
            switch (rankType)
            {
                case XHArenaRankType.MASTER:
                    startRank = XHArenaRankDataManager.Instance.masterRankList.Count;
                    RequestRank("act_8010");
                    break;
                case XHArenaRankType.HERO:
                    startRank = XHArenaRankDataManager.Instance.heroRankList.Count;
                    RequestRank("act_8011");
                    break;
                case XHArenaRankType.ARENA:
                    startRank = XHArenaRankDataManager.Instance.arenaRankList.Count;
                    RequestRank("act_8013");
                    break;
                // LEGION sends no request.
                case XHArenaRankType.LEGION:
                    break;
                case XHArenaRankType.GOON:
                    startRank = XHArenaRankDataManager.Instance.goOnRankList.Count;
                    RequestRank("act_8012");
                    break;
            }
        }
    }

    void FillMasterGrid()
    {
        List<XHArenaRank> rankList = new List<XHArenaRank>();
        // Any tab other than MASTER reads the arena list; FillRankTypeGrid calls this only for
        // MASTER and ARENA.
        if (rankType == XHArenaRankType.MASTER)
        {
            rankList = XHArenaRankDataManager.Instance.masterRankList;
        }
        else
        {
            rankList = XHArenaRankDataManager.Instance.arenaRankList;
        }
        int itemCount = itemList.Count;
        int rankListCount = rankList.Count;
        Transform itemTarget = null;
        startIndex = updateGridList.Count;
        for (int i = startIndex; i < itemCount; i++)
        {
            itemTarget = itemList[i];
            // Row index equals list index. Rows past the cached data are hidden and not tracked,
            // so the fill after the next reply starts at them.
            if (i >= rankListCount)
            {
                itemTarget.gameObject.SetActive(false);
            }
            else
            {
                updateGridList.Add(itemTarget);
                itemTarget.gameObject.SetActive(true);
                // Clears whatever another tab left in the reused row before the new data is
                // written.
                Restore(itemTarget);
                PublicMasterOrArena(itemTarget, rankList[i]);
            }
        }
    }

    void PublicMasterOrArena(Transform grid, XHArenaRank rank)
    {
        XHPublicFunction.SetUILabelContentPath(grid, "Vip", "VIP " + rank.vipLevel.ToString());
        PublicInfo(grid, rank.rank, rank.uname);
        XHPublicFunction.SetUILabelContentPath(grid, "Right/Top1", yellowColor + "等级:[-] " + whitColor + rank.level.ToString());
    }

    void PublicInfo(Transform grid, int rank, string name)
    {
        // Ranks above 3 are shown as text. Ranks 1 to 3 use a sprite named by the digit, so rank 2
        // shows sprite "2". Ranks of 0 or below get neither.
        if (rank > 3)
        {
            XHPublicFunction.SetUILabelContentPath(grid, "RankLabel", rank.ToString());
        }
        else if (rank > 0)
        {      
            XHPublicFunction.SetUISpriteContentPath(grid, "RankSprite", rank.ToString(), true);
        }
        else
        {
            XHPublicFunction.SetUISpriteContentPath(grid, string.Empty, string.Empty, false);
        }
        XHPublicFunction.SetUILabelContentPath(grid, "Name", nameColor + name);
    }

    void Restore(Transform grid)
    {
        // Hides every label, inactive ones included, then the rank sprite and the Star child.
        UILabel[] labelS = grid.GetComponentsInChildren<UILabel>(true);
        for (int i = labelS.Length, j = 0; j < i; j++)
        {
            labelS[j].gameObject.SetActive(false);
        }
        Transform target = grid.Find("RankSprite");
        if (target.gameObject.activeSelf)
        {
            target.gameObject.SetActive(false);
        }
        target = grid.Find("Star");
        if (target.gameObject.activeSelf)
        {
            target.gameObject.SetActive(false);
        }
    }

    void FillHeroGrid()
    {
        List<XHHeroArenaRank> heroRankList = XHArenaRankDataManager.Instance.heroRankList;
        int heroCount = heroRankList.Count;       
        int count = itemList.Count;
        Transform itemTarget = null;
        // Same indexing as FillMasterGrid: row i shows heroRankList[i].
        startIndex = updateGridList.Count;
        for (int i = startIndex; i < count; i++)
        {
            itemTarget = itemList[i];
            if (i >= heroCount)
            {
                itemTarget.gameObject.SetActive(false);
            }
            else
            {
                updateGridList.Add(itemTarget);
                itemTarget.gameObject.SetActive(true);
                Restore(itemTarget);
                PublicHeroMy(itemTarget, heroRankList[i]);
            }
        }
    }

    void PublicHeroMy(Transform grid, XHHeroArenaRank rank)
    {
        XHHeroXMLAttribute attribute = XHHeroXMLDataManage.Instance.GetHeroDataByHeroID(rank.heroId);
        // With no hero entry for heroId, the rank and name stay hidden from the earlier Restore.
        if (attribute != null)
        {
            PublicInfo(grid, rank.arenaRank.rank, attribute.heroName);
        }
        // A negative score is shown as 0.
        if (rank.arenaRank.score < 0)
        {
            PublicHeroAndGoto(grid, rank.arenaRank.uname, 0, "主公: ", "战斗力: ");
        }
        else
        {
            PublicHeroAndGoto(grid, rank.arenaRank.uname, rank.arenaRank.score, "主公: ", "战斗力: ");
        }
        // Star row for the hero's star count.
        XHHeroPublicFunction.Instance.FillColumnStarElement(grid, rank.heroStar, 34, 6, false);
    }

    void PublicHeroAndGoto(Transform grid, string name, int score, string descOne, string descTwo)
    {
        XHPublicFunction.SetUILabelContentPath(grid, "Right/Top1", yellowColor + descOne + "[-] " + whitColor + name);
        // A score of zero or below prints "0".
        if (score > 0)
        {
            XHPublicFunction.SetUILabelContentPath(grid, "Right/Bottom1", yellowColor + descTwo + "[-] " + whitColor + score.ToString());
        }
        else
        {
            XHPublicFunction.SetUILabelContentPath(grid, "Right/Bottom1", yellowColor + descTwo + "[-] " + whitColor + "0");
        }
    }

    void FillGoOnGrid()
    {
        List<XHArenaGoOnRank> goonRankList = XHArenaRankDataManager.Instance.goOnRankList;
        int goonCount = goonRankList.Count;
        int count = itemList.Count;
        Transform itemTarget = null;
        startIndex = updateGridList.Count;
        for (int i = startIndex; i < count; i++)
        {
            itemTarget = itemList[i];
            if (i >= goonCount)
            {
                itemTarget.gameObject.SetActive(false);
            }
            else
            {
                updateGridList.Add(itemTarget);
                itemTarget.gameObject.SetActive(true);
                // PublicGOTOMy runs Restore itself.
                PublicGOTOMy(itemTarget, goonRankList[i]);
            }
        }
    }

    void PublicGOTOMy(Transform grid, XHArenaGoOnRank goOn)
    {
        Restore(grid);
        PublicInfo(grid, goOn.arenaRank.rank, goOn.arenaRank.uname);
        // In this tab the level fills the name slot, and the score is labelled as a star count
        // (星数).
        PublicHeroAndGoto(grid, goOn.arenaRank.level.ToString(), goOn.arenaRank.score, "等级: ", "星数: ");
        // Stage progress, shown as a wave count.
        XHPublicFunction.SetUILabelContentPath(grid, "LeftBottom", yellowColor + "关卡进度: [-]" + whitColor + goOn.show_wave.ToString() + "波");
    }
    
    void RequestRank(string action)
    {
        if (isGetReceieve)
        {
            // Fifty is the ceiling. Nothing is sent; rows are filled from the cache only while
            // fewer than fifty are shown.
            if (startRank >= 50)
            {
                if (updateGridList.Count < 50)
                {
                    FillRankTypeGrid();
                }
                UpdateRankPanel();
                return;
            }
            // A cached count of 1 to 9 is drawn from the cache without asking, and the threshold
            // is dropped to 0 after the fill.
            if (startRank != 0 && startRank < 10)
            {
                FillRankTypeGrid();
                UpdateRankPanel();
                intervaleHeight = 0;
                return;
            }
            // Worked example: with 10 cached, endRank is 20 and the request starts at 11. With
            // none cached, it asks for 1 to 10.
            endRank = startRank + 10;
            if (startRank == 0)
            {
                startRank = 1;
            }
            else if (startRank != 1)
            {
                startRank += 1;
            }
            Dictionary<string, object> paramDict = new Dictionary<string, object>()
            {
                {"action", action},
                {"start", startRank},
                {"ed", endRank}
            };
            // Each action gets its own tab's handler, so a late reply is read as the tab that asked
            // for it.
            XHArenaRankType requestType = rankType;
            ValteTra.RegisterReceiveEvent(action, delegate(string reply) {
                replyType = requestType;
                ReceieveRankMesg(reply);
            });
            ValteTra.SendData("act8", paramDict);
            // Blocks further requests until the reply reaches UpdateRankPanel.
            isGetReceieve = false;
        }
    }

    IEnumerator ShootWait()
    {
        // Cooldown started by PerformRankType. A tab click stops it early by name, which works
        // because it is started by name.
        yield return new WaitForSeconds(60f);
        isGetReceieve = true;
        intervalRequest = 0;
    }

    void ReceieveRankMesg(string mesg)
    {
        if (ReceieveResult(mesg, XHServerModel.Null))
        {
            int allCount = XHParsJsonData.ParseArenaRankData(mesg, replyType, startRank);
            // A reply for a tab that is no longer shown only fills that tab's cache.
            if (replyType != rankType)
            {
                return;
            }
            // A reply with no entries moves toward the cooldown; one with entries drops the
            // threshold to 0, so the next scroll asks again.
            if (allCount == 0)
            {
                intervalRequest++;
            }
            else
            {
                intervaleHeight = 0;
            }
            FillRankTypeGrid();
            UpdateRankPanel();
        }
    }

    void UpdateRankPanel()
    {
        // Reopens requests; the own row is redrawn only after a tab click.
        isGetReceieve = true;
        if (changeType)
        {
            Restore(myRankTarget);
            switch (rankType)
            {
                case XHArenaRankType.MASTER:
                case XHArenaRankType.ARENA:
                    PublicMasterOrArena(myRankTarget, XHArenaRankDataManager.Instance.myArenaRank.arenaRank);
                    break;
                case XHArenaRankType.HERO:
                    PublicHeroMy(myRankTarget, XHArenaRankDataManager.Instance.myHeroRank);
                    break;
                case XHArenaRankType.GOON:
                    PublicGOTOMy(myRankTarget, XHArenaRankDataManager.Instance.myArenaRank);
                    break;
            }
        }
    }

    void FillRankTypeGrid()
    {
        switch (rankType)
        {
            case XHArenaRankType.MASTER:
            case XHArenaRankType.ARENA:
                FillMasterGrid();
                break;
            case XHArenaRankType.HERO:
                FillHeroGrid();
                break;
            case XHArenaRankType.GOON:
                FillGoOnGrid();
                break;
        }
        // Example: if the last filled row sits at y -876, the next fetch needs a row past 876.
        if (updateGridList.Count > 0)
        {
            intervaleHeight = Mathf.Abs(updateGridList[updateGridList.Count - 1].localPosition.y);
        }
        else
        {
            // With no row filled, the threshold falls back to the clip height of 350.
            intervaleHeight = arrange.clipSize.y;
        }
    }
}
