/*
 * Base for reward windows. After the UI loads, it plays a sound, builds the grid and fills items
 * on a coroutine. Mode ONE fills updateGridList cells every 0.2 seconds. Mode TWO fills the
 * subgrid CreateRewardgrid made in row rewardKey, slides that row in, then calls
 * rewardTypeTwoCallback to move to the next key. An item with typeId 21 pauses filling to show a
 * hero or conversion panel. Closing that panel trims the finished items through
 * UpdateloadTextureList and restarts FillRewardPanel. Reduction resets gridIndek, rewardIndex and
 * the item list, which the fill steps share.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class XHRewardBase : XHArrangeBase
{
    /// <summary>
    /// Index just past the hero item, from which UpdateloadTextureList keeps the remaining items.
    /// </summary>
    protected int rewardIndex = 0;
    /// <summary>
    /// Next cell to fill. It advances for every item even when no cell exists, and it survives a
    /// hero pause so resumed items land in later cells.
    /// </summary>
    protected int gridIndek = 0;
    protected List<XHItemSingle> loadTextureList = new List<XHItemSingle>();
    protected RewardTypeTwoHandel rewardTypeTwoCallback;
    protected Transform newHeroTarget;
    protected RewardPanelType panelRewardType;
    protected GameObject twoRewardGridPrefab;
    /// <summary>
    /// Used both as the dictionary key being filled and as the index of its row in updateGridList,
    /// so rows are found only for keys 0, 1, 2 in order.
    /// </summary>
    protected int rewardKey = 0;
    protected Dictionary<int, List<XHItemSingle>> rewardData = new Dictionary<int, List<XHItemSingle>>();
    protected List<Transform> gridRewardList = new List<Transform>();
    /// <summary>
    /// In mode ONE, AddTable is called when the grid has at most this many cells.
    /// </summary>
    protected int lineCount = 6;
    protected GameObject changeRewardTarget;
    protected XHItemSingle itemSingle = new XHItemSingle();
    private string itemName = string.Empty;
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Clears every handler on the singleton's newHeroRewardEvent, not only this window's.
        if (XHRewardFunction.Instance.newHeroRewardEvent != null)
        {
            XHRewardFunction.Instance.newHeroRewardEvent = null;
        }
    }
    protected override void LoadGridFinsh()
    {
        XHScenePanelManager.instance.AddAudio("huodewupin");

        LoadRewardGridPrefab();
    }

    /// <summary>
    /// totalCount comes from loadTextureList for mode ONE. Mode TWO's RewardTwoPanel overwrites it
    /// with the dictionary size before the grid is created.
    /// </summary>
    protected virtual void LoadRewardGridPrefab()
    {
        totalCount = loadTextureList.Count;
        gameTargetPanel.alpha = 1f;
        if (panelRewardType == RewardPanelType.ONE)
        {
            ArrangeElement();
        }
        else
        {
            RewardTwoPanel();
        }
        CreateGridPanel();
        if (panelRewardType == RewardPanelType.ONE && itemList.Count <= lineCount)
        {
            arrangeScripte.AddTable();
        }
        FirstGridIsFalse(false);
        StartCoroutine(WaitShootBox());
    }

    private IEnumerator WaitShootBox()
    {
        yield return new WaitForSeconds(0.5f);
        XHScenePanelManager.instance.LoadBoxcollider(false);
    }

    protected virtual void RewardTwoPanel()
    { }


    /// <summary>
    /// Rebuilds contentList from the first count rows, capped at the number that exist; a count of
    /// 5 with 3 rows adds 3.
    /// </summary>
    protected void AddArrangeGridAdd(int count)
    {
        arrangeScripte.contentList.Clear();
        int target = updateGridList.Count - 1;
        for (int i = 0; i < count; i++)
        {
            if (i <= target)
            {
                arrangeScripte.contentList.Add(updateGridList[i]);
            }
        }
    }

    protected void Reduction()
    {
        gridIndek = 0;
        rewardIndex = 0;
        loadTextureList.Clear();
    }

    protected IEnumerator FillRewardPanel()
    {
        int length = loadTextureList.Count;
        for (int i = 0; i < length; i++)
        {
            // Mode ONE waits 0.2 seconds per item for a staged reveal; mode TWO waits one frame.
            if (panelRewardType == RewardPanelType.ONE)
            {
                yield return new WaitForSeconds(0.2f);
                if (gridIndek < updateGridList.Count)
                {
                    XHUIFillFunction.FilleElement(loadTextureList[i], updateGridList[gridIndek], XHRewardFunction.Instance.ItemBtnEvent);
                    updateGridList[gridIndek].localScale = new Vector3(0.9f, 0.9f, 1f);
                }
                itemName = loadTextureList[i].name;

            }
            else
            {
                yield return 0;
                if (gridIndek < gridRewardList.Count)
                {
                    XHUIFillFunction.FilleElement(loadTextureList[i], gridRewardList[gridIndek], XHRewardFunction.Instance.ItemBtnEvent);
                    gridRewardList[gridIndek].localScale = new Vector3(0.9f, 0.9f, 1f);
                }
            }
            gridIndek++;
            // Filling stops at the next yield, so later items wait until the hero panel closes and
            // the coroutine is restarted.
            if (loadTextureList[i].typeId == 21)
            {
                HeroData(loadTextureList[i], i);
                StopCoroutine("FillRewardPanel");
            }
        }
        if (panelRewardType == RewardPanelType.ONE)
        {
            Transform trans = transform.Find("RewardBgElement/Center");
            // With exactly one cell, Center shows the name of the last filled item; otherwise
            // Center is hidden and the cells are registered as content.
            if (updateGridList.Count == 1)
            {
                trans.gameObject.SetActive(true);
                XHPublicFunction.SetUILabelContentPath(trans, "Name", itemName);
            }
            else
            {
                trans.gameObject.SetActive(false);
                AddArrangeGridAdd(updateGridList.Count);
            }
        }
        else
        {
            yield return new WaitForSeconds(0.2f);
            if (rewardKey < updateGridList.Count)
            {
                Transform trans = updateGridList[rewardKey];
                TweenPosition tween = trans.GetComponent<TweenPosition>();
                if (tween != null)
                {
                    // Moves the row down 50 and tweens it back up, so a row at y 105 starts at 55
                    // and rises to 105.
                    trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y - 50f, trans.localPosition.z);
                    tween.from = trans.localPosition;
                    tween.to = new Vector3(trans.localPosition.x, trans.localPosition.y + 50f, trans.localPosition.z);
                }
                if (!trans.gameObject.activeSelf) trans.gameObject.SetActive(true);
                updateGridList[rewardKey].gameObject.SetActive(true);
            }
            // Resets the counters and advances rewardKey before the callback, so NextFillReward
            // loads the next key's items and starts a new pass.
            if (rewardTypeTwoCallback != null)
            {
                Reduction();
                rewardKey++;
                rewardTypeTwoCallback();
            }
            // With 16 or more entries, content is refreshed after every row; otherwise it is
            // refreshed once rewardKey reaches the entry count.
            if (rewardData.Count >= 16)
            {
                AddArrangeGridAdd(rewardKey);
            }
            else if (rewardKey == rewardData.Count)
            {
                AddArrangeGridAdd(rewardKey);
            }
        }
    }
    /// <summary>
    /// Sets rewardIndex so the resume skips this item. A conver value of 0 shows the new-hero panel
    /// with a star animation; otherwise the conversion panel is shown.
    /// </summary>
    private void HeroData(XHItemSingle single, int index)
    {
        rewardIndex = index + 1;
        if (single.conver == 0)
        {
            XHRewardFunction.Instance.newHeroRewardEvent += NewHeroOnClick;
            XHHeroXMLAttribute heroTable = XHHeroXMLDataManage.Instance.GetHeroDataByHeroID(single.itemId);
            XHRewardFunction.Instance.rewardHeroPanel = (content) =>
            {
                newHeroTarget = content;
                StartCoroutine(XHUIViewPublicFunction.SetStarTweenAnimation(newHeroTarget));
            };
            XHRewardFunction.Instance.FillHero(new Vector3(14, 70, 2), heroTable, transform, NewHeroPanelHandle, XHNewHeroButtonEvent, "RewardHeroInfo");
        }
        else
        {
            XHRewardFunction.Instance.converRewardEvent += ConverRewardSuccessed;
            XHRewardFunction.Instance.HeroConDebrisReward(single, HeroConverHandle, transform);
        }
    }
    /// <summary>
    /// Keeps only items from rewardIndex on. Five items with the hero at index 1 leave items 2 to
    /// 4, which then fill cells 2 to 4 because gridIndek is already 2.
    /// </summary>
    private void UpdateloadTextureList()
    {
        List<XHItemSingle> reward = new List<XHItemSingle>();
        for (int i = rewardIndex; i < loadTextureList.Count; i++)
        {
            reward.Add(loadTextureList[i]);
        }
        loadTextureList.Clear();
        for (int j = 0; j < reward.Count; j++)
        {
            loadTextureList.Add(reward[j]);
        }
        reward = null;
    }
    /// <summary>
    /// One-shot handler: it trims the list, then detaches itself.
    /// </summary>
    private void NewHeroOnClick(GameObject obj)
    {
        UpdateloadTextureList();
        XHRewardFunction.Instance.newHeroRewardEvent -= NewHeroOnClick;
    }

    /// <summary>
    /// BtnOk destroys the hero panel and restarts filling by name, so the string-based stop can
    /// halt it again.
    /// </summary>
    protected virtual void NewHeroPanelHandle(GameObject obj)
    {
        switch (obj.name)
        {
            case "BtnOk":
                Destroy(newHeroTarget.gameObject);
                StartCoroutine("FillRewardPanel");
                break;
        }
    }
    /// <summary>
    /// Routes the pressed button to the handlers registered under the hero panel's name.
    /// </summary>
    public void XHNewHeroButtonEvent()
    {
        UIButton btn = UIButton.current;
        XHDelegateListen.PerformUIPanelBtnEvent(newHeroTarget.name, btn);
    }

    /// <summary>
    /// Records the conversion window so HeroConverHandle can destroy it; the handler detaches
    /// itself after one call.
    /// </summary>
    private void ConverRewardSuccessed(GameObject obj)
    {
        changeRewardTarget = obj;
        XHRewardFunction.Instance.converRewardEvent -= ConverRewardSuccessed;
    }
    private void HeroConverHandle(GameObject obj)
    {
        UpdateloadTextureList();
        StartCoroutine("FillRewardPanel");
        XHPublicFunction.DestroyWindow(changeRewardTarget);
    }

    /// <summary>
    /// Builds the row's subgrid, one cell per item spaced 110 apart, inside row rewardKey using
    /// twoRewardGridPrefab.
    /// </summary>
    protected void CreateRewardgrid()
    {
        foreach (KeyValuePair<int, List<XHItemSingle>> pair in rewardData)
        {
            if (pair.Key == rewardKey)
            {
                gridRewardList.Clear();
                gridRewardList = XHUIFillFunction.GetHasRewardGrid(pair.Value.Count, Vector3.zero, 110, updateGridList[rewardKey], twoRewardGridPrefab);
                break;
            }
        }
    }
    /// <summary>
    /// With n entries, the pass at rewardKey n matches no key and fills nothing. It then raises
    /// rewardKey to n + 1, where the check below fails and the chain ends.
    /// </summary>
    protected void NextFillReward()
    {
        loadTextureList.Clear();
        foreach (KeyValuePair<int, List<XHItemSingle>> pair in rewardData)
        {
            if (pair.Key == rewardKey)
            {
                for (int i = 0, length = pair.Value.Count; i < length; i++)
                {
                    loadTextureList.Add(pair.Value[i]);
                }
            }
        }
        if (rewardData.Count >= rewardKey)
        {
            CreateRewardgrid();
            StartCoroutine("FillRewardPanel");
        }
    }

    /// <summary>
    /// Closes the window, clears the ten-reward flag, destroys the shared reward effect and
    /// re-enables scene effects if they were off.
    /// </summary>
    protected void CloerRewardWindow(GameObject obj)
    {
        CloseWindow(obj);
        XHRewardFunction.Instance.isTenReward = false;
        if (XHRewardFunction.Instance.rewardEffect != null)
        {
            Destroy(XHRewardFunction.Instance.rewardEffect.gameObject);
        }

        if (!XHRewardFunction.Instance.isEnableEffect)
        {
            XHRewardFunction.Instance.isEnableEffect = true;
            XHScenePanelManager.instance.EffectOperation(false, true);
        }
    }

    /// <summary>
    /// ONE is a flat item list; TWO is a dictionary of keyed rows.
    /// </summary>
    protected enum RewardPanelType
    {
        ONE,
        TWO,
    }

    protected delegate void RewardTypeTwoHandel();
}
