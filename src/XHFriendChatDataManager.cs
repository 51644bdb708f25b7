/*
 * Keeps friend chat records in memory and in a pipe-separated text file under persistentDataPath.
 * ReadChatTXTMesg loads the file history into one list. SaveFriendChat queues new messages from
 * the server. WriteChatTXTMesg appends the queued messages to the file and then empties both
 * lists. GetChatMesg collects one conversation from both lists, so it only includes file history
 * after a read and before the next write. The "being chat" list is kept apart and is touched only
 * by its own save, clear and get methods.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class XHFriendChatDataManager
{
	private static XHFriendChatDataManager instance = new XHFriendChatDataManager ();
	public int chatID = 0;//聊天标格ID
	private List<XHChat> readTxtFriendChatMesg = new List<XHChat> (); //读取出来的一个好友聊天记录
	private List<XHChat> serverNewChat = new List<XHChat> ();  //一个服务器新发过来的聊天记录
	private List<XHChat> friendBeingChatList = new List<XHChat> ();//现在正在发生的聊天

	string txtPath = Application.persistentDataPath;
	string txtName = @"FriendChat.txt";//电话短信记录

	public static XHFriendChatDataManager Instance{
		get{
			if(instance == null)
			{
				instance = new XHFriendChatDataManager();
			}
			return	instance;
		}
	}

	public void ReadChatTXTMesg()
	{
		StreamReader smsReader;
		
		//打开短信记录文件
		try{
			// If the file cannot be opened, for example before anything has been written, the
			// method returns and the loaded list stays as it was.
			smsReader = File.OpenText(txtPath+@"//"+txtName);
		}catch(System.Exception){
			return;
		}
		
		for(string nextLine = smsReader.ReadLine(); nextLine != null; nextLine = smsReader.ReadLine()){
			
			List<string> fields = XHPublicFunction.GetStrInterception(nextLine,'|');
			// Lines with fewer than six fields are skipped and any extra fields are ignored. The
			// field order matches the one WriteChatTXTMesg writes.
			if(fields.Count < 6) continue;
			XHChat smsLog = new XHChat();
			smsLog.sId = fields[0];
			smsLog.rId = fields[1];
			smsLog.content = fields[2];
			smsLog.timee = fields[3];
			smsLog.rName = fields[4];
			smsLog.sName = fields[5];
			readTxtFriendChatMesg.Add(smsLog);
		}
		
		smsReader.Close();
	}

	public void WriteChatTXTMesg()
	{
		StreamWriter smsWriter;
		FileInfo finfo = new FileInfo(txtPath+@"//"+txtName);
		// The file is created on the first write and appended to afterwards, so earlier history is
		// kept.
		if(!finfo.Exists){
			smsWriter = finfo.CreateText();
		}else{
			smsWriter = finfo.AppendText();
		}
		
		//保存短信记录
		for(int i=0;i<serverNewChat.Count;i++){
			string wc = serverNewChat[i].sId + "|" + serverNewChat[i].rId + "|" + serverNewChat[i].content + "|" +
				serverNewChat[i].timee + "|" + serverNewChat[i].rName+ "|" + serverNewChat[i].sName; 
			smsWriter.WriteLine(wc);//短信内容
		}

		serverNewChat.Clear ();
		// Clearing the loaded history means GetChatMesg sees no file records until ReadChatTXTMesg
		// runs again.
		readTxtFriendChatMesg.Clear();
		
		smsWriter.Close();
	}

	/// <summary>
	/// 保存聊天记录
	/// </summary>
	public void SaveFriendChat(XHChat chat)
	{
		serverNewChat.Add (chat);
	}

	/// <summary>
	/// 清空聊天记录
	/// </summary>
	public void ClearChatMesg()
	{
		serverNewChat.Clear ();
		// Queued messages that were not written yet are dropped here.
		chatID = 0;
	}
	public void SaveBeingChat(XHChat chat)
	{
		friendBeingChatList.Add (chat);
	}
	public void ClearBeingChat()
	{
		friendBeingChatList.Clear ();
	}
	/// <summary>
	/// Gets the chat mesg.
	/// </summary>
	/// <returns>The chat mesg.</returns>
	/// <param name="sId">自己的id</param>
	/// <param name="rId">要发送的id</param>
	public List<XHChat> GetChatMesg(string sId,string rId)
	{
		// Matches messages in both directions. With sId "A" and rId "B", records A→B and B→A are
		// returned, but A→C is not. File records come first, then queued ones, each group in
		// stored order.
		List<XHChat> chatList = new List<XHChat> ();
		int count = readTxtFriendChatMesg.Count;
		for (int i=0; i<count; i++) {
			if(readTxtFriendChatMesg[i].sId == sId)
			{
				if(readTxtFriendChatMesg[i].rId == rId)
				{
					chatList.Add(readTxtFriendChatMesg[i]);
				}
			}
			else if(readTxtFriendChatMesg[i].rId == sId)
			{
				if(readTxtFriendChatMesg[i].sId == rId)
				{
					chatList.Add(readTxtFriendChatMesg[i]);
				}
			}
		}
		count = serverNewChat.Count;
		for (int i=0; i<count; i++) {
			if(serverNewChat[i].sId == sId)
			{
				if(serverNewChat[i].rId == rId)
				{
					chatList.Add(serverNewChat[i]);
				}
			}
			else if(serverNewChat[i].rId == sId)
			{
				if(serverNewChat[i].sId == rId)
				{
					chatList.Add(serverNewChat[i]);
				}
			}
		}
		return chatList;
	}

	public List<XHChat> GetBeingChat()
	{
		// Returns the stored list itself, so changes made by the caller affect this manager.
		return friendBeingChatList;
	}
}
