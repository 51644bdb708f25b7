/*
 * Enum of chat channels with explicit codes, running from All at zero to Private at four.
 */
using UnityEngine;

public enum XHChatType
{
    All = 0, Compre = 1, World = 2, Guild = 3, Private = 4
}
