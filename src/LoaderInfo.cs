/*
 * Holds one asset request: URL, loaded object, callback, and callbacks of duplicate requests
 * merged into it.
 */
#region using

using System;
using System.Collections.Generic;
using UnityEngine;

#endregion

public class LoaderInfo
{
    public string url;
    public UnityEngine.Object data;
    public CallBack callback;
    public List<CallBack> lsSameCallBack = new List<CallBack>();

    // delegate
    public delegate void CallBack(UnityEngine.Object data);
}
