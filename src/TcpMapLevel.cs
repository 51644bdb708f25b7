/*
 * Parses a map-level JSON reply into tables split by difficulty: stars per map, the wave list,
 * attack counts and stars per wave, reward box ids, and reward props per monster wave. In each
 * keyed section, outer key "1" fills the normal table and "2" fills the hard table. Any other
 * outer key is skipped. ClearData gives every field a new container before parsing, so references
 * taken from an earlier load keep the old data.
 */
using UnityEngine;
using System.Collections.Generic;
public class TcpMapLevel : Singleton<TcpMapLevel>, IData
{
	public struct MapStar
	{
		public Dictionary<int,int> dicNormalStar;
		public Dictionary<int, int> dicHardStar;
	}
	
	public struct MapWave
	{
		public int advise_power;
		public int play_num;
		public int monster_wave;
		public int show_wave;
		public bool isBoss;
	}
	
	public struct WaveAttack
	{
		public Dictionary<int, int> dicNormalAttack;
		public Dictionary<int, int> dicHardAttack;
	}

	public struct WaveStar
	{
		public Dictionary<int, int> dicNormalStar;
		public Dictionary<int, int> dicHardStar;
	}

	public struct RewardBox
	{
		public List<int> lsNormalRewardBox;
		public List<int> lsHardRewardBox;
	}
	
	public struct SingleMapData
	{
		public List<MapWave> lsMapWave;
		public WaveAttack waveAttack;
		public WaveStar waveStar;
		public RewardBox rewardBox;
		public Dictionary<int, List<RewardProp>> dicRewardProp;
	}
	public int sdq;
	public MapStar mapStar;
	public List<MapWave> lsMapWave;
	public WaveAttack waveAttack;
	public WaveStar waveStar;
	public RewardBox rewardBox;
	public Dictionary<int, List<RewardProp>> dicRewardProp;
	public void ExplainData(string data)
	{
		ClearData();
		Dictionary<string, object> dicMapLevel = Json.Deserialize(data) as Dictionary<string, object>;
		sdq = System.Convert.ToInt32(dicMapLevel["sdq"]);

		var mapStarDic = dicMapLevel["mapStar"] as Dictionary<string, object>;
		mapStar.dicNormalStar = new Dictionary<int, int>();
		mapStar.dicHardStar = new Dictionary<int, int>();
		// The expected shape is {"1": {"mapId": stars}, "2": {...}}. For example, {"1": {"101":
		// 3}} gives dicNormalStar[101] = 3. Inner keys go through int.Parse, so they must be
		// numeric strings.
		foreach (var key in mapStarDic.Keys)
		{
			var itemDic = mapStarDic[key] as Dictionary<string,object>;
			foreach(var key2 in itemDic.Keys)
			{
				int starNum = System.Convert.ToInt32(itemDic[key2]);
				if(key == "1")
				{
					mapStar.dicNormalStar.Add(int.Parse(key2),starNum);
				}
				else if(key == "2")
				{
					mapStar.dicHardStar.Add(int.Parse(key2),starNum);
				}
			}
		}


		var mapLtDic = dicMapLevel["mapLt"] as List<object>;
		foreach(var item in mapLtDic)
		{
			MapWave mapWave = new MapWave();
			var itemDic = item as Dictionary<string,object>;
			mapWave.advise_power = System.Convert.ToInt32(itemDic["advise_power"]);
			mapWave.play_num = System.Convert.ToInt32(itemDic["play_num"]);
			// isBoss is true only when is_boss is exactly 1; 0, 2 or any other value gives false.
			mapWave.isBoss = (System.Convert.ToInt32(itemDic["is_boss"]) == 1 ? true : false);
			mapWave.monster_wave = System.Convert.ToInt32(itemDic["monster_wave"]);
			mapWave.show_wave = System.Convert.ToInt32(itemDic["show_wave"]);
			lsMapWave.Add(mapWave);
		}

		var waveAttDic = dicMapLevel["waveAtt"] as Dictionary<string, object>;
		waveAttack.dicNormalAttack = new Dictionary<int, int>();
		waveAttack.dicHardAttack = new Dictionary<int, int>();
		foreach (var key in waveAttDic.Keys)
		{
			var itemDic = waveAttDic[key] as Dictionary<string, object>;
			foreach (var key2 in itemDic.Keys)
			{
				int attackNum = System.Convert.ToInt32(itemDic[key2]);
				if (key == "1")
				{
					// A repeated wave id under the same difficulty makes Add throw, leaving the
					// tables only partly filled.
					waveAttack.dicNormalAttack.Add(int.Parse(key2),attackNum);
				}
				else if (key == "2")
				{
					waveAttack.dicHardAttack.Add(int.Parse(key2), attackNum);
				}
			}
		}


		var waveStarDic = dicMapLevel["waveStar"] as Dictionary<string, object>;
		waveStar.dicNormalStar = new Dictionary<int, int>();
		waveStar.dicHardStar = new Dictionary<int, int>();
		foreach (var key in waveStarDic.Keys)
		{
			var itemDic = waveStarDic[key] as Dictionary<string, object>;
			foreach (var key2 in itemDic.Keys)
			{
				int starNum = System.Convert.ToInt32(itemDic[key2]);
				if (key == "1")
				{
					waveStar.dicNormalStar.Add(int.Parse(key2), starNum);
				}
				else if (key == "2")
				{
					waveStar.dicHardStar.Add(int.Parse(key2), starNum);
				}
			}
		}

		var rwdBoxDic = dicMapLevel["rwdBox"] as Dictionary<string, object>;
		rewardBox.lsNormalRewardBox = new List<int>();
		rewardBox.lsHardRewardBox = new List<int>();
		// Each inner value is an array of ids. The inner keys are dropped, so the arrays under "1"
		// are merged into one flat normal list, and those under "2" into the hard list.
		foreach (var key in rwdBoxDic.Keys)
		{
			var itemDic = rwdBoxDic[key] as Dictionary<string, object>;
			foreach (var key2 in itemDic.Keys)
			{
				var lstRwdBox = itemDic[key2] as List<object>;
				if (key == "1")
				{
					foreach (var item in lstRwdBox)
					{
						int itemRwd = System.Convert.ToInt32(item);
						rewardBox.lsNormalRewardBox.Add(itemRwd);
					}
				}
				else if (key == "2")
				{
					foreach (var item in lstRwdBox)
					{
						int itemRwd = System.Convert.ToInt32(item);
						rewardBox.lsHardRewardBox.Add(itemRwd);
					}
				}
			}
		}

		var rwdLtDic = dicMapLevel["rwdLt"] as List<object>;
		foreach (var item in rwdLtDic)
		{
			var itemDic = item as Dictionary<string,object>;
			int monster_wave = System.Convert.ToInt32(itemDic["monster_wave"]);
			string fight_star3 = itemDic["fight_star3"].ToString();
			// Each monster_wave's "fight_star3" string is converted into its reward props. A
			// repeated monster_wave makes Add throw.
			dicRewardProp.Add(monster_wave, TFDataHelper.ConvertRewardProp(fight_star3));
		}
	}

	public void ClearData()
	{
		// A new MapStar has null dictionaries, so ExplainData creates them before adding. The
		// other fields are reset in ResetData.
		mapStar = new MapStar();
		ResetData();
	}

	/// <summary>
	/// lsMapWave and dicRewardProp get empty containers because ExplainData adds to them directly.
	/// The three structs start with null members, which ExplainData assigns before use.
	/// </summary>
	private void ResetData()
	{
		lsMapWave = new List<MapWave>();
		waveAttack = new WaveAttack();
		waveStar = new WaveStar();
		rewardBox = new RewardBox();
		dicRewardProp = new Dictionary<int, List<RewardProp>>();
	}
}
