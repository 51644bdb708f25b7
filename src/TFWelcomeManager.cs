/*
 * Drives the welcome flow from start-up to the main scene. Start loads the role-name table and
 * asks the server for game info (act_0006). The reply opens the notice and enter-game panels, then
 * logs in 0.5 s later: as a visitor on first launch, otherwise with the cached account. After
 * login the chosen server's ip and port are applied. EnterGame then checks for a role (act_1003),
 * opens role creation if there is none, and fetches player data (act_1005) before the tutorial or
 * main scene. The login and register panels share the InputEmail/InputPassword fields and the
 * email/password strings, whichever panel opened last.
 */
using UnityEngine;
using System.Collections.Generic;

using VeldeNix;

public class TFWelcomeManager : MonoBehaviour
{
	GameObject LoginPanel;
	GameObject EnterGamePanel;
	GameObject RegisterPanel;
	GameObject ServerListPanel;
	GameObject CreateRolePanel;
	GameObject NoticePanel;
	/// <summary>
	/// Read from PlayerPrefs, where a missing key gives 0, which selects visitor login; a
	/// successful account login stores 1.
	/// </summary>
	int loginTimes;

	string email;
	string password;
	UILabel serverLabel;
	UIInput InputEmail,InputPassword,InputSurePassword;
	UIInput InputRoleName;
	/// <summary>
	/// One-based server id; 0 means no server chosen yet, and list lookups use selectServerId-1.
	/// </summary>
	int selectServerId = 0;
	int serverCount;
	int lineCount;
	Transform toggle2Parent;
	GameObject pfbToggle2;
	/// <summary>
	/// Servers per group in the server list, so 23 servers make 3 groups.
	/// </summary>
	int everyLineCount = 10;

	/// <summary>
	/// Filled from the CSV/RoleName table in Start and used for random role names.
	/// </summary>
	TableRoleName roleName = new TableRoleName();
	void Start()
	{
		// The table callback only parses the name lists; the game-info request below does not wait
		// for it.
		TFResources.LoadTableData("CSV/RoleName",delegate(Object target) {
			TextAsset RoleNameAsset = target as TextAsset;
			roleName.ExplainData(RoleNameAsset.text);
		},false);

		//表格数据全部加载完成
		RequestGameInfoData();
	}

	void GetUserCacheData()
	{
		// PlayerPrefs returns 0 or an empty string for missing keys, so a first launch gives
		// loginTimes 0 and selectServerId 0.
		loginTimes = PlayerPrefs.GetInt("loginTimes");
		email = PlayerPrefs.GetString("email");
		password = PlayerPrefs.GetString("password");
		selectServerId = PlayerPrefs.GetInt("selectserverid");
	}

	//请求游戏数据
	void RequestGameInfoData()
	{
		// Registers the act_0006 handler, then sends through the act0 channel; every request in
		// this class follows this register-then-send order.
		Dictionary<string, object> paraDic = new Dictionary<string, object>()
		{
			{ "action","act_0006"},
			{ "pfId",1}
		};
		ValteTra.RegisterReceiveEvent("act_0006", ExplainNoticeData);
		ValteTra.SendData("act0", paraDic);
	}

	//解析公告数据
	void ExplainNoticeData(string data)
	{
		Singleton<TcpGameInfo>.instance.ExplainData(data);
		// Runs only after TcpGameInfo has parsed the reply, because the panels opened next read
		// its server and notice lists.
		InitWelcomeData();
	}

	//解析游戏欢迎界面
	void InitWelcomeData()
	{
		//得到玩家本地数据(服务器,用户名)
		GetUserCacheData();
		// The delayed Invoke starts login 0.5 s after the panels begin loading; the login reply
		// then sets the server label on EnterGamePanel.
		if(loginTimes == 0)
		{
			//如果第一次登陆游戏,那么就使用游客帐号登陆
			Invoke("SendVisitorData",0.5f);
		}else{
			//否则就使用数据中的账户登陆
			Invoke("SendAccountData",0.5f);
		}

		//打开公告界面
		OpenNoticePanel();
		//打开进入游戏界面
		OpenEnterGamePanel();
	}

	//初始化登陆界面数据
	void InitLoginPanelData()
	{
		LoaderInfo.CallBack callback = delegate(Object target) {
			LoginPanel = TFGlobal.InstantiateUIObject(target,1);
			GameObject bgObj = LoginPanel.transform.Find("bg/Box").gameObject;
			// Clicking the background shows the enter-game panel again and discards the login
			// panel, but only if EnterGamePanel exists.
			UIEventListener.Get(bgObj).onClick += obj => 
			{
				if(null != EnterGamePanel)
				{
					EnterGamePanel.SetActive(true);
					Destroy(LoginPanel);
				}
			};
			//设置确定按钮与取消按钮的监听
			TFGlobal.SetPanelButtonClickEvent(LoginPanel,ClickLoginPanelButton);
			//设置输入框默认值
			SetLoginInputDefaultValue();
		};
		TFResources.LoadUIPrefabs("Welcome/LoginPanel",callback,true);
	}

	void SetLoginInputDefaultValue()
	{
		// Rebinds the shared input fields to the login panel; the register panel's close button
		// calls this to take them back from the register panel.
		InputEmail = LoginPanel.transform.Find("InputEmail").GetComponent<UIInput>();
		InputEmail.value = email;
		InputPassword = LoginPanel.transform.Find("InputPassword").GetComponent<UIInput>();
		InputPassword.value = password;
	}

	//点击登陆面板上的按钮
	void ClickLoginPanelButton()
	{
		//打开登陆面板代表玩家已经退出了当前账户
		if(TFGameManager.isLogined)
		{
			// Every login-panel button logs the player out and points the client back at the login
			// server before acting.
			TFGameManager.isLogined = false;
		}

		//将客户端重定向至登陆服务器上
		ValteTra.SetLoginServerIp();

		// The pressed button is identified by its GameObject name; other names do nothing.
		string name = UIButton.current.name;
		switch(name)
		{
		case "RegisterButton":
			OpenRegisterPanel();
			break;
		case "LoginButton":
			LoginGame();
			break;
		}
	}

	//验证账户是否合法, 登陆游戏
	void LoginGame()
	{
		if(string.IsNullOrEmpty(InputEmail.value))
		{
			TFToast.Show("邮箱不能为空！");
			return;
		}
		if(string.IsNullOrEmpty(InputPassword.value))
		{
			TFToast.Show("密码不能为空！");
			return;
		}
		if(!TFGlobal.IsValidEmail(InputEmail.value))
		{
			TFToast.Show("邮箱格式不正确，请重新输入！");
			return;
		}
		if(!TFGlobal.IsValidPassword(InputPassword.value))
		{
			TFToast.Show("密码长度不符，请重新输入！");
			return;
		}

		// The cached fields change only after all checks pass, so SendAccountData and a later save
		// use the checked values.
		email = InputEmail.value;
		password = InputPassword.value;

		SendAccountData();
	}

	//发送用户登陆数据
	void SendAccountData()
	{
		// Also used for the automatic login from cached data, with email and password taken from
		// PlayerPrefs.
		Dictionary<string, object> paraDic = new Dictionary<string, object>()
		{
			{ "ut",1},
			{ "email",email},
			{ "pwd",password},
			{ "macadr",string.Empty},
			{ "action","act_0002"},
			{ "pfId",1}
		};
		ValteTra.RegisterReceiveEvent("act_0002", ExplainAccountLoginData);
		ValteTra.SendData("act0", paraDic);

		// Hides the login panel while waiting for the reply; a failed login makes it visible
		// again.
		if(null != LoginPanel && LoginPanel.activeSelf)
		{
			LoginPanel.SetActive(false);
		}
	}

	//返回账户登陆数据
	void ExplainAccountLoginData(string data)
	{
		// ErrorCode 1 succeeds, 0 means an unknown account, 2 a wrong password; any other code is
		// ignored.
		if(ValteTra.ErrorCode == 1)
		{
			Singleton<TcpLoginId>.instance.ExplainData(data);
			//设置本地玩家数据
			PlayerPrefs.SetString("email",email);
			PlayerPrefs.SetString("password",password);
			// Marks later launches to use account login instead of visitor login.
			PlayerPrefs.SetInt("loginTimes",1);
			//重定向服务器
			SetEnterGamePanelServer();
		}else if(ValteTra.ErrorCode == 0){
			TFToast.Show("该账号不存在，请重新输入！");
			//重新打开登陆界面
			if(null == LoginPanel)
			{
				InitLoginPanelData();
			}
			if(!LoginPanel.activeSelf)
			{
				LoginPanel.SetActive(true);
			}
			
			// Clears the saved credentials so the next launch does not retry the rejected account.
			PlayerPrefs.DeleteKey("email");
			PlayerPrefs.DeleteKey("password");
		}else if(ValteTra.ErrorCode == 2){
			TFToast.Show("密码错误，请重新输入密码！");
		}
	}

	//使用游客帐户登陆
	void SendVisitorData()
	{
		Dictionary<string, object> paraDic = new Dictionary<string, object>()
		{
			{ "macadr",TFGameManager.macAddress},
			{ "action","act_0005"},
			{ "pfId",1}
		};
		ValteTra.RegisterReceiveEvent("act_0005", ExplainVisitorLoginData);
		ValteTra.SendData("act0", paraDic);
	}

	//解析游客登陆数据
	void ExplainVisitorLoginData(string data)
	{
		// Visitor login stores the returned ids but saves nothing to PlayerPrefs, so loginTimes
		// stays 0.
		Singleton<TcpLoginId>.instance.ExplainData(data);
		//初始化游戏界面服务器信息
		SetEnterGamePanelServer();
	}


	//##################
	//注册逻辑
	//##################
	//打开注册面板
	void OpenRegisterPanel()
	{
		LoaderInfo.CallBack callback = delegate(Object target) {
			RegisterPanel = TFGlobal.InstantiateUIObject(target,1);
			// Overwrites the shared input fields with the register panel's inputs; the confirm
			// field is found under the node InputPhoneNumber.
			InputEmail = RegisterPanel.transform.Find("InputEmail").GetComponent<UIInput>();
			InputPassword = RegisterPanel.transform.Find("InputPassword").GetComponent<UIInput>();
			InputSurePassword = RegisterPanel.transform.Find("InputPhoneNumber").GetComponent<UIInput>();
			TFGlobal.SetPanelButtonClickEvent(RegisterPanel,ClickRegisterPanelButton);
		};
		TFResources.LoadUIPrefabs("Welcome/RegisterPanel",callback,true);

		// Hides the login panel right away, even before the register prefab finishes loading.
		LoginPanel.SetActive(false);
	}

	//点击注册面板上的按钮
	void ClickRegisterPanelButton()
	{
		string name = UIButton.current.name;
		switch(name)
		{
		case "RegisterButton":
			SureRegister();
			break;
		case "CloseButton":
			SetLoginInputDefaultValue();
			LoginPanel.SetActive(true);
			Destroy(RegisterPanel);
			break;
		}
	}

	//确定注册账户
	void SureRegister()
	{
		if(string.IsNullOrEmpty(InputEmail.value))
		{
			TFToast.Show("邮箱不能为空！");
			return;
		}
		if(string.IsNullOrEmpty(InputPassword.value))
		{
			TFToast.Show("密码不能为空！");
			return;
		}
		if(string.IsNullOrEmpty(InputSurePassword.value))
		{
			TFToast.Show("确认密码不能为空！");
			return;
		}
		// Comparing the two passwords before the format checks means a mismatch is reported first.
		if(InputPassword.value != InputSurePassword.value)
		{
			TFToast.Show("2次输入的密码不相同！");
			return;
		}
		email = InputEmail.value;
		password = InputPassword.value;
		if(!TFGlobal.IsValidEmail(email))
		{
			TFToast.Show("邮箱格式不正确，请重新输入！");
			return;
		}
		if(!TFGlobal.IsValidPassword(password))
		{
			TFToast.Show("密码长度不符，请重新输入！");
			return;
		}
		Dictionary<string, object> paraDic = new Dictionary<string, object>()
		{
			{ "email",email},
			{ "pwd",password},
			{ "macadr",TFGameManager.macAddress},
			{ "action","act_0001"},
			{ "pfId",1}
		};
		ValteTra.RegisterReceiveEvent("act_0001", ExplainRegisterData);
		ValteTra.SendData("act0", paraDic);
	}

	void ExplainRegisterData(string data)
	{
		// Any code except 1 is shown as an account that already exists.
		if(ValteTra.ErrorCode == 1)
		{
			//设置本地玩家数据
			PlayerPrefs.SetString("email",email);
			PlayerPrefs.SetString("password",password);

			// Shows the login panel filled with the new email and password, so the player logs in
			// by hand.
			LoginPanel.SetActive(true);
			SetLoginInputDefaultValue();

			if(null == EnterGamePanel)
			{
				OpenEnterGamePanel();
			}
			Destroy(RegisterPanel);
		}else{
			TFToast.Show("该帐号已存在，请重新输入！");
		}
	}
		
	//##################
	//欢迎界面逻辑
	//##################
	void OpenEnterGamePanel()
	{
		//若玩家第一次进入游戏,那么直接设置为最后一个可以玩的服务器
		if(selectServerId == 0)
		{
			// With no saved choice, the id equals the list count, which is the last server in the
			// list; for 23 servers it becomes 23.
			selectServerId = Singleton<TcpGameInfo>.instance.lsServerList.Count;
			PlayerPrefs.SetInt("selectserverid",selectServerId);
		}
		LoaderInfo.CallBack callback = delegate(Object target) {
			// A reload replaces an existing enter-game panel rather than stacking a second one.
			if(null != EnterGamePanel)
			{
				Destroy(EnterGamePanel);
			}
			EnterGamePanel = TFGlobal.InstantiateUIObject(target,1);
			serverLabel = EnterGamePanel.transform.Find("ServerButton/ServerLabel").GetComponent<UILabel>();
			SetSelectServer();
			//设置确定按钮与取消按钮的监听
			TFGlobal.SetPanelButtonClickEvent(EnterGamePanel,ClickEnterGamePanel);
			// Opening the enter-game panel always removes the login panel.
			Destroy(LoginPanel);
		};
		TFResources.LoadUIPrefabs("Welcome/EnterGamePanel",callback,true);
	}

	//设置当前服务器的名称
	void SetSelectServer()
	{
		// Keeps the id within the list length, so a saved id of 30 with 23 servers becomes 23.
		selectServerId = Mathf.Clamp(selectServerId,0,Singleton<TcpGameInfo>.instance.lsServerList.Count);
		string serverName = Singleton<TcpGameInfo>.instance.lsServerList[selectServerId-1].server_part
			+ " " + Singleton<TcpGameInfo>.instance.lsServerList[selectServerId-1].server_name;
		serverLabel.text = serverName;
		// Copies the choice into TcpPlayerData, where role and player requests can read it.
		Singleton<TcpPlayerData>.instance.selectServerId = selectServerId;
	}

	//读取数据后设置数据
	void SetEnterGamePanelServer()
	{
		// Called after each login reply and server pick: it updates the label, saves the id, and
		// moves the client to that server's ip and port.
		SetSelectServer();
		//玩家选择了一个服务器后立刻更新游戏本地缓存数据中玩家选择的服务器ID
		PlayerPrefs.SetInt("selectserverid",selectServerId);
		string ip = Singleton<TcpGameInfo>.instance.lsServerList[selectServerId-1].server_ip;
		int port = Singleton<TcpGameInfo>.instance.lsServerList[selectServerId-1].server_port;
		//重定向连接到游戏服务器上
		ValteTra.SetServerIp(ip,port);
	}

	void ClickEnterGamePanel()
	{
		string name = UIButton.current.name;
		switch(name)
		{
		case "ServerButton":
			OpenServerListPanel();
			break;
		case "EnterGame":
			CheckPlayerRole();
			break;
		case "NoticeButton":
			OpenNoticePanel();
			break;
		case "AccountButton":
			// Opens a new login panel over the enter-game panel so the player can switch account.
			InitLoginPanelData();
			break;
		}
	}

	//##############
	//服务器列表逻辑
	//##############
	//打开服务器面板
	void OpenServerListPanel()
	{
		LoaderInfo.CallBack callback = delegate(Object target) {
			ServerListPanel = TFGlobal.InstantiateUIObject(target,1);
			GameObject bgObj = ServerListPanel.transform.Find("bg/Box").gameObject;
			//在bg上设置事件监听 会冲掉bg上按钮的监听 但不影响
			UIEventListener.Get(bgObj).onClick = delegate(GameObject serverbox) 
			{
				Destroy(ServerListPanel);
			};
			
			toggle2Parent = ServerListPanel.transform.Find("Right/Grid");
			// The first server button is kept hidden as a template; InitLineServerList clones it
			// and activates each copy.
			pfbToggle2 = toggle2Parent.Find("toggle").gameObject;
			pfbToggle2.SetActive(false);

			InitServerList();
		};
		TFResources.LoadUIPrefabs("Welcome/ServerListPanel",callback,true);
	}

	void InitServerList()
	{
		//服务器列表显示设置
		int selectLineIndex = (selectServerId-1)/everyLineCount;
		serverCount = Singleton<TcpGameInfo>.instance.lsServerList.Count;
		// Rounds up so a partial last group still gets a toggle: 23 servers give CeilToInt(2.3) =
		// 3.
		lineCount = Mathf.CeilToInt((float)serverCount/(float)everyLineCount);
		Transform toggle1Parent = ServerListPanel.transform.Find("Left/ClipPanel/Grid");
		GameObject pfb1 = toggle1Parent.Find("toggle").gameObject;
		for (int i = 0; i < lineCount; i++)
		{
			// Spaces group toggles 60 apart; with 3 groups, toggle 0 sits at y -120 and toggle 2
			// at y 0.
			Vector3 pos = new Vector3(0,(lineCount -1 - i)*-60,0);
			GameObject togObj = TFGlobal.InstantiateUIObject(pfb1,toggle1Parent,pos,1);
			// The Toggle prefix is six characters, so InitLineServerList reads the group index
			// back with Substring(6).
			togObj.name = "Toggle" + i;
			UIToggle uiToggle = togObj.GetComponent<UIToggle>();
			EventDelegate.Add(uiToggle.onChange,InitLineServerList);
			// Labels each group by its id range, such as 11区-20区 for i = 1, even when the last
			// group is partial.
			uiToggle.GetComponentInChildren<UILabel>().text = (i *everyLineCount +1) + "区-" + ((i +1) *everyLineCount) + "区";
			//只有大于6行服务器行才会出现滚动条
			if(lineCount >6)
			{
				togObj.AddComponent<UIDragScrollView>();
			}
			if(i == selectLineIndex)
			{
				// Switching on the current server's group fires onChange, which fills the right
				// side with that group's servers.
				uiToggle.value = true;
			}
		}
		pfb1.SetActive(false);
		if(lineCount <6)
		{
			ServerListPanel.transform.Find("bg/DragPanel").gameObject.SetActive(false);
		}
	}

	List<GameObject> lsCurrentLine = new List<GameObject>();

	//设置某一行中的服务器
	void InitLineServerList()
	{
		UIToggle uiToggle = UIToggle.current;
		// onChange fires for the toggle turning off too; only the one turning on rebuilds the
		// list.
		if(!uiToggle.value)return;
		//先释放掉原有的按钮
		foreach (GameObject obj in lsCurrentLine)
		{
			Destroy(obj);
		}
		lsCurrentLine.Clear();
		//计算是哪一行的服务器 通过结点名称
		string str = uiToggle.name;
		int lineIndex = int.Parse(str.Substring(6));
		//当是最后一行时 显示的个数不足 需要计算 
		int lastLineCount = serverCount%everyLineCount;
		int showServerCount = (lineIndex == lineCount -1 && lastLineCount != 0)?lastLineCount:everyLineCount;
		for (int i = 0; i < showServerCount; i++)
		{
			// Lays buttons in two columns 300 apart and rows 70 apart, counted from the end: with
			// 3 servers, i = 0 goes to (0, -70), i = 1 to (300, 0), i = 2 to (0, 0).
			Vector3 pos = new Vector3((showServerCount -1 -i)%2*300,-70*((showServerCount -1 -i)/2),0);
			GameObject togObj = TFGlobal.InstantiateUIObject(pfbToggle2,toggle2Parent,pos,1);
			togObj.SetActive(true);
			// Zero-based list index; group 2 of 23 servers gives indices 20, 21 and 22.
			int serverIndex = lineIndex*10 + i;
			togObj.name = "Toggle" + serverIndex;
			lsCurrentLine.Add(togObj);
			UIToggle currentToggle = togObj.GetComponent<UIToggle>();
			EventDelegate.Add(currentToggle.transform.GetComponent<UIButton>().onClick,SelectCurrentServer);
			string labelStr = Singleton<TcpGameInfo>.instance.lsServerList[serverIndex].server_part 
				+ " " + Singleton<TcpGameInfo>.instance.lsServerList[serverIndex].server_name;
			currentToggle.GetComponentInChildren<UILabel>().text = labelStr;
			//初始化服务器状态信息
			SetServerState(serverIndex,currentToggle);
			// Pre-selects the button of the currently chosen server, converting its one-based id
			// to an index.
			if(lineIndex*10 + i == selectServerId - 1)
			{
				currentToggle.value = true;
			}
		}
	}

	//判断某个服务器的当前状态
	void SetServerState(int index,UIToggle uitog)
	{
		//判断服务器当前状态 1.新服 2.爆满 3.维护 背景图片已经无字
		if(Singleton<TcpGameInfo>.instance.lsServerList[index].status == 1)
		{
			uitog.transform.Find("State/Sprite").GetComponent<UISprite>().spriteName = "state1";
			uitog.transform.Find("State/Label").GetComponent<UILabel>().text = "[90EE90]新服";
		}else if(Singleton<TcpGameInfo>.instance.lsServerList[index].status == 2){
			uitog.transform.Find("State/Sprite").GetComponent<UISprite>().spriteName = "state2";
			uitog.transform.Find("State/Label").GetComponent<UILabel>().text = "[FF4500]爆满";
		}else if(Singleton<TcpGameInfo>.instance.lsServerList[index].status == 3){
			uitog.transform.Find("State/Sprite").GetComponent<UISprite>().spriteName = "state3";
			uitog.transform.Find("State/Label").GetComponent<UILabel>().text = "[8F8F8F]维护";
			// Servers under maintenance get their button disabled, so SelectCurrentServer cannot
			// be reached for them.
			uitog.GetComponent<UIButton>().isEnabled = false;
		}
	}

	//点击当前服务器
	void SelectCurrentServer()
	{
		string str = UIButton.current.name;
		//字符串Toggle的某项
		selectServerId = int.Parse(str.Substring(6)) + 1;
		SetEnterGamePanelServer();
		Destroy(ServerListPanel);
	}

	//判断玩家本服有无角色
	void CheckPlayerRole()
	{
		Dictionary<string, object> paraDic = new Dictionary<string, object>()
		{
			{ "zhId",Singleton<TcpLoginId>.instance.zhId},
			{ "action","act_1003"},
			{ "serverId",selectServerId}
		};
		// The reply decides the next step: 1 loads the player, 3 means too many players, 4 means
		// no role on this server yet.
		ValteTra.RegisterReceiveEvent("act_1003", EnterGame);
		ValteTra.SendData("act1", paraDic);
	}
	
	//进入游戏
	void EnterGame(string data)
	{
		if(ValteTra.ErrorCode == 1)
		{
			RequestPlayerData(data);
		}else if(ValteTra.ErrorCode == 3){
			TFToast.Show("当前在线人数过多,请稍后再试！");
		}else if(ValteTra.ErrorCode == 4){
			//弹出创建角色界面(输入角色名称)
			TFResources.LoadUIPrefabs("Welcome/CreateRolePanel",delegate(Object target) {
				CreateRolePanel = TFGlobal.InstantiateUIObject(target,1);
				InputRoleName = CreateRolePanel.transform.Find("InputName").GetComponent<UIInput>();
				//创建前需要随机滚动随机名称
				int index1 = Random.Range(0,roleName.lsName1.Count);
				int index2 = Random.Range(0,roleName.lsNmae2.Count);
				InputRoleName.value = roleName.lsName1[index1] + roleName.lsNmae2[index2];
				//确定与取消button绑定事件 随机按钮在这个地方进行监听
				TFGlobal.SetPanelButtonClickEvent(CreateRolePanel,ClickCreateRolePanelButton);
			},true);
		}
	}

	//创建角色界面上的事件
	void ClickCreateRolePanelButton()
	{
		string name = UIButton.current.name;
		switch(name)
		{
		case "RandButton":
			//创建前需要随机滚动随机名称
			int index1 = Random.Range(0,roleName.lsName1.Count);
			int index2 = Random.Range(0,roleName.lsNmae2.Count);
			InputRoleName.value = roleName.lsName1[index1] + roleName.lsNmae2[index2];
			break;
		case "SureButton":
			SureCreateRole();
			break;
		}
	}

	//确认创建角色
	void SureCreateRole()
	{
		string input = InputRoleName.value;
		// Only an empty name is rejected here; name clashes come back from the server as a non-1
		// code.
		if(string.IsNullOrEmpty(input))
		{
			TFToast.Show ("角色名称不能为空！");
		}else
		{
			Dictionary<string, object> paraDic = new Dictionary<string, object>()
			{
				{ "zhId",Singleton<TcpLoginId>.instance.zhId},
				{ "action","act_1007"},
				{ "serverId",selectServerId},
				{ "name",input},
				{ "headIcon",1}
			};
			ValteTra.RegisterReceiveEvent("act_1007", CheckRoleName);
			ValteTra.SendData("act1", paraDic);
		}
	}

	void CheckRoleName(string data)
	{
		// On success the reply already holds the new role's uId, so it goes straight to loading
		// player data.
		if(ValteTra.ErrorCode == 1)
		{
			RequestPlayerData(data);
			Destroy(EnterGamePanel);
			Destroy(CreateRolePanel);
		}else{
			TFToast.Show("角色名称已被占用！");
		}
	}

	void RequestPlayerData(string data)
	{
		//解析出uid
		Dictionary<string,object> factor1 = Json.Deserialize(data) as Dictionary<string,object>;
		// The uId from the act_1003 or act_1007 reply is stored before act_1005 requests the full
		// player data.
		Singleton<TcpPlayerData>.instance.uId = factor1["uId"].ToString();
		Dictionary<string, object> paraDic = new Dictionary<string, object>()
		{
			{ "action","act_1005"},
			{ "uId",Singleton<TcpPlayerData>.instance.uId}
		};
		ValteTra.RegisterReceiveEvent("act_1005", ExplainPlayerData);
		ValteTra.SendData("act1", paraDic);
	}

	//解析玩家数据
	void ExplainPlayerData(string data)
	{
		Singleton<TcpPlayerData>.instance.ExplainData(data);
		// Starts the map screen at the player's last reached wave.
		TFMapLevelPanel.maxLevelWave = Singleton<TcpPlayerData>.instance.lastWave;
		TFMapLevelPanel.curLevelWave = TFMapLevelPanel.maxLevelWave;
		TFGameManager.instance.DestroyLogPanel();
		
		// Only the enter-game panel is destroyed here; a still-open notice or server-list panel is
		// left alone.
		Destroy(EnterGamePanel);
		//tiro为"0"时是新手 需要弹出新手教程界面
		if(Singleton<TcpPlayerData>.instance.tiro == "0")
		{
			OpenPoetryPanel();
		}else{
			//到此位置游戏基本数据已经加载完毕 进入到游戏界面
			EnterGameMainScene();
		}
	}

	//进入游戏主界面
	public void EnterGameMainScene()
	{
		// The main scene opens only once LoadGameData calls OpenMainScene back.
		TFGameManager.instance.LoadGameData(OpenMainScene);
	}

	//打开诗歌界面
	public void OpenPoetryPanel()
	{
		TFResources.Load("Guide/PoetryaPanel",delegate(Object target) {
			XHComicPay comicPay = TFGlobal.InstantiateUIObject(target,1).GetComponent<XHComicPay>();
			// When the tutorial comic finishes, it continues to the same main-scene load as
			// returning players.
			comicPay.finishCallback = EnterGameMainScene;
		},true);
	}

	//到主界面
	void OpenMainScene()
	{
		//切换完成之后慢慢淡出
		TFFadeCamera.FadeCameraOut(0.3f,1f);
		//设置正在logined
		TFGameManager.isLogined = true;
		// Picks the map that holds the current wave set in ExplainPlayerData.
		TFMapLevelPanel.curMapId = TFMapLevelPanel.GetMapId(TFMapLevelPanel.curLevelWave);
		TFGameManager.instance.EnterMainSceneState();
	}

	void OpenNoticePanel()
	{
		LoaderInfo.CallBack callback = delegate(Object target) {
			NoticePanel = TFGlobal.InstantiateUIObject(target,1);
			TFGlobal.SetPanelButtonClickEvent(NoticePanel,delegate() {
				Destroy(NoticePanel);
			});
			SetNoticePanel();
		};
		TFResources.LoadUIPrefabs("Welcome/NoticePanel",callback,true);
	}

	/// <summary>
	/// Right-hand notice fields, in order: title, date, publisher and content.
	/// </summary>
	UILabel[] noticeLabels = new UILabel[4];

	//设置公告界面
	void SetNoticePanel()
	{
		int noticeCount = Singleton<TcpGameInfo>.instance.lsNoticeData.Count;
		// Five or fewer notices hide the scroll bar.
		if(noticeCount <=5)
		{
			NoticePanel.transform.Find("Dragpanel/Drag1").gameObject.SetActive(false);
		}

		noticeLabels[0] = NoticePanel.transform.Find("RightClip/Grid/TitleLabel").GetComponent<UILabel>();
		noticeLabels[1] = NoticePanel.transform.Find("RightClip/Grid/DateLabel").GetComponent<UILabel>();
		noticeLabels[2] = NoticePanel.transform.Find("RightClip/Grid/WhoLabel").GetComponent<UILabel>();
		noticeLabels[3] = NoticePanel.transform.Find("RightClip/Grid/ContentLabel").GetComponent<UILabel>();

		Transform toggle1Parent = NoticePanel.transform.Find("LeftClip/Grid");
		GameObject pfb1 = toggle1Parent.Find("Toggle1").gameObject;
		for (int i = 0; i < noticeCount; i++)
		{
			// Stacks notice titles 68 apart with the last notice at y 0; with 3 notices, notice 0
			// sits at y -136.
			Vector3 pos = new Vector3(0,(-68) * (noticeCount - 1 - i),0);
			GameObject togObj = TFGlobal.InstantiateUIObject(pfb1,toggle1Parent,pos,1);
			// The name is the list index, which SetNoticeContent parses back to find the notice.
			togObj.name = i.ToString();

			UILabel togLabel = togObj.GetComponentInChildren<UILabel>();
			togLabel.text = Singleton<TcpGameInfo>.instance.lsNoticeData[i].title;

			UIToggle uiToggle = togObj.GetComponent<UIToggle>();
			EventDelegate.Add(uiToggle.onChange,SetNoticeContent);
			// Switches on only the last notice's toggle; SetNoticeContent shows whichever toggle
			// turns on.
			if(i == noticeCount -1)
			{
				uiToggle.value = true;
			}else{
				uiToggle.value = false;
			}
		}
		// Removes the template entry so only the cloned titles stay in the list.
		Destroy(pfb1);
	}

	void SetNoticeContent()
	{
		UIToggle uiToggle = UIToggle.current;
		if(uiToggle.value == true)
		{
			int index = int.Parse(uiToggle.name);
			noticeLabels[0].text = Singleton<TcpGameInfo>.instance.lsNoticeData[index].title;
			noticeLabels[1].text = Singleton<TcpGameInfo>.instance.lsNoticeData[index].add_date;
			// The publisher is always shown as the system; no publisher field is read.
			noticeLabels[2].text = "发布者:系统";
			noticeLabels[3].text = Singleton<TcpGameInfo>.instance.lsNoticeData[index].content;
		}
	}



}

