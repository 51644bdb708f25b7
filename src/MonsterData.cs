using UnityEngine;

/// <summary>
/// This is a static stat record, and hp is the maximum value rather than the current one. Despite
/// the names, rate is crit chance and crit is crit damage. Integer stats mixed with float ones such
/// as magic_def or move_speed promote to float in shared arithmetic.
/// </summary>
public struct MonsterData
{
    /// <summary>
    /// 4位id
    /// </summary>
    public int id;

    /// <summary>
    /// 6位id（形象）
    /// </summary>
    public int img;

    /// <summary>
    /// 怪物模型缩放
    /// </summary>
    public float size;

    /// <summary>
    /// 怪物类型 为1为剧情副本,为2为精英副本,为3为大乱斗，为4为 组队杀怪
    /// </summary>
    public int monster_type;

    /// <summary>
    /// 魔抗类型
    /// </summary>
    public float division_type;

    /// <summary>
    /// 魔抗值
    /// </summary>
    public float magic_def;

    /// <summary>
    /// 物抗
    /// </summary>
    public float physics_def;

    /// <summary>
    /// 最大血量
    /// </summary>
    public int hp;

    /// <summary>
    /// 暴击
    /// </summary>
    public int rate;

    /// <summary>
    /// 暴伤
    /// </summary>
    public int crit;

    /// <summary>
    /// 躲闪
    /// </summary>
    public int evade;

    /// <summary>
    /// 韧性
    /// </summary>
    public int tenacity;

    /// <summary>
    /// 杀意
    /// </summary>
    public int kill;

    /// <summary>
    /// 格挡
    /// </summary>
    public int guard;

    /// <summary>
    /// 怪物等级
    /// </summary>
    public int lv;

    /// <summary>
    /// 移动速度（0.02）
    /// </summary>
    public float move_speed;

    /// <summary>
    /// 攻击
    /// </summary>
    public int attack;

    /// <summary>
    /// 攻速（0.0166）
    /// </summary>
    public float attack_speed;

    /// <summary>
    /// 攻击范围
    /// </summary>
    public int attack_rang;

    /// <summary>
    /// 免伤
    /// </summary>
    public int defense;


}
