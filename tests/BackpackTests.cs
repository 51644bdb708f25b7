/*
 * Opens the backpack on a role holding three of item 104 and one box, 4101. It sells two of item
 * 104 through the quantity input and then opens the box, checking the panel, the title bar's
 * silver and the server's item counts after each step.
 */
using Xunit;

namespace Tests
{
	public class BackpackTests
	{
		const string Panel = "UIRoot/Camera/XHGameManage/XHBackpackPanel";
		const string Dialog = Panel + "/LeftElement/Element";

		[Fact]
		public void TheBackpackListsItemsByTabSellsAndOpensBoxes()
		{
			using MainScene scene = new MainScene(role =>
			{
				role.Items[104] = 3;
				role.Items[4101] = 1;
			});
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHMainScenePanel/WindowPanel/ZoomTarget/Zoom/ElementOne/Btn2");
			string all = scene.game.Do("screen " + Panel);
			Assert.Contains("11_104", all);
			Assert.Contains("41_4101", all);
			string dialog = scene.game.Do("screen " + Dialog);
			Assert.Contains("Number \"拥有 3\"", dialog);
			Assert.Contains("Value \"40\"", dialog);
			Assert.Contains("Label \"出 售\"", dialog);

			scene.game.Do("click " + Dialog + "/Bottom/LeftBtn");
			scene.game.Do("input " + Panel + "/XHInputPanel/Input 2");
			scene.game.Do("click " + Panel + "/XHInputPanel/ButtonOk");
			Assert.Contains("出售成功", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHRemindPanel"));
			Assert.Contains("Number \"拥有 1\"", scene.game.Do("screen " + Dialog));
			// The shown price of 40 times the 2 sold adds 80 silver, so a title bar reading 1080
			// means the role began with 1000.
			Assert.Contains("Silver \"[dfd093]1080\"", scene.game.Do("screen " + MainScene.Title));
			Assert.Equal(1, scene.role.Items[104]);

			// The fifth tab lists boxes only, so item 104 drops out and the dialog's button turns
			// to the open label.
			scene.game.Do("click " + Panel + "/RightElement/BtnType/BtnFive");
			string boxes = scene.game.Do("screen " + Panel);
			Assert.DoesNotContain("11_104", boxes);
			Assert.Contains("Label \"打 开\"", boxes);
			scene.game.Do("click " + Dialog + "/Bottom/LeftBtn");
			scene.game.Do("click " + Panel + "/XHInputPanel/ButtonOk");
			// Two seconds pass before the reward dialog is read; its 1000 silver raises the title
			// bar from 1080 to 2080.
			scene.game.Do("wait 2");
			string reward = scene.game.Do("screen UIRoot/Camera/XHGameManage/XHRewardDialogPanel");
			Assert.Contains("Name \"[E9DDC3]银两\"", reward);
			Assert.Contains("Number \"1000\"", reward);
			Assert.Contains("Name \"[E9DDC3]小经验丹\"", reward);
			Assert.Contains("Silver \"[dfd093]2080\"", scene.game.Do("screen " + MainScene.Title));
			Assert.False(scene.role.Items.ContainsKey(4101));
			Assert.Equal(2, scene.role.Items[101]);
		}
	}
}
