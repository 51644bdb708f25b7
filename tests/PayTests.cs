/*
 * Checks pay flows. A package on the pay panel hands off to the SDK panel, whose confirm returns
 * the pay activity line without granting anything; the first-pay reward is claimed once; and a
 * stamina buy short of diamonds opens the pay screen. VipExp 60 shows as VIP1 on the pay panel.
 */
using Xunit;

namespace Tests
{
	public class PayTests
	{
		const string Pay = "UIRoot/Camera/XHGameManage/XHPayPanel";
		const string PaySDK = "UIRoot/Camera/XHGameManage/XHPaySDKPanel";

		[Fact]
		public void APackageReachesThePayActivityAndUnpaidChangesNothing()
		{
			using MainScene scene = new MainScene(role => role.VipExp = 60);
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHMainScenePanel/WindowPanel/TopLeftAnchor/Element/Btn4");
			string pay = scene.game.Do("screen " + Pay);
			Assert.Contains("VIP \"VIP1\"", pay);
			Assert.Contains("Value \"240元宝\"", pay);
			Assert.Contains("Title \"月卡\"", pay);
			Assert.Contains("Title \"300元宝\"", pay);
			Assert.Contains("Num \"30\"", pay);

			// Package 3 is the one for 30; choosing it replaces the pay panel with the SDK panel.
			scene.game.Do("click " + Pay + "/PanelType/PayPanel/GridPanel/Panel/UIChild/Page_0/3");
			Assert.Contains("LabelAmount \"购买数量 :30\"", scene.game.Do("screen " + PaySDK));
			Assert.StartsWith("no active object", scene.game.Do("screen " + Pay));
			scene.game.Do("click " + PaySDK + "/ButtonPay");
			// The reply to ButtonOk is the pay activity line itself, built from fixed parts, the
			// server's host and the role's UId, then the amount 30.
			Assert.Equal("pay activity: 元宝 1#3#127.0.0.1#" + scene.role.UId + " 30\n", scene.game.Do("click " + PaySDK + "/ButtonOk"));
			scene.game.Do("click " + PaySDK + "/ButtonClose");
			// Nothing is paid, so the balance label, the wing counter and VipExp keep their values
			// after the SDK panel closes.
			Assert.Contains("Value \"240元宝\"", scene.game.Do("screen " + Pay));
			Assert.Contains("Wing \"[dfd093]100\"", scene.game.Do("screen " + MainScene.Title));
			Assert.Equal(60, scene.role.VipExp);
		}

		[Fact]
		public void FirstPayAfterAPayClaimsItsRewardsOnce()
		{
			using MainScene scene = new MainScene(role => role.VipExp = 60);
			const string FirstPay = "UIRoot/Camera/XHGameManage/XHFirstPayPanel";
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHMainScenePanel/WindowPanel/TopLeftAnchor/Element/Btn10");
			scene.game.Do("click " + FirstPay + "/ButtonReceieve");
			// The reward dialog opens after an animation, hence the wait.
			scene.game.Do("wait 2");
			string reward = scene.game.Do("screen UIRoot/Camera/XHGameManage/XHRewardDialogPanel");
			Assert.Contains("Name \"[E9DDC3]至尊礼包\"", reward);
			Assert.Contains("Number \"20\"", reward);
			Assert.DoesNotContain("ButtonReceieve", scene.game.Do("screen " + FirstPay));
			Assert.Equal(20, scene.role.Items[101]);
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHRewardDialogPanel/RewardBgElement/BtnOk");
			scene.game.Do("click " + FirstPay + "/BtnClose");
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHMainScenePanel/WindowPanel/TopLeftAnchor/Element/Btn10");
			// Reopening the panel still shows no receive button, so the claim holds across a close
			// and a reopen.
			Assert.DoesNotContain("ButtonReceieve", scene.game.Do("screen " + FirstPay));
		}

		[Fact]
		public void TooFewDiamondsForStaminaOpensThePayScreen()
		{
			using MainScene scene = new MainScene(role => role.Diamonds = 10);
			// AddThree asks to buy stamina; 10 diamonds fall short, so a reminder shows and the
			// pay panel opens with its 充值 title.
			scene.game.Do("click " + MainScene.Title + "/Power/AddThree");
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHTiLiDialogPanel/ButtonOk");
			Assert.Contains("元宝不足", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHRemindPanel"));
			Assert.Contains("TitleFont [chongzhi]", scene.game.Do("screen " + Pay));
		}
	}
}
