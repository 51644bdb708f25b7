using System;
using Xunit;

namespace Tests
{
	/// <summary>
	/// A game in the main scene against a server stand-in that the test holds: the visitor's role
	/// is made in the server's state, past the guide, so the game enters the main scene at once.
	/// </summary>
	public class MainScene : IDisposable
	{
		public const string Head = "UIRoot/Camera/XHMainScenePanel/WindowPanel/TopLeftAnchor/Head";
		public const string Title = "UIRoot/Camera/XHTitleElement/Title";
		public const string Alert = "UILogding/Camera/HelpPanel/AlertDialog";

		public readonly GameServer.Server server = new GameServer.Server();
		public readonly Game game;
		public readonly GameServer.Role role;

		public MainScene()
		{
			server.Start();
			game = new Game(server.Port);
			role = server.State.AddRole(server.State.Accounts[0], 3, "赵子明", 1);
			role.Tiro = "1";
			game.Do("click UIRoot/Camera/EnterGamePanel/EnterGame");
		}

		public void Dispose()
		{
			game.Dispose();
			server.Stop();
		}
	}
}
