// Stand-in for the game's server: map levels and the map battle (act_7001 a map's stages, act_7007 a
// star box, act_7006 a sweep, act_7003 the heroes to choose from, act_7002 a battle's monsters and
// fighters, act_7004 the formation, act_7005 a battle's result).
// Its picks, where no table names the value: a normal stage's advised power and rewards are those
// of its map's elite stage (HardLevel), and normal stages have no attempt limit; a star box gives
// num x 1000 silver and num x 10 ingots; a win or a sweep gives the stage's rewards (every one, as
// Rewards.GiveCell reads them), and the stamina it costs as master experience (id 4) and as experience
// to each hero that fought (id 5); a battle spends its stamina when it starts (act_7002); its monsters are
// State.Waves' for a normal stage not yet won (stages 1, 2, 3 and 6: the guide's battles, timed for its
// steps), else they grow with the stage's map: three spawn groups on road 1, a monster every 2 s, map id + 1
// monsters a group, each with 200 + a twentieth of the map's advise_power (HardLevel) as hp; each map and
// difficulty keeps its own formation (the mapId and diff of act_7003 and act_7004); its stars follow the
// lostNum that the game sends: 0 gives 3, up to 3 gives 2, under 10 gives 1, and 10 or more (the game's own
// defeat) is a defeat that changes nothing else; a hero's or the master's stats are its colour's basic ones
// (HeroColor, Majesty_Color), every skill at level 1, and a hero's power (zdl) those basic stats added up.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class MapActions
	{
		public const int SweepTicket = 113;

		public static void Register(Dictionary<string, Handler> handlers)
		{
			handlers["act_7001"] = MapLevels;
			handlers["act_7007"] = StarBox;
			handlers["act_7006"] = Sweep;
			handlers["act_7003"] = req => HeroesToChoose(req, hero => hero.SlotIn(FormationOf(req, "mapId")));
			handlers["act_7002"] = Battle;
			handlers["act_7004"] = req => Formation(req, (hero, slot) => hero.Slots[FormationOf(req, "mapId")] = slot);
			handlers["act_7005"] = Result;
		}

		// A map's first wave (1-based): one past the waves of the maps before it in MapLevel.
		public static int FirstWave(int mapId)
		{
			int wave = 1;
			for (int i = 1; i < mapId; i++)
			{
				wave += int.Parse(Tables.Find("MapLevel", "map_id", i)["wave_num"]);
			}
			return wave;
		}

		public static int MapOfWave(int wave)
		{
			int mapId = 1;
			while (FirstWave(mapId + 1) <= wave)
			{
				mapId++;
			}
			return mapId;
		}

		// The count kept for the key, 0 when there is none.
		static int CountOf(Dictionary<int, int> counts, int key)
		{
			counts.TryGetValue(key, out int n);
			return n;
		}

		// The stars of a map's normal stages.
		static int MapStars(Role role, int mapId)
		{
			int stars = 0;
			for (int wave = FirstWave(mapId); wave < FirstWave(mapId + 1); wave++)
			{
				stars += CountOf(role.WaveStars, wave);
			}
			return stars;
		}

		// mapId's stages: the maps opened so far and their stars, the stages of this map opened so far,
		// attempts, claimed boxes, rewards and the sweep tickets.
		static JsonObject MapLevels(Request req)
		{
			Role role = req.Role;
			int mapId = req.Int("mapId");
			var map = Tables.Find("MapLevel", "map_id", mapId);
			if (map == null)
			{
				return req.Reply(-1);
			}
			JsonObject reply = req.Reply(1);
			reply["sdq"] = CountOf(role.Items, SweepTicket);
			var normalMaps = new JsonObject();
			var eliteMaps = new JsonObject();
			foreach (var row in Tables.Rows("MapLevel"))
			{
				int id = int.Parse(row["map_id"]);
				if (FirstWave(id) > role.LastWave + 1)
				{
					break;
				}
				normalMaps[id.ToString()] = MapStars(role, id);
				if (role.LastWave >= int.Parse(Tables.Find("HardLevel", "map_id", id)["need_monster_wave"]))
				{
					eliteMaps[id.ToString()] = CountOf(role.EliteStars, id);
				}
			}
			reply["mapStar"] = new JsonObject { ["1"] = normalMaps, ["2"] = eliteMaps };
			var elite = Tables.Find("HardLevel", "map_id", mapId);
			var stages = new JsonArray();
			var rewards = new JsonArray();
			var waveStars = new JsonObject();
			for (int wave = FirstWave(mapId), show = 1; wave < FirstWave(mapId + 1); wave++, show++)
			{
				stages.Add(new JsonObject
				{
					["advise_power"] = int.Parse(elite["advise_power"]), ["play_num"] = 0, ["is_boss"] = 0,
					["monster_wave"] = wave, ["show_wave"] = show
				});
				rewards.Add(new JsonObject { ["monster_wave"] = wave, ["fight_star3"] = elite["reward"] });
				if (wave <= role.LastWave + 1)
				{
					waveStars[wave.ToString()] = CountOf(role.WaveStars, wave);
				}
			}
			int eliteWave = int.Parse(elite["monster_wave"]);
			reply["mapLt"] = stages;
			reply["waveAtt"] = new JsonObject { ["1"] = new JsonObject(), ["2"] = new JsonObject { [eliteWave.ToString()] = CountOf(role.EliteAttempts, eliteWave) } };
			reply["waveStar"] = new JsonObject { ["1"] = waveStars };
			role.StarBoxes.TryGetValue(mapId, out List<int> claimed);
			var boxes = new JsonArray();
			claimed?.ForEach(n => boxes.Add(n));
			reply["rwdBox"] = new JsonObject { ["1"] = new JsonObject { [mapId.ToString()] = boxes } };
			reply["rwdLt"] = rewards;
			return reply;
		}

		// Star box num of mapId: rwd; 2 when the map has too few stars or the box was claimed.
		static JsonObject StarBox(Request req)
		{
			Role role = req.Role;
			int mapId = req.Int("mapId"), num = req.Int("num");
			var map = Tables.Find("MapLevel", "map_id", mapId);
			if (map == null)
			{
				return req.Reply(-1);
			}
			int stars = MapStars(role, mapId);
			if (!role.StarBoxes.ContainsKey(mapId))
			{
				role.StarBoxes[mapId] = new List<int>();
			}
			if (num < 1 || num > 3 || stars < int.Parse(map["wave_num"]) * num || role.StarBoxes[mapId].Contains(num))
			{
				JsonObject refused = req.Reply(2);
				refused["rwd"] = new JsonArray();
				return refused;
			}
			role.StarBoxes[mapId].Add(num);
			JsonObject reply = req.Reply(1);
			reply["rwd"] = new JsonArray { Rewards.Give(role, 1, 1000 * num), Rewards.Give(role, 2, 10 * num) };
			return reply;
		}

		// A stage: its stars so far, the stamina it costs, its rewards ("p:id:type:num:ratio|...").
		static (int stars, int cost, string rewards) Stage(Role role, int diff, int wave)
		{
			if (diff == 2)
			{
				var elite = Tables.Find("HardLevel", "monster_wave", wave);
				int mapId = int.Parse(elite["map_id"]);
				return (CountOf(role.EliteStars, mapId), int.Parse(elite["cost"]), elite["reward"]);
			}
			int map = MapOfWave(wave);
			return (CountOf(role.WaveStars, wave), int.Parse(Tables.Find("MapLevel", "map_id", map)["cost"]), Tables.Find("HardLevel", "map_id", map)["reward"]);
		}

		// Gives the stage's rewards and the master experience; returns their rwd entries.
		static JsonArray GiveStageRewards(Role role, string rewards, int cost)
		{
			JsonArray rwd = Rewards.GiveCell(role, rewards, 1);
			rwd.Add(Rewards.Give(role, 4, cost));
			return rwd;
		}

		static int MasterExpMax(Role role)
		{
			return int.Parse(Tables.Find("Majesty_exp", "level", role.Level)["exp"]);
		}

		// Sweeps a 3-star stage times times: rwdLt, an entry a sweep. 2 not 3 stars, 3 no elite
		// attempts left, 4 too few sweep tickets, 12 too little stamina.
		static JsonObject Sweep(Request req)
		{
			Role role = req.Role;
			int diff = req.Int("diff"), wave = req.Int("wave"), times = req.Int("times");
			if (times < 1)
			{
				return req.Reply(-1);
			}
			var stage = Stage(role, diff, wave);
			int rs = 1;
			if (stage.stars < 3)
			{
				rs = 2;
			}
			else if (diff == 2 && CountOf(role.EliteAttempts, wave) + times > int.Parse(Tables.Find("HardLevel", "monster_wave", wave)["play_num"]))
			{
				rs = 3;
			}
			else if (CountOf(role.Items, SweepTicket) < times)
			{
				rs = 4;
			}
			else if (role.Stamina < stage.cost * times)
			{
				rs = 12;
			}
			JsonObject reply = req.Reply(rs);
			reply["showWave"] = wave;
			var sweeps = new JsonArray();
			reply["rwdLt"] = sweeps;
			if (rs != 1)
			{
				return reply;
			}
			role.Spend(SweepTicket, times);
			role.Stamina -= stage.cost * times;
			role.Did(Deed.Stage, times);
			if (diff == 2)
			{
				role.EliteAttempts[wave] = CountOf(role.EliteAttempts, wave) + times;
			}
			for (int i = 0; i < times; i++)
			{
				JsonArray rwd = GiveStageRewards(role, stage.rewards, stage.cost);
				sweeps.Add(new JsonObject { ["expMax"] = MasterExpMax(role), ["exp"] = role.Exp, ["lv"] = role.Level, ["rwd"] = rwd });
			}
			return reply;
		}

		/// <summary>The formation a request names: by its place (a map's mapId, a trial's fbid) and its diff.</summary>
		public static string FormationOf(Request req, string place)
		{
			return place + " " + req.Int(place) + " " + req.Int("diff");
		}

		// The heroes and the master to choose from: heroLt, majestLt (cz the hero's slot, 1-based, or 0).
		public static JsonObject HeroesToChoose(Request req, Func<Hero, int> slot)
		{
			Role role = req.Role;
			return Choices(role, slot, req.Reply(1));
		}

		/// <summary>The role's heroes (heroLt, cz each one's slot) and masters (majestLt, cz 1 the one sent into battle) as a choice of fighters shows them.</summary>
		public static JsonObject Choices(Role role, Func<Hero, int> slot, JsonObject reply)
		{
			var heroes = new JsonObject();
			foreach (Hero hero in role.Heroes)
			{
				var row = Tables.Find("Hero", "id", hero.Id);
				heroes[hero.Id.ToString()] = new JsonObject
				{
					["name"] = row["name"], ["lv"] = hero.Level, ["star"] = hero.Star, ["color"] = hero.Color,
					["occur"] = int.Parse(row["profess"]), ["cz"] = slot(hero), ["zdl"] = Power(hero)
				};
			}
			reply["heroLt"] = heroes;
			var masters = new JsonObject();
			foreach (Hero master in role.Masters)
			{
				var row = Tables.Find("Majesty", "id", master.Id);
				masters[master.Id.ToString()] = new JsonObject
				{
					["name"] = row["name"], ["lv"] = role.Level, ["star"] = master.Star, ["color"] = master.Color,
					["occur"] = int.Parse(row["profess"]), ["cz"] = master.Id == role.MasterId ? 1 : 0
				};
			}
			reply["majestLt"] = masters;
			return reply;
		}

		// A hero's power: its colour's basic stats added up.
		static int Power(Hero hero)
		{
			int power = 0;
			foreach (var stat in Fighter("HeroColor", hero.Id, hero.Color)["pro"].AsObject())
			{
				power += (int)stat.Value;
			}
			return power;
		}

		// A fighter's stats (its colour's basic ones) and skills, every one at level 1.
		public static JsonObject Fighter(string table, int id, int color)
		{
			var row = Tables.Rows(table).Find(r => r["heroID"] == id.ToString() && r["color"] == color.ToString());
			var skills = new JsonObject();
			for (int i = 1; i <= 6; i++)
			{
				skills[i.ToString()] = new JsonObject { ["level"] = 1 };
			}
			return new JsonObject
			{
				["pro"] = new JsonObject
				{
					["attack"] = int.Parse(row["basic_attk"]), ["speed"] = int.Parse(row["basic_speed"]), ["rang"] = int.Parse(row["basic_rang"]),
					["hp"] = int.Parse(row["basic_hp"]), ["defense"] = int.Parse(row["basic_defense"]), ["hit"] = int.Parse(row["basic_hit"]),
					["eva"] = int.Parse(row["basic_eva"]), ["crit"] = int.Parse(row["basic_crit"]), ["toughness"] = int.Parse(row["basic_toughness"]),
					["kill"] = int.Parse(row["basic_kill"]), ["guard"] = int.Parse(row["basic_guard"])
				},
				["sk"] = skills
			};
		}

		// A battle of the stage with the chosen heroes (hidLt, the master first): its monsters and the
		// fighters. The stage's stamina is spent.
		static JsonObject Battle(Request req)
		{
			Role role = req.Role;
			int diff = req.Int("diff"), wave = req.Int("wave");
			role.Stamina = Math.Max(0, role.Stamina - Stage(role, diff, wave).cost);
			List<Spawn> waveSpawns = null;
			if (diff != 2 && wave > role.LastWave)
			{
				req.State.Waves.TryGetValue(wave, out waveSpawns);
			}
			var map = diff == 2 ? Tables.Find("HardLevel", "monster_wave", wave) : Tables.Find("HardLevel", "map_id", MapOfWave(wave));
			return Fight(req, waveSpawns ?? StageSpawns(map), wave);
		}

		// The monsters of a stage of the map (its HardLevel row) as the rule at the top says.
		static List<Spawn> StageSpawns(Dictionary<string, string> map)
		{
			MonsterKind kind = new MonsterKind { Hp = 200 + int.Parse(map["advise_power"]) / 20 };
			var spawns = new List<Spawn>();
			for (int group = 0; group < 3; group++)
			{
				spawns.Add(new Spawn { Monster = kind, Start = 1 + 2 * group, Interval = 6, Count = int.Parse(map["map_id"]) + 1 });
			}
			return spawns;
		}

		/// <summary>A map battle's monsters (map_monster, monster) and the chosen heroes (hidLt) and master as fighters.</summary>
		public static JsonObject Fight(Request req, List<Spawn> waveSpawns, int wave)
		{
			Role role = req.Role;
			role.Fighters.Clear();
			JsonObject reply = req.Reply(1);
			var spawns = new JsonArray();
			var monsters = new JsonObject();
			foreach (Spawn spawn in waveSpawns)
			{
				spawns.Add(new JsonObject
				{
					["monster_id"] = spawn.Monster.Id, ["road_num"] = spawn.Road, ["cd_time"] = spawn.Interval,
					["start_time"] = spawn.Start, ["monster_num"] = spawn.Count, ["wave"] = wave
				});
				monsters[spawn.Monster.Id.ToString()] = spawn.Monster.Reply();
			}
			reply["map_monster"] = spawns;
			reply["monster"] = monsters;
			var heroes = new JsonObject();
			foreach (JsonNode id in req.Body["hidLt"] as JsonArray ?? new JsonArray())
			{
				Hero hero = role.Heroes.Find(h => h.Id == (int)id);
				if (hero != null)
				{
					heroes[hero.Id.ToString()] = Fighter("HeroColor", hero.Id, hero.Color);
					role.Fighters.Add(hero.Id);
				}
			}
			reply["heroLt"] = heroes;
			reply["majest"] = Master(role);
			return reply;
		}

		/// <summary>The role's master as a fighter (majest): its stats, skills, wing and weapon.</summary>
		public static JsonObject Master(Role role)
		{
			JsonObject master = Fighter("Majesty_Color", role.MasterId, 1);
			master["heroId"] = role.MasterId;
			master["wing"] = new JsonObject { ["id"] = role.WingId, ["color"] = role.WingColor };
			master["weapon"] = new JsonObject { ["id"] = role.WeaponId, ["color"] = role.WeaponColor };
			return master;
		}

		// The formation: form {"slot+1": hero, "0": master}; each hero keeps its slot (cz) or none (0).
		public static JsonObject Formation(Request req, Action<Hero, int> place)
		{
			Role role = req.Role;
			var form = req.Body["form"] as JsonObject;
			if (form == null)
			{
				return req.Reply(-1);
			}
			foreach (Hero hero in role.Heroes)
			{
				place(hero, 0);
				foreach (var pair in form)
				{
					if (pair.Key != "0" && pair.Value.ToString() == hero.Id.ToString())
					{
						place(hero, int.Parse(pair.Key));
					}
				}
			}
			return req.Reply(1);
		}

		// A battle's result from the monsters that got away (lostNum): a win gives the stars, the
		// rewards, the experience and, on a normal stage, opens the next one.
		static JsonObject Result(Request req)
		{
			Role role = req.Role;
			int diff = req.Int("diff"), wave = req.Int("wave"), lost = req.Int("lostNum");
			var stage = Stage(role, diff, wave);
			int star = Star(lost);
			if (star > 0)
			{
				role.Did(Deed.Stage);
				if (diff == 2)
				{
					int mapId = int.Parse(Tables.Find("HardLevel", "monster_wave", wave)["map_id"]);
					role.EliteStars[mapId] = Math.Max(stage.stars, star);
					role.EliteAttempts[wave] = CountOf(role.EliteAttempts, wave) + 1;
				}
				else
				{
					role.WaveStars[wave] = Math.Max(stage.stars, star);
					role.LastWave = Math.Max(role.LastWave, wave);
				}
			}
			return Settle(req, star, stage.rewards, stage.cost);
		}

		/// <summary>A battle's stars from the monsters that got away; 0 is a defeat.</summary>
		public static int Star(int lost)
		{
			return lost == 0 ? 3 : lost <= 3 ? 2 : lost < 10 ? 1 : 0;
		}

		/// <summary>
		/// A map battle's result reply: won (stars), the rewards, the master's experience and each
		/// fighter's (rwd, hlt); the role's level and experience.
		/// </summary>
		public static JsonObject Settle(Request req, int star, string rewards, int cost)
		{
			Role role = req.Role;
			JsonObject reply = req.Reply(1);
			reply["star"] = star;
			if (star > 0)
			{
				JsonArray rwd = GiveStageRewards(role, rewards, cost);
				var heroes = new JsonArray();
				foreach (int id in role.Fighters)
				{
					Hero hero = role.Heroes.Find(h => h.Id == id);
					int level = hero.Level;
					hero.Exp += cost;
					int expMax = Rewards.LevelUp("HeroExp", ref hero.Level, ref hero.Exp);
					heroes.Add(new JsonObject
					{
						["expMax"] = expMax, ["exp"] = hero.Exp, ["hid"] = id, ["name"] = Tables.Find("Hero", "id", id)["name"],
						["lvup"] = hero.Level > level ? 1 : 0, ["lv"] = hero.Level
					});
				}
				if (heroes.Count > 0)
				{
					rwd.Add(new JsonObject { ["id"] = 5, ["type"] = 5, ["num"] = cost, ["zh"] = 0 });
				}
				reply["rwd"] = rwd;
				reply["hlt"] = heroes;
			}
			reply["expMax"] = MasterExpMax(role);
			reply["exp"] = role.Exp;
			reply["lv"] = role.Level;
			reply["sdq"] = CountOf(role.Items, SweepTicket);
			return reply;
		}
	}

	/// <summary>A role's map progress.</summary>
	public sealed partial class Role
	{
		/// <summary>Stars of each normal stage (wave, 1-based) won.</summary>
		public readonly Dictionary<int, int> WaveStars = new Dictionary<int, int>();
		/// <summary>Stars of each map's elite stage won.</summary>
		public readonly Dictionary<int, int> EliteStars = new Dictionary<int, int>();
		/// <summary>Today's attempts of an elite stage, by its monster_wave.</summary>
		public readonly Dictionary<int, int> EliteAttempts = new Dictionary<int, int>();
		/// <summary>The star boxes (1-3) claimed of each map.</summary>
		public readonly Dictionary<int, List<int>> StarBoxes = new Dictionary<int, List<int>>();
		/// <summary>The heroes of the battle begun last (act_7002).</summary>
		public readonly List<int> Fighters = new List<int>();
	}

	public sealed partial class Hero
	{
		/// <summary>Its slot in each formation of map battles and trials (MapActions.FormationOf), 1-based.</summary>
		public readonly Dictionary<string, int> Slots = new Dictionary<string, int>();

		/// <summary>Its slot in the formation, 1-based; 0 when it is not placed there (cz).</summary>
		public int SlotIn(string formation)
		{
			Slots.TryGetValue(formation, out int slot);
			return slot;
		}
	}

	/// <summary>The monsters of map battles.</summary>
	public sealed partial class State
	{
		/// <summary>A stage's monsters while it is not yet won, by its wave; a stage not named fights its map's (StageSpawns).
		/// Each lasts through the guide's steps in its battle (TFGuideManager.CombatingGuideN): stage 1 keeps a soldier
		/// on the road through its 80 s (they point at the first monster), stage 2 through its helper 1040 joining at
		/// 10 s, stage 3 past its 59 s step with its boss (img 1006) from 43 s, alive at its 46 s and 49 s steps, and
		/// stage 6 past its big skill at 40 s.</summary>
		public readonly Dictionary<int, List<Spawn>> Waves = new Dictionary<int, List<Spawn>>
		{
			[1] = new List<Spawn>
			{
				new Spawn { Monster = MonsterKind.Slow, Start = 1, Interval = 2, Count = 13 },
				new Spawn { Monster = MonsterKind.Slow, Start = 27, Interval = 2, Count = 13 },
				new Spawn { Monster = MonsterKind.Slow, Start = 53, Interval = 2, Count = 13 }
			},
			[2] = new List<Spawn>
			{
				new Spawn { Monster = MonsterKind.Slow, Start = 1, Interval = 2, Count = 6 },
				new Spawn { Monster = MonsterKind.Slow, Start = 13, Interval = 2, Count = 6 },
				new Spawn { Monster = MonsterKind.Slow, Start = 25, Interval = 2, Count = 6 }
			},
			[3] = new List<Spawn>
			{
				new Spawn { Monster = MonsterKind.Slow, Start = 1, Interval = 2, Count = 13 },
				new Spawn { Monster = MonsterKind.Slow, Start = 27, Interval = 2, Count = 18 },
				new Spawn { Monster = MonsterKind.Boss, Start = 43 }
			},
			[6] = new List<Spawn>
			{
				new Spawn { Monster = MonsterKind.Slow, Start = 1, Interval = 2, Count = 9 },
				new Spawn { Monster = MonsterKind.Slow, Start = 19, Interval = 2, Count = 9 },
				new Spawn { Monster = MonsterKind.Slow, Start = 37, Interval = 2, Count = 9 }
			}
		};

		/// <summary>The hero trial's monsters: three spawn groups (the game counts a wave in threes), one monster each, on road 1.</summary>
		public List<Spawn> Spawns = new List<Spawn>
		{
			new Spawn { Monster = MonsterKind.Soldier, Start = 1 },
			new Spawn { Monster = MonsterKind.Soldier, Start = 4 },
			new Spawn { Monster = MonsterKind.Soldier, Start = 7 }
		};
	}

	/// <summary>A spawn group: Count monsters on a road (1-based), the first after Start seconds, then one each Interval.</summary>
	public sealed class Spawn
	{
		public MonsterKind Monster;
		public int Road = 1;
		public float Start;
		public float Interval = 1;
		public int Count = 1;
	}

	/// <summary>A monster's attributes as the battle reply gives them (Img names its Character/Monster bundle).</summary>
	public sealed class MonsterKind
	{
		public static readonly MonsterKind Soldier = new MonsterKind();
		public static readonly MonsterKind Slow = new MonsterKind { MoveSpeed = 0.5f };
		/// <summary>The guide's stage-3 general (猛将血量极多): its helpers' blows take it down after the step of 59 s.</summary>
		public static readonly MonsterKind Boss = new MonsterKind { Id = 2, Img = 1006, Type = 7, Hp = 20000, MoveSpeed = 0.3f };

		public int Id = 1;
		public int Img = 1;
		public int Hp = 50;
		public float MoveSpeed = 2;
		/// <summary>monster_type: 7 a boss (TFEnumDefine.TFMonsterType.Archive), which counts three if it gets away.</summary>
		public int Type = 1;
		/// <summary>Seconds between its splits; 0: it does not split.</summary>
		public float Split;

		internal JsonObject Reply()
		{
			return new JsonObject
			{
				["id"] = Id, ["img"] = Img, ["size"] = 1, ["monster_type"] = Type, ["division_type"] = Split, ["magic_def"] = 1,
				["physics_def"] = 1, ["hp"] = Hp, ["rate"] = 0, ["evade"] = 0, ["crit"] = 0, ["tenacity"] = 0, ["kill"] = 0,
				["guard"] = 0, ["lv"] = 1, ["move_speed"] = MoveSpeed, ["attack"] = 0, ["attack_speed"] = 0, ["attack_rang"] = 0,
				["defense"] = 0
			};
		}
	}
}
