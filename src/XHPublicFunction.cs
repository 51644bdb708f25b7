/*
 * Static helpers for NGUI interfaces under Unity. They instantiate prefabs, given directly or
 * loaded with Resources.Load, under a parent. They write textures, sprites, labels, slider values
 * and button sprites to components found on an object or at a child path. They also reset scroll
 * views and grid pages, split delimited strings into typed lists and sort ints in place. Most
 * setters take a root Transform and a relative path, resolve it with Transform.Find, return
 * quietly when anything is missing, and then call the GameObject overload, which activates the
 * target once its component is found. Creation methods end in CreateObjReture(GameObject), and the
 * tip and first-panel variants store the new object on the shared XHFixedConstFunction.Insatnce.
 * ShootDestroy and ShootEnable are coroutines, so they act only when started by a MonoBehaviour.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class XHPublicFunction
{
    public XHPublicFunction()
    {

    }

    /// <summary>
    /// 创建单例对象
    /// </summary>
    /// <param name="parent">父容器</param>
    /// <param name="prefab">prefab</param>
    /// <param name="pos">位置</param>
    /// <param name="nameStr">名字</param>
    /// <returns>Transform:对象的Transform</returns>
    public static Transform CreateObj(Transform parent, GameObject prefab, Vector3 pos, string nameStr)
    {
        // Returns null when prefab is missing, so callers must check the result; unlike
        // CreateObjReture, no depth call is made on the copy.
        if (prefab != null)
        {
            GameObject obj = UnityEngine.Object.Instantiate(prefab) as GameObject;

            // Setting transform.parent keeps the world position, so localPosition is assigned
            // after it to place the copy relative to the parent; the scale is reset to one because
            // reparenting keeps the world scale and would otherwise shrink or stretch the copy
            // under a scaled parent.
            obj.transform.parent = parent;
            obj.transform.localPosition = pos;
            obj.transform.localScale = Vector3.one;
            obj.name = nameStr;

            return obj.transform;
        }

        return null;
    }

    /// <summary>
    /// 创建单例对象
    /// </summary>
    /// <param name="parent">父容器</param>
    /// <param name="prefab">prefab</param>
    /// <param name="pos">位置</param>
    /// <param name="nameStr">名字</param>
    /// <returns>GameObject：对象本身</returns>
    public static GameObject CreateObjReture(Transform parent, GameObject prefab, Vector3 pos, string nameStr)
    {
        // The path-based and UI-panel creation methods all end here, so a null prefab produces
        // null for every one of them.
        if (prefab == null)
        {
            return null;
        }

        GameObject obj = UnityEngine.Object.Instantiate(prefab) as GameObject;

        // Same order as CreateObj: parent first, then local position and a reset scale, so
        // placement is relative to the parent whatever its own transform is.
        obj.transform.parent = parent;
        obj.transform.localPosition = pos;
        obj.transform.localScale = Vector3.one;
        obj.name = nameStr;

        SetUIPanelDepthValue(obj, true);

        return obj;
    }

    /// <summary>
    /// 创建单例对象
    /// </summary>
    /// <param name="parent">父容器</param>
    /// <param name="path">路径</param>
    /// <param name="pos">位置</param>
    /// <param name="nameStr">名字</param>
    /// <returns>GameObject：对象本身</returns>
    public static GameObject CreateObjReture(Transform parent, string path, Vector3 pos, string nameStr)
    {
        // The as-cast gives null both for a missing asset and for one that is not a GameObject,
        // and either case returns null before anything is instantiated.
        GameObject prefab = Resources.Load(path) as GameObject;
        if (prefab == null)
        {
            return null;
        }

        prefab = CreateObjReture(parent, prefab, pos, nameStr);

        return prefab;
    }

    /// <summary>
    /// 创建其他ui界面
    /// </summary>
    /// <param name="parent">父物体</param>
    /// <param name="prefab">prefab</param>
    /// <param name="pos">初始位置</param>
    /// <param name="nameStr">名称</param>
    public static GameObject CreateOtherUIObjReture(Transform parent, GameObject prefab, Vector3 pos, string nameStr)
    {
        // A null prefab makes CreateObjReture return null, and that null is what this method
        // returns.
        GameObject obj = CreateObjReture(parent, prefab, pos, nameStr);

        SetUIPanelDepthValue(obj, true);

        return obj;
    }

    /// <summary>
    /// 创建其他ui界面
    /// </summary>
    /// <param name="parent">父物体</param>
    /// <param name="path">加载路径</param>
    /// <param name="pos">初始位置</param>
    /// <param name="nameStr">名称</param>
    public static GameObject CreateOtherUIObjReture(Transform parent, string path, Vector3 pos, string nameStr)
    {
        // No null check is needed here: a failed load gives a null prefab, which CreateObjReture
        // turns into a null return.
        GameObject prefab = Resources.Load(path) as GameObject;

        prefab = CreateObjReture(parent, prefab, pos, nameStr);

        return prefab;
    }

    /// <summary>
    /// 创建基础tip界面
    /// </summary>
    /// <param name="parent">父容器</param>
    /// <param name="path">预制路径</param>
    /// <param name="pos">位置</param>
    /// <param name="nameStr">名字</param>
    public static GameObject CreateTipUIPanel(Transform parent, string path, Vector3 pos, string nameStr)
    {
        // A missing asset returns null and leaves the shared tipUiPanel field as it was.
        GameObject prefab = Resources.Load(path) as GameObject;
        if (prefab == null)
        {
            return null;
        }

        prefab = CreateObjReture(parent, prefab, pos, nameStr);
        // The new instance is stored in the shared singleton's tipUiPanel, and each call replaces
        // the stored reference.
        XHFixedConstFunction.Insatnce.tipUiPanel = prefab;

        return prefab;
    }

    /// <summary>
    /// 创建FirstUIPanel界面
    /// </summary>
    /// <param name="parent">父容器</param>
    /// <param name="path">预制路径</param>
    /// <param name="pos">位置</param>
    /// <param name="nameStr">名字</param>
    public static GameObject CreateFirstUIPanel(Transform parent, string path, Vector3 pos, string nameStr)
    {
        GameObject prefab = Resources.Load(path) as GameObject;
        if (prefab == null)
        {
            return null;
        }

        prefab = CreateObjReture(parent, prefab, pos, nameStr);
        // The new instance is stored in the shared firstUIPanel field, and each call replaces the
        // stored reference.
        XHFixedConstFunction.Insatnce.firstUIPanel = prefab;

        return prefab;
    }

    /// <summary>
    /// Prefab overload of first-panel creation: unlike the path overload, it sets the shared
    /// uiPanelDepth to 3 before the copy is made, and only when obj is not null.
    /// </summary>
    public static GameObject CreateFirstUIPanel(Transform parent, GameObject obj, Vector3 pos, string nameStr)
    {
        if (obj == null)
        {
            return null;
        }

        XHFixedConstFunction.Insatnce.uiPanelDepth = 3;

        obj = CreateObjReture(parent, obj, pos, nameStr);
        XHFixedConstFunction.Insatnce.firstUIPanel = obj;

        return obj;
    }

    /// <summary>
    /// Frees unused assets and forces a garbage collection, waits 0.04 seconds of scaled game time,
    /// then destroys obj.
    /// </summary>
    public static IEnumerator ShootDestroy(GameObject obj)
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        yield return new WaitForSeconds(0.04f);

        // Unity's null test is also true for an object destroyed during the wait, so an object
        // already destroyed elsewhere is skipped here.
        if (obj != null)
        {
            // Object.Destroy takes effect only at the end of the frame, so obj is still a live
            // reference for the depth call that follows.
            UnityEngine.Object.Destroy(obj);

            SetUIPanelDepthValue(obj, false);
        }
    }

    /// <summary>
    /// Same cleanup and 0.04 second delay as ShootDestroy, then shows or hides obj according to
    /// result instead of destroying it.
    /// </summary>
    public static IEnumerator ShootEnable(GameObject obj, bool result)
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        yield return new WaitForSeconds(0.04f);

        if (obj != null)
        {
            obj.SetActive(result);
        }
    }

    /// <summary>
    /// 销毁窗口
    /// </summary>
    /// <param name="obj">对给对象</param>
    public static void DestroyWindow(GameObject obj)
    {
        // Same asset unload and garbage collection as the coroutines, but obj is destroyed at once
        // with no delay.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        UnityEngine.Object.Destroy(obj);
    }

    /// <summary>
    /// 设置UIPanel值
    /// </summary>
    /// <param name="obj">对象</param>
    /// <param name="isAdd">是否添加</param>
    public static void SetUIPanelDepthValue(GameObject obj, bool isAdd)
    {
    }

    /// <summary>
    /// 创建page物体
    /// </summary>
    /// <param name="parent">父物体</param>
    /// <param name="number">page编号</param>
    /// <param name="position">位置</param>
    /// <param name="boxSize">bounds大小</param>
    public static GameObject NewPageTarget(Transform parent, int number, Vector3 position, Vector3 boxSize, string layer)
    {
        // The name becomes Page_ followed by the number, e.g. 3 gives Page_3; ReductionUpdateItem
        // reads the number back from that name, so the form must stay as it is.
        GameObject target = NewGameObject(parent, "Page_" + number, position, layer);

        target.AddComponent<UIDragScrollView>();

        target.AddComponent<BoxCollider2D>();

        // GetComponent fetches the collider just added; its size takes the x and y of boxSize,
        // since assigning a Vector3 to a Vector2 drops z.
        BoxCollider2D collider = target.GetComponent<BoxCollider2D>();
        if (collider != null)
        {
            collider.size = boxSize;
            collider.center = new Vector3(0, 0, 0);
        }

        target.AddComponent<UISprite>();

        UISprite sprite = target.GetComponent<UISprite>();
        // Depth -2 draws this sprite behind widgets of higher depth, while the collider and
        // UIDragScrollView let drags anywhere on the page reach the scroll view.
        sprite.depth = -2;

        return target;
    }

    /// <summary>
    /// 创建物体
    /// </summary>
    /// <param name="parent">父物体</param>
    /// <param name="name">物体名称</param>
    /// <param name="vect3">初始位置</param>
    /// <param name="layer">层</param>
    public static GameObject NewGameObject(Transform parent, string name, Vector3 vect3, string layer)
    {
        // Scale and position are set after parenting, so both are relative to parent.
        GameObject obj = new GameObject();
        obj.transform.parent = parent;
        obj.name = name;

        // The layer is resolved by name through LayerMask.NameToLayer, which returns -1 for a name
        // that is not defined.
        obj.layer = LayerMask.NameToLayer(layer);
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = vect3;

        return obj;
    }

    /// <summary>
    /// 设置ui纹理内容
    /// </summary>
    /// <param name="obj">对象</param>
    /// <param name="texture">texture</param>
    /// <param name="isRestore">是否还原</param>
    public static void SetUITextureContent(GameObject obj, Texture texture, bool isRestore, Vector2 size)
    {
        // This overload needs a texture: a null texture or object returns before anything is
        // touched, so it cannot clear an image, while the three-argument overload can.
        if (obj == null || texture == null)
        {
            return;
        }
        UITexture uiTexture = obj.GetComponent<UITexture>();
        if (uiTexture != null)
        {
            uiTexture.mainTexture = texture;

            // With isRestore, the widget is sized to the texture's own pixel size; otherwise size
            // is truncated to ints, e.g. (100.7, 50.2) gives 100 by 50.
            if (isRestore)
            {
                uiTexture.MakePixelPerfect();
            }
            else
            {
                uiTexture.SetDimensions((int)size.x, (int)size.y);
            }

            // The object is activated only after its UITexture is found and filled, so a target
            // without that component keeps its active state.
            if (obj.activeSelf == false)
            {
                obj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Unlike the sized overload, a null texture is accepted and assigned, which clears the image;
    /// with isRestore false the current dimensions are kept.
    /// </summary>
    public static void SetUITextureContent(GameObject obj, Texture texture, bool isRestore)
    {
        if (obj == null)
        {
            return;
        }

        UITexture uiTexture = obj.GetComponent<UITexture>();
        if (uiTexture != null)
        {
            uiTexture.mainTexture = texture;

            if (isRestore)
            {
                uiTexture.MakePixelPerfect();
            }

            if (obj.activeSelf == false)
            {
                obj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 设置ui纹理内容（Path）
    /// </summary>
    /// <param name="root">root</param>
    /// <param name="path">路径</param>
    /// <param name="texture">纹理</param>
    /// <param name="isRestore">是否还原</param>
    public static void SetUITextureContentPath(Transform root, string path, Texture texture, bool isRestore, Vector2 size)
    {
        // path is relative to root and may hold several levels separated by '/'; Transform.Find
        // also returns inactive children, which the target method then activates.
        if (root == null || texture == null)
        {
            return;
        }
        root = root.Find(path);
        if (root == null)
        {
            return;
        }
        SetUITextureContent(root.gameObject, texture, isRestore, size);
    }

    /// <summary>
    /// Same lookup, but forwards to the overload that accepts a null texture.
    /// </summary>
    public static void SetUITextureContentPath(Transform root, string path, Texture texture, bool isRestore)
    {
        if (root == null)
        {
            return;
        }
        root = root.Find(path);
        if (root == null)
        {
            return;
        }
        SetUITextureContent(root.gameObject, texture, isRestore);
    }

    /// <summary>
    /// 获取含有Texture组件物体的纹理
    /// </summary>
    /// <typeparam name="T">类别</typeparam>
    /// <param name="root">root</param>
    /// <returns>纹理</returns>
    public static Texture GetContentTexture<T>(T root)
    {
        // Only a GameObject argument is usable: the as-cast turns any other T, including a
        // Transform, into null.
        GameObject obj = (object)root as UnityEngine.GameObject;

        // GetComponentInChildren checks obj itself and then its active children, and returns the
        // first UITexture found.
        UITexture tex = obj.GetComponentInChildren<UITexture>();
        if (tex != null)
        {
            return tex.mainTexture;
        }

        return null;
    }

    /// <summary>
    /// 设置ui精灵球内容
    /// </summary>
    public static void SetUISpriteContent(GameObject obj, string printName, bool isRestore, Vector2 size)
    {
        // An empty sprite name passes the check and is assigned, which ReductionUpdateItem relies
        // on to blank sprites; only null is refused.
        if (obj == null || printName == null)
        {
            return;
        }
        UISprite sprite = obj.GetComponent<UISprite>();
        if (sprite != null)
        {
            sprite.spriteName = printName;
            if (isRestore)
            {
                sprite.MakePixelPerfect();
            }
            else
            {
                sprite.SetDimensions((int)size.x, (int)size.y);
            }
            if (obj.activeSelf == false)
            {
                obj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Without a size, isRestore false keeps the sprite's current dimensions.
    /// </summary>
    public static void SetUISpriteContent(GameObject obj, string printName, bool isRestore)
    {
        if (obj == null || printName == null)
        {
            return;
        }

        UISprite sprite = obj.GetComponent<UISprite>();
        if (sprite != null)
        {
            sprite.spriteName = printName;
            if (isRestore)
            {
                sprite.MakePixelPerfect();
            }

            if (obj.activeSelf == false)
            {
                obj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 设置ui精灵球（Path）
    /// </summary>
    /// <param name="root">root</param>
    /// <param name="path">路径</param>
    /// <param name="printName">精灵名</param>
    /// <param name="isRestore">是否还原</param>
    public static void SetUISpriteContentPath(Transform root, string path, string printName, bool isRestore, Vector2 size)
    {
        // Resolves path under root and forwards; a missing root or child does nothing.
        if (root == null)
        {
            return;
        }
        root = root.Find(path);
        if (root == null)
        {
            return;
        }
        SetUISpriteContent(root.gameObject, printName, isRestore, size);
    }

    /// <summary>
    /// isRestore defaults to true, so the sprite is resized to its atlas size unless the caller
    /// passes false.
    /// </summary>
    public static void SetUISpriteContentPath(Transform root, string path, string printName, bool isRestore = true)
    {
        if (root == null)
        {
            return;
        }
        root = root.Find(path);
        if (root == null)
        {
            return;
        }
        SetUISpriteContent(root.gameObject, printName, isRestore);
    }

    /// <summary>
    /// 设置ui文本内容
    /// </summary>
    public static void SetUILabelContent(GameObject obj, string text)
    {
        // Any string, including null or empty, is written to the label; the object is activated
        // only if it carries a UILabel.
        if (obj == null)
        {
            return;
        }
        UILabel label = obj.GetComponent<UILabel>();
        if (label != null)
        {
            label.text = text;
            if (obj.activeSelf == false)
            {
                obj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 设置ui文本内容（Path）
    /// </summary>
    /// <param name="root">root</param>
    /// <param name="path">路径</param>
    /// <param name="text">文本</param>
    public static void SetUILabelContentPath(Transform root, string path, string text)
    {
        if (root == null)
        {
            return;
        }
        root = root.Find(path);
        if (root == null)
        {
            return;
        }
        SetUILabelContent(root.gameObject, text);
    }

    /// <summary>
    /// 设置容器恢复初始状态
    /// </summary>
    public static void SetPanelRestore(Transform target, Vector3 position, Vector2 offset)
    {
        if (target == null)
        {
            return;
        }
        // Every UICenterOnChild below target is disabled first and re-enabled at the end, so none
        // of them acts while the panel position and clip offset are being rewritten.
        UICenterOnChild[] arr = target.GetComponentsInChildren<UICenterOnChild>();
        for (int i = 0; i < arr.Length; i++)
        {
            arr[i].enabled = false;
        }

        UIPanel panel = target.GetComponentInChildren<UIPanel>();
        if (panel != null)
        {
            panel.clipOffset = offset;
            panel.transform.localPosition = position;
            // Removing the SpringPanel stops any running spring motion, which would otherwise keep
            // moving the panel away from the position just set.
            SpringPanel sp = panel.gameObject.GetComponent<SpringPanel>();
            if (sp != null)
            {
                UnityEngine.Object.Destroy(sp);
            }
        }

        UIScrollBar scroll = target.GetComponentInChildren<UIScrollBar>();
        if (scroll != null)
        {
            // Value 0 puts the scroll bar at its start and bar size 1 makes the thumb full length.
            scroll.value = 0;
            scroll.barSize = 1f;
        }

        for (int i = 0; i < arr.Length; i++)
        {
            arr[i].enabled = true;
        }
    }

    /// <summary>
    /// 删除整字符串中颜色值
    /// </summary>
    public static string DeleteColorValue(string str)
    {
        // Splitting on both brackets makes every odd piece a bracket's contents and every even
        // piece plain text, e.g. "[abc]Hi[-] there" splits into "", "abc", "Hi", "-", " there" and
        // yields "Hi there"; an unmatched bracket shifts the parity, so "a]b" gives only "a".
        string[] list = str.Split('[', ']');
        string backStr = string.Empty;
        for (int i = 0; i < list.Length; i++)
        {
            if (i % 2 == 0)
            {
                backStr += list[i];
            }
        }
        return backStr;
    }

    /// <summary>
    /// 只有两个需要切割的时候使用
    /// </summary>
    /// <param name="text">所切割的字符串</param>
    /// <param name="one">需要切割的第一个字符</param>
    /// <param name="two">需要切割的第二个字符</param>
    public static string[] GetStrTwoInterception(string text, char one, char two)
    {
        // Splits on either char and keeps empty pieces, e.g. "1:2|3" with ':' and '|' gives "1",
        // "2", "3".
        string[] backValue = text.Split(one, two);
        return backValue;
    }

    /// <summary>
    /// 获取字符串数组
    /// </summary>
    /// <param name="text">文本信息</param>
    /// <param name="charType">char</param>
    public static string[] GetStrArray(string text, char charType)
    {
        // String.Split keeps empty pieces, so "a,,b" on ',' gives three entries, one of them
        // empty.
        string[] backValue = text.Split(charType);
        return backValue;
    }

    /// <summary>
    /// 主要用于加密字符串 单个字符串判断
    /// </summary>
    public static bool IsContainChar(string text, char ch)
    {
        // Linear scan that stops at the first match; an empty text gives false.
        for (int i = 0; i < text.Length; i++)
        {
            if (text[i] == ch)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 获取字符串结果集
    /// </summary>
    /// <param name="text">文本信息</param>
    /// <param name="charType">分割符</param>
    public static List<string> GetStrInterception(string text, char charType)
    {
        List<string> backValue = new List<string>();

        // Null or empty text gives an empty list instead of the single empty entry String.Split
        // would produce; empty pieces between separators are still kept.
        if (string.IsNullOrEmpty(text))
        {
            return backValue;
        }

        string[] temp = text.Split(charType);
        for (int i = 0; i < temp.Length; i++)
        {
            backValue.Add(temp[i]);
        }

        return backValue;
    }

    /// <summary>
    /// 获取整数结果集
    /// </summary>
    /// <param name="text">文本信息</param>
    /// <param name="charType">分割符</param>
    public static List<int> GetIntInterception(string text, char charType)
    {
        List<int> backValue = new List<int>();

        if (string.IsNullOrEmpty(text))
        {
            return backValue;
        }

        string[] temp = text.Split(charType);
        for (int i = 0; i < temp.Length; i++)
        {
            // Every piece must be an integer: an empty piece, e.g. from "1,,2", or any other
            // non-numeric text makes int.Parse throw, unlike the float version, which skips empty
            // pieces.
            backValue.Add(int.Parse(temp[i]));
        }

        return backValue;
    }

    /// <summary>
    /// 获取浮点数结果集
    /// </summary>
    /// <param name="text">文本信息</param>
    /// <param name="charType">分割符</param>
    public static List<float> GetFloatInterception(string text, char charType)
    {
        List<float> backValue = new List<float>();

        if (string.IsNullOrEmpty(text))
        {
            return backValue;
        }

        string[] temp = text.Split(charType);
        for (int i = 0; i < temp.Length; i++)
        {
            // Empty pieces are skipped, so "1.5,,2" gives [1.5, 2]; float.Parse uses the
            // invariant culture's decimal point.
            if (!string.IsNullOrEmpty(temp[i]))
            {
                backValue.Add(float.Parse(temp[i], System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        return backValue;
    }

    /// <summary>
    /// 改变选择状态
    /// </summary>
    /// <returns>bool</returns>
    public static bool ChangeChooseState()
    {
        // Works only inside an NGUI button callback, where UIButton.current is the button being
        // handled; that button needs a Checkmark child with both a UISprite and a TweenAlpha.
        UIButton button = UIButton.current;
        Transform check = button.transform.Find("Checkmark");
        UISprite sprite = check.GetComponent<UISprite>();
        TweenAlpha alpha = check.GetComponent<TweenAlpha>();
        // The current alpha decides the new state: a fully transparent checkmark plays the tween
        // forward and returns true; any other alpha, including a half-finished fade, plays it
        // backward and returns false.
        if (sprite.color.a == 0f)
        {
            alpha.PlayForward();
            return true;
        }
        else
        {
            alpha.PlayReverse();
            return false;
        }
    }

    /// <summary>
    /// 添加按钮事件
    /// </summary>
    /// <param name="obj">按钮对象</param>
    /// <param name="btnEvent">按钮回调方法</param>
    /// <param name="btnType">按钮类型</param>
    public static void AddBtnEvent(GameObject obj, EventDelegate.Callback btnEvent, XHButtonEventType btnType = XHButtonEventType.UIButton)
    {
        // btnType chooses whose onClick list gets the callback: the default UIButton value uses
        // UIButton, and any other value uses UIEventTrigger; a null obj does nothing.
        if (obj != null)
        {
            if (btnType == XHButtonEventType.UIButton)
            {
                UIButton button = obj.gameObject.GetComponent<UIButton>();
                EventDelegate.Add(button.onClick, btnEvent);
            }
            else
            {
                UIEventTrigger button = obj.gameObject.GetComponent<UIEventTrigger>();
                EventDelegate.Add(button.onClick, btnEvent);
            }
        }
    }

    /// <summary>
    /// Shows or hides the child at path under root; a missing child is ignored.
    /// </summary>
    public static void GameObjectEnable(Transform root, string path, bool isResult)
    {
        root = root.Find(path);
        if (root != null)
        {
            root.gameObject.SetActive(isResult);
        }
    }

    /// <summary>
    /// 添加按钮事件
    /// </summary>
    public static void AddBtnEventByPath(Transform parent, string path, EventDelegate.Callback btnEvent, XHButtonEventType btnType)
    {
        // btnType has no default here, so callers must give it; a missing child is ignored.
        Transform child = parent.Find(path);
        if (child != null)
        {
            AddBtnEvent(child.gameObject, btnEvent, btnType);
        }
    }

    /// <summary>
    /// 还原网格
    /// </summary>
    /// <param name="root">网格</param>
    public static void ReductionGride(Transform root, string bgname)
    {
        // Clears the first UITexture found on root or its active children.
        UITexture texture = root.GetComponentInChildren<UITexture>();
        if (texture != null)
        {
            texture.mainTexture = null;
        }

        // Only direct children are visited: the one named Background is given bgname at its atlas
        // size and activated, and every other child is hidden.
        for (int i = 0; i < root.childCount; i++)
        {
            if (root.GetChild(i).name != "Background")
            {
                root.GetChild(i).gameObject.SetActive(false);
            }
            else
            {
                SetUISpriteContent(root.GetChild(i).gameObject, bgname, true, Vector2.zero);
            }
        }
    }

    /// <summary>
    /// 还原指定网格物体
    /// </summary>
    /// <param name="number">开始index</param>
    /// <param name="target">指定还原物体</param>
    public static void ReductionUpdateItem(int itemnum, int number, Transform target, string bgname, int total)
    {
        // itemNum is the index just past the last item to reset; it starts as itemnum and is
        // recalculated only for a page of 18 items when the start index number is below 18.
        int itemNum = itemnum;
        if (itemnum == 18 && itemnum > number)
        {
            int end = 0;
            // The page number comes from a name of the form Page_N made by NewPageTarget; any
            // other name leaves it 0, while a Page_ name with a non-numeric suffix makes int.Parse
            // throw.
            if (target.name.Length>5 && target.name.Substring(0,5) == "Page_")
            {
                end = int.Parse(target.name.Substring(5,target.name.Length - 5));
            }
            // Together these two lines give total - 18 * page, the count of items from this page
            // onward; e.g. total 40 on Page_2 gives 18 + 36 - 40 = 14, then 18 - 14 = 4, so items
            // from number up to 3 are reset.
            itemNum = 18 + end * 18 - total;
            itemNum = itemnum - itemNum;
        }

        // Children are looked up as item_0, item_1 and so on; a missing child, or one with no
        // active UITexture, is skipped.
        for (int i = number; i < itemNum; i++)
        {
            Transform child = target.Find("item_" + i);
            if (child == null)
            {
                continue;
            }
            UITexture texture = child.GetComponentInChildren<UITexture>();
            if (texture == null)
            {
                continue;
            }
            texture.mainTexture = null;

            // Setting a component's name renames its GameObject, so the texture's object gets the
            // name Texture back, replacing the item id that FillTexture gives it.
            texture.name = "Texture";
            SetUISpriteContentPath(child, "Background", bgname, true, Vector2.zero);
            // GetComponentsInChildren returns only active sprites, and the one named Background,
            // just reset above, is left visible.
            UISprite[] array = child.GetComponentsInChildren<UISprite>();
            if (array != null)
            {
                for (int k = 0; k < array.Length; k++)
                {
                    if (array[k].name != "Background")
                    {
                        SetUISpriteContent(array[k].gameObject, string.Empty, true, Vector2.zero);
                        // SetUISpriteContent activates the object it changes, so hiding must come
                        // after it; in the reverse order the blanked sprite would stay visible,
                        // and the same holds for the labels below.
                        array[k].gameObject.SetActive(false);
                    }
                }
            }
            UILabel[] arr = child.GetComponentsInChildren<UILabel>();
            if (arr != null)
            {
                for (int n = 0; n < arr.Length; n++)
                {
                    SetUILabelContent(arr[n].gameObject, string.Empty);
                    arr[n].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 交换图片内容
    /// </summary>
    /// <param name="replace">替换对象</param>
    /// <param name="replaced">需要替换的对象</param>
    /// <param name="spriteName">纹理名称</param>
    public static void ExchangeContenAtlas(GameObject replace, GameObject replaced, string spriteName)
    {
        // Both objects must carry a UISprite; the atlas is copied before the name so that
        // spriteName is looked up in the new atlas.
        UISprite replaceSprite = replace.GetComponent<UISprite>();
        UIAtlas atlas = replaceSprite.atlas;

        UISprite replacedSprite = replaced.GetComponent<UISprite>();
        replacedSprite.atlas = atlas;
        replacedSprite.spriteName = spriteName;
    }

    /// <summary>
    /// 设置Button文本内容
    /// </summary>
    /// <param name="parent">button的父物体</param>
    /// <param name="path">path</param>
    public void SetButtonLabelText(Transform parent, string path, string leftText, string centerText, string rightText)
    {
        if (!string.IsNullOrEmpty(leftText))
        {
            SetUILabelContentPath(parent, path, leftText);
        }
        if (!string.IsNullOrEmpty(centerText))
        {
            SetUILabelContentPath(parent, path, centerText);
        }
        if (!string.IsNullOrEmpty(rightText))
        {
            SetUILabelContentPath(parent, path, rightText);
        }
    }

    /// <summary>
    /// 设置Button图片内容
    /// </summary>
    /// <param name="parent">button的父物体</param>
    /// <param name="path">button的路径</param>
    /// <param name="normalSprite">button的正常图片</param>
    /// <param name="pressedSprite">button的点击图片</param>
    public void SetButtonImage(Transform parent,
        string path, string normalSprite, string pressedSprite, bool isRestore)
    {
        // Instance method, unlike the static overloads below. Hover uses the normal sprite, so
        // hovering shows no change, and the Background child is then given normalSprite as well.
        Transform tran = parent.Find(path);
        if (tran != null)
        {
            UIButton btn = tran.GetComponent<UIButton>();
            if (btn != null)
            {
                btn.normalSprite = normalSprite;
                btn.hoverSprite = normalSprite;
                btn.pressedSprite = pressedSprite;

                if (btn.gameObject.activeSelf == false)
                {
                    btn.gameObject.SetActive(true);
                }

                SetUISpriteContentPath(btn.transform, "Background", normalSprite, isRestore);
            }
        }
    }

    /// <summary>
    /// 设置按钮图片属性
    /// </summary>
    /// <param name="root">root</param>
    /// <param name="normaName">normal状态enable的图片</param>
    /// <param name="pressedName">pressed状态enable的图片</param>
    public static void SetButtonImage(Transform root, string normaName, string pressedName)
    {
        // Only the button's state sprite names change; the Background sprite on screen is left
        // alone here.
        if (root == null)
        {
            return;
        }

        UIButton btn = root.GetComponent<UIButton>();
        if (btn == null)
        {
            return;
        }
        btn.normalSprite = normaName;
        btn.hoverSprite = normaName;
        btn.pressedSprite = pressedName;
    }

    /// <summary>
    /// 设置按钮图片属性
    /// </summary>
    /// <param name="btn">button</param>
    /// <param name="normaName">normal enable状态的图片</param>
    /// <param name="pressedName">pressed enable状态的图片</param>
    public static void SetButtonImage(UIButton btn, string normaName, string pressedName, bool isRestore)
    {
        // With isRestore true, the Background child must exist; it gets a fixed sprite name, not
        // normaName, at its atlas size.
        if (btn == null)
        {
            return;
        }

        btn.normalSprite = normaName;
        btn.hoverSprite = normaName;
        btn.pressedSprite = pressedName;

        if (isRestore)
        {
            UISprite sprite = btn.transform.Find("Background").GetComponent<UISprite>();
            sprite.spriteName = "yilingqv";
            sprite.MakePixelPerfect();
        }
    }

    /// <summary>
    /// 获取UIButton组件
    /// </summary>
    public static UIButton GetUIButtonComp(Transform root, string path)
    {
        // Returns null when root or the child at path is missing, or when that child has no
        // UIButton.
        if (root != null)
        {
            root = root.Find(path);
            if (root != null)
            {
                UIButton btn = root.GetComponent<UIButton>();
                return btn;
            }
        }

        return null;
    }

    /// <summary>
    /// 设置进度条值
    /// </summary>
    /// <param name="root">root</param>
    /// <param name="path">路径</param>
    /// <param name="nowValue">当前值</param>
    /// <param name="maxValue">最高值</param>
    public static void SetProgressValue(Transform root, string path, int nowValue, int maxValue)
    {
        if (root != null)
        {
            root = root.Find(path);
            SetProgressValue(root, nowValue, maxValue);
        }
    }

    public static void SetProgressValue(Transform root, int nowValue, int maxValue)
    {
        UISlider slider = root.gameObject.GetComponent<UISlider>();
        SetProgressValue(slider, nowValue, maxValue);
    }

    /// <summary>
    /// 兼容相关
    /// </summary>
    public static void SetProgressValue(UISlider slider, int nowValue, int maxValue)
    {
        Transform root = slider.transform;

        // A maxValue of 0 gives 0 instead of dividing by zero; otherwise the float cast keeps the
        // fraction, e.g. 3 of 4 gives 0.75 where integer division would give 0.
        if (maxValue == 0)
        {
            slider.value = 0;
        }
        else
        {
            slider.value = nowValue / (float)maxValue;
        }

        if (root.gameObject.activeSelf == false)
        {
            root.gameObject.SetActive(true);
        }
        // The first active UILabel on or below the slider shows now/max, e.g. 3/4; if there is
        // none, a child named Value is found by Transform.Find even when inactive, and it gets the
        // text instead.
        UILabel label = root.GetComponentInChildren<UILabel>();

        if (label != null)
        {
            label.text = nowValue + "/" + maxValue;
        }
        else
        {
            root = root.Find("Value");
            if (root == null)
            {
                return;
            }
            label = root.GetComponent<UILabel>();
            if (label != null)
            {
                label.text = nowValue + "/" + maxValue;
            }
        }
    }

    /// <summary>
    /// 获取小礼包奖励
    /// </summary>
    /// <param name="str">字符串</param>
    /// <returns>奖励集合</returns>
    public static List<XHGiftReward> GetGiftReward(string str)
    {
        // The string holds records separated by '|', whose fields are separated by ':'; an empty
        // string gives an empty list.
        List<XHGiftReward> backValue = new List<XHGiftReward>();

        List<string> temp = GetStrInterception(str, '|');
        List<string> itemTemp = new List<string>();
        for (int i = 0, max = temp.Count; i < max; i++)
        {
            // Each record must have at least five fields, as GetRewardData reads up to index 4.
            itemTemp = GetStrInterception(temp[i], ':');
            XHGiftReward reward = GetRewardData(itemTemp);

            backValue.Add(reward);
        }

        return backValue;
    }

    /// <summary>
    /// gift数据
    /// </summary>
    public static XHGiftReward GetRewardData(List<string> valueList)
    {
        // Field 0 is not read; fields 1 to 4 are id, typeId, basicCount and argCount, e.g.
        // "a:101:2:5:1.5" gives 101, 2, 5 and 1.5. A record with fewer fields throws, and argCount
        // uses the invariant culture, so '.' is the decimal point.
        return new XHGiftReward()
        {
            id = int.Parse(valueList[1]),
            typeId = int.Parse(valueList[2]),
            basicCount = int.Parse(valueList[3]),
            argCount = float.Parse(valueList[4], System.Globalization.CultureInfo.InvariantCulture),
        };
    }

    /// <summary>
    /// 填充物品图片纹理
    /// </summary>
    /// <param name="root">所在q卡牌界面root</param>
    /// <param name="texture">填充纹理</param>
    public static void FillTexture(Transform root, Texture texture, bool result, int itemId)
    {
        Transform child = null;
        // Passing true includes inactive textures, so a hidden slot is found too; the first one in
        // hierarchy order is used.
        UITexture[] array = root.gameObject.GetComponentsInChildren<UITexture>(true);
        if (array.Length > 0)
        {
            child = array[0].transform;
        }

        if (child != null)
        {
            // The texture object is renamed to the item id, which ReductionUpdateItem later
            // renames to Texture; the three-argument overload then sets the image, accepting a
            // null texture, and activates the object.
            child.name = itemId.ToString();
            SetUITextureContent(child.gameObject, texture, result);
        }
    }

    /// <summary>
    /// 设置UIButton状态
    /// </summary>
    public static void SetUIButtonState(Transform root, string spriteName, string desc, bool isShow)
    {
        // root must have Background and Label children and its own BoxCollider2D and UIButton.
        UISprite sprite = root.Find("Background").GetComponent<UISprite>();
        sprite.spriteName = spriteName;

        UILabel label = root.Find("Label").GetComponent<UILabel>();
        label.text = desc;

        BoxCollider2D boxCollider2D = root.GetComponent<BoxCollider2D>();
        UIButton uibutton = root.GetComponent<UIButton>();

        // isShow false disables both the collider and the button, so clicks are no longer taken;
        // normalSprite is updated so that the button's normal state shows the new sprite.
        boxCollider2D.enabled = isShow;
        uibutton.enabled = isShow;
        uibutton.normalSprite = spriteName;
    }

    /// <summary>
    /// 快速排序方法
    /// </summary>
    /// <param name="array">排序数组</param>
    /// <param name="low">起始位置</param>
    /// <param name="high">结束位置</param>
    public static void FastSort(int[] array, int low, int high)
    {
        // Sorts array in place, ascending, between low and high, both inclusive, so a whole array
        // is sorted with FastSort(a, 0, a.Length - 1); ranges of zero or one element end the
        // recursion.
        if (low >= high)
        {
            return;
        }

        // result is the pivot's final index; the parts on either side of it are sorted separately,
        // without the pivot.
        int result = FastSortUnit(array, low, high);
        FastSort(array, low, result - 1);
        FastSort(array, result + 1, high);
    }

    private static int FastSortUnit(int[] array, int low, int high)
    {
        // The first element is the pivot and its slot is the first hole: each inner loop moves one
        // out-of-place element into the hole from the other end, and the pivot finally fills the
        // last hole.
        int value = array[low];

        while (low < high)
        {
            // E.g. [3,1,4,2]: 2 moves to slot 0, then 4 moves to slot 3, the scans meet at index
            // 2, and 3 is put there, giving [2,1,3,4] and returning 2.
            while (array[high] >= value && high > low)
            {
                high--;
            }
            array[low] = array[high];

            while (array[low] <= value && high > low)
            {
                low++;
            }
            array[high] = array[low];
        }

        array[low] = value;

        // low and high are equal when the loop ends, so either one is the pivot's position.
        return high;
    }
}
