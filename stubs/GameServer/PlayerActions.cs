// Stand-in for the game's server: the role actions (has a role, create a role, player data) and the "b" block of every reply.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class PlayerActions
	{
		public static void Register(Dictionary<string, Handler> handlers)
		{
			handlers["act_1003"] = HasRole;
			handlers["act_1007"] = CreateRole;
			handlers["act_1005"] = PlayerData;
		}

		/// <summary>The player's base data (TcpPlayerBaseData), sent as "b".</summary>
		public static JsonObject BaseBlock(Role role)
		{
			return new JsonObject
			{
				["lv"] = role.Level, ["c"] = role.Coins, ["d"] = role.Diamonds, ["act"] = role.Stamina,
				["act_t"] = role.StaminaTimer, ["bgsy"] = role.BagSpace, ["mail"] = role.Mail
			};
		}

		// 1 has a role here (uId), 3 the server takes no players (full or in maintenance), 4 create one.
		static JsonObject HasRole(Request req)
		{
			Account account = req.State.FindAccount(req.Str("zhId"));
			ServerEntry server = req.State.FindServer(req.Int("serverId"));
			if (account == null || server == null)
			{
				return req.Reply(-1);
			}
			if (server.Status != 1)
			{
				return req.Reply(3);
			}
			req.Role = req.State.FindRole(account.ZhId, server.Id);
			if (req.Role == null)
			{
				return req.Reply(4);
			}
			JsonObject reply = req.Reply(1);
			reply["uId"] = req.Role.UId;
			return reply;
		}

		// 1 created (uId); 2 the name is taken on that server or the account has a role there.
		static JsonObject CreateRole(Request req)
		{
			Account account = req.State.FindAccount(req.Str("zhId"));
			int serverId = req.Int("serverId");
			string name = req.Str("name");
			if (account == null || req.State.FindServer(serverId) == null)
			{
				return req.Reply(-1);
			}
			if (req.State.FindRole(account.ZhId, serverId) != null || req.State.Roles.Exists(r => r.ServerId == serverId && r.Name == name))
			{
				return req.Reply(2);
			}
			req.Role = req.State.AddRole(account, serverId, name, req.Int("headIcon"));
			// A new player's heroes: the one the guide's first battle places, and the one its second
			// battle brings along, whom the first battle's choice hides (TFSelectHeroPanel.SetGuideDefaultData).
			req.Role.Heroes.Add(new Hero { Id = 1038 });
			req.Role.Heroes.Add(new Hero { Id = 1031 });
			JsonObject reply = req.Reply(1);
			reply["uId"] = req.Role.UId;
			return reply;
		}

		// The player data (TcpPlayerData), with the account's current session "ss".
		static JsonObject PlayerData(Request req)
		{
			Role role = req.Role;
			JsonObject reply = req.Reply(1);
			reply["pkLm"] = role.PkLm;
			reply["exp"] = role.Exp;
			reply["tiro"] = role.Tiro;
			reply["lastWave"] = role.LastWave;
			reply["hdIcon"] = role.HeadIcon;
			reply["UserName"] = role.Name;
			reply["ss"] = req.State.FindAccount(role.ZhId).Session;
			reply["vipLevel"] = role.VipLevel;
			reply["vipExp"] = role.VipExp;
			reply["zg"] = new JsonObject
			{
				["id"] = role.MasterId,
				["wing"] = new JsonObject { ["id"] = role.WingId, ["color"] = role.WingColor },
				["weapon"] = new JsonObject { ["id"] = role.WeaponId, ["color"] = role.WeaponColor }
			};
			return reply;
		}
	}
}
