/*
 * Holds the client's chat state as one shared instance: a message list per channel, a record of
 * message ids per chat type, and four counters. Other code fills the lists and ids through the
 * public fields. GetChatMesg turns the lists into XHChatMesg display rows. ClearChatMesg and
 * ClearCount reset the lists and the counters separately, and neither touches totalChatMesg.
 */
using System.Collections.Generic;
using UnityEngine;

//获取指定类型数据操作
public class XHChatDataManage
{
    public List<XHChat> worldChatlist;
    public List<XHChat> privateChatList;
    public List<XHGuildChat> guildChatList;
    public List<XHGuildChat> comperChatList;
    /// <summary>
    /// Message ids grouped by chat type. SaveChatMesgId creates a type's list on first use, and
    /// neither clear method empties this dictionary.
    /// </summary>
    public Dictionary<XHChatType, List<int>> totalChatMesg;
    /// <summary>
    /// Per-channel counters; in this class only ClearCount touches them, setting all four back to
    /// zero.
    /// </summary>
    public int worldID;
    public int privateID;
    public int guildID;
    public int comperID;
    private string palyerId = Singleton<TcpPlayerData>.instance.uId;

    private XHChatDataManage() 
    {
        privateChatList = new List<XHChat>();
        worldChatlist = new List<XHChat>();
        guildChatList = new List<XHGuildChat>();
        comperChatList = new List<XHGuildChat>();
        totalChatMesg = new Dictionary<XHChatType, List<int>>();
    }
    /// <summary>
    /// Built when the class is first used, so the getter's null check finds the field already set.
    /// </summary>
    private static XHChatDataManage instance = new XHChatDataManage();
    public static XHChatDataManage Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new XHChatDataManage();
            }
            return instance;
        }
    }
    public void ClearCount()
    {
        worldID = 0;
        privateID = 0;
        guildID = 0;
        comperID = 0;
    }
    public void ClearChatMesg()
    {
        worldChatlist.Clear();
        privateChatList.Clear();
        guildChatList.Clear();
        comperChatList.Clear();
    }
    /// <summary>
    /// Appends id to the list for type, creating that list first if needed. Duplicates are kept, so
    /// saving id 7 twice leaves two entries. After the ContainsKey step the loop always finds the
    /// key.
    /// </summary>
    public void SaveChatMesgId(XHChatType type, int id)
    {
        if (!totalChatMesg.ContainsKey(type))
        {
            List<int> tempList = new List<int>();
            totalChatMesg.Add(type, tempList);
        }
        foreach (var item in totalChatMesg)
        {
            if (item.Key == type)
            {
                item.Value.Add(id);
                break;
            }
        }
    }
    /// <summary>
    /// Builds display rows for world, private and guild chat; the combined tab gets the rows of all
    /// three. Any other type returns an empty list.
    /// </summary>
    public List<XHChatMesg> GetChatMesg(XHChatType type)
    {
        // A fresh list is built on every call, with new XHChatMesg rows filled from the stored
        // chats.
        List<XHChatMesg> list = new List<XHChatMesg>();
        int max = 0;
        if (type == XHChatType.World)
        {
            max = worldChatlist.Count;
            for (int i = 0; i < max; i++)
            {
                XHChatMesg item = new XHChatMesg();
                item.mesgHead = worldChatlist[i].sName;
                item.mesg = worldChatlist[i].content;
                item.timee = worldChatlist[i].timee;
                item.id = worldChatlist[i].sId;         
                list.Add(item);
            }
        }
        else if(type == XHChatType.Private)
        {
            max = privateChatList.Count;
            for (int i = 0; i < max; i++)
            {
                XHChatMesg item = new XHChatMesg();
                item.mesgHead = privateChatList[i].sName;
                item.mesg = privateChatList[i].content;
                item.timee = privateChatList[i].timee;
                // Private rows carry the sender id, as world rows do.
                item.id = privateChatList[i].sId;
                list.Add(item);
            }
        }
        else if (type == XHChatType.Guild)
        {
            max = guildChatList.Count;
            for (int i = 0; i < max; i++)
            {
                XHChatMesg item = new XHChatMesg();
                // Guild entries hold their XHChat fields in a chat member, so the row reads them
                // through it.
                item.mesgHead = guildChatList[i].chat.sName;
                item.mesg = guildChatList[i].chat.content;
                item.timee = guildChatList[i].chat.timee;
                // Guild rows carry the sender id too; a guild line has no receiver.
                item.id = guildChatList[i].chat.sId;
                list.Add(item);
            }
        }
        else if (type == XHChatType.Compre)
        {
            // Combined rows come back in blocks of world, then guild, then private, each in stored
            // list order and not merged by time.
            list.AddRange(GetChatMesg(XHChatType.World));
            list.AddRange(GetChatMesg(XHChatType.Guild));
            list.AddRange(GetChatMesg(XHChatType.Private));
        }
        return list;
    }
}
