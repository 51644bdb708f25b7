/*
 * Walks a new visitor through role creation: the random name generator, the poem shown after
 * confirming, and the main scene's head panel. A second test checks that an empty name is refused
 * with a toast.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	public class EnterTests
	{
		const string Panel = "UIRoot/Camera/CreateRolePanel/";

		static string Name(string screen)
		{
			// Takes the text between the quotes after input in a screen dump, or an empty string
			// when there is no match.
			return Regex.Match(screen, "input \"(.*)\"").Groups[1].Value;
		}

		[Fact]
		public void NewVisitorCreatesARoleSeesThePoemAndReachesTheMainScene()
		{
			using Game game = new Game();
			game.Do("click UIRoot/Camera/EnterGamePanel/EnterGame");
			string name = Name(game.Do("screen " + Panel + "InputName"));
			Assert.Matches("^[赵钱孙李](云飞|子明|伯言|仲达)$", name);
			string other = name;
			// Four surnames and four given names make 16 names, so a tap can return the same name
			// again; up to 20 taps are tried until it changes.
			for (int i = 0; i < 20 && other == name; i++)
			{
				game.Do("click " + Panel + "RandButton");
				other = Name(game.Do("screen " + Panel + "InputName"));
			}
			Assert.Matches("^[赵钱孙李](云飞|子明|伯言|仲达)$", other);
			Assert.NotEqual(name, other);

			game.Do("click " + Panel + "SureButton");
			Assert.Contains("texeure0", game.Do("screen UIRoot/Camera/PoetryaPanel"));
			game.Do("wait 14");
			string head = game.Do("screen UIRoot/Camera/XHGameManage/XHMainScenePanel/WindowPanel/TopLeftAnchor/Head");
			Assert.Contains("Name \"[FDF2D6]" + other + "\"", head);
			Assert.Contains("Level \"1\"", head);
			// Every table loaded and parsed: the engine logged no error on the way.
			Assert.True(game.errors.ToString().Trim().Length == 0, game.errors.ToString());
		}

		[Fact]
		public void EmptyRoleNameIsRefused()
		{
			string screen = Game.Run("click UIRoot/Camera/EnterGamePanel/EnterGame",
				"input " + Panel + "InputName", "click " + Panel + "SureButton", "screen UILogding/Camera/HelpPanel/Toast",
				"screen " + Panel + "InputName");
			Assert.Contains("Label \"角色名称不能为空！\"", screen);
			Assert.Contains("InputName input \"\"", screen);
		}
	}
}
