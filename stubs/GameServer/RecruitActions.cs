// Stand-in for the game's server: hero recruit (act_2020 terms, act_2021 low and act_2022 high draws).
// Where it must pick: a draw gives the next entries of the low or high pool in turn, with one bonus
// entry ("exRwd", the dialog's bonus slot) a draw; a free low draw takes one of the day's free draws
// and starts the low cooldown, a free high draw starts the high cooldown; other draws cost silver (low)
// or diamonds (high), as the reward dialog's price shows. The guide's draws, which the game sends with
// its step (tiro 4-1.0 the low one, 4-2.0 the high one), give first the hero that the guide's next
// battle fields from each (RecruitGuided), in the pool entry's place.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class RecruitActions
	{
		public static void Register(Dictionary<string, Handler> handlers)
		{
			handlers["act_2020"] = Terms;
			handlers["act_2021"] = req => Draw(req, false);
			handlers["act_2022"] = req => Draw(req, true);
		}

		// cjcd/djcd: seconds left of the low/high cooldown; mf/mft: free low draws left/a day;
		// cj1, cj10, dj1, dj10: prices; smwj/smwjyq and hdLt: the recruit activity's bar and heroes
		// (none).
		static JsonObject Terms(Request req)
		{
			Role role = req.Role;
			State state = req.State;
			JsonObject reply = req.Reply(1);
			reply["cjcd"] = SecondsLeft(req.State, role.RecruitLowReady);
			reply["djcd"] = SecondsLeft(req.State, role.RecruitHighReady);
			reply["mf"] = role.RecruitFree;
			reply["mft"] = state.RecruitFreeTotal;
			reply["smwj"] = 0;
			reply["smwjyq"] = 0;
			reply["cj1"] = state.RecruitLowPrice[0];
			reply["cj10"] = state.RecruitLowPrice[1];
			reply["dj1"] = state.RecruitHighPrice[0];
			reply["dj10"] = state.RecruitHighPrice[1];
			reply["hdLt"] = new JsonArray();
			return reply;
		}

		// 1 drawn (rwd, exRwd); 10 too little silver, 11 too few diamonds.
		static JsonObject Draw(Request req, bool high)
		{
			Role role = req.Role;
			State state = req.State;
			int times = req.Int("times") == 10 ? 10 : 1;
			int price = (high ? state.RecruitHighPrice : state.RecruitLowPrice)[times == 10 ? 1 : 0];
			bool free = times == 1 && (high ? SecondsLeft(req.State, role.RecruitHighReady) == 0 : role.RecruitFree > 0 && SecondsLeft(req.State, role.RecruitLowReady) == 0);
			if (!free && !role.Spend(high ? 2 : 1, price))
			{
				return req.Reply(high ? 11 : 10);
			}
			if (free && high)
			{
				role.RecruitHighReady = Now(state) + state.RecruitHighCooldown;
			}
			else if (free)
			{
				role.RecruitFree--;
				role.RecruitLowReady = Now(state) + state.RecruitLowCooldown;
			}
			role.Did(Deed.Recruit, times);
			List<int[]> pool = high ? state.RecruitHighPool : state.RecruitLowPool;
			state.RecruitGuided.TryGetValue(req.Str("tiro"), out int[] guided);
			JsonArray rwd = new JsonArray();
			for (int i = 0; i < times; i++)
			{
				int[] entry = i == 0 && guided != null ? guided : pool[role.RecruitDrawn[high ? 1 : 0]++ % pool.Count];
				rwd.Add(Rewards.Give(role, entry[0], entry[1]));
			}
			JsonObject reply = req.Reply(1);
			reply["rwd"] = rwd;
			reply["exRwd"] = new JsonArray(Rewards.Give(role, 1, (high ? 1000 : 100) * times));
			return reply;
		}

		static int Now(State state)
		{
			return (int)new DateTimeOffset(state.Now).ToUnixTimeSeconds();
		}

		static int SecondsLeft(State state, int readyAt)
		{
			return Math.Max(0, readyAt - Now(state));
		}
	}

	public sealed partial class State
	{
		// Recruit terms: free low draws a day, cooldowns after a free draw (seconds), the prices of one
		// and of ten draws (low in silver, high in diamonds), and the pools the draws take their
		// entries from in turn (item or hero id, count).
		public int RecruitFreeTotal = 5;
		public int RecruitLowCooldown = 600;
		public int RecruitHighCooldown = 86400;
		public int[] RecruitLowPrice = { 1000, 9000 };
		public int[] RecruitHighPrice = { 100, 900 };
		public List<int[]> RecruitLowPool = new List<int[]>
		{
			new[] { 3001, 5 }, new[] { 3005, 5 }, new[] { 101, 2 }, new[] { 3009, 5 }, new[] { 3012, 5 }
		};
		public List<int[]> RecruitHighPool = new List<int[]>
		{
			new[] { 1009, 1 }, new[] { 3001, 10 }, new[] { 1012, 1 }, new[] { 3005, 10 }, new[] { 1001, 1 }
		};
		// The guide's draws by the step they carry: the low one gives 张宝, the high one 张机, both of
		// whom its stage-4 battle places (TFGuideManager.GuideClickGoCombatButton4, "4-2.0").
		public Dictionary<string, int[]> RecruitGuided = new Dictionary<string, int[]>
		{
			["4-1.0"] = new[] { 1023, 1 }, ["4-2.0"] = new[] { 1030, 1 }
		};
	}

	public sealed partial class Role
	{
		/// <summary>Free low draws left today.</summary>
		public int RecruitFree = 5;
		/// <summary>When (Unix seconds) the low and the high cooldown end.</summary>
		public int RecruitLowReady;
		public int RecruitHighReady;
		/// <summary>Low and high pool entries drawn so far (the next draw's place in its pool).</summary>
		public readonly int[] RecruitDrawn = new int[2];
	}
}
