using System;
using Xunit;

namespace Tests
{
	public class ActivityTests
	{
		/// <summary>
		/// Buttons and Tabs end in a slash so a button name such as Btn6 or a tab id such as 101 is
		/// appended directly; Rows points at the first page of the activity grid, whose rows are
		/// item_0, item_1 and so on.
		/// </summary>
		const string Buttons = "UIRoot/Camera/XHGameManage/XHMainScenePanel/WindowPanel/TopLeftAnchor/Element/";
		const string Panel = "UIRoot/Camera/XHGameManage/XHActivaityPanel";
		const string Tabs = Panel + "/BtnType/Panel/";
		const string Rows = Panel + "/PanelType/100/GridPanel/Panel/UIChild/Page_0";
		/// <summary>
		/// The title bar's ingot count, asserted with its colour tag prefix, for example
		/// "[dfd093]700".
		/// </summary>
		const string Wing = MainScene.Title + "/Wing";
		const string Popup = "UIRoot/Camera/XHGameManage/XHRewardDialogPanel";

		[Fact]
		public void SpendingAndLoggingInMoveTheActivitiesAndAReachedRowIsClaimedOnce()
		{
			using MainScene scene = new MainScene(role => role.Diamonds = 1000);
			// Ten recruits for 900 ingots.
			scene.game.Do("click XHManager2DElement/XHMainScene2D/DragMove/Model/HeroRecrite");
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHRecruittePanel/TypeMedium/BtnMediumTen");
			scene.game.Do("wait 2");
			scene.game.Do("click " + Popup + "/RewardBgElement/BtnOk");
			scene.game.Do("click " + MainScene.Title + "/Element/BtnClose");

			// Only after the recruits have been paid for is the activity panel opened, so the
			// spending rows already show the 900.
			scene.game.Do("click " + Buttons + "Btn6");
			string tabs = scene.game.Do("screen " + Panel + "/BtnType");
			Assert.Contains("Label \"累计消费\"", tabs);
			Assert.Contains("Label \"招财猫\"", tabs);
			scene.game.Do("click " + Tabs + "101");
			string rows = scene.game.Do("screen " + Panel + "/PanelType/100");
			Assert.Contains("Value \"900/100\"", rows);
			Assert.Contains("Value \"900/500\"", rows);
			DateTime now = DateTime.UtcNow;
			// The period runs from the first to the last day of the current UTC month, so in a
			// 30-day month the text ends in 30 followed by the day suffix.
			Assert.Contains("Time \"" + now.ToString("yyyy年MM月") + "01日至" + now.ToString("yyyy年MM月") + DateTime.DaysInMonth(now.Year, now.Month) + "日\"", rows);
			scene.game.Do("click " + Rows + "/item_0/Button");
			Assert.Contains("Label \"已领取\"", scene.game.Do("screen " + Rows + "/item_0"));
			scene.game.Do("wait 2");
			Assert.Contains("中经验丹", scene.game.Do("screen " + Popup));
			scene.game.Do("click " + Popup + "/RewardBgElement/BtnOk");
			// A second click on a claimed row must pay nothing more: item 102 stays at 10.
			scene.game.Do("click " + Rows + "/item_0/Button");
			Assert.Equal(10, scene.role.Items[102]);
			scene.game.Do("click " + Tabs + "103");
			Assert.Contains("Value \"900/60\"", scene.game.Do("screen " + Rows));

			// The login activity has a row more: it goes on the same page, after the two. Today is the first day.
			scene.game.Do("click " + Tabs + "104");
			Assert.Contains("LogIndays \"登录3天\"", scene.game.Do("screen " + Rows));
			int coins = scene.role.Coins;
			scene.game.Do("click " + Rows + "/item_0/Button");
			scene.game.Do("click " + Rows + "/item_1/Button");
			// The two login rows together pay 5 of item 105 and no coins.
			Assert.Equal(5, scene.role.Items[105]);
			Assert.Equal(coins, scene.role.Coins);

			// Five days and half an hour left: five days.
			DateTime end = new DateTime(now.Year, now.Month, 1).AddMonths(1).AddSeconds(-1);
			scene.server.State.Skew = end - TimeSpan.FromDays(5) - TimeSpan.FromMinutes(30) - DateTime.UtcNow;
			scene.game.Do("click " + Tabs + "101");
			Assert.Contains("days \"剩余天数: 5天\"", scene.game.Do("screen " + Panel + "/PanelType/100"));
		}

		[Fact]
		public void FundsAndTheLuckyCatTradeIngots()
		{
			using MainScene scene = new MainScene(role =>
			{
				role.Level = 20;
				role.Diamonds = 1000;
			});
			scene.game.Do("click " + Buttons + "Btn6");
			scene.game.Do("click " + Tabs + "106");
			string funds = scene.game.Do("screen " + Panel + "/PanelType/106");
			Assert.Contains("name \"新手基金\"", funds);
			Assert.Contains("Label \"x200\"", funds);
			// Buys the first fund and then claims its second payout; the ingot count drops to 700.
			scene.game.Do("click " + Panel + "/PanelType/106/1");
			scene.game.Do("click " + Panel + "/PanelType/106/FundGridPanel/Panel/UIChild/Page_0/2/Button");
			Assert.Contains("[dfd093]700", scene.game.Do("screen " + Wing));
			// The advanced fund waits for every payout of the first.
			scene.game.Do("click " + Panel + "/PanelType/106/GridPanel/Panel/UIChild/Page_0/2");
			scene.game.Do("click " + Panel + "/PanelType/106/2");
			Assert.Contains("前置未领完不可购买", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHRemindPanel"));
			Assert.DoesNotContain(2, scene.role.FundsBought);
			// Shown again, the first stays bought and its payout claimed.
			scene.game.Do("click " + Panel + "/PanelType/106/GridPanel/Panel/UIChild/Page_0/1");
			string first = scene.game.Do("screen " + Panel + "/PanelType/106");
			Assert.Contains("Label \"已购买\"", first);
			Assert.Contains("Label \"已领取\"", first);

			scene.game.Do("click " + Tabs + "105");
			Assert.Contains("Number \"招财次数: 3/3\"", scene.game.Do("screen " + Panel + "/PanelType/105"));
			scene.game.Do("click " + Panel + "/PanelType/105/Button");
			string cat = scene.game.Do("screen " + Panel + "/PanelType/105");
			Assert.Contains("Number \"招财次数: 2/3\"", cat);
			Assert.Contains("Value \"0040\"", cat);
			Assert.Contains("[dfd093]720", scene.game.Do("screen " + Wing));

			// Opened again, the bought fund's payout of level 30 is greyed out.
			scene.game.Do("click " + MainScene.Title + "/Element/BtnClose");
			scene.game.Do("click " + Buttons + "Btn6");
			scene.game.Do("click " + Tabs + "106");
			// The level 20 role cannot yet take the level 30 payout, so its button keeps its label
			// but has the grey background.
			string payout = scene.game.Do("screen " + Panel + "/PanelType/106/FundGridPanel/Panel/UIChild/Page_0/3/Button");
			Assert.Contains("Background [anjian_galy]", payout);
			Assert.Contains("Label \"领取\"", payout);
		}

		[Fact]
		public void SevenDayClaimsItsDay()
		{
			using MainScene scene = new MainScene();
			const string SevenDay = "UIRoot/Camera/XHGameManage/XHSevenDayPanel";
			// The role's second login day: the server's clock a day on.
			scene.server.State.Skew = TimeSpan.FromDays(1);
			scene.game.Do("click " + Buttons + "Btn11");
			string boxes = scene.game.Do("screen " + SevenDay);
			Assert.Contains("2 [baoxiangkai]", boxes);
			Assert.Contains("Number \"10\"", boxes);
			scene.game.Do("click " + SevenDay + "/ButtonReceieve");
			Assert.Contains("Label \"已领取\"", scene.game.Do("screen " + SevenDay + "/ButtonReceieve"));
			Assert.Equal(10, scene.role.Items[101]);
			Assert.Equal(new[] { 2 }, scene.role.SevenDaysClaimed);
			// Opened again, the day is among those claimed.
			scene.game.Do("click " + SevenDay + "/BtnClose");
			scene.game.Do("click " + Buttons + "Btn11");
			Assert.Contains("Label \"已领取\"", scene.game.Do("screen " + SevenDay + "/ButtonReceieve"));
		}

		[Fact]
		public void OnlineRewardsCountDownAndAreClaimedInTurn()
		{
			// Online for the first reward (5 minutes) and all but five seconds of the second (10).
			using MainScene scene = new MainScene(role => role.OnlineSeconds = 300 + 595);
			const string Rewards = "UIRoot/Camera/XHGameManage/XHOnlinePanel/Panel/GridPanel/Panel/UIChild/Page_0";
			scene.game.Do("click " + Buttons + "Btn9");
			// Before the first reward is claimed, the second row shows its full ten minutes.
			Assert.Contains("Label \"[FFFFFF]10:00\"", scene.game.Do("screen " + Rewards + "/item_1"));
			scene.game.Do("click " + Rewards + "/item_0/1");
			Assert.Contains("Silver \"[dfd093]1500\"", scene.game.Do("screen " + MainScene.Title));
			// Once the first is claimed, the second counts down from five seconds, so its label
			// starts with "00:0".
			Assert.Contains("Label \"00:0", scene.game.Do("screen " + Rewards + "/item_1"));

			scene.game.Do("wait 6");
			// The game's six seconds and the server's count must agree: 895 + 6 = 901 reaches the
			// 900 the second reward needs.
			scene.role.OnlineSeconds += 6; // the server's clock has run on as well
			Assert.Contains("Label \"[E6B692]领 取\"", scene.game.Do("screen " + Rewards + "/item_1"));
			scene.game.Do("click " + Rewards + "/item_1/2");
			Assert.Contains("Element", scene.game.Do("screen " + Rewards + "/item_1"));
			Assert.Contains("[dfd093]120", scene.game.Do("screen " + Wing));
			// Two rewards taken, so the next one due is the third.
			Assert.Equal(3, scene.role.OnlineRewardId);
			Assert.Contains("Label \"29:5", scene.game.Do("screen " + Rewards + "/item_2"));
		}
	}
}
