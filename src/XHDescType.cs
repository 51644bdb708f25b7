using UnityEngine;

/// <summary>
/// ONETYPE is 0, so the single-column layout is the default.
/// </summary>
public enum XHDescType
{
    //1列
    ONETYPE,
    //两列
    TWOTYPE
}
