/*
 * Holds four weapon stats; Clone returns a memberwise copy of them.
 */
using UnityEngine;

public class XHMasterWeapon :System.ICloneable {

    //品质
    public int color;
    //星级
    public int star;
    //升星经验
    public int starExp;
    //等级
    public int level;

    public object Clone() {
        return this.MemberwiseClone();

    }
}
