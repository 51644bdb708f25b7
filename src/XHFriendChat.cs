/*
 * Runs a one-to-one chat window with the friend whose id is in friendId, which must be set before
 * Start. XHFriendChatDataManager loads stored history when the window opens and saves it again
 * when it is destroyed. The first fill shows that history, and each later fill shows only the
 * lines parsed from the latest reply. Sending (act_3010) and the 30-second poll (act_3009) share
 * one reply handler that appends the parsed lines as rows below the last one.
 */
using UnityEngine;
using System.Collections.Generic;

public class XHFriendChat : XHScrollBarEvent {

	int index ;
	UIInput inputTarget;
	string inputMesg;
	int labelHeight;
	float endPosY = 80f;
	bool isUpdateMesg = false;
	float timee;

	public string friendId;
	string friendName;

	//是否第一次打开
	bool isFristOpen = true;

	XHFriend friend = new XHFriend ();

	/// <summary>
	/// Read once when the component is created, so TcpPlayerData.instance must exist by then.
	/// </summary>
	string playerUid = TcpPlayerData.instance.uId;

	void Start ()
	{
		prefabPath = "ItemFirendChat";
		interval = 40;
		panelTarget = transform.Find ("PrivatePanel/Panel/UIChild");
		inputTarget = transform.Find("SendMesg/ChatInput").GetComponent<UIInput>();
		friend = XHFriendDataManager.Instance.GetFriend (friendId);
		XHFriendChatDataManager.Instance.ReadChatTXTMesg ();
		InitPerform ();
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		XHFriendChatDataManager.Instance.WriteChatTXTMesg ();
	}

	protected override void LoadFinsh ()
	{
		gamePanel.alpha = 1.0f;

		Transform chatItemTarget = XHPublicFunction.CreateObj (transform, itemPrefab, Vector3.zero, "null");
		UILabel label = chatItemTarget.Find("Desc").GetComponent<UILabel>();
		UnityEngine.Object.Destroy(chatItemTarget.gameObject);
		labelHeight = label.fontSize + label.spacingY;

		PerformFillPanel ();
	}

	protected override void UIButtonEvent()
	{
		UIButton btn = UIButton.current;
		switch (btn.name) {
		case "BtnSend":
			SendMesg ();
			return;
		case "BtnClose":
			StartCoroutine (XHPublicFunction.ShootDestroy (gameObject));
			break;
		}
	}

	void Update ()
	{
		// isUpdateMesg is never cleared here, so after the first fill a poll goes out every 30
		// seconds whether or not the last reply came back; timee starts at 0.
		if (isUpdateMesg && Time.time - timee >= 30f) {
			timee = Time.time;
			SendAllMesg();
		}
	}

	void PerformFillPanel ()
	{
		endPosY = 80f;
		if (itemList.Count > 0) {
			CompStartPosY (itemList [itemList.Count - 1]);
		}

		int count = 0;
		List<XHChat> list = new List<XHChat> ();
		// The first fill takes the saved history between friend and player; later fills take only
		// the lines the reply handler just parsed.
		if (!isFristOpen) {
			list = XHFriendChatDataManager.Instance.GetBeingChat ();
		}else
		{
			list = XHFriendChatDataManager.Instance.GetChatMesg (friend.uid, playerUid);
			isFristOpen = false;
		}
		count = list.Count;

		if (count > 0) {
			Transform itemTarget = null;
			for (int i = 0; i < count; i ++) {

				// Rows are named item_ plus a running count, not a sender id.
				itemTarget = XHPublicFunction.CreateObj (panelTarget, itemPrefab, new Vector3 (0, endPosY, 0),"item_"+index);
				FillItem (itemTarget, list[i].content, list[i].sName);
				CompStartPosY (itemTarget);
				itemList.Add (itemTarget);
				
				index ++;
			}
			
			if (itemList.Count > 0) {
				XHWindowPanelFunction.SetPanelOffset(panelTarget.parent, itemList[itemList.Count - 1], 80);
			}
		}
		isUpdateMesg = true;
	}
	
	//填充聊天的信息
	void FillItem (Transform item, string desc,string name)
	{
		
		UILabel label = item.Find ("Desc").GetComponent<UILabel>();
		label.text = desc;
		// Line count is label height over one line: a 60-high label with labelHeight 20 gives 3
		// lines and 40 more background.
		int totalLine = label.height / labelHeight;
		
		// Lines whose sender name is the friend's are anchored top-right at fixed positions; other
		// senders keep the prefab layout and another name color.
		if (name != friend.name) {
			label = item.Find ("Name").GetComponent<UILabel>();
			name = "[24AED3]"+name;
		}else
		{
			//用来换行
			label.pivot = UIWidget.Pivot.TopRight;
			label.transform.localPosition = new Vector3 (243, 44, 0);
			label = item.Find ("Name").GetComponent<UILabel>();
			label.pivot = UIWidget.Pivot.TopRight;
			label.transform.localPosition = new Vector3 (239, 80, 0);
			name = "[E8BA65]"+name;
		}
		label.text = name;
		if (totalLine > 1) {
			UISprite bg = item.Find ("Bg").GetComponent<UISprite>();
			bg.height += labelHeight*(totalLine-1);
			BoxCollider2D boxCulider = item.GetComponent<BoxCollider2D>();
			boxCulider.size = new Vector2 (boxCulider.size.x , bg.height);
		}
	}
	
	//计算开始的位置
	void CompStartPosY (Transform item)
	{
		UISprite bg = item.Find ("Bg").GetComponent<UISprite>();
		endPosY = item.localPosition.y;
		endPosY = endPosY - bg.height - interval;
	}
	
	void UpdateItem()
	{
		// Keeps the newest 30 rows, restacks the rest from y -28, then lets the base class update
		// the scroll bar.
		int itemCount = itemList.Count;
		int sum = itemCount - 30;
		List<Transform> delList = new List<Transform>();
		for (int i = 0;i < itemCount; i ++) {
			if (i < sum)
			{
				delList.Add(itemList[i]);
				Destroy(itemList[i].gameObject);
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
		endPosY = -28f;
		for (int i = 0; i < itemList.Count; i ++) {
			itemList[i].localPosition = new Vector3 (0, endPosY, 0);
			CompStartPosY(itemList[i]);
		}
		
		ScrollBarMoveEvent ();
	}
	
	void SendMesg ()
	{
		// An empty input only shows a notice and sends nothing.
		if(string.IsNullOrEmpty(inputTarget.value))
		{
			XHUIViewPublicFunction.LoadRemind("请输入");
			return;
		}
		
		var parms = new Dictionary<string, object>
		{
			{"action", "act_3010"},
			{"content", inputTarget.value},
			{"rId", friendId}
		};
		
		ValteTra.RegisterReceiveEvent("act_3010", ReceieveChatMesg);
		ValteTra.SendData("act3",parms);
	}
	
	void SendAllMesg ()
	{
		var parms = new Dictionary<string, object>(){
			{"action" , "act_3009"}
		};
		ValteTra.RegisterReceiveEvent("act_3009",ReceieveChatMesg);
		ValteTra.SendData("act3",parms);
	}
	
	void ReceieveChatMesg (string mesg)
	{
		if(ReceieveResult (mesg, XHServerModel.FriendPriveteChat))
		{
			// Only the reply to a sent line (act_3010) clears the input; a poll reply keeps what is
			// being typed.
			if((Json.Deserialize(mesg) as Dictionary<string, object>)["action"].ToString() == "act_3010")
			{
				inputTarget.value = string.Empty;
			}
			// The being-chat list is cleared before parsing, so PerformFillPanel appends only this
			// reply's lines.
			XHFriendChatDataManager.Instance.ClearBeingChat();
			XHHelpPareJsonData.ParseFriendPrivateChat(mesg);
			PerformFillPanel();
		}
	}
}
