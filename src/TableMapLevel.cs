/*
 * Parses CSV map-level rows into lsMapLevel and also builds a lookup from chapter id to chapter
 * name, taking the name from column 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class TableMapLevel : IData
{
	public List<MapLevel> lsMapLevel = new List<MapLevel>();
	public Dictionary<int,string> dicChapterName = new Dictionary<int, string>();
	public void ExplainData( string data )
	{ 
		ClearData ();
		string[][] csv = Csv.Deserialize(data);
		for (int i = 0, max = csv.Length; i < max; i++) 
		{
			MapLevel mapLevel = new MapLevel();
			mapLevel.map_id = int.Parse(csv[i][0]);
			mapLevel.chapters = csv[i][1];
			mapLevel.wave_num = int.Parse (csv[i][2]);
			mapLevel.map_name = csv[i][3];
			mapLevel.need_levl = int.Parse (csv[i][4]);
			mapLevel.chapters_id = int.Parse (csv[i][5]);
			mapLevel.cost = int.Parse(csv[i][6]);
			lsMapLevel.Add(mapLevel);
			// Only the first row seen for a chapters_id sets its name, so later rows of the same
			// chapter never make Add throw on a duplicate key.
			if(!dicChapterName.ContainsKey(mapLevel.chapters_id))
			{
				dicChapterName.Add(mapLevel.chapters_id,csv[i][1]);
			}
		}
	}
	
	public void ClearData()
	{
		lsMapLevel.Clear ();
	}

}
