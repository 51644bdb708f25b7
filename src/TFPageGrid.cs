/*
 * Lays out gridTotal copies of pfbGrid into pages inside a soft-clipped NGUI panel that scrolls
 * horizontally or vertically. The public fields are set first. CreateGridBlock then builds the
 * page containers and scroll view; in Page mode it also adds a page-snapping UIGrid, a stepped
 * UISlider, page dots, a page label and turning buttons, and finally places every block. In Page
 * mode the slider value and currentPage are linked through everyPartValue. The CurrentPage setter
 * moves the slider, and listeners on the slider's onChange refresh the page state, dots, label,
 * buttons and dragCallback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class TFPageGrid
{
    //blockSize是预置物体自身大小, blockPageLayout是每张页面显示多个预置物体间距
    [Serializable]
    public struct PageSize
    {
        public int x;
        public int y;
        public PageSize(int x, int y) { this.x = x; this.y = y; }
    }

    //格子类型
    public enum GridType { Horizontal, Vertical }
    public enum DragType { Free, Page }

    public GridType gridType;
    public DragType dragType;

    public UIPanel clipPanel;
    public Transform uiGird;
    //格子总数
    public int gridTotal;
    //预制的格子
    public GameObject pfbGrid;

    // 设置PageSpeck控件 pfb, offset, space
    public GameObject pfbPageSpeck;
    public Vector3 speckOffset = new Vector3(0f, -10f, 0f);
    public int speckSpace = 30;

    // 设置PageLabel控件
    public GameObject pfbPageLabel;
    public Vector3 labelOffset = new Vector3(0f, -40f, 0f);

    //格式
    public PageSize pageLayout = new PageSize(3, 3);
    //物体大小
    public PageSize blockSize = new PageSize(100, 100);

    //所有生成的格子
    [HideInInspector]
    public List<GameObject> lsAllBlock = new List<GameObject>();

    int currentPage = 1;
    public int CurrentPage
    {
        set
        {
            currentPage = value;
            // Maps the one-based page to a slider position; with 3 pages everyPartValue is 0.5, so
            // page 2 gives 0.5 and page 3 gives 1. The slider exists only in Page mode, after
            // CreateGridBlock has run.
            uiSlider.value = (currentPage - 1) * everyPartValue;
        }
        get { return currentPage; }
    }
    //每屏中包含的格子数
    int everyPageBlockCount;
    //页面数量
    int pageCount;
    //每屏的宽度
    int everyPageWidth;
    //每屏的高度
    int everyPageHeight;
    //页数引用
    Transform[] pages;
    //系统提供的滚动条
    UISlider uiSlider;

    //翻页组件
    public UIButton leftTurning;
    public UIButton rightTurning;
    //pageGrid所用到的UICenterOnChild组件
    UICenterOnChild centerOnChild;

    //页码变化时的回调委托
    public EventDelegate.Callback dragCallback;

    //每块间隔所对于的slider份额值
    float everyPartValue;

    //grid类型
    public TFPageGrid(GridType gridType)
    {
        this.gridType = gridType;
    }
    //册卡用的 创建格子
    public void CreateGridBlock()
    {
        // Must run first, because it creates the pages that CreateAllBlock parents blocks into
        // and, in Page mode, the slider that CreateBlockPage and QuickPageTurn attach listeners
        // to.
        InitPageData();
        //创建页面按钮
        if (dragType == DragType.Page)
        {
            CreateBlockPage();
            //翻页按钮
            QuickPageTurn();
        }
        //创建所有格子
        CreateAllBlock();
    }
    //初始化数据
    void InitPageData()
    {
        //获取每页应包含的格子数和页数
        everyPageBlockCount = pageLayout.x * pageLayout.y;
        // pageLayout.x counts rows and pageLayout.y counts columns; 20 blocks in a 3 by 3 layout
        // give 9 per page and CeilToInt(20/9) = 3 pages, the last one partly filled.
        pageCount = Mathf.CeilToInt((float)gridTotal / (float)everyPageBlockCount);
        everyPageWidth = blockSize.x * pageLayout.y;
        everyPageHeight = blockSize.y * pageLayout.x;
        //裁剪窗口
        clipPanel.clipping = UIDrawCall.Clipping.SoftClip;
        // The clip window is exactly one page in size and centred on the panel, so one page is
        // visible at a time.
        clipPanel.baseClipRegion = new Vector4(0, 0, everyPageWidth, everyPageHeight);
        //创建每页的引用，也就是每页的空容器
        pages = new Transform[pageCount];
        for (int i = 0; i < pageCount; i++)
        {
            string pageName = "Page" + i;
            GameObject uiPage = CloneObject(uiGird.transform, pageName);
            
            // The page-sized collider and UIDragScrollView let the whole page area start a drag,
            // even where no block sits.
            uiPage.AddComponent<BoxCollider>().size = new Vector3(everyPageWidth, everyPageHeight, 1);
            uiPage.AddComponent<UIDragScrollView>();
            uiPage.AddComponent<UISprite>().SetDimensions(everyPageWidth, everyPageHeight);
            pages[i] = uiPage.transform;
            // Pages sit edge to edge: one page width to the right each for horizontal grids, one
            // page height downward each for vertical grids.
            if (gridType == GridType.Horizontal)
                uiPage.transform.localPosition = new Vector3(i * everyPageWidth, 0, 0);
            else if (gridType == GridType.Vertical)
                uiPage.transform.localPosition = new Vector3(0, -i * everyPageHeight, 0);
        }
        //grid克隆数据到内置grid
        if (dragType == DragType.Page)
        {
            CloneUIGrid(uiGird);
        }
        CloneScrollViewData();
    }
    //克隆物体
    GameObject CloneObject(Transform parent, string name)
    {
        GameObject uiPage = new GameObject(name);
        uiPage.transform.SetParent(parent);
        uiPage.transform.localScale = Vector3.one;
        uiPage.transform.localPosition = Vector3.zero;
        uiPage.layer = LayerMask.NameToLayer("UI");
        return uiPage;
    }
    //克隆grid
    void CloneUIGrid(Transform uigrid)
    {
        centerOnChild = uigrid.gameObject.AddComponent<UICenterOnChild>();
        UIGrid grid = uigrid.gameObject.AddComponent<UIGrid>();
        // Cells the size of a page let UICenterOnChild settle a drag on exactly one page.
        grid.cellWidth = everyPageWidth;
        grid.cellHeight = everyPageHeight;
        if (gridType == GridType.Horizontal)
        {
            grid.arrangement = UIGrid.Arrangement.Horizontal;
            grid.sorting = UIGrid.Sorting.Horizontal;
            centerOnChild.springStrength = 8f;
            // A threshold above zero lets a drag past that distance move to the neighbouring page;
            // the vertical case sets 0 and relies on nearest-child centring alone.
            centerOnChild.nextPageThreshold = 3f;
        }
        else if (gridType == GridType.Vertical)
        {
            grid.arrangement = UIGrid.Arrangement.Vertical;
            grid.sorting = UIGrid.Sorting.Vertical;
            centerOnChild.springStrength = 10f; //垂直方向上，过大数值的话，会产生震感
            centerOnChild.nextPageThreshold = 0f;
        }
    }
    //克隆scrollView
    void CloneScrollViewData()
    {
        UIScrollView scrollView = clipPanel.gameObject.AddComponent<UIScrollView>();
        if (gridType == GridType.Horizontal)
        {
            scrollView.movement = UIScrollView.Movement.Horizontal;
        }
        else if (gridType == GridType.Vertical)
        {
            scrollView.movement = UIScrollView.Movement.Vertical;
        }

        if (dragType == DragType.Page)
        {
            GameObject uiSlider = CloneObject(clipPanel.transform.parent, "PanelScroll");
            this.uiSlider = uiSlider.AddComponent<UISlider>();

            // One slider step per page, and everyPartValue is the gap between steps; with a single
            // page it is 0, which avoids dividing by zero.
            this.uiSlider.numberOfSteps = pageCount;
            everyPartValue = pageCount > 1 ? 1f / (pageCount - 1) : 0f;

            this.uiSlider.value = (currentPage - 1) * everyPartValue;
            if (gridType == GridType.Horizontal)
            {
                // Used as the scroll bar, the slider follows the scroll position, so dragging the
                // view fires onChange.
                scrollView.horizontalScrollBar = this.uiSlider;
                this.uiSlider.fillDirection = UIProgressBar.FillDirection.LeftToRight;
            }
            else if (gridType == GridType.Vertical)
            {
                scrollView.verticalScrollBar = this.uiSlider;
                this.uiSlider.fillDirection = UIProgressBar.FillDirection.TopToBottom;
            }
        }
    }

    //创建所有格子
    void CreateAllBlock()
    {
        for (int i = 0; i < gridTotal; i++)
        {
            // Integer division picks the page; with 9 blocks per page, block 10 goes to page index
            // 1.
            int page = i / everyPageBlockCount;
            GameObject go = UnityEngine.Object.Instantiate(pfbGrid) as GameObject;
            go.name = "block" + i;

            go.transform.parent = pages[page];
            go.transform.localScale = Vector3.one;


            //横坐标
            float x = (i % pageLayout.y) * blockSize.x;
            //中间值
            float middle = (pageLayout.y - 1) * blockSize.x * 0.5f;
            x -= middle;

            //纵坐标
            float y = ((int)(i / pageLayout.y)) * blockSize.y - blockSize.y * pageLayout.x * (i / everyPageBlockCount);
            //中间值
            float middle2 = ((pageLayout.x - 1) * blockSize.y) * 0.5f;
            y -= middle2;

            //反转一下，让排列的格子为从上到下，从左到右的序列
            y = -y;

            go.transform.localPosition = new Vector3(x, y, 0);
            lsAllBlock.Add(go);

            go.AddComponent<UIDragScrollView>();
        }
    }
    //创建页面按钮
    void CreateBlockPage()
    {
        //预保存位置信息，方便后期扩展
        Vector3 pos = clipPanel.transform.localPosition;
        // The dots and the page label hang below the bottom edge of the clip panel, shifted by
        // speckOffset and labelOffset.
        Vector3 defaultpos = new Vector3(pos.x, pos.y - everyPageHeight * 0.5f, 0);

        if (null != pfbPageSpeck)
        {
            //物体的引用
            UISprite[] pagesport = new UISprite[pageCount];

            //pagePort和pageLabel的创建位置
            Vector3 defaultSpeckPos = defaultpos + speckOffset;
            //创建页面
            for (int i = 0; i < pageCount; i++)
            {
                // Centres the row of dots; with 3 pages and a spacing of 30 the x offsets are -30,
                // 0 and 30.
                Vector3 startpos = new Vector3(i * speckSpace - (pageCount - 1) * (speckSpace * 0.5f), 0, 0);
                Vector3 endpos = defaultSpeckPos + startpos;
                GameObject uiSport = TFGlobal.InstantiateUIObject(pfbPageSpeck, clipPanel.transform.parent, endpos);

                pagesport[i] = uiSport.GetComponent<UISprite>();
            }

            //轮播页面
            EventDelegate.Add(uiSlider.onChange, new EventDelegate(delegate ()
            {
                // Converts the slider back to a page, so 0.5 with 3 pages gives (int)(0.5*2)+1 =
                // 2. Listeners run in the order they were added, so the label, dragCallback and
                // button listeners read the updated currentPage.
                currentPage = (int)(uiSlider.value * (pageCount - 1)) + 1;
                for (int i = 0; i < pageCount; i++)
                {
                    if (null != pfbPageSpeck)
                    {
                        if (i == currentPage - 1)
                        {
                            pagesport[i].spriteName = "point1_2";
                        }
                        else
                        {
                            pagesport[i].spriteName = "point1_1";
                        }
                    }
                }
            }));
        }
        if (null != pfbPageLabel)
        {
            //创建数字标签
            Vector3 defaultLabelPos = defaultpos + labelOffset;
            GameObject uiLabel = TFGlobal.InstantiateUIObject(pfbPageLabel, clipPanel.transform.parent, defaultLabelPos);
            UILabel label = uiLabel.GetComponent<UILabel>();
            //设置当前数字标签
            EventDelegate.Add(uiSlider.onChange, new EventDelegate(delegate ()
            {
                if (null != pfbPageLabel)
                    label.text = currentPage + "/" + pageCount;
            }));
        }

        //拖拽结束时执行的操作
        if (dragCallback != null)
        {
            EventDelegate.Add(uiSlider.onChange, dragCallback);
        }
    }
    //快速翻页
    void QuickPageTurn()
    {
        if (null == rightTurning || null == leftTurning) return;
        EventDelegate.Add(rightTurning.onClick, ClickQuickPageButton);
        EventDelegate.Add(leftTurning.onClick, ClickQuickPageButton);

        EventDelegate.Callback callback = delegate ()
        {
            // The last-page test comes first, so with a single page the right button is disabled
            // and the left one enabled.
            if (currentPage == pageCount)
            {
                rightTurning.isEnabled = false;
                leftTurning.isEnabled = true;
            }
            else if (currentPage == 1)
            {
                rightTurning.isEnabled = true;
                leftTurning.isEnabled = false;
            }
            else
            {
                rightTurning.isEnabled = true;
                leftTurning.isEnabled = true;
            }
        };
        EventDelegate.Add(uiSlider.onChange, callback);
    }
    //翻页按钮的具体操作
    void ClickQuickPageButton()
    {
        UIButton button = UIButton.current;
        if (button == rightTurning)
        {
            if (uiSlider.value < 1f)
            {
                // Moves by 0.8 of one page's share rather than a full share; since numberOfSteps
                // equals pageCount, the stepped slider reports the value rounded to the adjacent
                // page.
                uiSlider.value += everyPartValue * 0.8f;
            }
        }
        else if (button == leftTurning)
        {
            if (uiSlider.value > 0f)
            {
                uiSlider.value -= everyPartValue * 0.8f;
            }
        }
        // Springs the grid onto the page nearest the centre after the slider has moved the view.
        centerOnChild.Recenter();
    }
}
