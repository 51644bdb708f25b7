// Stand-in for the game's server: gives a role what a reward names and answers it in the "rwd" form
// the client reads ({id, type, num, zh}; type is the item's type in its table, 21 a hero; zh 1: a hero
// already owned, turned into its shards); id 4 is the master's experience (type 4), which raises the
// role's level as Majesty_exp says.
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class Rewards
	{
		// The tables that hold items, each with its "type" column.
		static readonly string[] itemTables = { "Item", "Equip", "Equip_chip", "HeroStone", "Gift" };

		/// <summary>Gives the role num of the item (1 silver, 2 ingots, a hero, else into the backpack) and returns its "rwd" entry.</summary>
		public static JsonObject Give(Role role, int id, int num)
		{
			var hero = Tables.Find("Hero", "id", id);
			if (hero != null)
			{
				return GiveHero(role, hero, num);
			}
			if (id == 1)
			{
				role.Coins += num;
			}
			else if (id == 2)
			{
				role.Diamonds += num;
			}
			else if (id == 4)
			{
				role.Exp += num;
				LevelUp("Majesty_exp", ref role.Level, ref role.Exp);
				return new JsonObject { ["id"] = id, ["type"] = 4, ["num"] = num, ["zh"] = 0 };
			}
			else
			{
				role.Items.TryGetValue(id, out int count);
				role.Items[id] = count + num;
			}
			return new JsonObject { ["id"] = id, ["type"] = ItemType(id), ["num"] = num, ["zh"] = 0 };
		}

		/// <summary>
		/// Gives times over what a table's reward cell names ("n:id:type:basic:arg|...", each basic + (level - 1) * arg,
		/// as the client shows it) and returns the "rwd" entries.
		/// </summary>
		public static JsonArray GiveCell(Role role, string cell, int times)
		{
			JsonArray rwd = new JsonArray();
			foreach (string reward in cell.Split('|'))
			{
				string[] part = reward.Split(':');
				int count = (int)(int.Parse(part[3]) + (role.Level - 1) * float.Parse(part[4], CultureInfo.InvariantCulture));
				rwd.Add(Give(role, int.Parse(part[1]), count * times));
			}
			return rwd;
		}

		/// <summary>
		/// Raises the level while the experience reaches what the level needs (the table's "exp" of
		/// the level) and the table has a next level; returns what the level reached needs.
		/// </summary>
		public static int LevelUp(string table, ref int level, ref int exp)
		{
			int need;
			while (exp >= (need = int.Parse(Tables.Find(table, "level", level)["exp"])) && Tables.Find(table, "level", level + 1) != null)
			{
				exp -= need;
				level++;
			}
			return need;
		}

		// A hero the role lacks joins its heroes (the table's level, colour and star); one it owns turns
		// into its shards (HeroStone stoneId, stoneNum a hero).
		static JsonObject GiveHero(Role role, Dictionary<string, string> row, int num)
		{
			int id = int.Parse(row["id"]);
			int zh = 0;
			for (int i = 0; i < num; i++)
			{
				if (role.FindHero(id) != null)
				{
					Give(role, int.Parse(row["stoneId"]), int.Parse(row["stoneNum"]));
					zh = 1;
				}
				else
				{
					role.Heroes.Add(new Hero { Id = id, Level = int.Parse(row["level"]), Color = int.Parse(row["color"]), Star = int.Parse(row["star"]) });
				}
			}
			return new JsonObject { ["id"] = id, ["type"] = 21, ["num"] = num, ["zh"] = zh };
		}

		/// <summary>The item's type in the table that holds it; 0 when none does.</summary>
		public static int ItemType(int id)
		{
			var row = ItemRow(id);
			return row != null ? int.Parse(row["type"]) : 0;
		}

		/// <summary>The item's row in the table that holds it (name, type, price, ...); null when none does.</summary>
		public static Dictionary<string, string> ItemRow(int id)
		{
			foreach (string table in itemTables)
			{
				var row = Tables.Find(table, "id", id);
				if (row != null)
				{
					return row;
				}
			}
			return null;
		}
	}
}
