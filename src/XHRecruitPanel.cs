/*
 * Holds recruitment state shared between the recruit window and other code. One XHRecDataManage
 * instance stores cooldowns, free-draw counts, prices, activity heroes and the latest draw
 * rewards, all parsed from server JSON replies. ParseRecruitData fills the status fields and
 * activity list, and ParseRecHeroData fills the reward list. The public setter lets the instance
 * be dropped so the next access starts fresh.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 招募活动结构体
/// </summary>
public class XHRecActivityHero
{
    public int heroId;      //武将id
    public int heroNum;     //武将碎片数量
    public int hasRecNum;   //剩余招募数量
    public float restTime;  //剩余还有x时间
    public int type;        //类型
    public int targetNum;   //目标数量
}
public class XHRecDataManage
{
    private static XHRecDataManage instance;
    public XHRecDataManage()
    {
    }
    /// <summary>
    /// Created lazily. Assigning null discards all parsed state, and the next read builds an empty
    /// instance.
    /// </summary>
    public static XHRecDataManage Instance
    {
        get {
            if (instance == null) {
                instance = new XHRecDataManage ();
            }
            return XHRecDataManage.instance;
        }
        set
        {
            XHRecDataManage.instance = value;
        }
    }
    //抽将冷却时间
    public int _cjcd;
    //高级抽将冷却时间
    public int _djcd;
    //免费次数
    public int _mf;
    //总免费次数
    public int _mfTotal;
    //扫荡武将
    public int _smwj;
    //扫荡武将要求
    public int _smwjyq;
    #region 价格元宝
    //招募武将价格
    public int _cjOnePrice;
    //10次招募武将价格
    public int _cjTenPrice;
    //高级招募武将价格
    public int _djOnePrice;
    //10次高级招募武将价格
    public int _djTenPrice;
    #endregion
    public List<XHRecActivityHero> _activityHeroList=new List<XHRecActivityHero>();
    public List<XHItemSingle> _reciurtRewardList=new List<XHItemSingle>();
    /// <summary>
    /// Clears the activity list first so each reply replaces it rather than appending. Every key is
    /// read with the dictionary indexer, so a missing key throws instead of leaving the old value
    /// in place.
    /// </summary>
    public void ParseRecruitData(string mesg)
    {
        _activityHeroList.Clear();
        Dictionary<string, object> dict = Json.Deserialize (mesg) as Dictionary<string, object>;
        _cjcd = System.Convert.ToInt32 (dict ["cjcd"]);
        _djcd = System.Convert.ToInt32 (dict ["djcd"]);
        _mf = System.Convert.ToInt32 (dict ["mf"]);
        _mfTotal = System.Convert.ToInt32 (dict ["mft"]);
        _smwj = System.Convert.ToInt32 (dict ["smwj"]);
        _smwjyq = System.Convert.ToInt32 (dict ["smwjyq"]);
        _cjOnePrice = System.Convert.ToInt32 (dict ["cj1"]);
        _cjTenPrice = System.Convert.ToInt32 (dict ["cj10"]);
        _djOnePrice = System.Convert.ToInt32 (dict ["dj1"]);
        _djTenPrice = System.Convert.ToInt32 (dict ["dj10"]);
        List<object> hdLt= dict ["hdLt"] as List<object>;
        int epoch = hdLt.Count;
        for (int i = 0; i < epoch; i++)
        {
            Dictionary<string, object> pack= hdLt[i] as Dictionary<string, object>;
            XHRecActivityHero hero = new XHRecActivityHero();
            hero.heroId = System.Convert.ToInt32 (pack ["id"]);
            hero.heroNum = System.Convert.ToInt32 (pack ["num"]);
            hero.hasRecNum = System.Convert.ToInt32 (pack ["zmcs"]);
            // restTime is a float but is filled through ToInt32, so it only ever holds whole
            // numbers.
            hero.restTime = System.Convert.ToInt32 (pack ["sysj"]);
			hero.type = System.Convert.ToInt32 (pack ["type"]);
            hero.targetNum = System.Convert.ToInt32 (pack ["mbcs"]);
            _activityHeroList.Add (hero);
        }
    }
    /// <summary>
    /// Base rewards from rwd are appended first and extra rewards from exRwd after them, both into
    /// the one list read by the recruit window.
    /// </summary>
    public void ParseRecHeroData(string mesg)
    {
        _reciurtRewardList.Clear ();
        Dictionary<string, object> dict = Json.Deserialize(mesg) as Dictionary<string, object>;
        List<object> rwd = dict ["rwd"] as List<object>;
        RecHeroData (rwd);
        rwd=dict ["exRwd"] as List<object>;
        RecHeroData (rwd);
    }
    /// <summary>
    /// Turns each entry into an XHItemSingle built from its type, id, num and zh values.
    /// </summary>
    private void RecHeroData(List<object> pack)
    {
        int epoch = pack.Count;
        for (int i = 0; i < epoch; i++)
        {
            Dictionary<string, object> pac=pack[i] as Dictionary<string, object>;
            XHItemSingle item = new XHItemSingle ();
            item.typeId = System.Convert.ToInt32 (pac ["type"]);
            item.itemId = System.Convert.ToInt32 (pac ["id"]);
            item.count = System.Convert.ToInt32 (pac ["num"]);
            item.conver= System.Convert.ToInt32(pac ["zh"]);
            _reciurtRewardList.Add (item);
        }
    }
}
