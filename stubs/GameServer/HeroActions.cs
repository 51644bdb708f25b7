// Stand-in for the game's server: the heroes (list, unlock, one hero's page, equipment, crafting,
// star, advance, skills, star map, fast level). Costs come from the tables: unlock the Hero row's
// needItemId x needItemNum, star up the HeroStar row of the hero's star (stoneID x stoneNum, up to
// the table's last star), advance the six pieces the hero wears (up to the HeroColor table's last
// colour; the next colour's pieces start unworn), a skill level the Skill_td cost_item
// "type:id:base:step" in silver (base + step per level above 1), crafting the Equip row's three
// materials and compose_price in silver, a star-map level its StarMap row's cost in star souls
// (with guard souls, need_protection_num of them and no risk; without, up_probability percent),
// fast level the item's experience from Init_info (id item + 2). Picked here: a skill is unlocked
// once the hero's colour reaches its need_color, a new hero starts with its Hero row's level,
// colour and star, the hero list sends the owned heroes in the order the client's own sort gives
// (XHHeroDataManage.SortHero: colour, star and level high to low, then profession and id), which
// the list shows as sent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class HeroActions
	{
		static readonly Random random = new Random();

		public static void Register(Dictionary<string, Handler> handlers)
		{
			var actions = new Dictionary<string, Handler>
			{
				["act_6001"] = HeroList,
				["act_6002"] = Unlock,
				["act_6003"] = req => WithHero(req, (role, hero) => 1),
				["act_6011"] = req => WithHero(req, EquipAll),
				["act_6010"] = req => WithHero(req, (role, hero) => Equip(role, hero, req.Int("pos"))),
				["act_6004"] = req => WithHero(req, StarUp),
				["act_6005"] = req => WithHero(req, Advance),
				["act_6020"] = SkillUp,
				["act_6031"] = StarSouls,
				["act_6032"] = StarMapUp,
				["act_5005"] = Materials,
				["act_5004"] = Craft,
				["act_5010"] = UpgradeList,
				["act_5011"] = Upgrade,
				["act_1012"] = req => req.Reply(1) // the hero list closed: nothing to answer
			};
			foreach (var action in actions)
			{
				handlers[action.Key] = action.Value;
			}
		}

		// Owned heroes (hulLt), and the others by their shards: enough to unlock (hlableLt) or not (hlLt).
		static JsonObject HeroList(Request req)
		{
			JsonArray seen = new JsonArray(), unlockable = new JsonArray(), owned = new JsonArray();
			var rows = Tables.Rows("Hero").OrderBy(row => req.Role.FindHero(int.Parse(row["id"])) is Hero owner
				? (-owner.Color, -owner.Star, -owner.Level, int.Parse(row["profess"]), owner.Id) : default);
			foreach (var row in rows)
			{
				Hero hero = req.Role.FindHero(int.Parse(row["id"]));
				if (hero != null)
				{
					owned.Add(new JsonObject { ["heroId"] = hero.Id, ["color"] = hero.Color, ["star"] = hero.Star, ["lv"] = hero.Level, ["eq"] = EquipBlock(req.Role, hero) });
					continue;
				}
				int shards = req.Role.Count(int.Parse(row["needItemId"])), need = int.Parse(row["needItemNum"]);
				(shards >= need ? unlockable : seen).Add(new JsonObject { ["heroId"] = int.Parse(row["id"]), ["sNum"] = shards, ["nNum"] = need });
			}
			JsonObject reply = req.Reply(1);
			reply["hlLt"] = seen;
			reply["hlableLt"] = unlockable;
			reply["hulLt"] = owned;
			return reply;
		}

		// 1 unlocked (heroInfo); 2 already owned, 3 too few shards.
		static JsonObject Unlock(Request req)
		{
			var row = Tables.Find("Hero", "id", req.Int("heroId"));
			if (row == null)
			{
				return req.Reply(-1);
			}
			if (req.Role.FindHero(req.Int("heroId")) != null)
			{
				return req.Reply(2);
			}
			if (!req.Role.Spend(int.Parse(row["needItemId"]), int.Parse(row["needItemNum"])))
			{
				return req.Reply(3);
			}
			Hero hero = new Hero { Id = req.Int("heroId"), Level = int.Parse(row["level"]), Color = int.Parse(row["color"]), Star = int.Parse(row["star"]) };
			req.Role.Heroes.Add(hero);
			JsonObject reply = req.Reply(1);
			reply["heroInfo"] = new JsonObject { ["heroId"] = hero.Id, ["color"] = hero.Color, ["lv"] = hero.Level, ["star"] = hero.Star, ["eq"] = EquipBlock(req.Role, hero) };
			return reply;
		}

		// Applies the change to the request's owned hero and answers its page ("hi") on success; 2 not owned.
		static JsonObject WithHero(Request req, Func<Role, Hero, int> change)
		{
			Hero hero = req.Role.FindHero(req.Int("heroId"));
			int rs = hero == null ? 2 : change(req.Role, hero);
			JsonObject reply = req.Reply(rs);
			if (rs == 1)
			{
				reply["hi"] = HeroInfo(req.Role, hero);
			}
			return reply;
		}

		// 1 worn; 2 nothing to wear, 3 the hero's level is below the piece's (the client's codes).
		internal static int Equip(Role role, Hero hero, int slot)
		{
			int flag = SlotFlag(role, hero, slot);
			if (flag == 2)
			{
				return 3;
			}
			if (flag != 1)
			{
				return 2;
			}
			int id = SlotEquip(hero, slot);
			role.Spend(id, 1);
			hero.Worn[slot] = id;
			return 1;
		}

		internal static int EquipAll(Role role, Hero hero)
		{
			int rs = 2;
			for (int slot = 1; slot <= 6; slot++)
			{
				if (SlotFlag(role, hero, slot) == 1)
				{
					rs = Equip(role, hero, slot);
				}
			}
			return rs;
		}

		// 1 a star up; 3 at the table's last star, 4 too few stones.
		internal static int StarUp(Role role, Hero hero)
		{
			var row = StarRow(hero, hero.Star);
			if (StarRow(hero, hero.Star + 1) == null)
			{
				return 3;
			}
			if (!role.Spend(int.Parse(row["stoneID"]), int.Parse(row["stoneNum"])))
			{
				return 4;
			}
			hero.Star++;
			return 1;
		}

		// 1 a colour up, the worn pieces spent; 3 at the table's last colour, 4 a piece is missing.
		internal static int Advance(Role role, Hero hero)
		{
			if (ColorRow(hero, hero.Color + 1) == null)
			{
				return 3;
			}
			for (int slot = 1; slot <= 6; slot++)
			{
				if (SlotFlag(role, hero, slot) != 0)
				{
					return 4;
				}
			}
			hero.Color++;
			hero.Worn.Clear();
			return 1;
		}

		// 1 a level up (rs only); 2 not owned, 3 the skill is locked, 10 too little silver.
		static JsonObject SkillUp(Request req)
		{
			Hero hero = req.Role.FindHero(req.Int("heroId"));
			return req.Reply(hero == null ? 2 : RaiseSkill(req.Role, hero, req.Int("num")));
		}

		internal static int RaiseSkill(Role role, Hero hero, int number)
		{
			var skill = Skill(hero, number);
			if (skill == null || int.Parse(skill["need_color"]) > hero.Color)
			{
				return 3;
			}
			string[] cost = skill["cost_item"].Split(':');
			int level = hero.SkillLevel(number);
			if (!role.Spend(int.Parse(cost[1]), int.Parse(cost[2]) + (level - 1) * int.Parse(cost[3])))
			{
				return 10;
			}
			hero.SkillLevels[number] = level + 1;
			return 1;
		}

		static JsonObject StarSouls(Request req)
		{
			JsonObject reply = req.Reply(req.Role.FindHero(req.Int("heroId")) == null ? 2 : 1);
			reply["xh"] = req.Role.StarSouls;
			reply["shxh"] = req.Role.GuardSouls;
			return reply;
		}

		// 1 tried (upSuc 1 raised, 0 failed, the souls spent either way); 2 at the last level, 3 too
		// few star souls, 4 too few guard souls, 5 the hero's level is below the level's.
		static JsonObject StarMapUp(Request req)
		{
			Role role = req.Role;
			Hero hero = role.FindHero(req.Int("heroId"));
			int star = req.Int("xzId");
			if (hero == null)
			{
				return req.Reply(-1);
			}
			hero.StarMap.TryGetValue(star, out int level);
			var row = Tables.Rows("StarMap").Find(r => r["star_id"] == star.ToString() && r["star_lv"] == (level + 1).ToString());
			bool guarded = req.Int("shxh") == 1;
			int rs = row == null ? 2 : hero.Level < int.Parse(row["need_lv"]) ? 5 : role.StarSouls < int.Parse(row["cost"]) ? 3
				: guarded && role.GuardSouls < int.Parse(row["need_protection_num"]) ? 4 : 1;
			JsonObject reply = req.Reply(rs);
			if (rs == 1)
			{
				role.StarSouls -= int.Parse(row["cost"]);
				role.GuardSouls -= guarded ? int.Parse(row["need_protection_num"]) : 0;
				bool raised = guarded || random.Next(100) < int.Parse(row["up_probability"]);
				hero.StarMap[star] = level + (raised ? 1 : 0);
				reply["upSuc"] = raised ? 1 : 0;
			}
			reply["xh"] = role.StarSouls;
			reply["shxh"] = role.GuardSouls;
			return reply;
		}

		// The counts the role has of the piece's three materials.
		static JsonObject Materials(Request req)
		{
			var row = Tables.Find("Equip", "id", req.Int("chipId"));
			if (row == null)
			{
				return req.Reply(-1);
			}
			JsonObject reply = req.Reply(1);
			for (int i = 1; i <= 3; i++)
			{
				reply["item" + i] = req.Role.Count(int.Parse(row["material" + i].Split(':')[0]));
			}
			return reply;
		}

		// 1 crafted (the hero objId's "eq"); 2 no such piece, 3 too few materials, 10 too little silver.
		static JsonObject Craft(Request req)
		{
			Role role = req.Role;
			var row = Tables.Find("Equip", "id", req.Int("chipId"));
			if (row == null)
			{
				return req.Reply(2);
			}
			if (!CanCraft(role, row))
			{
				return req.Reply(3);
			}
			if (!role.Spend(1, int.Parse(row["compose_price"])))
			{
				return req.Reply(10);
			}
			for (int i = 1; i <= 3; i++)
			{
				string[] material = row["material" + i].Split(':');
				role.Spend(int.Parse(material[0]), int.Parse(material[2]));
			}
			Rewards.Give(role, req.Int("chipId"), 1);
			JsonObject reply = req.Reply(1);
			Hero hero = role.FindHero(req.Int("objId")) ?? role.FindMaster(req.Int("objId"));
			reply["eq"] = hero == null ? new JsonObject() : EquipBlock(role, hero);
			return reply;
		}

		static JsonObject UpgradeList(Request req)
		{
			JsonArray heroes = new JsonArray();
			foreach (Hero hero in req.Role.Heroes)
			{
				heroes.Add(new JsonObject { ["heroId"] = hero.Id, ["color"] = hero.Color, ["star"] = hero.Star, ["lv"] = hero.Level, ["exp"] = hero.Exp });
			}
			JsonObject reply = req.Reply(1);
			reply["hulLt"] = heroes;
			return reply;
		}

		// 1 the hero took num items' experience (rs only); 2 too few items, 3 the item gives none.
		static JsonObject Upgrade(Request req)
		{
			Role role = req.Role;
			Hero hero = role.FindHero(req.Int("heroId"));
			int item = req.Int("propId"), num = req.Int("num");
			var exp = Tables.Find("Init_info", "id", item + 2);
			if (hero == null)
			{
				return req.Reply(-1);
			}
			if (exp == null || Tables.Find("Item", "id", item)?["show_btn"] != "4")
			{
				return req.Reply(3);
			}
			if (num <= 0 || !role.Spend(item, num))
			{
				return req.Reply(2);
			}
			hero.Exp += num * int.Parse(exp["value"]);
			for (var next = Tables.Find("HeroExp", "level", hero.Level); next != null && hero.Exp >= int.Parse(next["exp"]); next = Tables.Find("HeroExp", "level", hero.Level))
			{
				hero.Exp -= int.Parse(next["exp"]);
				hero.Level++;
			}
			return req.Reply(1);
		}

		/// <summary>A hero's page, as act_6003 and the changes on it answer it ("hi").</summary>
		static JsonObject HeroInfo(Role role, Hero hero)
		{
			var star = StarRow(hero, hero.Star);
			// The stars go in their order, not in the order they were raised.
			JsonObject map = new JsonObject();
			foreach (var entry in hero.StarMap.OrderBy(entry => entry.Key))
			{
				map[entry.Key.ToString()] = entry.Value;
			}
			return new JsonObject
			{
				["heroId"] = hero.Id, ["xz"] = map, ["sNum"] = role.Count(int.Parse(star["stoneID"])), ["nNum"] = int.Parse(star["stoneNum"]),
				["exp"] = hero.Exp, ["lvExp"] = int.Parse(Tables.Find("HeroExp", "level", hero.Level)?["exp"] ?? "0"), ["color"] = hero.Color,
				["lv"] = hero.Level, ["star"] = hero.Star, ["eq"] = EquipBlock(role, hero), ["towSkill"] = SkillBlock(hero)
			};
		}

		/// <summary>The hero's open skills "1".."6" with their levels (towSkill).</summary>
		internal static JsonObject SkillBlock(Hero hero)
		{
			JsonObject skills = new JsonObject();
			for (int number = 1; number <= 6; number++)
			{
				var skill = Skill(hero, number);
				if (skill != null && int.Parse(skill["need_color"]) <= hero.Color)
				{
					skills[number.ToString()] = new JsonObject { ["level"] = hero.SkillLevel(number) };
				}
			}
			return skills;
		}

		/// <summary>The six slots "1".."6": flag 0 worn (ev.eqId), 1 can wear, 2 has it but the level is too low, 3 can craft it, 4 none.</summary>
		public static JsonObject EquipBlock(Role role, Hero hero)
		{
			JsonObject eq = new JsonObject();
			for (int slot = 1; slot <= 6; slot++)
			{
				int flag = SlotFlag(role, hero, slot);
				eq[slot.ToString()] = flag == 0 ? new JsonObject { ["flag"] = 0, ["ev"] = new JsonObject { ["eqId"] = hero.Worn[slot] } } : new JsonObject { ["flag"] = flag };
			}
			return eq;
		}

		static int SlotFlag(Role role, Hero hero, int slot)
		{
			int id = SlotEquip(hero, slot);
			var row = Tables.Find("Equip", "id", id);
			if (hero.Worn.TryGetValue(slot, out int worn) && worn == id)
			{
				return 0;
			}
			if (role.Count(id) > 0)
			{
				return hero.Level >= int.Parse(row["use_level"]) ? 1 : 2;
			}
			return row != null && CanCraft(role, row) ? 3 : 4;
		}

		/// <summary>The piece the hero's colour asks for in the slot (HeroColor equip1..6).</summary>
		static int SlotEquip(Hero hero, int slot)
		{
			return int.Parse(ColorRow(hero, hero.Color)["equip" + slot]);
		}

		static bool CanCraft(Role role, Dictionary<string, string> equip)
		{
			for (int i = 1; i <= 3; i++)
			{
				string[] material = equip["material" + i].Split(':');
				if (role.Count(int.Parse(material[0])) < int.Parse(material[2]))
				{
					return false;
				}
			}
			return true;
		}

		static Dictionary<string, string> ColorRow(Hero hero, int color)
		{
			return Tables.Rows(hero.Kind.Color).Find(r => r["heroID"] == hero.Id.ToString() && r["color"] == color.ToString());
		}

		internal static Dictionary<string, string> StarRow(Hero hero, int star)
		{
			return Tables.Rows(hero.Kind.Star).Find(r => r["heroID"] == hero.Id.ToString() && r["star"] == star.ToString());
		}

		/// <summary>The hero's skill number 1..6 (its row's td_skill), from its kind's skills (Skill_td for a hero).</summary>
		internal static Dictionary<string, string> Skill(Hero hero, int number)
		{
			var row = Tables.Find(hero.Kind.Main, "id", hero.Id);
			return number < 1 || number > 6 ? null : Tables.Find(hero.Kind.Skill, "id", row["td_skill" + number]);
		}
	}

	public sealed partial class Role
	{
		/// <summary>Star souls (xh) and guard souls (shxh) that raise the heroes' star maps.</summary>
		public int StarSouls;
		public int GuardSouls;

		public Hero FindHero(int id)
		{
			return Heroes.Find(h => h.Id == id);
		}

		/// <summary>How many of the item the role has (silver for 1, ingots for 2).</summary>
		public int Count(int item)
		{
			return item == 1 ? Coins : item == 2 ? Diamonds : Items.TryGetValue(item, out int count) ? count : 0;
		}

		/// <summary>Takes num of the item (silver for 1, ingots for 2, else from the backpack) if the role has them.</summary>
		public bool Spend(int item, int num)
		{
			if (item != 1 && item != 2)
			{
				return BackpackActions.Take(this, item, num);
			}
			if (Count(item) < num)
			{
				return false;
			}
			if (item == 1)
			{
				Coins -= num;
			}
			else
			{
				Diamonds -= num;
			}
			return true;
		}
	}

	public sealed partial class Hero
	{
		/// <summary>The tables the hero reads its rows from: a hero's, or a master's (MasterActions).</summary>
		public HeroKind Kind = HeroKind.Heroes;
		/// <summary>Slot 1..6 to the piece worn there.</summary>
		public readonly Dictionary<int, int> Worn = new Dictionary<int, int>();
		/// <summary>Skill number 1..6 to its level, where raised past 1.</summary>
		public readonly Dictionary<int, int> SkillLevels = new Dictionary<int, int>();
		/// <summary>Star-map star id to its level (xz).</summary>
		public readonly Dictionary<int, int> StarMap = new Dictionary<int, int>();

		public int SkillLevel(int number)
		{
			return SkillLevels.TryGetValue(number, out int level) ? level : 1;
		}
	}

	/// <summary>The tables a kind of hero reads: its own row, its stars, its colours and its skills.</summary>
	public sealed class HeroKind
	{
		public static readonly HeroKind Heroes = new HeroKind { Main = "Hero", Star = "HeroStar", Color = "HeroColor", Skill = "Skill_td" };

		public string Main;
		public string Star;
		public string Color;
		public string Skill;
	}
}
