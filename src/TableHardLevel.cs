/*
 * Turns CSV text into a list of HardLevel records, one per row in file order, replacing whatever
 * an earlier call loaded. Columns are read by fixed position, so a row with a column moved or
 * missing breaks the load.
 */
using UnityEngine;
using System.Collections.Generic;

public class TableHardLevel : IData
{
	public List<HardLevel> lsHardLevel = new List<HardLevel>();
	public void ExplainData( string data )
	{ 
		ClearData ();
		string[][] csv = Csv.Deserialize(data);
		for (int i = 0, max = csv.Length; i < max; i++) 
		{
			HardLevel hardLevel = new HardLevel();
			// int.Parse throws on a blank or non-numeric cell, which stops the load with the
			// earlier rows already added.
			hardLevel.monster_wave = int.Parse (csv[i][0]);
			hardLevel.map_id = int.Parse (csv[i][1]);
			hardLevel.need_monster_wave = int.Parse (csv[i][2]);
			hardLevel.map_name = csv[i][3];
			hardLevel.advise_power = int.Parse (csv[i][4]);
			hardLevel.play_num = int.Parse (csv[i][5]);
			hardLevel.chapters_id = int.Parse(csv[i][6]);
			hardLevel.cost = int.Parse (csv[i][7]);
			hardLevel.star = int.Parse (csv[i][8]);
			hardLevel.lsRewarProp = TFDataHelper.ConvertRewardProp(csv[i][9]);
			lsHardLevel.Add(hardLevel);
		}
	}

	public void ClearData()
	{
		lsHardLevel.Clear ();
	}

}
