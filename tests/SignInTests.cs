using System;
using Xunit;

namespace Tests
{
	public class SignInTests
	{
		const string Btn5 = "UIRoot/Camera/XHGameManage/XHMainScenePanel/WindowPanel/TopLeftAnchor/Element/Btn5";
		const string Days = "UIRoot/Camera/XHGameManage/XHSingInPanel/Panel/GridPanel/Panel/UIChild/Page_0";
		const string Remind = "UIRoot/Camera/XHGameManage/XHRemindPanel";

		[Fact]
		public void SigningTodayGivesItsRewardOnce()
		{
			using MainScene scene = new MainScene();
			scene.game.Do("click " + Btn5);
			string month = scene.game.Do("screen UIRoot/Camera/XHGameManage/XHSingInPanel");
			Assert.Contains("Title \"6\"", month);
			Assert.Contains("item_4\n", month);
			Assert.Contains("Number \"x2\"", month);
			Assert.DoesNotContain("HasState", month);

			scene.game.Do("click " + Days + "/item_0");
			Assert.Contains("HasState", scene.game.Do("screen " + Days + "/item_0"));
			Assert.Contains("Silver \"[dfd093]1100\"", scene.game.Do("screen " + MainScene.Title));
			scene.game.Do("wait 2");
			Assert.Contains("Name \"[E9DDC3]银两\"", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHRewardDialogPanel"));
			Assert.Equal(1, scene.role.SignedDays);

			// The day signed now shows its reward's tip when tapped.
			scene.game.Do("click " + Days + "/item_0");
			Assert.Contains("Name \"[E9DDC3]银两\"", scene.game.Do("screen UIRoot/Camera/XHGameManage/PropTipPanel/Info"));
			Assert.DoesNotContain("Exception", scene.game.errors.ToString());
		}

		[Fact]
		public void ASecondSignIsRefusedAndMakingUpADaySpendsACard()
		{
			using MainScene scene = new MainScene(role =>
			{
				role.SignedDays = 1;
				role.MakeUpCards = 1;
			});
			scene.server.State.Today = new DateTime(2015, 6, 4);
			scene.game.Do("click " + Btn5);
			Assert.Contains("HasState", scene.game.Do("screen " + Days + "/item_0"));
			// Today is signed elsewhere while the panel is open: the server refuses a second sign.
			scene.role.SignedToday = true;
			scene.role.SignedDays = 2;
			scene.game.Do("click " + Days + "/item_1");
			Assert.Contains("已签到过", scene.game.Do("screen " + Remind));
			Assert.Equal(2, scene.role.SignedDays);

			scene.game.Do("wait 3");
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHSingInPanel/BtnClose");
			scene.game.Do("click " + Btn5);
			Assert.Contains("HasState", scene.game.Do("screen " + Days + "/item_1"));
			scene.game.Do("click " + Days + "/item_2");
			Assert.Contains("HasState", scene.game.Do("screen " + Days + "/item_2"));
			Assert.Contains("Number \"0\"", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHSingInPanel/Title"));
			Assert.Equal(0, scene.role.MakeUpCards);
			Assert.Equal(3, scene.role.SignedDays);
			Assert.Contains("NoneState", scene.game.Do("screen " + Days + "/item_3"));
			scene.game.Do("click " + Days + "/item_3");
			Assert.Contains("补签卡不足", scene.game.Do("screen " + Remind));
			Assert.Equal(3, scene.role.SignedDays);
		}
	}
}
