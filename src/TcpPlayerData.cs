/*
 * Copies the player's account fields from a reply's top level and builds a new MasterData from its
 * zg section, including wing and weapon id and color. Every key is read without a presence check,
 * so a missing one throws. selectServerId and uId are not set here.
 */
using System;
using System.Collections.Generic;
using VeldeNix;

public class TcpPlayerData : Singleton<TcpPlayerData>
{
    public int selectServerId;
    public string uId;
    public string ss;
    public int pkLm = 0;
    public int exp = 0;
    public string tiro;
    public int lastWave = 0;
    public int hdIcon;
    public string userName;

    public int vipLevel; //总的vip等级
    public int vipExp;   //总的vip经验
    public MasterData masterData;

    public void ExplainData(string data)
    {
        Dictionary<string, object> jsonRoot = Json.Deserialize(data) as Dictionary<string, object>;
        pkLm = Convert.ToInt32(jsonRoot["pkLm"]);
        exp = Convert.ToInt32(jsonRoot["exp"]);
        tiro = Convert.ToString(jsonRoot["tiro"]);
        TFDebug.Log("新手引导服务器步骤点:" + tiro);
        lastWave = Convert.ToInt32(jsonRoot["lastWave"]);
        hdIcon = Convert.ToInt32(jsonRoot["hdIcon"]);

        userName = Convert.ToString(jsonRoot["UserName"]);
        ss = Convert.ToString(jsonRoot["ss"]);
        vipLevel = Convert.ToInt32(jsonRoot["vipLevel"]);
        vipExp = Convert.ToInt32(jsonRoot["vipExp"]);

        
        // A new MasterData on each call replaces the old one rather than merging into it.
        masterData = new MasterData();
        var jsonMasterPair = jsonRoot["zg"] as Dictionary<string, object>;
        masterData.heroId = Convert.ToInt32(jsonMasterPair["id"]);

        // Wing and weapon are parsed the same way, each needing its own id and color keys.
        var jsonMasterWPair = jsonMasterPair["wing"] as Dictionary<string, object>;
        HeroAddAttr wingData = new HeroAddAttr();
        wingData.id = Convert.ToInt32(jsonMasterWPair["id"]);
        wingData.color = Convert.ToInt32(jsonMasterWPair["color"]);
        masterData.wingData = wingData;

        var jsonMasterWeaponPair = jsonMasterPair["weapon"] as Dictionary<string, object>;
        HeroAddAttr weaponData = new HeroAddAttr();
        weaponData.id = Convert.ToInt32(jsonMasterWeaponPair["id"]);
        weaponData.color = Convert.ToInt32(jsonMasterWeaponPair["color"]);
        masterData.weaponData = weaponData;
    }
}
