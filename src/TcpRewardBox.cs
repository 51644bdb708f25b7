/*
 * Parses the "rwd" array of a reward-box JSON reply into ResultReward entries, reading id, type,
 * num and zh as integers and replacing the previous list. A missing field throws
 * KeyNotFoundException, and a non-numeric string makes Convert.ToInt32 throw FormatException.
 */
using UnityEngine;
using System.Collections.Generic;

public class TcpRewardBox : Singleton<TcpRewardBox>,IData
{
	public List<ResultReward> lsTcReward = new List<ResultReward>();

	public void ExplainData( string data )
	{
		ClearData ();
		var dicRewardBox = Json.Deserialize(data) as Dictionary<string,object>;

		var rwdData = dicRewardBox["rwd"] as List<object>;
		foreach(var item in rwdData)
		{
			ResultReward resultReward = new ResultReward();
			var dicRwdData = item as Dictionary<string,object>;
			resultReward.id = System.Convert.ToInt32(dicRwdData["id"]);
			resultReward.type = System.Convert.ToInt32(dicRwdData["type"]);
			resultReward.num = System.Convert.ToInt32(dicRwdData["num"]);
			resultReward.zh = System.Convert.ToInt32(dicRwdData["zh"]);
			lsTcReward.Add(resultReward);
		}
	}

	public void ClearData()
	{
		lsTcReward.Clear();
	}
}
