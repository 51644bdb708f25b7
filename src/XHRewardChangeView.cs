/*
 * Lays out rewards two per row. After the row prefab at path loads, items alternate between the
 * ItemLeft and ItemRight slots of rows created under Page_0, each new row 120 lower. The
 * single-item overload fills the Info slot and writes a coloured message with the item's count and
 * name. Button clicks are routed through handlers registered under this object's name.
 */
using UnityEngine;
using System.Collections.Generic;

public class XHRewardChangeView : MonoBehaviour
{
    private bool isSlid;
    private Transform parent;
    /// <summary>
    /// Moves up to y 78 when there are more than two rewards. Five rewards then give rows at 78,
    /// -42 and -162.
    /// </summary>
    private Vector3 startPos = new Vector3(-13f, 20f, 0f);
    private int columDis = 120;
    private List<XHItemSingle> loadTextureList = new List<XHItemSingle>();
    private void Awake()
    {
        parent = transform.Find("UIItemPanel/Panel/Page_0");
    }
    public void LoadItemTarget(XHDelegateListen.UIPanelBtnHandle handle, List<XHItemSingle> reward, string path)
    {
        XHUIViewPublicFunction.AddRewardViewHandle(handle, XHRewardUIButtonEvent, transform, gameObject.name);
        LoaderInfo.CallBack callback = (itemTarget) =>
        {
            if (reward.Count > 2)
            {
                startPos = new Vector3(-13f, 78f, 0f);
            }
            loadTextureList = reward;
            FillRewardPanel(handle, itemTarget as GameObject);
        };
        // The prefab name is appended to XHUI/Public/, and the layout runs only in the load
        // callback.
        TFResources.LoadUIPrefabs("XHUI/Public/" + path, callback, true);
    }
    public void LoadItemTarget(XHDelegateListen.UIPanelBtnHandle handle, XHItemSingle reward)
    {
        XHUIViewPublicFunction.AddRewardViewHandle(handle, XHRewardUIButtonEvent, transform, gameObject.name);
        XHUIFillFunction.FilleElement(reward, transform.Find("Info"), XHRewardFunction.Instance.ItemBtnEvent);
        string str = "[E6BC66]你已获得该武将,所以转化为[-]\n" + reward.count + "[E6BC66]个[-][1EEF31]" + reward.name;
        XHPublicFunction.SetUILabelContentPath(transform, "Label", str);
    }
    public void FillRewardPanel(XHDelegateListen.UIPanelBtnHandle handle, GameObject prefab)
    {
        int length = loadTextureList.Count;
        int row = 0;
        Vector3 centerPos = Vector3.zero;
        int column = 0;
        Transform obj = null;
        for (int i = 0; i < length; i++)
        {
            // Odd-numbered items create a new row and fill its left slot, and even-numbered items
            // fill the right slot of the latest row. With an odd count, the last row's right slot
            // stays empty.
            column++;
            if (column == 2)
            {
                column = 0;
                XHUIFillFunction.FilleElement(loadTextureList[i], obj.Find("ItemRight"), XHRewardFunction.Instance.ItemBtnEvent);
            }
            else
            {
                centerPos = new Vector3(startPos.x, startPos.y - row * columDis, startPos.z);
                obj = XHPublicFunction.CreateObj(parent, prefab, centerPos, "item_" + row);
                XHUIFillFunction.FilleElement(loadTextureList[i], obj.Find("ItemLeft"), XHRewardFunction.Instance.ItemBtnEvent);
                row++;
            }
        }
    }

    /// <summary>
    /// Routes UIButton.current to the handlers registered under this object's name.
    /// </summary>
    public void XHRewardUIButtonEvent()
    {
        UIButton btn = UIButton.current;
        XHDelegateListen.PerformUIPanelBtnEvent(gameObject.name, btn);
    }
}
