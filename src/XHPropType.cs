/// <summary>
/// Values are sparse and not in source order: heroType 21 is declared after 61.
/// </summary>
public enum XHPropType
{
    //道具类型
    propType =11,
    
    //英雄碎片类型
    heroPieceType = 31,
    
    //宝箱类型
    boxType = 41,
    
    //装备类型
    equipType = 51,
    
    //装备碎片类型
    equipPieceType = 61,
    
    //英雄类型
    heroType = 21,
    
    //神兵晶核类型
    masterSton = 81,

    //神翼类型
    wings = 91,

    //master碎片
    master = 120,

    //技能点
    skill = 100,

    //神兵
    weapon = 200,
}
