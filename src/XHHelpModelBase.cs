/*
 * Loads the reward grid prefab asynchronously; only when it arrives does it call the LoadFinsh
 * hook, lay out rows under ItemPanel, fill them from rewardList for the player's level, and
 * register button handlers. rewardList and rewardGridScal must therefore be set before the load
 * completes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
/// <summary>
/// 存有公共的属性界面的
/// </summary>

public class XHHelpModelBase : XHDestroyWindow
{
    /// <summary>
    /// 获取奖品的大小
    /// </summary>
    protected Vector3 rewardGridScal;
    protected XHArrangeGrid arrange = new XHArrangeGrid();
    protected List<XHGiftReward> rewardList = new List<XHGiftReward>();
    protected Dictionary<UIButton, XHDelegateListen.UIPanelBtnHandle> uiButtDict = new Dictionary<UIButton, XHDelegateListen.UIPanelBtnHandle>();
    protected List<Transform> itemList = new List<Transform>();

    /// <summary>
    /// LoadFinsh runs before InitPerform, so an override can still adjust rewardList or arrange
    /// before the rows are built.
    /// </summary>
    protected virtual void Start()
    {
        LoaderInfo.CallBack callBack = delegate(UnityEngine.Object target)
        {
            LoadFinsh();
            InitPerform(target as GameObject);
        };
        TFResources.LoadUIPrefabs("XHUI/Public/rewardGrid", callBack);
    }

    protected virtual void LoadFinsh()
    {
    }

    private void InitPerform(GameObject prefab)
    {
        arrange.gridPrefab = prefab;
        itemList = XHUIFillFunction.AddGrid(itemList, transform.Find("ItemPanel"), arrange);

        XHUIFillFunction.FillGiftReward(rewardList, itemList, rewardGridScal, Singleton<TcpPlayerBaseData>.instance.lv, XHRewardFunction.Instance.ItemBtnEvent);

        // Bindings are collected first and then registered in one call once the rows exist;
        // overrides add to the dictionary.
        SetUIButtonEvent();
        XHDelegateListen.AddBtnEventByUIButton(uiButtDict, XHUIButtonEvent, gameObject.name);
    }

    protected virtual void SetUIButtonEvent()
    {
        uiButtDict.Add(transform.Find("BtnClose").GetComponent<UIButton>(), new XHDelegateListen.UIPanelBtnHandle(CloseWindow));
    }

    /// <summary>
    /// 销毁界面处理
    /// </summary>
    /// <param name="obj"></param>
    protected void CloseWindow(GameObject obj)
    {
        // Passes destruction to the ShootDestroy coroutine instead of destroying the window at
        // once.
        StartCoroutine(XHPublicFunction.ShootDestroy(this.gameObject));
    }
}
