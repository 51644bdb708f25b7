/*
 * Static gateway between game code and AsyncClient. SendData formats a request as msgType|json and
 * starts a new connection whose connect handler sends it with a trailing carriage return. A
 * request made while one is already in flight is dropped. LateUpdate polls the client each frame
 * to show or hide the request panel, show the network-error dialog, and hand a finished reply to
 * the callback registered under its action field. The client is created in Start, so SendData
 * cannot be used before this component has started.
 */
using UnityEngine;
using System.Collections.Generic;

public class ValteTra : MonoBehaviour
{
    private static AsyncClient client;

    private static string ip;

    public static string Ip
    {
        get { return ip; }
    }

    private static int port;
    public static int Port
    {
        get { return port; }
    }

    private static int errorCode;
    public static int ErrorCode
    {
        get { return errorCode; }
    }

    public delegate void ReceiveDelegate(string receiveData);

    /// <summary>
    /// Text for the negative result codes shown by the fatal branch of ExcuteReveiveEvent. Only -1,
    /// -2 and -3 are negative keys here; the 0 entry is not reached by that branch.
    /// </summary>
    private static Dictionary<int, string> dicErrorString = new Dictionary<int, string>();
    private static Dictionary<string, ReceiveDelegate> dicReceiveCallback = new Dictionary<string, ReceiveDelegate>();

    /// <summary>
    /// Last formatted request, replayed by ResendData from the network-error dialog. It holds the
    /// msgType|json string without the carriage return added on send.
    /// </summary>
    private static string currentMsg = string.Empty;

    private void Start()
    {
        client = new AsyncClient();
        InitErrorTipString();

		SetLoginServerIp();
    }

    private void InitErrorTipString()
    {
        dicErrorString.Clear();
        dicErrorString.Add(0, "该账号不存在，请重新输入！");
        dicErrorString.Add(-1, "服务器处理异常");
        dicErrorString.Add(-2, "帐号在其他地方登录,您已被迫下线");
        dicErrorString.Add(-3, "请求接口不存在");
    }

    private void LateUpdate()
    {
		UpdateMessage();
    }

    // 设置客户端连接引擎的IP
	public static void SetLoginServerIp()
	{
        // The settings LoginServerIp and LoginServerPort point the client at another login server.
        ip = PlayerPrefs.GetString("LoginServerIp", "203.0.113.10");
        port = PlayerPrefs.GetInt("LoginServerPort", 9001);
	}

    public static void SetServerIp(string m_ip, int m_port)
    {
        ip = m_ip;
        port = m_port;
    }

    // 向服务器发送数据
    public static void SendData(string data)
    {
        // Only one request runs at a time; a call made while busy is dropped, not queued.
        if (client.IsSending)
        {
            return;
        }
        // This is assigned before BeginConnect, so a connect callback that fires at once sends this
        // request and not the previous one.
        client.OnConnectedEvent = () =>
        {
            client.Send(data + "\r");
        };
        client.StartClient(ip, port);
    }

    // 向服务器发送数据
	public static void SendData(string msgType, Dictionary<string, System.Object> dicdata)
    {
        if (TFGameManager.isLogined)
        {
            // Removing first lets the Add calls below replace any uId or ss the caller already put
            // in, where Add alone would throw on a duplicate key.
            dicdata.Remove("uId");
            dicdata.Remove("ss");

            dicdata.Add("uId", Singleton<TcpPlayerData>.instance.uId);
            dicdata.Add("ss", Singleton<TcpPlayerData>.instance.ss);
        }

        string data = Json.Serialize(dicdata);
        string sendMsg = msgType + "|" + data;
        SendData(sendMsg);
        currentMsg = sendMsg;
    }

    public static void ResendData()
    {
        SendData(currentMsg);
    }

    // 注册消息ID对应回调函数
    public static void RegisterReceiveEvent(string msgId, ReceiveDelegate callback)
    {
        // The indexer overwrites an earlier callback for the same id, so each action has at most
        // one handler.
        dicReceiveCallback[msgId] = callback;
    }

	public static void RemoveReceiveEvent(string msgId)
	{
		if(dicReceiveCallback.ContainsKey(msgId) == true)
		{
			dicReceiveCallback.Remove(msgId);
		}
	}

    // 客户端网络接收数据
    private void UpdateMessage()
    {
		// After a connect failure, the dialog offers ResendData, and ResetStatus clears isSending
		// so the replayed SendData is not dropped as busy.
		if (client.IsSocketException == true)
		{
			// 网络出现异常提示
            Debug.LogError("网络出现异常");
            TFAlertDialog.Show1("网络出现异常，请检查是否已打开网络！", ResendData, "提示", "确定");

            client.ResetStatus();		
		}
		else
		{
			if (client.IsSending == true)
			{
                TFGameManager.OpenRequestPanel();
            }
            else
            {
                TFGameManager.CloseRequestPanel();
            }

			if(string.IsNullOrEmpty(client.response) == false)
			{
				string data = client.response;

				// The reset comes before dispatch, so a callback that sends a new request keeps
				// that request's state and its reply.
				client.ResetStatus();
				ExcuteReveiveEvent(ref data);
                XHScenePanelManager.instance.UpdatePlayerInfo();
            }
		}
    }

    private static void ExcuteReveiveEvent(ref string data)
    {
        if (string.IsNullOrEmpty(data) == false)
        {
			//解析得到rs:结果码 action:命令
            var dicResult = Json.Deserialize(data) as Dictionary<string, System.Object>;
            // rs decides the path. 1 is normal, other values of 0 or more are logged but still
            // parsed and dispatched, and negative values open a dialog that restarts the game.
            errorCode = System.Convert.ToInt32(dicResult["rs"]);

            if (errorCode >= 0)
            {
				//通用数据解析
				Singleton<TcpPlayerBaseData>.instance.ExplainData(data);

				if (errorCode != 1) // 一般情况下报异常处理
				{
					TFDebug.LogError("有个不重要的错误码,为:" + errorCode + " 需要自己处理提示");
				}				

				var d = Json.Deserialize(data) as Dictionary<string, System.Object>;
				// The action field selects the callback registered with RegisterReceiveEvent. A
				// reply whose action has no callback is handled only by the TcpPlayerBaseData
				// parse above.
				string receiveEventId = d["action"].ToString();

				if(dicReceiveCallback.ContainsKey(receiveEventId))
				{
					dicReceiveCallback[receiveEventId](data);
				}
            }
            else
            {
                TFDebug.LogError("致命异常处理！errorCode:" + errorCode);
                TFAlertDialog.Show1(dicErrorString[errorCode], TFGameManager.instance.ReStartGame, "提示", "确定");
            }
        }
        else
        {
            TFDebug.LogWarning("接收的数据为空!");
        }
    }
}
