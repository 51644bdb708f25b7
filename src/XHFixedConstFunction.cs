/*
 * Holds one lazily created, process-wide settings object for UI roots, panels and flags, reached
 * through Insatnce. Alongside it are plain data classes for player, hero, item, skill, fate and
 * star-map records. The data classes have public fields only, and several implement ICloneable
 * through MemberwiseClone, which makes a shallow copy. XHDestroyWindow.ReceieveResult reads and
 * resets isOpenPayPanel when a server error should open the pay panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class XHFixedConstFunction
{
    /// <summary>
    /// Starts at 3; the other fields keep C# defaults such as null, false or zero vectors until
    /// set.
    /// </summary>
    public int uiPanelDepth = 3;

    public Transform uiParentTarget;
    public GameObject firstUIPanel;

    public GameObject tipUiPanel;

    public Vector3 gridLocalScale;

    public bool isWings;

    public GameObject propTipPanel;

    public Vector2 starSpriteSize;

    public bool isOpenSourcePanel;

    /// <summary>
    /// singleton 
    /// </summary>
    private static XHFixedConstFunction instance;

    /// <summary>
    /// 竞技场商店不显示购买次数
    /// </summary>
    public bool isArenaShop;

    /// <summary>
    /// 如果在购买等待时，直接有弹出panel协议，应对之
    /// </summary>
    public bool isOpenPayPanel;

    public int playerLv;

    /// <summary>
    /// 构造函数
    /// </summary>
    private XHFixedConstFunction() { }

    /// <summary>
    /// 单例
    /// </summary>
    public static XHFixedConstFunction Insatnce
    {
        // The single instance is made on the first read of this property and reused afterwards;
        // the private constructor stops other code from creating another one.
        get
        {
            if (instance == null)
                instance = new XHFixedConstFunction();
            return instance;
        }
    }
}

public class XHPlayerAttribute
{
    public int playerID;
    public string playerName;
    public int playerLevel;
    public int playerIcon;
    public int playerExp;
    public int playerGold;
    public int playerDiamond;
    public int playerFeats;
}

public class XHWeapEquip
{
    public int heroPart;
    public int equipServerID;
}

/// <summary>
/// hero attribute
/// </summary>
public class XHHeroXMLAttribute : System.ICloneable
{
    public int heroID;//hero ID
    public int heroLevel;//level
    public string heroName;//name
    public string heroDesc;//desc
    public int heroColor;//color
    public int heroStar;//star
    public int heroProfess;//profess
    public int heroStoneId; 
    public int heroStoneNum;
    public int heroNeedItemId;//needitem
    public int heroNeedItemNum;
    public string heroHeadIcon;//small icon
    public int energy;
    public int energy_arg;
    public float pk_speed;
    public string pk_rang;
    public float int_speed;
    public int int_rang;
    public int weaponId;
    /// <summary>
    /// The four lists start empty, never null, on a new instance.
    /// </summary>
    public List<int> heroFromList = new List<int>();
    public List<int> heroRelationship = new List<int>();
    public List<int> heroTowerSkillList = new List<int>();
    public List<int> heroPKSkillList = new List<int>();
    public string source;

    /// <summary>
    /// Shallow copy: numbers and immutable strings are independent, but all four List&lt;int&gt;
    /// fields stay shared, so adding to heroFromList on the clone also changes the original.
    /// </summary>
    public object Clone()
    {
        return this.MemberwiseClone();
    }
}

/// <summary>
/// Each instance builds its own lists and its own XHHeroXMLAttribute, so none of them is null on a
/// fresh object.
/// </summary>
public class XHHeroAttribute
{
    public int heroExp;
    public int heroNextExp;
    public int star;
    public int sNum;
    public int nNum;
    public int heroState;
    public int heroCount;

    public List<XHHeroGetSkill> getTowerSkillList = new List<XHHeroGetSkill>();
    public List<XHHeroGetSkill> getPKSkillList = new List<XHHeroGetSkill>();

    public XHHeroXMLAttribute heroXml = new XHHeroXMLAttribute();

    public List<XHHeroServerWearEquip> wearList = new List<XHHeroServerWearEquip>();
}

public class XHHeroGetSkill
{
    public int skillIndex;
    public int skillLevel;
}

public class XHHeroXMLColor : System.ICloneable
{
    public int csvID;
    public int heroID;
    public int heroColor;
    public int heroBasicAttk;
    public int heroBasicSpeed;
    public int heroBasicRang;
    public int heroBasicHP;
    public int heroBasicDefense;
    public int heroBasicHit;
    public int heroBasicEva;
    public int heroBasicCrit;
    public int heroBasicToughness;
    public int heroBasicKill;
    public int heroBasicGuard;

    public List<int> riseEquipList = new List<int>();

    /// <summary>
    /// Shallow copy: the numbers are copied, but riseEquipList is the same list object in both
    /// copies.
    /// </summary>
    public object Clone()
    {
        return this.MemberwiseClone();
    }
}

public class XHHeroXMLStar : System.ICloneable
{
    public int csvID;
    public int heroID;
    public int heroStar;
    public int heroStoneID;
    public int heroStoneNumber;
    public float heroArgAttk;
    public float heroArgSpeed;
    public float heroArgRang;
    public float heroArgHP;
    public float heroArgDefense;
    public float heroArgHit;
    public float heroArgEva;
    public float heroArgCrit;
    public float heroArgToughness;
    public float heroArgKill;
    public float heroArgGuard;

    /// <summary>
    /// All fields are numbers, so this shallow copy is fully independent of the original.
    /// </summary>
    public object Clone()
    {
        return this.MemberwiseClone();
    }
}

//equip
public class XHItemAttribute : System.ICloneable
{
    public int costTypeId;
    public XHPropType itemType;
    public string itemCombId;
    public int itemCombNum;

    public int itemExp;
    public int itemOverlap;
    public int itemUseLevel;
    public int itemVipLevel;
    public int itemPrice;
    public int itemPriceArg;
    public int itemPart;
    public string itemProfess;

    public string itemDescOne;
    public string itemDescTwo;
    public string itemShow_Btn;
    public XHItemSingle itemSingle = new XHItemSingle();
    public List<XHGiftReward> itemRewardList = new List<XHGiftReward>();
    public string fightAttValue;
    public List<float> fightAttriList = new List<float>();
    public int wearHeroID;
    public bool isRandomItem;

    public XHEquipMater equipMaterial1 = new XHEquipMater();
    public XHEquipMater equipMaterial2 = new XHEquipMater();
    public XHEquipMater equipMaterial3 = new XHEquipMater();

    public int itemUpID;

    public bool isCombination;

    public int addExp;

    public int composePrice;

    public string source;

    /// <summary>
    /// Shallow copy: itemRewardList, fightAttriList and the three XHEquipMater objects are shared
    /// with the original, so changing their contents through the clone changes both.
    /// </summary>
    public object Clone()
    {
        return this.MemberwiseClone();
    }
}

public class XHEquipMater
{
    public int id;
    public int typeId;
    public int number;
}

public class XHGiftReward
{
    public int id;
    public int typeId;
    public int basicCount;
    public float argCount;
}

/// <summary>
/// Has the same eleven float fields as XHAddFightAttribute, but the two are separate types and
/// cannot be assigned to each other.
/// </summary>
public class XHFightAttribute
{
    public float attack;
    public float speed;
    public float rang;
    public float hp;
    public float defense;
    public float hit;
    public float eva;
    public float crit;
    public float toughness;
    public float kill;
    public float guard;
}

public class XHHeroLevelData
{
    public int levelID;
    public int needExp;
}

//缘分
public class XHHeroFate
{
    public int fateId;
    /// <summary>
    /// Unlike the other lists here, heroIdList has no initializer and stays null until assigned.
    /// </summary>
    public List<int> heroIdList;
    public string desc;
    public string effect;
    /// <summary>
    /// Created per fate, so it is never null on a new object.
    /// </summary>
    public XHAddFightAttribute addFight = new XHAddFightAttribute();
}

public class XHAddFightAttribute
{
    public float attack;
    public float speed;
    public float rang;
    public float hp;
    public float defense;
    public float hit;
    public float eva;
    public float crit;
    public float toughness;
    public float kill;
    public float guard;
}

public class XHFightValue
{
    public float basic;
    public float arg;
}

public class XHTowerSkill : System.ICloneable
{
    public int skillId;
    public string skillName;
    public int skillNeedColor;
    public int atkNum;
    public string skillType;
    public float atkRange;
    public int hurtRoad;
    public string skillDesc;
    public int skillCD;
    public int skillCost;
    public string costItem;
    public string skillIcon;

    public List<int> skillPassiveList = new List<int>();

    /*New Tower Skill*/
    public string skill_attack;
    public string add_attack;
    public string add_hit;
    public string add_crit;
    public string add_kill;
    public string add_buff_id;
    public string attack;
    public string speed;
    public string rang;
    public string hp;
    public string defense;
    public string hit;
    public string eva;
    public string crit;
    public string toughness;
    public string kill;
    public string guard;
    public string hit_effect;
    public int part;
    public string icon_id;
    public string act_id;
    public float check_time;
    public float check_range;
    public int extra_id;

    /// <summary>
    /// Shallow copy: strings and numbers are independent, but skillPassiveList is shared with the
    /// original.
    /// </summary>
    public object Clone()
    {
        return this.MemberwiseClone();
    }
}

public class XHStarMap : System.ICloneable
{
    public int id;//星座ID
    public int starId;//星座ID
    public string starName;//星座名称
    public int starNeedLv;//星座所需开启等级
    public int starLv;//星座等级（智能过审）
    public int attributeId;
    public int attributeValue;
    public int cost;
    public int upProbability;
    public int needProtectionNum;

    /// <summary>
    /// Holds only numbers and one immutable string, so the copy is independent of the original.
    /// </summary>
    public object Clone()
    {
        return this.MemberwiseClone();
    }
}

public class XHGameAttribute
{

}

public class XHHeroDesc : System.ICloneable
{
    public float power;//战斗力
    public float addPower;

    public string fightBascDesc;//基础属性解释
    public string equipDesc;//装备解释
    public string weaponDesc;//武器解释
    public string wingsDesc;//翅膀解释
    public string starMapDesc;//星座解释

    /// <summary>
    /// Floats and immutable strings only, so the shallow copy is fully independent.
    /// </summary>
    public object Clone()
    {
        return this.MemberwiseClone();
    }
}

public class XHEquipDesc
{
    public string introduce;
    public string leftDesc;
    public string rightDesc;
}

public class XHStarMapAttributeValue
{
    public int starMapAttribeId;
    public int starMapValue;
}
