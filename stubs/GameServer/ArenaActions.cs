// Stand-in for the game's server: the arena (attempts, opponents, records, the rank lists, the
// exchange shop). Where the server must pick, the stand-in picks plainly: the arena's players stand
// in one ladder (State.Arena, rank = place, a role joins at the end on its first visit); the
// opponents are three players ranked above the role (below it when too few are), the next three on
// each refresh; a fight counts when its result comes (act_10010): it takes an attempt (five a day) and a win
// over a player ranked above takes that player's place, who moves down one; the opponent fights
// with all its heroes. The rank lists are built from the roles and the arena's players, their score
// the power the arena shows (the waves passed for stage progress). A shop refresh shows the Pk_Shop
// rows after those on show and clears what was bought. A fight's result pays arena coins (md), the
// exchange shop's coins: 50 for a win, 20 for a loss (State.ArenaWinCoins, ArenaLossCoins).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class ArenaActions
	{
		public static void Register(Dictionary<string, Handler> handlers)
		{
			handlers["act_10000"] = Arena;
			handlers["act_10001"] = Refresh;
			handlers["act_10004"] = BuyAttempt;
			handlers["act_10011"] = Records;
			handlers["act_8010"] = req => RankList(req, "master");
			handlers["act_8011"] = req => RankList(req, "hero");
			handlers["act_8012"] = req => RankList(req, "goon");
			handlers["act_8013"] = req => RankList(req, "arena");
			handlers["act_10100"] = req => Shop(req, role => role.ArenaShop);
			handlers["act_10101"] = req => RefreshShop(req, role => role.ArenaShop);
			handlers["act_10102"] = req => BuyGood(req, role => role.ArenaShop);
			handlers["act_10005"] = req => MapActions.HeroesToChoose(req, hero => hero.ArenaSlot);
			handlers["act_10008"] = Fight;
			handlers["act_10006"] = req => MapActions.Formation(req, (hero, block) => hero.ArenaSlot = block);
			handlers["act_10010"] = FightResult;
		}

		// myInfo, emLt (three opponents), attempts left (pk), attempts bought (buy), arena coins (md)
		// and the cost of an attempt (cost).
		static JsonObject Arena(Request req)
		{
			Role role = req.Role;
			if (!req.State.Arena.Contains(role))
			{
				req.State.Arena.Add(role);
			}
			JsonObject reply = Players(req, req.Reply(1));
			reply["pk"] = role.ArenaAttempts;
			reply["buy"] = role.ArenaBought;
			reply["md"] = role.ArenaShop.Coins;
			reply["cost"] = req.State.ArenaAttemptCost;
			return reply;
		}

		static JsonObject Refresh(Request req)
		{
			if (!req.State.Arena.Contains(req.Role))
			{
				return req.Reply(-1);
			}
			req.Role.ArenaRefreshes++;
			return Players(req, req.Reply(1));
		}

		static JsonObject Players(Request req, JsonObject reply)
		{
			List<Role> ladder = req.State.Arena;
			int rank = ladder.IndexOf(req.Role);
			List<Role> others = ladder.Take(rank).Reverse().Concat(ladder.Skip(rank + 1)).ToList();
			JsonArray emLt = new JsonArray();
			if (others.Count > 0)
			{
				int start = req.Role.ArenaRefreshes * 3 % Math.Max(others.Count, 3);
				foreach (Role em in others.Skip(start).Concat(others).Take(Math.Min(3, others.Count)))
				{
					JsonObject info = PlayerInfo(req.State, em);
					info["uid"] = em.UId;
					emLt.Add(info);
				}
			}
			reply["myInfo"] = PlayerInfo(req.State, req.Role);
			reply["emLt"] = emLt;
			return reply;
		}

		static JsonObject PlayerInfo(State state, Role role)
		{
			return new JsonObject
			{
				["zg"] = role.MasterId, ["name"] = role.Name, ["power"] = role.ArenaPower, ["rank"] = state.ArenaRank(role),
				["wing"] = new JsonObject { ["id"] = role.WingId, ["color"] = role.WingColor },
				["weapon"] = new JsonObject { ["id"] = role.WeaponId, ["color"] = role.WeaponColor }
			};
		}

		// 1 bought (the next one's cost); 11 too few diamonds.
		static JsonObject BuyAttempt(Request req)
		{
			Role role = req.Role;
			if (role.Diamonds < req.State.ArenaAttemptCost)
			{
				return req.Reply(11);
			}
			role.Diamonds -= req.State.ArenaAttemptCost;
			role.ArenaAttempts++;
			role.ArenaBought++;
			JsonObject reply = req.Reply(1);
			reply["cost"] = req.State.ArenaAttemptCost;
			return reply;
		}

		// The role's fights (lt) and the arena's latest fights (gslt), newest first.
		static JsonObject Records(Request req)
		{
			JsonObject reply = req.Reply(1);
			List<ArenaRecord> records = Enumerable.Reverse(req.State.ArenaRecords).ToList();
			reply["lt"] = new JsonArray(records.Where(r => r.Self == req.Role || r.Enemy == req.Role).Select(r => (JsonNode)Record(r)).ToArray());
			reply["gslt"] = new JsonArray(records.Select(r => (JsonNode)Record(r)).ToArray());
			return reply;
		}

		static JsonObject Record(ArenaRecord r)
		{
			// wf 1 won; ra 1 rose, 2 fell, 0 stayed.
			return new JsonObject
			{
				["uid"] = int.Parse(r.Self.UId), ["name"] = r.Self.Name, ["hd"] = r.Self.HeadIcon, ["wf"] = r.Won ? 1 : 0,
				["ra"] = r.Moved ? (r.Won ? 1 : 2) : 0, ["rank"] = r.Rank,
				["emUid"] = int.Parse(r.Enemy.UId), ["emName"] = r.Enemy.Name, ["emHd"] = r.Enemy.HeadIcon, ["emWf"] = r.Won ? 0 : 1,
				["emRa"] = r.Moved ? (r.Won ? 2 : 1) : 0, ["emRank"] = r.EnemyRank, ["time"] = r.Time
			};
		}

		// The rows ranked start..ed of one list (rankLt) and the role's own row (myRk).
		static JsonObject RankList(Request req, string list)
		{
			Role role = req.Role;
			List<Role> players = req.State.Roles.Union(req.State.Arena).ToList();
			switch (list)
			{
				case "master":
					players = players.OrderByDescending(p => p.Level).ToList();
					break;
				case "hero":
					players = players.Where(p => p.Heroes.Count > 0).OrderByDescending(p => BestHero(p).Star).ThenByDescending(p => BestHero(p).Level).ToList();
					break;
				case "goon":
					players = players.OrderByDescending(p => p.LastWave).ToList();
					break;
				case "arena":
					players = req.State.Arena.ToList();
					break;
			}
			int start = Math.Max(req.Int("start"), 1);
			int end = req.Int("ed");
			JsonArray rows = new JsonArray();
			for (int i = start - 1; i < players.Count && i < end; i++)
			{
				rows.Add(RankRow(req.State, players[i], i + 1, list));
			}
			JsonObject reply = req.Reply(1);
			reply["rankLt"] = rows;
			reply["myRk"] = RankRow(req.State, role, players.IndexOf(role) + 1, list);
			return reply;
		}

		static Hero BestHero(Role role)
		{
			return role.Heroes.OrderByDescending(h => h.Star).ThenByDescending(h => h.Level).FirstOrDefault() ?? new Hero();
		}

		// A rank 0 is a role not in the list. The score: power (arena, hero lists) or the waves passed (goon).
		static JsonObject RankRow(State state, Role role, int rank, string list)
		{
			JsonObject row = new JsonObject
			{
				["rank"] = rank, ["uid"] = role.UId, ["uname"] = role.Name, ["hdicon"] = role.HeadIcon.ToString(),
				["lv"] = role.Level, ["vlv"] = role.VipLevel, ["score"] = list == "goon" ? role.LastWave : role.ArenaPower
			};
			if (list == "hero")
			{
				row["heroId"] = BestHero(role).Id;
				row["heroStar"] = BestHero(role).Star;
			}
			if (list == "goon")
			{
				row["mpId"] = MapActions.MapOfWave(role.LastWave);
				row["show_wave"] = role.LastWave;
			}
			return row;
		}

		// An exchange shop of the role (the arena's, the ride's): the goods on show (siLt), those bought
		// (buyLt), refreshes made (rft), seconds to the next restock (djs) and the cost of a refresh (cost).
		public static JsonObject Shop(Request req, Func<Role, ExchangeShop> shopOf)
		{
			ExchangeShop shop = shopOf(req.Role);
			JsonObject reply = Goods(req, shop, req.Reply(1));
			reply["buyLt"] = new JsonArray(shop.Bought.Select(id => (JsonNode)id).ToArray());
			return reply;
		}

		static JsonObject Goods(Request req, ExchangeShop shop, JsonObject reply)
		{
			reply["siLt"] = new JsonArray(shop.Goods.Select(id => (JsonNode)id).ToArray());
			reply["rft"] = shop.Refreshes;
			reply["djs"] = req.State.ArenaShopRestock;
			reply["cost"] = req.State.ArenaShopRefreshCost;
			return reply;
		}

		// 1 new goods: the shop table's rows after those on show; 11 too few diamonds.
		public static JsonObject RefreshShop(Request req, Func<Role, ExchangeShop> shopOf)
		{
			Role role = req.Role;
			ExchangeShop shop = shopOf(role);
			if (role.Diamonds < req.State.ArenaShopRefreshCost)
			{
				return Goods(req, shop, req.Reply(11));
			}
			role.Diamonds -= req.State.ArenaShopRefreshCost;
			shop.Refreshes++;
			List<int> ids = Tables.Rows(shop.Table).Select(row => int.Parse(row["id"])).ToList();
			int next = ids.IndexOf(shop.Goods.LastOrDefault()) + 1;
			List<int> goods = ids.Skip(next).Concat(ids).Take(shop.Goods.Count).ToList();
			shop.Goods.Clear();
			shop.Goods.AddRange(goods);
			shop.Bought.Clear();
			return Goods(req, shop, req.Reply(1));
		}

		// 1 bought (the coins left under the shop's key); 2 not on show, 3 bought already, the shop's
		// TooFewCoins too few of its coins.
		public static JsonObject BuyGood(Request req, Func<Role, ExchangeShop> shopOf)
		{
			Role role = req.Role;
			ExchangeShop shop = shopOf(role);
			int id = req.Int("siId");
			var good = Tables.Find(shop.Table, "id", id);
			JsonObject reply;
			if (good == null || !shop.Goods.Contains(id))
			{
				reply = req.Reply(2);
			}
			else if (shop.Bought.Contains(id))
			{
				reply = req.Reply(3);
			}
			else if (shop.Coins < int.Parse(good["cost_item_num"]))
			{
				reply = req.Reply(shop.TooFewCoins);
			}
			else
			{
				shop.Coins -= int.Parse(good["cost_item_num"]);
				shop.Bought.Add(id);
				reply = req.Reply(1);
				reply["rwd"] = new JsonArray(Rewards.Give(role, int.Parse(good["item_id"]), int.Parse(good["item_num"])));
			}
			reply[shop.CoinKey] = shop.Coins;
			return reply;
		}

		// The fight with the opponent (emId) of the chosen heroes (hidLt, the master first): both sides
		// (self, em) and the opponent's formation (emForm: block + 1 to hero).
		static JsonObject Fight(Request req)
		{
			Role role = req.Role;
			Role enemy = req.State.Arena.Find(r => r.UId == req.Str("emId"));
			if (enemy == null)
			{
				return req.Reply(-1);
			}
			return Battle(req, enemy);
		}

		/// <summary>A PK fight of the chosen heroes (hidLt) against the enemy's: both sides (self, em) and the enemy's formation (emForm).</summary>
		public static JsonObject Battle(Request req, Role enemy)
		{
			Role role = req.Role;
			var chosen = (req.Body["hidLt"] as JsonArray ?? new JsonArray()).Select(id => (int)id).ToList();
			JsonObject reply = req.Reply(1);
			reply["self"] = Side(role, role.Heroes.Where(h => chosen.Contains(h.Id)));
			reply["em"] = Side(enemy, enemy.Heroes);
			var form = new JsonObject();
			for (int i = 0; i < enemy.Heroes.Count; i++)
			{
				form[(i + 1).ToString()] = enemy.Heroes[i].Id;
			}
			reply["emForm"] = form;
			return reply;
		}

		/// <summary>One side of a PK fight: its heroes (heroLt) and its master at the role's level (majest).</summary>
		public static JsonObject Side(Role role, IEnumerable<Hero> heroes)
		{
			var heroLt = new JsonObject();
			foreach (Hero hero in heroes)
			{
				heroLt[hero.Id.ToString()] = MapActions.Fighter("HeroColor", hero.Id, hero.Color);
			}
			JsonObject master = MapActions.Master(role);
			master["lv"] = role.Level;
			return new JsonObject { ["heroLt"] = heroLt, ["majest"] = master };
		}

		// The fight's result (suc 1 won) against the opponent (ruid): an attempt is spent, a win over
		// a player ranked above takes its place, the fight is recorded.
		static JsonObject FightResult(Request req)
		{
			Role role = req.Role;
			Role enemy = req.State.Arena.Find(r => r.UId == req.Str("ruid"));
			if (enemy == null)
			{
				return req.Reply(-1);
			}
			role.Did(Deed.Arena);
			List<Role> ladder = req.State.Arena;
			bool won = req.Int("suc") == 1;
			bool moved = won && ladder.IndexOf(enemy) < ladder.IndexOf(role);
			role.ArenaAttempts = Math.Max(0, role.ArenaAttempts - 1);
			role.ArenaShop.Coins += won ? req.State.ArenaWinCoins : req.State.ArenaLossCoins;
			if (moved)
			{
				ladder.Remove(role);
				ladder.Insert(ladder.IndexOf(enemy), role);
			}
			req.State.ArenaRecords.Add(new ArenaRecord
			{
				Self = role, Enemy = enemy, Won = won, Moved = moved, Rank = req.State.ArenaRank(role), EnemyRank = req.State.ArenaRank(enemy),
				Time = DateTime.Now.ToString("HH:mm")
			});
			return req.Reply(1);
		}
	}

	public sealed partial class State
	{
		/// <summary>The arena's ladder, rank 1 first: players the stand-in makes up and the roles that entered.</summary>
		public readonly List<Role> Arena = new List<Role>
		{
			ArenaPlayer("20001", "张角", 30, 5000),
			ArenaPlayer("20002", "张宝", 25, 3000),
			ArenaPlayer("20003", "张梁", 20, 2000),
			ArenaPlayer("20004", "何仪", 15, 1000),
			ArenaPlayer("20005", "黄邵", 10, 500)
		};

		public readonly List<ArenaRecord> ArenaRecords = new List<ArenaRecord>();

		// Diamonds an arena attempt costs, diamonds a shop refresh costs, seconds to the shop's restock,
		// arena coins a won and a lost fight pay.
		public int ArenaAttemptCost = 20;
		public int ArenaShopRefreshCost = 20;
		public int ArenaShopRestock = 7200;
		public int ArenaWinCoins = 50;
		public int ArenaLossCoins = 20;

		/// <summary>The role's place in the arena (1 the top); 0 when it has not entered.</summary>
		public int ArenaRank(Role role)
		{
			return Arena.IndexOf(role) + 1;
		}

		/// <summary>A player of the arena who is no one's role, with a hero at the level.</summary>
		public static Role ArenaPlayer(string uId, string name, int level, int power)
		{
			Role player = new Role { UId = uId, Name = name, Level = level, HeadIcon = 1, ArenaPower = power };
			player.Heroes.Add(new Hero { Id = 1001, Level = level });
			return player;
		}
	}

	public sealed partial class Role
	{
		// The arena: attempts left today (pk, five a day), attempts bought today (buy), the power shown
		// (power), opponent refreshes made.
		public const int ArenaAttemptsADay = 5;
		public int ArenaAttempts = ArenaAttemptsADay;
		public int ArenaBought;
		public int ArenaPower = 100;
		public int ArenaRefreshes;

		/// <summary>The arena's exchange shop (Pk_Shop), its coins the arena coins (md), too few of them 15 (功勋不足).</summary>
		public readonly ExchangeShop ArenaShop = new ExchangeShop("Pk_Shop", "md", 15);
	}

	/// <summary>An exchange shop of a role: goods on show (ids of its table), those bought, refreshes made, its coins.</summary>
	public sealed class ExchangeShop
	{
		public readonly string Table;
		/// <summary>The key its coins go under in a reply.</summary>
		public readonly string CoinKey;
		/// <summary>The code that refuses a good for too few of its coins.</summary>
		public readonly int TooFewCoins;
		public readonly List<int> Goods = new List<int> { 1, 2, 3, 4 };
		public readonly List<int> Bought = new List<int>();
		public int Refreshes;
		public int Coins;

		public ExchangeShop(string table, string coinKey, int tooFewCoins)
		{
			Table = table;
			CoinKey = coinKey;
			TooFewCoins = tooFewCoins;
		}
	}

	public sealed partial class Hero
	{
		/// <summary>The hero's block in the arena's formation, 1-based, or 0.</summary>
		public int ArenaSlot;
	}

	/// <summary>A fight in the arena: who challenged whom, who won, the ranks after it.</summary>
	public sealed class ArenaRecord
	{
		public Role Self;
		public Role Enemy;
		public bool Won;
		public bool Moved;
		public int Rank;
		public int EnemyRank;
		public string Time;
	}
}
