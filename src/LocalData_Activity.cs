/*
 * Loads the daily sign-in reward table from the JSON resource. GetDaySignPropertyDict returns the
 * 30-entry block for a given day, cycling back to the first block once every block has been used.
 */
using Module_Lib;
using System.Collections.Generic;
using UnityEngine;
using Module_Lib.Define;

public class LocalData_Activity
{
    private static LocalData_Activity _instance;

    private List<DaySignProperty> daySignPropertyList = new List<DaySignProperty>();

    public static LocalData_Activity Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LocalData_Activity();
            }
            return _instance;
        }
    }

    public void Init()
    {
        // Init must run before GetDaySignPropertyDict, which otherwise works on an empty list.
        daySignPropertyList = Tools.ToObject<List<DaySignProperty>>(Resources.Load<TextAsset>("Json/L_DaySignProperty").text);
    }

    public List<DaySignProperty> GetDaySignPropertyDict(int day)
    {
        // Example with 90 entries, which makes 3 blocks: day 75 gives 75/30 = 2, 2 % 3 = 2, so
        // entries 60 to 89; day 95 gives 3 % 3 = 0, so entries 0 to 29. The table needs at least
        // 30 entries, because Count/30 is the divisor, and entries past the last full block of 30
        // are never returned.
        int count = day / 30;
        count %= daySignPropertyList.Count / 30;
        List<DaySignProperty> list = new List<DaySignProperty>();
        for (int i = count * 30; i < count * 30 + 30; i++)
        {
            list.Add(daySignPropertyList[i]);
        }
        return list;
    }
}
