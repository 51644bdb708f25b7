/*
 * Holds one reward item's identity and display fields; Clone returns a shallow memberwise copy of
 * them.
 */
using System;
using UnityEngine;

public class XHItemSingle : ICloneable
{
    public int itemId;      //物品id
    public string iconId;   //物品图片ID
    public string name;
    public int level;
    public int color;
    public int count;
    public int typeId;
    public int profess;
    public int conver;
    public object Clone()
    {
        return MemberwiseClone();
    }
}
