// Stand-in for the game's server: pay and first pay. A pay itself reaches a real server from the pay platform, not from
// the client, so here a pay is recorded only by setting a role's VipExp (the ingots paid, "vd"). Where it must pick:
// first pay's state is 2 before any pay, 1 paid and not yet claimed, 0 claimed.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class PayActions
	{
		public static void Register(Dictionary<string, Handler> handlers)
		{
			handlers["act_2003"] = Pay;
			handlers["act_2041"] = FirstPay;
			handlers["act_2040"] = FirstPayClaim;
		}

		// The pay screen (XHHelpPareJsonData.ParsePayData): VIP level, ingots paid, and whether a pay was made (sc 1) or not (0).
		static JsonObject Pay(Request req)
		{
			Role role = req.Role;
			JsonObject reply = req.Reply(1);
			reply["vlv"] = role.VipLevel;
			reply["vd"] = role.VipExp;
			reply["sc"] = role.VipExp > 0 ? 1 : 0;
			return reply;
		}

		// First pay's state (XHHelpPareJsonData.PareFirstPay): sc.
		static JsonObject FirstPay(Request req)
		{
			Role role = req.Role;
			JsonObject reply = req.Reply(1);
			reply["sc"] = role.VipExp == 0 ? 2 : role.FirstPayClaimed ? 0 : 1;
			return reply;
		}

		// Claim first pay's rewards (SevenDayAndFirstPay 101): 1 claimed (rwd), 2 no pay made, 3 claimed before.
		static JsonObject FirstPayClaim(Request req)
		{
			Role role = req.Role;
			if (role.VipExp == 0)
			{
				return req.Reply(2);
			}
			if (role.FirstPayClaimed)
			{
				return req.Reply(3);
			}
			role.FirstPayClaimed = true;
			JsonObject reply = req.Reply(1);
			reply["rwd"] = Rewards.GiveCell(role, Tables.Find("SevenDayAndFirstPay", "id", 101)["reward"], 1);
			return reply;
		}
	}

	public sealed partial class Role
	{
		/// <summary>First pay's rewards claimed (act_2040).</summary>
		public bool FirstPayClaimed;
	}
}
