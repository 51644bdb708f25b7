// Stand-in for the game's server: riding alone (act_14001 the stages, act_14006 a box, act_14007 a
// reset, act_14008 the difficulty lowered; a stage's fight: act_14002 the heroes to choose from with
// their HP, act_14003 the battle, act_14004 the formation, act_14005 the result; the shop act_14100,
// refreshed act_14101, a good bought act_14102).
// Its picks, where no table names the value: the stages' enemies are State.RidingEnemies (players
// the stand-in makes up, one a stage); the difficulty is only kept; a box is opened once its stage
// is won and gives 1000 silver and 50 riding coins (the shop's currency) for each stage to its
// number; a reset (sycz, one a day) starts again from stage 1 with the boxes closed and the heroes'
// HP full, at the difficulty chosen, and needs a stage won; the heroes keep the HP and rage they end a
// fight with, the enemy's heroes theirs until their stage is won; a win gives nothing but the next
// stage; the fights keep the formation of the arena's (Hero.ArenaSlot); the shop is the arena's
// exchange shop with the goods of Qlzdj_shop and the riding coins (lmb).
using System;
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
			handlers["act_14002"] = HeroesToChoose;
			handlers["act_14003"] = Fight;
			handlers["act_14004"] = req => MapActions.Formation(req, (hero, block) => hero.ArenaSlot = block);
			handlers["act_14005"] = Result;
			handlers["act_14100"] = Shop;
			handlers["act_14101"] = req => ArenaActions.RefreshShop(req, role => role.RidingShop);
			handlers["act_14102"] = req => ArenaActions.BuyGood(req, role => role.RidingShop);
		}

		// The highest stage reached (zdcs), the boxes opened (bx), the resets left (sycz), the stages
		// won (cs), the difficulty (diff) and the enemy of the next stage.
		static JsonObject Riding(Request req)
		{
			Role role = req.Role;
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
			Role enemy = Enemy(req);
			reply["em"] = new JsonObject { ["name"] = enemy.Name, ["lv"] = enemy.Level, ["hdicon"] = enemy.MasterId, ["zdl"] = enemy.ArenaPower };
			JsonObject form = MapActions.Choices(enemy, hero => enemy.Heroes.IndexOf(hero) + 1, new JsonObject());
			foreach (Hero hero in enemy.Heroes)
			{
				form["heroLt"][hero.Id.ToString()]["hprate"] = HpRate(req.Role.RidingEnemyHp, hero);
			}
			reply["emForm"] = form;
			return reply;
		}

		static Role Enemy(Request req)
		{
			List<Role> enemies = req.State.RidingEnemies;
			return enemies[Math.Min(req.Role.RidingStage, enemies.Count - 1)];
		}

		// The hero's HP left, in percent of its colour's whole HP.
		static int HpRate(Dictionary<int, (int hp, int nq)> left, Hero hero)
		{
			if (!left.TryGetValue(hero.Id, out var saved))
			{
				return 100;
			}
			int whole = (int)MapActions.Fighter("HeroColor", hero.Id, hero.Color)["pro"]["hp"];
			return Math.Min(100, saved.hp * 100 / whole);
		}

		// The heroes and the master to choose from, with each hero's HP left (heroHp, in percent).
		static JsonObject HeroesToChoose(Request req)
		{
			JsonObject reply = MapActions.HeroesToChoose(req, hero => hero.ArenaSlot);
			if (req.Role != null)
			{
				var hp = new JsonObject();
				foreach (Hero hero in req.Role.Heroes)
				{
					hp[hero.Id.ToString()] = HpRate(req.Role.RidingHp, hero);
				}
				reply["heroHp"] = hp;
			}
			return reply;
		}

		// The fight of the chosen heroes (hidLt) with the next stage's enemy; the HP and rage each side's
		// heroes carry (sHpnq, emHpnq).
		static JsonObject Fight(Request req)
		{
			Role role = req.Role;
			JsonObject reply = ArenaActions.Battle(req, Enemy(req));
			reply["sHpnq"] = Hpnq(role.RidingHp);
			reply["emHpnq"] = Hpnq(role.RidingEnemyHp);
			return reply;
		}

		static JsonObject Hpnq(Dictionary<int, (int hp, int nq)> left)
		{
			var heroes = new JsonObject();
			foreach (var pair in left)
			{
				heroes[pair.Key.ToString()] = new JsonObject { ["hp"] = pair.Value.hp, ["nq"] = pair.Value.nq };
			}
			return heroes;
		}

		// Keeps the HP and rage the heroes end the fight with ({id: {hp, nq}}).
		static void Keep(Dictionary<int, (int hp, int nq)> left, JsonObject hpnq)
		{
			foreach (var pair in hpnq ?? new JsonObject())
			{
				left[int.Parse(pair.Key)] = ((int)pair.Value["hp"], (int)pair.Value["nq"]);
			}
		}

		// The fight's result (suc 1 won) on stage cs: the heroes' HP and rage left (hpnq), the enemy's
		// (emHpnq); a win moves on to the next stage.
		static JsonObject Result(Request req)
		{
			Role role = req.Role;
			Keep(role.RidingHp, req.Body["hpnq"] as JsonObject);
			role.RidingEnemyHp.Clear();
			if (req.Int("suc") == 1)
			{
				role.RidingStage = Math.Max(role.RidingStage, req.Int("cs"));
				role.RidingBest = Math.Max(role.RidingBest, role.RidingStage);
			}
			else
			{
				Keep(role.RidingEnemyHp, req.Body["emHpnq"] as JsonObject);
			}
			return req.Reply(1);
		}

		// The shop, with the riding coins (lmb).
		static JsonObject Shop(Request req)
		{
			JsonObject reply = ArenaActions.Shop(req, role => role.RidingShop);
			if (req.Role != null)
			{
				reply["lmb"] = req.Role.RidingShop.Coins;
			}
			return reply;
		}

		// The box of the stage after those opened: its rewards (rwd) and the next stage's enemy; 2 when
		// no stage won has its box closed.
		static JsonObject Box(Request req)
		{
			Role role = req.Role;
			if (role.RidingBoxes >= role.RidingStage)
			{
				return req.Reply(2);
			}
			int stage = ++role.RidingBoxes;
			role.RidingShop.Coins += 50 * stage;
			JsonObject reply = NextEnemy(req, req.Reply(1));
			reply["rwd"] = new JsonArray { Rewards.Give(role, 1, 1000 * stage) };
			return reply;
		}

		// From stage 1 again at the difficulty chosen (diff): the first stage's enemy; 2 no reset left,
		// 3 no stage won yet.
		static JsonObject Reset(Request req)
		{
			Role role = req.Role;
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
		/// <summary>Resets left today, of one a day.</summary>
		public const int RidingResetsADay = 1;
		public int RidingResets = RidingResetsADay;
		/// <summary>1 normal, 2 hard.</summary>
		public int RidingDiff = 1;
		/// <summary>The ride's shop (Qlzdj_shop), its coins the riding coins (lmb).</summary>
		public readonly ExchangeShop RidingShop = new ExchangeShop("Qlzdj_shop", "lmb", 4);
		/// <summary>HP and rage (hp, nq) left to the heroes that fought, by hero id; a hero not named is whole.</summary>
		public readonly Dictionary<int, (int hp, int nq)> RidingHp = new Dictionary<int, (int hp, int nq)>();
		/// <summary>The same of the next stage's enemy heroes.</summary>
		public readonly Dictionary<int, (int hp, int nq)> RidingEnemyHp = new Dictionary<int, (int hp, int nq)>();
	}

	public sealed partial class State
	{
		/// <summary>The enemy of each stage of riding alone, stage 1 first: fifteen, stronger stage by stage.</summary>
		public readonly List<Role> RidingEnemies = RidingPlayers();

		static List<Role> RidingPlayers()
		{
			var enemies = new List<Role>();
			for (int stage = 1; stage <= 15; stage++)
			{
				Role enemy = ArenaPlayer("", "守将" + stage, 10 + 2 * stage, 400 * stage);
				enemy.Heroes[0].Color = 1 + stage / 6;
				enemies.Add(enemy);
			}
			return enemies;
		}
	}
}
