/*
 * Reminder dialog that writes a message into one of two text layouts and then wires every button
 * in it. Perform picks the layout by XHDescType. SetPanelBtnEvent then maps ButtonOk to the
 * caller's callback, or to closing when that callback is null, maps all other buttons to
 * CloseWindow, and hands the map to XHDelegateListen. Closing starts the ShootDestroy coroutine on
 * this dialog, which destroys its GameObject after a short delay.
 */
using System.Collections.Generic;
using UnityEngine;

public class XHPublicRemindDialog : XHDestroyWindow
{
    public XHPublicRemindDialog()
    {

    }

    /// <summary>
    /// 通用提示调度方法
    /// </summary>
    /// <param name="btnCallback">btn回调</param>
    /// <param name="type">文本类型</param>
    /// <param name="mesg">消息内容</param>
    /// <param name="costType">货币类型</param>
    public void Perform(XHDelegateListen.UIPanelBtnHandle btnCallback, string mesg, XHDescType type, XHCostType costType)
    {
        if (type == XHDescType.ONETYPE)
        {
            // Transform.Find also returns an inactive child, so TypeOneDesc can stay hidden in the
            // prefab until this line shows it; the child must exist.
            Transform child = this.transform.Find("TypeOneDesc");

            child.gameObject.SetActive(true);

            XHPublicFunction.SetUILabelContentPath(child, "Value", mesg);

            if (costType == XHCostType.SILVE)
            {
                // Only the SILVE (copper coin) cost type changes the icon; other types keep the prefab's sprite.
                XHPublicFunction.SetUISpriteContentPath(child, "Wing", "tongqian", true);
            }
        }
        else
        {
            // For any other type, the message goes straight to the TypeTwoDesc label, which
            // SetUILabelContent activates.
            XHPublicFunction.SetUILabelContentPath(this.transform, "TypeTwoDesc", mesg);
        }

        SetPanelBtnEvent(btnCallback);
    }

    /// <summary>
    /// 设置窗体按钮事件
    /// </summary>
    /// <param name="callback">方法委托</param>
    private void SetPanelBtnEvent(XHDelegateListen.UIPanelBtnHandle callback)
    {
        Dictionary<UIButton, XHDelegateListen.UIPanelBtnHandle> dic = new Dictionary<UIButton, XHDelegateListen.UIPanelBtnHandle>();

        // Only active buttons are collected, and each button instance is its own key, so Add never
        // meets a duplicate.
        UIButton[] arr = this.gameObject.GetComponentsInChildren<UIButton>();
        for (int i = 0; i < arr.Length; i++)
        {
            switch (arr[i].name)
            {
                case "ButtonOk":
                    if (callback != null)
                    {
                        dic.Add(arr[i], callback);
                    }
                    else
                    {
                        dic.Add(arr[i], CloseWindow);
                    }
                    break;
                default:
                    dic.Add(arr[i], CloseWindow);
                    break;
            }
        }

        XHDelegateListen.AddBtnEventByUIButton(dic, XHUIButtonEvent, "XHPublicRemindDialog");
    }

    /// <summary>
    /// 关闭当前窗口
    /// </summary>
    /// <param name="obj">点击的obj</param>
    private void CloseWindow(GameObject obj)
    {
        this.StartCoroutine(XHPublicFunction.ShootDestroy(this.gameObject));
    }

    protected override void XHUIButtonEvent()
    {
        // The base handler runs before the dialog destroys itself.
        base.XHUIButtonEvent();

        this.StartCoroutine(XHPublicFunction.ShootDestroy(this.gameObject));
    }
}
