// Stand-in for the game's server: the master's wings (its worn wing, the wings it owns, wearing one,
// advancing it, cultivating it and keeping a cultivation). Costs come from the tables: an advance the
// MasterWings row of the wing's colour (upItemId x upItemNum, up to the table's last colour), a
// cultivation the MasterWingsTrain row of its kind (costItemId x costItemNum, from its vipLevel).
// Picked here: a cultivation raises each stat by the row's randomMax, up to the colour's maximum,
// and waits to be kept (add 0).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class WingActions
	{
		public static void Register(Dictionary<string, Handler> handlers)
		{
			handlers["act_9030"] = req => MasterActions.WithMaster(req, (role, master) => 1, Worn);
			handlers["act_9031"] = req => MasterActions.WithMaster(req, (role, master) => Wear(role, req.Int("seq")), Worn);
			handlers["act_9032"] = req => MasterActions.WithMaster(req, (role, master) => Advance(role), null);
			handlers["act_9033"] = req => MasterActions.WithMaster(req, (role, master) => Cultivate(role, req.Int("type")), Gains);
			handlers["act_9034"] = req => MasterActions.WithMaster(req, (role, master) => Keep(role), null);
			handlers["act_9035"] = Owned;
		}

		// wv: the worn wing, dj: the advance items the role has.
		static void Worn(Role role, Hero master, JsonObject reply)
		{
			Wing wing = role.WornWing();
			reply["wv"] = WingBlock(wing);
			reply["dj"] = wing == null ? 0 : role.Count(int.Parse(Row(wing, wing.Color)["upItemId"]));
		}

		// 1 worn; 3 the role has no such wing.
		static int Wear(Role role, int seq)
		{
			Wing wing = role.Wings.Find(w => w.Seq == seq);
			if (wing == null)
			{
				return 3;
			}
			role.WingSeq = seq;
			role.WingGain = null;
			role.WingId = wing.Id;
			role.WingColor = wing.Color;
			return 1;
		}

		// 1 a colour up (rs only); 3 no wing worn, 4 at the table's last colour, 5 too few items.
		static int Advance(Role role)
		{
			Wing wing = role.WornWing();
			if (wing == null)
			{
				return 3;
			}
			var row = Row(wing, wing.Color);
			if (Row(wing, wing.Color + 1) == null)
			{
				return 4;
			}
			if (!role.Spend(int.Parse(row["upItemId"]), int.Parse(row["upItemNum"])))
			{
				return 5;
			}
			role.WingColor = ++wing.Color;
			return 1;
		}

		// 1 the gains to keep; 3 no wing worn, 4 too few items, 14 below the kind's VIP level.
		static int Cultivate(Role role, int type)
		{
			Wing wing = role.WornWing();
			var train = Tables.Find("MasterWingsTrain", "id", type);
			if (wing == null || train == null)
			{
				return 3;
			}
			if (role.VipLevel < int.Parse(train["vipLevel"]))
			{
				return 14;
			}
			if (!role.Spend(int.Parse(train["costItemId"]), int.Parse(train["costItemNum"])))
			{
				return 4;
			}
			var row = Row(wing, wing.Color);
			int gain = int.Parse(train["randomMax"]);
			role.WingGain = new[]
			{
				Math.Min(gain, int.Parse(row["maxAttack"]) - wing.Att), Math.Min(gain, int.Parse(row["maxHp"]) - wing.Hp),
				Math.Min(gain, int.Parse(row["maxDefense"]) - wing.Def)
			};
			return 1;
		}

		// add 0: the gains wait to be kept; proAdd "1" attack, "2" hp, "3" defence.
		static void Gains(Role role, Hero master, JsonObject reply)
		{
			reply["add"] = 0;
			reply["proAdd"] = new JsonObject { ["1"] = role.WingGain[0], ["2"] = role.WingGain[1], ["3"] = role.WingGain[2] };
		}

		// 1 the last cultivation's gains kept (rs only); 3 none to keep.
		static int Keep(Role role)
		{
			Wing wing = role.WornWing();
			if (wing == null || role.WingGain == null)
			{
				return 3;
			}
			wing.Att += role.WingGain[0];
			wing.Hp += role.WingGain[1];
			wing.Def += role.WingGain[2];
			role.WingGain = null;
			return 1;
		}

		// The wings the role owns (wlt, an object of them).
		static JsonObject Owned(Request req)
		{
			JsonObject wings = new JsonObject();
			foreach (Wing wing in req.Role.Wings)
			{
				wings[wing.Seq.ToString()] = WingBlock(wing);
			}
			JsonObject reply = req.Reply(1);
			reply["wlt"] = wings;
			return reply;
		}

		/// <summary>A wing as the client reads it; seq 0 and no stats where none is worn.</summary>
		public static JsonObject WingBlock(Wing wing)
		{
			wing = wing ?? new Wing { Id = 0, Color = 0 };
			return new JsonObject
			{
				["seq"] = wing.Seq, ["id"] = wing.Id, ["color"] = wing.Color,
				["pro"] = new JsonObject { ["att"] = wing.Att, ["hp"] = wing.Hp, ["def"] = wing.Def }
			};
		}

		static Dictionary<string, string> Row(Wing wing, int color)
		{
			return Tables.Rows("MasterWings").Find(r => r["wingId"] == wing.Id.ToString() && r["wingColor"] == color.ToString());
		}
	}

	public sealed partial class Role
	{
		/// <summary>The wings the role owns, the one its master wears (WingSeq, 0 none), and the gains of a cultivation not yet kept.</summary>
		public readonly List<Wing> Wings = new List<Wing>();
		public int WingSeq;
		public int[] WingGain;

		/// <summary>Num new wings of the id and colour, each with the next seq.</summary>
		public void AddWings(int id, int color, int num)
		{
			for (int i = 0; i < num; i++)
			{
				Wings.Add(new Wing { Seq = Wings.Count + 1, Id = id, Color = color });
			}
		}

		public Wing WornWing()
		{
			return Wings.Find(w => w.Seq == WingSeq && WingSeq != 0);
		}
	}

	/// <summary>A wing a role owns (MasterWings wingId), told apart by its seq.</summary>
	public sealed class Wing
	{
		public int Seq;
		public int Id = 70001;
		public int Color = 1;
		public int Att;
		public int Hp;
		public int Def;
	}
}
