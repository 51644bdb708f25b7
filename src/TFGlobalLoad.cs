/*
 * Resolves bundle paths and boots UI data. GetAssetPath prefers a copy under the persistent data
 * path and falls back to streaming assets. Outside develop mode, InitUIData queues the common
 * properties bundle and the UI dependency table through TFResources. When the table arrives it is
 * parsed into dicUIDependencies and the common fonts are queued. InitCommonAtlas then fires
 * InitUIDataCompleteCallback once the common atlases are in. The static font and atlas
 * dictionaries are read by the getters at the end, and TFResources.ClearCurrentUIPrefabsCache
 * lowers the useTimes counts in dicAtlasAssetBundle.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

#endregion

/// <summary>
/// Pairs an atlas bundle with a use count; TFResources.ClearCurrentUIPrefabsCache unloads the
/// bundle when the count falls to zero or below.
/// </summary>
public class AtalsBundle
{
    public AssetBundle assetbundle;
    public int useTimes;
}

public class TFGlobalLoad
{
    private const string UICommonPropertisePath = "ExternalRes/UI/UICommontPropertise.assetbundle";
    private const string UIDependenciesPath = "ExternalRes/UI/UIDependencies.assetbundle";

    public const string UIFontPath = "ExternalRes/UI/Font/";
    public const string UIAtlasPath = "ExternalRes/UI/Atlas/";
    public const string UIPrefabsPath = "ExternalRes/UI/Prefabs/";
    public const string UITexturePath = "ExternalRes/UI/Texture/";
    public const string TableDataPath = "ExternalRes/TableData/";
    public const string ImagePath = "ExternalRes/Image/";
    public const string AudioPath = "ExternalRes/Audio/";
    public const string CharacterPath = "ExternalRes/Character/";
    public const string EffectPath = "ExternalRes/Effect/";
    public const string SpritePrefabPath = "ExternalRes/2DPrefab/";

    /// The streaming path.
    public static readonly string streamingPath = Application.streamingAssetsPath + "/";

    ///  The persistent data path.
    public static string persistentDataPath = Application.persistentDataPath + "/";

    public static LoadCommonPropertiseComplete InitUIDataCompleteCallback;
    /// <summary>
    /// When true, InitUIData skips all bundle loading and TFResources.Load reads every path from
    /// Resources.
    /// </summary>
    public static readonly bool IsInDevelop = false;

    public static AssetBundle PropertiseBundle = new AssetBundle();
    public static Dictionary<string, string[]> dicUIDependencies = new Dictionary<string, string[]>();
    public static Dictionary<string, AssetBundle> dicFontsAssetBundle = new Dictionary<string, AssetBundle>();
    public static Dictionary<string, AtalsBundle> dicAtlasAssetBundle = new Dictionary<string, AtalsBundle>();


    private static string[] commontUIFonts = new[] {"China", "Fnt/FenyeFont"};
    /// <summary>
    /// Empty as declared, so InitCommonAtlas takes its immediate-callback branch.
    /// </summary>
    private static string[] commonUIAtlas = new string[0];


    public static string GetAssetPath(string url)
    {
        var assetPath = string.Empty;

        // A dot anywhere in the url, folders included, stops the extension being added; e.g.
        // "ExternalRes/Audio/bgm" becomes "ExternalRes/Audio/bgm.assetbundle".
        url = url.IndexOf(".") == -1 ? url + ".assetbundle" : url;

        var persistentPath = persistentDataPath + url;

        if (File.Exists(persistentPath))
        {
            assetPath = "file:///" + persistentPath;
        }
        else
        {
            assetPath = streamingPath + url;
        }

        return assetPath;
    }


    private static void InitUIPropertiseData()
    {
        // Queued with no callback; TFLoader serves requests in arrival order, so this bundle is
        // fetched before the dependency table.
        TFResources.Load(UICommonPropertisePath, null, false);

        TFResources.Load(UIDependenciesPath, delegate(UnityEngine.Object target)
        {
            // The dependency bundle's main asset is read as a TextAsset holding the text parsed
            // below.
            var textAsset = target as TextAsset;
            ParseUIDependencies(textAsset.text);

            // Font loads are only queued; InitCommonAtlas runs without waiting for them.
            foreach (var font in commontUIFonts)
            {
                TFResources.Load(UIFontPath + font, null, false);
            }

            InitCommonAtlas();
        }, false);
    }

    /// <summary>
    /// Parses text like "Main=Common,Hero;Shop=Common;" into Main→[Common, Hero] and Shop→[Common].
    /// Text without any ';' is ignored whole, entries lacking '=' or with more than one '=' are
    /// skipped, spaces are not trimmed, and a repeated key keeps its last value.
    /// </summary>
    private static void ParseUIDependencies(string info)
    {
        if (string.IsNullOrEmpty(info) || !info.Contains(";"))
        {
            return;
        }

        // Line breaks are dropped so entries may span lines; only ';' separates entries.
        info = info.Replace("\r", string.Empty).Replace("\n", string.Empty);

        var temArray = info.Split(';');

        foreach (var t1 in temArray)
        {
            if (string.IsNullOrEmpty(t1) || !t1.Contains("="))
            {
                continue;
            }

            var t = t1.Split('=');
            if (t.Length != 2)
            {
                continue;
            }

            if (t[1].Contains(","))
            {
                dicUIDependencies[t[0]] = t[1].Split(',');
            }
            else
            {
                dicUIDependencies[t[0]] = new[] {t[1]};
            }
        }
    }

    private static void InitCommonAtlas()
    {
        // One counter is shared by every callback below, and the completion callback fires when
        // the last atlas reports in. TFLoader calls back on failed loads too and runs the merged
        // callbacks of a repeated name, so each listed atlas still adds one.
        var index = 0;
        if (commonUIAtlas.Length == 0)
        {
            if (InitUIDataCompleteCallback != null)
            {
                InitUIDataCompleteCallback();
            }
        }
        else
        {
            foreach (var atlas in commonUIAtlas)
            {
                TFResources.Load(UIAtlasPath + atlas, delegate
                {
                    index++;
                    if (index != commonUIAtlas.Length)
                    {
                        return;
                    }

                    if (InitUIDataCompleteCallback != null)
                    {
                        InitUIDataCompleteCallback();
                    }
                }, false);
            }
        }
    }

    // Init All

    public static void InitUIData()
    {
        // InitUIPropertiseData only queues loads; InitCommonAtlas fires the callback once the
        // dependency table and the common atlases have arrived.
        if (!IsInDevelop)
        {
            InitUIPropertiseData();
        }
        else
        {
            if (InitUIDataCompleteCallback != null)
            {
                InitUIDataCompleteCallback();
            }
        }
    }

    /// <summary>
    /// Takes the text between the last '/' and the last '.'; e.g.
    /// "ExternalRes/UI/Atlas/Common.assetbundle" gives "Common". Returns null when either character
    /// is missing or url is null or empty.
    /// </summary>
    public static string GetAssetName(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return null;
        }


        if (url.IndexOf("/") != -1 && url.IndexOf(".") != -1)
        {
            var start = url.LastIndexOf('/') + 1;
            var end = url.LastIndexOf('.');

            var name = url.Substring(start, end - start);
            return name;
        }
        return null;
    }

    /// <summary>
    /// Returns null when name is absent or mapped to null; otherwise the UIAtlas component on the
    /// bundle's main GameObject.
    /// </summary>
    public static UIAtlas GetUIAtals(string name)
    {
        UIAtlas atlas = null;
        if (dicAtlasAssetBundle.ContainsKey(name) && dicAtlasAssetBundle[name] != null)
        {
            atlas = (dicAtlasAssetBundle[name].assetbundle.mainAsset as GameObject).GetComponent<UIAtlas>();
        }

        return atlas;
    }

    public static UIFont GetUIFont(string name)
    {
        UIFont font = null;
        if (dicFontsAssetBundle.ContainsKey(name) && dicFontsAssetBundle[name] != null)
        {
            font = (dicFontsAssetBundle[name].mainAsset as GameObject).GetComponent<UIFont>();
        }

        return font;
    }

    /// <summary>
    /// Reads the same dictionary as GetUIFont but takes the main asset as a Unity Font; the as-cast
    /// gives null when the bundle holds a GameObject instead.
    /// </summary>
    public static Font GetFont(string name)
    {
        Font font = null;
        if (dicFontsAssetBundle.ContainsKey(name) && dicFontsAssetBundle[name] != null)
        {
            font = dicFontsAssetBundle[name].mainAsset as Font;
        }

        return font;
    }

    public delegate void LoadCommonPropertiseComplete();
}
