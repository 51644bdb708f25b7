/*
 * Walks the artifact-fall panel through picks and potions, checking what each slot shows, the
 * reward popup and the role's server state. The setup fixes the ripening times per slot and gives
 * one potion of item 106. After a pick or a potion the test waits two seconds before it reads the
 * popup.
 */
using System;
using Xunit;

namespace Tests
{
	public class ArtifactFallTests
	{
		const string Panel = "UIRoot/Camera/XHGameManage/XHArtifactFallPanel";
		const string Popup = "UIRoot/Camera/XHGameManage/XHRewardDialogPanel";

		[Fact]
		public void PicksGiveTheirDropsAndAPotionRipensAFruit()
		{
			using MainScene scene = new MainScene(role =>
			{
				role.Level = 35;
				// FallRipeAt index i is slot i+1: a time 120 seconds ahead shows slot 2 as a
				// countdown starting with 00:0, while slot 1 shows as ripe.
				role.FallRipeAt[1] = DateTime.UtcNow.AddSeconds(120);
				role.FallRipeAt[2] = DateTime.UtcNow.AddSeconds(3600);
				role.Items[106] = 1;
			});
			scene.game.Do("click XHManager2DElement/XHMainScene2D/DragMove/Model/Tiancaidibao");
			string slots = scene.game.Do("screen " + Panel);
			Assert.Contains("1\n      Sprite\n        Label \"已成熟\"", slots);
			Assert.Contains("2\n      Sprite\n        Label \"00:0", slots);
			Assert.Contains("4\n      Sprite\n        Label \"0\"", slots);
			Assert.Contains("Med_1\n      Background [item_2]\n      106\n      Number \"1\"", slots);
			Assert.Contains("Desc \"必出紫色物品剩余次数 10\"", slots);

			scene.game.Do("click " + Panel + "/Type/1");
			scene.game.Do("wait 2");
			Assert.Contains("催熟药水一", scene.game.Do("screen " + Popup));
			// Picking slot 1 raised item 106 from 1 to 2.
			Assert.Equal(2, scene.role.Items[106]);
			// Slot 1 restarts with a countdown just under one hour.
			Assert.Contains("Label \"00:59:", scene.game.Do("screen " + Panel + "/Type/1"));
			// The ripe fruit picked leaves one in slot 4, which only its potion ripens.
			Assert.Contains("Label \"1\"", scene.game.Do("screen " + Panel + "/Type/4"));
			scene.game.Do("click " + Popup + "/RewardBgElement/BtnOk");

			// Slot 3 is unripe: its dialog sells ten picks, which drop ten times.
			scene.game.Do("click " + Panel + "/Type/3");
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHArtifactDialogPanel/ButtonTen");
			scene.game.Do("wait 2");
			string ten = scene.game.Do("screen " + Popup);
			Assert.Contains("item_9", ten);
			Assert.Contains("铁剑", ten);
			Assert.Equal(50, scene.role.Diamonds);
			Assert.Equal(1, scene.role.Items[5101]);
			scene.game.Do("click " + Popup + "/RewardBgElement/BtnOk");

			scene.game.Do("click " + Panel + "/Medicine/Med_1");
			// Slot 4 drops to 0 as soon as the potion is clicked, before the wait.
			Assert.Contains("Label \"0\"", scene.game.Do("screen " + Panel + "/Type/4"));
			scene.game.Do("wait 2");
			Assert.Contains("催熟药水四", scene.game.Do("screen " + Popup));
			Assert.Equal(0, scene.role.FallFruits[0]);

			// With no fruit left in slot 4 the potion is refused, and the screen takes touches again.
			scene.game.Do("click " + Popup + "/RewardBgElement/BtnOk");
			scene.game.Do("click " + Panel + "/Medicine/Med_1");
			Assert.Contains("没有可以领取的果实", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHRemindPanel"));
			Assert.StartsWith("no active object", scene.game.Do("screen UIRoot/Camera/XHGameManage/boxCollider"));
		}
	}
}
