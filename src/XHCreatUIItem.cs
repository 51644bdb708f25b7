/*
 * Builds and manages a paged NGUI grid of item prefabs inside a clipped scroll panel. Awake copies
 * the layout settings from XHDrawPageFunction.pageElement, derives slot spacing and the first slot
 * position from the prefab's Background sprite, and sets up the panel, the scroll view, an
 * optional scroll bar and optional page snapping. ItemManage, AddPage and AddRewardItem create
 * Page_N children under Panel/UIChild and fill them row by row. The hero methods put everything on
 * one page, with a divider prefab after the team members. pageTargetList is shared state: it holds
 * pages after the paging methods but single items after the hero layouts, and ScrollBarMoveEvent
 * and CreateRestItem both read it.
 */
using System.Collections.Generic;
using UnityEngine;

public class XHCreatUIItem : MonoBehaviour
{

    public LoadPageDelegate loadPageEvent;//页码改变时委托
    public ExchangeItemDlegate exchangeItemEvent;
    private Transform uiChild;
    private UIScrollBar scrollBar;
    private Transform panelTarget;
    private UIPanel panelScr;
    /// <summary>
    /// Latch for CreateRestItem, so that loadPageEvent fires once each time the last page comes
    /// into reach.
    /// </summary>
    private bool isPage;
    void Awake()
    {
        // Order matters here. InitStartValue reads the prefab and sizes that Init copies, and
        // InitCreate reads the page size, orientation and isTurnPage.
        Init();
        InitStartValue();
        InitCreate();
    }
    void OnDestroy()
    {
        
        if (loadPageEvent != null)
        {
            loadPageEvent = null;
        }
        if (exchangeItemEvent != null)
        {
            exchangeItemEvent = null;
        }
    }

    public void StartPerform(bool isType,int depth)
    {
        // Creates totalCount fresh items. isType chooses whether they are split into pages or all
        // placed on page 0.
        ItemManage(true,null,panelElement.totalCount, isType);
        panelScr.depth = depth;
    }

    #region//固定属性赋值，排版初始化
    private XHItemElement panelElement = new XHItemElement();//处理了基类和实体类的封装，获取属性直接通过本接口类获取数据等价于本身类和基类一起处理
    private int lineDis;//行距
    private int coluneDis; //列距
    private int startPosX;//起始X坐标（其他会依据这个坐标进行添加）
    private int startPosY;//起始Y坐标(其他会依据这个坐标进行添加)
    private int pageItemCount;//页面Item数量
    private List<Transform> pageTargetList = new List<Transform>();//生成的页面集合
   
    /// <summary>
    /// 固定属性赋值
    /// </summary>
    private void Init()
    {
        panelElement.itemPrefab = XHDrawPageFunction.pageElement.itemPrefab;
        panelElement.line = XHDrawPageFunction.pageElement.line;
        panelElement.column = XHDrawPageFunction.pageElement.column;
        panelElement.totalCount = XHDrawPageFunction.pageElement.totalCount;
        panelElement.pageWidth = XHDrawPageFunction.pageElement.pageWidth;
        panelElement.pageHeight = XHDrawPageFunction.pageElement.pageHeight;
        panelElement.isVertical = XHDrawPageFunction.pageElement.isVertical;
        panelElement.isTurnPage = XHDrawPageFunction.pageElement.isTurnPage;
        panelElement.startX = XHDrawPageFunction.pageElement.startX;
        panelElement.startY = XHDrawPageFunction.pageElement.startY;
        panelElement.intervalColum = XHDrawPageFunction.pageElement.intervalColum;
        panelElement.intervalLine = XHDrawPageFunction.pageElement.intervalLine;
        if (panelElement.isVertical)
        {
            // intervalValue is two page lengths along the scroll axis, for example 800 for a
            // pageHeight of 400. ScrollBarMoveEvent keeps a page active only while its offset lies
            // inside plus or minus this value.
            intervalValue = panelElement.pageHeight * 2;
        }
        else
        {
            intervalValue = panelElement.pageWidth * 2;
        }

    }
    /// <summary>
    /// 找到待机界面下存在的Page数量
    /// </summary>
    public void FindPage()
    {
        // Collects Page_0, Page_1 and so on until the first missing index, so a gap stops the
        // scan. Pages are appended without clearing the list first.
        int number = 0;
        Transform findChildTran = base.transform.Find("Panel/UIChild/Page_" + number++);
        while (findChildTran != null)
        {
            pageTargetList.Add(findChildTran);
            findChildTran = base.transform.Find("Panel/UIChild/Page_" + number++);
        }
    }

    private void InitCreate()
    {
        uiChild = transform.Find("Panel/UIChild");
        if (panelElement.isTurnPage && uiChild != null)
        {
            // UICenterOnChild snaps the scroll view to the nearest page, which gives page-by-page
            // flipping.
            uiChild.gameObject.AddComponent<UICenterOnChild>();
            UICenterOnChild centerChild = uiChild.GetComponent<UICenterOnChild>();
            centerChild.springStrength = 8;
            centerChild.nextPageThreshold = 2;
        }

        panelTarget = transform.Find("Panel");
        Transform scrollBarTran = transform.Find("ScrollBar");
        if (scrollBarTran != null)
        {
            scrollBar = scrollBarTran.GetComponent<UIScrollBar>();
            if (scrollBar != null)
            {
                EventDelegate.Add(scrollBar.onChange, ScrollBarMoveEvent);
            }
        }
        panelScr = panelTarget.GetComponent<UIPanel>();
        // The clip region is exactly one page, centred on the panel.
        panelScr.baseClipRegion = new Vector4(0,0,panelElement.pageWidth,panelElement.pageHeight);
        panelScr.clipOffset = Vector2.zero;
        UIScrollView panelscrView = panelTarget.GetComponent<UIScrollView>();
        if (panelElement.isVertical)
        {
            panelscrView.movement = UIScrollView.Movement.Vertical;
            if(scrollBar != null)
            {
                panelscrView.verticalScrollBar = scrollBar;
            }
        }else
        {
            if (scrollBar != null)
            {
                panelscrView.horizontalScrollBar = scrollBar;
            }
        }
    }

    UISprite VecttorBackGround() //获取背景板精灵
    {
        GameObject backAdd = panelElement.itemPrefab.transform.Find("Background").gameObject;
        UISprite backSprite = backAdd.GetComponent<UISprite>();
        return backSprite;
    }

    
    public void InitStartValue()
    {
        UISprite backSprite = VecttorBackGround();
        if(panelElement.line>1)
        {
            // Row pitch is the slot height plus the spare height shared out between the gaps. For
            // example, pageHeight 400, slot height 80, 3 lines and intervalColum 40 give 80 + (400
            // - (40 + 240)) / 2 = 140. Integer division drops any remainder, and with a single
            // line lineDis stays 0.
            lineDis = backSprite.height + (panelElement.pageHeight - (panelElement.intervalColum + backSprite.height * panelElement.line)) / (panelElement.line - 1);
        }
        if(panelElement.column>1)
        {
            // Column pitch is worked out the same way from the width, the column count and
            // intervalLine.
            coluneDis = backSprite.width + (panelElement.pageWidth - (panelElement.intervalLine + backSprite.width * panelElement.column)) / (panelElement.column - 1);
        }
        
        // The centre of the first slot is inset by startX and startY from the page's top-left
        // corner, in page-centred coordinates. For example, pageWidth 600, slot width 100 and
        // startX 10 give -(300 - (50 + 10)) = -240.
        startPosX = -(panelElement.pageWidth / 2 - (backSprite.width / 2 + panelElement.startX));
        startPosY = panelElement.pageHeight / 2 - (backSprite.height / 2 + panelElement.startY);
        pageItemCount = panelElement.line * panelElement.column;

    }

    #endregion

    #region//生成待机界面的页面位置

    /// <summary>
    /// 物品的初始化位置
    /// </summary>
    public void ItemManage(bool isCreateItem, List<Transform> itemList,int totalCount,bool isTurnPage)
    {
        // Returns without changing anything when no prefab is configured.
        if (panelElement.itemPrefab == null)
        {
            return;
        }

        int itemNumber = 0;
        Transform pageTarget = null;
        Vector3 itemPos = Vector3.zero;
        int linePageCount = 0;
        int contentCount = 0;
        // The page list is rebuilt from scratch and is only filled when paging.
        pageTargetList.Clear();

        for (int i = 0; i < totalCount; i++)
        {
            // Without paging, a single page 0 is made at i == 0 and every item goes on it. With
            // paging, a new page starts every pageItemCount items, for example at i = 0, 6 and 12
            // for six items per page.
            if ((!isTurnPage && i == 0) || (isTurnPage && (i % pageItemCount == 0)))
            {
                int pageNumber = i / pageItemCount;
                itemPos = PagePosition(pageNumber);
                pageTarget = PagePrefab(pageNumber, itemPos);
                if(isTurnPage)
                {
                    pageTargetList.Add(pageTarget);
                }
                itemNumber = 0;
            }
            // A single row steps only in x and a single column steps only in y. Otherwise the
            // column index is tracked in linePageCount and the row is itemNumber / column.
            if (panelElement.line == 1)
            {
                itemPos = new Vector3(startPosX + (itemNumber * coluneDis), 0, 0);
            }
            else if (panelElement.column == 1)
            {
                itemPos = new Vector3(0, startPosY - (itemNumber * lineDis), 0);
            }
            else
            {
                itemPos = new Vector3(startPosX + (linePageCount * coluneDis), startPosY - ((itemNumber / panelElement.column) * lineDis), 0);
                linePageCount++;
                // The column resets after the last slot of a row. With 3 columns, itemNumber 2 is
                // placed in column 2 and then linePageCount returns to 0. A page always holds
                // whole rows, so the reset also lines up with page starts.
                if ((itemNumber + 1) % panelElement.column == 0)
                {
                    linePageCount = 0;
                }
            }
            // If isCreateItem is false, existing items in itemList are reused in order, and new
            // prefabs are only made once the list runs out.
            if (isCreateItem)
            {
                XHPublicFunction.CreateObj(pageTarget, panelElement.itemPrefab, itemPos, "item_" + itemNumber);
            }else
            {
                contentCount++;
                if(contentCount > itemList.Count)
                {
                    XHPublicFunction.CreateObj(pageTarget, panelElement.itemPrefab, itemPos, "item_" + itemNumber);
                }else
                {
                    SetItemPosition(itemList, pageTarget, contentCount-1, itemPos, itemNumber);
                }
            }
            itemNumber++;
        }
        // After layout, the scroll position goes back to the start.
        panelScr.clipOffset = Vector2.zero;
        panelTarget.localPosition = Vector3.zero;
    }

    /// <summary>
    /// 如果道具重新排序或者新加道具重新设置在第一次页面中的位置（主要用于英雄和道具）
    /// </summary>
    /// <param name="itemList">道具列表</param>
    /// <param name="parent">生成物体的父节点</param>
    /// <param name="index">列表的索引</param>
    /// <param name="pos">位置</param>
    /// <param name="count">其数量名称</param>
    /// <returns></returns>
    private Transform SetItemPosition(List<Transform> itemList, Transform parent, int index, Vector3 pos, int count)
    {
        // Moves the existing item into the slot, renames it to its in-page index and activates it.
        // Returns the list entry, or null when index is past the end of the list.
        if (index < itemList.Count)
        {
            Transform temp = itemList[index];
            if (temp != null)
            {
                temp.parent = parent;
                temp.localPosition = pos;
                temp.name = "item_" + count;
                temp.gameObject.SetActive(true);
            }
            return temp;
        }
        else
        {
            return null;
        }

    }

    /// <summary>
    /// 创建页物体
    /// </summary>
    /// <param name="number"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    private Transform PagePrefab(int number, Vector3 pos)
    {
        Vector3 pageSize = Vector3.zero;
        if (panelElement.isVertical)
        {
            pageSize = new Vector3(panelElement.pageWidth, panelElement.pageHeight, 0);
        }else
        {
            pageSize = new Vector3(panelElement.pageWidth, panelElement.pageHeight, 0);
        }
        // Pages after the first start inactive. ScrollBarMoveEvent or Enadle turns them on later.
        GameObject page = XHPublicFunction.NewPageTarget(uiChild, number, pos, pageSize, "UI");
        if (number > 0)
        {
            page.SetActive(false);
        }
        // Each page gets a child label sized to the whole page.
        CreateLabel(page.transform);
        return page.transform;
    }

    /// <summary>
    /// 创建一个UILabel组件（根据实际显示区域创建）
    /// </summary>
    private void CreateLabel(Transform parent)
    {
        // Creates a child named Label on the UI layer, placed at the page origin with unit scale.
        GameObject gameLabel = new GameObject();
        gameLabel.layer = LayerMask.NameToLayer("UI");
        gameLabel.transform.parent = parent;
        gameLabel.name = "Label";
        gameLabel.transform.localPosition = Vector3.zero;
        gameLabel.transform.localScale = Vector3.one;
        gameLabel.AddComponent<UILabel>();
        UILabel chilLabel = gameLabel.GetComponent<UILabel>();
        chilLabel.SetDimensions(panelElement.pageWidth, panelElement.pageHeight);//设置大小为页面大小
    }
    #endregion


    /// <summary>
    ///  page的位置
    /// </summary>
    /// <param name="number"></param>
    /// <returns></returns>
    Vector3 PagePosition(int number)
    {
        Vector3 pagePos = Vector3.zero;
        // Pages sit end to end along the scroll axis: rightwards when horizontal, downwards when
        // vertical. Without page flipping, each step overlaps the previous page by 20 units. For
        // example, horizontal page 2 with pageWidth 600 sits at 1200 with flipping and at 1160
        // without.
        if (!panelElement.isVertical)
        {
            pagePos = new Vector3(panelElement.pageWidth * number, 0, 0);
            if (!panelElement.isTurnPage)//这种是非翻页状态
            {
                pagePos = new Vector3(pagePos.x - 20 * number, 0, 0);
            }
        }else
        {
            pagePos = new Vector3(0, -panelElement.pageHeight * number, 0);
            if (!panelElement.isTurnPage)//这种是非翻页状态
            {
                pagePos = new Vector3(0, pagePos.y + 20 * number, 0);
            }
        }

        return pagePos;
    }


    private float intervalValue;//界面显示的范围界限
    /// <summary>
    /// 滚动条移动的时候需要显示页面的界限检测
    /// </summary>
    public void ScrollBarMoveEvent()
    {
        // Does nothing unless a page loader is attached.
        if(loadPageEvent == null)
        {
            return;
        }
        for (int i = 0; i < pageTargetList.Count;i++)
        {
            if(pageTargetList[i] == null)
            {
                continue;
            }
            // Page offset seen from the panel's parent: panel offset plus UIChild offset plus page
            // offset. Only the component on the scroll axis is tested against intervalValue.
            Vector3 tempPos = panelTarget.localPosition + pageTargetList[i].parent.localPosition + pageTargetList[i].localPosition;
            if (panelElement.isVertical)
            {
                if (tempPos.y > -intervalValue && tempPos.y < intervalValue)
                {
                    pageTargetList[i].gameObject.SetActive(true);
                }else
                {
                    pageTargetList[i].gameObject.SetActive(false);
                }
            }else
            {
                if (tempPos.x > -intervalValue && tempPos.x < intervalValue)
                {
                    pageTargetList[i].gameObject.SetActive(true);
                }
                else
                {
                    pageTargetList[i].gameObject.SetActive(false);
                }
            }
        }
    }

    public  void CreateRestItem()//加载余下的UIITEM
    {
        
        // Returns early if the last list entry has been destroyed.
        if (pageTargetList[pageTargetList.Count - 1] == null)
        {
            return;
        }
        // Uses the y axis only. Once the last page's y plus the panel's scroll y reaches -20 or
        // higher, loadPageEvent is called with 0 and the current page count. isPage blocks repeat
        // calls until the test fails again.
        if(panelTarget.localPosition.y + pageTargetList[pageTargetList.Count - 1].localPosition.y >= -20.0f)
        {
            if (!isPage)
            {
                isPage = true;
                if (loadPageEvent != null)
                {
                    loadPageEvent(0, pageTargetList.Count);
                }
            }
        }else
        {
            isPage = false;
        }

    }

    /// <summary>
    /// 增加新页面
    /// </summary>
    /// <param name="itemCount">item数量</param>
    /// <param name="number">页面索引</param>
    public void AddPage(int itemCount,int number)
    {
        // Creates page number and copies its spacing from the items on the page before it.
        Vector3 tempPos = PagePosition(number);
        Transform pageTarget = PagePrefab(number, tempPos);
        pageTargetList.Add(pageTarget);
        Transform backGroundPage = uiChild.Find("Page_" + (number - 1));
        // If Page_{number-1} does not exist, the new page is left empty.
        if (backGroundPage != null)
        {
            // The x step is measured from item_0 to item_1 and the y step from item_0 to
            // item_{column}, so the previous page needs at least column + 1 items.
            Transform backItemPos = backGroundPage.Find("item_" + 0);
            Vector3 backPos = backItemPos.localPosition;
            backItemPos = backGroundPage.Find("item_" + 1);
            float addX = backItemPos.localPosition.x - backPos.x;
            backItemPos = backGroundPage.Find("item_" + panelElement.column);
            float addY = Mathf.Abs(backItemPos.localPosition.y - backPos.y);
            int columeCount = 0;
            int lineCount = 0;
            for (int i = 0; i < itemCount; i++)
            {
                if(i == 0)
                {
                    tempPos = backPos;
                }else
                {
                    // A new row starts every column items, and columeCount is increased after
                    // placing. With 3 columns, i = 3 resets columeCount to 0 and sets lineCount to
                    // 1, so that item sits back at backPos.x one row lower.
                    if(i % panelElement.column == 0)
                    {
                        columeCount = 0;
                        lineCount++;
                    }
                    tempPos = new Vector3(backPos.x + (columeCount * addX), backPos.y - (lineCount * addY), 0);
                }
                columeCount++;
                XHPublicFunction.CreateObj(pageTarget, panelElement.itemPrefab, tempPos, "item_"+i);
            }
        }
    }

    /// <summary>
    /// 添加新的道具到待机界面(主要用于道具奖励时)
    /// </summary>
    /// <param name="itemCount">新增的道具数量</param>
    /// <param name="nowCount">数量</param>
    /// <param name="underPanelCount">面板之下的数量</param>
    /// <returns>返回新生成的道具集合</returns>
    public List<Transform> AddRewardItem(int itemCount,int nowCount,int underPanelCount)
    {
        List<Transform> itemList = new List<Transform>();
        // contentCount is the page that holds the next free slot. For example, with 6 per page and
        // nowCount 8, that is page 1, at in-page index 2 and column 2 % column.
        int contentCount = nowCount / pageItemCount;
        Transform pageTarget = null;
        int linePageCount = 0;//一行道具和列道具的跟踪统计
        Vector3 itemPos = Vector3.zero;
        int itemIndex = 0;
        // When nowCount is a multiple of the page size, including 0, the next item starts a fresh
        // page. Otherwise items continue on the partly filled Page_N that already exists.
        if (nowCount%pageItemCount == 0)//如果当前的道具刚好在容量范围内
        {
            itemPos = PagePosition(contentCount);
            pageTarget = PagePrefab(contentCount, itemPos);
            pageTargetList.Add(pageTarget);
        }else
        {
            pageTarget = transform.Find("Panel/UIChild/Page_" + contentCount);
            itemIndex = nowCount - contentCount * pageItemCount;
            linePageCount = itemIndex % panelElement.column;
        }
        int itemTotalCount = itemCount + nowCount;
        // underPanelCount becomes an absolute index. Items from that index on are parented to this
        // component's own transform and deactivated, instead of going onto pages.
        underPanelCount = underPanelCount + nowCount;
        bool isUnderPanel = false;//是否为面板下的物体
        for (int i = nowCount; i < itemTotalCount;i++)
        {
            if (i == underPanelCount)
            {
                pageTarget = base.transform;
                isUnderPanel = true;
            }
            // New pages open only for items before the under-panel cut, and never for the first
            // item, whose page was handled above.
            if (i % pageItemCount == 0 && i < underPanelCount && i != nowCount)//如果大于页面容量创建新页面
            {
                contentCount = i / pageItemCount;
                itemPos = PagePosition(contentCount);
                pageTarget = PagePrefab(contentCount, itemPos);
                pageTargetList.Add(pageTarget);
                linePageCount = 0;
                itemIndex = 0;
            }
            // Uses the same grid formula as ItemManage. Item names use the in-page index, which
            // keeps counting past the cut.
            itemPos = new Vector3(startPosX + (linePageCount * coluneDis), startPosY - ((itemIndex / panelElement.column) * lineDis), 0);
            linePageCount++;
            if ((itemIndex + 1) % panelElement.column == 0)
            {
                linePageCount = 0;
            }
            Transform temp = XHPublicFunction.CreateObj(pageTarget, panelElement.itemPrefab, itemPos, "item_" + itemIndex);
            itemIndex++;
            itemList.Add(temp);
            if (isUnderPanel)
            {
                temp.gameObject.SetActive(false);
            }
            
        }
        return itemList;
    }

    #region//英雄专用排布
    /// <summary>
    /// 英雄开始显示
    /// </summary>
    /// <param name="startNumber">显示英雄的位置(从英雄出现的那一个开始进行排布处理)</param>
    /// <param name="interval">间隔</param>
    /// <param name="itemList">集合</param>
    /// <param name="depth">层级</param>
    /// <param name="lineWarn">队伍显示标识</param>
    public void StartHeroPerform(int startNumber, int interval, List<Transform> itemList, int depth,GameObject lineWarn)
    {
        // Both branches run the same layout. The divider prefab is stored only on the first call,
        // and later calls ignore lineWarn.
        if (lineWarnPrefab == null)
        {
            lineWarnPrefab = lineWarn;
            ContionSliding(startNumber, interval,true);
            if (exchangeItemEvent != null)
            {
                exchangeItemEvent();
            }
        }
        else
        {
            ContionSliding(startNumber, interval, true);
            if (exchangeItemEvent != null)
            {
                exchangeItemEvent();
            }
        }
        panelScr.depth = depth;
    }

    private GameObject lineWarnPrefab;//队伍显示标识
    private GameObject lineWarnTarget;//队伍显示位置在英雄待机界面的位置表现
    /// <summary>
    /// 1.执行整个排布的过程（排布发生在显示当前时也就是在第一个页面中）
    /// 道具的数量相关的排布（主要活英雄管理使用）
    /// </summary>
    public void ContionSliding(int startNumber, int interval,bool isHero)
    {
        // After this call pageTargetList holds items, not pages.
        pageTargetList.Clear();
        //适用于英雄界面的排布
        Transform backGroundPage = transform.Find("Panel/UIChild/Page_0");
        if(backGroundPage == null)
        {
            backGroundPage = PagePrefab(0, Vector3.zero);
        }
        int linePageCount = 0;
        Vector3 nextPos = new Vector3(startPosX,startPosY,0);
        int itemNumber = 0;
        int columeCount = 0;
        Vector3 tempPos = Vector3.zero;
        Transform child = null;
        for (int i = 0; i < panelElement.totalCount;i++)
        {
            // When the item at startNumber is reached and a previous item exists, a divider goes
            // interval below that item at x -85, reusing the divider if one was already made. The
            // grid then restarts interval + 20 below the divider. For example, previous y 100 and
            // interval 30 give a divider at 70 and the next row at 20. startNumber 0 places no
            // divider here.
            if(i == startNumber && isHero && child !=null)//在这个数量的时候是分割线的位置。保证其为英雄界面中的队伍人员的数量
            {
                nextPos = new Vector3(-85,child.localPosition.y-interval,child.localPosition.z);
                if(lineWarnTarget != null)
                {
                    lineWarnTarget.transform.localPosition = nextPos;
                }else
                {
                    lineWarnTarget = XHPublicFunction.CreateObj(backGroundPage,lineWarnPrefab,nextPos,"LineWear").gameObject;
                }
                columeCount = 0;
                nextPos = new Vector3(startPosX, nextPos.y - interval-20, 0);
                linePageCount = 0;
            }
            // The row comes from linePageCount / column and the column from columeCount. Each item
            // starts inactive.
            tempPos = new Vector3(nextPos.x + (columeCount * coluneDis), nextPos.y - ((linePageCount / panelElement.column) * lineDis), 0);
            columeCount++;
            if ((linePageCount + 1) % panelElement.column == 0)
            {
                columeCount = 0;
            }
            child = XHPublicFunction.CreateObj(backGroundPage, panelElement.itemPrefab, tempPos, "item_" + itemNumber);
            child.gameObject.SetActive(false);
            pageTargetList.Add(child);
            itemNumber++;
            linePageCount++;
        }
        if (child != null)
        {
            // Stretches the page's collider down to the last item.
            SetBoxColliderSize(backGroundPage, child.localPosition.y);
        }
    }

    private void SetBoxColliderSize(Transform root,float height)
    {
        // The root needs a BoxCollider2D. Its height is the distance to the last item plus two row
        // pitches, and its centre is set so the top edge sits lineDis above the origin. For
        // example, height -500 and lineDis 140 give size 780 and centre -390 + 140 = -250.
        BoxCollider2D box =  root.gameObject.GetComponent<BoxCollider2D>();
        box.size = new Vector2(box.size.x, Mathf.Abs(height) + lineDis * 2);
        box.center = new Vector2(0, -box.size.y / 2 + lineDis);
    }

    /// <summary>
    /// Activates Page_typeId, creating it when missing, and deactivates the other pages from Page_0
    /// to Page_6. Returns the page only if it was just created, otherwise null.
    /// </summary>
    private Transform Enadle(int typeId)//激活当前选择的页面，关闭其他的界面
    {
        Transform backGroundPage = base.transform.Find("Panel/UIChild/Page_" + typeId);
        Transform back = null;
        if (backGroundPage == null)
        {
            backGroundPage = PagePrefab(typeId, Vector3.zero);
            back = backGroundPage;
        }
        backGroundPage.gameObject.SetActive(true);
        for (int i = 0; i < 7;i++)//这里是7，为了适应三个英雄筛选状态和四个英雄筛选状态
        {
            if(i == typeId)
            {
                continue;
            }
            backGroundPage = base.transform.Find("Panel/UIChild/Page_"+i);
            if (backGroundPage != null)
            {
                backGroundPage.gameObject.SetActive(false);
            }
        }
        return back;
    }

    /// <summary>
    /// 重新排布实体集合
    /// </summary>
    /// <param name="itemList">集合</param>
    /// <param name="typeId">英雄业务类型</param>
    public void ExchangePosition(int startNumber, int interval, List<Transform> itemList,int typeId)
    {
        pageTargetList.Clear();
        Transform backGroundPage = Enadle(typeId);
        int itemNumber = 0;
        // If the page for typeId already existed, the given items are recorded as they are and
        // nothing is rebuilt. A layout happens only when the page is first created.
        if(backGroundPage == null)
        {
            itemNumber = itemList.Count;
            for (int i = 0; i < itemNumber;i++)
            {
                pageTargetList.Add(itemList[i]);
            }
            return;
        }
        Vector3 nextPos = new Vector3(startPosX, startPosY, 0);
        Transform child = null;
        int linePageCount = 0;//判断转行的参数
        //重新设置开始的位置
        nextPos = new Vector3(startPosX, startPosY, 0);
        int columeCount = 0;
        for (int i = 0; i < itemList.Count;i++)
        {
            if(i == startNumber)//在这个数量的时候是分割线的位置。保证其为英雄界面中的队伍人员的数量
            {
                // With startNumber 0 the divider goes at a fixed (-85, 247) before any item.
                // Otherwise it goes below the previous item, as in ContionSliding. Here a new
                // divider is created each time rather than reused.
                if (i == 0)
                {
                    nextPos = new Vector3(-85, 247, 0);
                }else if(child != null)
                {
                    nextPos = new Vector3(-85, child.localPosition.y - interval, child.localPosition.z);
                }
                XHPublicFunction.CreateObj(backGroundPage, lineWarnPrefab, nextPos, "LineWear");
                columeCount = 0;
                nextPos = new Vector3(startPosX, nextPos.y - interval-20, 0);
                linePageCount = 0;
            }
            Vector3 tempPos = new Vector3(nextPos.x + (columeCount * coluneDis), nextPos.y - ((linePageCount / panelElement.column) * lineDis), 0);
           
            // Each itemList entry is passed to CreateObj as the source object, and the returned
            // transform is the one that is activated and recorded.
            child = XHPublicFunction.CreateObj(backGroundPage,itemList[i].gameObject, tempPos, "item_" + itemNumber);
            child.gameObject.SetActive(true);
            columeCount++;
            if ((linePageCount + 1) % panelElement.column == 0)
            {
                columeCount = 0;
            }
            pageTargetList.Add(child);
            itemNumber++;
            linePageCount++;
        }
        if(child != null)
        {
            SetBoxColliderSize(backGroundPage, child.localPosition.y);
        }
      
    }
    #endregion
}
