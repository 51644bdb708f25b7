/*
 * Fills an item tip window. InitPerform picks the data source by typeId: 21 reads hero data and
 * 120 master data, both shown through the hero layout. 91 builds an attack, HP and defense text
 * for a wing, and every other type is looked up as a backpack item. Awake must have cached the
 * child widgets first. Closing starts XHPublicFunction.ShootDestroy on the window and clears the
 * price and description.
 */
using UnityEngine;

public class XHPropTipView : MonoBehaviour
{
    private Transform info;
    private GameObject price;

    //名字下的描述信息
    private UILabel descTwoLabel;
    //价格
    private UILabel priceLabel;

    void Awake()
    {
        //属性按钮容器
        info = transform.Find("Info");
        // These child paths must exist under this object; Find returns null otherwise, and the
        // calls that follow throw.
        price = transform.Find("Price").gameObject;

        descTwoLabel = transform.Find("Desc").GetComponent<UILabel>();
        priceLabel = transform.Find("Price/Value").GetComponent<UILabel>();
    }

    void Restore()
    {
        descTwoLabel.text = string.Empty;
        priceLabel.text = string.Empty;
        price.SetActive(false);
    }

    void Start()
    {
        XHPublicFunction.AddBtnEventByPath(transform, "BtnClose", CloseWindow, XHButtonEventType.UIButton);
    }

    /// <summary>
    /// 关闭当前窗口
    /// </summary>
    void CloseWindow()
    {
        StartCoroutine(XHPublicFunction.ShootDestroy(gameObject));
        Restore();
    }

    public void InitPerform(int itemId, int typeId)
    {
        if (typeId == 21)
        {
            InitPerformHero(XHHeroXMLDataManage.Instance.GetHeroDataByHeroId(itemId));
        }
        else if (typeId == 120)
        {
            InitPerformHero(XHMasterXmlDataManage.Instance.GetMasterDataById(itemId));
        }
        else if (typeId == 91)
        {
            // Wing stats are read with a second argument of 1 and shown one per line.
            XHMasterWingInfo wingInfo = XHMasterXmlDataManage.Instance.GetMasterWingData(itemId, 1);

            string otherAttribution = "攻击: " + wingInfo.maxAttack;
            otherAttribution += "\n血量: " + wingInfo.maxHp;
            otherAttribution += "\n防御: " + wingInfo.maxDefense;

            XHUIFillFunction.FilleElement(XHClassConversion.WingsConverItemSingle(wingInfo), info, null);
            XHUIFillFunction.FillItemOtherAttribute(transform, otherAttribution);

            return;
        }
        else
        {
            InitPerformProp(XHBackPackXMLDataManage.Instance.GetItemXmlByID(typeId, itemId));
        }
    }

    public void InitPerformHero(XHHeroXMLAttribute role)
    {
        XHUIFillFunction.FilleElement(XHClassConversion.HeroConverItemSingle(role, 0), info, null);
        XHUIFillFunction.FillItemOtherAttribute(transform, role.heroDesc);
    }

    public void InitPerformProp(XHItemAttribute propItem)
    {
        XHUIFillFunction.FilleElement(propItem.itemSingle, info, null);
        // Types 31 and 81 show only the first description, with no price and no second
        // description.
        if (propItem.itemSingle.typeId == 31 || propItem.itemSingle.typeId == 81)
        {
            XHUIFillFunction.FillItemOtherAttribute(transform, propItem.itemDescOne);
        }
        else
        {
            if (propItem.itemPrice > 0)
            {
                // Price grows linearly with level: a base of 100, level 3 and a step of 20 give
                // 100 + 2 × 20 = 140.
                priceLabel.text = (propItem.itemPrice + (propItem.itemSingle.level - 1) * propItem.itemPriceArg).ToString();
                price.SetActive(true);
            }

            //有信息填充
            if (!string.IsNullOrEmpty(propItem.itemDescTwo) && propItem.itemDescTwo != "0")
            {
                descTwoLabel.text = propItem.itemDescTwo;
            }

            // Type 51 gets the equipment stats panel; every other type gets the first description.
            if (propItem.itemSingle.typeId == 51)
            {
                XHUIFillFunction.FillItemEquipAttribute(transform, propItem);
            }
            else
            {
                XHUIFillFunction.FillItemOtherAttribute(transform, propItem.itemDescOne);
            }
        }
    }
}
