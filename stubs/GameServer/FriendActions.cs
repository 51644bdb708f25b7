// Stand-in for the game's server: friends (list and requests, suggestions, search, add, answer,
// delete, block list, unblock) and friend chat. Its picks: suggestions are the server's players
// that are neither the role nor its friends; a friend chat reply holds the role's friend lines it
// has not been sent yet, as the client sends no last id.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class FriendActions
	{
		public static void Register(Dictionary<string, Handler> handlers)
		{
			handlers["act_3000"] = Friends;
			handlers["act_3011"] = Suggestions;
			handlers["act_3006"] = Search;
			handlers["act_3001"] = Add;
			handlers["act_3002"] = Answer;
			handlers["act_3008"] = AnswerAll;
			handlers["act_3003"] = Delete;
			handlers["act_3005"] = BlockList;
			handlers["act_3007"] = Unblock;
			handlers["act_3009"] = FriendChat;
			handlers["act_3010"] = FriendChatSend;
		}

		// ufLt: friends, reqLt: players asking to be friends.
		static JsonObject Friends(Request req)
		{
			JsonObject reply = req.Reply(1);
			reply["ufLt"] = Players(req.State, req.Role.Friends);
			reply["reqLt"] = Players(req.State, req.Role.Requests);
			return reply;
		}

		static JsonObject Suggestions(Request req)
		{
			Role role = req.Role;
			List<string> uIds = new List<string>();
			foreach (Role r in req.State.Roles)
			{
				uIds.Add(r.UId);
			}
			foreach (Role r in req.State.Others)
			{
				uIds.Add(r.UId);
			}
			uIds.RemoveAll(u => u == role.UId || role.Friends.Contains(u) || req.State.FindPlayer(u).ServerId != role.ServerId);
			JsonObject reply = req.Reply(1);
			reply["lt"] = Players(req.State, uIds);
			return reply;
		}

		// uf: the player of that name on the server; 2 none, 3 the role itself.
		static JsonObject Search(Request req)
		{
			string name = req.Str("reqName");
			int serverId = req.Int("serverId");
			Role found = req.State.Roles.Find(r => r.Name == name && r.ServerId == serverId) ?? req.State.Others.Find(r => r.Name == name && r.ServerId == serverId);
			if (found == null || found == req.Role)
			{
				return req.Reply(found == null ? 2 : 3);
			}
			JsonObject reply = req.Reply(1);
			reply["uf"] = Player(found);
			return reply;
		}

		// A request to the player; 2 already friends, 3 no such player, 4 the role itself.
		static JsonObject Add(Request req)
		{
			Role role = req.Role;
			Role other = req.State.FindPlayer(req.Str("reqUid"));
			if (other == null || other == role)
			{
				return req.Reply(other == null ? 3 : 4);
			}
			if (role.Friends.Contains(other.UId))
			{
				return req.Reply(2);
			}
			if (!other.Requests.Contains(role.UId))
			{
				other.Requests.Add(role.UId);
			}
			return req.Reply(1);
		}

		// type 1 accepts the player's request, 2 refuses it; 2 no such request, 3 the role's friends are
		// at the limit, 4 the other's are.
		static JsonObject Answer(Request req)
		{
			Role role = req.Role;
			string uId = req.Str("reqUid");
			if (!role.Requests.Contains(uId))
			{
				return req.Reply(2);
			}
			return req.Reply(req.Int("type") == 1 ? Accept(req.State, role, uId) : Refuse(role, uId));
		}

		// Answers every request: type 1 accepts, 2 refuses; ufLt: the friends after it.
		static JsonObject AnswerAll(Request req)
		{
			Role role = req.Role;
			int rs = 1;
			foreach (string uId in role.Requests.ToArray())
			{
				if ((req.Int("type") == 1 ? Accept(req.State, role, uId) : Refuse(role, uId)) != 1)
				{
					rs = 3;
					break;
				}
			}
			JsonObject reply = req.Reply(rs);
			reply["ufLt"] = Players(req.State, role.Friends);
			return reply;
		}

		static int Accept(State state, Role role, string uId)
		{
			Role other = state.FindPlayer(uId);
			int limit = int.Parse(Tables.Find("Init_info", "id", 43)["value"]);
			if (role.Friends.Count >= limit)
			{
				return 3;
			}
			if (other != null && other.Friends.Count >= limit)
			{
				return 4;
			}
			role.Requests.Remove(uId);
			role.Friends.Add(uId);
			other?.Friends.Add(role.UId);
			return 1;
		}

		static int Refuse(Role role, string uId)
		{
			role.Requests.Remove(uId);
			return 1;
		}

		static JsonObject Delete(Request req)
		{
			Role role = req.Role;
			string uId = req.Str("reqUid");
			role.Friends.Remove(uId);
			req.State.FindPlayer(uId)?.Friends.Remove(role.UId);
			return req.Reply(1);
		}

		// blackLt: the players the role has blocked.
		static JsonObject BlockList(Request req)
		{
			JsonObject reply = req.Reply(1);
			reply["blackLt"] = Players(req.State, req.Role.Blocked);
			return reply;
		}

		static JsonObject Unblock(Request req)
		{
			req.Role.Blocked.Remove(req.Str("reqUid"));
			return req.Reply(1);
		}

		// lt: the role's friend chat lines not sent to it yet.
		static JsonObject FriendChat(Request req)
		{
			Role role = req.Role;
			JsonArray lines = new JsonArray();
			foreach (ChatLine line in req.State.Chat)
			{
				if (line.Channel == ChatChannel.Friend && line.Id > role.FriendChatSent && line.Involves(role))
				{
					lines.Add(line.Json());
				}
			}
			role.FriendChatSent = req.State.Chat.Count;
			JsonObject reply = req.Reply(1);
			reply["lt"] = lines;
			return reply;
		}

		// A line to the friend rId, then the lines as act_3009 gives them; 2 no such player.
		static JsonObject FriendChatSend(Request req)
		{
			Role to = req.State.FindPlayer(req.Str("rId"));
			if (to == null)
			{
				return req.Reply(2);
			}
			req.State.AddChat(ChatChannel.Friend, req.Role, to, req.Str("content"));
			return FriendChat(req);
		}

		static JsonArray Players(State state, List<string> uIds)
		{
			JsonArray players = new JsonArray();
			foreach (string uId in uIds)
			{
				Role player = state.FindPlayer(uId);
				if (player != null)
				{
					players.Add(Player(player));
				}
			}
			return players;
		}

		// A player as the client's friend parser reads it (ol 1 online, 0 not).
		static JsonObject Player(Role player)
		{
			return new JsonObject
			{
				["uid"] = player.UId, ["uname"] = player.Name, ["ol"] = player.Online ? 1 : 0, ["level"] = player.Level,
				["vip"] = player.VipLevel, ["zdl"] = 0, ["head"] = player.HeadIcon.ToString()
			};
		}
	}

	public sealed partial class Role
	{
		/// <summary>Friends (uids).</summary>
		public readonly List<string> Friends = new List<string>();
		/// <summary>Players who asked this role to be friends (uids).</summary>
		public readonly List<string> Requests = new List<string>();
		/// <summary>The id of the last chat line when act_3009 last answered it.</summary>
		public int FriendChatSent;
	}
}
