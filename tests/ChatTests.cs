using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	public class ChatTests
	{
		const string Chat = "UIRoot/Camera/XHGameManage/XHChatPanel/";
		/// <summary>
		/// A whole screen command rather than a path, because the combined view is read several
		/// times.
		/// </summary>
		const string Combined = "screen " + Chat + "Type/ComprePanel";

		[Fact]
		public void ChatShowsTheWorldSendsToAPlayerAndBlocksOne()
		{
			using MainScene scene = new MainScene();
			GameServer.State state = scene.server.State;
			// The test changes the server's state only inside lock (state).
			lock (state)
				state.AddChat(GameServer.ChatChannel.Private, state.FindPlayer("20001"), scene.role, "在吗");
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHMainScenePanel/WindowPanel/BottomLeftAnchor/Chat");
			Assert.Contains("[-][ff5e26]李四[-]说 :  [f6e9b7]大家好", scene.game.Do(Combined));

			scene.game.Do("click " + Chat + "TypeBtn/World");
			scene.game.Do("input " + Chat + "SendMesg/ChatInput 你好");
			scene.game.Do("click " + Chat + "SendMesg/BtnSend");
			Assert.Contains("[-][28FD93]赵子明[-]说 :  [f6e9b7]你好", scene.game.Do("screen " + Chat + "Type/WorldPanel"));
			scene.game.Do("click " + Chat + "TypeBtn/Compre");
			// The world line also appears in the combined view, and it appears exactly once.
			Assert.Single(Regex.Matches(scene.game.Do(Combined), "你好"));

			// A private answer to the player's line; the poll brings no line a second time.
			scene.game.Do("click " + Chat + "TypeBtn/Privete");
			Assert.Contains("[-][ff5e26]李四[-]说 :  [f6e9b7]在吗", scene.game.Do("screen " + Chat + "Type/PrivatePanel"));
			scene.game.Do("click " + Chat + "Type/PrivatePanel/Panel/UIChild/20001");
			scene.game.Do("click " + Chat + "Type/ChatDialog/ButtonSprite");
			scene.game.Do("input " + Chat + "SendPrivateMesg/ChatInputMesg 好的");
			scene.game.Do("click " + Chat + "SendPrivateMesg/BtnSend");
			Assert.Contains(state.Chat, line => line.RId == "20001" && line.Content == "好的");
			// Thirty-one seconds pass before the private view is read again; afterwards each
			// private line must still appear exactly once.
			scene.game.Do("wait 31");
			string lines = scene.game.Do("screen " + Chat + "Type/PrivatePanel");
			Assert.Single(Regex.Matches(lines, "在吗"));
			Assert.Single(Regex.Matches(lines, "好的"));

			scene.game.Do("click " + Chat + "TypeBtn/Compre");
			scene.game.Do("click " + Chat + "Type/ComprePanel/Panel/UIChild/20001");
			scene.game.Do("click " + Chat + "Type/ChatDialog/ButtonBlack");
			Assert.DoesNotContain("李四", scene.game.Do(Combined));
			// Blocking hides the line at once and also records the player's id on the role.
			Assert.Contains("20001", scene.role.Blocked);

			// Reopened, the chat leaves out the blocked player's private lines too.
			scene.game.Do("click " + Chat + "BtnClose");
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHMainScenePanel/WindowPanel/BottomLeftAnchor/Chat");
			scene.game.Do("click " + Chat + "TypeBtn/Privete");
			Assert.DoesNotContain("在吗", scene.game.Do("screen " + Chat + "Type/PrivatePanel"));
		}

		[Fact]
		public void OwnLinesTakeNoActionAndGuildChatNeedsAGuild()
		{
			using MainScene scene = new MainScene();
			scene.game.Do("click UIRoot/Camera/XHGameManage/XHMainScenePanel/WindowPanel/BottomLeftAnchor/Chat");
			scene.game.Do("click " + Chat + "TypeBtn/World");
			scene.game.Do("input " + Chat + "SendMesg/ChatInput 你好");
			scene.game.Do("click " + Chat + "SendMesg/BtnSend");
			// A row is named by the sender's id, here the role's own UId, so this tap falls on
			// one's own line.
			scene.game.Do("click " + Chat + "Type/WorldPanel/Panel/UIChild/" + scene.role.UId);
			Assert.Contains("不能对自己进行操作", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHRemindPanel"));
			scene.game.Do("wait 3");
			scene.game.Do("click " + Chat + "TypeBtn/Guild");
			scene.game.Do("input " + Chat + "SendMesg/ChatInput 你好");
			scene.game.Do("click " + Chat + "SendMesg/BtnSend");
			Assert.Contains("未加入联盟", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHRemindPanel"));
		}
	}
}
