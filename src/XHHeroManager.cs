/*
 * Data holders for heroes and their worn equipment, plus static shared state for server requests.
 * XHServerCommData keeps a shared list of fields written as "wave-step". ResetField and
 * UpdateField prune that list, and AddField tags an outgoing message with a field when its wave
 * matches the current guide wave. UnifiedPanelRequest registers a reply callback under an action
 * name, then sends that action.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class XHHeroServer
{
    public int lv;//英雄等级
    public int star;//英雄星级
    public int color;//英雄品阶
    public int heroId;//英雄Id
    /// <summary>
    /// Starts as an empty list, so equipment can be added without a null check.
    /// </summary>
    public List<XHHeroServerWearEquip> wearEquipList = new List<XHHeroServerWearEquip>();
}

public class XHHeroServerWearEquip
{
    public int eqPart;//部位
    public int eqState;// 穿戴状态
    public int eqId;//装备Id
}

/// <summary>
/// 服务器数据
/// </summary>
public class XHServerCommData
{
    public static string serverSS = "11";
    public static string serverUId = "1";

    public static int buyNum;
    public static int buyLimit;
    public static int buyCost;
    public static int addAct;
    /// <summary>
    /// 战争迷雾回调字段列表
    /// </summary>
    public static List<string> fieldList = new List<string>() { "4-1.0", "4-2.0", "7-1.0", "7-2.0", "7-3.0", "7-4.0", "10-1.0", "11-1.0", "15-1.0" };

    public static void UnifiedPanelRequest(string act, string action, ValteTra.ReceiveDelegate callBack)
    {
        Dictionary<string, object> dictMesg = new Dictionary<string, object>{
            {"action", action}
        };
        // The callback is keyed by the same action string that goes into the message body.
        ValteTra.RegisterReceiveEvent(action, callBack);
        ValteTra.SendData(act, dictMesg);
    }

    /// <summary>
    /// 重置战争迷雾字段列表
    /// </summary>
    public static void ResetField(string str)
    {
        List<float> floatArray = XHPublicFunction.GetFloatInterception(str, '-');
        // Input that yields fewer than two numbers leaves the list untouched.
        if (floatArray.Count <= 1)
        {
            return;
        }

        List<string> removeString = new List<string>();
        for (int i = 0; i < XHServerCommData.fieldList.Count; i++)
        {
            List<float> tempF = XHPublicFunction.GetFloatInterception(XHServerCommData.fieldList[i], '-');
            // Drops every entry from an earlier wave, and every entry of the same wave whose step is at
            // or below the input. For example,
            // "7-2.0" removes "4-1.0", "4-2.0", "7-1.0" and "7-2.0".
            if (floatArray[0] > tempF[0] || (floatArray[0] == tempF[0] && floatArray[1] >= tempF[1]))
            {
                removeString.Add(XHServerCommData.fieldList[i]);
            }
        }

        // Matches are collected first and removed afterwards, so the scan never walks a shrinking
        // list; each pass removes one occurrence per collected string.
        for (int i = 0; i < removeString.Count; i++)
        {
            for (int j = 0; j < fieldList.Count; j++)
            {
                if (XHServerCommData.fieldList[j] == removeString[i])
                {
                    XHServerCommData.fieldList.Remove(XHServerCommData.fieldList[j]);
                    break;
                }
            }
        }

    }

    /// <summary>
    /// 更新战争迷雾字段列表
    /// </summary>
    public static void UpdateField(string str)
    {
        List<string> removeString = new List<string>();
        // When str is absent, hasIndex stays false and index stays 0, so nothing is removed.
        int index = XHServerCommData.fieldList.LastIndexOf(str);
        bool hasIndex = index >= 0;
        if (!hasIndex)
        {
            index = 0;
        }
        for (int i = 0; i < XHServerCommData.fieldList.Count; i++)
        {
            if (str == XHServerCommData.fieldList[i])
            {
                index = i;
                hasIndex = true;
            }

            // Removes every entry from the start through the last occurrence of str; for "7-1.0"
            // on the initial list, that is "4-1.0", "4-2.0" and "7-1.0".
            if ((i == 0 && hasIndex) || (i != 0 && i <= index))
            {
                removeString.Add(XHServerCommData.fieldList[i]);
            }
        }

        for (int i = 0; i < removeString.Count; i++)
        {
            for (int j = 0; j < fieldList.Count; j++)
            {
                if (XHServerCommData.fieldList[j] == removeString[i])
                {
                    XHServerCommData.fieldList.Remove(XHServerCommData.fieldList[j]);
                    break;
                }
            }
        }
    }

    public static Dictionary<string, object> AddField(Dictionary<string, object> dictMesg, string field)
    {
        // Attaches a field only when its wave number, the part before '-', equals a positive guide
        // wave; int.Parse throws if that part isn't an integer.
        if (TFGuideManager.guideWave > 0 && int.Parse(XHPublicFunction.GetStrArray(field, '-')[0]) == TFGuideManager.guideWave)
        {
            // Dictionary.Add throws if the message already holds a "tiro" key; the same dictionary
            // is returned, changed in place.
            dictMesg.Add("tiro", field);
            TFGuideManager.SetGuideStep(field);
        }

        return dictMesg;
    }
}

/// <summary>
/// 英雄穿戴装备数据 
/// </summary>
public delegate void ChipEquipDelegate(List<XHHeroServerWearEquip> equipList);
