using UnityEngine;

/// <summary>
/// Extension-style forms of XHPublicFunction helpers, as some callers write them
/// (text.GetStrArray('|'), root.SetUILabelContentPath(path, text), parent.CreateObj(prefab, pos, name)).
/// </summary>
public static class XHPublicFunctionExtension
{
    public static string[] GetStrArray(this string text, char charType)
    {
        return XHPublicFunction.GetStrArray(text, charType);
    }

    public static void SetUILabelContentPath(this Transform root, string path, string text)
    {
        XHPublicFunction.SetUILabelContentPath(root, path, text);
    }

    public static Transform CreateObj(this Transform parent, GameObject prefab, Vector3 pos, string nameStr)
    {
        return XHPublicFunction.CreateObj(parent, prefab, pos, nameStr);
    }
}
