// Stand-in for the Unity player: starts the server stand-in on loopback (or uses the one whose port
// is given as the argument), loads the start scene and runs frames, taking a player's typed
// commands on standard input (see Host); "> " asks for the next one. Its own server's clock keeps
// to the game's, which a wait runs faster than real time.
using System;

namespace Player
{
	static class Program
	{
		static void Main(string[] args)
		{
			GameServer.Server server = null;
			int port;
			if (args.Length > 0)
				port = int.Parse(args[0]);
			else
			{
				server = new GameServer.Server();
				server.Start();
				port = server.Port;
				Console.WriteLine("server stand-in on 127.0.0.1:" + port);
			}
			var clock = System.Diagnostics.Stopwatch.StartNew();
			var host = new Host("127.0.0.1", port);
			if (server != null)
			{
				host.onFrame = () =>
				{
					lock (server.State)
						server.State.Skew = TimeSpan.FromSeconds(UnityEngine.Time.unscaledTime) - clock.Elapsed;
				};
			}
			string line;
			while (!host.quit)
			{
				Console.Write("> ");
				if ((line = Console.ReadLine()) == null)
					break;
				Console.Write(host.Do(line));
			}
			if (server != null)
				server.Stop();
		}
	}
}
