// Stand-in for the game's server: the month's sign-in (show the month, sign today, make up a missed day with a make-up card).
// No table names the sign-in rewards, so the stand-in picks them (SignInRow): a cell a day of the month, and
// each sign takes the next cell, as the client fills them; the month and its days are the server's day's (State.Today),
// and a new day or month starts them again (Role.Enter).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class SignInActions
	{
		public static void Register(Dictionary<string, Handler> handlers)
		{
			handlers["act_2005"] = Show;
			handlers["act_2006"] = Sign;
			handlers["act_2007"] = MakeUp;
		}

		// days: the cell to sign today, or the last one signed once today is signed (recAb 2); mon the month,
		// daily the days of the month gone by (today too), bqk make-up cards, dc the month's days; the cells'
		// rewards (qdLt) when the client has none yet (first 1), each with the days it counts (day_num, "1_2_3").
		static JsonObject Show(Request req)
		{
			Role role = req.Role;
			DateTime today = req.State.Today;
			int dayCount = DateTime.DaysInMonth(today.Year, today.Month);
			JsonObject reply = req.Reply(1);
			reply["days"] = role.SignedDays + (role.SignedToday ? 0 : 1);
			reply["mon"] = today.Month;
			reply["daily"] = today.Day;
			reply["recAb"] = role.SignedToday ? 2 : 1;
			reply["bqk"] = role.MakeUpCards;
			reply["dc"] = dayCount;
			if (req.Int("first") == 1)
			{
				JsonArray rows = new JsonArray();
				for (int day = 1; day <= dayCount; day++)
				{
					SignInRow row = SignInRow.Of(day);
					rows.Add(new JsonObject { ["id"] = day, ["day_num"] = string.Join("_", Enumerable.Range(1, day)), ["item_type"] = row.Reward, ["vip_level"] = row.VipLevel, ["multiple"] = row.Multiple });
				}
				reply["qdLt"] = rows;
			}
			return reply;
		}

		// 1 signed (rwd); 2 already signed today.
		static JsonObject Sign(Request req)
		{
			Role role = req.Role;
			if (role.SignedToday)
			{
				return req.Reply(2);
			}
			role.SignedToday = true;
			return Signed(req);
		}

		// 1 made up (rwd); 2 no day to make up (today unsigned, or every day gone by signed), 3 no make-up card.
		static JsonObject MakeUp(Request req)
		{
			Role role = req.Role;
			if (!role.SignedToday || role.SignedDays >= req.State.Today.Day)
			{
				return req.Reply(2);
			}
			if (role.MakeUpCards <= 0)
			{
				return req.Reply(3);
			}
			role.MakeUpCards--;
			return Signed(req);
		}

		// Signs the next cell and gives its reward, times its multiple for a role of its VIP level.
		static JsonObject Signed(Request req)
		{
			Role role = req.Role;
			role.SignedDays++;
			SignInRow row = SignInRow.Of(role.SignedDays);
			JsonObject reply = req.Reply(1);
			reply["rwd"] = Rewards.GiveCell(role, row.Reward, row.VipLevel > 0 && role.VipLevel >= row.VipLevel ? row.Multiple : 1);
			return reply;
		}
	}

	/// <summary>A sign-in cell's reward: silver, on every other day an experience pill, every fifth day ingots doubled from VIP 2.</summary>
	public sealed class SignInRow
	{
		public string Reward;
		public int VipLevel;
		public int Multiple = 1;

		public static SignInRow Of(int day)
		{
			if (day % 5 == 0)
			{
				return new SignInRow { Reward = "1:2:2:20:0", VipLevel = 2, Multiple = 2 };
			}
			return new SignInRow { Reward = day % 2 == 1 ? "1:1:1:100:0" : "1:101:11:2:0" };
		}
	}

	public sealed partial class State
	{
		/// <summary>The server's day, its clock's date: the sign-in month and its days gone by.</summary>
		public DateTime Today
		{
			get { return Now.Date; }
		}
	}

	public sealed partial class Role
	{
		/// <summary>Sign-in: days signed this month, whether today is signed, make-up cards (bqk).</summary>
		public int SignedDays;
		public bool SignedToday;
		public int MakeUpCards;
	}
}
