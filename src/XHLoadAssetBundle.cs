/*
 * Loads each distinct queued icon once through TFResources and caches it by resource path. Items
 * are queued by SaveSingleLoadElement or either FirstLoadIcon overload. LoadAssetResIcon then
 * starts one load per queued item and calls loadFinshHandle when all its callbacks have returned.
 * The item type, resolved through XHBackPackDataManage, picks the folder of each path.
 * CallbackTexture only reads the cache and starts no load.
 */
using UnityEngine;
using System.Collections.Generic;

public class XHLoadElement
{
	public int typeId;
	public string iconId;
}

public class XHLoadAssetBundle
{

	//key存放路径，value 存放资源
	private static Dictionary<string, Object> textureData = new Dictionary<string, Object>();

	public delegate void LoadAssetBundleFinshDel();

	/// <summary>
	/// Invoked once per LoadAssetResIcon batch, or immediately when the queue is empty; while null,
	/// nobody is notified.
	/// </summary>
	public static LoadAssetBundleFinshDel loadFinshHandle = null;

	/// <summary>
	/// 获取Icon路径
	/// </summary>
	/// <returns>The patn.</returns>
	public static string ResultPatn(string texId, XHPropType type)
	{
		string path = string.Empty;
		// The four hero-related types share one folder. For example, texId "12" of type skill
		// yields "Skill/12", and any type not listed falls through to "Prop/".
		if(type == XHPropType.heroType || type == XHPropType.heroPieceType 
		   || type == XHPropType.master || type == XHPropType.masterSton)
		   path = "Hero/Head/" + texId;
		else if(type == XHPropType.skill)
			path = "Skill/" + texId;
		else if(type == XHPropType.wings)
			path = "Weapon/" + texId;
		else
			path = "Prop/" + texId;
		
		return path;
	}

	//存放需要加载的资源路径
	private static List<XHLoadElement> elementList = new List<XHLoadElement>();

	//存放单个资源加载路径
	public static void SaveSingleLoadElement(int typeId, string iconId)
	{
		if(IsTexture(ResultPatn(iconId, typeId)))
			return;

		XHLoadElement element = new XHLoadElement();
		element.typeId = typeId;
		element.iconId = iconId;

		int length = elementList.Count;
		bool exit = false;
		// Empty or null ids are dropped, and an id already queued is dropped even when it comes
		// with a different typeId.
		if(string.IsNullOrEmpty(element.iconId))
			exit = true;
		
		if(!exit)
		{
			for(int i=0; i<length; i++)
			{
				if(elementList[i].iconId == iconId)
				{
					exit = true;
					break;
				}
			}
		}
		
		if(!exit)
			elementList.Add(element);
	}

	/// <summary>
	/// 异步加载完成后初始化一些公用资源
	/// </summary>
	public static void LoadAssetResIcon()
	{
		int count = 0;
		int length = elementList.Count;
		// With nothing queued the handler fires at once, so callers are still notified.
		if(length == 0)
		{
			if (loadFinshHandle != null)
			{
				loadFinshHandle();
			}
			return;
		}
		
		XHPropType type = XHPropType.boxType;
		for(int i=0; i<length; i++)
		{
			XHLoadElement element = new XHLoadElement();
			element = elementList[i];
			type = XHBackPackDataManage.Instance.GetBackPackType(element.typeId);
			string path = ResultPatn(element.iconId, type);
			TFResources.LoadImage(path, (texture) => {
				count ++;
				SaveTexture(path, texture);	
				// The handler fires when the number of returned callbacks reaches the batch size
				// captured before the loop, whatever order the loads finish in.
				if(count== length)
				{
					if (loadFinshHandle != null)
					{
						loadFinshHandle();
					}
				}
			}, false);
		}
		
		// The queue is cleared right after the requests are issued, so items saved while loads are
		// pending form the next batch.
		elementList.Clear();
	}

	private static void SaveTexture(string key, Object text)
	{
		if(!textureData.ContainsKey(key))
			textureData.Add(key, text);
	}
	
	private static bool IsTexture(string key)
	{
		if(textureData.ContainsKey(key))
			return true;
			
		return false;
	}
	
	public delegate void LoadTextureFinshDel(Object texture);
	
	public static void CallbackTexture(string path, LoadTextureFinshDel callback)
	{
		if( IsTexture(path))
		{
		if (callback != null)
		{
			callback ( textureData[path]);
		}
		return;
		}
		
		if (callback != null)
		{
			callback (null);
		}
	}

	#region 新资源加载
	public static void FirstLoadIcon(Dictionary<int , List<XHItemSingle>> rewardAttribute)
	{
		XHScenePanelManager.instance.LoadOpenPanel();
		
		int length = 0;
		foreach (KeyValuePair<int, List<XHItemSingle>> typeList in rewardAttribute )
		{
			length = typeList.Value.Count;
			for(int i=0; i<length; i++)
			{
				SaveSingleLoadElement(typeList.Value[i].typeId, typeList.Value[i].iconId);
			}
		}
		
	}

	public static void FirstLoadIcon(List<XHItemSingle> rewardAttribute)
	{
		XHScenePanelManager.instance.LoadOpenPanel();
		
		int length = rewardAttribute.Count;
		for(int i=0; i<length; i++)
		{
			SaveSingleLoadElement(rewardAttribute[i].typeId, rewardAttribute[i].iconId);
		}

	}
	
	//资源路径加载
	public static string ResultPatn(string texId, int typeId)
	{
		XHPropType type = XHBackPackDataManage.Instance.GetBackPackType(typeId);
		
		return ResultPatn(texId, type);
	}
	#endregion
}
