// Stand-in for the game's server: the trial tower (act_13001 the tower, act_13006 a sweep, act_13007 a
// reset, act_13008 a reset bought; its fight: act_13002 the heroes to choose from, act_13003 the
// battle of a floor, act_13004 the formation, act_13005 the result).
// Its picks, where no table names the value: a role has one reset a day (TowerResets); a reset starts the
// tower again from floor 1; a sweep clears again, at once, the floors from the current one up to the
// highest ever cleared and gives each one's TrialTower reward, as a win of the floor does; a reset
// costs State.TowerResetPrice ingots, bought as often a day as the role's VIP level's tower_num (Vip);
// a floor's keeper (TrialTower) fights with its master and one hero, its boss_icon of its colour, at
// its level; the tower's fights keep the formation of the arena's (Hero.ArenaSlot).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class TowerActions
	{
		public static void Register(Dictionary<string, Handler> handlers)
		{
			handlers["act_13001"] = Tower;
			handlers["act_13006"] = Sweep;
			handlers["act_13007"] = Reset;
			handlers["act_13008"] = BuyReset;
			handlers["act_13002"] = req => MapActions.HeroesToChoose(req, hero => hero.ArenaSlot);
			handlers["act_13003"] = Fight;
			handlers["act_13004"] = Formation;
			handlers["act_13005"] = Result;
		}

		// The resets left (sycs), the floors cleared since the last reset (zdcs) and the price of a
		// reset (gmjg; 0 when no more can be bought today).
		static JsonObject Tower(Request req)
		{
			Role role = req.Role;
			JsonObject reply = req.Reply(1);
			reply["sycs"] = role.TowerResets;
			reply["zdcs"] = role.TowerFloor;
			reply["gmjg"] = role.TowerBought < BuysADay(role) ? req.State.TowerResetPrice : 0;
			return reply;
		}

		static int BuysADay(Role role)
		{
			return int.Parse(Tables.Find("Vip", "vip_level", role.VipLevel)["tower_num"]);
		}

		// A floor's rewards (TrialTower) given to the role.
		static JsonArray FloorRewards(Role role, int floor)
		{
			return Rewards.GiveCell(role, Tables.Find("TrialTower", "id", floor)["reward"], 1);
		}

		// rwdLt: the rewards of each floor swept; 2 when no floor is left to sweep (reset first).
		static JsonObject Sweep(Request req)
		{
			Role role = req.Role;
			if (role.TowerFloor >= role.TowerBest)
			{
				return req.Reply(2);
			}
			JsonArray floors = new JsonArray();
			while (role.TowerFloor < role.TowerBest)
			{
				floors.Add(FloorRewards(role, ++role.TowerFloor));
			}
			JsonObject reply = req.Reply(1);
			reply["rwdLt"] = floors;
			return reply;
		}

		// Back to floor 1: the resets left (sycs); 2 when none is left.
		static JsonObject Reset(Request req)
		{
			Role role = req.Role;
			if (role.TowerResets == 0)
			{
				return req.Reply(2);
			}
			role.TowerResets--;
			role.TowerFloor = 0;
			JsonObject reply = req.Reply(1);
			reply["sycs"] = role.TowerResets;
			return reply;
		}

		// One more reset for ingots: the resets left (sycs); 11 too few ingots, 14 the VIP level's buys
		// are used up (the common codes, which the game's reply handler tells).
		static JsonObject BuyReset(Request req)
		{
			Role role = req.Role;
			if (role.TowerBought >= BuysADay(role))
			{
				return req.Reply(14);
			}
			if (role.Diamonds < req.State.TowerResetPrice)
			{
				return req.Reply(11);
			}
			role.Diamonds -= req.State.TowerResetPrice;
			role.TowerBought++;
			role.TowerResets++;
			JsonObject reply = req.Reply(1);
			reply["sycs"] = role.TowerResets;
			return reply;
		}

		// The fight of the chosen heroes (hidLt) against the keeper of the floor (cs).
		static JsonObject Fight(Request req)
		{
			var floor = Tables.Find("TrialTower", "id", req.Int("cs"));
			if (floor == null)
			{
				return req.Reply(-1);
			}
			Role keeper = new Role { Name = floor["boss_name"], Level = int.Parse(floor["boss_level"]) };
			keeper.Heroes.Add(new Hero { Id = int.Parse(floor["boss_icon"]), Level = keeper.Level, Color = int.Parse(floor["color"]) });
			return ArenaActions.Battle(req, keeper);
		}

		// The formation of the fight of the floor (cs).
		static JsonObject Formation(Request req)
		{
			if (Tables.Find("TrialTower", "id", req.Int("cs")) == null)
			{
				return req.Reply(-1);
			}
			return MapActions.Formation(req, (hero, block) => hero.ArenaSlot = block);
		}

		// The fight's result (suc 1 won) on the floor (cs): a win clears the floor and gives its
		// rewards (rwd).
		static JsonObject Result(Request req)
		{
			Role role = req.Role;
			int floor = req.Int("cs");
			if (Tables.Find("TrialTower", "id", floor) == null)
			{
				return req.Reply(-1);
			}
			JsonObject reply = req.Reply(1);
			if (req.Int("suc") == 1)
			{
				role.TowerFloor = Math.Max(role.TowerFloor, floor);
				role.TowerBest = Math.Max(role.TowerBest, floor);
				reply["rwd"] = FloorRewards(role, floor);
			}
			return reply;
		}
	}

	/// <summary>A role's trial tower.</summary>
	public sealed partial class Role
	{
		/// <summary>Floors cleared since the last reset (the next floor is one more).</summary>
		public int TowerFloor;
		/// <summary>The highest floor ever cleared, up to which a sweep goes.</summary>
		public int TowerBest;
		/// <summary>Resets left today, of one a day.</summary>
		public const int TowerResetsADay = 1;
		public int TowerResets = TowerResetsADay;
		/// <summary>Resets bought today.</summary>
		public int TowerBought;
	}

	public sealed partial class State
	{
		/// <summary>The ingots a reset of the trial tower costs.</summary>
		public int TowerResetPrice = 20;
	}
}
