using Xunit;

namespace Tests
{
	public class TrialTests
	{
		const string Card = "UIRoot/Camera/TrialHeroPanel/Clippanel/Grid/Panel0";

		[Fact]
		public void TheTrialPanelShowsTodaysTrialsAndAttemptsLeft()
		{
			using MainScene scene = new MainScene(role =>
			{
				role.Level = 15;
				role.TrialsPlayed[1] = 1;
			});
			scene.server.State.Weekday = 1;
			scene.game.Do("click XHManager2DElement/XHMainScene2D/DragMove/Model/HeroTrial");
			Assert.Contains("dataLabel \"每周一,三,五开启\"", scene.Flat(Card));

			scene.game.Do("click " + Card + "/Item1/RotateButton");
			scene.game.Do("wait 1");
			string back = scene.Flat(Card);
			Assert.Contains("Label \"今日剩余次数:1/2\"", back);
			Assert.Contains("0_0\nLabel1 \"难度1\"\nSprite1 [type1]\nLabel2_1 \"消耗体力：10点\"", back);
			Assert.Contains("0_1\nLabel1 \"难度2\"\nSprite1 [type2]\nLabel2_1 \"\"\nLabel2_2 \"20级开启\"", back);
		}
	}
}
