using Xunit;

namespace Tests
{
	public class ArenaTests
	{
		const string Arena = "UIRoot/Camera/XHGameManage/XHMainArenaPanel";

		/// <summary>
		/// setup is passed to MainScene to prepare the role before the scene loads; null leaves the
		/// defaults.
		/// </summary>
		static MainScene EnterArena(System.Action<GameServer.Role> setup = null)
		{
			MainScene scene = new MainScene(setup);
			scene.game.Do("click XHManager2DElement/XHMainScene2D/DragMove/Model/Arena");
			return scene;
		}

		[Fact]
		public void TheArenaShowsRankAndOpponentsRefreshesThemAndSellsAttempts()
		{
			using MainScene scene = EnterArena();
			string arena = scene.Flat(Arena);
			// Slot 3 holds the rank 5 opponent, while the role itself stands at rank 6 and starts
			// with 5 attempts.
			Assert.Contains("3\nButtonFight\nRank \"5\"\nName \"黄邵\"\nPow \"500\"", arena);
			Assert.Contains("My\nRank \"6\"\nName \"赵子明\"\nPow \"100\"", arena);
			Assert.Contains("Numbers\nValue \"5\"", arena);
			Assert.Contains("Fate\nValue \"[dfd093]0\"", arena);

			scene.game.Do("click " + Arena + "/BtnUpdate");
			// After a refresh, slot 1 shows the rank 1 opponent.
			Assert.Contains("1\nButtonFight\nRank \"1\"\nName \"张角\"", scene.Flat(Arena + "/ItemS"));

			scene.game.Do("click " + Arena + "/BottomRight/BuyPKNumber");
			Assert.Contains("Value \"20\"", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHBuyDialogPanel"));
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHBuyDialogPanel/ButtonOk");
			Assert.Contains("Value \"6\"", scene.Flat(Arena + "/BottomRight/Numbers"));
			Assert.Contains("Wing \"[dfd093]80\"", scene.Flat(MainScene.Title));
			// Buying for the 20 shown raises the attempts from 5 to 6 both on screen and on the
			// server.
			Assert.Equal(6, scene.role.ArenaAttempts);
		}

		[Fact]
		public void RecordsAndRankTabsListTheServersRows()
		{
			using MainScene scene = EnterArena();
			GameServer.State state = scene.server.State;
			// One record involves the role and one involves only two other arena entries, and both
			// must be listed.
			state.ArenaRecords.Add(new GameServer.ArenaRecord { Self = scene.role, Enemy = state.Arena[1], Won = false, Rank = 6, EnemyRank = 2, Time = "10:30" });
			state.ArenaRecords.Add(new GameServer.ArenaRecord { Self = state.Arena[4], Enemy = state.Arena[0], Won = false, Rank = 5, EnemyRank = 1, Time = "11:00" });
			// Opened twice: the arena's latest fights show once.
			for (int i = 0; i < 2; i++)
			{
				scene.game.Do("click " + Arena + "/BtnFightInfo");
				scene.game.Do("click UIRoot/Camera/XHGameManage/XHArenaGrandPanel/BtnType/BtnTwo");
				string records = scene.Flat("UIRoot/Camera/XHGameManage/XHArenaGrandPanel/PanelType");
				Assert.Contains("Name \"[FFFCF3]赵子明\"", records);
				Assert.Contains("Name \"[FFFCF3]黄邵\"", records);
				Assert.DoesNotContain("item_2", records);
				scene.game.Do("click UIRoot/Camera/XHGameManage/XHArenaGrandPanel/BtnClose");
			}

			scene.game.Do("click " + Arena + "/BtnRank");
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHArenaRankPanel/BtnType/BtnFour");
			string ranks = scene.Flat("UIRoot/Camera/XHGameManage/XHArenaRankPanel/PanelType");
			// The rank tab lists the arena in order, so row item_4 is rank 5, and the role's own
			// rank 6 shows separately under MyRank.
			Assert.Contains("item_4\nRankLabel \"5\"\nName \"[ebdec4]黄邵\"", ranks);
			Assert.Contains("MyRank\nRankLabel \"6\"\nName \"[ebdec4]赵子明\"", ranks);
		}
	}
}
