/*
 * Checks the client's first screen, with its notice dialog and chosen server, and the server list
 * opened by ServerButton, where each server carries a state label and Toggle2 is shown on.
 */
using Xunit;

namespace Tests
{
	public class StartTests
	{
		[Fact]
		public void StartShowsTheNoticesAndTheChosenServer()
		{
			using Game game = new Game();
			string screen = game.Play("screen");
			Assert.Contains("TitleLabel \"维护公告\"", screen);
			Assert.Contains("Label \"开服公告\"", screen);
			Assert.Contains("ContentLabel \"1区于每周一上午维护两小时。\"", screen);
			Assert.Contains("ServerLabel \"3区 草船借箭\"", screen);
		}

		[Fact]
		public void ServerButtonListsEachServerWithItsState()
		{
			string screen = Game.Run("click UIRoot/Camera/EnterGamePanel/ServerButton", "screen UIRoot/Camera/ServerListPanel/Right");
			Assert.Contains("Label \"1区 桃园结义\"", screen);
			Assert.Contains("Label \"[8F8F8F]维护\"", screen);
			Assert.Contains("Label \"2区 三英战吕布\"", screen);
			Assert.Contains("Label \"[FF4500]爆满\"", screen);
			Assert.Contains("Toggle2 (on)", screen);
		}
	}
}
