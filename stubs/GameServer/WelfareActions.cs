// Stand-in for the game's server: the seven-day gifts (table SevenDayAndFirstPay 1-7) and the online rewards (table
// Zxjl_award, each due after its time in minutes online, claimed in turn).
// The stand-in picks: a role's online time runs on the server's clock from the role's making, and what a claim does not
// spend goes on toward the next reward; the seven-day day is the role's login days (Deeds.cs), up to 7.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class WelfareActions
	{
		public static void Register(Dictionary<string, Handler> handlers)
		{
			handlers["act_2045"] = SevenDay;
			handlers["act_2046"] = ClaimSevenDay;
			handlers["act_2030"] = Online;
			handlers["act_2031"] = ClaimOnline;
		}

		// day: the role's day of the seven; rec the days claimed ("1_2").
		static JsonObject SevenDay(Request req)
		{
			Role role = req.Role;
			JsonObject reply = req.Reply(1);
			reply["day"] = role.SevenDay;
			reply["rec"] = string.Join("_", role.SevenDaysClaimed);
			return reply;
		}

		// 1 claimed (rwd); 2 no gift (no day, or past the seventh), 3 today's is claimed.
		static JsonObject ClaimSevenDay(Request req)
		{
			Role role = req.Role;
			var row = Tables.Find("SevenDayAndFirstPay", "id", role.SevenDay);
			if (role.SevenDay < 1 || role.SevenDay > 7 || row == null)
			{
				return req.Reply(2);
			}
			if (role.SevenDaysClaimed.Contains(role.SevenDay))
			{
				return req.Reply(3);
			}
			role.SevenDaysClaimed.Add(role.SevenDay);
			JsonObject reply = req.Reply(1);
			reply["rwd"] = Rewards.GiveCell(role, row["reward"], 1);
			return reply;
		}

		static JsonObject Online(Request req)
		{
			return WithOnline(req.State, req.Role, req.Reply(1));
		}

		// 1 claimed (rwd, and the next reward in cur); 2 already claimed, 3 an earlier one is not claimed, 4 not online long enough.
		static JsonObject ClaimOnline(Request req)
		{
			Role role = req.Role;
			int id = req.Int("id");
			if (id < role.OnlineRewardId)
			{
				return req.Reply(2);
			}
			if (id > role.OnlineRewardId)
			{
				return req.Reply(3);
			}
			var row = Tables.Find("Zxjl_award", "id", id);
			int due = int.Parse(row["time"]) * 60;
			int online = OnlineSeconds(req.State, role);
			if (online < due)
			{
				return req.Reply(4);
			}
			role.OnlineSeconds = online - due;
			role.OnlineSince = req.State.Now;
			role.OnlineRewardId++;
			JsonObject reply = WithOnline(req.State, role, req.Reply(1));
			reply["rwd"] = Rewards.GiveCell(role, row["reward"], 1);
			return reply;
		}

		// cur: the reward to claim next (id; past the last one when all are claimed), recAb 1 when it is due, and the
		// seconds online counted toward it (time).
		static JsonObject WithOnline(State state, Role role, JsonObject reply)
		{
			var row = Tables.Find("Zxjl_award", "id", role.OnlineRewardId);
			int online = OnlineSeconds(state, role);
			bool due = row != null && online >= int.Parse(row["time"]) * 60;
			reply["cur"] = new JsonObject { ["id"] = role.OnlineRewardId, ["recAb"] = due ? 1 : 0, ["time"] = online };
			return reply;
		}

		static int OnlineSeconds(State state, Role role)
		{
			return role.OnlineSeconds + (int)(state.Now - role.OnlineSince).TotalSeconds;
		}
	}

	public sealed partial class Role
	{
		/// <summary>Seven-day gifts: the role's day of the seven (its login days, up to 7), and the days claimed.</summary>
		public int SevenDay
		{
			get { return Math.Min(LoginDays, 7); }
		}
		public readonly List<int> SevenDaysClaimed = new List<int>();

		/// <summary>Online rewards: the one to claim next (Zxjl_award id), and the seconds online toward it: OnlineSeconds, then the clock since OnlineSince.</summary>
		public int OnlineRewardId = 1;
		public int OnlineSeconds;
		public DateTime OnlineSince;
	}
}
