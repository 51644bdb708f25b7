/*
 * Builds a two-level reward panel. First comes a vertical column of parent rows made from the base
 * grid prefab. Each row then gets its own horizontal strip of item icons made from a second
 * prefab. LoadGridFinsh is the entry point: on the first pass it builds the parent rows, and on
 * later passes it reuses them. Subclasses fill rewardData through LoadItemRes and SaveItemSingle.
 * CreateRewardGrid then waits for the item prefab and the icon assets, and pairs the nth
 * rewardData entry with the nth row. The fields arrange, itemList, totalCount and panelDepth are
 * overwritten between the parent and child layouts, so the call order matters.
 */
using UnityEngine;
using System.Collections.Generic;

public class XHFindRewardBase : XHArrangeBase
{
    /// <summary>
    /// Keeps the parent-row grid prefab, because arrange.gridPrefab is later replaced by the item
    /// prefab.
    /// </summary>
    protected GameObject parentPrefab;
    protected GameObject rewardPrefab;
    /// <summary>
    /// Maps a key to its deduplicated item list. Entries are matched to parent rows by enumeration
    /// order, not by key value.
    /// </summary>
    protected Dictionary<int, List<XHItemSingle>> rewardData = new Dictionary<int, List<XHItemSingle>>();
    /// <summary>
    /// Holds the parent-row transforms. It is empty until the first CreateRewardParent, and its
    /// count decides whether LoadGridFinsh rebuilds the rows.
    /// </summary>
    protected List<Transform> rewardGridParentList = new List<Transform>();

    protected virtual void Start()
    {
        // Starts at 7; CreateRewardGrid raises it once per item-prefab load, so the child grids
        // get a higher depth than the parent.
        panelDepth = 7;
        LoadUIElement();
    }

    protected override void LoadGridFinsh()
    {
        SetPanelBtnEvent();
        gameTargetPanel.alpha = 1f;
        // Both branches end in CreateRewardGrid, because CreateRewardParent itself calls
        // LoadItemRes and CreateRewardGrid after building the rows.
        if (rewardGridParentList.Count == 0)
        {
            CreateRewardParent();
        }
        else
        {
            LoadItemRes();
            CreateRewardGrid();
        }
    }
    /// <summary>
    /// Subclass hook that fills rewardData, normally through SaveItemSingle, before the item grids
    /// are built.
    /// </summary>
    protected virtual void LoadItemRes()
    {

    }
    /// <summary>
    /// Converts the rewards to items and makes sure key has a list. It then appends only items
    /// whose typeId and itemId pair is not already present. For example, adding typeId 1 with
    /// itemId 5 twice under key 2 leaves one entry.
    /// </summary>
    protected void SaveItemSingle(List<XHGiftReward> rewardList, int key)
    {
        List<XHItemSingle> list = XHRewardFunction.LoadTexture(rewardList);
        if (!rewardData.ContainsKey(key))
        {
            List<XHItemSingle> single = new List<XHItemSingle>();
            rewardData.Add(key, single);
        }
        foreach (KeyValuePair<int, List<XHItemSingle>> pair in rewardData)
        {
            if (pair.Key == key)
            {
                int leng1 = list.Count;
                int leng2 = 0;
                bool isHave = false;
                for (int i = 0; i < leng1; i++)
                {
                    isHave = false;
                    // Re-read on every pass, so items appended earlier in this same call are also
                    // checked, which removes duplicates within the incoming list.
                    leng2 = pair.Value.Count;
                    for (int j = 0; j < leng2; j++)
                    {
                        if ((pair.Value[j].typeId == list[i].typeId) && (pair.Value[j].itemId == list[i].itemId))
                        {
                            isHave = true;
                            break;
                        }
                    }
                    if (!isHave)
                    {
                        // The icon of each newly stored item is registered for loading;
                        // LoadAssetResIcon in CreateRewardGrid loads these.
                        XHLoadAssetBundle.SaveSingleLoadElement(list[i].typeId, list[i].iconId);
                        // Each newly stored entry has its count set to 0, so the quantity from the
                        // incoming reward is not kept.
                        list[i].count = 0;
                        pair.Value.Add(list[i]);
                    }
                }
                break;
            }
        }
    }

    protected void CreateRewardParent()
    {
        // Captures the current grid prefab so ParentAttribute can write it back into arrange.
        parentPrefab = arrange.gridPrefab;
        panelPath = "Panel";
        ParentAttribute();
        CreateGridPanel();
        // Copies the created row transforms, because itemList is replaced later by every child
        // grid.
        for (int i = 0; i < itemList.Count; i++)
        {
            rewardGridParentList.Add(itemList[i]);
        }
        FillParentElement();
        LoadItemRes();
        CreateRewardGrid();
    }
    /// <summary>
    /// Sets a single vertical column with three rows visible, 116 apart from y 166, clipped to 620
    /// by 448. totalCount must already hold the number of parent rows.
    /// </summary>
    protected virtual void ParentAttribute()
    {
        arrange.gridPrefab = parentPrefab;
        arrange.line = 3;
        arrange.column = 1;
        arrange.startPos = new Vector3(0, 166, 0);
        arrange.lineDis = 116;
        arrange.isVertical = true;
        arrange.clipSize = new Vector2(620, 448);
        arrange.totalCount = totalCount;
    }
    protected virtual void FillParentElement()
    { }

    /// <summary>
    /// Loads the item prefab, then loads icons, and only then builds one item strip inside each
    /// parent row.
    /// </summary>
    protected void CreateRewardGrid()
    {
        LoaderInfo.CallBack callback = (gridTarget) =>
        {
            rewardPrefab = gridTarget as GameObject;
            panelDepth++;
            // Assigned before LoadAssetResIcon runs, so the strips are built only after the icons
            // registered by SaveItemSingle have loaded.
            XHLoadAssetBundle.loadFinshHandle = () =>
            {
                XHFixedConstFunction.Insatnce.gridLocalScale = new Vector3(0.65f, 0.65f, 1f);
                arrange.gridPrefab = rewardPrefab;
                int length1 = rewardGridParentList.Count;
                int index = 0;
                // index pairs the nth dictionary entry with the nth row. Entries beyond the row
                // count find no match and get no strip: with 3 rows and 4 keys, the fourth is
                // skipped.
                foreach (KeyValuePair<int, List<XHItemSingle>> pair in rewardData)
                {
                    for (int i = 0; i < length1; i++)
                    {
                        if (index == i)
                        {
                            totalCount = pair.Value.Count;
                            // ArrangeElement resets arrange for a horizontal strip.
                            // CreateHaveGridPanel then replaces itemList with this row's cells,
                            // which FillItem indexes.
                            ArrangeElement();
                            CreateHaveGridPanel(rewardGridParentList[i]);
                            arrangeScripte.DesBoxcollider();
                            for (int j = 0, length2 = pair.Value.Count; j < length2; j++)
                            {
                                FillItem(pair.Value[j], j);
                            }
                            index++;
                            break;
                        }
                    }
                }
            };
            XHLoadAssetBundle.LoadAssetResIcon();
        };
        TFResources.LoadUIPrefabs("XHUI/Public/ItemBasicNoName", callback, true);
    }
    /// <summary>
    /// Fills itemList[index] when index is within range and does nothing otherwise.
    /// </summary>
    private void FillItem(XHItemSingle single, int index)
    {
        for (int i = 0, length = itemList.Count; i < length; i++)
        {
            if (index == i)
            {
                XHUIFillFunction.FilleElement(single, itemList[i], XHRewardFunction.Instance.ItemBtnEvent);
                break;
            }
        }
    }
    /// <summary>
    /// Sets one row of five columns, 86 apart from x -150, clipped to 370 by 123 and shifted 44
    /// right. The fifth column sits at -150 + 4 × 86 = 194.
    /// </summary>
    protected override void ArrangeElement()
    {
        panelPos = new Vector3(44f, 0, 0);
        arrange.line = 1;
        arrange.column = 5;
        arrange.startPos = new Vector3(-150f, -14, 0);
        arrange.columDis = 86;
        arrange.isVertical = false;
        arrange.clipSize = new Vector2(370, 123);
        arrange.totalCount = totalCount;
    }
    /// <summary>
    /// Creates a GridPanel under parent. It does nothing when there are no items or no panelPrefab,
    /// and then itemList and arrangeScripte keep their previous values.
    /// </summary>
    protected void CreateHaveGridPanel(Transform parent)
    {
        if (totalCount <= 0) return;
        arrange.totalCount = totalCount;
        if (panelPrefab != null)
        {
            GameObject panel = XHPublicFunction.CreateFirstUIPanel(parent, panelPrefab, panelPos, "GridPanel");
            XHArrangementGrid grid = panel.GetComponent<XHArrangementGrid>();
            itemList = grid.PerformCreateGrid(arrange, panelDepth);
            arrangeScripte = panel.GetComponent<XHArrangementGrid>();
        }
    }
}
