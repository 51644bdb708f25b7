using System;
using Xunit;

namespace Tests
{
	/// <summary>
	/// A game in the main scene against a server stand-in that the test holds: the visitor's role
	/// is made in the server's state, past the guide (wave 25), so the game enters the main scene at
	/// once; setup changes the role before the game enters.
	/// </summary>
	public class MainScene : IDisposable
	{
		public const string Head = "UIRoot/Camera/XHGameManage/XHMainScenePanel/WindowPanel/TopLeftAnchor/Head";
		public const string Title = "UIRoot/Camera/XHGameManage/XHTitleElement/Title";
		public const string Alert = "UILogding/Camera/HelpPanel/AlertDialog";

		public readonly GameServer.Server server = new GameServer.Server();
		public readonly Game game;
		public readonly GameServer.Role role;

		public MainScene(Action<GameServer.Role> setup = null)
		{
			server.Start();
			game = new Game(server.Port);
			role = server.State.AddRole(server.State.Accounts[0], 3, "赵子明", 1);
			role.Tiro = "1";
			role.LastWave = 25;
			setup?.Invoke(role);
			game.Do("click UIRoot/Camera/EnterGamePanel/EnterGame");
		}

		public void Dispose()
		{
			game.Dispose();
			server.Stop();
		}
	}
}
