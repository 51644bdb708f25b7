/*
 * Parses map layout JSON into the positions a level uses: a map name, an optional master point,
 * character points, three lists of monster points that each pair a position with an angle, and a
 * set of roads that are each an ordered point list. The same file holds BaseFormat, a pair of
 * ints, and TableMasterBuff, which parses CSV buff rows into HeroBuffData keyed by id. Both
 * parsers call ClearData before reading, so each call replaces the lists they fill.
 */
using UnityEngine;
using System.Collections.Generic;

public class TableMapRoad: IData
{

	/// <summary>
	/// Built from one "position|angle" string, with each half parsed by TFDataHelper.ParseVector3.
	/// </summary>
	public struct MonsterDirection
	{
		public Vector3 pos;
		public Vector3 angle;
	}

	/// <summary>
	/// Holds one road's points in the same order as that road's "point" array in the JSON.
	/// </summary>
	public struct SingleRoadPoint
	{
		public List<Vector3> lsPoints;
	}

	public string mapName;

	/// <summary>
	/// ClearData does not reset this, so a map JSON without "masterPoint" keeps the value from the
	/// previous load, or Vector3.zero on the first load.
	/// </summary>
	public Vector3 masterPoint = Vector3.zero;

	public List<Vector3> lsCharaPoint = new List<Vector3>();
	public List<MonsterDirection> lsMonsterStartPoint = new List<MonsterDirection>();
	public List<MonsterDirection> lsMonsterDirectionPoint = new List<MonsterDirection>();
	public List<MonsterDirection> lsMonsterEndPoint = new List<MonsterDirection>();
	
	public List<SingleRoadPoint> lsRoadPoint = new List<SingleRoadPoint> ();

	public void ClearData()
	{
		lsCharaPoint.Clear ();
		lsMonsterStartPoint.Clear ();
		lsMonsterDirectionPoint.Clear ();
		lsMonsterEndPoint.Clear ();
		lsRoadPoint.Clear ();
	}

	public void ExplainData(string data)
	{
        ClearData();
		var dic = Json.Deserialize(data) as Dictionary<string,object>;
		// Only "masterPoint" is checked before reading; "mapName", "charaPoint", "monsterPoint"
		// and "roadPoint" must be present, or the indexer throws KeyNotFoundException.
		mapName = dic["mapName"].ToString();

        if(dic.ContainsKey("masterPoint"))
        {
            masterPoint = TFDataHelper.ParseVector3(dic["masterPoint"].ToString());
        }

		var lstCharaPoint = dic["charaPoint"] as List<object>;
		foreach (var currLstCharaPoint in lstCharaPoint)
		{
			var position = TFDataHelper.ParseVector3(currLstCharaPoint.ToString());
			lsCharaPoint.Add(position);
		}

		var monsterPoint = dic["monsterPoint"] as Dictionary<string,object>;

		var lstStartPoint = monsterPoint["startPoint"] as List<object>;
		foreach(var currLstStartPoint in lstStartPoint)
		{
			MonsterDirection monsterDirection = new MonsterDirection();
			// An entry without a '|' leaves arrOne with one element, so reading arrOne[1] throws
			// IndexOutOfRangeException.
			var arrOne = currLstStartPoint.ToString().Split('|');
			var onePosition = TFDataHelper.ParseVector3(arrOne[0]);
            var oneAngle = TFDataHelper.ParseVector3(arrOne[1]);
            monsterDirection.pos = onePosition;
            monsterDirection.angle = oneAngle;
			lsMonsterStartPoint.Add(monsterDirection);
		}
		
		var lstDirectionPoint = monsterPoint["directionPoint"] as List<object>;
		foreach(var currLstDirectionPoint in lstDirectionPoint)
		{
			MonsterDirection monsterDirection = new MonsterDirection();
			var arrOne = currLstDirectionPoint.ToString().Split('|');
			var onePosition = TFDataHelper.ParseVector3(arrOne[0]);
            var oneAngle = TFDataHelper.ParseVector3(arrOne[1]);
            monsterDirection.pos = onePosition;
            monsterDirection.angle = oneAngle;
			lsMonsterDirectionPoint.Add(monsterDirection);
		}
		
		var lstEndPoint = monsterPoint["endPoint"] as List<object>;
		foreach(var currLstEndPoint in lstEndPoint)
		{
			MonsterDirection monsterDirection = new MonsterDirection();
			var arrOne = currLstEndPoint.ToString().Split('|');
			var onePosition = TFDataHelper.ParseVector3(arrOne[0]);
            var oneAngle = TFDataHelper.ParseVector3(arrOne[1]);
            monsterDirection.pos = onePosition;
            monsterDirection.angle = oneAngle;
			lsMonsterEndPoint.Add(monsterDirection);
		}
		
		var lstRoadPoint = dic["roadPoint"] as List<object>;
		foreach (var currLstRoadPoint in lstRoadPoint)
		{
			SingleRoadPoint singleRoadPoint = new SingleRoadPoint();
            singleRoadPoint.lsPoints = new List<Vector3>();

            // Each road is a JSON object whose "point" array holds vector strings. Points keep
            // their array order, so the road follows the order written in the JSON.
            var currDicRoadPoint = currLstRoadPoint as Dictionary<string, object>;
            
            var pointData = currDicRoadPoint["point"] as List<object>;
            foreach (var item in pointData)
            {
                var position = TFDataHelper.ParseVector3(item.ToString());
                singleRoadPoint.lsPoints.Add(position);
            }
            
            lsRoadPoint.Add(singleRoadPoint);
        }
        
	}
}

/// <summary>
/// Holds the two integers of a cell written as "a:b". For example, "10:5" gives base1 = 10 and
/// base2 = 5.
/// </summary>
public struct BaseFormat
{
	public int base1;
	public int base2;
	public BaseFormat(int base1,int base2)
	{
		this.base1 = base1;
		this.base2 = base2;
	}
}

/// <summary>
/// Keyed by the id in column 0. A repeated id makes Dictionary.Add throw ArgumentException, and the
/// rows before it stay loaded.
/// </summary>
public class TableMasterBuff : IData
{
	public Dictionary<int,HeroBuffData> dicMasterBuffData = new Dictionary<int, HeroBuffData>();
	public void ExplainData( string data )
	{ 
		ClearData ();
		string[][] csv = Csv.Deserialize(data);
		for (int i = 0, max = csv.Length; i < max; i++)
		{
			HeroBuffData buffData = new HeroBuffData();
			int id = int.Parse(csv[i][0]);
			float insist_time = float.Parse(csv[i][1]);
			// Columns 2 to 6 must each hold two integers split by ':'. A cell without the colon
			// makes reading index 1 throw.
			string[] speedData = csv[i][2].Split(':');
			BaseFormat speed = new BaseFormat(int.Parse(speedData[0]), int.Parse(speedData[1]));
			string[] rangeData = csv[i][3].Split(':');
			BaseFormat range = new BaseFormat(int.Parse(rangeData[0]), int.Parse(rangeData[1]));
			string[] atkData = csv[i][4].Split(':');
			BaseFormat atk = new BaseFormat(int.Parse(atkData[0]), int.Parse(atkData[1]));
			string[] critData = csv[i][5].Split(':');
			BaseFormat crit = new BaseFormat(int.Parse(critData[0]), int.Parse(critData[1]));
			string[] killData = csv[i][6].Split(':');
			BaseFormat kill = new BaseFormat(int.Parse(killData[0]), int.Parse(killData[1]));
			string effectId = csv[i][7];
			// part defaults to 1 when column 8 is empty. For example, "" gives 1 and "3" gives 3.
			int part = 1;
			if(!string.IsNullOrEmpty(csv[i][8]))
			{
				part = int.Parse(csv[i][8]);
			}
			buffData.id = id;
			buffData.insist_time = insist_time;
			buffData.speed = speed;
			buffData.range = range;
			buffData.atk = atk;
			buffData.crit = crit;
			buffData.kill = kill;
			buffData.effect_id = effectId;
			buffData.part = part;
			dicMasterBuffData.Add(id,buffData);
		}
	}
	
	public void ClearData()
	{
		dicMasterBuffData.Clear ();
	}
	
}
