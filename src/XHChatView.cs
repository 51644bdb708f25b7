/*
 * Runs a chat window with four tabs (Compre, World, Guild, Private) on a scrolling base class.
 * Once the dialog prefab has loaded, every tab is filled from XHChatDataManage, and itemList keeps
 * the rows of the tab being shown. A poll (act_3101) or a sent line (act_3102 to act_3104) gets a
 * reply that is parsed into the data manager, and then all tabs are filled again. Each row is
 * named by its sender's id, so clicking a row can open a dialog for private chat or blacklisting.
 * chatType is shared state, and filling, saving, lookup, sending and reply handling all act on the
 * tab it names.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class XHChatView : XHScrollBarEvent
{
	/// <summary>
	/// Tab being filled or shown; FillAllPanel switches it for a while and then restores it.
	/// </summary>
	XHChatType chatType = XHChatType.World;
	/// <summary>
	/// Row count of the tab being filled: set to the existing rows, then raised per new row; above
	/// 30 the rows are trimmed.
	/// </summary>
	int index ;
	UIInput inputTarget;
	UIInput inputTwoTarget;
	string inputMesg;
	/// <summary>
	/// Height of one text line (font size plus line spacing), measured once from a throwaway row;
	/// FillItem divides label heights by it.
	/// </summary>
	int labelHeight;
	/// <summary>
	/// Local y where the next row goes; CompStartPosY moves it below each row placed.
	/// </summary>
	float endPosY = 150f;
	bool isUpdateMesg = false;
	float timee;
	
	Transform comperPanel;
	Transform worldpanel;
	Transform guildPanel;
	Transform privatePanel;

	//为了防止背景长度变化，一直在点击分割线移动
	Transform backgroundMove;
	//所有的拖拽事件(为清理内容)
	UIDragScrollView[] dragScroll;

	//黑名单聊天
	List<string> blackChatList = new List<string>();

	GameObject sendMesgOne;
	GameObject sendMesgTwo;

	/// <summary>
	/// Tab roots in the order Compre, World, Guild, Private, so SetEnable's indices 0 to 3 follow
	/// that order.
	/// </summary>
	List<GameObject> panelTypeTarget = new List<GameObject>();

	/// <summary>
	/// Message of the row last clicked; its id is the private-chat recipient and its mesgHead the
	/// name shown.
	/// </summary>
	XHChatMesg chatMesg = new XHChatMesg ();

	GameObject chatDialog;

	GameObject chatDialogTarget;

	void Start ()
	{
		// Vertical gap between rows, subtracted in CompStartPosY.
		interval = 8;
		prefabPath = "ItemChat";
		InitPerform ();
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy();
		// Empties the shared chat store and turns the main scene panel back on when the window
		// goes.
		XHChatDataManage.Instance.totalChatMesg.Clear();
		XHChatDataManage.Instance.ClearChatMesg();
		XHScenePanelManager.instance.SetMainScenePanelEnabel(true);
	}

	protected override void LoadFinsh ()
	{
		// Runs once the ChatDialog prefab has loaded; that prefab is kept for row clicks.
		LoaderInfo.CallBack callBack = delegate(UnityEngine.Object target) { 

			chatDialog = target as GameObject;

		      	gamePanel.alpha = 1.0f;
			PanelAlphaFinsh(true,string.Empty);

			string child = "Panel/UIChild";

			Transform target1 = transform.Find("Type/ComprePanel");
			panelTypeTarget.Add(target1.gameObject);
			comperPanel = target1.Find(child);

			target1 = transform.Find("Type/WorldPanel");
			panelTypeTarget.Add(target1.gameObject);
			worldpanel = target1.Find(child);

			target1 = transform.Find("Type/GuildPanel");
			panelTypeTarget.Add(target1.gameObject);
			guildPanel = target1.Find(child);

			target1 = transform.Find("Type/PrivatePanel");
			panelTypeTarget.Add(target1.gameObject);
			privatePanel = target1.Find(child);

			inputTarget = transform.Find("SendMesg/ChatInput").GetComponent<UIInput>();
			inputTwoTarget = transform.Find("SendPrivateMesg/ChatInputMesg").GetComponent<UIInput>();

			backgroundMove = transform.Find("TypeBtn/Background");

			sendMesgOne = transform.Find("SendMesg").gameObject;
			sendMesgTwo = transform.Find("SendPrivateMesg").gameObject;

			// A row is created only to read its label's font metrics, then destroyed at once.
			Transform chatItemTarget = XHPublicFunction.CreateObj (transform, itemPrefab, Vector3.zero, "null");
			UILabel label = chatItemTarget.GetComponentInChildren<UILabel>();
			UnityEngine.Object.Destroy(chatItemTarget.gameObject);
			labelHeight = label.fontSize + label.spacingY;
			//为了第一次打开存储信息
			chatType = XHChatType.Compre;
			// With chatType at Compre, World, Guild and Private are filled first and Compre last,
			// leaving itemList as the Compre rows that SetEnable(0) shows.
			FillAllPanel ();
			slidingRang = 450;

			SetEnable(0);
		};
		
		TFResources.LoadUIPrefabs("XHUI/SmallDialog/ChatDialog", callBack, true);
	}

	void SetEnable (int index)
	{
		for (int i = 0; i < panelTypeTarget.Count; i ++) {

			if(index != i)
			{
				panelTypeTarget[i].SetActive(false);
			}
		}
		panelTypeTarget [index].SetActive (true);
	}

	void Update ()
	{
		// The poll fires only once a reply has re-armed isUpdateMesg. Because of this, a
		// request is never sent again until the previous reply has been handled, and at most one
		// goes out every 30 seconds.
		if (isUpdateMesg && Time.time - timee >= 30f) {
			isUpdateMesg = false;
			timee = Time.time;
			SendAllMesg();
		}
	}

	/// <summary>
	/// Maps chatType to that tab's row container; a type not listed gives null.
	/// </summary>
	Transform GetItemParent ()
	{
		switch (chatType) 
		{
		case XHChatType.Compre:
			return comperPanel;
		case XHChatType.World:
			return worldpanel;
		case XHChatType.Guild:
			return guildPanel;
		case XHChatType.Private:
			return privatePanel;
		}

		return null;
	}

	/// <summary>
	/// Fills every tab with the lines just parsed, the current tab last, so that itemList is its
	/// rows; the combined tab takes the lines of all three.
	/// </summary>
	void FillAllPanel ()
	{
		XHChatType nowType = chatType;
		XHChatType[] types = { XHChatType.World, XHChatType.Guild, XHChatType.Private, XHChatType.Compre };
		for (int i = 0; i < types.Length; i ++) {
			if (types[i] != nowType) {
				chatType = types[i];
				PerformFillPanel ();
			}
		}
		chatType = nowType;
		PerformFillPanel ();
	}

	void PerformFillPanel ()
	{
		// Appends the data manager's lines for chatType to its tab, below any rows already there.
		panelTarget = GetItemParent ();

		GetTypeItemList ();

		endPosY = 150f;
		// Continues below the last existing row: a row at y 150 with a 40-high background and
		// interval 8 gives endPosY 102.
		index = itemList.Count;
		if (index > 0) {
			CompStartPosY (itemList [itemList.Count - 1]);
		}


		List<XHChatMesg> chatList = XHChatDataManage.Instance.GetChatMesg (chatType);
		int count = chatList.Count;
		Transform itemTarget = null;
		string content = string.Empty;

		for (int i = 0; i < count; i ++) {
			// The row's name is the sender id; the click dialog and blacklist removal depend on
			// it.
			itemTarget = XHPublicFunction.CreateObj (panelTarget, itemPrefab, new Vector3 (0, endPosY, 0), chatList[i].id);

			//设置谁发的信息
			if (chatList[i].id == TcpPlayerData.instance.uId)
			{
				content = "[-][28FD93]"+chatList[i].mesgHead+"[-]说 :  [f6e9b7]"+chatList[i].mesg;
			}else
			{
				content = "[-][ff5e26]"+chatList[i].mesgHead+"[-]说 :  [f6e9b7]"+chatList[i].mesg;
			}

			XHPublicFunction.AddBtnEvent (itemTarget.gameObject, ItemButtEvent, XHButtonEventType.UIButton);
			FillItem (itemTarget, content, "[979e9b]"+chatList[i].timee);
			CompStartPosY (itemTarget);
			itemList.Add (itemTarget);

			index ++;

			// Also kept per tab so a click can find the message by sender id.
			SaveChatMesg(chatList[i]);
		}
		// index counts existing plus new rows: 25 existing and 8 new make 33, so the oldest 3 are
		// removed.
		if (index > 30) {
			UpdateItem();
		}

		isUpdateMesg = true;
		timee = Time.time;

		//设置滚动条的位置
		if (itemList.Count > 0) {
			// Absolute row y values are summed; past 350 the view is offset to show the last row.
			count = itemList.Count;
			float sum = 0;
			for (int i = 0; i < count; i ++) {
				sum += Mathf.Abs (itemList[i].localPosition.y);
			}
			if(sum > 350f)
			{
				XHWindowPanelFunction.SetPanelOffset(panelTarget.parent, itemList[itemList.Count - 1], 150);
			}
		}
	}

	/// <summary>
	/// Messages shown per tab, appended by SaveChatMesg and searched by GetChatMesg.
	/// </summary>
	Dictionary<XHChatType, List<XHChatMesg>> chatMesgData = new Dictionary<XHChatType, List<XHChatMesg>>();

	/// <summary>
	/// Saves the chat mesg.
	/// </summary>
	/// <param name="mesg">Mesg.</param>
	void SaveChatMesg (XHChatMesg mesg)
	{
		if (!chatMesgData.ContainsKey(chatType)) {
			List<XHChatMesg> list = new List<XHChatMesg>();
			chatMesgData.Add(chatType, list);
		}
		foreach (KeyValuePair<XHChatType, List<XHChatMesg>> de in chatMesgData) {

			if(de.Key == chatType)
			{
				de.Value.Add(mesg);
				break;
			}
		}
	}

	/// <summary>
	/// Gets the chat mesg.
	/// </summary>
	/// <param name="id">Identifier.</param>
	void GetChatMesg (string id)
	{
		// Picks the first message in the current tab's list with a matching sender id; with no
		// match chatMesg keeps its earlier value.
		foreach (KeyValuePair<XHChatType, List<XHChatMesg>> de in chatMesgData) {
			if(de.Key == chatType)
			{
				int count = de.Value.Count;
				for(int i = 0 ; i < count ; i ++)
				{
					if(id == de.Value[i].id)
					{
						chatMesg = de.Value[i];
						break;
					}
				}
			}
		}
	}

	protected override void ItemButtEvent ()
	{
		base.ItemButtEvent ();
		CreateChatDialog ();
	}

	void CreateChatDialog ()
	{

		// nowClickItem's name is the sender id, so clicking one's own line shows a notice.
		if(TcpPlayerData.instance.uId != nowClickItem.name)
		{
			GetChatMesg (nowClickItem.name);
			chatDialogTarget = XHPublicFunction.CreateObjReture (nowClickItem.parent, chatDialog, new Vector3 (-110, nowClickItem.localPosition.y, 0), "ChatDialog");
			// Setting parent keeps world position, so the dialog stays beside the row but is moved
			// out of the scrolled container.
			chatDialogTarget.transform.parent = transform.Find("Type");

			XHPublicFunction.AddBtnEventByPath (chatDialogTarget.transform, "ButtonSprite", ()=>{
				RequestPrivateChat();
			}, XHButtonEventType.UIButton);

			XHPublicFunction.AddBtnEventByPath (chatDialogTarget.transform, "ButtonBlack", () => {
				RequestBlack();
			}, XHButtonEventType.UIButton);;

			XHPublicFunction.AddBtnEventByPath (chatDialogTarget.transform, "Boxcollider", () => {
				CloseChatDialogWindow();
			}, XHButtonEventType.UIButton);
			
			XHPublicFunction.SetUILabelContentPath(chatDialogTarget.transform, "Name", chatMesg.mesgHead);
		}else
		{
			XHUIViewPublicFunction.LoadRemind("不能对自己进行操作");
		}
	}

	void CloseChatDialogWindow ()
	{
		UnityEngine.Object.Destroy (chatDialogTarget);
	}

	void RequestPrivateChat ()
	{
		// Switches to the Private tab, moves the highlight to x 455 and shows the private send
		// bar; chatMesg still names the clicked sender as recipient.
		chatType = XHChatType.Private;
		backgroundMove.localPosition = new Vector3 (450 + 5, backgroundMove.localPosition.y, 0);
		CloseChatDialogWindow ();
		SetEnable (3);

		IsEnable (2);

		XHPublicFunction.SetUILabelContentPath (sendMesgTwo.transform, "ChatInputName/Label", chatMesg.mesgHead);
	}

	//请求拉黑
	public void RequestBlack ()
	{
		CloseChatDialogWindow();
		// The target is the clicked row's name; nowClickItem must still be that row when
		// ReceieveBlack runs.
		var parms = new Dictionary<string, object>(){{"action","act_3004"},
		{"reqUid",nowClickItem.name}};
		
		ValteTra.RegisterReceiveEvent("act_3004", ReceieveBlack);
		ValteTra.SendData("act3",parms);
	}
	
	void ReceieveBlack(string mesg)
	{
	
		if(ReceieveResult (mesg, XHServerModel.FriendBlack))
		{
			blackChatList.Add(nowClickItem.name);
			BlackUpdateChatMesg();
		}
	}

	//拉黑发送过来的聊天记录
	void BlackUpdateChatMesg ()
	{
		// Collects rows from any blacklisted sender, destroys them and drops them from itemList,
		// then restacks the rest from y 150.
		int count = itemList.Count;
		int blackCount = blackChatList.Count;
		GameObject target = null;
		List<GameObject> tempGameObject = new List<GameObject>();
		for (int i = 0; i < count; i ++) {

			for(int j = 0; j < blackCount; j ++)
			{
				if(itemList[i].name == blackChatList[j])
				{
					tempGameObject.Add(itemList[i].gameObject);
					break;
				}
			}
		}
		count = itemList.Count;
		blackCount = tempGameObject.Count;
		//从chatItemList中删掉信息
		for (int i = 0; i < blackCount; i ++) {
			for(int j = 0; j < count ; j++)
			{
				if(itemList[j] == tempGameObject[i].transform)
				{
					target = tempGameObject[i];
					UnityEngine.Object.Destroy(target);
					itemList.Remove(itemList[j]);
					break;
				}
			}
		}
		endPosY = 150f;
		count = itemList.Count;
		for (int i = 0; i < count; i ++) {
			itemList[i].localPosition = new Vector3 (0, endPosY, 0);
			CompStartPosY(itemList[i]);
		}
		tempGameObject.Clear();
		XHWindowPanelFunction.PanelReset(transform, string.Empty, Vector3.zero);
	}

	//填充聊天的信息
	void FillItem (Transform item, string desc ,string time)
	{
		// Line count is label height over one line: a 66-high label with labelHeight 22 gives 3
		// lines, so the background grows by 44 and collider and bottom line follow.
		UILabel label = item.Find("Label").GetComponent<UILabel>();
		label.text = desc;
		int labelCount = label.height;
		
		int totalLine = labelCount / labelHeight;
		
		label = item.Find ("time").GetComponent<UILabel>();
		label.text = time;
		
		if (totalLine > 1)
		{
			UISprite bg = item.Find ("Bg").GetComponent<UISprite>();
			bg.height += labelHeight*(totalLine-1);
			BoxCollider2D boxCulider = item.GetComponent<BoxCollider2D>();
			boxCulider.size = new Vector2 (boxCulider.size.x , bg.height);
			
			item = item.Find("Line");
			// Bottom line sits 20 above the background's lower edge.
			item.localPosition = new Vector3(item.localPosition.x , -(bg.height - 20) , item.localPosition.z);
			
		}
	}
	
	
	//计算开始的位置
	void CompStartPosY (Transform item)
	{
		// Next row starts below this one: its y minus its background height minus interval.
		UISprite bg = item.Find ("Bg").GetComponent<UISprite>();
		endPosY = item.localPosition.y;
		endPosY = endPosY - bg.height - interval;
	}

	void GetTypeItemList ()
	{
		// Rebuilds itemList from the tab's children that carry UIDragScrollView, inactive ones
		// too, skipping the container named UIChild.
		itemList.Clear ();
		dragScroll = panelTarget.gameObject.GetComponentsInChildren<UIDragScrollView> (true);
		int dragCount = dragScroll.Length;
		for (int i = 0; i < dragCount; i ++) 
		{
			if(dragScroll[i].name != "UIChild")
			{
				itemList.Add (dragScroll[i].transform);
			}
		}
	}
	
	void UpdateItem()
	{
		// Keeps the newest 30 rows: with 35 rows the first 5 are destroyed and removed, and the
		// rest are restacked from y 200.
		int itemCount = itemList.Count;
		int sum = itemCount - 30;
		List<Transform> delList = new List<Transform>();
		for (int i = 0;i < itemCount; i ++) {
			if (i < sum)
			{
				delList.Add(itemList[i]);
				UnityEngine.Object.Destroy(itemList[i].gameObject);
			}
		}
		for (int i = 0 ; i < delList.Count; i ++) 
		{
			for(int j = 0; j < itemCount; j ++)
			{
				if(delList[i] == itemList[j])
				{
					itemList.Remove(itemList[j]);
					break;
				}
			}
		}
		endPosY = 200f;
		for (int i = 0; i < itemList.Count; i ++) {
			itemList[i].localPosition = new Vector3 (0, endPosY, 0);
			CompStartPosY(itemList[i]);
		}
	}

	protected override void UIButtonEvent()
	{
		UIButton btn = UIButton.current;
		bool isSend = false;
		// A tab button acts only when it switches tabs; Compre shows no send bar, World and Guild
		// the main input, Private the private input.
		switch (btn.name) {
		case "Compre":
			if (chatType != XHChatType.Compre) 
			{
				chatType = XHChatType.Compre;
				isSend = true;

				IsEnable(0);
				SetEnable (0);
			}
			break;
		case "World":
			if (chatType != XHChatType.World)
			{
				chatType = XHChatType.World;
				isSend = true;
				IsEnable(1);
				SetEnable (1);
			}
			break;
		case "Guild":
			if (chatType != XHChatType.Guild) 
			{
				chatType = XHChatType.Guild;
				isSend = true;
				IsEnable(1);
				SetEnable (2);
			}
			break;
		case "Privete":
			if (chatType != XHChatType.Private) 
			{
				chatType = XHChatType.Private;
				isSend = true;
				IsEnable(2);
				SetEnable (3);
			}
			break;
		case "BtnSend":
			SendMesg ();
			return;
		case "BtnClose":
			StartCoroutine (XHPublicFunction.ShootDestroy (gameObject));
			return;
		}

		// A switch polls for new lines and moves the highlight under the button; clicking the
		// current tab only re-reads its rows.
		if (isSend) {
			SendAllMesg ();
			backgroundMove.localPosition = new Vector3 (btn.transform.localPosition.x,backgroundMove.localPosition.y,0);
		}else
		{
			GetTypeItemList();
		}
	}
	
	//显示发送按钮
	void IsEnable (int count)
	{
		switch (count) {
		case 0:
			sendMesgOne.SetActive (false);
			sendMesgTwo.SetActive (false);
			break;
		case 1:
		{
			sendMesgOne.SetActive (true);
			sendMesgTwo.SetActive (false);
		}
			break;
		case 2:
		{
			sendMesgOne.SetActive (false);
			sendMesgTwo.SetActive (true);
		}
			break;
		}
	}

	void SendMesg ()
	{
		// Sending goes through the parameterless ReceieveChatMesg, which builds and sends the
		// request.
		ReceieveChatMesg ();
	}

	void SendAllMesg ()
	{
		// Poll carrying the stored world, private and guild ids; its reply goes to
		// ReceieveChatMesg(string).
		var parms = new Dictionary<string, object>(){
			{"action" , "act_3101"},
			{"wdLtId" , XHChatDataManage.Instance.worldID},
			{"zhLtId" , XHChatDataManage.Instance.privateID},
			{"lmLtId" , XHChatDataManage.Instance.guildID},
			{"type" , 0}};
		ValteTra.RegisterReceiveEvent("act_3101",ReceieveChatMesg);
		ValteTra.SendData("act3",parms);
	}

	public void ReceieveChatMesg ()
	{

		// Private reads the second input and every other tab the first; an empty one only shows a
		// notice.
		if (string.IsNullOrEmpty (inputTwoTarget.value) && (chatType == XHChatType.Private) || 
		    (chatType != XHChatType.Private) && string.IsNullOrEmpty (inputTarget.value)) 
		{
			XHUIViewPublicFunction.LoadRemind ("请输入");
			return ;
		}

		// chatMesg is the recipient picked from a clicked row.
		if (chatType == XHChatType.Private && chatMesg.id == TcpPlayerData.instance.uId) {
			XHUIViewPublicFunction.LoadRemind ("不能和自己私聊");
			return;
		}
		string action = string.Empty;
		switch (chatType) {
		case XHChatType.World:
			action = "act_3102";
			break;
		case XHChatType.Guild:
			action = "act_3103";
			break;
		case XHChatType.Private:
			action = "act_3104";
			break;
		}
		Dictionary<string , object> parms = new Dictionary<string, object> ()
		{
			{"action",action},
			{"wdLtId" , XHChatDataManage.Instance.worldID},
			{"lmLtId" , XHChatDataManage.Instance.guildID}
		};
		//私聊强制发送
		if (chatType == XHChatType.Private) {
			parms.Add("content" , inputTwoTarget.value);
			parms.Add("zhLtId" , XHChatDataManage.Instance.privateID);
			parms.Add("rId" , chatMesg.id);
		}else
		{
			parms.Add("content" , inputTarget.value);
		}

		// The reply goes to the same handler as a poll reply.
		ValteTra.RegisterReceiveEvent(action ,ReceieveChatMesg);
		ValteTra.SendData("act3", parms);
	}

	void ReceieveChatMesg(string mesg)
	{
		XHServerModel serverModel = XHServerModel.Null;
		// World and Compre check the reply with XHServerModel.Null.
		switch (chatType) {
		case XHChatType.Guild:
			serverModel = XHServerModel.FriendGuild;
			break;
		case XHChatType.Private:
			serverModel = XHServerModel.FriendPriveteChat;
			break;
		}

		// Success parses the reply under chatType, fills every tab again (which re-arms the poll)
		// and clears both inputs; failure re-arms the poll directly.
		if(ReceieveResult (mesg, serverModel))
		{
			XHParsJsonData.GetChatMesg (mesg, chatType);
			FillAllPanel();
			inputTarget.value = string.Empty;
			inputTwoTarget.value = string.Empty;
		}
		else
		{
			isUpdateMesg = true;
			timee = Time.time;
		}
	}
}
