/*
 * Runs one request per TCP connection. StartClient opens a new IPv4 socket, and ConnectCallback
 * fires OnConnectedEvent, which the caller uses to Send, and then starts reading. ReceiveCallback
 * keeps appending chunks to a StateObject until the server closes its side, then decodes the whole
 * byte list as UTF-8 into response. isSending, isSocketExcepton and response are the state a
 * polling caller reads, and ResetStatus clears them so the next request can start.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Collections.Generic;

/// <summary>
/// Per-connection read state passed as the async state object. buffer is reused for every read,
/// while lsGetBytes grows with each chunk until the reply is complete.
/// </summary>
public class StateObject
{
    // 接收缓存大小.
    public const int BufferSize = 256;
    //客户端的socket.
    public Socket workSocket = null;
    // 接收包的缓存.
    public byte[] buffer = new byte[BufferSize];
    // 接收包的数据，可自定义.
    public List<byte> lsGetBytes = new List<byte>();
}

public class AsyncClient
{
    // 客户端的socket.
    private Socket socket;

    public delegate void ConnectedDelegate();
    public delegate void ReceiveDelegate(ref string data);
    public ConnectedDelegate OnConnectedEvent;
    public ReceiveDelegate OnReceiveEvnet;


    // 同步信号，控制发送和接收的线程状态.
    private static ManualResetEvent receiveDone = new ManualResetEvent(false);

    // 是否执行中.
    private bool isSending = false;

	// 收发数据时发生错误
	private bool isSocketExcepton = false;

    // 是否执行中.
    public bool IsSending
    {
        get { return isSending; }
    }

	// 是否收发出异常
	public bool IsSocketException
	{
		get { return isSocketExcepton; }
	}

    // 服务器响应的数据.
    public string response = string.Empty;
 
	//析购函数
	~AsyncClient()
	{
		// The socket field belongs to this instance, so this finalizer closes only this client's
		// own connection.
		if (socket != null && socket.Connected == true)
		{
			socket.Shutdown(SocketShutdown.Both);
			socket.Close();
		}
	}

    // 启动TCP客户端.
    public void StartClient(string ip, int port)
    {
        // Set before connecting so IsSending reports busy for the whole round trip. It is cleared
        // only when a reply of more than one byte is decoded, or by ResetStatus.
        isSending = true;
        // IPAddress.Parse throws FormatException on a malformed string, and the socket below is
        // InterNetwork, so only an IPv4 address works here.
        IPAddress ipAddress = IPAddress.Parse(ip);
        IPEndPoint remoteEP = new IPEndPoint(ipAddress, port);

        // 创建TCP/IP socket.
        socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);


        // 连接远程端点.
        socket.BeginConnect(remoteEP, new AsyncCallback(ConnectCallback), socket);

        // 设置超时时间
        TFGameManager.SetTime();
    }

    // 重置状态
    public void ResetStatus()
    {
        isSending = false;
        isSocketExcepton = false;
        response = string.Empty;
    } 

    private void ConnectCallback(IAsyncResult ar)
    {
        try
        {
            // 从state对象取得socket.
            Socket client = (Socket)ar.AsyncState;
            //完成连接.
            client.EndConnect(ar);
            socket = client;
			if(OnConnectedEvent != null)
			{
                OnConnectedEvent();
			}

            // 创建接收数据的状态.
            StateObject state = new StateObject();
            state.workSocket = socket;

            // 开始获取服务器的返回数据. 
            socket.BeginReceive(state.buffer, 0, StateObject.BufferSize, 0,
            new AsyncCallback(ReceiveCallback), state);
        }
        catch (SocketException e)
        {
			TFDebug.LogError(e.ErrorCode + "**" + e.Message + "**" + e.StackTrace);
			// This runs on a socket thread. The flag is read later by ValteTra on the main thread,
			// which shows the dialog.
			isSocketExcepton = true;
        }
    }

    /// <summary>
    /// Requires StartClient to have created socket first. The UTF-8 bytes go out as they are, with
    /// no length prefix, so the caller appends any terminator.
    /// </summary>
    public void Send(string data)
    {
        TFDebug.LogWarning("发送数据：" + data);
        // 使用UTF8编码字符串数据.
        byte[] byteData = Encoding.UTF8.GetBytes(data);

        // 开始异步发送数据.
        socket.BeginSend(byteData, 0, byteData.Length, 0,
            new AsyncCallback(SendCallback), socket);
    }

    private void SendCallback(IAsyncResult ar)
    {
        try
        {
            // 得到连接.
            Socket client = (Socket)ar.AsyncState;

            // 结束数据发送任务.
            int bytesSent = client.EndSend(ar);

        }
        catch (Exception e)
        {
            Console.WriteLine(e.ToString());
        }
    }

    private void ReceiveCallback(IAsyncResult ar)
    {
        try
        {
            // 取得来自服务器的数据.
            StateObject state = (StateObject)ar.AsyncState;
            Socket client = state.workSocket;

            // 从远程服务端读取数据.
            int bytesRead = client.EndReceive(ar);

            // A read of zero bytes means the server closed the connection, which is how the end of
            // a reply is detected. Any positive count is stored, and another read is queued on the
            // same state object.
            if (bytesRead > 0)
            {
                //得到收到的字节信息	

                for (int i = 0; i < bytesRead; i++)
                {
                    state.lsGetBytes.Add(state.buffer[i]);
                }
                //继续接收.
                client.BeginReceive(state.buffer, 0, StateObject.BufferSize, 0,
                new AsyncCallback(ReceiveCallback), state);
            }
            else
            {
                //得到的信息长度大于1		
                if (state.lsGetBytes.Count > 1)
                {
                    // Decoding only after the full byte list is collected keeps multi-byte UTF-8
                    // characters intact even when they straddle two reads. For example, a 600-byte
                    // reply might arrive as 256, 256 and 88 bytes and still decode as one string.
                    response = Encoding.UTF8.GetString(state.lsGetBytes.ToArray(), 0, state.lsGetBytes.Count);
                    isSending = false;
                    TFDebug.LogWarning("接收数据：" + response);
                }
                //释放线程.
                receiveDone.Set();
            }
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError(e.Message);
        }
    }
}
