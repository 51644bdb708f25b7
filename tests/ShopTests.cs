/*
 * Checks the shop and the spot gold panel through clicks and screen dumps, comparing the labels
 * shown with the server-side role in scene.role. The first test switches tabs and buys, the second
 * spends on spot gold, and the third starts from a role with 50 coins and SpotGoldFree at 5 so
 * that both actions are refused.
 */
using Xunit;

namespace Tests
{
	public class ShopTests
	{
		const string Shop = "UIRoot/Camera/XHGameManage/XHShopPanel";
		const string SpotGold = "UIRoot/Camera/XHGameManage/XHSpotGoldPanel";

		[Fact]
		public void TheShopSellsGoodsForTheirCurrencyByTab()
		{
			using MainScene scene = new MainScene();
			scene.game.Do("click XHManager2DElement/XHMainScene2D/DragMove/Model/Shop");
			string goods = scene.game.Do("screen " + Shop + "/PanelType");
			Assert.Contains("Title \"[FCF9F0]小经验丹\"", goods);
			Assert.Contains("Value \"[DFCF94]100\"", goods);
			Assert.DoesNotContain("新手礼包", goods);
			scene.game.Do("click " + Shop + "/BtnType/BtnTwo");
			goods = scene.game.Do("screen " + Shop + "/PanelType");
			Assert.Contains("Title \"[FCF9F0]新手礼包\"", goods);
			Assert.DoesNotContain("小经验丹", goods);

			// Back on the first tab, cell 101 opens the quantity dialog; entering 3 at the price
			// of 100 shown takes 300 from the silver, leaving the 700 asserted, and gives the role
			// exactly 3 of item 101.
			scene.game.Do("click " + Shop + "/BtnType/BtnOne");
			scene.game.Do("click " + Shop + "/PanelType/OnePanel/GridPanel/Panel/UIChild/Page_0/101");
			scene.game.Do("input " + Shop + "/XHInputPanel/Input 3");
			scene.game.Do("click " + Shop + "/XHInputPanel/ButtonOk");
			Assert.Contains("恭喜你，购买成功", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHRemindPanel"));
			Assert.Contains("Silver \"[dfd093]700\"", scene.game.Do("screen " + MainScene.Title));
			Assert.Equal(3, scene.role.Items[101]);
		}

		[Fact]
		public void SpotGoldTurnsDiamondsIntoCoinsAndCountsTheUses()
		{
			using MainScene scene = new MainScene();
			scene.game.Do("click " + MainScene.Title + "/Silver/AddOne");
			string panel = scene.game.Do("screen " + SpotGold);
			Assert.Contains("Number \"(0/10)\"", panel);
			Assert.Contains("Value \"20\"", panel);
			// One high spot gold moves the count from 0/10 to 1/10, shows 3000 coins and drops the
			// Wing figure in the title by the 20 price to 80.
			scene.game.Do("click " + SpotGold + "/ButtonHeight");
			Assert.Contains("Number \"(1/10)\"", scene.game.Do("screen " + SpotGold));
			string title = scene.game.Do("screen " + MainScene.Title);
			Assert.Contains("Silver \"[dfd093]3000\"", title);
			Assert.Contains("Wing \"[dfd093]80\"", title);
		}

		[Fact]
		public void TooFewCoinsOrNoUsesLeftAreRefused()
		{
			using MainScene scene = new MainScene(role =>
			{
				role.Coins = 50;
				role.SpotGoldFree = 5;
			});
			scene.game.Do("click XHManager2DElement/XHMainScene2D/DragMove/Model/Shop");
			scene.game.Do("click " + Shop + "/PanelType/OnePanel/GridPanel/Panel/UIChild/Page_0/101");
			// The 50 coins are below the price of 100 for one, so confirming is refused with a
			// reminder.
			scene.game.Do("click " + Shop + "/XHInputPanel/ButtonOk");
			Assert.Contains("银币不足", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHRemindPanel"));
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHTitleElement/Title/Element/BtnClose");
			// After the wait the title bar's silver button is clicked again to open the spot gold
			// panel, where SpotGoldFree at 5 leaves no uses.
			scene.game.Do("wait 3");
			scene.game.Do("click " + MainScene.Title + "/Silver/AddOne");
			scene.game.Do("click " + SpotGold + "/ButtonLow");
			Assert.Contains("次数已用完", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHRemindPanel"));
			// Both refusals leave the coins at 50 and the role without any item 101.
			Assert.Contains("Silver \"[dfd093]50\"", scene.game.Do("screen " + MainScene.Title));
			Assert.False(scene.role.Items.ContainsKey(101));
		}
	}
}
