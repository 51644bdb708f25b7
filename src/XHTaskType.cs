/*
 * Enum of task kinds where ALL is zero, and DAY and ACH follow as one and two.
 */
using UnityEngine;

public enum XHTaskType
{
    ALL = 0,
    DAY,
    ACH
}
