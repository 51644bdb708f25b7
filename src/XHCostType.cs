/*
 * Enum with two cost kinds, SILVE numbered zero and WING numbered one.
 */
using UnityEngine;

public enum XHCostType
{
    SILVE,
    WING
}
