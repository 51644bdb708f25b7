using UnityEngine;

/// <summary>
/// id is an int, but the sender and receiver ids are strings. timee holds the time as text.
/// </summary>
public struct XHChat
{
    //消息id
    public int id;

    //消息内容
    public string content;

    //接收者昵称
    public string rName;

    //聊天时间
    public string timee;

    //发送者
    public string sName;

    public string sId;

    public string rId;
}
