// Stand-in for the game's server: the master's artifact (its weapon): strengthening, feeding
// equipment shards for its star, and the product that raises its colour. Costs come from the tables:
// a strengthen the WeaponUpLevel row of the weapon's level (up_item_id x up_item_num, up to the
// table's last level), a star the fed shards' Equip_chip add_exp against the WeaponStar row of the
// weapon's star (stone_num, up to the table's last star), a product the WeaponColor row of its colour
// (prop1..4 x num1..4, up to the table's last colour). Picked here: a strengthen always succeeds; the
// role holds no protection charms (bhf 0).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class ArtifactActions
	{
		public static void Register(Dictionary<string, Handler> handlers)
		{
			handlers["act_9040"] = req => WithMaster(req, role => 1, Crystals);
			handlers["act_9041"] = req => WithMaster(req, Strengthen, Crystals);
			handlers["act_9042"] = req => WithMaster(req, role => 1, Shards);
			handlers["act_9043"] = req => WithMaster(req, role => Feed(role, req.Body["eqLt"] as JsonObject), Shards);
			handlers["act_9044"] = req => WithMaster(req, role => 1, ProductItems);
			handlers["act_9045"] = req => WithMaster(req, Product, ProductItems);
		}

		// Applies the change for the request's unlocked master and answers the weapon and the keys of
		// its panel.
		static JsonObject WithMaster(Request req, Func<Role, int> change, Action<Role, JsonObject> panel)
		{
			return MasterActions.WithMaster(req, (role, master) => change(role), (role, master, reply) =>
			{
				reply["weapon"] = MasterActions.WeaponBlock(role);
				panel(role, reply);
			});
		}

		// qhsj: strengthening crystals, bhf: protection charms, upSuc: the strengthen took.
		static void Crystals(Role role, JsonObject reply)
		{
			reply["qhsj"] = role.Count(int.Parse(LevelRow(0)["up_item_id"]));
			reply["bhf"] = 0;
			reply["upSuc"] = 1;
		}

		// 1 a level up; 4 too few crystals, 5 at the table's last level.
		static int Strengthen(Role role)
		{
			var row = LevelRow(role.WeaponLevel);
			if (LevelRow(role.WeaponLevel + 1) == null)
			{
				return 5;
			}
			if (!role.Spend(int.Parse(row["up_item_id"]), int.Parse(row["up_item_num"])))
			{
				return 4;
			}
			role.WeaponLevel++;
			return 1;
		}

		// zb: the equipment shards the role has, as backpack entries; star and starExp the weapon's.
		static void Shards(Role role, JsonObject reply)
		{
			JsonArray shards = new JsonArray();
			foreach (var row in Tables.Rows("Equip_chip"))
			{
				int id = int.Parse(row["id"]), count = role.Count(id);
				if (count > 0)
				{
					shards.Add(new JsonObject { ["gdId"] = id, ["type"] = int.Parse(row["type"]), ["seq"] = id, ["lv"] = 1, ["num"] = count, ["exp"] = 0, ["st"] = 0 });
				}
			}
			reply["star"] = role.WeaponStar;
			reply["starExp"] = role.WeaponStarExp;
			reply["zb"] = shards;
		}

		// 1 the shards fed (eqLt: shard id to count); 3 at the table's last star, 4 too few shards.
		static int Feed(Role role, JsonObject fed)
		{
			if (StarRow(role, role.WeaponStar + 1) == null)
			{
				return 3;
			}
			foreach (var entry in fed ?? new JsonObject())
			{
				var row = Tables.Find("Equip_chip", "id", entry.Key);
				if (row == null || role.Count(int.Parse(entry.Key)) < (int)entry.Value)
				{
					return 4;
				}
			}
			foreach (var entry in fed)
			{
				role.Spend(int.Parse(entry.Key), (int)entry.Value);
				role.WeaponStarExp += int.Parse(Tables.Find("Equip_chip", "id", entry.Key)["add_exp"]) * (int)entry.Value;
			}
			for (var row = StarRow(role, role.WeaponStar); StarRow(role, role.WeaponStar + 1) != null && role.WeaponStarExp >= int.Parse(row["stone_num"]); row = StarRow(role, role.WeaponStar))
			{
				role.WeaponStarExp -= int.Parse(row["stone_num"]);
				role.WeaponStar++;
			}
			return 1;
		}

		// dj1..dj4: how many the role has of the four items the weapon's colour asks for.
		static void ProductItems(Role role, JsonObject reply)
		{
			var row = ColorRow(role, role.WeaponColor);
			for (int i = 1; i <= 4; i++)
			{
				reply["dj" + i] = role.Count(int.Parse(row["prop" + i]));
			}
		}

		// 1 a colour up, the four items spent; 3 at the table's last colour, 4 too few items.
		static int Product(Role role)
		{
			var row = ColorRow(role, role.WeaponColor);
			if (ColorRow(role, role.WeaponColor + 1) == null)
			{
				return 3;
			}
			for (int i = 1; i <= 4; i++)
			{
				if (role.Count(int.Parse(row["prop" + i])) < int.Parse(row["num" + i]))
				{
					return 4;
				}
			}
			for (int i = 1; i <= 4; i++)
			{
				role.Spend(int.Parse(row["prop" + i]), int.Parse(row["num" + i]));
			}
			role.WeaponColor++;
			return 1;
		}

		static Dictionary<string, string> LevelRow(int level)
		{
			return Tables.Find("WeaponUpLevel", "level", level);
		}

		static Dictionary<string, string> StarRow(Role role, int star)
		{
			return Tables.Rows("WeaponStar").Find(r => r["weapon_id"] == role.WeaponId.ToString() && r["star"] == star.ToString());
		}

		static Dictionary<string, string> ColorRow(Role role, int color)
		{
			return Tables.Rows("WeaponColor").Find(r => r["weapon_id"] == role.WeaponId.ToString() && r["color"] == color.ToString());
		}
	}
}
