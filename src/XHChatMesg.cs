/*
 * Plain struct of four string fields, with the id also kept as a string.
 */
using UnityEngine;

public struct XHChatMesg
{
    public string id;
    public string mesgHead;
    public string mesg;
    public string timee;
}
