// Stand-in for the game's server: one request as the client sends it, and the start of its reply.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
	/// <summary>Answers one action: returns the reply object (from Request.Reply) with the keys the client's parser reads.</summary>
	public delegate JsonObject Handler(Request req);

	public sealed class Request
	{
		/// <summary>The part before "|", e.g. "act0".</summary>
		public readonly string Type;
		public readonly string Action;
		public readonly JsonObject Body;
		public readonly State State;
		/// <summary>The port the server listens on (its server list points here).</summary>
		public readonly int Port;
		/// <summary>The player the reply's "b" block is built from: the request's uId, or set by the handler.</summary>
		public Role Role;

		public Request(string type, JsonObject body, State state, int port)
		{
			Type = type;
			Body = body;
			State = state;
			Port = port;
			Action = Str("action");
		}

		/// <summary>A value of the request as text ("" when missing); the client sends ids as strings or numbers.</summary>
		public string Str(string key)
		{
			JsonNode node = Body[key];
			if (node == null)
			{
				return "";
			}
			return node.GetValueKind() == JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString();
		}

		public int Int(string key)
		{
			int value;
			int.TryParse(Str(key), out value);
			return value;
		}

		/// <summary>A new reply with its result code and this request's action.</summary>
		public JsonObject Reply(int rs)
		{
			return new JsonObject { ["rs"] = rs, ["action"] = Action };
		}
	}
}
