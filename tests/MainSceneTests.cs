/*
 * Checks the town's head and title bars against the role the server made, and how the game shows
 * the server's replies: locked buildings, a stamina purchase, a refused purchase and a level rise.
 * Each test builds its own MainScene, so changes to the role or server state stay within that
 * test.
 */
using Xunit;

namespace Tests
{
	public class MainSceneTests
	{
		[Fact]
		public void HudShowsTheRoleFromTheServer()
		{
			using MainScene scene = new MainScene();
			string head = scene.game.Do("screen " + MainScene.Head);
			Assert.Contains("Name \"[FDF2D6]赵子明\"", head);
			Assert.Contains("Level \"1\"", head);
			Assert.Contains("Vip \"VIP 0\"", head);
			string title = scene.game.Do("screen " + MainScene.Title);
			// The server's new role starts with 1000 silver, 100 diamonds (Wing) and 60 stamina
			// (Power).
			Assert.Contains("Silver \"[dfd093]1000\"", title);
			Assert.Contains("Wing \"[dfd093]100\"", title);
			Assert.Contains("Power \"[dfd093]60\"", title);
			scene.game.Do("click " + MainScene.Head + "/BtnHead");
			Assert.Contains("主公等级：[-]1\n", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHMainScenePanel/XHPlayerInfoPanel"));
		}

		[Fact]
		public void LockedBuildingsSayWhyTheyAreClosed()
		{
			using MainScene scene = new MainScene(role => role.LastWave = 6);
			scene.game.Do("click XHManager2DElement/XHMainScene2D/DragMove/Model/Rank");
			Assert.Contains("10级开启该功能", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHRemindPanel"));
			scene.game.Do("wait 3");
			scene.game.Do("click XHManager2DElement/XHMainScene2D/DragMove/Model/Arena");
			Assert.Contains("通关【武平】后开启", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHRemindPanel"));
		}

		[Fact]
		public void BuyingStaminaSpendsDiamondsForStamina()
		{
			using MainScene scene = new MainScene();
			scene.game.Do("click " + MainScene.Title + "/Power/AddThree");
			Assert.Contains("Price \"50\"", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHTiLiDialogPanel"));
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHTiLiDialogPanel/ButtonOk");
			string title = scene.game.Do("screen " + MainScene.Title);
			Assert.Contains("Wing \"[dfd093]50\"", title);
			// 50 diamonds bought 120 stamina: Wing falls from 100 to 50 and Power rises from 60 to
			// 180.
			Assert.Contains("Power \"[dfd093]180\"", title);
		}

		[Fact]
		public void AnErrorReplyShowsTheGamesReason()
		{
			using MainScene scene = new MainScene();
			// With no purchases allowed the server refuses, and the game shows the reason while
			// stamina stays 60.
			scene.server.State.StaminaBuyLimit = 0;
			scene.game.Do("click " + MainScene.Title + "/Power/AddThree");
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHTiLiDialogPanel/ButtonOk");
			Assert.Contains("VIP等级不足", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHRemindPanel"));
			Assert.Contains("Power \"[dfd093]60\"", scene.game.Do("screen " + MainScene.Title));
		}

		[Fact]
		public void ALevelRiseOpensTheUpgradePanel()
		{
			using MainScene scene = new MainScene();
			// The level is raised only in the server's state. The next exchange brings it to the
			// head and opens the level-rise panel.
			scene.role.Level = 2;
			scene.game.Do("click " + MainScene.Title + "/Power/AddThree");
			Assert.Contains("Level \"2\"", scene.game.Do("screen " + MainScene.Head));
			Assert.StartsWith("XHInputPanel", scene.game.Do("screen UILogding/Camera/HelpPanel/XHInputPanel"));
		}
	}
}
