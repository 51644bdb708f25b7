/*
 * Stores the player's base values from the b section of a reply and calls upgradeLevel whenever
 * the parsed level differs from the previous one.
 */
using System;
using System.Collections.Generic;

public class TcpPlayerBaseData : Singleton<TcpPlayerBaseData>
{
    public LoadCompleteCallback upgradeLevel;
    public int preLv;
    public int lv;  //主角等级
    public int c;  //铃铛
    public int d;  //钻石
    public int act; //体力
    public int act_t; //体力计时
    public int bgsy;  //扫荡(背景声音)
    public int mail;  //邮件数量

    public void ExplainData(string data)
    {
        Dictionary<string, object> jsonDic = Json.Deserialize(data) as Dictionary<string, object>;
        // A reply without b leaves every field and preLv unchanged and fires no callback.
        if (!jsonDic.ContainsKey("b"))
        {
            return;
        }        
        var jsonPlayerData = jsonDic["b"] as Dictionary<string, object>;
        lv = Convert.ToInt32(jsonPlayerData["lv"]);
        c = Convert.ToInt32(jsonPlayerData["c"]);
        d = Convert.ToInt32(jsonPlayerData["d"]);
        act = Convert.ToInt32(jsonPlayerData["act"]);
        act_t = Convert.ToInt32(jsonPlayerData["act_t"]);
        bgsy = Convert.ToInt32(jsonPlayerData["bgsy"]);
        mail = Convert.ToInt32(jsonPlayerData["mail"]);
        // preLv starts at 0, so a first reply with lv 5 fires upgradeLevel and a second with lv 5
        // does not; a drop in level fires it too.
        if(preLv != lv)
        {
            preLv = lv;
            if(upgradeLevel != null)
            {
                upgradeLevel();
            }            
        }        
    }
}
