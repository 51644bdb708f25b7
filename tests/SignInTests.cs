/*
 * Signs in for today and makes up a past day on the monthly sign-in panel, with the server's clock
 * moved to the 3rd of the current month so the count of past days is the same on any day the test
 * runs. The single make-up card covers one day; the next make-up is refused and the role ends with
 * two signed days.
 */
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
		public void TodayIsSignedAndAnEarlierDayIsMadeUpWithACard()
		{
			using MainScene scene = new MainScene(role => role.MakeUpCards = 1);
			// The server's clock on the 3rd of this month: two days of it gone by before today.
			DateTime now = DateTime.UtcNow;
			// Skew is the gap from now to the 3rd at 12:00 of the same month, negative or positive
			// by today's date; both dates share the month, so the panel's title shows now.Month.
			scene.server.State.Skew = new DateTime(now.Year, now.Month, 3, 12, 0, 0) - now;
			scene.game.Do("click " + Btn5);
			string month = scene.game.Do("screen UIRoot/Camera/XHGameManage/XHSingInPanel");
			Assert.Contains("Title \"" + now.Month + "\"", month);
			Assert.Contains("item_4\n", month);
			Assert.Contains("Number \"x2\"", month);
			Assert.DoesNotContain("HasState", month);

			// Signing item_0 raises the coins shown to 1100, and after a 2 second wait the reward
			// popup names the reward, which BtnOk closes before the next tap.
			scene.game.Do("click " + Days + "/item_0");
			Assert.Contains("HasState", scene.game.Do("screen " + Days + "/item_0"));
			Assert.Contains("Silver \"[dfd093]1100\"", scene.game.Do("screen " + MainScene.Title));
			scene.game.Do("wait 2");
			Assert.Contains("Name \"[E9DDC3]银两\"", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHRewardDialogPanel"));
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHRewardDialogPanel/RewardBgElement/BtnOk");

			Assert.Contains("NoneState", scene.game.Do("screen " + Days + "/item_1"));
			// item_1 is made up with the only card, leaving the count at 0 on the title and in
			// scene.role; item_2 then finds no card and stays unsigned, so SignedDays is 2.
			scene.game.Do("click " + Days + "/item_1");
			Assert.Contains("HasState", scene.game.Do("screen " + Days + "/item_1"));
			Assert.Contains("Number \"0\"", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHSingInPanel/Title"));
			Assert.Equal(0, scene.role.MakeUpCards);
			Assert.Contains("NoneState", scene.game.Do("screen " + Days + "/item_2"));
			scene.game.Do("click " + Days + "/item_2");
			Assert.Contains("补签卡不足", scene.game.Do("screen " + Remind));
			Assert.Equal(2, scene.role.SignedDays);

			// A signed day shows its reward's tip when tapped.
			scene.game.Do("click " + Days + "/item_0");
			Assert.Contains("Name \"[E9DDC3]银两\"", scene.game.Do("screen UIRoot/Camera/XHGameManage/PropTipPanel/Info"));
			// The client's error log must hold no exception raised by any of the taps above.
			Assert.DoesNotContain("Exception", scene.game.errors.ToString());
		}
	}
}
