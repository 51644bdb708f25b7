/*
 * Three channel categories, numbered from 1 rather than 0: UI, Skill and Bg.
 */
using UnityEngine;

public enum ChannelType
{
    UI = 1,
    Skill = 2,
    Bg = 3,
}
