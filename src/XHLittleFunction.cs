/*
 * Small NGUI helpers. XHPayImageAnimation cycles a texture list at a fixed interval; after a set
 * number of full cycles it fires a shared callback and deactivates itself. XHActionBtnEvent runs
 * the click callback registered for its button in one of two static dictionaries.
 * XHArrangementGrid builds content under "Panel/UIChild" from an XHArrangeGrid: either one list
 * page filled by XHUIFillFunction.AddGrid or several pages of prefab grids. It then toggles
 * content on or off by scroll position. PerformCreateGrid must run first, since it sets the panel
 * references and visible range that ScrollBarMoveEvent reads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//龙虎竞猜图片闪烁类
public class XHPayImageAnimation : MonoBehaviour 
{
	public List<Texture> textureList = new List<Texture>();
	public UITexture texture;
	/// <summary>
	/// Index of the next texture to show; it wraps to 0 after the last one, which ends one full
	/// cycle.
	/// </summary>
	public int indexImage;
	public float paySpeed;
	/// <summary>
	/// Number of full cycles to play before the callback fires.
	/// </summary>
	public int number;
	int num;
	float timee;

	void Start()
	{
		timee = Time.time;
		if(texture == null)
		{
			texture = gameObject.GetComponent<UITexture>();
		}
	}

	void Update()
	{
		// At most one frame advances per Update, so a slow frame delays the sequence rather than
		// skipping frames. For example, paySpeed 0.1 gives about ten frames per second.
		if(Time.time - timee >= paySpeed)
		{
			texture.mainTexture = textureList[indexImage];
			indexImage ++;
			if(indexImage >= textureList.Count)
			{
				indexImage = 0;
				num ++;
				// The test is equality, so the callback can fire only on the cycle where num
				// reaches number. If no callback is set at that moment, the animation keeps
				// looping.
				if(num == number&&XHDelegateListen.imageAnimationCallback != null)
				{
					XHDelegateListen.imageAnimationCallback();
					gameObject.SetActive(false);
				}
			}
			timee = Time.time;
		}
	}
}
//活动公告按钮事件管理类
public class XHActionBtnEvent : MonoBehaviour {

	public XHFunctionBtnEvent functionBtn;
	public EventPanelType eventType;
    void OnClick()
	{
		Dictionary<XHFunctionBtnEvent, XHDelegateListen.BtnEventHandel> tipBtn = new Dictionary<XHFunctionBtnEvent, XHDelegateListen.BtnEventHandel>();
		if(eventType == EventPanelType.tipType)
			tipBtn = XHDelegateListen.tipBtnEventDict;
		else
			tipBtn = XHDelegateListen.itemShowBtnEventDict;

		// Linear search for this button's key; only the first match is invoked, with this
		// gameObject as the argument, and a missing key does nothing.
		foreach(KeyValuePair<XHFunctionBtnEvent, XHDelegateListen.BtnEventHandel> kvp in tipBtn)
		{
			if(functionBtn == kvp.Key)
			{
				kvp.Value(gameObject);
				break;
			}
		}
	}
}
//xhuihunction 组件数据
public class XHArrangeGrid
{
	public int line;
	public int column;
	/// <summary>
	/// Spacing defaults of 10 units between rows and between columns.
	/// </summary>
	public int lineDis = 10;
	public int columDis = 10;
	public Vector3 startPos = Vector3.zero;
	public Vector2 clipSize;
	public GameObject gridPrefab;
	public int totalCount;
	public bool isVertical;
	public bool isPage;
}
//xhuihunction排版组件类
public class XHArrangementGrid : MonoBehaviour {

	UIPanel panelScr;
	Transform uiChild;
	
	bool isVertical;
	private Vector2 clipSize = Vector2.zero;
	GameObject gridPrefab;
	Transform panelTarget;

	/// <summary>
	/// Half-width of the visible window. ScrollBarMoveEvent keeps content active only while its
	/// panel-relative position lies strictly inside plus or minus this value.
	/// </summary>
	float slidingRang;

	bool isPage;
	
	[HideInInspector]
	public List<Transform> contentList = new List<Transform>();
	//排版工厂
	public List<Transform> PerformCreateGrid(XHArrangeGrid arrange, int depth)
	{
		List<Transform> allObj = new List<Transform>();
		clipSize = arrange.clipSize;
		isVertical = arrange.isVertical;
		gridPrefab = arrange.gridPrefab;
		// InitValue reads clipSize and isVertical, so they are assigned first. uiChild and isPage
		// must also be set before Slide and PagePrefab use them.
		InitValue(arrange.line, arrange.column, depth);
	
		uiChild = transform.Find("Panel/UIChild");
		isPage = arrange.isPage;

		if(isPage)
		{
			// Slide adds UICenterOnChild, so a drag snaps to a whole page.
			Slide();
			allObj = CreateArrangeTwo(arrange.totalCount, arrange.line, arrange.column, arrange.lineDis, arrange.columDis, arrange.startPos);
		}
		else
		{
			CreateArrangeOne(arrange);
			allObj = contentList;
		}

		if(isVertical)
			slidingRang = clipSize.y;
		else
			slidingRang = clipSize.x;
	
		// The extra 40 covers the 20-unit gaps PagePosition leaves between pages.
		if(isPage)
			slidingRang += 40;

		// Reset the scroll to its start so the first page or the top of the list is shown.
		panelScr.clipOffset = Vector2.zero;
		panelTarget.localPosition = Vector3.zero;
		
		return allObj;
	}
	//滑动组件
	void Slide()
	{
		if(uiChild != null)
		{
			uiChild.gameObject.AddComponent<UICenterOnChild>();
			UICenterOnChild uiCenter = uiChild.GetComponent<UICenterOnChild>();
			uiCenter.springStrength = 8;
			uiCenter.nextPageThreshold = 2;
		}
	}
	//初始化数据
	void InitValue(int line, int colum, int depth)
	{
		panelTarget = transform.Find("Panel");
		panelScr = panelTarget.GetComponent<UIPanel>();
		panelScr.baseClipRegion = new Vector4(0, 0, clipSize.x, clipSize.y);
		panelScr.clipOffset = Vector2.zero;
		panelScr.depth = depth;

		UIScrollView scrollScr = panelTarget.GetComponent<UIScrollView>();
		if(!isVertical)
		{
			scrollScr.movement = UIScrollView.Movement.Horizontal;
		}
		//滚动条添加事件
		AddScrollBarEvent(scrollScr);
	}

	//类表形式排版
	public void CreateArrangeOne(XHArrangeGrid arrange)
	{
		Vector3 zeroPos = Vector3.zero;
		Transform page = PagePrefab(0, zeroPos);
		contentList = XHUIFillFunction.AddGrid(contentList, page, arrange);
	}
	//翻页形式排版
	public List<Transform> CreateArrangeTwo(int total, int line, int colum, int lineDis, int columDis, Vector3 startPos)
	{
		List<Transform> back = new List<Transform>();
		int nowNumber = 0;
		Vector3 pos = Vector3.zero;
		Transform page = null;

		int vertical = 0;
		int horizontal = 0;
		int oneMore = colum * line;

		for(int i = 0; i < total; i++)
		{
			if(i % oneMore == 0)
			{
				int number = i / oneMore;
				pos = PagePosition(number);
				page = PagePrefab(number, pos);
				// In paged mode the pages, not the items, go into contentList, so scrolling shows
				// or hides whole pages.
				contentList.Add(page);
				nowNumber = 0;
				horizontal = 0;
			}

			// vertical counts columns along x and horizontal counts rows down along y. With colum
			// 3, columDis 100 and lineDis 80, item 4 sits at (startPos.x+100, startPos.y-80).
			pos = new Vector3(startPos.x + vertical * columDis, startPos.y - horizontal * lineDis, 0);

			Transform gridObject = XHPublicFunction.CreateObj(page, gridPrefab, pos, "item_" + nowNumber);
			if(gridPrefab.name == "ItemBasicNoName")
				gridObject.localScale = XHFixedConstFunction.Insatnce.gridLocalScale;

			// Grid items are created inactive.
			gridObject.gameObject.SetActive(false);
			vertical ++;
			nowNumber ++;

			if(nowNumber % colum == 0)
			{
				vertical = 0;
				horizontal ++;
			}

			back.Add(gridObject);
		}
		return back;
	}

	public void AddTable()
	{
		if(this != null)
		{
			SlidingGridFalse();
			// Expects Page_0 to exist with a BoxCollider2D; its Label, created in list mode, is
			// removed if present.
			Transform targt = transform.Find("Panel/UIChild/Page_0");
			BoxCollider2D boxCollider = targt.GetComponent<BoxCollider2D>();
			Destroy(boxCollider);
			targt = targt.Find("Label");
			if(targt != null)
			{
				Destroy(targt.gameObject);
			}
		}
	}

	public void SlidingGridFalse()
	{	
		if(this != null)
		{
			UIScrollView[] willDestroyObj = gameObject.GetComponentsInChildren<UIScrollView>(true);
			if(willDestroyObj.Length > 0)
			{
				// Only the first UIScrollView found, including on inactive children, is destroyed.
				Destroy(willDestroyObj[0]);
			}
		}
	}

	//销毁子物体中boxcoll组件
	public void DesBoxcollider()
	{
		Transform target = transform.Find("Panel/UIChild/Page_0");
		BoxCollider2D boxCollider = target.GetComponent<BoxCollider2D>();
		Destroy(boxCollider);
	}

	Vector3 PagePosition(int number)
	{
		Vector3 pos = Vector3.zero;
		
		if(!isVertical)
		{
			// Pages are one clip width apart plus a 20-unit gap. With clipSize.x 400, page 2 lands
			// at x = 840; vertical layouts step downward the same way.
			pos = new Vector3(clipSize.x * number + 20 * number, 0, 0);
		}
		else
		{
			pos = new Vector3(0, -clipSize.y * number - 20 * number, 0);
		}
		
		return pos;
	}

	Transform PagePrefab(int number, Vector3 pos)
	{	
		GameObject page = XHPublicFunction.NewPageTarget(uiChild, number, pos, new Vector3(clipSize.x, clipSize.y, 1), "UI");
		// Only page 0 starts active.
		if(number > 0)
		{
			page.SetActive(false);
		}
		
		// List-mode pages get an empty UILabel sized to the clip area; AddTable deletes it.
		if(!isPage)
		{
			CreateLabel(page.transform);
		}
		return page.transform;
	}

	void CreateLabel(Transform parent)
	{
		GameObject labelObj = new GameObject();
		labelObj.layer = LayerMask.NameToLayer("UI");
		labelObj.transform.parent = parent;
		labelObj.name = "Label";
		labelObj.transform.localPosition = Vector3.zero;
		labelObj.transform.localScale = Vector3.one;
		
		labelObj.AddComponent<UILabel>();
		UILabel labelScr = labelObj.GetComponent<UILabel>();
		labelScr.SetDimensions((int)clipSize.x, (int)clipSize.y);
	}

	//ScrollBar事件
	void AddScrollBarEvent(UIScrollView scroll)
	{
		Transform scBar = transform.Find("ScrollBar");
		if(scBar != null)
		{
			UIScrollBar scrollBarScr = scBar.GetComponent<UIScrollBar>();
			if(scrollBarScr != null)
			{
				// The visibility update is wired to scroll-bar changes; AddNewScrollBarEvent
				// replaces it with a caller's callback.
				EventDelegate.Add(scrollBarScr.onChange, new EventDelegate.Callback(ScrollBarMoveEvent));
				if(isVertical)
				{
					scroll.movement = UIScrollView.Movement.Vertical;
					scroll.verticalScrollBar = scrollBarScr;
				}
				else
				{
					scroll.movement = UIScrollView.Movement.Horizontal;
					scroll.horizontalScrollBar = scrollBarScr;
				}
			}
		}
	}

	public void AddNewScrollBarEvent(EventDelegate.Callback callback)
	{
		Transform scBar = transform.Find("ScrollBar");
		if(scBar != null)
		{			
			UIScrollBar scrollBarScr = scBar.GetComponent<UIScrollBar>();
			if(scrollBarScr != null)
			{
				// Unhooks the default visibility handler before adding the new one, so only the
				// given callback reacts to scroll-bar changes.
				EventDelegate.Remove(scrollBarScr.onChange, new EventDelegate.Callback(ScrollBarMoveEvent));
				EventDelegate.Add(scrollBarScr.onChange, callback);
			}
		}
	}
	//ScrollBar滑动事件
	public void ScrollBarMoveEvent()
	{	
		int count = contentList.Count;
		for(int i = 0; i < count; i++)
		{	
			if(contentList[i] == null)
				continue;
			
			// Position relative to the scrolled panel: the panel offset plus the parent page
			// offset plus the entry offset. With clip height 400 in paged mode, slidingRang is
			// 440. A page at y -420 then shows, while one at -840 hides.
			Vector3 pos = panelTarget.localPosition + contentList[i].parent.localPosition + contentList[i].localPosition;

			if(isVertical)
			{
				if(pos.y > -slidingRang && pos.y < slidingRang)
				{
					contentList[i].gameObject.SetActive(true);
				}
				else
				{
					contentList[i].gameObject.SetActive(false);
				}
			}
			else
			{
				if(pos.x > -slidingRang && pos.x < slidingRang)
				{
					contentList[i].gameObject.SetActive(true);
				}
				else
				{
					contentList[i].gameObject.SetActive(false);
				}
			}
		}
	}
}
//物品对齐数据
public class XHItemElement
{
	public int line;
	public int column;
	public int pageWidth;
	public int pageHeight;
	public int totalCount;
	public bool isVertical;
	public int startX;
	public int startY;
	public GameObject itemPrefab;
	public bool isTurnPage = true;
	public int intervalColum = 10;
	public int intervalLine = 10;
}
//物品对齐函数
public class XHDrawPageFunction  
{
	/// <summary>
	/// One shared instance; each CreateGrid call overwrites all of its fields.
	/// </summary>
	public static XHItemElement pageElement = new XHItemElement();

	/// <summary>
	/// 创建表格
	/// </summary>
	/// <param name="totalcount">总数量</param>
	/// <param name="lineColum">列*行</param>
	/// <param name="panelsive">界面的大小</param>
	/// <param name="intervalValue">x相对界面左边则为正，反之为负， y相对上方为正，反之为负</param>
	/// <param name="isVertical">横版或则竖版 true=竖版，false=横版</param>
	/// <param name="isTurn">是否需要翻页</param>
	/// <param name="obj">item</param>
	public static void CreateGrid(int totalcount, Vector2 lineColum, Vector2 panelsive, Vector4 intervalValue, bool isVertical, 
	                              bool isTurn, GameObject obj)
	{
		pageElement.itemPrefab = obj;
		// lineColum.x becomes line and .y becomes column; intervalValue x/y give the start offset
		// and z/w the column and row spacing.
		pageElement.line = (int)lineColum.x;
		pageElement.column = (int)lineColum.y;
		pageElement.totalCount = totalcount;
		pageElement.pageWidth = (int)panelsive.x;
		pageElement.pageHeight = (int)panelsive.y;
		pageElement.isVertical = isVertical;
		pageElement.isTurnPage = isTurn;
		pageElement.startX = (int)intervalValue.x;
		pageElement.startY = (int)intervalValue.y;
		pageElement.intervalColum = (int)intervalValue.z;
		pageElement.intervalLine = (int)intervalValue.w;
	}
}
