using UnityEngine;

/// <summary>
/// paraNum counts the parameters the content template waits to be filled with.
/// </summary>
public struct XHPostXml
{
    //邮件id
    public int id;
    //邮件图表
    public string icon;
    //邮件
    public string mail;
    //来源
    public string source;
    //发件人
    public string sender;
    //邮件模板内容
    public string content;
    //等待参数数量
    public int paraNum;
}
