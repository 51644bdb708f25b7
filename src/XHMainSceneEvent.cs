/*
 * Enum of main-scene event codes, explicitly numbered from NULL at zero to QIANLI at eleven.
 */
using UnityEngine;

public enum XHMainSceneEvent
{
    NULL = 0,
    MASTERTRIAL = 1,
    HEROTRIAL = 2,
    ARENA = 3,
    MASTER = 4,
    FIGHT = 5,
    HERORECRUIT = 6,
    EMAIL = 7,
    SHOP = 8,
    RANK = 9,
    TIANCAIDB = 10,
    QIANLI = 11,
}
