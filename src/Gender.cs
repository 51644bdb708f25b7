using UnityEngine;
/// <summary>
/// Values 0 to 2 are explicit, so stored numbers keep their meaning.
/// </summary>
public enum Gender
{
    /// <summary>
    /// 未知
    /// </summary>
    UNKNOW = 0,

    /// <summary>
    /// 男
    /// </summary>
    MALE = 1,

    /// <summary>
    /// 女
    /// </summary>
    FEMALE = 2,
}
