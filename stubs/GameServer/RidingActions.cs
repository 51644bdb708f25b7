// Stand-in for the game's server: riding alone (act_14001 the stages, act_14006 a box, act_14007 a
// reset, act_14008 the difficulty lowered).
// Its picks, where no table names the value: the stages' enemies are State.RidingEnemies (players
// the stand-in makes up, one a stage); the difficulty is only kept; a box is opened once its stage
// is won and gives 1000 silver and 50 riding coins (the shop's currency) for each stage to its
// number; a reset (sycz, one a day) starts again from stage 1 with the boxes closed and the heroes'
// HP full, at the difficulty chosen, and needs a stage won.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class RidingActions
	{
		public static void Register(Dictionary<string, Handler> handlers)
		{
			handlers["act_14001"] = Riding;
			handlers["act_14006"] = Box;
			handlers["act_14007"] = Reset;
			handlers["act_14008"] = LowerDifficulty;
		}

		// The highest stage reached (zdcs), the boxes opened (bx), the resets left (sycz), the stages
		// won (cs), the difficulty (diff) and the enemy of the next stage.
		static JsonObject Riding(Request req)
		{
			Role role = req.Role;
			if (role == null)
			{
				return req.Reply(-1);
			}
			JsonObject reply = NextEnemy(req, req.Reply(1));
			reply["zdcs"] = role.RidingBest;
			reply["bx"] = role.RidingBoxes;
			reply["sycz"] = role.RidingResets;
			reply["cs"] = role.RidingStage;
			reply["diff"] = role.RidingDiff;
			return reply;
		}

		// The enemy of the stage after those won (the last stage's once all are): em {name, lv, hdicon,
		// zdl} and emForm {heroLt, majestLt}, its heroes in their frames (cz) with the HP left (hprate).
		static JsonObject NextEnemy(Request req, JsonObject reply)
		{
			List<Role> enemies = req.State.RidingEnemies;
			Role enemy = enemies[System.Math.Min(req.Role.RidingStage, enemies.Count - 1)];
			reply["em"] = new JsonObject { ["name"] = enemy.Name, ["lv"] = enemy.Level, ["hdicon"] = enemy.MasterId, ["zdl"] = enemy.ArenaPower };
			var heroes = new JsonObject();
			for (int i = 0; i < enemy.Heroes.Count; i++)
			{
				Hero hero = enemy.Heroes[i];
				JsonObject entry = Entry("Hero", hero.Id, hero.Level, hero.Star, hero.Color, i + 1);
				entry["hprate"] = 100;
				heroes[hero.Id.ToString()] = entry;
			}
			var master = Tables.Find("Majesty", "id", enemy.MasterId);
			reply["emForm"] = new JsonObject
			{
				["heroLt"] = heroes,
				["majestLt"] = new JsonObject { [enemy.MasterId.ToString()] = Entry("Majesty", enemy.MasterId, enemy.Level, int.Parse(master["star"]), int.Parse(master["color"]), 0) }
			};
			return reply;
		}

		static JsonObject Entry(string table, int id, int level, int star, int color, int cz)
		{
			var row = Tables.Find(table, "id", id);
			return new JsonObject { ["name"] = row["name"], ["lv"] = level, ["star"] = star, ["color"] = color, ["occur"] = int.Parse(row["profess"]), ["cz"] = cz };
		}

		// The box of the stage after those opened: its rewards (rwd) and the next stage's enemy; 2 when
		// no stage won has its box closed.
		static JsonObject Box(Request req)
		{
			Role role = req.Role;
			if (role == null)
			{
				return req.Reply(-1);
			}
			if (role.RidingBoxes >= role.RidingStage)
			{
				return req.Reply(2);
			}
			int stage = ++role.RidingBoxes;
			role.RidingCoins += 50 * stage;
			JsonObject reply = NextEnemy(req, req.Reply(1));
			reply["rwd"] = new JsonArray { Rewards.Give(role, 1, 1000 * stage) };
			return reply;
		}

		// From stage 1 again at the difficulty chosen (diff): the first stage's enemy; 2 no reset left,
		// 3 no stage won yet.
		static JsonObject Reset(Request req)
		{
			Role role = req.Role;
			if (role == null)
			{
				return req.Reply(-1);
			}
			if (role.RidingResets == 0)
			{
				return req.Reply(2);
			}
			if (role.RidingStage == 0)
			{
				return req.Reply(3);
			}
			role.RidingResets--;
			role.RidingStage = 0;
			role.RidingBoxes = 0;
			role.RidingDiff = req.Int("diff");
			role.RidingHp.Clear();
			role.RidingEnemyHp.Clear();
			return NextEnemy(req, req.Reply(1));
		}

		// The difficulty down to normal (1); 2 when it is not hard (2).
		static JsonObject LowerDifficulty(Request req)
		{
			Role role = req.Role;
			if (role == null)
			{
				return req.Reply(-1);
			}
			if (role.RidingDiff != 2)
			{
				return req.Reply(2);
			}
			role.RidingDiff = 1;
			return req.Reply(1);
		}
	}

	/// <summary>A role's ride: its stages, boxes, resets, difficulty and the HP its heroes carry.</summary>
	public sealed partial class Role
	{
		/// <summary>Stages won since the last reset.</summary>
		public int RidingStage;
		/// <summary>The highest stage ever won.</summary>
		public int RidingBest;
		/// <summary>Boxes opened since the last reset.</summary>
		public int RidingBoxes;
		/// <summary>Resets left today.</summary>
		public int RidingResets = 1;
		/// <summary>1 normal, 2 hard.</summary>
		public int RidingDiff = 1;
		/// <summary>The riding shop's currency (lmb).</summary>
		public int RidingCoins;
		/// <summary>HP and rage (hp, nq) left to the heroes that fought, by hero id; a hero not named is whole.</summary>
		public readonly Dictionary<int, (int hp, int nq)> RidingHp = new Dictionary<int, (int hp, int nq)>();
		/// <summary>The same of the next stage's enemy heroes.</summary>
		public readonly Dictionary<int, (int hp, int nq)> RidingEnemyHp = new Dictionary<int, (int hp, int nq)>();
	}

	public sealed partial class State
	{
		/// <summary>The enemy of each stage of riding alone, stage 1 first.</summary>
		public readonly List<Role> RidingEnemies = RidingPlayers();

		static List<Role> RidingPlayers()
		{
			var enemies = new List<Role>();
			for (int stage = 1; stage <= 15; stage++)
			{
				Role enemy = new Role { Name = "守将" + stage, Level = 10 + 2 * stage, ArenaPower = 400 * stage };
				enemy.Heroes.Add(new Hero { Id = 1001, Level = enemy.Level, Color = 1 + stage / 6 });
				enemies.Add(enemy);
			}
			return enemies;
		}
	}

	public sealed partial class Role
	{
		// Until the arena's is here.
		public int ArenaPower;
	}
}
