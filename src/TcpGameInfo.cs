/*
 * Parses a game-info JSON reply into notices from the "nlt" array and servers from the "serverLt"
 * array, converting each entry's fields with System.Convert. ClearData runs first, so both lists
 * hold only the latest reply, and the Singleton base lets other code read them from one shared
 * instance.
 */
using UnityEngine;
using System.Collections.Generic;
public class TcpGameInfo : Singleton<TcpGameInfo>,IData
{
	public List<NoticeData> lsNoticeData = new List<NoticeData>();
	public struct NoticeData
	{
		public string title;
		public string content;
		public string add_date;
	}

	public List<ServerList> lsServerList = new List<ServerList>();
	public struct ServerList
	{
		public int server_id;
		public string server_part;
		public string server_name;
		public string server_ip;
		public int server_port;
		public int status;
	}

	public void ExplainData( string data )
	{
		ClearData ();
		var dicGameInfo = Json.Deserialize(data) as Dictionary<string,object>;

		var nltData = dicGameInfo["nlt"] as List<object>;

		foreach(var item in nltData)
		{
			NoticeData noticeData = new NoticeData();
			// An entry that is not a JSON object makes the cast return null, and the indexer then
			// throws NullReferenceException.
			var dicNltData = item as Dictionary<string,object>;
			// Convert.ToString turns a JSON null into an empty string instead of throwing.
			noticeData.title = System.Convert.ToString(dicNltData["title"]);
			noticeData.content = System.Convert.ToString(dicNltData["content"]);
			noticeData.add_date = System.Convert.ToString(dicNltData["add_date"]);
			lsNoticeData.Add(noticeData);
		}

		var serverLt = dicGameInfo["serverLt"] as List<object>;
		foreach(var item in serverLt)
		{
			ServerList serverList = new ServerList();
			var dicServerList = item as Dictionary<string,object>;
			// Convert.ToInt32 accepts either a JSON number or a numeric string. A missing key
			// throws KeyNotFoundException.
			serverList.server_id = System.Convert.ToInt32(dicServerList["server_id"]);
			serverList.server_part = System.Convert.ToString(dicServerList["server_part"]);
			serverList.server_name = System.Convert.ToString(dicServerList["server_name"]);
			serverList.server_ip = System.Convert.ToString(dicServerList["server_ip"]);
			serverList.server_port = System.Convert.ToInt32(dicServerList["server_port"]);
			serverList.status = System.Convert.ToInt32(dicServerList["status"]);
			lsServerList.Add(serverList);
		}
	}

	public void ClearData()
	{
		lsNoticeData.Clear();
		lsServerList.Clear();
	}
}
