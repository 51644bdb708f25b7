/*
 * Drives the recruit building, where each draw is made by the server, which updates RecruitFree,
 * Diamonds, Heroes and the items, while the panel shows the result in the reward dialog. Every
 * draw is followed by a wait for its animation, and the dialog's BtnOk is tapped before the next
 * draw. Skew on the server state moves the role's clock so that a test can reach the next day.
 */
using System;
using System.Linq;
using Xunit;

namespace Tests
{
	public class RecruitTests
	{
		const string Panel = "UIRoot/Camera/XHGameManage/XHRecruittePanel";
		const string Dialog = "UIRoot/Camera/XHGameManage/XHRewardDialogPanel";

		[Fact]
		public void RecruitingShowsTheDrawFromTheServerAndSpendsTheFreeCountOrDiamonds()
		{
			using MainScene scene = new MainScene(role => role.Diamonds = 1000);
			scene.game.Do("click XHManager2DElement/XHMainScene2D/DragMove/Model/HeroRecrite");
			// Five free low draws are offered; using one leaves 4 and starts a countdown, matched
			// as 00:09:5x to allow for the seconds already passed.
			Assert.Contains("Number \"免费次数: 5/5\"", scene.game.Do("screen " + Panel + "/TypeLow"));
			scene.game.Do("click " + Panel + "/TypeLow/BtnLowOne");
			scene.game.Do("wait 2");
			string dialog = scene.game.Do("screen " + Dialog);
			Assert.Contains("Name \"关羽魂石\"", dialog);
			Assert.Contains("Label \"再来一次\"", dialog);
			Assert.Matches("Times \"00:09:5\\d\"", scene.game.Do("screen " + Panel + "/TypeLow"));
			Assert.Equal(4, scene.role.RecruitFree);
			// The free low draw gives 5 of item 3001 rather than a hero.
			Assert.Equal(5, scene.role.Items[3001]);

			scene.game.Do("click " + Dialog + "/RewardBgElement/BtnOk");
			// The medium ten-draw spends 900 diamonds (1000 to 100) and adds heroes 1009, 1012 and
			// 1001 in that order, plus 20 of item 3009.
			scene.game.Do("click " + Panel + "/TypeMedium/BtnMediumTen");
			scene.game.Do("wait 2");
			Assert.Contains("Label \"[FFFCF3]赵云+1\"", scene.game.Do("screen " + Dialog + "/RewardHeroPanel"));
			Assert.Equal(100, scene.role.Diamonds);
			Assert.Equal(new[] { 1009, 1012, 1001 }, scene.role.Heroes.Select(h => h.Id));
			Assert.Equal(20, scene.role.Items[3009]);

			// The free draw used comes back on the role's next day.
			scene.game.Do("click " + Dialog + "/RewardBgElement/BtnOk");
			scene.game.Do("click " + MainScene.Title + "/Element/BtnClose");
			// The panel is closed before the skew, so that reopening the building reads the free
			// count again.
			scene.server.State.Skew = TimeSpan.FromDays(1);
			scene.game.Do("click XHManager2DElement/XHMainScene2D/DragMove/Model/HeroRecrite");
			Assert.Contains("Number \"免费次数: 5/5\"", scene.game.Do("screen " + Panel + "/TypeLow"));
		}

		[Fact]
		public void AHeroOwnedTurnsIntoShardsAndAPaidDrawNeedsItsDiamonds()
		{
			using MainScene scene = new MainScene(role =>
			{
				// Hero 1009 is already owned, so drawing it again turns into 20 of item 3009; the
				// first medium draw goes through even with 0 diamonds, and the second is refused.
				role.Heroes.Add(new GameServer.Hero { Id = 1009 });
				role.Diamonds = 0;
			});
			scene.game.Do("click XHManager2DElement/XHMainScene2D/DragMove/Model/HeroRecrite");
			scene.game.Do("click " + Panel + "/TypeMedium/BtnMediumOne");
			scene.game.Do("wait 2");
			Assert.Contains("转化为[-]\n20[E6BC66]个[-][1EEF31]赵云魂石", scene.game.Do("screen " + Dialog + "/RecRewardChangeDialog"));
			Assert.Equal(20, scene.role.Items[3009]);

			scene.game.Do("click " + Dialog + "/RewardBgElement/BtnOk");
			scene.game.Do("click " + Panel + "/TypeMedium/BtnMediumOne");
			Assert.Contains("元宝不足", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHRemindPanel"));
			// The refused draw adds no hero; only the starting 1009 remains.
			Assert.Single(scene.role.Heroes);
		}

		[Fact]
		public void TheExplainBoxHidesWhenItsTweenEnds()
		{
			using MainScene scene = new MainScene();
			scene.game.Do("click XHManager2DElement/XHMainScene2D/DragMove/Model/HeroRecrite");
			scene.game.Do("click " + Panel + "/RecInfo");
			Assert.Contains("Info", scene.game.Do("screen " + Panel + "/Explain"));
			// The second tap starts the box's hiding tween, and after a second its Info is gone.
			scene.game.Do("click " + Panel + "/RecInfo");
			scene.game.Do("wait 1");
			Assert.DoesNotContain("Info", scene.game.Do("screen " + Panel + "/Explain"));
		}
	}
}
