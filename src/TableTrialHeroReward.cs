/*
 * Declares TrialHeroReward, the settings for one trial stage, and parses CSV rows into a list of
 * them in file order after discarding earlier data. Column 7 goes to
 * TFDataHelper.ConvertRewardProp to build the reward list, and column 9 passes through
 * TFDataHelper.OpenTimeString before it is stored as open_time.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrialHeroReward
{
	public int id;
	public int fuben_id;
	public int map_id;
	public int hard;
	public int need_level;
	public int play_num;
	public int cost;
	public List<RewardProp> lsReward;
	public string des1;
    public string open_time;
}

public class TableTrialHeroReward : IData
{
	/// <summary>
	/// Stored as a plain list rather than a keyed table, so finding an entry by id or fuben_id
	/// needs a scan, and duplicate rows are all kept.
	/// </summary>
	public List<TrialHeroReward> lsTrialHeroReward = new List<TrialHeroReward>();
	public void ExplainData( string data )
	{ 
		ClearData ();
		string[][] csv = Csv.Deserialize(data);
		for (int i = 0, max = csv.Length; i < max; i++) 
		{
			TrialHeroReward trialHeroReward = new TrialHeroReward();
			trialHeroReward.id = int.Parse(csv[i][0]);
			trialHeroReward.fuben_id = int.Parse(csv[i][1]);
			trialHeroReward.map_id = int.Parse(csv[i][2]);
			trialHeroReward.hard = int.Parse(csv[i][3]);
			trialHeroReward.need_level = int.Parse (csv[i][4]);
			trialHeroReward.play_num = int.Parse (csv[i][5]);
			trialHeroReward.cost = int.Parse (csv[i][6]);
			trialHeroReward.lsReward = TFDataHelper.ConvertRewardProp(csv[i][7]);
			trialHeroReward.des1 = csv[i][8];
			trialHeroReward.open_time = TFDataHelper.OpenTimeString(csv[i][9]);
			lsTrialHeroReward.Add(trialHeroReward);
		}
	}
	
	public void ClearData()
	{
		lsTrialHeroReward.Clear ();
	}
}
