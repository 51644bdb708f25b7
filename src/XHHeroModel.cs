/*
 * Enum of four values, implicitly numbered zero to three in order.
 */
using UnityEngine;

public enum XHHeroModel
{
    Unlock,
    Master,
    Single,
    SingSkill
}
