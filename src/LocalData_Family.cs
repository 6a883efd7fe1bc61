/*
 * Loads the family level table from the JSON resource into a dictionary keyed by level, which the
 * member cap and upgrade experience lookups read. It also maps a family level to an icon tier and
 * a family position to its display text.
 */
using Module_Lib;
using Module_Lib.Define;
using System.Collections.Generic;
using UnityEngine;

public class LocalData_Family
{    
    private static LocalData_Family _instance;

    private Dictionary<short, FamilyProperty> familyPropertyDict = new Dictionary<short, FamilyProperty>();

    public static LocalData_Family Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LocalData_Family();
            }
            return _instance;
        }
    }

    public void Init()
    {
        List<FamilyProperty> list = Tools.ToObject<List<FamilyProperty>>(
            Resources.Load<TextAsset>("Json/L_FamilyProperty").text);

        for (int i = 0; i < list.Count; i++)
        {
            // Add throws on a repeated lv, so each level may appear only once in the file.
            familyPropertyDict.Add(list[i].lv, list[i]);
        }
    }

    public int GetIcon(short familyLv)
    {
		// Returns the highest threshold reached: level 30 gives 25, level 10 gives 8, and level 2
		// gives 1.
		if (familyLv >= 25)
		{
			return 25;
		}
		else if (familyLv >= 15)
		{
			return 15;
		}
		else if (familyLv >= 8)
		{
			return 8;
		}
		else if (familyLv >= 3)
		{
			return 3;
		}
		return 1;
    }

    public short GetMaxMemberCount(short lv)
    {
        // The indexer throws for a level missing from the table, and Init must have run first.
        return familyPropertyDict[lv].maxMember;
    }

    public long GetUpLvExp(short lv)
    {
        return familyPropertyDict[lv].upLvExp;
    }

    /// <summary>
    /// Members, vice chiefs and chiefs each get their own label, and any other value gets "无".
    /// </summary>
    public string GetPositionDesc(FamilyPosition familyPosition)
    {
        switch (familyPosition)
        {
            case FamilyPosition.Member:
                return "普通成员";
            case FamilyPosition.ViceChief:
                return "副族长";
            case FamilyPosition.Chief:
                return "族长";
        }
        return "无";
    }
}
