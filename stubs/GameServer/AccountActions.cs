// Stand-in for the game's server: the welcome actions (notices and server list, visitor login, login, register).
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class AccountActions
	{
		public static void Register(Dictionary<string, Handler> handlers)
		{
			handlers["act_0006"] = GameInfo;
			handlers["act_0005"] = VisitorLogin;
			handlers["act_0002"] = Login;
			handlers["act_0001"] = CreateAccount;
		}

		// Notices and server list (TcpGameInfo: nlt, serverLt).
		static JsonObject GameInfo(Request req)
		{
			JsonArray notices = new JsonArray();
			foreach (Notice n in req.State.Notices)
			{
				notices.Add(new JsonObject { ["title"] = n.Title, ["content"] = n.Content, ["add_date"] = n.Date });
			}
			JsonArray servers = new JsonArray();
			foreach (ServerEntry s in req.State.Servers)
			{
				servers.Add(new JsonObject
				{
					["server_id"] = s.Id, ["server_part"] = s.Part, ["server_name"] = s.Name,
					["server_ip"] = "127.0.0.1", ["server_port"] = req.Port, ["status"] = s.Status
				});
			}
			JsonObject reply = req.Reply(1);
			reply["nlt"] = notices;
			reply["serverLt"] = servers;
			return reply;
		}

		// Visitor login by device id (TcpLoginId: zhId); the first one makes the visitor account.
		static JsonObject VisitorLogin(Request req)
		{
			string mac = req.Str("macadr");
			Account account = req.State.FindVisitor(mac) ?? req.State.AddAccount(null, null, mac);
			return LoggedIn(req, account);
		}

		// Login: 1 ok (zhId), 0 no such account, 2 wrong password.
		static JsonObject Login(Request req)
		{
			Account account = req.State.FindAccountByEmail(req.Str("email"));
			if (account == null)
			{
				return req.Reply(0);
			}
			if (account.Password != req.Str("pwd"))
			{
				return req.Reply(2);
			}
			return LoggedIn(req, account);
		}

		static JsonObject LoggedIn(Request req, Account account)
		{
			req.State.NewSession(account);
			JsonObject reply = req.Reply(1);
			reply["zhId"] = account.ZhId;
			return reply;
		}

		// Register: 1 ok; an email already taken gets 2 (the client refuses on any code but 1).
		static JsonObject CreateAccount(Request req)
		{
			string email = req.Str("email");
			if (req.State.FindAccountByEmail(email) != null)
			{
				return req.Reply(2);
			}
			req.State.AddAccount(email, req.Str("pwd"), req.Str("macadr"));
			return req.Reply(1);
		}
	}
}
