/*
 * Holds the trial tower counters as a lazily created singleton, read and written through Instance:
 * reset total, resets used, floors cleared and reset price.
 */
using UnityEngine;

public class XHTrialTowerDataManager
{
    private static XHTrialTowerDataManager instance = new XHTrialTowerDataManager();
    public static XHTrialTowerDataManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new XHTrialTowerDataManager();
            }
            return instance;
        }
    }

    public int _resetTotalNum;                   // 可重置总数
    public int _resetHaveNum;                    // 重置已经使用数
    public int _hasTowerNum;                     // 通关层数
    public int _buyResetPrice;                   // 购买重置价格
}
