/*
 * Loads VIP properties from JSON keyed by their lv field and returns them by level, with null for
 * any level not in the table; Init must run once before lookups.
 */
using Module_Lib;
using Module_Lib.Define;
using System.Collections.Generic;
using UnityEngine;

public class LocalData_Vip
{
    private static LocalData_Vip _instance;
    private Dictionary<short, VipProperty> vipPropertyDict = new Dictionary<short, VipProperty>();

    public LocalData_Vip()
    {
    }

    public static LocalData_Vip Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LocalData_Vip();
            }
            return _instance;
        }
    }

    public void Init()
    {
        List<VipProperty> list = Tools.ToObject<List<VipProperty>>(Resources.Load<TextAsset>("Json/L_VipProperty").text);
        for (int i = 0; i < list.Count; i++)
        {
            // A repeated lv in the file throws on Add.
            vipPropertyDict.Add(list[i].lv, list[i]);
        }
    }

    public VipProperty GetVipProperty(short lv)
    {
        if (vipPropertyDict.ContainsKey(lv))
        {
            return vipPropertyDict[lv];
        }
        return null;
    }
}
