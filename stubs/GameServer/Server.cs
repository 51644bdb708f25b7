// Stand-in for the game's server: one request a connection ("type|json" ended by "\r", as ValteTra/AsyncClient send it), one JSON reply, then the connection closes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServer
{
	public sealed class Server
	{
		static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		readonly Dictionary<string, Handler> handlers = new Dictionary<string, Handler>();

		// The welcome screen's actions come before a player (no uId); every other action is a player's.
		static readonly HashSet<string> welcome = new HashSet<string> { "act_0006", "act_0005", "act_0002", "act_0001", "act_1003", "act_1007" };
		TcpListener listener;

		/// <summary>The port it listens on; 0 before the first Start when built with port 0 (any free port).</summary>
		public int Port { get; private set; }

		public State State { get; }

		public Server(int port = 0, State state = null)
		{
			Port = port;
			State = state ?? new State();
			AccountActions.Register(handlers);
			PlayerActions.Register(handlers);
			StaminaActions.Register(handlers);
			BackpackActions.Register(handlers);
			ShopActions.Register(handlers);
			PayActions.Register(handlers);
			ChatActions.Register(handlers);
			FriendActions.Register(handlers);
			MailActions.Register(handlers);
			MapActions.Register(handlers);
			HeroActions.Register(handlers);
			SourceActions.Register(handlers);
			SignInActions.Register(handlers);
			TaskActions.Register(handlers);
			ActivityActions.Register(handlers);
			WelfareActions.Register(handlers);
			ArtifactFallActions.Register(handlers);
			RecruitActions.Register(handlers);
			MasterActions.Register(handlers);
			WingActions.Register(handlers);
			ArtifactActions.Register(handlers);
			ArenaActions.Register(handlers);
			TrialActions.Register(handlers);
			TowerActions.Register(handlers);
			RidingActions.Register(handlers);
		}

		/// <summary>Listens on 127.0.0.1. After a Stop, Start listens again on the same port with the same state.</summary>
		public void Start()
		{
			listener = new TcpListener(IPAddress.Loopback, Port);
			listener.Start();
			Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			_ = AcceptLoop(listener);
		}

		/// <summary>Stops listening; a new connection is then refused.</summary>
		public void Stop()
		{
			if (listener != null)
			{
				listener.Stop();
				listener = null;
			}
		}

		async Task AcceptLoop(TcpListener from)
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = await from.AcceptTcpClientAsync();
				}
				catch (Exception)
				{
					return; // stopped
				}
				_ = Task.Run(() => Serve(client));
			}
		}

		void Serve(TcpClient client)
		{
			using (client)
			{
				try
				{
					NetworkStream stream = client.GetStream();
					stream.ReadTimeout = 10000;
					string request = ReadRequest(stream);
					byte[] reply = Encoding.UTF8.GetBytes(Handle(request));
					stream.Write(reply, 0, reply.Length);
					// The client takes the reply as complete when the stream ends.
					client.Client.Shutdown(SocketShutdown.Send);
				}
				catch (IOException) { }
				catch (SocketException) { }
			}
		}

		// Reads up to the "\r" that ends the request (or to the end of the stream).
		static string ReadRequest(Stream stream)
		{
			List<byte> bytes = new List<byte>();
			byte[] buffer = new byte[256];
			while (true)
			{
				int read = stream.Read(buffer, 0, buffer.Length);
				if (read == 0)
				{
					break;
				}
				int end = Array.IndexOf(buffer, (byte)'\r', 0, read);
				bytes.AddRange(new ArraySegment<byte>(buffer, 0, end < 0 ? read : end));
				if (end >= 0)
				{
					break;
				}
			}
			return Encoding.UTF8.GetString(bytes.ToArray());
		}

		/// <summary>Answers one request "type|json" with the reply's JSON text.</summary>
		public string Handle(string request)
		{
			int bar = request.IndexOf('|');
			JsonObject body = null;
			try
			{
				body = JsonNode.Parse(request.Substring(bar + 1)) as JsonObject;
			}
			catch (JsonException) { }

			Request req = new Request(bar < 0 ? "" : request.Substring(0, bar), body ?? new JsonObject(), State, Port);
			lock (State)
			{
				JsonObject reply = Answer(req);
				// The player's base data ("b", TcpPlayerBaseData) rides on every reply that has a player.
				if (req.Role != null && (int)reply["rs"] >= 0)
				{
					reply["b"] = PlayerActions.BaseBlock(req.Role);
				}
				return reply.ToJsonString(jsonOptions);
			}
		}

		JsonObject Answer(Request req)
		{
			Handler handler;
			if (!handlers.TryGetValue(req.Action, out handler))
			{
				return req.Reply(-3); // interface does not exist
			}
			string uId = req.Str("uId");
			if (uId != "")
			{
				Role role = State.FindRole(uId);
				if (role == null)
				{
					return req.Reply(-1);
				}
				// A request carrying an older session than the account's last login is refused.
				string ss = req.Str("ss");
				if (ss != "" && ss != State.FindAccount(role.ZhId).Session)
				{
					return req.Reply(-2);
				}
				req.Role = role;
				role.Enter(State);
				// The client uploads its guide step with some requests.
				if (req.Body.ContainsKey("tiro"))
				{
					role.Tiro = req.Str("tiro");
				}
			}
			else if (!welcome.Contains(req.Action))
			{
				return req.Reply(-1);
			}
			return handler(req);
		}
	}
}
