using UnityEngine;

/// <summary>
/// The chapter appears both as text (chapters) and as a numeric id (chapters_id). A default
/// instance has null strings.
/// </summary>
public struct MapLevel
{
    /// <summary>
    /// 关卡id
    /// </summary>
    public int map_id;

    /// <summary>
    /// 章节
    /// </summary>
    public string chapters;

    /// <summary>
    /// 波数
    /// </summary>
    public int wave_num;

    /// <summary>
    /// 关卡名字
    /// </summary>
    public string map_name;

    /// <summary>
    /// 需要等级
    /// </summary>
    public int need_levl;

    /// <summary>
    /// 章id
    /// </summary>
    public int chapters_id;

    /// <summary>
    /// 体力
    /// </summary>
    public int cost;
}
