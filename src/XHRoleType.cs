/*
 * Enum with two role kinds, with Hero as zero and Master as one.
 */
using UnityEngine;

public enum XHRoleType
{
    Hero,
    Master
}
