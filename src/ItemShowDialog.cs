/*
 * Fills an item detail popup from an XHItemAttribute. InitItem picks the description text, shows
 * or hides the level row or fills equipment attributes depending on the item type, then fills the
 * icon, owned count and price, and lays out the bottom buttons. Awake must run before InitItem,
 * because SetBtn uses the two button roots that Awake looks up.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plain holder for one item's display fields: texture, id, name, count, price, quality,
/// description and attribute text.
/// </summary>
public class XHShowItemInfo
{
    public Texture tex;
    public int id;
    public string name;
    public int count;
    public int price;
    public int quality;
    public string desc;
    public string attibute;
}
public class XHItemShowDialog : XHDestroyWindow
{
    private string propDesc;//根据使用等级不一样显示不同的描述
    public  void SetElement(bool result)
    {
        this.gameObject.SetActive(result);
    }

    private Transform rootLeft;//销售的时候使用
    private Transform rootRight;//其他时候使用
    void Awake()
    {
        rootLeft = transform.Find("Bottom/LeftBtn");
        rootRight = transform.Find("Bottom/RightBtn");
        
    }

    /// <summary>
    /// 初始化道具信息
    /// </summary>
    /// <param name="itemAttribute">道具使用属性</param>
    /// <param name="tex">道具图片</param>
    public void InitItem(XHItemAttribute itemAttribute,Texture tex)
    {
        // Description one is used whenever it is non-empty, and description two is only the
        // fallback. The chosen text is shown later by SetPanelEnement.
        if(string.IsNullOrEmpty(itemAttribute.itemDescOne))
        {
            propDesc = itemAttribute.itemDescTwo;
        }else
        {
            propDesc = itemAttribute.itemDescOne;
        }

        // Item types not listed here leave Label/Level in whatever state an earlier call left it.
        // The box type shows its use level and VIP level behind a colour tag.
        switch (itemAttribute.itemType)
        {
            case XHPropType.boxType:
                XHPublicFunction.GameObjectEnable(transform, "Label/Level", true);
                XHPublicFunction.SetUILabelContentPath(transform, "Label/Level/useValue", "[623b1c]"+itemAttribute.itemUseLevel);
                XHPublicFunction.SetUILabelContentPath(transform, "Label/Level/vipValue", "[623b1c]" + itemAttribute.itemVipLevel);
                break;
            case XHPropType.propType:
            case XHPropType.heroPieceType:
            case XHPropType.equipPieceType:
                XHPublicFunction.GameObjectEnable(transform, "Label/Level", false);
                break;
            case XHPropType.equipType:
                XHPublicFunction.GameObjectEnable(transform, "Label/Level", false);
                XHUIFillFunction.FillItemEquipAttribute(transform,itemAttribute);
                break;
        }
        SetPanelEnement(itemAttribute);
        SetBtn(itemAttribute.itemShow_Btn, itemAttribute.itemType);
    }

    /// <summary>
    /// 显示按钮位置的表现
    /// </summary>
    /// <param name="showBtn">需要显示按钮</param>
    private void SetBtn(string showBtn,XHPropType type)
    {
        // The button spec is a '|'-separated list of codes. The first entry writes the left
        // button's label and every later entry writes the right button's label, so with three or
        // more entries the last one wins.
        List<string> typeStr = XHPublicFunction.GetStrInterception(showBtn, '|');
        int num = typeStr.Count;
        rootLeft.gameObject.SetActive(false);
        rootRight.gameObject.SetActive(false);
        Transform tempTran = null;
        for(int i = 0; i < num;i++)
        {
            if(i == 0)
            {
                tempTran = rootLeft;
            }else
            {
                tempTran = rootRight;
            }
            if (typeStr[i] == "1")
            {
                XHPublicFunction.SetUILabelContentPath(tempTran, "Label", "出 售");
            }
            else if (typeStr[i] == "2")
            {
                XHPublicFunction.SetUILabelContentPath(tempTran, "Label", "打 开");
            }
            else if (typeStr[i] == "3")
            {
                XHPublicFunction.SetUILabelContentPath(tempTran, "Label", "来 源");
            }else if(typeStr[i] == "4")
            {
                XHPublicFunction.SetUILabelContentPath(tempTran, "Label", "使 用");
            }
        }
        // With one entry the left button is centred, and code "0" keeps it hidden. With two or
        // more entries both buttons are shown at fixed offsets, whatever their codes are.
        if (num == 1)//只有一个按键
        {
            rootLeft.localPosition = new Vector3(0,-190,0);
            if (typeStr[0] != "0")
            {
                rootLeft.gameObject.SetActive(true);
            }
        }else if(num > 1)
        {
            rootLeft.gameObject.SetActive(true);
            rootRight.gameObject.SetActive(true);
            rootLeft.localPosition = new Vector3(-80,-190, 0);
            rootRight.localPosition = new Vector3( 100,-190, 0);

        }
    }

    private void SetPanelEnement(XHItemAttribute attribute)
    {
        XHUIFillFunction.FilleElement(attribute.itemSingle, transform.Find("ItemIcon"), null);
        XHPublicFunction.SetUILabelContentPath(transform, "Number", "拥有 "+attribute.itemSingle.count);
        XHPublicFunction.SetUILabelContentPath(transform, "Price/Value", attribute.itemPrice.ToString());
        // Items whose typeId is 51 skip the generic description fill.
        if(attribute.itemSingle.typeId != 51)
        {
            XHUIFillFunction.FillItemOtherAttribute(transform,propDesc);
        }
       
    }
}
