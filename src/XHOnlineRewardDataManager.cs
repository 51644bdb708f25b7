
/// <summary>
/// Keeps one shared XHServerOnline record for online rewards; the static instance is created
/// eagerly, recreated if it is null, and can be replaced through the setter.
/// </summary>
public class XHServerOnline
{
    /// <summary>
    /// 0 普通领取   1 VIP领取
    /// </summary>
    public int id;
    public int recAb;
    public int time;
}

public class XHOnlineRewardDataManager
{
    public XHServerOnline serverOnline = new XHServerOnline();

    private static XHOnlineRewardDataManager instance = new XHOnlineRewardDataManager();

    public static XHOnlineRewardDataManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new XHOnlineRewardDataManager();
            }
            return instance;
        }
        set { instance = value; }
    }
}//class end
