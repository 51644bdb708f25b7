using UnityEngine;

public class XHBackpackServer
{
    /// <summary>
    /// Row for one stored backpack item as sent by the server; the trailing comments give each
    /// field's meaning.
    /// </summary>
    public int seq;//唯一id
    public int gdId;//物品Id
    public int lv;//物品等级
    public int part;//部位
    public int num;//数量
    public int typeId;//物品类型
    public int exp;//品阶经验（精灵和翅膀专属）
    public int isHc;//是否红尘（精灵和翅膀专属）
    public int heroConver;
}

/// <summary>
/// Hero activation counts as sent by the server; the fields carry no comments here.
/// </summary>
public class XHIsActivateHero
{
    public int sNum;
    public int nNum;
    public int heroId;
}
