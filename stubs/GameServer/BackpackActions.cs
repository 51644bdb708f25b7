// Stand-in for the game's server: the backpack (list the items, sell an item for its price, open a box for the rewards
// its Gift row names). Where it must pick: a sale pays the item's table price for each one sold.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class BackpackActions
	{
		public static void Register(Dictionary<string, Handler> handlers)
		{
			handlers["act_5001"] = List;
			handlers["act_5002"] = Sell;
			handlers["act_5003"] = OpenBox;
		}

		// The backpack (XHParsJsonData.ParseBackpackData): pack [{gdId, type, seq, lv, num, exp, st}].
		static JsonObject List(Request req)
		{
			JsonArray pack = new JsonArray();
			foreach (KeyValuePair<int, int> item in req.Role.Items)
			{
				pack.Add(new JsonObject
				{
					["gdId"] = item.Key, ["type"] = Rewards.ItemType(item.Key), ["seq"] = item.Key,
					["lv"] = 0, ["num"] = item.Value, ["exp"] = 0, ["st"] = 0
				});
			}
			JsonObject reply = req.Reply(1);
			reply["pack"] = pack;
			return reply;
		}

		// Sell num of item id: 1 sold (coins in "b"), 3 not that many owned.
		static JsonObject Sell(Request req)
		{
			Role role = req.Role;
			int id = req.Int("id");
			int num = req.Int("num");
			if (num <= 0 || !Take(role, id, num))
			{
				return req.Reply(3);
			}
			role.Coins += int.Parse(Rewards.ItemRow(id)["price"]) * num;
			return req.Reply(1);
		}

		// Open num boxes giftId: 1 opened (rwd: what the Gift row's reward names), 2 no such box, 3 not that many owned.
		static JsonObject OpenBox(Request req)
		{
			Role role = req.Role;
			int id = req.Int("giftId");
			int num = req.Int("num");
			var gift = Tables.Find("Gift", "id", id);
			if (gift == null)
			{
				return req.Reply(2);
			}
			if (num <= 0 || !Take(role, id, num))
			{
				return req.Reply(3);
			}
			JsonObject reply = req.Reply(1);
			reply["rwd"] = Rewards.GiveCell(role, gift["reward"], num);
			return reply;
		}

		/// <summary>Takes num of the item from the backpack; false, taking none, when fewer are owned.</summary>
		public static bool Take(Role role, int id, int num)
		{
			role.Items.TryGetValue(id, out int count);
			if (count < num)
			{
				return false;
			}
			if (count == num)
			{
				role.Items.Remove(id);
			}
			else
			{
				role.Items[id] = count - num;
			}
			return true;
		}
	}
}
