/*
 * Drives the task panel: each row's go-to button leads to another panel, and what is done there
 * moves that task's progress, which is then claimed. The first test follows three daily tasks and
 * then the achievement tab, checking rewards in scene.role.Items; the second checks that a go-to
 * for a panel still locked keeps the task panel up, while an open one replaces it.
 */
using Xunit;

namespace Tests
{
	public class TaskTests
	{
		const string Btn3 = "UIRoot/Camera/XHGameManage/XHMainScenePanel/WindowPanel/ZoomTarget/Zoom/ElementOne/Btn3";
		const string Panel = "UIRoot/Camera/XHGameManage/XHTaskPanel";
		const string Rows = Panel + "/Panel/GridPanel/Panel/UIChild/Page_0";
		const string Popup = "UIRoot/Camera/XHGameManage/XHRewardDialogPanel";

		[Fact]
		public void WhatThePlayerDoesMovesTheTasksAndAFinishedOneIsClaimedOnce()
		{
			// A role of level 12 with a sweep ticket and 3 stars on stage 25.
			using MainScene scene = new MainScene(role =>
			{
				role.Level = 12;
				role.WaveStars[25] = 3;
				role.Items[113] = 1;
			});
			// Each daily task's go-to, and there: a sweep of stage 25, a spot gold, a recruit.
			scene.game.Do("click " + Btn3);
			// Row item_0 leads to the stage map; stage 25 has 3 stars and the role holds item 113,
			// so nButton1 sweeps it once.
			scene.game.Do("click " + Rows + "/item_0/1");
			scene.game.Do("click UIRoot/Camera/LevelPanel/NormalPanel/LevelGrid/25");
			scene.game.Do("click UIRoot/Camera/LevelPanel/NormalPanel/Button/nButton1");
			scene.game.Do("click UIRoot/Camera/SweepPanel/CloseButton");
			scene.game.Do("click UIRoot/Camera/LevelPanel/Top/Tween/CloseButton");
			scene.game.Do("click " + Btn3);
			scene.game.Do("click " + Rows + "/item_3/4");
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHSpotGoldPanel/ButtonLow");
			scene.game.Do("click " + Btn3);
			scene.game.Do("click " + Rows + "/item_2/3");
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHRecruittePanel/TypeLow/BtnLowOne");
			// The 2 second wait lets the recruit's reward popup appear before its BtnOk is
			// pressed.
			scene.game.Do("wait 2");
			scene.game.Do("click " + Popup + "/RewardBgElement/BtnOk");
			scene.game.Do("click " + MainScene.Title + "/Element/BtnClose");

			scene.game.Do("click " + Btn3);
			string stages = scene.game.Do("screen " + Rows + "/item_0");
			// One sweep against a goal of 3 leaves the stage task at 1/3, still offering the go-to
			// label instead of a claim.
			Assert.Contains("Value \"1/3\"", stages);
			Assert.Contains("Label \"前 往\"", stages);
			Assert.Contains("Value \"1/1\"", scene.game.Do("screen " + Rows + "/item_2"));
			string spotGold = scene.game.Do("screen " + Rows + "/item_3");
			Assert.Contains("Value \"1/1\"", spotGold);
			Assert.Contains("Label \"领 取\"", spotGold);
			scene.game.Do("click " + Rows + "/item_2/3");
			Assert.Contains("Label \"已领取\"", scene.game.Do("screen " + Rows + "/item_2"));
			// Claiming item_2 a second time and then item_3 leaves 5 of item 103; pills keeps the
			// count of item 101 before the achievement claims.
			scene.game.Do("click " + Rows + "/item_2/3");
			scene.game.Do("click " + Rows + "/item_3/4");
			Assert.Equal(5, scene.role.Items[103]);
			int pills = scene.role.Items[101];

			// The achievements reuse the rows: the one a claimed daily task held takes a claim again.
			scene.game.Do("click " + Panel + "/BtnType/BtnTwo");
			string achievements = scene.game.Do("screen " + Rows);
			Assert.Contains("Value \"1/3\"", achievements);
			Assert.DoesNotContain("item_3\n", achievements);
			scene.game.Do("click " + Rows + "/item_0/101");
			scene.game.Do("click " + Rows + "/item_3/102");
			Assert.Contains("Label \"已领取\"", scene.game.Do("screen " + Rows + "/item_3"));
			// The two achievement claims, rows 0 and 3, add 10 and 20 of item 101 to the count
			// taken before them.
			Assert.Equal(pills + 10 + 20, scene.role.Items[101]);
		}

		[Fact]
		public void GoingToATaskOpensItsPanelOnceItIsOpen()
		{
			using MainScene scene = new MainScene(role => role.LastWave = 18);
			scene.game.Do("click " + Btn3);
			// With LastWave at 18 the row 1 panel is still locked, so a reminder names the stage
			// to clear and the task panel stays open; row 3's spot gold panel is open, so it
			// replaces the task panel.
			scene.game.Do("click " + Rows + "/item_1/2");
			Assert.Contains("通关【武平】后开启", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHRemindPanel"));
			Assert.StartsWith("XHTaskPanel", scene.game.Do("screen " + Panel));

			scene.game.Do("click " + Rows + "/item_3/4");
			Assert.Contains("mianfei", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHSpotGoldPanel"));
			Assert.StartsWith("no active object", scene.game.Do("screen " + Panel));
		}
	}
}
