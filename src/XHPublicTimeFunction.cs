/*
 * Static helpers that format second counts as clock strings on NGUI labels, combine
 * day-to-millisecond parts into whole seconds, turn millisecond timestamps and delimited dates
 * into text, and round seconds up to whole days. Each method works alone and none keeps state.
 */
using System;
using UnityEngine;

public class XHPublicTimeFunction
{
    public enum XHTimeType
    {
        Hours,
        Minutes,
    }


    public XHPublicTimeFunction()
    {

    }

    /// <summary>
    /// Formats seconds as HH:MM:SS with each part zero-padded to two digits, e.g. 3725 gives
    /// 01:02:05.
    /// </summary>
    public static void UpdateHoursTime(UILabel label, int timee)
    {
        string mss = (timee % 60).ToString();
        string mmm = (timee / 60 % 60).ToString();
        string hhh = (timee / 60 / 60 % 60).ToString();
        if (timee % 60 < 10)
        {
            mss = "0" + mss;
        }
        if (timee / 60 % 60 < 10)
        {
            mmm = "0" + mmm;
        }
        if (timee / 60 / 60 % 60 < 10)
        {
            hhh = "0" + hhh;
        }

        label.text = hhh + ":" + mmm + ":" + mss;
    }

    /// <summary>
    /// Same hour and minute parts without the seconds, e.g. 3725 gives 01:02.
    /// </summary>
    public static void UpdateMinutesTime(UILabel label, int timee)
    {
        string mmm = (timee / 60 % 60).ToString();
        string hhh = (timee / 60 / 60 % 60).ToString();
        if (timee / 60 % 60 < 10)
        {
            mmm = "0" + mmm;
        }
        if (timee / 60 / 60 % 60 < 10)
        {
            hhh = "0" + hhh;
        }

        label.text = hhh + ":" + mmm;
    }

    /// <summary>
    /// Minutes and seconds only, with hours dropped, e.g. 3725 gives 02:05.
    /// </summary>
    public static void UpdateSecondsTime(UILabel label, int timee)
    {
        string mss = (timee % 60).ToString();
        string mmm = (timee / 60 % 60).ToString();
        if (timee % 60 < 10)
        {
            mss = "0" + mss;
        }
        if (timee / 60 % 60 < 10)
        {
            mmm = "0" + mmm;
        }

        label.text = mmm + ":" + mss;
    }

    public static int ReturnSecondsSpan(int days, int hours, int minutes, int seconds, int milliseconds)
    {
        // All parts are combined into one span, and whole days are counted as hours.
        TimeSpan endTime = new TimeSpan(days, hours, minutes, seconds, milliseconds);
        // Milliseconds count only when they carry over into seconds through TimeSpan, e.g. (1, 2,
        // 3, 4, 1500) is 26 hours, 3 minutes and 5 seconds, giving 93600 + 180 + 5 = 93785.
        int Hours = endTime.Days * 24 + endTime.Hours;
        int Minutes = endTime.Minutes;
        int Seconds = endTime.Seconds;//剩余的秒数      
        int TotalSeconds = Hours * 60 * 60 + Minutes * 60 + Seconds;//总的秒数     
        return TotalSeconds;
    }

    public static string TimeStampConv(string TimeStamp)
    {
        // The epoch is converted to local time and the stamp is read as milliseconds: appending
        // four zeros multiplies it by 10,000 to give 100-nanosecond ticks, so "1000" adds one
        // second. A non-numeric stamp makes long.Parse throw.
        DateTime dt = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        long lTime = long.Parse(TimeStamp + "0000");
        TimeSpan toNow = new TimeSpan(lTime);

        return dt.Add(toNow).ToString("yyyy-MM-dd-HH-mm-ss");
    }

    public static string YearDesc(string str, char ch)
    {
        string[] arr = XHPublicFunction.GetStrArray(str, ch);

        // str needs at least three parts separated by ch; they are joined with the year, month and
        // day characters, e.g. parts a, b, c give a年b月c日.
        str = arr[0] + "年" + arr[1] + "月" + arr[2] + "日";

        return str;
    }

    /// <summary>
    /// 秒转化成天
    /// </summary>
    /// <param name="times">秒单位</param>
    /// <returns>天</returns>
    public static int SecondConverDay(int times)
    {
        // 0 seconds, and any count under one hour, gives 0 days, because the hours are truncated
        // to 0 before the check.
        times = times / 60 / 60;
        int day = 0;
        // Hours are truncated first; a part day counts as a whole one, e.g. 23 hours gives 1,
        // 24 hours gives 1 and 25 hours gives 2.
        if (times % 24 == 0)
        {
            day = times / 24;
        }
        else
        {
            day = times / 24 + 1;
        }
        return day;
    }
}
