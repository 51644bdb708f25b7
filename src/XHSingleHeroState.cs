/// <summary>
/// Implicit values run 0 to 6 in declaration order. DelegateEvent is the default for an unset
/// state.
/// </summary>
public enum XHSingleHeroState
{
    /// <summary>
    /// 触发单主面板事件
    /// </summary>
    DelegateEvent,

    /// <summary>
    /// 更新英雄数据
    /// </summary>
    UpdateHero,

    /// <summary>
    /// 更新所有装备
    /// </summary>
    UpdateAllEquip,

    /// <summary>
    /// 更新单个装备
    /// </summary>
    UpdateSingleEquip,

    /// <summary>
    /// 更新升星
    /// </summary>
    UpdateStar,

    /// <summary>
    /// 更新命格
    /// </summary>
    UpdateFate,

    /// <summary>
    /// 更新技能
    /// </summary>
    UpdateSkill,
}
