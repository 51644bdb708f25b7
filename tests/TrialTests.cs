/*
 * Runs a hero trial from its card to a won battle with the server's weekday set to 1, checking the
 * card's open days and difficulties, and that the win takes one of the day's two attempts and the
 * stamina the difficulty showed.
 */
using Xunit;

namespace Tests
{
	public class TrialTests
	{
		const string Card = "UIRoot/Camera/TrialHeroPanel/Clippanel/Grid/Panel0";

		[Fact]
		public void ATrialsDifficultyLeadsIntoAMapBattleThatTakesAnAttempt()
		{
			using MainScene scene = new MainScene(role =>
			{
				role.Level = 15;
				role.Heroes.Add(new GameServer.Hero { Id = 1001, Color = 3 });
			});
			scene.server.State.Weekday = 1;
			scene.game.Do("click XHManager2DElement/XHMainScene2D/DragMove/Model/HeroTrial");
			Assert.Contains("dataLabel \"每周一,三,五开启\"", scene.Flat(Card));

			scene.game.Do("click " + Card + "/Item1/RotateButton");
			scene.game.Do("wait 1");
			string back = scene.Flat(Card);
			Assert.Contains("Label \"今日剩余次数:2/2\"", back);
			// Flat trims every line, so a row and its labels match as one string: difficulty 1
			// shows a cost of 10 stamina, while difficulty 2 at level 15 shows an empty cost and
			// the level 20 it needs.
			Assert.Contains("0_0\nLabel1 \"难度1\"\nSprite1 [type1]\nLabel2_1 \"消耗体力：10点\"", back);
			Assert.Contains("0_1\nLabel1 \"难度2\"\nSprite1 [type2]\nLabel2_1 \"\"\nLabel2_2 \"20级开启\"", back);

			scene.game.Do("click " + Card + "/Item2/ClipPanel/Grid/0_0");
			Assert.Contains("WaveLabel \"武将试炼\"", scene.Flat("UIRoot/Camera/SelectHeroPanel/Top"));
			scene.game.Do("click UIRoot/Camera/SelectHeroPanel/Left/ClipPanel/HeroGrid/1001");
			scene.game.Do("click UIRoot/Camera/SelectHeroPanel/Right/ContinueButton");
			scene.game.Do("wait 3");
			scene.game.Do("click UIRoot/Camera/CombatPanel/EmbattlePanel/TopLeft/AutoEmbattleButton");
			scene.game.Do("click UIRoot/Camera/CombatPanel/EmbattlePanel/BottomRight/CombatButton");
			scene.game.Do("wait 20");
			Assert.Contains("nameLabel \"关羽\"", scene.Flat("UIRoot/Camera/WinPanel"));
			// The won battle counts one play in TrialsPlayed[1] and leaves 50 stamina after the
			// cost of 10; turning the card again shows 1/2 attempts left.
			Assert.Equal(1, scene.role.TrialsPlayed[1]);
			Assert.Equal(50, scene.role.Stamina);

			scene.game.Do("click UIRoot/Camera/WinPanel/bg/Box");
			scene.game.Do("click " + Card + "/Item1/RotateButton");
			scene.game.Do("wait 1");
			Assert.Contains("Label \"今日剩余次数:1/2\"", scene.Flat(Card + "/Item2"));
		}
	}
}
