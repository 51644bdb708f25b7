/*
 * Runs queued LoaderInfo requests one at a time, oldest first, on a hidden GameObject that
 * survives scene loads. Load queues a request unless its url is already pending, in which case the
 * request's callback joins the pending one's lsSameCallBack. LateUpdate starts StartLoad when
 * idle. StartLoad fetches the url with WWW, stores the bundle's main asset or leaves data null on
 * error, and invokes the completion callback given with the first request. ClearLoadData then
 * dequeues it so the next frame can start another. All queue state is static.
 */
#region using

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#endregion

public class TFLoader : MonoBehaviour
{
    private static TFLoader instance;
    private static bool isLoading = false;

    private static int loadCount = 0;
    /// <summary>
    /// Pending requests, including the one loading; dicCallBack keys them by url and holds each
    /// one's completion callback.
    /// </summary>
    private static List<LoaderInfo> lsLoaderInfo = new List<LoaderInfo>();
    private static Dictionary<string, LoadCompleteCallBack> dicCallBack = new Dictionary<string, LoadCompleteCallBack>();

    private WWW www;
    private LoaderInfo currentLoaderInfo;
    private LoadCompleteCallBack currentCallBack;

    public static bool IsLoading
    {
        get
        {
            return isLoading;
        }
    }

    public static int LoadCount
    {
        get { return loadCount; }
    }

    public static void Load(LoaderInfo loaderinfo, LoadCompleteCallBack callback)
    {
        CheckInstance();

        // A url stays in dicCallBack until its callbacks have run, so a request for a url already
        // loading is merged too; the new call's completion callback argument is dropped.
        if (dicCallBack.ContainsKey(loaderinfo.url))
        {
            var temLoaderInfo = FindLoaderInfoByUrl(loaderinfo.url);
            if (temLoaderInfo != null)
            {
                temLoaderInfo.lsSameCallBack.Add(loaderinfo.callback);
            }

            return;
        }

        lsLoaderInfo.Add(loaderinfo);
        dicCallBack.Add(loaderinfo.url, callback);
        loadCount = lsLoaderInfo.Count;
    }

    private static LoaderInfo FindLoaderInfoByUrl(string url)
    {
        foreach (var info in lsLoaderInfo)
        {
            if (info.url == url)
            {
                return info;
            }
        }

        return null;
    }

    private static void CheckInstance()
    {
        if (instance != null)
        {
            return;
        }
        instance = FindObjectOfType(typeof (TFLoader)) as TFLoader;
        if (instance == null)
        {
            GameObject temObj = new GameObject("Loader");
            temObj.hideFlags = HideFlags.HideInHierarchy;
            instance = temObj.AddComponent<TFLoader>();

            DontDestroyOnLoad(temObj);
        }
    }

    private void LateUpdate()
    {
        // StartLoad sets isLoading before its first yield, so only one load runs at a time.
        if (!isLoading && loadCount > 0)
        {
            StartCoroutine("StartLoad");
        }
    }

    private IEnumerator StartLoad()
    {
        isLoading = true;

        currentLoaderInfo = lsLoaderInfo[0];

        www = new WWW(currentLoaderInfo.url);


        yield return www;
        if (www.error != null)
        {
            // On failure data stays null and the callback still runs, so callers receive null.
            TFDebug.LogWarning("加载失败，未找到该资源：" + currentLoaderInfo.url);
            if (dicCallBack.ContainsKey(currentLoaderInfo.url))
            {
                if (dicCallBack[currentLoaderInfo.url] != null)
                {
                    currentCallBack = dicCallBack[currentLoaderInfo.url];
                    currentCallBack(currentLoaderInfo);
                }
            }

            ClearLoadData();
        }
        else
        {
            // Unload(false) frees the bundle but keeps the main asset already loaded from it.
            currentLoaderInfo.data = www.assetBundle.mainAsset;
            www.assetBundle.Unload(false);

            if (dicCallBack.ContainsKey(currentLoaderInfo.url))
            {
                if (dicCallBack[currentLoaderInfo.url] != null)
                {
                    currentCallBack = dicCallBack[currentLoaderInfo.url];
                    currentCallBack(currentLoaderInfo);
                }
            }

            ClearLoadData();
        }
    }

    private void ClearLoadData()
    {
        // Runs after the callback; clearing isLoading lets the next LateUpdate start the next
        // request.
        lsLoaderInfo.Remove(currentLoaderInfo);
        dicCallBack.Remove(currentLoaderInfo.url);
        loadCount = lsLoaderInfo.Count;

        currentCallBack = null;
        isLoading = false;
        www = null;
    }


    // delegate
    public delegate void LoadCompleteCallBack(LoaderInfo loaderinfo);
}
