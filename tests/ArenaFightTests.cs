/*
 * Drives the arena through the scene harness as a player would: text commands click, drag and wait
 * on named objects, and the tests then check the screen dumps and the server's state. Each test
 * first calls Challenge, which fills the role's heroes, replaces the heroes of the opponent at
 * index 4, opens the arena and clicks the fight button of entry 3, so the next steps start in the
 * hero selection panel. The tests cover whose master the enemy shows, a win that moves the role to
 * rank 5 and pays coins spent in the exchange shop, and a loss that leaves rank 6.
 */
using Xunit;

namespace Tests
{
	public class ArenaFightTests
	{
		const string Arena = "UIRoot/Camera/XHGameManage/XHMainArenaPanel";
		const string Select = "UIRoot/Camera/SelectHeroPanel";
		const string Embattle = "UIRoot/Camera/CombatPanel/EmbattlePanel";
		/// <summary>
		/// The first page of the exchange shop's goods; its children 1 and 2 are the two goods
		/// bought in the win test.
		/// </summary>
		const string Goods = "UIRoot/Camera/XHGameManage/XHExchShopPanel/PanelType/OnePanel/GridPanel/Panel/UIChild/Page_0";

		/// <summary>The role's two heroes of the colour against 黄邵 (rank 5) with his of the other, the fight chosen from the arena.</summary>
		static MainScene Challenge(int color, int enemyColor, int[] enemyHeroes, int slot)
		{
			MainScene scene = new MainScene(role =>
			{
				role.Heroes.Add(new GameServer.Hero { Id = 1001, Color = color, ArenaSlot = slot });
				role.Heroes.Add(new GameServer.Hero { Id = 1005, Color = color });
			});
			// After the clear, only the listed ids fight for the opponent, each with enemyColor;
			// the tests give the stronger side colour 3 and the weaker colour 1.
			GameServer.Role enemy = scene.server.State.Arena[4];
			enemy.Heroes.Clear();
			foreach (int id in enemyHeroes)
			{
				enemy.Heroes.Add(new GameServer.Hero { Id = id, Color = enemyColor });
			}
			scene.game.Do("click XHManager2DElement/XHMainScene2D/DragMove/Model/Arena");
			scene.game.Do("click " + Arena + "/ItemS/3/ButtonFight");
			return scene;
		}

		[Fact]
		public void TheEnemyFightsWithItsOwnMaster()
		{
			using MainScene scene = Challenge(3, 1, new[] { 1009 }, 0);
			// This is set only after the fight button was clicked, so the test passes only if the
			// enemy's master is read after that point.
			scene.server.State.Arena[4].MasterId = 50002;
			scene.game.Do("click " + Select + "/Left/ClipPanel/HeroGrid/1001");
			scene.game.Do("click " + Select + "/Right/ContinueButton");
			scene.game.Do("wait 3");
			Assert.Contains("50002", scene.game.Do("screen Scene/enemyChara"));
		}

		[Fact]
		public void AMuchStrongerSideWinsTheChallengeAndTakesTheRank()
		{
			using MainScene scene = Challenge(3, 1, new[] { 1009 }, 0);
			scene.game.Do("click " + Select + "/Left/ClipPanel/HeroGrid/1001");
			scene.game.Do("click " + Select + "/Left/ClipPanel/HeroGrid/1005");
			scene.game.Do("click " + Select + "/Right/ContinueButton");
			scene.game.Do("wait 3");
			// Dropping hero 1001 on block 4 saves it as arena slot 5, which is checked after the
			// win.
			scene.game.Do("drag " + Embattle + "/BottoLeft/Panel/Grid/1001 Scene/playerCharaBlock/4");
			scene.game.Do("drag " + Embattle + "/BottoLeft/Panel/Grid/1005 Scene/playerCharaBlock/1");
			Assert.Contains("1005", scene.game.Do("screen Scene/playerChara"));
			scene.game.Do("click " + Embattle + "/BottomRight/CombatButton");
			Assert.Contains("Label \"黄邵\"", scene.Flat("UIRoot/Camera/CombatPanel/CombatPanel/TopRight"));

			// Where the enemy's heroes stand is random: the first blows come within some seconds.
			string fight = "";
			for (int second = 0; second < 20 && !fight.Contains("HeroBlood =0."); second++)
			{
				scene.game.Do("wait 1");
				fight = scene.Flat("UIRoot/Camera");
			}
			Assert.Contains("HeroBlood =0.", fight);
			// Gives the fight up to 90 more seconds to show the win panel.
			scene.game.WaitFor("UIRoot/Camera/WinPanel", 90);
			Assert.Contains("star3 [star]", scene.Flat("UIRoot/Camera/WinPanel"));
			Assert.Equal(5, scene.server.State.ArenaRank(scene.role));
			// Both tests end with 4 attempts after one challenge, so a win and a loss each use
			// one.
			Assert.Equal(4, scene.role.ArenaAttempts);
			Assert.Equal(5, scene.role.Heroes[0].ArenaSlot);

			scene.game.Do("click UIRoot/Camera/WinPanel/bg/Box");
			string arena = scene.Flat(Arena + "/BottomRight");
			Assert.Contains("My\nRank \"5\"", arena);
			Assert.Contains("Numbers\nValue \"4\"", arena);

			// The win's arena coins buy a good of the exchange shop; too few are left for the next.
			Assert.Contains("Fate\nValue \"[dfd093]50\"", scene.Flat(Arena + "/Title"));
			scene.game.Do("click " + Arena + "/BtnExchange");
			scene.game.Do("click " + Goods + "/1");
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHExchShopPanel/XHInputPanel/ButtonOk");
			Assert.Contains("Value \"0\"", scene.Flat("UIRoot/Camera/XHGameManage/XHExchShopPanel/Prop"));
			Assert.Contains("Value \"[DFCF94]已购买\"", scene.Flat(Goods + "/1"));
			// Good 1 leaves 0 of the 50 coins and puts five of item 101 on the role.
			Assert.Equal(5, scene.role.Items[101]);
			scene.game.Do("click " + Goods + "/2");
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHExchShopPanel/XHInputPanel/ButtonOk");
			Assert.Contains("功勋不足", scene.game.Do("screen UIRoot/Camera/XHGameManage"));
			Assert.Equal(0, scene.role.ArenaShop.Coins);
		}

		[Fact]
		public void AMuchWeakerSideFailsTheChallengeFromItsSavedFormation()
		{
			using MainScene scene = Challenge(1, 3, new[] { 1001, 1005, 1009 }, 5);
			// No hero is clicked: Continue brings back hero 1001 from its saved slot 5, which the
			// next check finds on the field.
			scene.game.Do("click " + Select + "/Right/ContinueButton");
			scene.game.Do("wait 3");
			Assert.Contains("1001", scene.game.Do("screen Scene/playerChara"));
			scene.game.Do("click " + Embattle + "/BottomRight/CombatButton");
			Assert.StartsWith("FailPanel", scene.game.WaitFor("UIRoot/Camera/FailPanel", 95));
			// A loss leaves the role at rank 6, against rank 5 after the win.
			Assert.Equal(6, scene.server.State.ArenaRank(scene.role));
			Assert.Equal(4, scene.role.ArenaAttempts);

			scene.game.Do("click UIRoot/Camera/FailPanel/Box");
			string arena = scene.Flat(Arena + "/BottomRight");
			Assert.Contains("My\nRank \"6\"", arena);
			Assert.Contains("Numbers\nValue \"4\"", arena);
			// The loser is still paid 20 coins, against 50 for a win.
			Assert.Contains("Fate\nValue \"[dfd093]20\"", scene.Flat(Arena + "/Title"));
		}
	}
}
