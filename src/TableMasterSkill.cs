/*
 * Parses CSV rows into MasterMaxSkill records keyed by the masterId in column 0, after clearing
 * earlier entries. Columns 1 to 3 must be integers and column 5 a float, and a repeated masterId
 * makes Dictionary.Add throw.
 */
using UnityEngine;
using System.Collections.Generic;

public class TableMasterSkill : IData
{
	public Dictionary<int,MasterMaxSkill> dicSKill = new Dictionary<int, MasterMaxSkill>();
	public void ExplainData( string data )
	{ 
		ClearData ();
		string[][] csv = Csv.Deserialize(data);
		for (int i = 0, max = csv.Length; i < max; i++) 
		{
			MasterMaxSkill maxSKill = new MasterMaxSkill();
			maxSKill.masterId = int.Parse(csv[i][0]);
			maxSKill.big_cd_time = int.Parse(csv[i][1]);
			maxSKill.effect_time = int.Parse(csv[i][2]);
			maxSKill.max_num = int.Parse(csv[i][3]);
			maxSKill.effect_name = csv[i][4];
			maxSKill.atk_range = float.Parse (csv[i][5]);
			dicSKill.Add(maxSKill.masterId,maxSKill);
		}
	}
	
	public void ClearData()
	{
		dicSKill.Clear();
	}
	
}
