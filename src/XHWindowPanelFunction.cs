/*
 * Static helpers for NGUI paged item lists, where items named "item_n" sit under page objects
 * named "Page_n" inside a scroll panel. Most helpers move a caller's List<Transform> by swapping
 * adjacent entries. Each swap also exchanges localPosition, and usually the names, so a list
 * index, a slot name and an on-screen slot stay together. The remaining helpers lay items out over
 * pages, build item columns and their colliders, place a popup near a click, format attribute
 * text, and reset the panel's scroll position. Results are the caller's own list, changed in place
 * and returned.
 */
using System.Collections.Generic;
using UnityEngine;

public class XHWindowPanelFunction
{
    /// <summary>
    /// 交换panel里的ContentList的位置
    /// </summary>
    /// <param name="contentList">装备列表</param>
    /// <param name="nowClickObj">当前装备点击对象</param>
    /// <param name="isDestroy">是否销毁item</param>
    public static List<Transform> ExchangeCoontenPosition(
        Transform panelObj, List<Transform> contentList, Transform nowClickObj, int pageCount, float interval, bool isDestroy)
    {
        // Both names drop a five-character prefix and parse the rest, so a parent "Page_2" gives 2
        // and a clicked "item_3" gives 3; a non-numeric suffix makes int.Parse throw.
        if (nowClickObj == null) return contentList;
        string name = nowClickObj.transform.parent.name;
        int countParnet = int.Parse(name.Substring(5, name.Length - 5));
        name = nowClickObj.transform.name;
        int clickCount = int.Parse(name.Substring(5, name.Length - 5));
        // With pageCount 6 this gives 6*2+3+1 = 16, which the loop treats as one past the clicked
        // item's list index.
        int clickBeforeNumber = pageCount * countParnet + (clickCount + 1);

        UIScrollView view = panelObj.GetComponent<UIScrollView>();
        Vector3 pageOffset = new Vector3(interval, 0, 0);
        // Vertical scroll views shift across pages along y; everything else uses x.
        if (view != null && view.movement == UIScrollView.Movement.Vertical) pageOffset = new Vector3(0, interval, 0);
        // Each pass swaps entries i-1 and i, carrying the clicked item one step toward the end
        // while every later item moves back into its predecessor's slot.
        for (int i = clickBeforeNumber; i < contentList.Count; i++)
        {
            // Neighbours on different pages first exchange parents and shift their local positions
            // by one page interval in opposite directions before the ordinary swap below.
            if (contentList[i - 1].parent != contentList[i].parent)
            {
                Transform trans = contentList[i].parent;
                contentList[i].parent = contentList[i - 1].parent;//换位换预设的parent
                contentList[i - 1].parent = trans;
                if (view != null && view.movement == UIScrollView.Movement.Vertical) pageOffset = new Vector3(0, interval, 0);

                contentList[i - 1].localPosition += pageOffset;//换位换预设transform
                contentList[i].localPosition -= pageOffset;
            }
            Vector3 bakupPot = contentList[i].localPosition;
            contentList[i].localPosition = contentList[i - 1].localPosition;//换位换预设transform
            contentList[i - 1].localPosition = bakupPot;

            Transform trans2 = contentList[i] as Transform;
            contentList[i] = contentList[i - 1];
            contentList[i - 1] = trans2;

            // Names are swapped back so that each slot keeps its "item_k" name; names follow the
            // position, not the item.
            string name2 = contentList[i].name;
            contentList[i].name = contentList[i - 1].name;
            contentList[i - 1].name = name2;
        }
        // The clicked item is now last, so removing it shortens the list from the end.
        contentList.Remove(nowClickObj);
        // A count that is an exact multiple means the last page is now empty. For example, 13
        // items with pageCount 6 become 12, so pageCount is reused as the page index 2, and Page_2
        // is destroyed while the scroll resets to Page_0.
        if (contentList.Count % pageCount == 0)
        {
            pageCount = contentList.Count / pageCount;
            Transform trans = panelObj.Find("UIChild/Page_" + pageCount);
            if (trans != null)
            {
                XHPublicFunction.SetPanelRestore(panelObj, Vector3.zero, Vector2.zero);
                GameObject.Destroy(trans.gameObject);
                trans = panelObj.Find("UIChild/Page_" + 0);
                if (trans != null) trans.gameObject.SetActive(true);
            }
        }
        // Destruction happens last, after the item has left the list; with isDestroy false the
        // caller still owns the object.
        if (isDestroy) GameObject.Destroy(nowClickObj.gameObject);
        return contentList;
    }

    /// <summary>
    /// 点击后交换item的位置
    /// </summary>
    /// <param name="contentList">item容器</param>
    /// <param name="number">点击item的序号</param>
    /// <param name="nowClickObj">目标点item</param>
    /// <param name="isDestroy">是否销毁点击item</param>
    public static List<Transform> ExchangeCoontenPosition(
        List<Transform> contentList, int number, Transform nowClickObj, bool isDestroy = true)
    {
        // Variant without page handling: number must be the clicked index plus one (at least 1).
        // Positions and list entries are swapped, but names are not.
        if (nowClickObj == null) return contentList;
        for (int i = number; i < contentList.Count; i++)
        {
            Vector3 bakupPot = contentList[i].localPosition;
            contentList[i].localPosition = contentList[i - 1].localPosition;
            contentList[i - 1].localPosition = bakupPot;

            Transform trans2 = contentList[i] as Transform;
            contentList[i] = contentList[i - 1];
            contentList[i - 1] = trans2;
        }
        contentList.Remove(nowClickObj);
        if (isDestroy) GameObject.Destroy(nowClickObj.gameObject);
        return contentList;
    }

    /// <summary>
    /// 将所有eIndex往后的item交换位置到目标item的最后
    /// </summary>
    /// <param name="contentList">item容器</param>
    /// <param name="nowClickObj">目标点item</param>
    public static List<Transform> MoveCoontenPositionEnd(
        List<Transform> contentList, Transform nowClickObj)
    {
        // Moves nowClickObj to the end of the list by adjacent swaps; eIndex becomes one past its
        // index. The caller must pass an item the list contains, since eIndex otherwise stays 0.
        int allCount = contentList.Count;
        int eIndex = 0;
        for (int i = 0; i < allCount; i++)
        {
            if (nowClickObj == contentList[i])
            {
                eIndex = i + 1;
                break;
            }
        }

        for (int i = eIndex; i < allCount; i++) //item交换
        {
            Vector3 bakupPot = contentList[i].localPosition;
            contentList[i].localPosition = contentList[i - 1].localPosition;
            contentList[i - 1].localPosition = bakupPot;

            Transform trans2 = contentList[i] as Transform;
            contentList[i] = contentList[i - 1];
            contentList[i - 1] = trans2;
        }
        return contentList;
    }

    /// <summary>
    /// 比较排序 指定的itemList位置交换
    /// </summary>
    public static List<Transform> CompareExchangCoontenPos(
        GameObject nowClick, List<Transform> item_list, float interval, bool isSlidingType)
    {
        if (nowClick == null) return item_list;

        #region "等级提升1级，重新排列数据"
        // Raises the clicked item's level by one through its first child label named "LV_n",
        // updating the name and the shown text together, e.g. "LV_4" becomes "LV_5" and "LV:5".
        UILabel[] lableArray = nowClick.GetComponentsInChildren<UILabel>();
        for (int i = 0; i < lableArray.Length; i++)
        {
            if (lableArray[i].name.Length > 3 &&
                lableArray[i].name.Substring(0, 3) == "LV_")
            {
                int equipLevel = int.Parse(lableArray[i].name.Substring(3, lableArray[i].name.Length - 3)) + 1;
                lableArray[i].name = "LV_" + equipLevel;
                lableArray[i].text = "LV:" + equipLevel;
                break;
            }
        }
        #endregion "等级提升1级，重新排列数据"

        Vector3 offset = new Vector3(interval, 0, 0);
        // isSlidingType true means pages lie side by side along x; false means along y.
        if (!isSlidingType) offset = new Vector3(0, interval, 0);
        // Bubble sort into descending level, but only adjacent items of equal quality are swapped.
        // An item never passes a neighbour of different quality, so quality groups keep their
        // order.
        for (int i = 0; i < item_list.Count; i++)
        {
            for (int j = 0; j < item_list.Count - i - 1; j++)
            {
                if (CompareEquipLevel(item_list[j]) < CompareEquipLevel(item_list[j + 1]) &&
                    CompareQualtyLevel(item_list[j]) == CompareQualtyLevel(item_list[j + 1]))
                {
                    // Crossing a page boundary swaps parents and shifts positions by one interval,
                    // as in the paged ExchangeCoontenPosition.
                    if (item_list[j].transform.parent != item_list[j + 1].transform.parent)//判断parent
                    {
                        Transform trans = item_list[j + 1].transform.parent;
                        item_list[j + 1].transform.parent = item_list[j].transform.parent;//换位换预设的parent
                        item_list[j].transform.parent = trans;
                        item_list[j].transform.localPosition += offset;//换位换预设transform
                        item_list[j + 1].transform.localPosition -= offset;
                    }

                    Vector3 transformVector = item_list[j + 1].transform.localPosition;
                    item_list[j + 1].transform.localPosition = item_list[j].transform.localPosition;//换位换预设transform
                    item_list[j].transform.localPosition = transformVector;

                    Transform trans2 = item_list[j + 1];
                    item_list[j + 1] = item_list[j];
                    item_list[j] = trans2;

                    // Names stay with the slot, not the item.
                    string name2 = item_list[j + 1].name;
                    item_list[j + 1].name = item_list[j].name;
                    item_list[j].name = name2;
                }
            }
        }
        return item_list;
    }

    /// <summary>
    /// Returns the number after "LV_" on the first matching UILabel in obj or its children, and 0
    /// for null, no labels or no match.
    /// </summary>
    public static int CompareEquipLevel(Transform obj)
    {
        if (obj == null) return 0;

        UILabel[] item = obj.GetComponentsInChildren<UILabel>();
        if (item.Length == 0) return 0;

        for (int i = 0; i < item.Length; i++)
        {
            if (item[i].name.Length > 3 && item[i].name.Substring(0, 3) == "LV_")
            {
                return int.Parse(item[i].name.Substring(3, item[i].name.Length - 3));
            }
        }
        return 0;
    }

    /// <summary>
    /// Same lookup as CompareEquipLevel, but for a UISprite named "Quality_n".
    /// </summary>
    public static int CompareQualtyLevel(Transform obj)
    {
        if (obj == null) return 0;

        UISprite[] item = obj.GetComponentsInChildren<UISprite>();
        if (item.Length == 0) return 0;

        for (int i = 0; i < item.Length; i++)
        {
            if (item[i].name.Length > 8 && item[i].name.Substring(0, 8) == "Quality_")
            {
                return int.Parse(item[i].name.Substring(8, item[i].name.Length - 8));
            }
        }
        return 0;
    }

    /// <summary>
    /// 交换内容组件的位置
    /// </summary>
    /// <param name="contentList">创建的预设item</param>
    /// <param name="number">The number.</param>
    public static List<Transform> ExchangCoontenPos(List<Transform> contentList, int number, int endIndex)
    {
        // Moves the entry at number forward to endIndex, or to the end, by adjacent swaps, with
        // names kept per slot. For example, number 2 and endIndex 4 swap (2,3) then (3,4), so
        // entries 3 and 4 move down to 2 and 3.
        for (int i = number + 1; i < contentList.Count; i++)
        {
            if (i > endIndex) break;
            Vector3 bakupPot = contentList[i].localPosition;
            contentList[i].localPosition = contentList[i - 1].localPosition;
            contentList[i - 1].localPosition = bakupPot;

            Transform trans2 = contentList[i] as Transform;
            contentList[i] = contentList[i - 1];
            contentList[i - 1] = trans2;

            string name2 = contentList[i].name;
            contentList[i].name = contentList[i - 1].name;
            contentList[i - 1].name = name2;
        }
        return contentList;
    }

    /// <summary>
    /// Lays out items from startNumber onward after a separator line. Grid geometry comes from
    /// Page_0: item_0 gives the start point, item_1 the column width, and item_colum, the first
    /// item of the second row, the row spacing.
    /// </summary>
    public static List<Transform> ExchangCoontenPos(XHUpdateContent element)
    {
        Transform root = element.pageParnet.Find("Panel/UIChild");
        Transform unitRoot = root.Find("Page_" + 0);
        Transform boxRoot = unitRoot.Find("item_" + 0);
        Vector3 startPos = boxRoot.localPosition;

        boxRoot = unitRoot.Find("item_" + 1);
        UISprite sprite = boxRoot.Find("Background").GetComponent<UISprite>();
        // This adds half a background height to element's field on every call, so the value
        // accumulates across calls.
        element.addPageInterval += sprite.height / 2;
        float width = boxRoot.localPosition.x - startPos.x;

        boxRoot = unitRoot.Find("item_" + element.colum);
        float interval = Mathf.Abs(startPos.y - boxRoot.localPosition.y);


        // A startNumber at a page boundary only gets a line at the top of its page, and no items
        // are moved.
        if (element.startNumber % element.pageCount == 0)
        {
            boxRoot = root.Find("Page_" + element.startNumber / element.pageCount);
            element.linePos = new Vector3(element.linePos.x, startPos.y + element.addPageInterval, 0);
            XHPublicFunction.CreateObj(boxRoot, element.linePrefab, element.linePos, "LineWear");
            return element.item_list;
        }

        // For pageCount 12 and colum 4, a startNumber of 17 gives 5 items already on the page.
        // yLine 1 is the last row they use, and forCount 8 is the count of slots in the full rows.
        // A startNumber of 20 gives 8 items, which fill row 1 exactly, so the same 8 and 1 come
        // out after the correction.
        int redcueNum = element.startNumber % element.pageCount;
        int yLine = redcueNum / element.colum;
        int forCount = element.colum + (redcueNum / element.colum) * element.colum;
        if (redcueNum % element.colum == 0)
        {
            forCount -= element.colum;
            yLine--;
        }

        // Items are named from the in-page index when at least one full row of slots remains,
        // otherwise from 0. For pageCount 12 and colum 4, 17 gives 7 slots left and starts at 5,
        // while 21 gives 3 and starts at 0.
        int tempNumber = element.pageCount - (element.startNumber % element.pageCount);
        if (tempNumber < element.colum)
        {
            tempNumber = 0;
        }
        else
        {
            tempNumber = element.startNumber % element.pageCount;
        }
        // The line sits below row yLine, and items start a further addPageInterval below the line.
        element.linePos = new Vector3(element.linePos.x, startPos.y - yLine * interval - element.addPageInterval, 0);

        boxRoot = root.Find("Page_" + element.startNumber / element.pageCount);
        Vector3 posVector = new Vector3(startPos.x, element.linePos.y - element.addPageInterval, startPos.z);

        XHPublicFunction.CreateObj(boxRoot, element.linePrefab, element.linePos, "LineWear");
        int row = 0;
        int count = 0;
        // count is the column within a row and resets every colum items. row/colum gives the row
        // index. When forCount reaches a page multiple, the layout restarts at startPos on another
        // page, with fresh names from item_0.
        for (int i = element.startNumber; i < element.item_list.Count; i++)
        {
            if (count % element.colum == 0)
            {
                count = 0;
            }
            if (forCount % element.pageCount == 0)
            {
                boxRoot = root.Find("Page_" + forCount / element.pageCount);
                row = 0;
                tempNumber = 0;
                count = 0;
                posVector = startPos;
            }
            forCount++;
            element.item_list[i].parent = boxRoot;
            element.item_list[i].name = "item_" + tempNumber;
            element.item_list[i].localPosition = new Vector3(posVector.x + count * width, posVector.y - row / element.colum * interval, 0);
            count++;
            row++;
            tempNumber++;
        }
        {
            // The scroll panel returns to its origin once the layout has changed.
            XHPublicFunction.SetPanelRestore(element.pageParnet, Vector3.zero, Vector3.zero);
        }
        return element.item_list;
    }

    /// <summary>
    /// Builds an inactive page the size of the panel, holding a full-size label.
    /// </summary>
    static Transform PagePrefab(int number, Vector3 pos, UIPanel panel, Transform parent)
    {
        Vector2 vect2 = new Vector2(panel.width, panel.height);
        GameObject pageTarget = XHPublicFunction.NewPageTarget(parent, number, pos, vect2, "UI");
        pageTarget.SetActive(false);
        CreateLabel(pageTarget.transform, vect2);
        return pageTarget.transform;
    }

    /// <summary>
    /// The label goes on the "UI" layer at the local origin with unit scale, so its dimensions
    /// match the page in local units.
    /// </summary>
    static void CreateLabel(Transform parent, Vector2 size)
    {
        GameObject labelObj = new GameObject();
        labelObj.layer = LayerMask.NameToLayer("UI");
        labelObj.transform.parent = parent;
        labelObj.name = "Label";
        labelObj.transform.localPosition = Vector3.zero;
        labelObj.transform.localScale = Vector3.one;
        labelObj.AddComponent<UILabel>();
        UILabel label = labelObj.GetComponent<UILabel>();
        label.SetDimensions((int)size.x, (int)size.y);
    }

    /// <summary>
    /// 设置菜单界面
    /// </summary>
    /// <param name="clickRoot">Click root.</param>
    /// <param name="targetRoot">Target root.</param>
    public static void SetPosition(Transform clickRoot, Transform targetRoot)
    {
        int interval = 80; //偏移量

        Transform sprite = targetRoot.Find("Sprite");

        // Converts the click's world position to UIRoot local units by dividing by the root's x
        // scale, then places the target 80 units below it.
        Vector3 rootPos = clickRoot.position / GameObject.FindObjectOfType<UIRoot>().transform.localScale.x;
        targetRoot.localPosition = new Vector3(rootPos.x, rootPos.y - interval, rootPos.z);

        if (sprite != null)
        {
            UISprite s_sprite = sprite.gameObject.GetComponent<UISprite>();
            // A sprite that would cross the right half-width is moved left by its own width.
            if (s_sprite.width + targetRoot.localPosition.x > Screen.width / 2)
            {
                targetRoot.localPosition = new Vector3(targetRoot.localPosition.x - s_sprite.width, targetRoot.localPosition.y, rootPos.z);
            }
            // A sprite below the centre whose bottom passes the lower half-height is moved up by
            // its own height.
            if (targetRoot.localPosition.y + interval < 0 && Mathf.Abs(targetRoot.localPosition.y + interval) + s_sprite.height > Screen.height / 2)
            {
                targetRoot.localPosition = new Vector3(targetRoot.localPosition.x, targetRoot.localPosition.y + s_sprite.height, rootPos.z);
            }
            // Near-bottom or higher clicks whose sprite would reach the top half-height are moved
            // down in up to three steps. The last step pins the top at half the screen height
            // minus 10.
            if (rootPos.y <= 50 && rootPos.y + s_sprite.height >= Screen.height / 2)
            {
                Vector3 vectNormal = new Vector3(targetRoot.localPosition.x, targetRoot.localPosition.y + (s_sprite.height - Screen.height / 2), rootPos.z);
                targetRoot.localPosition = vectNormal;
                if (targetRoot.localPosition.y + s_sprite.height > Screen.height / 2)
                {
                    float addValue = s_sprite.height - targetRoot.localPosition.y;
                    targetRoot.localPosition = new Vector3(vectNormal.x, targetRoot.localPosition.y - addValue + 20, vectNormal.z);
                    if (targetRoot.localPosition.y < 0 && Mathf.Abs(targetRoot.localPosition.y) + s_sprite.height > Screen.height / 2)
                    {
                        targetRoot.localPosition = new Vector3(vectNormal.x, Screen.height / 2 - s_sprite.height + 10, vectNormal.z);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 物品装备面板战斗力描述
    /// </summary>
    /// <returns>The fight desc.</returns>
    /// <param name="withAtt">With att.</param>
    /// <param name="fightList">Fight list.</param>
    public static string EquipFightDesc(string withAtt, List<float> fightList)
    {
        // Splits withAtt on '|' into attribute ids, where id k pairs with fightList[k-1]. Zero
        // values are skipped, and output lines follow withAtt order, separated by "\n". For
        // example, "2|1" with [10,0] skips 2, because fightList[1] is 0, and yields the
        // attribute-1 text plus "[-]10".
        List<float> attList = XHPublicFunction.GetFloatInterception(withAtt, '|');
        string fightDesc = string.Empty;
        int count = 0;
        for (int i = 0; i < attList.Count; i++)
        {
            for (int j = 0; j < fightList.Count; j++)
            {
                if (attList[i] == j + 1 && fightList[j] != 0)
                {
                    if (count == 0)
                    {
                        fightDesc += XHWordTextDesc.Instance.GetFightAttribute(attList[i]);
                    }
                    else
                    {
                        fightDesc += "\n" + XHWordTextDesc.Instance.GetFightAttribute(attList[i]);
                    }
                    count++;

                    fightDesc += "[-]" + fightList[j];
                    break;
                }
            }
        }
        return fightDesc;
    }

    /// <summary>
    /// 设置lable文本颜色
    /// </summary>
    /// <returns>The color R.</returns>
    /// <param name="r">The red component.</param>
    /// <param name="g">The green component.</param>
    /// <param name="b">The blue component.</param>
    /// <param name="a">The alpha component.</param>
    public static Color GetColorRGB(int r, int g, int b, float a)
    {
        // Maps 0–255 channels to Unity's 0–1 range; for example, (255,128,0) becomes (1, about
        // 0.502, 0). Alpha is passed as given.
        Color color = new Color(r / 255f, g / 255f, b / 255f, a);
        return color;
    }

    /// <summary>
    /// 数据上下滑动
    /// </summary>
    /// <returns>The sliding.</returns>
    /// <param name="root">Root.</param>
    /// <param name="total">Total.</param>
    /// <param name="startPos">Start position.</param>
    /// <param name="interval">Interval.</param>
    /// <param name="prefab">Item resource.</param>
    public static List<Transform> ContionSliding(Transform root, int total, Vector3 startPos, int interval, GameObject prefab)
    {
        // Creates total inactive items in one column on Page_0, creating that page if absent,
        // named item_0 upward and each interval lower than the last.
        List<Transform> item_list = new List<Transform>();
        Transform pageTarget = root.Find("Panel/UIChild/Page_" + 0);
        if (pageTarget == null) pageTarget = PagePrefab(root);

        int count = 0;
        Vector3 vector2 = Vector3.zero;
        Transform boxObj = null;
        for (int i = 0; i < total; i++)
        {
            vector2 = new Vector3(startPos.x, startPos.y - count * interval, 0);
            boxObj = XHPublicFunction.CreateObj(pageTarget, prefab, vector2, "item_" + count);
            boxObj.gameObject.SetActive(false);
            count++;

            item_list.Add(boxObj);
        }

        // Only runs when at least one item exists; the last item's y sets the collider height.
        if (boxObj != null) SetBoxColliderSize(pageTarget, boxObj.localPosition.y, interval);
        return item_list;
    }

    static void SetBoxColliderSize(Transform root, float height, int lineDis)
    {
        BoxCollider2D boxCollider = root.gameObject.GetComponent<BoxCollider2D>();
        // Height is |lastY| plus two spacings, and the centre puts the top edge lineDis above the
        // origin. For lastY -400 and lineDis 50, the size is 500 and the centre -200, spanning 50
        // to -450. The page must already have a BoxCollider2D.
        boxCollider.size = new Vector2(boxCollider.size.x, (Mathf.Abs(height) + lineDis * 2));
        boxCollider.center = new Vector2(0, -boxCollider.size.y / 2 + lineDis);
    }

    public static Transform PagePrefab(Transform parent)
    {
        GameObject pageTarget = XHPublicFunction.NewPageTarget(parent, 0, Vector3.zero, Vector3.one, "UI");
        return pageTarget.transform;
    }

    /// <summary>
    /// 重置panel位置
    /// </summary>
    /// <param name="clip">Clip.</param>
    /// <param name="parent">Parent.</param>
    public static void PanelReset(Vector3 clip, Transform parent, UIPanel panel)
    {
        // NGUI scrolls by moving the panel and offsetting its clip the opposite way, so setting
        // both jumps the view to clip.
        parent.localPosition = new Vector3(clip.x, clip.y, clip.z);
        panel.clipOffset = new Vector3(-clip.x, -clip.y, clip.z);

        // Removing an active SpringPanel stops it from animating the panel away from the position
        // just set.
        SpringPanel springPanel = parent.gameObject.GetComponent<SpringPanel>();
        if (springPanel != null)
        {
            GameObject.Destroy(springPanel);
        }
    }

    public static void PanelReset(Transform root, string panelPath, Vector3 pos)
    {
        // The path must lead to an object with a UIPanel.
        Transform parent = root.Find(panelPath);
        UIPanel panel = parent.GetComponent<UIPanel>();
        PanelReset(pos, parent, panel);
    }

    /// <summary>
    /// content偏移
    /// </summary>
    /// <param name="parent">panel</param>
    /// <param name="item">item</param>
    /// <param name="startY">组件一半的height的UISprite</param>
    public static void SetPanelOffset(Transform parent, Transform item, int startY)
    {
        UIPanel panel = parent.GetComponent<UIPanel>();
        // Scrolls so the item's y plus startY lands at the panel origin; for example, item y -300
        // with startY 40 puts the panel at y 260.
        XHWindowPanelFunction.PanelReset(new Vector3(0, -(item.localPosition.y + startY), 0), panel.transform, panel);
    }
}
