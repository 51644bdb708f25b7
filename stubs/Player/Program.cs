// Stand-in for the Unity player: starts the server stand-in on loopback, loads the start scene and
// runs frames, taking a player's typed commands on standard input (see Host).
using System;

namespace Player
{
	static class Program
	{
		static void Main()
		{
			var server = new GameServer.Server();
			server.Start();
			Console.WriteLine("server stand-in on 127.0.0.1:" + server.Port);
			var host = new Host("127.0.0.1", server.Port);
			string line;
			while (!host.quit && (line = Console.ReadLine()) != null)
				Console.Write(host.Do(line));
			server.Stop();
		}
	}
}
