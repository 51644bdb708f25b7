// Stand-in for the game's server: the treasure fall (its slots and potions, pick a fruit, ten picks, ripen with a potion).
// The drops are the rows of table Ggld_award; the prices Init_info 36-38 (an unripe fruit of slot 1-3) and 39 (ten
// picks); the potions are the backpack's items 106-108.
// The stand-in picks: slots 1-3 ripen on the server's clock, slot n again n hours after a pick; a ripe fruit of slot n
// picked leaves a fruit in slot n + 3, which ripens only by its potion (as the client's text says); a fruit of slots 1-3
// drops from box_type 1, a fruit ripened by a potion (slots 4-6 count them) from box_type 2, the row of its box by the
// count of drops so far; every drop counts down bccs, and at 0 it also drops box_type 3 and bccs starts again from 10.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class ArtifactFallActions
	{
		const int GuaranteedEvery = 10;

		public static void Register(Dictionary<string, Handler> handlers)
		{
			handlers["act_4100"] = Show;
			handlers["act_4101"] = Pick;
			handlers["act_4102"] = PickTen;
			handlers["act_4105"] = Ripen;
		}

		static JsonObject Show(Request req)
		{
			return WithFall(req.State, req.Role, req.Reply(1));
		}

		// ff 0 a ripe fruit (free), 1 an unripe one (its price in ingots); pos the slot 1-3. 1 picked (rwd [[…]]);
		// 2 not ripe, 3 no such slot, 11 too few ingots.
		static JsonObject Pick(Request req)
		{
			Role role = req.Role;
			int pos = req.Int("pos");
			if (pos < 1 || pos > 3)
			{
				return req.Reply(3);
			}
			int price = 0;
			if (req.Int("ff") == 1)
			{
				price = Price(35 + pos);
			}
			else if (SecondsToRipe(req.State, role, pos) > 0)
			{
				return req.Reply(2);
			}
			if (role.Diamonds < price)
			{
				return req.Reply(11);
			}
			role.Diamonds -= price;
			role.FallRipeAt[pos - 1] = req.State.Now.AddHours(pos);
			if (req.Int("ff") != 1)
			{
				role.FallFruits[pos - 1]++;
			}
			return WithFall(req.State, role, req.Reply(1), new JsonArray { Drop(role, 1) });
		}

		// Ten paid picks of slot 3 (ff 1, pos 3) for Init_info 39's ingots: 1 (rwd, ten lists); 3 no such slot, 11 too few ingots.
		static JsonObject PickTen(Request req)
		{
			Role role = req.Role;
			if (req.Int("ff") != 1 || req.Int("pos") != 3)
			{
				return req.Reply(3);
			}
			int price = Price(39);
			if (role.Diamonds < price)
			{
				return req.Reply(11);
			}
			role.Diamonds -= price;
			JsonArray drops = new JsonArray();
			for (int i = 0; i < 10; i++)
			{
				drops.Add(Drop(role, 1));
			}
			return WithFall(req.State, role, req.Reply(1), drops);
		}

		// A potion (type 1-3: item 105 + type) ripens a fruit of slot type + 3 and picks it: 1 (rwd, one flat list; empty
		// when that slot has none, the potion kept); 2 no such potion.
		static JsonObject Ripen(Request req)
		{
			Role role = req.Role;
			int type = req.Int("type");
			if (type < 1 || type > 3)
			{
				return req.Reply(-1);
			}
			role.Items.TryGetValue(105 + type, out int potions);
			if (potions <= 0)
			{
				return req.Reply(2);
			}
			JsonArray drop = new JsonArray();
			if (role.FallFruits[type - 1] > 0)
			{
				role.Items[105 + type] = potions - 1;
				role.FallFruits[type - 1]--;
				drop = Drop(role, 2);
			}
			return WithFall(req.State, role, req.Reply(1), drop);
		}

		// One pick's drop: a row of the box by the count of drops, and box 3's as well when the guaranteed count runs out.
		static JsonArray Drop(Role role, int box)
		{
			JsonArray rwd = new JsonArray();
			var rows = Tables.Rows("Ggld_award").FindAll(r => r["box_type"] == box.ToString());
			foreach (JsonNode item in Rewards.GiveCell(role, rows[role.FallPicks++ % rows.Count]["reward"], 1))
			{
				rwd.Add(item.DeepClone());
			}
			if (--role.FallGuaranteed <= 0)
			{
				role.FallGuaranteed = GuaranteedEvery;
				foreach (JsonNode item in Rewards.GiveCell(role, Tables.Find("Ggld_award", "box_type", 3)["reward"], 1))
				{
					rwd.Add(item.DeepClone());
				}
			}
			return rwd;
		}

		// ggld: slots 1-3's seconds to ripe, slots 4-6's fruits; props: potions 106-108 (mscsj, yscsj, jscsj) and the picks
		// left to the guaranteed drop (bccs); rwd when given.
		static JsonObject WithFall(State state, Role role, JsonObject reply, JsonArray rwd = null)
		{
			JsonArray slots = new JsonArray();
			for (int pos = 1; pos <= 3; pos++)
			{
				slots.Add(SecondsToRipe(state, role, pos));
			}
			foreach (int fruits in role.FallFruits)
			{
				slots.Add(fruits);
			}
			role.Items.TryGetValue(106, out int first);
			role.Items.TryGetValue(107, out int second);
			role.Items.TryGetValue(108, out int third);
			reply["ggld"] = slots;
			reply["props"] = new JsonObject { ["mscsj"] = first, ["yscsj"] = second, ["jscsj"] = third, ["bccs"] = role.FallGuaranteed };
			if (rwd != null)
			{
				reply["rwd"] = rwd;
			}
			return reply;
		}

		static int SecondsToRipe(State state, Role role, int pos)
		{
			return Math.Max(0, (int)Math.Ceiling((role.FallRipeAt[pos - 1] - state.Now).TotalSeconds));
		}

		static int Price(int initInfoId)
		{
			return int.Parse(Tables.Find("Init_info", "id", initInfoId)["value"]);
		}
	}

	public sealed partial class Role
	{
		/// <summary>Treasure fall: when slots 1-3 ripen, the fruits of slots 4-6, the drops so far, the picks left to the guaranteed drop.</summary>
		public readonly DateTime[] FallRipeAt = { DateTime.MinValue, DateTime.MinValue, DateTime.MinValue };
		public readonly int[] FallFruits = new int[3];
		public int FallPicks;
		public int FallGuaranteed = 10;
	}
}
