/*
 * Covers the friend panel's four tabs on a role prepared with friends, requests or blocked
 * players. The tests accept a request, delete a friend, search for a player, send a request and
 * unblock a player. The last test chats with a friend whose replies are added directly to the
 * server's state.
 */
using Xunit;

namespace Tests
{
	public class FriendTests
	{
		const string Friends = "UIRoot/Camera/XHGameManage/XHFirendPanel/";
		const string Open = "click UIRoot/Camera/XHGameManage/XHMainScenePanel/WindowPanel/ZoomTarget/Zoom/ElementOne/Btn1";

		/// <summary>
		/// Builds the path of a row on the first page of a tab's grid; the index counts from 0.
		/// </summary>
		static string Row(string panel, int index)
		{
			return Friends + "PanelType/" + panel + "/GridPanel/Panel/UIChild/Page_0/item_" + index;
		}

		[Fact]
		public void AcceptingARequestAndDeletingAFriendChangeTheCount()
		{
			using MainScene scene = new MainScene(role => { role.Friends.Add("20002"); role.Requests.Add("20001"); });
			scene.game.Do(Open);
			// The limit label shows friends over the cap, so the single friend 20002 gives 1/50.
			Assert.Contains("limit \"[928887]1/50\"", scene.game.Do("screen " + Friends + "BtnType"));
			Assert.Contains("Name \"王五\"", scene.game.Do("screen " + Row("OnePanel", 0)));

			scene.game.Do("click " + Friends + "BtnType/BtnThree");
			string request = scene.game.Do("screen " + Row("ThreePanel", 0));
			Assert.Contains("Name \"李四\"", request);
			Assert.Contains("LVState \"[在线] LV12\"", request);
			scene.game.Do("click " + Row("ThreePanel", 0) + "/ButtonOne");
			// Accepting adds each player to the other's friend list, so the count goes from 1 to
			// 2.
			Assert.Contains("limit \"[928887]2/50\"", scene.game.Do("screen " + Friends + "BtnType"));
			Assert.Contains("20001", scene.role.Friends);
			Assert.Contains(scene.role.UId, scene.server.State.FindPlayer("20001").Friends);

			scene.game.Do("click " + Friends + "BtnType/BtnOne");
			Assert.Contains("Name \"李四\"", scene.game.Do("screen " + Row("OnePanel", 1)));
			scene.game.Do("click " + Row("OnePanel", 0) + "/ButtonTwo");
			// Deleting the first row, 20002, brings the count back to 1/50.
			Assert.Contains("limit \"[928887]1/50\"", scene.game.Do("screen " + Friends + "BtnType"));
			Assert.DoesNotContain("20002", scene.role.Friends);
		}

		[Fact]
		public void SearchFindsAPlayerToAskAndTheBlockListUnblocks()
		{
			using MainScene scene = new MainScene(role => role.Blocked.Add("20002"));
			scene.game.Do(Open);
			scene.game.Do("click " + Friends + "BtnType/BtnTwo");
			scene.game.Do("input " + Friends + "PanelType/TwoPanel/ChatInput 赵子明");
			scene.game.Do("click " + Friends + "PanelType/TwoPanel/ButtonFind");
			// Searching for the role's own name is turned away with a reminder instead of a row.
			Assert.Contains("查找的玩家为自己", scene.game.Do("screen UIRoot/Camera/XHGameManage/XHRemindPanel"));
			scene.game.Do("input " + Friends + "PanelType/TwoPanel/ChatInput 王五");
			scene.game.Do("click " + Friends + "PanelType/TwoPanel/ButtonFind");
			string found = scene.game.Do("screen " + Row("TwoPanel", 0));
			Assert.Contains("Name \"王五\"", found);
			Assert.Contains("Label \"加为好友\"", found);
			scene.game.Do("click " + Row("TwoPanel", 0) + "/ButtonTwo");
			// The request lands in the other player's request list on the server, not in the
			// role's friends.
			Assert.Contains(scene.role.UId, scene.server.State.FindPlayer("20002").Requests);

			scene.game.Do("click " + Friends + "BtnType/BtnFour");
			Assert.Contains("Name \"王五\"", scene.game.Do("screen " + Row("FourPanel", 0)));
			scene.game.Do("click " + Row("FourPanel", 0) + "/ButtonTwo");
			Assert.Empty(scene.role.Blocked);
			// Unblocking empties both the role's list and the tab's grid.
			Assert.DoesNotContain("item_0", scene.game.Do("screen " + Friends + "PanelType/FourPanel"));
		}

		[Fact]
		public void FriendChatSendsALineAndShowsTheFriendsReply()
		{
			using MainScene scene = new MainScene(role => role.Friends.Add("20001"));
			const string Chat = "UIRoot/Camera/XHGameManage/XHFriendChatPanel/";
			scene.game.Do(Open);
			scene.game.Do("click " + Row("OnePanel", 0) + "/ButtonOne");
			scene.game.Do("input " + Chat + "SendMesg/ChatInput 你好");
			scene.game.Do("click " + Chat + "SendMesg/BtnSend");
			string line = scene.game.Do("screen " + Chat + "PrivatePanel/Panel/UIChild/item_0");
			Assert.Contains("Desc \"你好\"", line);
			Assert.Contains("Name \"[24AED3]赵子明\"", line);

			GameServer.State state = scene.server.State;
			lock (state)
				state.AddChat(GameServer.ChatChannel.Friend, state.FindPlayer("20001"), scene.role, "好久不见");
			// The reply is added to the server directly, and the 31-second wait gives the client
			// time to show it.
			scene.game.Do("wait 31");
			string reply = scene.game.Do("screen " + Chat + "PrivatePanel/Panel/UIChild");
			Assert.Contains("Desc \"好久不见\"", reply);
			Assert.Contains("Name \"[E8BA65]李四\"", reply);
			// The sent line is item_0 and the reply is item_1, so the absence of a third row means
			// the reply arrived only once.
			Assert.DoesNotContain("item_2", reply);

			// A line of two lines is kept in the history, which opens again.
			lock (state)
				state.AddChat(GameServer.ChatChannel.Friend, state.FindPlayer("20001"), scene.role, "明天\n见");
			scene.game.Do("wait 31");
			scene.game.Do("click " + Chat + "BtnClose");
			scene.game.Do("click " + Row("OnePanel", 0) + "/ButtonOne");
			// Reopened, the history still starts with the line sent before the replies.
			Assert.Contains("Desc \"你好\"", scene.game.Do("screen " + Chat + "PrivatePanel/Panel/UIChild/item_0"));
		}
	}
}
