/*
 * Enum with three values for left, center and right button events.
 */
using UnityEngine;

public enum XHFunctionBtnEvent
{
    btnLeftEvent,
    btnCenterEvent,
    btnRightEvent
}
