/*
 * Defines SkillBuff, a serializable record of one buff's settings, and TableSkillBuff, which fills
 * SkillBuff records from CSV rows keyed by buff_id. Each load clears the dictionary and then reads
 * ten columns by position.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class SkillBuff
{
	public int  buff_id;
	public int  buff_type;	
	public int buff_time;
	public float speed_para;
	public float att_para;
	public float buff_chance;
	public string hit_effectid;
	public int part;

	public float delay_Time;
	public float effect_range;

}

public class TableSkillBuff : IData
{
	public Dictionary<int,SkillBuff> dicSKillBuff = new Dictionary<int, SkillBuff>();
	public void ExplainData( string data )
	{ 
		ClearData ();
		string[][] csv = Csv.Deserialize(data);
		for (int i = 0, max = csv.Length; i < max; i++) 
		{
			SkillBuff skillBuff = new SkillBuff();
			skillBuff.buff_id = int.Parse(csv[i][0]);
			skillBuff.buff_type = int.Parse(csv[i][1]);
			skillBuff.buff_time = int.Parse(csv[i][2]);
			// float.Parse uses the current culture, so a decimal written as "0.5" depends on the
			// machine's separator setting.
			skillBuff.speed_para = float.Parse(csv[i][3]);
			skillBuff.att_para = float.Parse(csv[i][4]);
			skillBuff.buff_chance = float.Parse(csv[i][5]);
			skillBuff.hit_effectid = csv[i][6];
			skillBuff.part = int.Parse (csv [i] [7]);
			skillBuff.delay_Time = float.Parse (csv [i] [8]);
			skillBuff.effect_range = float.Parse (csv[i] [9]);
			// A repeated buff_id makes Add throw, leaving the rows before it loaded.
			dicSKillBuff.Add(skillBuff.buff_id,skillBuff);
		}
	}
	
	public void ClearData()
	{
		dicSKillBuff.Clear();
	}
}
