/*
 * Static fields hold one shared XHQianLiData record and three integer counters, reachable anywhere
 * without an instance.
 */
using UnityEngine;

public class XHQianLiData
{
    public int hasLayer;
    public int checkDiff;
    public string aiName;
    public int aiLevel;
    public int aiHdIcon;
}

public class XHQianLiZouDataManager
{
    public static XHQianLiData _qianLiData = new XHQianLiData();
    public static int _hasResetNum = 0;
    public static int _hasReceieveBox = 0;
    public static int _hasMaxLayer = 0;
}
