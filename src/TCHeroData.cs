/*
 * Adds eleven combat stat fields, a skill code to level map, and wing and weapon add-ons to the
 * selectable hero record.
 */
using System.Collections.Generic;

public class TCHeroData : SelectHeroData
{
    public float defense;
    public int hp;
    public float hit;
    public float speed;
    public float guard;
    public float crit;
    public int rang;
    public float evade;
    public int kill;
    public float tenacity;
    public int attack;

    public Dictionary<int, int> dicSkillLevel;

    public HeroAddAttr wingAttr;
    public HeroAddAttr weaponAttr;
}
