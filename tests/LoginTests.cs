/*
 * Checks the account login panel's field rules through the toasts it shows. It then registers an
 * account, is refused with a wrong password, and logs in with the right one, reading the saved
 * player preferences from the game's own data folder.
 */
using System.IO;
using Xunit;

namespace Tests
{
	public class LoginTests
	{
		const string Login = "UIRoot/Camera/LoginPanel/";
		const string Register = "UIRoot/Camera/RegisterPanel/";
		const string Toast = "screen UILogding/Camera/HelpPanel/Toast";

		[Fact]
		public void LoginPanelRefusesEmptyMalformedAndShortFields()
		{
			// Each login click is followed by a toast read, so all three refusals land in one
			// output: first both fields empty, then a malformed email, then a three-character
			// password.
			string screen = Game.Run(
				"click UIRoot/Camera/EnterGamePanel/AccountButton",
				"click " + Login + "LoginButton", Toast,
				"input " + Login + "InputEmail not-an-email", "input " + Login + "InputPassword secret1",
				"click " + Login + "LoginButton", Toast,
				"input " + Login + "InputEmail new@test.com", "input " + Login + "InputPassword 123",
				"click " + Login + "LoginButton", Toast);
			Assert.Contains("Label \"邮箱不能为空！\"", screen);
			Assert.Contains("Label \"邮箱格式不正确，请重新输入！\"", screen);
			Assert.Contains("Label \"密码长度不符，请重新输入！\"", screen);
		}

		[Fact]
		public void RegisteredAccountLogsInAndAWrongPasswordIsRefused()
		{
			using Game game = new Game();
			string screen = game.Play(
				"click UIRoot/Camera/EnterGamePanel/AccountButton",
				"click " + Login + "RegisterButton",
				"input " + Register + "InputEmail new@test.com", "input " + Register + "InputPassword secret1",
				"input " + Register + "InputPhoneNumber secret1", "click " + Register + "RegisterButton",
				"input " + Login + "InputPassword wrong12", "click " + Login + "LoginButton", Toast,
				"click UIRoot/Camera/EnterGamePanel/AccountButton",
				"input " + Login + "InputEmail new@test.com", "input " + Login + "InputPassword secret1",
				"click " + Login + "LoginButton", Toast);
			Assert.Contains("Label \"密码错误，请重新输入密码！\"", screen);
			// A successful login shows no toast, so the last read ends with the missing-object
			// message.
			Assert.EndsWith("no active object UILogding/Camera/HelpPanel/Toast\n", screen);
			// Only a successful account login counts the login and keeps the account for the next start.
			Assert.Contains("i:loginTimes\t1", File.ReadAllText(Path.Combine(game.persistentPath, "PlayerPrefs.txt")));
		}
	}
}
