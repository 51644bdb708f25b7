/*
 * Starts and stops a server so that nothing listens on its port, then runs the game against that
 * port. The circle gesture opens and closes the log window, and the test checks its toggles and
 * clear button against the network error the closed port produces.
 */
using Xunit;

namespace Tests
{
	public class DebugToolsTests
	{
		[Fact]
		public void ALoopOnTheScreenOpensTheLogWithItsFiltersAndClearAndCloses()
		{
			var server = new GameServer.Server();
			server.Start();
			server.Stop();
			using Game game = new Game(server.Port);
			string start = game.Do("screen LogPanel");
			// Before the gesture, only the frame time and frame rate label is drawn.
			Assert.Matches("GUI Label \"<size=18><color=red>[0-9.]+ms \t[0-9.]+fps</color></size>\"", start);
			Assert.DoesNotContain("Clear Log Info", start);

			game.Do("circle");
			string log = game.Do("screen LogPanel");
			Assert.Contains("GUI Button \"Clear Log Info\"", log);
			Assert.Contains("GUI Toggle \"Log\" (on)", log);
			Assert.Contains("GUI Label \"网络出现异常\"", log);
			Assert.Contains("GUI Label \"ValteTra:UpdateMessage()", log);
			game.Do("click LogPanel/Error");
			log = game.Do("screen LogPanel");
			Assert.Contains("GUI Toggle \"Error\" (off)", log);
			Assert.DoesNotContain("网络出现异常", log);
			game.Do("click LogPanel/Error");
			Assert.Contains("网络出现异常", game.Do("screen LogPanel"));
			game.Do("click LogPanel/Clear Log Info");
			Assert.DoesNotContain("网络出现异常", game.Do("screen LogPanel"));

			game.Do("circle");
			Assert.DoesNotContain("Clear Log Info", game.Do("screen LogPanel"));
		}
	}
}
