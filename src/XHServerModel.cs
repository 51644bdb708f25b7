/// <summary>
/// Codes run from 0 to 69 with no gaps. The first six are implicit (Null 0 through HeroColor 5),
/// and every later one is written out. C# accepts duplicate enum values without complaint, so give
/// a new member the next unused number, 70, rather than reusing one. Inserting a member before
/// HeroWearEquip would shift the implicit codes. The regions only group codes by feature and have
/// no effect on their values.
/// </summary>
public enum XHServerModel
{
    /// <summary>
    /// Null is 0, the default of an unset XHServerModel, so it stands for no request module.
    /// </summary>
    Null,
    #region 基础模块
    /// <summary>
    /// 主界面,
    /// </summary>
    Basic,
    #endregion

    #region 主摩模块
    /// <summary>
    /// 单主面板
    /// </summary>
    HeroSingle,

    /// <summary>
    /// 解锁英雄
    /// </summary>
    HeroUnlock,

    /// <summary>
    /// 升星
    /// </summary>
    HeroStar,

    /// <summary>
    /// 升阶
    /// </summary>
    HeroColor,

    /// <summary>
    ///  穿带装备
    /// </summary>
    HeroWearEquip = 6,

    /// <summary>
    ///  升级英雄技能
    /// </summary>
    HeroUpgradeSkill = 7,

    ///<summary>
    ///英雄升级星图
    /// </summary>
    HeroUpgradeStarMap = 8,
    #endregion

    #region 神摩模块

    /// <summary>
    /// 上阵
    /// </summary>
    MasterToPlay = 9,

    /// <summary>
    /// 解锁
    /// </summary>
    MasterUnlock = 10,

    /// <summary>
    /// 升星
    /// </summary>
    MasterStar = 11,

    /// <summary>
    /// 升阶
    /// </summary>
    MasterColor = 12,

    /// <summary>
    /// 穿戴装备
    /// </summary>
    MasterWearEquip = 13,

    /// <summary>
    /// 升级技能
    /// </summary>
    MasterUpgradeSkill = 14,

    /// <summary>
    /// 神摩单主面板
    /// </summary>
    MasterSingle = 15,

    /// <summary>
    /// 神兵强化
    /// </summary>
    MasterArtiStreng = 16,

    /// <summary>
    /// 神兵升星
    /// </summary>
    MasterArtiStar = 17,

    /// <summary>
    /// 神兵进阶
    /// </summary>
    MasterArtiProduct = 18,

    /// <summary>
    /// 神兵升阶
    /// </summary>
    MasterArtiProductUpground = 19,

    /// <summary>
    /// 神翼养成模块
    /// </summary>
    MasterWingShow = 20,

    /// <summary>
    /// 神翼一键购买
    /// </summary>
    MasterWingShopEquip = 21,

    /// <summary>
    /// 神翼穿戴
    /// </summary>
    MasterWingEquip = 22,

    /// <summary>
    /// 神翼升阶
    /// </summary>
    MasterWingAdvance = 23,

    /// <summary>
    /// 神翼养成系统
    /// </summary>
    MasterWingCultivate = 24,

    /// <summary>
    /// 升级经验保留
    /// </summary>
    MasterWingSave = 25,

    /// <summary>
    /// 神翼虚拟请求（只发 act_9035，不带 majestyId）
    /// </summary>
    MasterWingVirtual = 70,

    #endregion

    #region 英雄招募与背包
    //英雄招募
    RecHero = 26,

    //出售
    BackpackSell = 27,

    //使用
    BackpackUse = 28,

    //合成
    BackpackCom = 29,
    #endregion



    #region 邮箱
    //邮件领取附件
    PostReceieve = 30,

    //邮件删除
    PostDele = 31,
    #endregion

    #region 好友功能
    //好友帮会
    FriendGuild = 32,

    //添加好友
    FriendAdd = 33,

    //查找好友
    FriendFind = 34,

    //请求黑名单
    FriendWithRequest = 35,

    //删除好友
    FriendDelete = 36,

    //移入黑名单
    FriendBlack = 37,

    //获取黑名单
    FriendGetBlack = 38,

    //移除黑名单
    FriendRemoveBlack = 39,

    //请求添加好友
    FriendAWithRequest = 40,

    //私聊
    FriendPriveteChat = 41,

    //好友列表
    FriendGetList = 42,
    #endregion

    #region 活动系统
    //获取在线奖励礼包数据
    OnlineGetReqard = 43,

    //购买黄金礼包数据
    SpotGoldGetReward = 44,

    //签到
    SignIn = 45,

    //补签
    SignInFillCheck = 46,

    //竞技场商店购买
    ArenaShopBuy = 47,

    //活动任务领取
    TaskReceieve = 48,

    #endregion

    #region 神器坠落
    //神器坠落，采摘，领取奖励
    ArtifactFallPickSingle = 49,

    //神器坠落，采摘10次,领取奖励
    ArtifactFallPickTen = 50,

    //神器坠落，一键采摘
    ArtifactFallPickAKey = 51,

    //神器，采用药水
    ArtifactFallPickMedicine = 52,
    //装备碎片合成
    EquipChip = 53,

    //第一次充值
    FirstReceieve = 54,

    //获取7日狂欢任务项
    SevenDayReceieve = 55,

    //活动红点处理
    ActivityBun = 56,

    //基金购买
    ActivityFundBuy = 57,

    //基金领取
    ActivityFundReceive = 58,

    //英雄升级活动
    ActivityUpground = 59,

    //返利领取
    ActivityPublic = 60,

    //转盘活动
    ActivityCat = 61,

    //资源找回
    ActicityRes = 62,
    #endregion

    #region 试练塔

    //扫荡
    TrialTowerSweep = 63,

    //免费重置
    TrialTowerReset = 64,

    //花费晶钻重置
    TrialTowerBuyReset = 65,
    #endregion

    #region 千里入侵
    //领取宝箱
    QianLiReceieveBox = 66,

    //重置
    QianLiReset = 67,

    //减少难度
    QianLiJiangDiDiff = 68,
    #endregion

    #region 公会信息

    //公会升级
    HeroUpgrade = 69,
    #endregion
}
