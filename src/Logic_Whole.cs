/*
 * Formats a player's online status as a colored rich-text label: either online, or how long ago
 * the player went offline.
 */
using UnityEngine;
using System;
using Module_Lib;

public class Logic_Whole : LogicBase {

    private static Logic_Whole _instance;

    public static Logic_Whole Instance {
        get {
            if(_instance == null) {
                _instance = GameObject.Find("Logic/Logic_Whole").GetComponent<Logic_Whole>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 获取用户在线状态
    /// </summary>
    /// <param name="onlineTime"></param>
    /// <param name="offlineTime"></param>
    public string GetPlayerOnlineState(DateTime onlineTime, DateTime offlineTime)
    {
        // A login time later than the last logout time means the player is still online.
        if (onlineTime > offlineTime)
        {
            return "<color=#0f0>在线</color>";
        }
        else
        {
            // Elapsed time is measured against server time, not the device clock. It is shown in
            // the largest unit with at least 1 whole step, truncated: 26 hours gives 1 day, 90
            // minutes gives 1 hour, and under a minute gives seconds.
            TimeSpan timeSpan = TimeMgr.Instance.ServerTime - offlineTime;
            if (timeSpan.TotalDays >= 1)
            {                        
                // Anything 90 days or older shows a fixed 90-day label.
                if (timeSpan.TotalDays >= 90)
                {
                    return "<color=#d2d2d2>90天前</color>";
                }
                else
                {
                    return "<color=#d2d2d2>" + (int)timeSpan.TotalDays + "天前</color>";
                }
            }
            else if (timeSpan.TotalHours >= 1)
            {
                return "<color=#d2d2d2>" + (int)timeSpan.TotalHours + "小时前</color>";
            }
            else if (timeSpan.TotalMinutes >= 1)
            {
                return "<color=#d2d2d2>" + (int)timeSpan.TotalMinutes + "分钟前</color>";
            }
            else
            {
                return "<color=#d2d2d2>" + (int)timeSpan.TotalSeconds + "秒前</color>";
            }
        }
    }
}
