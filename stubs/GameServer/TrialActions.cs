// Stand-in for the game's server: the hero trial. A trial is open on the weekdays its Extra_reward
// rows name (open_time) and may be played play_num times a day.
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
		}

		// kq1..4: the trial is open today (1) or not (0); cs1..4: attempts left today.
		static JsonObject Trials(Request req)
		{
			Role role = req.Role;
			if (role == null)
			{
				return req.Reply(-1);
			}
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
