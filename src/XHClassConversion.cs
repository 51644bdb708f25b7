/*
 * Builds generic XHItemSingle records, or an XHItemAttribute that wraps one, from hero, wing,
 * item-attribute and backpack data so they can be handled as plain items. Each method creates a
 * new object and copies a chosen set of fields onto it. Fields that are not copied keep whatever
 * defaults the new object has. No state is shared, so the methods can be called in any order.
 */
using UnityEngine;

public class XHClassConversion
{
    public static XHItemAttribute HeroConverItemAttribute(XHHeroXMLAttribute attribute)
    {
        // Unlike HeroConverItemSingle, this copies only identity and display fields; level, conver
        // and profess are left unset.
        XHItemAttribute itemAttribute = new XHItemAttribute();
        itemAttribute.itemSingle.itemId = attribute.heroID;
        itemAttribute.itemSingle.iconId = attribute.heroHeadIcon;
        itemAttribute.itemSingle.name = attribute.heroName;
        itemAttribute.itemSingle.color = attribute.heroColor;
        // Type id 21 marks hero items. The same value is set in HeroConverItemSingle.
        itemAttribute.itemSingle.typeId = 21;
        return itemAttribute;
    }

    public static XHItemSingle HeroConverItemSingle(XHHeroXMLAttribute attribute, int converHeroSton = 0)
    {
        XHItemSingle item = new XHItemSingle();
        item.itemId = attribute.heroID;
        item.iconId = attribute.heroHeadIcon;
        item.name = attribute.heroName;
        item.color = attribute.heroColor;
        item.typeId = 21;
        item.level = attribute.heroLevel;
        // conver takes the caller's converHeroSton, which is 0 when the argument is omitted.
        item.conver = converHeroSton;
        item.profess = attribute.heroProfess;
        return item;
    }

    public static XHItemSingle WingsConverItemSingle(XHMasterWingInfo attribute)
    {
        // Wings use type id 91. A clone of the new object is returned.
        var temp = (XHItemSingle)new XHItemSingle
        {
            itemId = attribute.wingId,
            iconId = attribute.iconId,
            name = attribute.wingName,
            color = attribute.wingColor,
            typeId = 91
        }.Clone();
        return temp;
    }

    public static XHItemSingle ItemConverItemSingle(XHItemAttribute attribute)
    {
        // Copies seven fields into a new object, so the result is separate from
        // attribute.itemSingle. conver and profess are not carried over.
        XHItemSingle item = new XHItemSingle();
        item.typeId = attribute.itemSingle.typeId;
        item.name = attribute.itemSingle.name;
        item.level = attribute.itemSingle.level;
        item.iconId = attribute.itemSingle.iconId;
        item.count = attribute.itemSingle.count;
        item.color = attribute.itemSingle.color;
        item.itemId = attribute.itemSingle.itemId;
        return item;
    }

    /// <summary>
    /// Only type, level, count and id are copied. Name, icon and color stay at their defaults.
    /// </summary>
    public static XHItemSingle XHBackpackConverItemSingle(XHBackpackServer attribute)
    {
        XHItemSingle item = new XHItemSingle();
        item.typeId = attribute.typeId;
        item.level = attribute.lv;
        item.count = attribute.num;
        item.itemId = attribute.gdId;
        return item;
    }
}
