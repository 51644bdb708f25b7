// Stand-in for the game's server: the shop (buy goods of the Shop table with their currency) and spot gold (turn a
// free use or diamonds into coins, within the day's limits). Where it must pick: goods with a VIP level sell at their
// VIP price to roles of that VIP level, as the client shows them; a spot gold use never multiplies its coins (bs 1);
// a good of item_type 91 is a wing (MasterWings wingId at the row's color), each one bought joining the role's wings.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class ShopActions
	{
		public static void Register(Dictionary<string, Handler> handlers)
		{
			handlers["act_2015"] = Buy;
			handlers["act_2012"] = SpotGold;
			handlers["act_2013"] = SpotGoldUse;
		}

		// Buy num of the Shop row id: 1 bought, 2 no such goods, 10 too few coins, 11 too few diamonds, 14 VIP level too low.
		static JsonObject Buy(Request req)
		{
			Role role = req.Role;
			var goods = Tables.Find("Shop", "id", req.Int("id"));
			int num = req.Int("num");
			if (goods == null || num <= 0)
			{
				return req.Reply(2);
			}
			int vipLevel = int.Parse(goods["vip_level"]);
			if (vipLevel > role.VipLevel)
			{
				return req.Reply(14);
			}
			int cost = int.Parse(goods[vipLevel > 0 ? "vip_gold" : "gold"]) * num;
			bool coins = goods["cost_type"] == "1";
			if ((coins ? role.Coins : role.Diamonds) < cost)
			{
				return req.Reply(coins ? 10 : 11);
			}
			if (coins)
			{
				role.Coins -= cost;
			}
			else
			{
				role.Diamonds -= cost;
			}
			if (goods["item_type"] == "91")
			{
				role.AddWings(int.Parse(goods["item_id"]), int.Parse(goods["color"]), num);
			}
			else
			{
				Rewards.Give(role, int.Parse(goods["item_id"]), num);
			}
			return req.Reply(1);
		}

		// The spot gold terms (XHHelpPareJsonData.ParseSpotGoldData): show {ptdj, ptLimit, gjdj, gjLimit, cost, exp, expMax}.
		static JsonObject SpotGold(Request req)
		{
			return WithTerms(req, req.Reply(1));
		}

		// Type 1 a free use, type 2 a use for diamonds: 1 done (add {coinAdd, bs}), 2 no uses left, 11 too few diamonds.
		static JsonObject SpotGoldUse(Request req)
		{
			Role role = req.Role;
			State state = req.State;
			bool paid = req.Int("type") == 2;
			if (paid ? role.SpotGoldPaid >= state.SpotGoldPaidLimit : role.SpotGoldFree >= state.SpotGoldFreeLimit)
			{
				return WithTerms(req, req.Reply(2));
			}
			if (paid && role.Diamonds < state.SpotGoldCost)
			{
				return WithTerms(req, req.Reply(11));
			}
			int coins = paid ? state.SpotGoldPaidCoins : state.SpotGoldFreeCoins;
			if (paid)
			{
				role.Diamonds -= state.SpotGoldCost;
				role.SpotGoldPaid++;
			}
			else
			{
				role.SpotGoldFree++;
			}
			role.Coins += coins;
			role.Did(Deed.SpotGold);
			JsonObject reply = WithTerms(req, req.Reply(1));
			reply["add"] = new JsonObject { ["coinAdd"] = coins, ["bs"] = 1 };
			return reply;
		}

		static JsonObject WithTerms(Request req, JsonObject reply)
		{
			State state = req.State;
			reply["show"] = new JsonObject
			{
				["ptdj"] = req.Role.SpotGoldFree, ["ptLimit"] = state.SpotGoldFreeLimit,
				["gjdj"] = req.Role.SpotGoldPaid, ["gjLimit"] = state.SpotGoldPaidLimit,
				["cost"] = state.SpotGoldCost, ["exp"] = 0, ["expMax"] = 100
			};
			return reply;
		}
	}

	public sealed partial class State
	{
		// Spot gold terms (act_2012/act_2013): free and paid uses a day, diamonds a paid use costs, coins each use gives.
		public int SpotGoldFreeLimit = 5;
		public int SpotGoldPaidLimit = 10;
		public int SpotGoldCost = 20;
		public int SpotGoldFreeCoins = 500;
		public int SpotGoldPaidCoins = 2000;
	}

	public sealed partial class Role
	{
		/// <summary>Spot gold uses made today, free and paid (act_2013).</summary>
		public int SpotGoldFree;
		public int SpotGoldPaid;
	}
}
