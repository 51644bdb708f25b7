/*
 * Enum with two tip layouts, twoLineType as zero and threeLineType as one.
 */
using UnityEngine;

public enum XHTipDescType
{
    //两行二列事件
    twoLineType,

    //三行一列事件
    threeLineType,
}
