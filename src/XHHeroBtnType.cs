/*
 * Enum of eight button kinds, implicitly numbered from zero, Attribute through Artifact.
 */
using UnityEngine;

public enum XHHeroBtnType
{
    Attribute,
    TowerSkill,
    PKSkill,
    ArtOf,
    Fate,
    Map,
    MasterWing,
    Artifact
}
