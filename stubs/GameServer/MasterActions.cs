// Stand-in for the game's server: the masters (list, unlock, page, star, advance, equipment, skills,
// sending one into battle). A master is a hero of the Majesty tables and changes as HeroActions
// changes a hero: unlock the Majesty row's needItemId x needItemNum, star up the Majesty_Star row of
// its star, advance the six pieces it wears (Majesty_Color equip1..6), a skill level the
// Skill_majesty cost_item in silver. Its level and experience are the role's, as the master's
// experience raises them. Picked here: a skill may rise to the master's level.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class MasterActions
	{
		public static readonly HeroKind Kind = new HeroKind { Main = "Majesty", Star = "Majesty_Star", Color = "Majesty_Color", Skill = "Skill_majesty" };

		public static void Register(Dictionary<string, Handler> handlers)
		{
			handlers["act_9001"] = MasterList;
			handlers["act_9002"] = Unlock;
			handlers["act_9003"] = req => WithMaster(req, (role, master) => 1);
			handlers["act_9004"] = req => WithMaster(req, HeroActions.StarUp);
			handlers["act_9005"] = req => WithMaster(req, HeroActions.Advance);
			handlers["act_9010"] = req => WithMaster(req, (role, master) => HeroActions.Equip(role, master, req.Int("pos")));
			handlers["act_9011"] = req => WithMaster(req, HeroActions.EquipAll);
			handlers["act_9020"] = req => WithMaster(req, (role, master) => master.SkillLevel(req.Int("num")) >= role.Level ? 4 : HeroActions.RaiseSkill(role, master, req.Int("num")));
			handlers["act_9000"] = req => WithMaster(req, (role, master) => { role.MasterId = master.Id; return 1; });
		}

		// Unlocked masters (hulLt), the others by their shards: enough to unlock (hlableLt) or not
		// (hlLt); "hi" the page of the master in battle.
		static JsonObject MasterList(Request req)
		{
			Role role = req.Role;
			JsonArray seen = new JsonArray(), unlockable = new JsonArray(), owned = new JsonArray();
			foreach (var row in Tables.Rows("Majesty"))
			{
				Hero master = role.FindMaster(int.Parse(row["id"]));
				if (master != null)
				{
					owned.Add(new JsonObject { ["majestyId"] = master.Id, ["color"] = master.Color, ["star"] = master.Star, ["lv"] = role.Level, ["eq"] = HeroActions.EquipBlock(role, master) });
					continue;
				}
				int shards = role.Count(int.Parse(row["needItemId"])), need = int.Parse(row["needItemNum"]);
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
			if (!role.Spend(int.Parse(row["needItemId"]), int.Parse(row["needItemNum"])))
			{
				return req.Reply(3);
			}
			Hero master = NewMaster(req.Int("majestyId"));
			role.Masters.Add(master);
			JsonObject reply = req.Reply(1);
			reply["hi"] = MasterInfo(role, master);
			return reply;
		}

		// Applies the change to the request's unlocked master and answers its page ("hi") on success.
		static JsonObject WithMaster(Request req, Func<Role, Hero, int> change)
		{
			return WithMaster(req, change, (role, master, reply) => reply["hi"] = MasterInfo(role, master));
		}

		/// <summary>
		/// Applies the change to the request's unlocked master and, on success (rs 1), lets answer add
		/// its keys to the reply; 2 the master is not unlocked.
		/// </summary>
		internal static JsonObject WithMaster(Request req, Func<Role, Hero, int> change, Action<Role, Hero, JsonObject> answer)
		{
			Hero master = req.Role.FindMaster(req.Int("majestyId"));
			int rs = master == null ? 2 : change(req.Role, master);
			JsonObject reply = req.Reply(rs);
			if (rs == 1 && answer != null)
			{
				answer(req.Role, master, reply);
			}
			return reply;
		}

		/// <summary>A master's page, as act_9003 and the changes on it answer it ("hi"), with the role's level and experience, weapon and worn wing.</summary>
		static JsonObject MasterInfo(Role role, Hero master)
		{
			var star = HeroActions.StarRow(master, master.Star);
			return new JsonObject
			{
				["majestyId"] = master.Id, ["weapon"] = WeaponBlock(role), ["wing"] = WingActions.WingBlock(role.WornWing()),
				["sNum"] = role.Count(int.Parse(star["stoneID"])), ["nNum"] = int.Parse(star["stoneNum"]), ["exp"] = role.Exp,
				["lvExp"] = int.Parse(Tables.Find("Majesty_exp", "level", role.Level)?["exp"] ?? "0"), ["color"] = master.Color,
				["lv"] = role.Level, ["star"] = master.Star, ["eq"] = HeroActions.EquipBlock(role, master), ["towSkill"] = HeroActions.SkillBlock(master)
			};
		}

		/// <summary>The role's weapon (the artifact) as the client reads it.</summary>
		public static JsonObject WeaponBlock(Role role)
		{
			return new JsonObject { ["color"] = role.WeaponColor, ["star"] = role.WeaponStar, ["starExp"] = role.WeaponStarExp, ["level"] = role.WeaponLevel };
		}

		static Hero NewMaster(int id)
		{
			var row = Tables.Find("Majesty", "id", id);
			return new Hero { Id = id, Kind = Kind, Color = int.Parse(row["color"]), Star = int.Parse(row["star"]) };
		}
	}

	public sealed partial class Role
	{
		/// <summary>The masters the role has unlocked; a new role has the one it plays (MasterId).</summary>
		public readonly List<Hero> Masters = new List<Hero> { new Hero { Id = 50001, Kind = MasterActions.Kind } };

		// The weapon (the artifact, WeaponId and WeaponColor above): its strengthen level, star and
		// the star's fed experience.
		public int WeaponLevel;
		public int WeaponStar;
		public int WeaponStarExp;

		/// <summary>The unlocked master, its level the role's.</summary>
		public Hero FindMaster(int id)
		{
			Hero master = Masters.Find(m => m.Id == id);
			if (master != null)
			{
				master.Level = Level;
			}
			return master;
		}
	}
}
