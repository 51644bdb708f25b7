/*
 * Base for windows that show a scrolling list of items. Awake hides the panel and hooks LoadFinsh
 * to loadFinsh. InitPerform wires every child button to UIButtonEvent and loads the item prefab
 * from XHUI/Public/ plus prefabPath; the load callback then invokes loadFinsh so subclasses can
 * build the list. ScrollBarMoveEvent hides items that scroll out of range.
 */
using UnityEngine;
using System.Collections.Generic;

public class XHScrollBarEvent :XHDestroyWindow{

	protected List<Transform> itemList = new List<Transform>();

	protected int interval = 8;

	protected GameObject itemPrefab;

	protected int slidingRang;//滚动条允许的范围

	protected Transform panelTarget;

	protected Transform nowClickItem;//目前点击的item

	protected string prefabPath;//item路径

	protected LoadFinshDel loadFinsh;

	protected delegate void LoadFinshDel();
	protected GameObject gridPrefab;

	protected UIPanel gamePanel;
	protected virtual void Awake()
	{
		gamePanel = gameObject.GetComponent<UIPanel>();
		// The panel stays invisible until something raises its alpha.
		gamePanel.alpha = 0;
		loadFinsh+=LoadFinsh;
	}

	protected virtual void  LoadGridFinsh()
	{

	}
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		// Removes the handler added in Awake, after the base teardown.
		loadFinsh-=LoadFinsh;
	}

	protected virtual void LoadFinsh()
	{

	}
	/// <summary>
	/// 初始化添加所有组建的事件
	/// </summary>
	protected void InitPerform()
	{
		UIButton[] btnlist = gameObject.GetComponentsInChildren<UIButton>(true);
		for(int i = 0;i<btnlist.Length;i++)
		{
			EventDelegate.Add(btnlist[i].onClick,UIButtonEvent);
		}
		LoaderInfo.CallBack HeroModel = ((UnityEngine.Object target)=> {
			itemPrefab = target as GameObject;
			if(loadFinsh!=null)
			{
				loadFinsh();
			}
		});
		// prefabPath must be set before this call.
		TFResources.LoadUIPrefabs("XHUI/Public/"+prefabPath,HeroModel,true);
	}
	/// <summary>
	/// 滚动条事件
	/// </summary>
	protected void ScrollBarMoveEvent()
	{
		for(int i =0,_length = itemList.Count;i<_length;i++)
		{
			if(itemList[i] == null){continue;}
			// An item's position is the sum of the panel's, its parent's and its own local
			// positions. It stays active only strictly inside plus or minus slidingRang, so with a
			// range of 300 a sum of -350 is hidden. Null entries are skipped.
			Vector3 v3 = panelTarget.localPosition + itemList[i].parent.localPosition + itemList[i].localPosition;
			if(v3.y>-slidingRang &&v3.y<slidingRang )
			{
				itemList[i].gameObject.SetActive(true);
			}
			else
			{
				itemList[i].gameObject.SetActive(false);
			}
		}
	}
	/// <summary>
	/// 添加滚动条事件
	/// </summary>
	protected void AddScrollBarEnevt(Transform root)
	{
		// The scroll bar is looked up two levels above root here, and one level above in
		// AddScrollBarEnevtByParent. If the bar or its UIScrollBar is missing, nothing is hooked.
		root = root.parent.parent.Find("ScrollBar");
		if(root!=null)
		{
			UIScrollBar bar = root.GetComponent<UIScrollBar>();
			if(bar !=null)
			{ 
				EventDelegate.Add(bar.onChange,ScrollBarMoveEvent);
			}
		}
	}
	/// <summary>
	/// 添加滚动条事件
	/// </summary>
	protected void AddScrollBarEnevtByParent(Transform root)
	{
		root = root.parent.Find("ScrollBar");
		if(root!=null)
		{
			UIScrollBar bar = root.GetComponent<UIScrollBar>();
			if(bar !=null)
			{ 
				EventDelegate.Add(bar.onChange,ScrollBarMoveEvent);
			}
		}
	}
	/// <summary>
	/// 子类基类能监听到的事件
	/// </summary>
	protected virtual void UIButtonEvent()
	{
		
	}
	/// <summary>
	//子类的点击函数，要加载此函数, 点击列表UIbutton执行函数
	/// </summary>
	protected virtual void ItemButtEvent()
	{
		// Records the clicked item. It relies on UIButton.current, so it only works inside a click
		// handler.
		UIButton btn = UIButton.current;
		nowClickItem = btn.transform;
	}

}
