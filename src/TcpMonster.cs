/*
 * Parses a monster JSON reply in three passes. First, map_monster entries become spawn records in
 * lsMapMonsterData. Next, each spawned monster_id is looked up in the "monster" object to fill
 * dicMonsterAttributeData. Last, those attributes are grouped by monster_type into counts per
 * image in dicMonsterViewData. Each pass reads the results of the one before it, so the order
 * inside ExplainData matters.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterViewData
{
    public int img;
    public int count;    
}

public class MapMonster
{
    /// <summary>
    /// start_time and cd_time are read with Convert.ToSingle, so the JSON may give them as
    /// fractions.
    /// </summary>
    public float start_time;
    public int road_num;
    public float cd_time;
    public int monster_id;
    public int monster_num;
    public int wave;
}

public class TcpMonster : Singleton<TcpMonster>,IData
{
    public List<MapMonster> lsMapMonsterData = new List<MapMonster>();
    public Dictionary<int, MonsterData> dicMonsterAttributeData = new Dictionary<int, MonsterData>();
    public Dictionary<int, List<MonsterViewData>> dicMonsterViewData = new Dictionary<int, List<MonsterViewData>>();
    public void ExplainData(string data)
    {
        ClearData();
        var dicTcpMonsterData = Json.Deserialize(data) as Dictionary<string, object>;

        var mapMonsterData = dicTcpMonsterData["map_monster"] as List<object>;

        foreach (var item in mapMonsterData)
        {
            MapMonster mapMonster = new MapMonster();
            var itemDic = item as Dictionary<string, object>;
            mapMonster.monster_id = System.Convert.ToInt32(itemDic["monster_id"]);
            mapMonster.road_num = System.Convert.ToInt32(itemDic["road_num"]);
            mapMonster.cd_time = System.Convert.ToSingle(itemDic["cd_time"]);
            mapMonster.start_time = System.Convert.ToSingle(itemDic["start_time"]);
            mapMonster.monster_num = System.Convert.ToInt32(itemDic["monster_num"]);
            mapMonster.wave = System.Convert.ToInt32(itemDic["wave"]);
            lsMapMonsterData.Add(mapMonster);
        }
        var monsterData = dicTcpMonsterData["monster"] as Dictionary<string, object>;

        foreach (var item in lsMapMonsterData)
        {
            int monsterId = item.monster_id;
            // Every monster_id in map_monster needs a matching string key in "monster", or the
            // indexer throws KeyNotFoundException.
            var itemDic = monsterData[monsterId.ToString()] as Dictionary<string, object>;
            MonsterData md = new MonsterData();
            md.id = System.Convert.ToInt32(itemDic["id"]);
            md.img = System.Convert.ToInt32(itemDic["img"]);
            md.size = System.Convert.ToSingle(itemDic["size"]);
            md.monster_type = System.Convert.ToInt32(itemDic["monster_type"]);
            md.division_type = System.Convert.ToSingle(itemDic["division_type"]);              
            md.magic_def = System.Convert.ToSingle(itemDic["magic_def"]);
            md.physics_def = System.Convert.ToSingle(itemDic["physics_def"]);
            md.hp = System.Convert.ToInt32(itemDic["hp"]);
            md.rate = System.Convert.ToInt32(itemDic["rate"]);
            md.evade = System.Convert.ToInt32(itemDic["evade"]);
            md.crit = System.Convert.ToInt32(itemDic["crit"]);
            md.tenacity = System.Convert.ToInt32(itemDic["tenacity"]);
            md.kill = System.Convert.ToInt32(itemDic["kill"]);
            md.guard = System.Convert.ToInt32(itemDic["guard"]);
            md.lv = System.Convert.ToInt32(itemDic["lv"]);
            md.move_speed = System.Convert.ToSingle(itemDic["move_speed"]);
            md.attack = System.Convert.ToInt32(itemDic["attack"]);
            md.attack_speed = System.Convert.ToSingle(itemDic["attack_speed"]);
            md.attack_rang = System.Convert.ToInt32(itemDic["attack_rang"]);
            md.defense = System.Convert.ToInt32(itemDic["defense"]);
            // The indexer overwrites instead of throwing, so a monster_id spawned in several
            // records is stored once.
            dicMonsterAttributeData[monsterId] = md;
        }

        // Groups monsters by type, then by image. For example, two monsters of type 2 that both
        // have img 5, with spawn counts 3 and 4, make one entry with img 5 and count 7. A
        // different img makes a separate entry under the same type.
        foreach (var item in dicMonsterAttributeData.Values)
        {          
            if(!dicMonsterViewData.ContainsKey(item.monster_type))
            {
                dicMonsterViewData[item.monster_type] = new List<MonsterViewData>();
                MonsterViewData mv = new MonsterViewData ();
                mv.img = item.img;
                // The lookup uses the id field from the attribute data, not the dictionary key. If
                // the two differ, rwd is null and the count stays 0.
                MapMonster rwd = GetMapMonsterById(item.id);
                if(rwd != null)
                {
                    mv.count = rwd.monster_num;
                }
                dicMonsterViewData[item.monster_type].Add(mv);
            }
            else
            {
                bool isNoImg = true;
                foreach(var md in dicMonsterViewData[item.monster_type])
                {                    
                    if(item.img == md.img)
                    {
                        MapMonster rwd = GetMapMonsterById(item.id);
                        if (rwd != null)
                        {
                            md.count += rwd.monster_num;
                        }
                        isNoImg = false;
                        break;
                    }
                }
                // This type already has entries, but none with this image, so a new one is added.
                if (isNoImg)
                {
                    MonsterViewData mv = new MonsterViewData();
                    mv.img = item.img;
                    MapMonster rwd = GetMapMonsterById(item.id);
                    if (rwd != null)
                    {
                        mv.count = rwd.monster_num;
                    }
                    dicMonsterViewData[item.monster_type].Add(mv);
                }
                
            }
        }      

    }

    /// <summary>
    /// Scans the spawn list in order and returns the first record with the given monster_id, or
    /// null if none matches. Only that first record's monster_num is counted, even when the id
    /// appears in later waves.
    /// </summary>
    private MapMonster GetMapMonsterById(int id)
    {
        foreach(var monster in lsMapMonsterData)
        {
            if(monster.monster_id == id)
            {
                return monster;
            }
        }
        return null;
    }

    public void ClearData()
    {
        lsMapMonsterData.Clear();
        dicMonsterAttributeData.Clear();
        dicMonsterViewData.Clear();
    }
}
