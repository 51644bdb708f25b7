/*
 * Single entry point for loading assets by path. In develop mode or with isInResources set, the
 * asset comes synchronously from Resources and the callback runs before Load returns. Otherwise
 * the path becomes a bundle url through TFGlobalLoad.GetAssetPath. It is served from the
 * table-data, character, image or audio cache when that cache holds loaded data, or is handed to
 * TFLoader with LoadCallBack as completion, which runs the callbacks later and caches the result
 * by folder. Typed wrappers prefix folder constants, and the Clear methods drop caches and let
 * Unity free unreferenced assets.
 */
#region using

using System;
using System.Collections.Generic;
using UnityEngine;

#endregion

public class TFResources
{
    public static Dictionary<string, LoaderInfo> dicUIPrefabsCache = new Dictionary<string, LoaderInfo>();
    public static Dictionary<string, LoaderInfo> dicTableDataCache = new Dictionary<string, LoaderInfo>();
    public static Dictionary<string, LoaderInfo> dicCharacterCache = new Dictionary<string, LoaderInfo>();
    public static Dictionary<string, LoaderInfo> dicImageCache = new Dictionary<string, LoaderInfo>();
    public static Dictionary<string, LoaderInfo> dicAudioCache = new Dictionary<string, LoaderInfo>();

    public static void Load(string url, LoaderInfo.CallBack callback, bool isInResources = false)
    {
        if (TFGlobalLoad.IsInDevelop || isInResources)
        {
            // Resources paths omit the ExternalRes/ prefix; e.g. "ExternalRes/UI/Prefabs/Main" is
            // loaded as "UI/Prefabs/Main". A missing asset reaches the callback as null.
            if (url.Contains("ExternalRes/"))
            {
                url = url.Replace("ExternalRes/", string.Empty);
            }
            var data = Resources.Load(url);
            if (callback != null)
            {
                callback(data);
            }
        }
        else
        {
            var pathurl = TFGlobalLoad.GetAssetPath(url);

            // Only an entry with non-null data counts as a hit, so an entry left by a failed load
            // does not answer from cache.
            if (dicTableDataCache.ContainsKey(pathurl) && dicTableDataCache[pathurl].data != null)
            {
                if (callback != null)
                {
                    callback(dicTableDataCache[pathurl].data);
                }
            }
            else if (dicCharacterCache.ContainsKey(pathurl) && dicCharacterCache[pathurl].data != null)
            {
                if (callback != null)
                {
                    callback(dicCharacterCache[pathurl].data);
                }
            }
            else if (dicImageCache.ContainsKey(pathurl) && dicImageCache[pathurl].data != null)
            {
                if (callback != null)
                {
                    callback(dicImageCache[pathurl].data);
                }
            }
            else if (dicAudioCache.ContainsKey(pathurl) && dicAudioCache[pathurl].data != null)
            {
                if (callback != null)
                {
                    callback(dicAudioCache[pathurl].data);
                }
            }
            else
            {
                // TFLoader merges concurrent requests for the same url into one fetch.
                var loaderInfo = new LoaderInfo
                {
                    url = pathurl,
                    callback = callback
                };
                TFLoader.Load(loaderInfo, LoadCallBack);
            }
        }
    }

    /// <summary>
    /// The extra callbacks of requests merged into this load run after the first request's,
    /// whether or not the first request had one.
    /// </summary>
    private static void LoadCallBack(LoaderInfo info)
    {
        if (info.callback != null)
        {
            info.callback(info.data);
        }
        foreach (var lsSameCallBack in info.lsSameCallBack)
        {
            if (lsSameCallBack != null)
            {
                lsSameCallBack(info.data);
            }
        }

        // The folder in the url picks the cache; e.g. ".../ExternalRes/Audio/bgm.assetbundle" goes
        // to dicAudioCache. A url already cached keeps its first entry.
        if (info.url.IndexOf("/TableData/") != -1)
        {
            if (!dicTableDataCache.ContainsKey(info.url))
            {
                dicTableDataCache.Add(info.url, info);
            }
        }
        else if (info.url.IndexOf("/Character/") != -1)
        {
            if (!dicCharacterCache.ContainsKey(info.url))
            {
                dicCharacterCache.Add(info.url, info);
            }
        }
        else if (info.url.IndexOf("/Image/") != -1)
        {
            if (!dicImageCache.ContainsKey(info.url))
            {
                dicImageCache.Add(info.url, info);
            }
        }
        else if (info.url.IndexOf("/Audio/") != -1)
        {
            if (!dicAudioCache.ContainsKey(info.url))
            {
                dicAudioCache.Add(info.url, info);
            }
        }
        else
        {
            // Other folders, such as UI, Effect or 2DPrefab, are not cached; data is cleared after
            // the callbacks have used it.
            info.data = null;
            info = null;
        }
    }

    /// <summary>
    /// UI prefabs and UI textures default to Resources and the other wrappers default to bundles;
    /// e.g. LoadAudio("bgm", cb) requests ExternalRes/Audio/bgm.assetbundle.
    /// </summary>
    public static void LoadUIPrefabs(string url, LoaderInfo.CallBack callback, bool isInResources = true)
    {
        Load(TFGlobalLoad.UIPrefabsPath + url, callback, isInResources);
    }

    public static void LoadUITexture(string url, LoaderInfo.CallBack callback, bool isInResources = true)
    {
        Load(TFGlobalLoad.UITexturePath + url, callback, isInResources);
    }

    public static void LoadTableData(string url, LoaderInfo.CallBack callback, bool isInResources = false)
    {
        Load(TFGlobalLoad.TableDataPath + url, callback, isInResources);
    }

    public static void LoadImage(string url, LoaderInfo.CallBack callback, bool isInResources = false)
    {
        Load(TFGlobalLoad.ImagePath + url, callback, isInResources);
    }

    public static void LoadAudio(string url, LoaderInfo.CallBack callback, bool isInResources = false)
    {
        Load(TFGlobalLoad.AudioPath + url, callback, isInResources);
    }

    public static void LoadCharacter(string url, LoaderInfo.CallBack callback, bool isInResources = false)
    {
        Load(TFGlobalLoad.CharacterPath + url, callback, isInResources);
    }

    public static void LoadEffect(string url, LoaderInfo.CallBack callback, bool isInResources = false)
    {
        Load(TFGlobalLoad.EffectPath + url, callback, isInResources);
    }

    public static void Load2DPrefab(string url, LoaderInfo.CallBack callback, bool isInResources = false)
    {
        Load(TFGlobalLoad.SpritePrefabPath + url, callback, isInResources);
    }

    public static void ClearUIPrefabsCache()
    {
        foreach (var loaderInfo in dicUIPrefabsCache.Values)
        {
            loaderInfo.data = null;
        }

        dicUIPrefabsCache.Clear();

        // Lets Unity free assets that no cache entry references any more.
        Resources.UnloadUnusedAssets();
    }

    public static void ClearCurrentUIPrefabsCache(string name)
    {
        // Removes only the first key that contains name as a substring; the break is needed
        // because changing the dictionary while enumerating its keys throws.
        foreach (var key in dicUIPrefabsCache.Keys)
        {
            if (key.IndexOf(name) != -1)
            {
                dicUIPrefabsCache[key].data = null;
                dicUIPrefabsCache.Remove(key);
                break;
            }
        }

        if (TFGlobalLoad.dicUIDependencies.ContainsKey(name))
        {
            var temArray = TFGlobalLoad.dicUIDependencies[name];

            // Each dependent atlas loses one use. For example, useTimes 2 drops to 1 and the
            // bundle stays; the next close drops it to 0, which calls Unload(true), destroying its
            // loaded assets too, and removes the entry.
            foreach (var t in temArray)
            {
                if (TFGlobalLoad.dicAtlasAssetBundle.ContainsKey(t))
                {
                    TFGlobalLoad.dicAtlasAssetBundle[t].useTimes--;
                    if (TFGlobalLoad.dicAtlasAssetBundle[t].useTimes <= 0)
                    {
                        TFGlobalLoad.dicAtlasAssetBundle[t].assetbundle.Unload(true);
                        TFGlobalLoad.dicAtlasAssetBundle.Remove(t);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unloads every atlas bundle at once, ignoring useTimes.
    /// </summary>
    public static void ClearUIAtlasCache()
    {
        foreach (var bundleAtlas in TFGlobalLoad.dicAtlasAssetBundle.Values)
        {
            bundleAtlas.assetbundle.Unload(true);
        }
        TFGlobalLoad.dicAtlasAssetBundle.Clear();
    }

    public static void ClearTableCache()
    {
        foreach (var loaderInfo in dicTableDataCache.Values)
        {
            loaderInfo.data = null;
        }

        dicTableDataCache.Clear();

        Resources.UnloadUnusedAssets();
    }

    public static void ClearCharacterCache()
    {
        foreach (var loaderInfo in dicCharacterCache.Values)
        {
            loaderInfo.data = null;
        }

        dicCharacterCache.Clear();

        Resources.UnloadUnusedAssets();
    }

    public static void ClearImageCahce()
    {
        foreach (var loaderInfo in dicImageCache.Values)
        {
            loaderInfo.data = null;
        }

        dicImageCache.Clear();

        Resources.UnloadUnusedAssets();
    }

    public static void ClearAudioCahce()
    {
        foreach (var loaderInfo in dicAudioCache.Values)
        {
            loaderInfo.data = null;
        }

        dicAudioCache.Clear();

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Clears the four bundle caches; the UI prefab and atlas caches are left alone.
    /// </summary>
    public static void ClearAllCache()
    {
        ClearTableCache();
        ClearCharacterCache();
        ClearImageCahce();
        ClearAudioCahce();
    }
}
