/// <summary>
/// Item type ids as plain ints, compared with RewardProp.propType and XHItemSingle.typeId.
/// </summary>
public static class XHItemType
{
    //银两
    public const int GOLD = 1;

    //元宝
    public const int DIAMOND = 2;

    //不在奖励格子里显示的类型
    public const int ITEM = 3;

    //道具（升级、催熟药水等）
    public const int UPGRADE = 11;

    //英雄
    public const int Hero = 21;
}
