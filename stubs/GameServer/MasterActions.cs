// Stand-in for the game's server: the masters (list, unlock, page, star, advance, equipment, skills,
// sending one into battle). Costs come from the tables: unlock the Majesty row's needItemId x
// needItemNum, star up the Majesty_Star row of the master's star (stoneID x stoneNum, up to the
// table's last star), advance the six pieces the master wears (Majesty_Color equip1..6, up to the
// table's last colour; the next colour's pieces start unworn), a skill level the Skill_majesty
// cost_item "type:id:base:step" in silver (base + step per level above 1). Picked here: a skill is
// unlocked once the master's colour reaches its need_color and may rise to the master's level (the
// role's, as the master's experience raises it).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class MasterActions
	{
		public static void Register(Dictionary<string, Handler> handlers)
		{
			handlers["act_9001"] = MasterList;
			handlers["act_9002"] = Unlock;
			handlers["act_9003"] = req => WithMaster(req, (role, master) => 1);
			handlers["act_9004"] = req => WithMaster(req, StarUp);
			handlers["act_9005"] = req => WithMaster(req, Advance);
			handlers["act_9010"] = req => WithMaster(req, (role, master) => Equip(role, master, req.Int("pos")));
			handlers["act_9011"] = req => WithMaster(req, EquipAll);
			handlers["act_9020"] = SkillUp;
			handlers["act_9000"] = ToBattle;
		}

		// Unlocked masters (hulLt), the others by their shards: enough to unlock (hlableLt) or not
		// (hlLt); "hi" the page of the master in battle.
		static JsonObject MasterList(Request req)
		{
			Role role = req.Role;
			JsonArray seen = new JsonArray(), unlockable = new JsonArray(), owned = new JsonArray();
			foreach (var row in Tables.Rows("Majesty"))
			{
				Master master = role.FindMaster(int.Parse(row["id"]));
				if (master != null)
				{
					owned.Add(new JsonObject { ["majestyId"] = master.Id, ["color"] = master.Color, ["star"] = master.Star, ["lv"] = role.Level, ["eq"] = EquipBlock(role, master) });
					continue;
				}
				int shards = Count(role, int.Parse(row["needItemId"])), need = int.Parse(row["needItemNum"]);
				(shards >= need ? unlockable : seen).Add(new JsonObject { ["majestyId"] = int.Parse(row["id"]), ["sNum"] = shards, ["nNum"] = need });
			}
			JsonObject reply = req.Reply(1);
			reply["hlLt"] = seen;
			reply["hlableLt"] = unlockable;
			reply["hulLt"] = owned;
			reply["hi"] = MasterInfo(role, role.FindMaster(role.MasterId) ?? NewMaster(role.MasterId));
			return reply;
		}

		// 1 unlocked (hi); 2 no such master, 3 too few shards.
		static JsonObject Unlock(Request req)
		{
			Role role = req.Role;
			var row = Tables.Find("Majesty", "id", req.Int("majestyId"));
			if (row == null || role.FindMaster(req.Int("majestyId")) != null)
			{
				return req.Reply(2);
			}
			if (!Spend(role, int.Parse(row["needItemId"]), int.Parse(row["needItemNum"])))
			{
				return req.Reply(3);
			}
			Master master = NewMaster(req.Int("majestyId"));
			role.Masters.Add(master);
			JsonObject reply = req.Reply(1);
			reply["hi"] = MasterInfo(role, master);
			return reply;
		}

		// Applies the change to the request's unlocked master and answers its page ("hi") on success;
		// 2 not unlocked.
		static JsonObject WithMaster(Request req, Func<Role, Master, int> change)
		{
			Master master = req.Role.FindMaster(req.Int("majestyId"));
			int rs = master == null ? 2 : change(req.Role, master);
			JsonObject reply = req.Reply(rs);
			if (rs == 1)
			{
				reply["hi"] = MasterInfo(req.Role, master);
			}
			return reply;
		}

		// 1 a star up; 3 at the table's last star, 4 too few stones.
		static int StarUp(Role role, Master master)
		{
			var row = StarRow(master.Id, master.Star);
			if (StarRow(master.Id, master.Star + 1) == null)
			{
				return 3;
			}
			if (!Spend(role, int.Parse(row["stoneID"]), int.Parse(row["stoneNum"])))
			{
				return 4;
			}
			master.Star++;
			return 1;
		}

		// 1 a colour up, the worn pieces spent; 3 at the table's last colour, 4 a piece is missing.
		static int Advance(Role role, Master master)
		{
			if (ColorRow(master.Id, master.Color + 1) == null)
			{
				return 3;
			}
			for (int slot = 1; slot <= 6; slot++)
			{
				if (SlotFlag(role, master, slot) != 0)
				{
					return 4;
				}
			}
			master.Color++;
			master.Worn.Clear();
			return 1;
		}

		// 1 worn; 2 nothing to wear, 3 the master's level is below the piece's (the client's codes).
		static int Equip(Role role, Master master, int slot)
		{
			int flag = SlotFlag(role, master, slot);
			if (flag == 2)
			{
				return 3;
			}
			if (flag != 1)
			{
				return 2;
			}
			int id = SlotEquip(master, slot);
			Spend(role, id, 1);
			master.Worn[slot] = id;
			return 1;
		}

		static int EquipAll(Role role, Master master)
		{
			int rs = 2;
			for (int slot = 1; slot <= 6; slot++)
			{
				if (SlotFlag(role, master, slot) == 1)
				{
					rs = Equip(role, master, slot);
				}
			}
			return rs;
		}

		// 1 a level up (rs only); 2 not unlocked, 3 the skill is locked, 4 at the master's level, 10
		// too little silver.
		static JsonObject SkillUp(Request req)
		{
			Role role = req.Role;
			Master master = role.FindMaster(req.Int("majestyId"));
			int number = req.Int("num");
			if (master == null)
			{
				return req.Reply(2);
			}
			var skill = Skill(master, number);
			if (skill == null || int.Parse(skill["need_color"]) > master.Color)
			{
				return req.Reply(3);
			}
			int level = master.SkillLevel(number);
			if (level >= role.Level)
			{
				return req.Reply(4);
			}
			string[] cost = skill["cost_item"].Split(':');
			if (!Spend(role, int.Parse(cost[1]), int.Parse(cost[2]) + (level - 1) * int.Parse(cost[3])))
			{
				return req.Reply(10);
			}
			master.SkillLevels[number] = level + 1;
			return req.Reply(1);
		}

		// 1 the master goes into battle (rs only); 2 not unlocked.
		static JsonObject ToBattle(Request req)
		{
			if (req.Role.FindMaster(req.Int("majestyId")) == null)
			{
				return req.Reply(2);
			}
			req.Role.MasterId = req.Int("majestyId");
			return req.Reply(1);
		}

		/// <summary>A master's page, as act_9003 and the changes on it answer it ("hi"), with the role's level and experience, weapon and worn wing.</summary>
		static JsonObject MasterInfo(Role role, Master master)
		{
			var star = StarRow(master.Id, master.Star);
			JsonObject skills = new JsonObject();
			for (int number = 1; number <= 6; number++)
			{
				var skill = Skill(master, number);
				if (skill != null && int.Parse(skill["need_color"]) <= master.Color)
				{
					skills[number.ToString()] = new JsonObject { ["level"] = master.SkillLevel(number) };
				}
			}
			return new JsonObject
			{
				["majestyId"] = master.Id, ["weapon"] = WeaponBlock(role), ["wing"] = WingActions.WingBlock(role.WornWing()),
				["sNum"] = Count(role, int.Parse(star["stoneID"])), ["nNum"] = int.Parse(star["stoneNum"]), ["exp"] = role.Exp,
				["lvExp"] = int.Parse(Tables.Find("Majesty_exp", "level", role.Level)?["exp"] ?? "0"), ["color"] = master.Color,
				["lv"] = role.Level, ["star"] = master.Star, ["eq"] = EquipBlock(role, master), ["towSkill"] = skills
			};
		}

		/// <summary>The role's weapon (the artifact) as the client reads it.</summary>
		public static JsonObject WeaponBlock(Role role)
		{
			return new JsonObject { ["color"] = role.WeaponColor, ["star"] = role.WeaponStar, ["starExp"] = role.WeaponStarExp, ["level"] = role.WeaponLevel };
		}

		/// <summary>The six slots "1".."6": flag 0 worn (ev.eqId), 1 can wear, 2 has it but the level is too low, 4 none.</summary>
		static JsonObject EquipBlock(Role role, Master master)
		{
			JsonObject eq = new JsonObject();
			for (int slot = 1; slot <= 6; slot++)
			{
				int flag = SlotFlag(role, master, slot);
				eq[slot.ToString()] = flag == 0 ? new JsonObject { ["flag"] = 0, ["ev"] = new JsonObject { ["eqId"] = master.Worn[slot] } } : new JsonObject { ["flag"] = flag };
			}
			return eq;
		}

		static int SlotFlag(Role role, Master master, int slot)
		{
			int id = SlotEquip(master, slot);
			if (master.Worn.TryGetValue(slot, out int worn) && worn == id)
			{
				return 0;
			}
			if (Count(role, id) > 0)
			{
				return role.Level >= int.Parse(Tables.Find("Equip", "id", id)["use_level"]) ? 1 : 2;
			}
			return 4;
		}

		/// <summary>The piece the master's colour asks for in the slot (Majesty_Color equip1..6).</summary>
		static int SlotEquip(Master master, int slot)
		{
			return int.Parse(ColorRow(master.Id, master.Color)["equip" + slot]);
		}

		static Master NewMaster(int id)
		{
			var row = Tables.Find("Majesty", "id", id);
			return new Master { Id = id, Color = int.Parse(row["color"]), Star = int.Parse(row["star"]) };
		}

		static Dictionary<string, string> ColorRow(int id, int color)
		{
			return Tables.Rows("Majesty_Color").Find(r => r["heroID"] == id.ToString() && r["color"] == color.ToString());
		}

		static Dictionary<string, string> StarRow(int id, int star)
		{
			return Tables.Rows("Majesty_Star").Find(r => r["heroID"] == id.ToString() && r["star"] == star.ToString());
		}

		/// <summary>The master's skill number 1..6 (its Majesty row's td_skill), from Skill_majesty.</summary>
		static Dictionary<string, string> Skill(Master master, int number)
		{
			var row = Tables.Find("Majesty", "id", master.Id);
			return number < 1 || number > 6 ? null : Tables.Find("Skill_majesty", "id", row["td_skill" + number]);
		}

		/// <summary>How many of the item the role has (silver for 1, ingots for 2).</summary>
		internal static int Count(Role role, int item)
		{
			return item == 1 ? role.Coins : item == 2 ? role.Diamonds : role.Items.TryGetValue(item, out int count) ? count : 0;
		}

		/// <summary>Takes num of the item if the role has them.</summary>
		internal static bool Spend(Role role, int item, int num)
		{
			if (Count(role, item) < num)
			{
				return false;
			}
			if (item == 1)
			{
				role.Coins -= num;
			}
			else if (item == 2)
			{
				role.Diamonds -= num;
			}
			else if ((role.Items[item] -= num) == 0)
			{
				role.Items.Remove(item);
			}
			return true;
		}
	}

	public sealed partial class Role
	{
		/// <summary>The masters the role has unlocked; a new role has the one it plays (MasterId).</summary>
		public readonly List<Master> Masters = new List<Master> { new Master { Id = 50001 } };

		// The weapon (the artifact, WeaponId and WeaponColor above): its strengthen level, star and
		// the star's fed experience.
		public int WeaponLevel;
		public int WeaponStar;
		public int WeaponStarExp;

		public Master FindMaster(int id)
		{
			return Masters.Find(m => m.Id == id);
		}
	}

	/// <summary>A master a role has unlocked (Majesty table id); its level and experience are the role's.</summary>
	public sealed class Master
	{
		public int Id;
		public int Star = 1;
		public int Color = 1;
		/// <summary>Slot 1..6 to the piece worn there.</summary>
		public readonly Dictionary<int, int> Worn = new Dictionary<int, int>();
		/// <summary>Skill number 1..6 to its level, where raised past 1.</summary>
		public readonly Dictionary<int, int> SkillLevels = new Dictionary<int, int>();

		public int SkillLevel(int number)
		{
			return SkillLevels.TryGetValue(number, out int level) ? level : 1;
		}
	}
}
