/*
 * Enum of five description kinds, implicitly numbered zero through four.
 */
using UnityEngine;

public enum XHHeroDescType
{
    basicHero,
    trninHero,
    evoluHero,
    starHero,
    recruitHero,
}
