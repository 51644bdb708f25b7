/*
 * Drives the trial tower panel: its floor, keeper and reset count, buying resets with diamonds,
 * fighting the floor shown, sweeping floors already cleared, and the refusals of each. Scene
 * builds every role at level 19 with heroes of one colour, and Fight repeats the clicks from the
 * fight button to combat. Each test checks both the screen and the role's tower fields:
 * TowerFloor, TowerBest, TowerResets and TowerBought.
 */
using Xunit;

namespace Tests
{
	/// <summary>The trial tower of the MasterTrial building, on its five floors (TrialTower).</summary>
	public class TowerTests
	{
		const string MasterTrial = "click XHManager2DElement/XHMainScene2D/DragMove/Model/MasterTrial";
		const string Tower = "UIRoot/Camera/XHGameManage/XHTrialTowerPanel";
		const string BuyDialog = "UIRoot/Camera/XHGameManage/XHBuyDialogPanel";
		const string Remind = "UIRoot/Camera/XHGameManage/XHRemindPanel";

		// A role at level 19 with the heroes of the colour, placed in the PK formation one a row.
		static MainScene Scene(int color, int[] heroes, System.Action<GameServer.Role> setup = null)
		{
			return new MainScene(role =>
			{
				role.Level = 19;
				for (int i = 0; i < heroes.Length; i++)
				{
					// ArenaSlot 3 * i + 2 gives slots 2, 5 and 8 for three heroes, one in each row
					// of three slots.
					role.Heroes.Add(new GameServer.Hero { Id = heroes[i], Color = color, ArenaSlot = 3 * i + 2 });
				}
				setup?.Invoke(role);
			});
		}

		// The fight of the floor shown begun, with the hero placed.
		static void Fight(MainScene scene)
		{
			scene.game.Do("click " + Tower + "/ButtonFight");
			scene.game.Do("click UIRoot/Camera/SelectHeroPanel/Right/ContinueButton");
			scene.game.Do("wait 3");
			scene.game.Do("click UIRoot/Camera/CombatPanel/EmbattlePanel/BottomRight/CombatButton");
		}

		[Fact]
		public void TheTowerShowsItsFloorKeeperAndResetsAndAFightWonClimbsIt()
		{
			using MainScene scene = Scene(3, new[] { 1001, 1005, 1009 }, role => role.TowerResets = 2);
			scene.game.Do(MasterTrial);
			string info = scene.game.Do("screen " + Tower + "/TowerInfo");
			Assert.Contains("LayerNumber \"[FBEFD5]第1层\"", info);
			Assert.Contains("Name \"[DFCF91]守塔者1\"", info);
			Assert.Contains("Value \"2\"", info);

			// A reset lowers the count from 2 to 1; buying one at the price of 20 shown in the
			// dialog restores 2 and leaves the role 80 diamonds.
			scene.game.Do("click " + Tower + "/ButtonReset");
			Assert.Contains("Value \"1\"", scene.game.Do("screen " + Tower + "/TowerInfo/AddFightNumber"));
			scene.game.Do("click " + Tower + "/TowerInfo/BuyResetNum");
			Assert.Contains("Value \"20\"", scene.game.Do("screen " + BuyDialog));
			scene.game.Do("click " + BuyDialog + "/ButtonOk");
			Assert.Contains("Value \"2\"", scene.game.Do("screen " + Tower + "/TowerInfo/AddFightNumber"));
			Assert.Equal(80, scene.role.Diamonds);

			// Its keeper (1001 of colour 1) against three heroes of colour 3: the formation and the
			// result name the floor.
			Fight(scene);
			Assert.Contains("Label \"守塔者1\"", scene.game.Do("screen UIRoot/Camera/CombatPanel/CombatPanel/TopRight"));
			// WaitFor gives the fight up to 90 seconds to show the win panel; the win sets
			// TowerFloor to 1 and brings item 101 to 5, and closing the panel returns to the tower
			// on floor 2.
			Assert.Contains("Name \"[E9DDC3]小经验丹\"", scene.game.WaitFor("UIRoot/Camera/WinPanel", 90));
			Assert.Equal(1, scene.role.TowerFloor);
			Assert.Equal(5, scene.role.Items[101]);
			scene.game.Do("click UIRoot/Camera/WinPanel/bg/Box");
			Assert.Contains("LayerNumber \"[FBEFD5]第2层\"", scene.game.Do("screen " + Tower + "/TowerInfo"));
		}

		[Fact]
		public void AFightLostToAStrongerKeeperLeavesTheFloor()
		{
			// Floor 3's keeper (1009 of colour 2) against one hero of colour 1: it wins or the time runs out.
			using MainScene scene = Scene(1, new[] { 1001 }, role => role.TowerFloor = 2);
			scene.game.Do(MasterTrial);
			Fight(scene);
			// The 95 second wait outlasts the fight; the loss leaves TowerFloor at 2 and the tower
			// still on floor 3.
			scene.game.Do("wait 95");
			Assert.StartsWith("FailPanel", scene.game.Do("screen UIRoot/Camera/FailPanel"));
			Assert.Equal(2, scene.role.TowerFloor);
			scene.game.Do("click UIRoot/Camera/FailPanel/Box");
			Assert.Contains("LayerNumber \"[FBEFD5]第3层\"", scene.game.Do("screen " + Tower + "/TowerInfo"));
		}

		[Fact]
		public void ASweepClearsTheFloorsReachedBeforeTheResetAndListsTheirRewards()
		{
			using MainScene scene = Scene(1, new int[0], role => role.TowerBest = 3);
			scene.game.Do(MasterTrial);
			scene.game.Do("click " + Tower + "/ButtonSweeping");
			string rewards = scene.game.Do("screen UIRoot/Camera/XHGameManage/XHRewardDialogPanel/ItemS");
			// The lazy group skips the indented lines under a row until a Number line directly
			// followed by its Name line, so each count is tied to its own item.
			Assert.Matches("item_0\\n( .*\\n)*? +Number \"5\"\\n +Name \"\\[E9DDC3\\]小经验丹\"", rewards);
			Assert.Matches("item_2\\n( .*\\n)*? +Number \"3\"\\n +Name \"\\[E9DDC3\\]催熟药水一\"", rewards);
			Assert.Contains("LayerNumber \"[FBEFD5]第4层\"", scene.game.Do("screen " + Tower + "/TowerInfo"));
			Assert.Equal(30, scene.role.Items[101]);
			Assert.Equal(3, scene.role.TowerFloor);

			scene.game.Do("click " + Tower + "/ButtonSweeping");
			// A second sweep with TowerFloor already at TowerBest is refused and pays nothing, so
			// item 101 stays at 30.
			Assert.Contains("请重置后再扫荡", scene.game.Do("screen " + Remind));
			Assert.Equal(30, scene.role.Items[101]);
		}

		[Fact]
		public void AResetOrABuyIsRefusedWhenNoneIsLeftOrTheIngotsAreShort()
		{
			using MainScene scene = Scene(1, new int[0], role =>
			{
				role.TowerResets = 0;
				role.Diamonds = 10;
			});
			scene.game.Do(MasterTrial);
			// With no resets left the reset is refused, and 10 diamonds against the price of 20
			// refuse the buy; the count shown and TowerResets stay at 0.
			scene.game.Do("click " + Tower + "/ButtonReset");
			Assert.Contains("重置次数不足", scene.game.Do("screen " + Remind));
			scene.game.Do("wait 3");
			scene.game.Do("click " + Tower + "/TowerInfo/BuyResetNum");
			scene.game.Do("click " + BuyDialog + "/ButtonOk");
			Assert.Contains("元宝不足", scene.game.Do("screen " + Remind));
			Assert.Contains("Value \"0\"", scene.game.Do("screen " + Tower + "/TowerInfo/AddFightNumber"));
			Assert.Equal(0, scene.role.TowerResets);

			// The day's buys used up (VIP 0 buys one): no price, no dialog.
			scene.role.TowerBought = 1;
			scene.game.Do("wait 3");
			scene.game.Do("click " + MainScene.Title + "/Element/BtnClose");
			scene.game.Do(MasterTrial);
			scene.game.Do("click " + Tower + "/TowerInfo/BuyResetNum");
			Assert.Contains("不可购买", scene.game.Do("screen " + Remind));
			Assert.StartsWith("no active object", scene.game.Do("screen " + BuyDialog));
		}
	}
}
