/*
 * Opens the mailbox on a role that holds one mail from the start, plus, in the first test, a
 * second mail the test adds. It claims the first mail's reward, checks that the reward cannot be
 * claimed twice, and deletes the chosen mails. The second test checks that a ticked row is cleared
 * by choosing all twice.
 */
using Xunit;

namespace Tests
{
	public class MailTests
	{
		const string Open = "click XHManager2DElement/XHMainScene2D/DragMove/Model/Email";
		const string Post = "UIRoot/Camera/XHGameManage/XHPostPanel";
		const string Reward = "UIRoot/Camera/XHGameManage/XHPostRewardPanel";

		[Fact]
		public void AMailsRewardIsClaimedOnceAndChosenMailsAreDeleted()
		{
			using MainScene scene = new MainScene(role => role.Mails.Add(new GameServer.Mail { Seq = 2, Title = "公告", Content = "维护", Time = "2015-06-02", Days = 3, Rewards = { [101] = 1 } }));
			scene.game.Do(Open);
			string box = scene.game.Do("screen " + Post);
			Assert.Contains("Title \"主题:开服礼包\"", box);
			Assert.Contains("Day \"7天后自动删除\"", box);
			// The counter reads 0/2 with two mails in the box, and it drops to 0/1 once the first
			// mail's reward has been claimed.
			Assert.Contains("Number \"0/2\"", box);

			scene.game.Do("click " + Post + "/PostPanel/Panel/UIChild/item_1");
			string mail = scene.game.Do("screen " + Reward);
			Assert.Contains("Desc \"欢迎来到游戏，这是开服礼包。\"", mail);
			Assert.Contains("Number \"100\"", mail);
			scene.game.Do("click " + Reward + "/BtnReward");
			Assert.Contains("Label \"已接收\"", scene.game.Do("screen " + Reward + "/BtnReward"));
			// A second tap on the same open mail brings no reminder and no extra silver: 1000 plus
			// the reward's 100 makes 1100.
			scene.game.Do("click " + Reward + "/BtnReward");
			Assert.StartsWith("no active object", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHRemindPanel"));
			Assert.Contains("Silver \"[dfd093]1100\"", scene.game.Do("screen " + MainScene.Title));
			scene.game.Do("wait 2");
			Assert.Contains("[E9DDC3]银两", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHRewardDialogPanel"));
			Assert.Equal(1100, scene.role.Coins);

			scene.game.Do("click UIRoot/Camera/XHGameManage/XHRewardDialogPanel/RewardBgElement/BtnOk");
			scene.game.Do("click " + Reward + "/BtnClose");
			Assert.Contains("Number \"0/1\"", scene.game.Do("screen " + Post));
			scene.game.Do("click " + MainScene.Title + "/Element/BtnClose");
			scene.game.Do(Open);
			scene.game.Do("click " + Post + "/PostPanel/Panel/UIChild/item_1");
			scene.game.Do("click " + Reward + "/BtnReward");
			// Reopened, the claimed mail is refused with a reminder and the coins stay at 1100.
			Assert.Contains("已经领取过", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHRemindPanel"));
			Assert.Equal(1100, scene.role.Coins);
			scene.game.Do("click " + Reward + "/BtnClose");

			scene.game.Do("click " + Post + "/AllChoose");
			// Choosing all marks both mails, 2 of 2, and deleting them leaves the role with no
			// mails.
			Assert.Contains("Number \"2/2\"", scene.game.Do("screen " + Post + "/SendMesg"));
			scene.game.Do("click " + Post + "/BtnDelete");
			Assert.DoesNotContain("item_2", scene.game.Do("screen " + Post));
			Assert.Empty(scene.role.Mails);
		}

		[Fact]
		public void ARowTickedAndThenAllChosenAndUnchosenIsNotDeleted()
		{
			using MainScene scene = new MainScene();
			scene.game.Do(Open);
			scene.game.Do("click " + Post + "/PostPanel/Panel/UIChild/item_1/Toggle");
			// The first all-choose tap selects every mail and the second clears every choice, the
			// ticked row included, so the delete has nothing to remove.
			scene.game.Do("click " + Post + "/AllChoose");
			scene.game.Do("click " + Post + "/AllChoose");
			scene.game.Do("click " + Post + "/BtnDelete");
			Assert.Single(scene.role.Mails);
		}
	}
}
