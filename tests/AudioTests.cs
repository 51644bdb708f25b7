using Xunit;

namespace Tests
{
	public class AudioTests
	{
		[Fact]
		public void TheTownPlaysItsMusicAndASoundToItsEnd()
		{
			using MainScene scene = new MainScene();
			Assert.Contains("Bg_0 ♪zhujiemian", scene.game.Do("screen Bg_0"));
			scene.role.Level = 2;
			scene.game.Do("click " + MainScene.Title + "/Power/AddThree");
			Assert.Contains("UI_0 ♪jueseshengji", scene.game.Do("screen UI_0"));
			scene.game.Do("wait 2");
			Assert.DoesNotContain("♪", scene.game.Do("screen UI_0"));
			Assert.Contains("Bg_0 ♪zhujiemian", scene.game.Do("screen Bg_0"));
		}
	}
}
