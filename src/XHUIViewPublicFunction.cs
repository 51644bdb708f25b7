/*
 * Static helpers that load UI prefabs through TFResources.LoadUIPrefabs and finish building each
 * instance inside the load callback, mostly under XHFixedConstFunction.Insatnce.uiParentTarget.
 * The remind and floating-label prefabs are cached in static fields after their first load. The
 * prop tip panel is kept in XHFixedConstFunction.Insatnce.propTipPanel and reused, while the other
 * panels are loaded on every call. Further helpers reset scroll panel positions, read a clamped
 * count from an input label, forward reward lists to XHRewardFunction's openRewardEvent, reveal
 * star animations one by one in a coroutine and drop duplicate gift entries; two plain data
 * classes follow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// XH UIView public method.
/// </summary>
public class XHUIViewPublicFunction
{
    /// <summary>
    /// The LoadRemind load callback fills this, and later calls reuse it for as long as the static
    /// field lives.
    /// </summary>
    private static GameObject remindPrefab;
    /// <summary>
    /// Cached the same way by the floating-label overload of LoadRemind.
    /// </summary>
    private static GameObject labelWarnPrefab;
    private static LoaderInfo.CallBack wj;

    /// <summary>
    /// 加载文字提醒界面
    /// </summary>
    /// <param name="mesg">Mesg.</param>
    public static void LoadRemind(string mesg)
    {
        GameObject temp = null;
        // While the cache is empty the panel is built inside the callback, after the prefab
        // arrives; otherwise it is built at once from the cache. Both branches place it at (0,
        // -50) and write the message into the child Label.
        if (remindPrefab == null)
        {
            // 加载ui
            LoaderInfo.CallBack uiCallBack = delegate(Object target)
            {
                remindPrefab = target as GameObject;
                temp = XHPublicFunction.CreateFirstUIPanel(XHFixedConstFunction.Insatnce.uiParentTarget, remindPrefab, new Vector3(0, -50, 0), "XHRemindPanel");
                XHPublicFunction.SetUILabelContentPath(temp.transform, "Label", mesg);
            };
            TFResources.LoadUIPrefabs("XHUI/Public/Remind", uiCallBack, true);
        }
        else
        {
            temp = XHPublicFunction.CreateFirstUIPanel(XHFixedConstFunction.Insatnce.uiParentTarget, remindPrefab, new Vector3(0, -50, 0), "XHRemindPanel");
            XHPublicFunction.SetUILabelContentPath(temp.transform, "Label", mesg);
        }
    }
    public static void LoadRemind(string mesg, Vector3 pos, Transform parent, int interval, float time, Color color)
    {
        if (labelWarnPrefab == null)
        {
            // 加载ui
            LoaderInfo.CallBack uiCallBack = delegate(Object target)
            {
                labelWarnPrefab = target as GameObject;
                // Runs only after the prefab has been stored, since SetLabelElement reads
                // labelWarnPrefab.
                SetLabelElement(parent, pos, interval, mesg, time, color);
            };
            TFResources.LoadUIPrefabs("XHUI/Public/LabelWarn", uiCallBack, true);
        }
        else
        {
            SetLabelElement(parent, pos, interval, mesg, time, color);
        }
    }

    private static void SetLabelElement(Transform parent, Vector3 pos, int interval, string mesg, float time, Color color)
    {
        // The tween runs from pos to a point interval units higher over time seconds, and
        // XHDestroyRemind gets the same time. For example, pos (0, 0), interval 50 and time 1.5
        // move the label to (0, 50) over 1.5 s. Both tween ends use z 0 whatever pos.z is.
        GameObject temp = XHPublicFunction.CreateFirstUIPanel(parent, labelWarnPrefab, pos, "XHRemindLabel");
        TweenPosition tp = temp.GetComponent<TweenPosition>();
        tp.from = new Vector3(pos.x, pos.y, 0);
        tp.to = new Vector3(pos.x, pos.y + interval, 0);
        tp.duration = time;
        UILabel label = temp.GetComponentInChildren<UILabel>();
        label.text = mesg;
        label.color = color;
        XHDestroyRemind dr = temp.GetComponent<XHDestroyRemind>();
        dr.destroyTime = time;
    }


    /// <summary>
    /// 加载主界面，把所有的动态加载界面删除
    /// </summary>
    public static void OpenMainScene()
    {
        // Hands the whole job to XHScenePanelManager.instance.LoadScene.
        XHScenePanelManager.instance.LoadScene();
    }

    /// <summary>
    /// 加载UIpanel
    /// </summary>
    public static void LoadUIPanel(string path, string namee)
    {
        // Unlike GetLoadUIPanel, this does not notify openWindowFinsh when the panel is created.
        LoaderInfo.CallBack worldCallBack = delegate(Object target)
        {
            XHPublicFunction.CreateFirstUIPanel(XHFixedConstFunction.Insatnce.uiParentTarget, target as GameObject, Vector3.zero, namee);
        };
        TFResources.LoadUIPrefabs(path, worldCallBack, true);
    }

    public static void GetLoadUIPanel(string path, string namee)
    {
        LoaderInfo.CallBack worldCallBack = delegate(Object target)
        {
            GameObject temp = XHPublicFunction.CreateFirstUIPanel(XHFixedConstFunction.Insatnce.uiParentTarget, target as GameObject, Vector3.zero, namee);
            // The null check avoids invoking a delegate that has no subscribers; listeners receive
            // the new panel object.
            if (XHDelegateListen.openWindowFinsh != null)
            {
                XHDelegateListen.openWindowFinsh(temp);
            }
        };
        TFResources.LoadUIPrefabs(path, worldCallBack, true);
    }


    /// <summary>
    /// 显示输入对话框
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="handle"></param>
    /// <param name="callFunction"></param>
    /// <param name="goods"></param>
    /// <param name="type"></param>
    public static void InputWindow(Transform parent, XHDelegateListen.UIPanelBtnHandle handle, EventDelegate.Callback callFunction, XHItemAttribute goods, XHInputType type)
    {
        LoaderInfo.CallBack loadHandle = delegate(Object target)
        {
            GameObject temp = XHPublicFunction.CreateObjReture(parent, target as GameObject, Vector3.zero, "XHInputPanel");
            // The OK button gets its handler before InitPerform runs, and listeners are told only
            // after the dialog is initialised.
            XHDelegateListen.AddBtnSingleEvent(handle, callFunction, temp.transform, "ButtonOk");
            XHInputDialog xhid = temp.GetComponent<XHInputDialog>();
            xhid.InitPerform(goods, type);
            if (XHDelegateListen.openWindowFinsh != null)
            {
                XHDelegateListen.openWindowFinsh(temp);
            }
        };
        TFResources.LoadUIPrefabs("XHUI/SmallDialog/InputDialog", loadHandle, true);
    }

    /// <summary>
    /// 获得输入框当前数量
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static int GetInputCount(GameObject obj, int maxCount)
    {
        // A missing Input/Label gives 0. int.Parse throws a FormatException when the label text is
        // empty or not a whole number.
        Transform t = obj.transform.Find("Input/Label");
        int count = 0;
        if (t != null)
        {
            UILabel result = t.GetComponent<UILabel>();
            count = int.Parse(result.text);
        }
        // Only the upper bound is applied, so text 15 with maxCount 10 returns 10, and a negative
        // number is returned unchanged.
        if (count > maxCount)
        {
            count = maxCount;
        }
        return count;
    }

    /// <summary>
    /// 重新设置面板的位置
    /// </summary>
    /// <param name="root"></param>
    /// <param name="panel"></param>
    /// <param name="clip"></param>
    public static void PanelReset(Transform root, UIPanel panel, Vector3 clip)
    {
        if (root == null || panel == null)
        {
            return;
        }

        root.localPosition = new Vector3(clip.x, clip.y, clip.z);
        // The y of the clip offset is the negative of the root's y. For example, clip (0, 120, 0)
        // puts root at y 120 and clipOffset at y -120.
        panel.clipOffset = new Vector3(clip.x, -clip.y, clip.z);

        // Removing any SpringPanel stops a spring animation from moving the panel again after this
        // reset.
        SpringPanel sp = root.GetComponent<SpringPanel>();
        if (sp != null)
        {
            GameObject.Destroy(sp);
        }
    }

    /// <summary>
    /// 重新设置面板的位置
    /// </summary>
    /// <param name="root"></param>
    /// <param name="panel"></param>
    /// <param name="posX"></param>
    /// <param name="posY"></param>
    public static void PanelReset(Transform root, UIPanel panel, float posX, float posY)
    {
        if (root == null || panel == null)
        {
            return;
        }

        root.localPosition = new Vector3(posX, posY, 0f);
        // This overload negates x instead of y. For example, posX 30 and posY 0 give root x 30 and
        // clipOffset x -30, with z set to 0.
        panel.clipOffset = new Vector3(-posX, posY, 0f);

        SpringPanel sp = root.GetComponent<SpringPanel>();
        if (sp != null)
        {
            GameObject.Destroy(sp);
        }
    }

    /// <summary>
    /// 在Toast中显示得到的物品
    /// </summary>
    public static void ShowRewardPanel(string mesg)
    {
        // Server JSON is parsed into backpack entries, and each is copied field by field into an
        // XHItemSingle: gdId becomes itemId and num becomes count.
        List<XHBackpackServer> itemInfo = XHParsJsonData.ParseUpdateBackpackData(mesg);
        List<XHItemSingle> loadTextureList = new List<XHItemSingle>();
        int count = itemInfo.Count;
        XHItemSingle itemSingle;
        for (int i = 0; i < count; i++)
        {
            itemSingle = new XHItemSingle();
            itemSingle.itemId = itemInfo[i].gdId;
            itemSingle.typeId = itemInfo[i].typeId;
            itemSingle.count = itemInfo[i].num;
            itemSingle.conver = itemInfo[i].heroConver;
            loadTextureList.Add(itemSingle);
        }

        // With no subscriber the list is built but nothing is shown.
        if (XHRewardFunction.Instance.openRewardEvent != null)
        {
            XHRewardFunction.Instance.openRewardEvent(loadTextureList, null, string.Empty, string.Empty, false);
        }
    }

    /// <summary>
    /// 在Toast中显示得到的物品
    /// </summary>
    public static void ShowHasRewardPanel(List<XHItemSingle> loadTextureList)
    {
        // Same forwarding as ShowRewardPanel, for a list the caller has already built.
        if (XHRewardFunction.Instance.openRewardEvent != null)
        {
            XHRewardFunction.Instance.openRewardEvent(loadTextureList, null, string.Empty, string.Empty, false);
        }
    }

    /// <summary>
    /// 展示背景不需要读条
    /// </summary>
    public static void AddRewardViewHandle(XHDelegateListen.UIPanelBtnHandle handle, EventDelegate.Callback callback, Transform root, string name)
    {
        Dictionary<UIButton, XHDelegateListen.UIPanelBtnHandle> btnHandleDic = new Dictionary<UIButton, XHDelegateListen.UIPanelBtnHandle>();
        // The true flag includes inactive buttons. Every button found is mapped to the same handle
        // before being registered under name.
        UIButton[] btns = root.GetComponentsInChildren<UIButton>(true);
        int count = btns.Length;

        for (int i = 0; i < count; i++)
        {
            btnHandleDic.Add(btns[i], handle);
        }
        XHDelegateListen.AddBtnEventByUIButton(btnHandleDic, callback, name);
    }

    /// <summary>
    /// 初始化玩家升级属性对比面板
    /// </summary>
    public static void LoadPlayerUpgrade()
    {
        LoaderInfo.CallBack loadHandle = delegate(Object target)
        {
            // Parented under TFGameManager.instance.UIRootParent rather than uiParentTarget, with
            // the object named XHInputPanel.
            XHPublicFunction.CreateObjReture(TFGameManager.instance.UIRootParent, target as GameObject, Vector3.zero, "XHInputPanel");
        };
        TFResources.LoadUIPrefabs("XHUI/SmallDialog/PlayerUpgradePanel", loadHandle, true);
    }

    public static void OpenPublicRemind(XHDelegateListen.UIPanelBtnHandle btnCallback, string mesg, XHDescType type, XHCostType costType)
    {
        LoaderInfo.CallBack loadHandle = delegate(Object target)
        {
            GameObject temp = XHPublicFunction.CreateObjReture(XHFixedConstFunction.Insatnce.uiParentTarget, target as GameObject, Vector3.zero, "XHPublicRemindDialog");
            XHPublicRemindDialog remind = temp.GetComponent<XHPublicRemindDialog>();
            // Once the dialog exists it receives the callback, the message and both type values.
            remind.Perform(btnCallback, mesg, type, costType);
        };
        TFResources.LoadUIPrefabs("XHUI/SmallDialog/PublicRemindDialog", loadHandle, true);
    }

    /// <summary>
    /// 物品详情
    /// </summary>
    /// <param name="itemid"></param>
    /// <param name="typeId"></param>
    public static void LoadPropTipPanel(int itemid, int typeId, XHHeroXMLAttribute role, XHItemAttribute prop)
    {
        // 加载ui
        if (XHFixedConstFunction.Insatnce.propTipPanel == null)
        {
            // The panel is created only when none is stored; later calls reuse it and only re-run
            // the initialiser. A hero attribute wins over a prop attribute, and the ids are used
            // only when both are null.
            LoaderInfo.CallBack uiCallBack = delegate(Object target)
            {
                XHFixedConstFunction.Insatnce.propTipPanel = XHPublicFunction.CreateObjReture(XHFixedConstFunction.Insatnce.uiParentTarget, target as GameObject, Vector3.zero, "PropTipPanel");
                XHPropTipView asterTip = XHFixedConstFunction.Insatnce.propTipPanel.GetComponent<XHPropTipView>();
                if (role != null)
                {
                    asterTip.InitPerformHero(role);
                }
                else if (prop != null)
                {
                    asterTip.InitPerformProp(prop);
                }
                else
                {
                    asterTip.InitPerform(itemid, typeId);
                }
            };
            TFResources.LoadUIPrefabs("XHUI/SmallDialog/PropTip", uiCallBack, true);
        }
        else
        {
            XHPropTipView asterTip = XHFixedConstFunction.Insatnce.propTipPanel.GetComponent<XHPropTipView>();
            if (role != null)
            {
                asterTip.InitPerformHero(role);
            }
            else if (prop != null)
            {
                asterTip.InitPerformProp(prop);
            }
            else
            {
                asterTip.InitPerform(itemid, typeId);
            }
        }
    }

    public static void LoadSourcePanel(XHItemAttribute itemAttribute, XHHeroXMLAttribute heroXml, int itemTypeId, int itemId)
    {
        LoaderInfo.CallBack uiCallBack = delegate(Object target)
        {
            // The flag is raised only when the load callback runs, not when the request is made.
            XHFixedConstFunction.Insatnce.isOpenSourcePanel = true;
            GameObject pan = XHPublicFunction.CreateFirstUIPanel(XHFixedConstFunction.Insatnce.uiParentTarget, target as GameObject, Vector3.zero, "SourcePanel");

            XHHeroSourceView temp = pan.GetComponent<XHHeroSourceView>();
            temp.Perform(itemAttribute, heroXml, itemTypeId, itemId);
        };
        TFResources.LoadUIPrefabs("XHUI/SmallDialog/SourcePanel", uiCallBack, true);
    }

    /// <summary>
    /// 多物品获得动画
    /// </summary>
    /// <param name="root"></param>
    /// <returns></returns>
    public static IEnumerator SetStarTweenAnimation(Transform root)
    {
        // Inactive stars are included. Each star is shown after a 0.1 second wait, so five stars
        // finish after 0.5 s. A star destroyed in the meantime compares equal to null and stops
        // the loop. The enumerator does nothing unless it is run as a coroutine.
        XHStarTweenAnimation[] star = root.GetComponentsInChildren<XHStarTweenAnimation>(true);
        int len = star.Length;

        for (int i = 0; i < len; i++)
        {
            yield return new WaitForSeconds(0.1f);
            if (star[i] == null)
            {
                break;
            }
            star[i].gameObject.SetActive(true);
            star[i].position.enabled = true;
            star[i].scale.enabled = true;
        }
    }

    /// <summary>
    /// 战力文字警告
    /// </summary>
    public static void LabelWarnText(int value, int interval, float time)
    {
        // Positive values get a plus sign, an NGUI colour tag and white. Negative values already
        // carry their minus sign from ToString and are shown in red, and zero shows nothing. For
        // example, 120 gives 战力+120 and -30 gives 战力-30.
        if (value > 0)
        {
            LoadRemind("[6BEA80]战力+" + value.ToString(), Vector3.zero, XHFixedConstFunction.Insatnce.uiParentTarget, interval, time, Color.white);
        }
        else if (value < 0)
        {
            LoadRemind("战力"+value.ToString(), Vector3.zero, XHFixedConstFunction.Insatnce.uiParentTarget, interval, time, Color.red);
        }
    }

    /// <summary>
    /// 消除list里相同的物品
    /// </summary>
    /// <param name="griftList"></param>
    public static List<XHGiftReward> ToEliminate(List<XHGiftReward> griftList)
    {
        List<XHGiftReward> giftOverlapList=new List<XHGiftReward>();
        int count=griftList.Count;
        int count2=0;
        for (int i = 0; i < count; i++)
        {
            // basicCount is zeroed on every entry. giftOverlapList holds the same objects, so the
            // caller's items change too.
            griftList[i].basicCount = 0;
            giftOverlapList.Add(griftList[i]);
        }

        // The copy is walked in the original order while griftList shrinks, so count and self are
        // recomputed on each pass.
        count2=giftOverlapList.Count;
        for (int j=0;j< count2;j++)
        {
            count=griftList.Count;
            int self = griftList.IndexOf(giftOverlapList[j]);
            for (int i = 0; i < count; i++)
            {
                // Example with (id, typeId) pairs A(1,1), B(2,1) and C(1,1): A matches C and is
                // removed, B has no match, and C is then alone and stays, so the result is B, C.
                if (i != self && griftList[i].id==giftOverlapList[j].id&&griftList[i].typeId== giftOverlapList[j].typeId)
                {
                    // This removes the current item when another matching item is still in
                    // griftList, so the last of each group of matching items is kept.
                    griftList.RemoveAt(self);
                    break;
                }
            }
        }

        // The list passed in is changed in place and returned; no new list is made.
        return griftList;

    }

}






/// <summary>
/// Plain data holder for one item slot's display values, with no behaviour of its own.
/// </summary>
public class XHFillChildElement
{
    /// <summary>
    /// icon
    /// </summary>
    public string iconId;
    /// <summary>
    /// 道具类型
    /// </summary>
    public int propTypeID;
    /// <summary>
    /// 道具id
    /// </summary>
    public int itemId;
    /// <summary>
    /// 道具在服务器的id
    /// </summary>
    public int itemServerId;
    /// <summary>
    /// 背景框
    /// </summary>
    public string bgFrame;
    /// <summary>
    /// 职业
    /// </summary>
    public string profess;
    /// <summary>
    /// 背景颜色
    /// </summary>
    public int colorId;
    /// <summary>
    /// 等级
    /// </summary>
    public int level;
    /// <summary>
    /// 名字
    /// </summary>
    public string name;
    /// <summary>
    /// 个数
    /// </summary>
    public int number;
    /// <summary>
    /// 图标的纹理
    /// </summary>
    public Texture iconTex;
    /// <summary>
    /// 该道具是否擦出出战
    /// 主要处理英雄界面是否出战
    /// </summary>
    public bool isOutbound;
    /// <summary>
    /// 在英雄装备界面中判断道具是否已经准备
    /// </summary>
    public bool isPrepared;
    /// <summary>
    /// 该奖励不包括复活在里面 主
    /// </summary>
    public bool isRestore;
    /// <summary>
    /// 特殊状态精灵
    /// 124丝带
    /// </summary>
    public int spriteState;
}

/// <summary>
/// Plain data holder for the settings of a paged grid of item slots.
/// </summary>
public class XHUpdateContent
{
    /// <summary>
    /// 大的页面层
    /// </summary>
    public Transform pageParnet;
    /// <summary>
    /// 保存页面的列表
    /// </summary>
    public List<Transform> item_list;
    /// <summary>
    /// 需要的总页数
    /// </summary>
    public int pageCount;
    /// <summary>
    /// 多少列
    /// </summary>
    public int colum;
    /// <summary>
    /// 从第几个抽奖开始
    /// </summary>
    public int startNumber;
    /// <summary>
    /// 格子间的距离
    /// </summary>
    public Vector3 linePos;
    /// <summary>
    /// 格子的预设
    /// </summary>
    public GameObject linePrefab;
    /// <summary>
    /// 是否是滑动的
    /// </summary>
    public bool isSlidType;
    /// <summary>
    /// 多出的页数
    /// </summary>
    public int addPageInterval;
}
