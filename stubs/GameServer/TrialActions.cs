// Stand-in for the game's server: the hero trial. A trial is open on the weekdays its Extra_reward
// rows name (open_time) and may be played play_num times a day; a battle of a difficulty costs its
// row's stamina when it starts, its result takes an attempt and, won, gives the row's rewards as a
// map battle does (MapActions); its monsters are State.Spawns; each trial and difficulty keeps its own
// formation (the fbid and diff of act_12003, act_12004).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class TrialActions
	{
		public static void Register(Dictionary<string, Handler> handlers)
		{
			handlers["act_12001"] = Trials;
			handlers["act_12003"] = req => MapActions.HeroesToChoose(req, hero => hero.SlotIn(MapActions.FormationOf(req, "fbid")));
			handlers["act_12002"] = Battle;
			handlers["act_12004"] = req => MapActions.Formation(req, (hero, slot) => hero.Slots[MapActions.FormationOf(req, "fbid")] = slot);
			handlers["act_12005"] = Result;
		}

		// The Extra_reward row of a trial (fbid) and difficulty (diff), both 1-based.
		static Dictionary<string, string> Row(Request req)
		{
			return Tables.Rows("Extra_reward").Find(r => r["fuben_id"] == req.Int("fbid").ToString() && r["hard"] == req.Int("diff").ToString());
		}

		// A battle of the difficulty with the chosen heroes (hidLt, the master first).
		static JsonObject Battle(Request req)
		{
			var row = Row(req);
			if (row == null)
			{
				return req.Reply(-1);
			}
			req.Role.Stamina = Math.Max(0, req.Role.Stamina - int.Parse(row["cost"]));
			return MapActions.Fight(req, req.State.Spawns, 1);
		}

		// The battle's result from the monsters that got away (lostNum).
		static JsonObject Result(Request req)
		{
			var row = Row(req);
			if (row == null)
			{
				return req.Reply(-1);
			}
			int trial = req.Int("fbid");
			req.Role.TrialsPlayed.TryGetValue(trial, out int played);
			req.Role.TrialsPlayed[trial] = played + 1;
			return MapActions.Settle(req, MapActions.Star(req.Int("lostNum")), row["reward"], int.Parse(row["cost"]));
		}

		// kq1..4: the trial is open today (1) or not (0); cs1..4: attempts left today.
		static JsonObject Trials(Request req)
		{
			Role role = req.Role;
			JsonObject reply = req.Reply(1);
			for (int trial = 1; trial <= 4; trial++)
			{
				var row = Tables.Find("Extra_reward", "fuben_id", trial);
				bool open = Array.IndexOf(row["open_time"].Split('|'), req.State.Weekday.ToString()) >= 0;
				role.TrialsPlayed.TryGetValue(trial, out int played);
				reply["kq" + trial] = open ? 1 : 0;
				reply["cs" + trial] = int.Parse(row["play_num"]) - played;
			}
			return reply;
		}
	}

	public sealed partial class State
	{
		/// <summary>Today's weekday, 1 Monday .. 7 Sunday (the trials open by it).</summary>
		public int Weekday = (int)DateTime.Now.DayOfWeek == 0 ? 7 : (int)DateTime.Now.DayOfWeek;
	}

	public sealed partial class Role
	{
		/// <summary>Hero trials played today: trial (fuben_id) to times.</summary>
		public readonly Dictionary<int, int> TrialsPlayed = new Dictionary<int, int>();
	}
}
