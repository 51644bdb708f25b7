/*
 * Enum with two reward kinds, PublicItem as zero and ChangeHeroItem as one.
 */
using UnityEngine;

public enum XHRewardType
{
    //公共给予的奖励
    PublicItem,

    //为英雄提供的奖励
    ChangeHeroItem,
}
