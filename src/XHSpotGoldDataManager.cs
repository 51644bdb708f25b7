/// <summary>
/// Plain data holders: XHSpotGold has two integer fields, and XHSpotGoldDataManager is a
/// replaceable singleton holding one XHSpotGold plus several integer counters and limits.
/// </summary>
public class XHSpotGold
{
    public int coinAdd;
    public int bs;
}

public class XHSpotGoldDataManager
{
    private static XHSpotGoldDataManager instance = new XHSpotGoldDataManager();
    public static XHSpotGoldDataManager Instance
    {
        get
        {
            // Setting Instance to null makes the next read build a fresh, empty manager.
            if (instance == null)
            {
                instance = new XHSpotGoldDataManager();
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }

    public XHSpotGold spotGoldReward = new XHSpotGold();
    
    public int _ptDJ;
    public int _ptDJLimit;
    public int _gjDJ;
    public int _gjDJLimit;
    public int _exp;
    public int _expLimit;
    public int _gjDJCost;
}
