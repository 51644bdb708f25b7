// Stand-in for the game's server: the activities panel (open activities; the reward activities of table Huodong, each
// loaded by its action_id and claimed by action_id + 1; the level rewards of Huodong_level_rwd; the growth funds of
// Huodong_growth_fund and Huodong_growth_get_fund; the lucky cat).
// Where no table names it, the stand-in picks: an activity's progress is what the role did (Progress: ingots paid or
// spent in all or today, login days), and a daily one's rows are claimed again the next day; every activity runs the
// month of State.Today; a fund costs the ingots its desc_one names and pays out by level (day -1); the lucky cat gives
// CatPulls pulls of CatCost ingots, each paying back twice its cost; no bun (id 0).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class ActivityActions
	{
		/// <summary>The activities' tabs (act_4010 actLt), by the client's activity ids.</summary>
		public static readonly int[] Open = { 100, 101, 102, 103, 104, 105, 106, 108 };
		const int LoginType = 104, LevelType = 108, FundType = 106;
		const int CatCost = 20, CatPulls = 3;
		// What an activity counts: ingots paid (100 in all, 102 today) or spent (101 in all, 103 today).
		static readonly Dictionary<int, (Deed Deed, bool Today)> Counts = new Dictionary<int, (Deed, bool)>
		{
			[100] = (Deed.Paid, false), [101] = (Deed.Spent, false), [102] = (Deed.Paid, true), [103] = (Deed.Spent, true)
		};

		public static void Register(Dictionary<string, Handler> handlers)
		{
			handlers["act_4010"] = List;
			foreach (var row in Tables.Rows("Huodong"))
			{
				int type = int.Parse(row["type"]);
				handlers["act_" + row["action_id"]] = req => Activity(req, type);
				handlers["act_" + (int.Parse(row["action_id"]) + 1)] = req => Claim(req, type);
			}
			handlers["act_4020"] = Levels;
			handlers["act_4021"] = ClaimLevel;
			handlers["act_4015"] = Funds;
			handlers["act_4016"] = BuyFund;
			handlers["act_4017"] = ClaimFund;
			handlers["act_4055"] = Cat;
			handlers["act_4056"] = PullCat;
		}

		static JsonObject List(Request req)
		{
			JsonObject reply = req.Reply(1);
			JsonArray open = new JsonArray();
			foreach (int id in Open)
			{
				open.Add(id);
			}
			reply["actLt"] = open;
			reply["id"] = 0;
			return reply;
		}

		// lt: each row's id, hNum (the role's progress) and rec (0 not reached, 2 to claim, 1 claimed; the login
		// activity's recAb: 1 to claim, 2 claimed); the activity's start, end and seconds left (sysj).
		static JsonObject Activity(Request req, int type)
		{
			Role role = req.Role;
			int progress = Progress(role, type);
			JsonArray rows = new JsonArray();
			foreach (var row in Tables.Rows("Huodong").FindAll(r => r["type"] == type.ToString()))
			{
				int id = int.Parse(row["activity_id"]);
				bool claimed = role.ActivityClaims.Contains((type, id));
				bool reached = progress >= int.Parse(row["condition"]);
				if (type == LoginType)
				{
					rows.Add(new JsonObject { ["id"] = id, ["recAb"] = claimed ? 2 : reached ? 1 : 0 });
				}
				else
				{
					rows.Add(new JsonObject { ["id"] = id, ["hNum"] = progress, ["rec"] = claimed ? 1 : reached ? 2 : 0 });
				}
			}
			JsonObject reply = WithTime(req, req.Reply(1));
			reply["lt"] = rows;
			return reply;
		}

		// 1 claimed (rwd); 2 not reached, 4 already claimed.
		static JsonObject Claim(Request req, int type)
		{
			Role role = req.Role;
			int id = req.Int("id");
			var row = Tables.Rows("Huodong").Find(r => r["type"] == type.ToString() && r["activity_id"] == id.ToString());
			if (row == null)
			{
				return req.Reply(-1);
			}
			return Claimed(req, type, id, Progress(role, type) >= int.Parse(row["condition"]), row["reward"]);
		}

		static int Progress(Role role, int type)
		{
			return type == LoginType ? role.LoginDays : role.Done(Counts[type].Deed, Counts[type].Today);
		}

		/// <summary>Whether the activity counts the day only.</summary>
		public static bool Daily(int type)
		{
			return Counts.TryGetValue(type, out var count) && count.Today;
		}

		// rec: the level rewards claimed.
		static JsonObject Levels(Request req)
		{
			Role role = req.Role;
			JsonArray claimed = new JsonArray();
			foreach (var claim in role.ActivityClaims)
			{
				if (claim.Type == LevelType)
				{
					claimed.Add(claim.Id);
				}
			}
			JsonObject reply = req.Reply(1);
			reply["rec"] = claimed;
			return reply;
		}

		// 1 claimed (rwd); 2 the role's level is below the row's, 4 already claimed.
		static JsonObject ClaimLevel(Request req)
		{
			Role role = req.Role;
			var row = Tables.Find("Huodong_level_rwd", "activity_id", req.Int("id"));
			if (row == null)
			{
				return req.Reply(-1);
			}
			return Claimed(req, LevelType, req.Int("id"), role.Level >= int.Parse(row["level"]), row["reward"]);
		}

		static JsonObject Claimed(Request req, int type, int id, bool reached, string reward)
		{
			Role role = req.Role;
			if (role.ActivityClaims.Contains((type, id)))
			{
				return req.Reply(4);
			}
			if (!reached)
			{
				return req.Reply(2);
			}
			role.ActivityClaims.Add((type, id));
			JsonObject reply = req.Reply(1);
			reply["rwd"] = Rewards.GiveCell(role, reward, 1);
			return reply;
		}

		// gfLt: each fund by its id: buyFlag (1 bought), day (-1: pays out by level), recLt (its rows claimed), quest.
		static JsonObject Funds(Request req)
		{
			Role role = req.Role;
			JsonObject funds = new JsonObject();
			foreach (var fund in Tables.Rows("Huodong_growth_fund"))
			{
				JsonArray claimed = new JsonArray();
				foreach (var row in FundRows(fund["fund_id"]))
				{
					if (role.ActivityClaims.Contains((FundType, int.Parse(row["id"]))))
					{
						claimed.Add(int.Parse(row["id"]));
					}
				}
				bool bought = role.FundsBought.Contains(int.Parse(fund["fund_id"]));
				funds[fund["fund_id"]] = new JsonObject { ["day"] = -1, ["recLt"] = claimed, ["quest"] = 0, ["buyFlag"] = bought ? 1 : 0 };
			}
			JsonObject reply = req.Reply(1);
			reply["gfLt"] = funds;
			return reply;
		}

		// 1 bought; 2 the fund before it (pre_id) is not bought and fully claimed, 3 already bought, 11 too few ingots.
		static JsonObject BuyFund(Request req)
		{
			Role role = req.Role;
			var fund = Tables.Find("Huodong_growth_fund", "fund_id", req.Int("id"));
			if (fund == null)
			{
				return req.Reply(-1);
			}
			int id = int.Parse(fund["fund_id"]);
			if (role.FundsBought.Contains(id))
			{
				return req.Reply(3);
			}
			if (fund["pre_id"] != "0" && (!role.FundsBought.Contains(int.Parse(fund["pre_id"])) || FundRows(fund["pre_id"]).Exists(r => !role.ActivityClaims.Contains((FundType, int.Parse(r["id"]))))))
			{
				return req.Reply(2);
			}
			int price = int.Parse(fund["desc_one"].Substring(0, fund["desc_one"].IndexOf("元宝")));
			if (role.Diamonds < price)
			{
				return req.Reply(11);
			}
			role.Diamonds -= price;
			role.FundsBought.Add(id);
			return req.Reply(1);
		}

		// 1 paid out (rwd: the row's ingots); 2 the fund is not bought, 3 already claimed, 4 the role's level is too low.
		static JsonObject ClaimFund(Request req)
		{
			Role role = req.Role;
			var row = Tables.Find("Huodong_growth_get_fund", "id", req.Int("id"));
			if (row == null)
			{
				return req.Reply(-1);
			}
			int id = int.Parse(row["id"]);
			if (!role.FundsBought.Contains(int.Parse(row["fund_id"])))
			{
				return req.Reply(2);
			}
			if (role.ActivityClaims.Contains((FundType, id)))
			{
				return req.Reply(3);
			}
			if (role.Level < int.Parse(row["get_level"]))
			{
				return req.Reply(4);
			}
			role.ActivityClaims.Add((FundType, id));
			JsonObject reply = req.Reply(1);
			reply["rwd"] = new JsonArray { Rewards.Give(role, 2, int.Parse(row["get_yuanbao"])) };
			return reply;
		}

		static List<Dictionary<string, string>> FundRows(string fundId)
		{
			return Tables.Rows("Huodong_growth_get_fund").FindAll(r => r["fund_id"] == fundId);
		}

		// lt: the cat while it has pulls left (id, cost, sycs left, zcs in all); its start, end and seconds left.
		static JsonObject Cat(Request req)
		{
			return WithTime(req, WithCat(req.Role, req.Reply(1)));
		}

		// 1 pulled (yb: the ingots won); 3 no pulls left, 11 too few ingots.
		static JsonObject PullCat(Request req)
		{
			Role role = req.Role;
			if (role.CatPulls >= CatPulls)
			{
				return req.Reply(3);
			}
			if (role.Diamonds < CatCost)
			{
				return req.Reply(11);
			}
			role.CatPulls++;
			role.Diamonds -= CatCost;
			role.Diamonds += CatCost * 2;
			JsonObject reply = WithCat(role, req.Reply(1));
			reply["yb"] = CatCost * 2;
			return reply;
		}

		static JsonObject WithCat(Role role, JsonObject reply)
		{
			JsonArray cat = new JsonArray();
			if (role.CatPulls < CatPulls)
			{
				cat.Add(new JsonObject { ["id"] = 1, ["cost"] = CatCost, ["sycs"] = CatPulls - role.CatPulls, ["zcs"] = CatPulls });
			}
			reply["lt"] = cat;
			return reply;
		}

		// An activity runs the month of State.Today: start, end ("yyyy-MM-dd HH:mm:ss") and the seconds left (sysj).
		static JsonObject WithTime(Request req, JsonObject reply)
		{
			DateTime now = req.State.Now;
			DateTime start = new DateTime(now.Year, now.Month, 1);
			DateTime end = start.AddMonths(1).AddSeconds(-1);
			reply["start"] = start.ToString("yyyy-MM-dd HH:mm:ss");
			reply["end"] = end.ToString("yyyy-MM-dd HH:mm:ss");
			reply["sysj"] = (int)(end - now).TotalSeconds;
			return reply;
		}
	}

	public sealed partial class Role
	{
		/// <summary>Activities: rows claimed (activity id, row id), funds bought, lucky cat pulls.</summary>
		public readonly HashSet<(int Type, int Id)> ActivityClaims = new HashSet<(int Type, int Id)>();
		public readonly HashSet<int> FundsBought = new HashSet<int>();
		public int CatPulls;
	}
}
