/*
 * Drives one session from the town into a battle, reading the ♪ tag that a screen dump puts after
 * an audio source's clip name. It checks that a sound stops once it has ended, and that the pause
 * panel's music button both closes the panel and toggles the battle's background clip.
 */
using Xunit;

namespace Tests
{
	public class AudioTests
	{
		const string Combat = "UIRoot/Camera/CombatPanel";

		[Fact]
		public void TheTownAndABattlePlayTheirMusicASoundEndsAndThePausePanelMutes()
		{
			using MainScene scene = new MainScene(role => role.Heroes.Add(new GameServer.Hero { Id = 1001 }));
			Assert.Contains("Bg_0 ♪zhujiemian", scene.game.Do("screen Bg_0"));
			scene.role.Level = 2;
			scene.game.Do("click " + MainScene.Title + "/Power/AddThree");
			Assert.Contains("UI_0 ♪jueseshengji", scene.game.Do("screen UI_0"));
			scene.game.Do("wait 2");
			// After two seconds the sound has ended, so the UI source shows no clip tag at all.
			Assert.DoesNotContain("♪", scene.game.Do("screen UI_0"));
			scene.game.Do("click UILogding/Camera/HelpPanel/XHInputPanel/BtnClose");

			scene.game.Do("click XHManager2DElement/XHMainScene2D/DragMove/Model/Expediton");
			scene.game.Do("click UIRoot/Camera/LevelPanel/NormalPanel/Button/nCombatButton");
			scene.game.Do("click UIRoot/Camera/SelectHeroPanel/Left/ClipPanel/HeroGrid/1001");
			scene.game.Do("click UIRoot/Camera/SelectHeroPanel/Right/ContinueButton");
			Assert.Contains("Bg_0 ♪pk_fight", scene.game.Do("screen Bg_0"));

			scene.game.Do("click " + Combat + "/TopLeft/PauseButton");
			Assert.Contains("Background [muisce]", scene.game.Do("screen " + Combat + "/PausePanel/MusicButton"));
			scene.game.Do("click " + Combat + "/PausePanel/MusicButton");
			Assert.DoesNotContain("PausePanel", scene.game.Do("screen " + Combat));
			Assert.DoesNotContain("♪", scene.game.Do("screen Bg_0"));
			scene.game.Do("click " + Combat + "/TopLeft/PauseButton");
			// The button's background now shows the stopped sprite, and the next tap brings back
			// the battle clip.
			Assert.Contains("Background [muisce_stop]", scene.game.Do("screen " + Combat + "/PausePanel/MusicButton"));
			scene.game.Do("click " + Combat + "/PausePanel/MusicButton");
			Assert.Contains("Bg_0 ♪pk_fight", scene.game.Do("screen Bg_0"));
		}
	}
}
