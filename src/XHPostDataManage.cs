/*
 * Holds two lists: XHPost entries added by SavePostList and XHPostXml entries added by
 * SavePostXml. Lookups by seq or id return the first match. When nothing matches they return a
 * freshly constructed default object, never null. ClearList empties only the post list.
 */
using UnityEngine;
using System.Collections.Generic;

public class XHPostDataManage
{
	private static XHPostDataManage instance = new XHPostDataManage();
	private List<XHPost> postList = new List<XHPost>(); //1的消息列表
	private List<XHPostXml> postXmlList = new List<XHPostXml>();//消息数据表
	
	public static XHPostDataManage Instance{
		get{
			if(instance == null)
			{
				instance = new XHPostDataManage();
			}
			return	instance;
		}
	}

	public void SavePostList(XHPost post)
	{
		postList.Add (post);
	}

	public void ClearList()
	{
		postList.Clear ();
	}

	public XHPost GetPostData(int seq)
	{
		// Callers cannot test for null to detect a missing seq; they get a new XHPost instead.
		XHPost postData = new XHPost ();
		int count = postList.Count;
		for (int i=0; i<count; i++) {
			if(postList[i].seq == seq)
			{
				postData = postList[i];
				break;
			}
		}
		return postData;
	}

	public List<XHPost> GetPostList()
	{
		return postList;
	}

	public void SavePostXml(XHPostXml post)
	{
		postXmlList.Add (post);
	}


	public XHPostXml GetPostXMlData(int id)
	{
		XHPostXml postData = new XHPostXml ();
		int count = postXmlList.Count;
		for (int i=0; i<count; i++) {
			if(postXmlList[i].id == id)
			{
				postData = postXmlList[i];
				break;
			}
		}
		return postData;
	}
}
