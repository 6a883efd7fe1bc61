/*
 * Holds player-side static data: the experience needed per level and a naming table, both loaded
 * from JSON by Init, plus fixed character and job labels. Init must run before GetPlayerUpLvExp or
 * the naming methods; the experience table goes in through Dictionary.Add, so a second Init throws
 * on repeated levels. Names are drawn from a prefix and a suffix picked at random and
 * independently of each other.
 */
using Module_Lib;
using Module_Lib.Define;
using System.Collections.Generic;
using UnityEngine;

public class LocalData_Player
{
    private static LocalData_Player _instance;
    private Dictionary<short, int> playerUpLvExpDict = new Dictionary<short, int>();
    /// <summary>
    /// Init replaces this list wholesale, so the empty list only lasts until loading.
    /// </summary>
    private List<Naming> namingList = new List<Naming>();

    public LocalData_Player()
    {
    }

    public static LocalData_Player Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LocalData_Player();
            }
            return _instance;
        }
    }

    public void Init()
    {
        List<KeyValue> list = Tools.ToObject<List<KeyValue>>(Resources.Load<TextAsset>("Json/L_PlayerUpLvExp").text);
        for (int i = 0; i < list.Count; i++)
        {
            // Levels are narrowed from the file's int key to short.
            playerUpLvExpDict.Add((short)list[i].key, list[i].value);
        }
        namingList = Tools.ToObject<List<Naming>>(Resources.Load<TextAsset>("Json/L_Naming").text);
    }

    /// <summary>
    /// Indices 0 to 7 give a fixed name and sex with an empty info string; any other index sets all
    /// three outputs to the placeholder label, so every out parameter is assigned on every path.
    /// </summary>
    public void GetCharacterInfo(int index, out string playerName, out string playerSex, out string info)
    {
        switch (index)
        {
            case 0:
                playerName = "贝斯";
                playerSex = "男";
                info = string.Empty;
                break;
            case 1:
                playerName = "索贝尔";
                playerSex = "男";
                info = string.Empty;
                break;
            case 2:
                playerName = "布塔";
                playerSex = "男";
                info = string.Empty;
                break;
            case 3:
                playerName = "托尔尼";
                playerSex = "男";
                info = string.Empty;
                break;
            case 4:
                playerName = "瑞斯";
                playerSex = "女";
                info = string.Empty;
                break;
            case 5:
                playerName = "伊卡西斯";
                playerSex = "女";
                info = string.Empty;
                break;
            case 6:
                playerName = "塞勒·莱亚";
                playerSex = "女";
                info = string.Empty;
                break;
            case 7:
                playerName = "吉米";
                playerSex = "女";
                info = string.Empty;
                break;
            default:
                playerName = "无";
                playerSex = "无";
                info = "无";
                break;
        }
    }

    public string GetJobName(JobType jobType)
    {
        switch (jobType)
        {
            case JobType.JUNIOR_TRAINER:
                return "初级训练师";
            case JobType.MEDIUM_TRAINER:
                return "中级训练师";
            case JobType.SENIOR_TRAINER:
                return "高级训练师";
            case JobType.RETIRED_TRAINER:
                return "资深训练师";
            case JobType.DREAM_TRAINER:
                return "梦幻训练师";
            // Job types outside the five listed ones map to the placeholder label.
            default:
                return "无";
        }
    }

    public int GetPlayerUpLvExp(short lv)
    {
        // Throws for a level not in the table instead of returning zero.
        return playerUpLvExpDict[lv];
    }

    public string GetNamingPrefix()
    {
        // The int overload of Random.Range excludes its upper bound, so the index lies in 0 to
        // Count - 1; the naming table must be non-empty or the indexing throws.
        int index = Random.Range(0, namingList.Count);
        return namingList[index].Prefix;
    }

    public string GetNamingSuffix()
    {
        // Drawn separately from the prefix, so a prefix and a suffix may come from different rows.
        int index = Random.Range(0, namingList.Count);
        return namingList[index].Suffix;
    }
}
