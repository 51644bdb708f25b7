using Xunit;

namespace Tests
{
	public class TaskTests
	{
		const string Btn3 = "UIRoot/Camera/XHGameManage/XHMainScenePanel/WindowPanel/ZoomTarget/Zoom/ElementOne/Btn3";
		const string Panel = "UIRoot/Camera/XHGameManage/XHTaskPanel";
		const string Rows = Panel + "/Panel/GridPanel/Panel/UIChild/Page_0";

		[Fact]
		public void AFinishedTasksRewardIsClaimedOnce()
		{
			using MainScene scene = new MainScene(role =>
			{
				role.TaskProgress[1] = 3;
				role.TaskProgress[3001] = 1;
				role.TasksClaimed.Add(2);
			});
			scene.game.Do("click " + Btn3);
			string daily = scene.game.Do("screen " + Rows);
			Assert.Contains("Name \"每日闯关\"", daily);
			Assert.Contains("Value \"3/3\"", daily);
			Assert.Contains("Label \"领 取\"", daily);
			Assert.Contains("Label \"前 往\"", daily);
			Assert.Contains("item_3\n", daily);

			scene.game.Do("click " + Rows + "/item_0/1");
			Assert.Contains("Label \"已领取\"", scene.game.Do("screen " + Rows + "/item_0"));
			scene.game.Do("wait 2");
			Assert.Contains("小经验丹", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHRewardDialogPanel"));
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHRewardDialogPanel/RewardBgElement/BtnOk");
			scene.game.Do("click " + Rows + "/item_0/1");
			Assert.Equal(5, scene.role.Items[101]);

			// The achievements reuse the rows: the one a claimed daily task held takes a claim again.
			scene.game.Do("click " + Panel + "/BtnType/BtnTwo");
			string achievements = scene.game.Do("screen " + Rows);
			Assert.Contains("Name \"招贤纳士\"", achievements);
			Assert.DoesNotContain("item_3\n", achievements);
			scene.game.Do("click " + Rows + "/item_1/3001");
			Assert.Contains("Label \"已领取\"", scene.game.Do("screen " + Rows + "/item_1"));
			Assert.Equal(1, scene.role.Items[5101]);

			// Back on the daily tab, the row the achievements hid shows again.
			scene.game.Do("click " + Panel + "/BtnType/BtnOne");
			Assert.Contains("Name \"每日点金\"", scene.game.Do("screen " + Rows + "/item_3"));
		}

		[Fact]
		public void GoingToATaskOpensItsPanelOnceItIsOpen()
		{
			using MainScene scene = new MainScene(role => role.LastWave = 18);
			scene.game.Do("click " + Btn3);
			scene.game.Do("click " + Rows + "/item_1/2");
			Assert.Contains("通关【武平】后开启", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHRemindPanel"));
			Assert.StartsWith("XHTaskPanel", scene.game.Do("screen " + Panel));

			scene.game.Do("click " + Rows + "/item_3/4");
			Assert.Contains("mianfei", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHSpotGoldPanel"));
			Assert.StartsWith("no active object", scene.game.Do("screen " + Panel));
		}
	}
}
