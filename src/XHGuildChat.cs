/*
 * Struct that pairs an XHChat record with integer, name, icon and head fields.
 */
using UnityEngine;

public struct XHGuildChat
{
    public XHChat chat;
    public int lmId;
    public string lmName;
    public string lmIcon;
    public int head;
}
