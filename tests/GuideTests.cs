using Xunit;

namespace Tests
{
	public class GuideTests
	{
		const string Help = "UILogding/Camera/HelpPanel";

		[Fact]
		public void ALaterStageRevealsItsNewFeatureAndHighlightsItsButton()
		{
			using MainScene scene = new MainScene(role =>
			{
				role.LastWave = 3;
				role.Tiro = "4-0.0";
			});
			string reveal = scene.game.Do("screen " + Help + "/NewFeaturePanel");
			Assert.Contains("NewTag", reveal);
			scene.game.Do("click " + Help + "/NewFeaturePanel/Box");
			scene.game.Do("wait 1");
			string help = scene.game.Do("screen " + Help);
			Assert.DoesNotContain("NewFeaturePanel", help);
			Assert.Contains("TempClickButton", help);
		}
	}
}
