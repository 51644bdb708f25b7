/*
 * Exercises the riding-alone building: stages fought against enemies held in the server state, box
 * rewards, difficulty changes, resets and the exchange shop. Scene builds a level-30 role with
 * three colour-3 heroes, and a test can then change the role further. Stage, boxes, best stage,
 * remaining hero HP and shop coins all live on the role, and each test checks them after tapping
 * through the building's panels.
 */
using Xunit;

namespace Tests
{
	/// <summary>Riding alone of the QianLiZou building: its stages, boxes, reset, difficulty and shop.</summary>
	public class RidingTests
	{
		const string QianLiZou = "click XHManager2DElement/XHMainScene2D/DragMove/Model/QianLiZou";
		const string Riding = "UIRoot/Camera/XHGameManage/XHQianLiZouPanel";
		/// <summary>
		/// Check&lt;n&gt; opens stage n's enemy and Box&lt;n&gt; its box, both in the first grid
		/// item.
		/// </summary>
		const string Stages = Riding + "/Panel/GridPanel/Panel/UIChild/Page_0/item_0";
		const string Enemy = "UIRoot/Camera/RidingEnemyPanel";
		const string Select = "UIRoot/Camera/SelectHeroPanel";

		// A role at level 30 with three heroes of colour 3, placed in the PK formation one a row.
		static MainScene Scene(System.Action<GameServer.Role> setup = null)
		{
			return new MainScene(role =>
			{
				role.Level = 30;
				int[] heroes = { 1001, 1005, 1009 };
				for (int i = 0; i < heroes.Length; i++)
				{
					// Slots come out as 2, 5 and 8 for i from 0 to 2.
					role.Heroes.Add(new GameServer.Hero { Id = heroes[i], Color = 3, ArenaSlot = 3 * i + 2 });
				}
				setup?.Invoke(role);
			});
		}

		[Fact]
		public void AStageWonOpensItsBoxAndTheHeroesCarryTheirHpToTheNext()
		{
			using MainScene scene = Scene();
			// Stage 1's enemy is replaced with an arena player whose first hero is lowered to
			// colour 2, and the three heroes beat it.
			GameServer.Role enemy = GameServer.State.ArenaPlayer("30001", "颜良", 30, 5000);
			enemy.Heroes[0].Color = 2;
			scene.server.State.RidingEnemies[0] = enemy;
			scene.game.Do(QianLiZou);
			// A fresh role shows one reset.
			Assert.Contains("ResetNumber \"重置次数: 1\"", scene.game.Do("screen " + Riding + "/Element"));
			// The box of a stage not won is locked: it asks nothing.
			scene.game.Do("click " + Stages + "/Box1");
			Assert.StartsWith("no active object", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHRemindPanel"));
			scene.game.Do("click " + Stages + "/Check1");
			string panel = scene.game.Do("screen " + Enemy + "/Text");
			Assert.Contains("NameLabel \"颜良\"", panel);
			Assert.Contains("LVLabel \"30\"", panel);
			Assert.Contains("CombatLabel \"5000\"", panel);

			scene.game.Do("click " + Enemy + "/StartButton");
			// Before any fight, every hero's HeroBlood is a whole 1.
			Assert.Contains("HeroBlood =1", scene.game.Do("screen " + Select + "/Left/ClipPanel/HeroGrid/1001"));
			scene.game.Do("click " + Select + "/Right/ContinueButton");
			// The wait lets the combat panel come up before its button is tapped.
			scene.game.Do("wait 3");
			scene.game.Do("click UIRoot/Camera/CombatPanel/EmbattlePanel/BottomRight/CombatButton");
			Assert.StartsWith("WinPanel", scene.game.WaitFor("UIRoot/Camera/WinPanel", 90));
			// RidingStage counts the stages won: 1 after the first win.
			Assert.Equal(1, scene.role.RidingStage);
			scene.game.Do("click UIRoot/Camera/WinPanel/bg/Box");

			// The stage won is locked, its box ready; opened, it gives its rewards and opens stage 2.
			scene.game.Do("click " + Stages + "/Check1");
			Assert.StartsWith("no active object", scene.game.Do("screen " + Enemy));
			Assert.Contains("Box1\n    Background [baoxiangkai]", scene.game.Do("screen " + Stages));
			scene.game.Do("click " + Stages + "/Box1");
			Assert.Matches("Name \"\\[E9DDC3\\]银两\"\n +Number \"1000\"", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHRewardDialogPanel"));
			Assert.Equal(2000, scene.role.Coins);
			// The box adds 1000 coins (1000 to 2000) and 50 riding shop coins.
			Assert.Equal(50, scene.role.RidingShop.Coins);

			// Some hero was hit: its HP is less than whole in the next stage's choice and battle.
			scene.game.Do("click " + Stages + "/Check2");
			Assert.Contains("NameLabel \"守将2\"", scene.game.Do("screen " + Enemy + "/Text"));
			scene.game.Do("click " + Enemy + "/StartButton");
			// HP below whole comes from the previous stage and is kept in the role's RidingHp,
			// which the reset test sees emptied.
			Assert.Matches("HeroBlood =0\\.\\d+", scene.game.Do("screen " + Select + "/Left/ClipPanel/HeroGrid"));
			scene.game.Do("click " + Select + "/Right/ContinueButton");
			scene.game.Do("wait 3");
			Assert.Matches("\n  HeroBlood =0\\.\\d+", scene.game.Do("screen UIRoot/Camera"));
		}

		[Fact]
		public void TheDifficultyIsLoweredAndAResetStartsAgainAtTheOneChosen()
		{
			using MainScene scene = Scene(role =>
			{
				// Hard difficulty with two stages won, RidingBoxes at 2, best stage 15 and one HP
				// record for hero 1001 that the reset must clear.
				role.RidingDiff = 2;
				role.RidingStage = 2;
				role.RidingBoxes = 2;
				role.RidingBest = 15;
				role.RidingHp[1001] = (100, 0);
			});
			scene.game.Do(QianLiZou);
			Assert.Contains("HardToggle\n    Checkmark\n  NormalToggle\n", scene.game.Do("screen " + Riding + "/Element"));
			// The first tap on NormalToggle only asks; the difficulty changes only on ButtonOk.
			scene.game.Do("click " + Riding + "/Element/NormalToggle");
			// Cancelled, the lower difficulty is asked for again at the next tap.
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHBuyDialogPanel/ButtonCanel");
			Assert.Equal(2, scene.role.RidingDiff);
			scene.game.Do("click " + Riding + "/Element/NormalToggle");
			Assert.Contains("Label \"降低难度后将无法返回精英难度\"", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHBuyDialogPanel"));
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHBuyDialogPanel/ButtonOk");
			Assert.Contains("HardToggle\n  NormalToggle\n    Checkmark\n", scene.game.Do("screen " + Riding + "/Element"));
			Assert.Equal(1, scene.role.RidingDiff);

			// Stage 15 reached: the reset offers hard again.
			scene.game.Do("click " + Riding + "/ButtonReset");
			// Choosing hard in the reset dialog spends the one reset, zeroes RidingStage, empties
			// RidingHp and shows stage 1's box closed again.
			scene.game.Do("click " + Riding + "/QianLiZouDialog/HardToggle");
			string riding = scene.game.Do("screen " + Riding);
			Assert.Contains("ResetNumber \"重置次数: 0\"", riding);
			Assert.Contains("HardToggle\n      Checkmark\n", riding);
			Assert.Contains("Check1\n                fight\n              Box1\n                Background [baoxiang]\n", riding);
			Assert.Equal(0, scene.role.RidingStage);
			Assert.Equal(2, scene.role.RidingDiff);
			Assert.Empty(scene.role.RidingHp);

			scene.game.Do("click " + Riding + "/ButtonReset");
			scene.game.Do("click " + Riding + "/QianLiZouDialog/NormalToggle");
			// With the reset count at 0, a second reset is refused whichever difficulty is chosen.
			Assert.Contains("已达重置上限", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHRemindPanel"));
		}

		[Fact]
		public void TheBuildingOpensAtTheLevelThatUnlocksIt()
		{
			using MainScene scene = Scene(role => role.Level = 25);
			scene.game.Do(QianLiZou);
			Assert.Contains("ResetNumber \"重置次数: 1\"", scene.game.Do("screen " + Riding + "/Element"));
		}

		[Fact]
		public void TheShopSellsForRidingCoins()
		{
			using MainScene scene = Scene(role => role.RidingShop.Coins = 80);
			scene.game.Do(QianLiZou);
			scene.game.Do("click " + Riding + "/ButtonShop");
			const string Shop = "UIRoot/Camera/XHGameManage/XHExchShopPanel";
			Assert.Contains("Value \"80\"", scene.game.Do("screen " + Shop + "/Prop"));
			const string Goods = Shop + "/PanelType/OnePanel/GridPanel/Panel/UIChild/Page_0";
			Assert.Contains("Name \"[FFFCF3]大经验丹+1\"", scene.game.Do("screen " + Goods + "/1"));
			scene.game.Do("click " + Goods + "/1");
			scene.game.Do("click " + Shop + "/XHInputPanel/ButtonOk");
			Assert.Contains("Value \"30\"", scene.game.Do("screen " + Shop + "/Prop"));
			Assert.Equal(30, scene.role.RidingShop.Coins);
			Assert.Equal(5, scene.role.Items[103]);

			scene.game.Do("wait 3");
			scene.game.Do("click " + Goods + "/2");
			scene.game.Do("click " + Shop + "/XHInputPanel/ButtonOk");
			Assert.Contains("马币不足", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHRemindPanel"));
			// The refused buy leaves RidingShop.Coins untouched at 30.
			Assert.Equal(30, scene.role.RidingShop.Coins);
		}
	}
}
