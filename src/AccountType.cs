/*
 * Account kinds as integer codes; TYPE1 is 11, so TYPE2 through TYPE10 take 12 to 20.
 */
using UnityEngine;

public enum AccountType
{
    ANONYMOUS = 0,
    REGISTERED = 1,
    SINA_WEIBO = 2,
    QQ = 3,
    QQ_WEIBO = 4,
    ND91 = 5,

    TYPE1 = 11,
    TYPE2,
    TYPE3,
    TYPE4,
    TYPE5,
    TYPE6,
    TYPE7,
    TYPE8,
    TYPE9,
    TYPE10,
}
