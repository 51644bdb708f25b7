/*
 * Quantity dialog for buying, selling, opening or exchanging an item. InitPerform takes the unit
 * price, uses the owned count as the upper limit, chooses the caption and cost icon by
 * XHInputType, and fills the description and icon. Init runs lazily on the first InitPerform and
 * wires the input's change callback, the close buttons and the plus or minus 1 and 10 buttons.
 * Typed values and button steps are clamped against maxCount, and the total label shows itemPrice
 * times the count. When isInput is false, the value is locked to maxCount.
 */
using System.Collections.Generic;
using UnityEngine;
public class XHInputDialog : XHDestroyWindow
{
    private Transform priceContent;//价格显示根节点
    private int itemPrice;//物品的基础价格信息（根据数目改变总的数目）
    private UIInput input;//输入框组件
    private UILabel spriteLabel;//总的价格
    private int maxCount;//最大值限制
    private int count;//输入计算总价格使用
    public bool isInput = true;//输入框的是否可以修改

    /// <summary>
    /// 初始化页面显示
    /// </summary>
    void Init()
    {
        priceContent = transform.Find("Price");
        Transform tempPrice = priceContent.Find("TotalPrice");
        spriteLabel = tempPrice.GetComponent<UILabel>();
        tempPrice = transform.Find("Input");
        input = tempPrice.GetComponent<UIInput>();
        // The quantity starts at 1, so the total starts at the unit price.
        input.value = "1";
        spriteLabel.text = itemPrice.ToString();
        EventDelegate.Add(input.onChange, new EventDelegate.Callback(InputingEvent));
        SetPanelBtnEvent();
    }


    /// <summary>
    /// 设置数量为最大值
    /// </summary>
    public void SetNumberMax()
    {
        input.value = maxCount.ToString();
    }

    /// <summary>
    /// 设置面板按键
    /// </summary>
    private void SetPanelBtnEvent()
    {
        // Buttons are matched by GameObject name, inactive ones included. Buttons with names not
        // listed here get no handler.
        Dictionary<UIButton, XHDelegateListen.UIPanelBtnHandle> btnPanelDic = new Dictionary<UIButton, XHDelegateListen.UIPanelBtnHandle>();
        UIButton[] buttonsArray = this.gameObject.GetComponentsInChildren<UIButton>(true);
        for (int i = 0; i < buttonsArray.Length; i++)
        {
            switch (buttonsArray[i].name)
            {
                case "BtnClose":
                case "ButtonCanel":
                    btnPanelDic.Add(buttonsArray[i], new XHDelegateListen.UIPanelBtnHandle(CloseWindow));
                    break;
                case "BtnAddOne":
                case "BtnAddTen":
                case "BtnReducteOne":
                case "BtnReducteTen":
                    btnPanelDic.Add(buttonsArray[i], new XHDelegateListen.UIPanelBtnHandle(UpdateInputCount));
                    break;
            }
        }
        XHDelegateListen.AddBtnEventByUIButton(btnPanelDic, XHUIButtonEvent, gameObject.name);
    }

    /// <summary>
    /// 点击按键后改变input的数值
    /// </summary>
    /// <param name="obj"></param>
    private void UpdateInputCount(GameObject obj)
    {
        // Button steps are ignored while isInput is false.
        if (isInput)
        {
            int num = 0;
            switch (obj.name)
            {
                case "BtnAddOne":
                    num++;
                    break;
                case "BtnAddTen":
                    num += 10;
                    break;
                case "BtnReducteOne":
                    num--;
                    break;
                case "BtnReducteTen":
                    num -= 10;
                    break;
            }
            // An empty input counts as 0; InputingEvent allows it after rejecting
            // bad characters.
            int current;
            int.TryParse(input.value, out current);
            num = num + current;
            // The stepped value is clamped to 0..maxCount. For example, value 5 with maxCount 8
            // and BtnAddTen gives 15, which becomes 8.
            if (num < 0)
            {
                input.value = "0";
            }
            else if (num > maxCount)
            {
                input.value = maxCount.ToString();
            }
            else
            {
                input.value = num.ToString();
            }
            // The total is worked out from the clamped value.
            spriteLabel.text = (itemPrice * int.Parse(input.value)).ToString();
        }
        
    }
    private void CloseWindow(GameObject obj)
    {
        StartCoroutine(XHPublicFunction.ShootDestroy(this.gameObject));
    }

    #region//打开当前（待机、购买和兑换）界面的赋值显示

    /// <summary>
    /// 初始化打开时的界面显示信息(数值、文本、图片等初始化)
    /// </summary>
    /// <param name="element">数据属性</param>
    /// <param name="type">使用类型</param>
    public void InitPerform(XHItemAttribute element, XHInputType type)
    {
        // A null priceContent means Init has not run yet, so later calls skip it.
        if (priceContent == null)
        {
            Init();
        }
        itemPrice = element.itemPrice;
        // The upper limit is the owned count.
        maxCount = element.itemSingle.count;
        if (input != null)
        {
            input.value = "1";
            spriteLabel.text = itemPrice.ToString();
        }
        bool isEnable = true;
        // Buy and exchange show the cost icon for costTypeId, sell uses the fixed id 1, and Use
        // hides the price section.
        if (type == XHInputType.Buy)
        {
            XHPublicFunction.SetUILabelContentPath(transform, "TypeLabel", "购买数量");
            XHUIFillFunction.SetCostSprite(transform, element.costTypeId);
        }
        else if (type == XHInputType.Sell)
        {
            XHPublicFunction.SetUILabelContentPath(transform, "TypeLabel", "出售数量");
            XHUIFillFunction.SetCostSprite(transform, 1);
        }
        else if (type == XHInputType.Use)
        {
            XHPublicFunction.SetUILabelContentPath(transform, "TypeLabel", "打开数量");
            isEnable = false;
        }
        else
        {
            XHPublicFunction.SetUILabelContentPath(transform, "TypeLabel", "兑换数量");
            XHUIFillFunction.SetCostSprite(transform, element.costTypeId);
        }
        priceContent.gameObject.SetActive(isEnable);
        if (isEnable)//如果为售卖或者兑换界面
        {
            XHPublicFunction.SetUILabelContentPath(transform, "Single/Price", itemPrice.ToString());
        }
        // For typeId 51 the text is built from fightAttValue and fightAttriList. Other items show
        // itemDescOne.
        if(element.itemSingle.typeId == 51)
        {
            string str = XHWindowPanelFunction.EquipFightDesc(element.fightAttValue, element.fightAttriList);
            XHPublicFunction.SetUILabelContentPath(transform, "Sliding/Drag/desc", str);
        }else
        {
            XHPublicFunction.SetUILabelContentPath(transform, "Sliding/Drag/desc", element.itemDescOne);
        }
        XHUIFillFunction.FilleElement(element.itemSingle, transform.Find("ItemInfo"), null);
           
            
    }
    #endregion



    /// <summary>
    /// 输入数量更改(增加限制)
    /// </summary>
    public void InputingEvent()
    {
        if(!isInput)//如果是不可输入的那么根据最大的数量进行赋值(主要用于道具使用界面)
        {
            input.value = maxCount.ToString();
            return;
        }

        // An empty value is left alone, so the field can be cleared while typing. Any non-digit
        // character clears the field.
        if (!string.IsNullOrEmpty(input.value))
        {
            int strLength = input.value.Length;
            for (int i = 0; i < strLength; i++)
            {
                if (input.value[i] > '9' || input.value[i] < '0')
                {
                    input.value = string.Empty;
                    return;
                }
            }
            count = int.Parse(input.value);
            // The value is clamped to 1..maxCount before the total is updated. For example, price
            // 20 with 3 typed gives 60.
            if (count > maxCount)
            {
                count = maxCount;
                input.value = count.ToString();
            }
            else if (count <= 0)
            {
                count = 1;
                input.value = count.ToString();
            }
            spriteLabel.text = (itemPrice * count).ToString();
        }
    }
}
