/*
 * Drives the client against a test server with scene.game.Do commands and checks three ways a
 * session ends or recovers: logging out from the profile, another login of the same account, and a
 * lost server. AssertWelcomeScreen is the shared end check.
 */
using Xunit;

namespace Tests
{
	public class SessionTests
	{
		static void AssertWelcomeScreen(Game game)
		{
			string screen = game.Do("screen UIRoot/Camera");
			Assert.Contains("EnterGamePanel", screen);
			Assert.DoesNotContain("XHMainScenePanel", screen);
		}

		[Fact]
		public void LogOutFromTheProfileReturnsToTheWelcomeScreen()
		{
			using MainScene scene = new MainScene();
			scene.game.Do("click " + MainScene.Head + "/BtnHead");
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHMainScenePanel/XHPlayerInfoPanel/BtnCancellation");
			AssertWelcomeScreen(scene.game);
		}

		[Fact]
		public void LoginElsewhereEndsTheSessionAndTheAlertRestarts()
		{
			using MainScene scene = new MainScene();
			// The raw act_0005 request carries this account's MAC address, so the server treats
			// the account as logged in elsewhere; the client learns of it only on its next
			// request, which the AddThree click sends.
			scene.server.Handle("act0|{\"action\":\"act_0005\",\"macadr\":\"" + scene.server.State.Accounts[0].MacAddress + "\"}");
			scene.game.Do("click " + MainScene.Title + "/Power/AddThree");
			Assert.Contains("帐号在其他地方登录,您已被迫下线", scene.game.Do("screen " + MainScene.Alert));
			scene.game.Do("click " + MainScene.Alert + "/Panel/Button1");
			AssertWelcomeScreen(scene.game);
		}

		[Fact]
		public void NetworkErrorAlertResendsOnceTheServerIsBack()
		{
			using MainScene scene = new MainScene();
			scene.server.Stop();
			scene.game.Do("click " + MainScene.Title + "/Power/AddThree");
			Assert.Contains("网络出现异常，请检查是否已打开网络！", scene.game.Do("screen " + MainScene.Alert));
			// After Start, Button1 resends the failed request, and the stamina dialog with its
			// price of 50 shows that it got through.
			scene.server.Start();
			scene.game.Do("click " + MainScene.Alert + "/Panel/Button1");
			Assert.Contains("Price \"50\"", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHTiLiDialogPanel"));
		}
	}
}
