// Stand-in for the game's server: chat (lines since the last ids the client holds, world, guild,
// private, block) and the other players of the server, who chat and make friends with the roles
// played here. Its picks: a role is in no guild (guild chat is refused); the lines of a blocked
// player are left out of the blocker's chat.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class ChatActions
	{
		public static void Register(Dictionary<string, Handler> handlers)
		{
			handlers["act_3101"] = Lines;
			handlers["act_3102"] = World;
			handlers["act_3103"] = Guild;
			handlers["act_3104"] = Private;
			handlers["act_3004"] = Block;
		}

		// wdLt: world lines after wdLtId, pLt: the role's private lines after zhLtId, lmLt: guild lines (none).
		static JsonObject Lines(Request req)
		{
			Role role = req.Role;
			JsonArray world = new JsonArray();
			JsonArray own = new JsonArray();
			foreach (ChatLine line in req.State.Chat)
			{
				if (role.Blocked.Contains(line.SId))
				{
					continue;
				}
				if (line.Channel == ChatChannel.World && line.Id > req.Int("wdLtId"))
				{
					world.Add(line.Json());
				}
				else if (line.Channel == ChatChannel.Private && line.Id > req.Int("zhLtId") && line.Involves(role))
				{
					own.Add(line.Json());
				}
			}
			JsonObject reply = req.Reply(1);
			reply["wdLt"] = world;
			reply["pLt"] = own;
			reply["lmLt"] = new JsonArray();
			return reply;
		}

		static JsonObject World(Request req)
		{
			req.State.AddChat(ChatChannel.World, req.Role, null, req.Str("content"));
			return Lines(req);
		}

		// 2: not in a guild.
		static JsonObject Guild(Request req)
		{
			return req.Reply(2);
		}

		// 2: no such player.
		static JsonObject Private(Request req)
		{
			Role to = req.State.FindPlayer(req.Str("rId"));
			if (to == null)
			{
				return req.Reply(2);
			}
			req.State.AddChat(ChatChannel.Private, req.Role, to, req.Str("content"));
			return Lines(req);
		}

		// 2: no such player, 3: the role itself.
		static JsonObject Block(Request req)
		{
			Role role = req.Role;
			Role other = req.State.FindPlayer(req.Str("reqUid"));
			if (other == null || other == role)
			{
				return req.Reply(other == null ? 2 : 3);
			}
			if (!role.Blocked.Contains(other.UId))
			{
				role.Blocked.Add(other.UId);
			}
			return req.Reply(1);
		}
	}

	public sealed partial class State
	{
		/// <summary>Players of this server that no one plays here.</summary>
		public readonly List<Role> Others = new List<Role>
		{
			new Role { UId = "20001", ServerId = 3, Name = "李四", Level = 12, Online = true },
			new Role { UId = "20002", ServerId = 3, Name = "王五", Level = 8 }
		};

		/// <summary>Every chat line: world, private and friend chat, in the order sent.</summary>
		public readonly List<ChatLine> Chat = new List<ChatLine>
		{
			new ChatLine { Id = 1, Channel = ChatChannel.World, SId = "20001", SName = "李四", Content = "大家好", Time = "2015-06-01 12:00" }
		};

		/// <summary>A role played here or another player of the server; null when none has the id.</summary>
		public Role FindPlayer(string uId)
		{
			return FindRole(uId) ?? Others.Find(r => r.UId == uId);
		}

		public ChatLine AddChat(ChatChannel channel, Role from, Role to, string content)
		{
			ChatLine line = new ChatLine
			{
				Id = Chat.Count + 1, Channel = channel, SId = from.UId, SName = from.Name, RId = to?.UId, RName = to?.Name,
				Content = content, Time = DateTime.Now.ToString("yyyy-MM-dd HH:mm")
			};
			Chat.Add(line);
			return line;
		}
	}

	public sealed partial class Role
	{
		public bool Online;
		/// <summary>Players this role has blocked (uids).</summary>
		public readonly List<string> Blocked = new List<string>();
	}

	public enum ChatChannel { World, Private, Friend }

	public sealed class ChatLine
	{
		public int Id;
		public ChatChannel Channel;
		public string SId;
		public string SName;
		/// <summary>The receiver of a private or friend line.</summary>
		public string RId;
		public string RName;
		public string Content;
		public string Time;

		public bool Involves(Role role)
		{
			return SId == role.UId || RId == role.UId;
		}

		/// <summary>The line as the client's chat parsers read it.</summary>
		public JsonObject Json()
		{
			return new JsonObject
			{
				["id"] = Id, ["content"] = Content, ["time"] = Time, ["sId"] = SId, ["sName"] = SName, ["rId"] = RId, ["rName"] = RName
			};
		}
	}
}
