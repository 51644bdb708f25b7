/*
 * Enum of five rank categories, implicitly numbered zero to four in order.
 */
using UnityEngine;

public enum XHArenaRankType
{
    MASTER,
    HERO,
    GOON,
    ARENA,
    LEGION,
}
