/*
 * Loads the pet tables from bundled JSON resources into lookup dictionaries, then answers
 * read-only queries about pet races, departments, level-up and decompose tables, names, terrain
 * and aptitude grading. Init must run before any getter, and only once, because every table goes
 * in through Dictionary.Add, which throws on a key already present. Lookups by race index the
 * dictionary directly and throw for an unknown race, while the level and department lookups return
 * null or zero instead. Aptitude colours and labels come from one shared set of thresholds, and
 * the colours are fetched from LocalData_Item.
 */
using Module_Lib;
using Module_Lib.Define;
using System.Collections.Generic;
using UnityEngine;

public class LocalData_Pet
{
    private static LocalData_Pet _instance;
    /// <summary>
    /// Cached result of GetAllPetCount; zero means it has not been counted yet.
    /// </summary>
    private int allPetCount;
    private Dictionary<int, PetProperty> petPropertyDict = new Dictionary<int, PetProperty>();
    /// <summary>
    /// Holds the same PetProperty objects as petPropertyDict, grouped by department in table order.
    /// </summary>
    private Dictionary<PetDepartment, List<PetProperty>> petPropertyDict_Department = new Dictionary<PetDepartment, List<PetProperty>>();
    /// <summary>
    /// Keyed by row position, not by a value in the file: the first row is level 1.
    /// </summary>
    private Dictionary<short, KeyValue> petUpLvDict = new Dictionary<short, KeyValue>();
    private Dictionary<short, long> petDecomposeCompensateDict = new Dictionary<short, long>();

    public LocalData_Pet()
    {
    }

    public static LocalData_Pet Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LocalData_Pet();
            }
            return _instance;
        }
    }

    public void Init()
    {
        List<PetProperty> petPropertyList = Tools.ToObject<List<PetProperty>>(Resources.Load<TextAsset>("Json/L_PetProperty").text);
        for (int i = 0; i < petPropertyList.Count; i++)
        {
            PetProperty item = petPropertyList[i];
            // Race must be unique across the table, since Add throws on a repeated race.
            petPropertyDict.Add(item.Race, item);
            if (!petPropertyDict_Department.ContainsKey(item.Department))
            {
                petPropertyDict_Department.Add(item.Department, new List<PetProperty>());
            }
            petPropertyDict_Department[item.Department].Add(item);
        }
        List<KeyValue> upLvList = Tools.ToObject<List<KeyValue>>(Resources.Load<TextAsset>("Json/L_PetUpLv").text);
        for (int j = 0; j < upLvList.Count; j++)
        {
            // Row j becomes level j + 1, so the third row (j = 2) is level 3; the file must list
            // levels in order with none skipped.
            petUpLvDict.Add((short)(j + 1), upLvList[j]);
        }
        List<KeyValue> decomposeCompensateList = Tools.ToObject<List<KeyValue>>(Resources.Load<TextAsset>("Json/L_PetDecomposeCompensate").text);
        for (int k = 0; k < decomposeCompensateList.Count; k++)
        {
            // Unlike the level-up table, the key here comes from the file itself and is narrowed
            // to short.
            short key = (short)decomposeCompensateList[k].key;
            long value = decomposeCompensateList[k].value;
            petDecomposeCompensateDict.Add(key, value);
        }
    }

    public PetProperty GetPetProperty(int race)
    {
        return petPropertyDict[race];
    }

    public List<PetProperty> GetPetProperty(PetDepartment petDepartment)
    {
        if (petPropertyDict_Department.ContainsKey(petDepartment))
        {
            return petPropertyDict_Department[petDepartment];
        }
        // Returns null, not an empty list, when no race belongs to the department.
        return null;
    }

    public KeyValue GetPetUpLvInfo(short lv)
    {
        if (petUpLvDict.ContainsKey(lv))
        {
            return petUpLvDict[lv];
        }
        return null;
    }

    public long GetPetDecomposeCompensate(short lv)
    {
        if (petDecomposeCompensateDict.ContainsKey(lv))
        {
            return petDecomposeCompensateDict[lv];
        }
        // Levels absent from the table yield zero compensation.
        return 0L;
    }

    public string GetPetDepartmentDesc(PetDepartment type)
    {
        switch (type)
        {
            case PetDepartment.OCEAN:
                return "海洋";
            case PetDepartment.EARTH:
                return "大地";
            case PetDepartment.FOREST:
                return "森林";
            case PetDepartment.LIGHT:
                return "光明";
            case PetDepartment.DARK:
                return "黑暗";
            // Any value outside the five listed departments falls back to the same placeholder
            // label.
            default:
                return "无";
        }
    }

    public string GetPetDepartmentDesc(int race)
    {
        // Throws for an unknown race, like GetPetProperty(int).
        return GetPetDepartmentDesc(petPropertyDict[race].Department);
    }

    public string GetPetName(int race, byte phases)
    {
        PetProperty petProperty = petPropertyDict[race];
        // Phases 1 to 5 select RaceName1 to RaceName5; any other value yields the placeholder
        // label.
        switch (phases)
        {
            case 1:
                return petProperty.RaceName1;
            case 2:
                return petProperty.RaceName2;
            case 3:
                return petProperty.RaceName3;
            case 4:
                return petProperty.RaceName4;
            case 5:
                return petProperty.RaceName5;
            default:
                return "无";
        }
    }

    /// <summary>
    /// Returns the six per-race caps in a fixed order: HP, Speed, Atk, BAtk, Def, BDef; callers
    /// that read the list by position depend on this order.
    /// </summary>
    public List<short> GetPetApUpLimit(int race)
    {
        PetProperty petProperty = petPropertyDict[race];
        List<short> list = new List<short>();
        list.Add(petProperty.UpAp_HP);
        list.Add(petProperty.UpAp_Speed);
        list.Add(petProperty.UpAp_Atk);
        list.Add(petProperty.UpAp_BAtk);
        list.Add(petProperty.UpAp_Def);
        list.Add(petProperty.UpAp_BDef);
        return list;
    }

    /// <summary>
    /// Maps an aptitude to quality bands 0 to 5 using upper bounds 65, 105, 145, 185 and 225; for
    /// example 150 fails the first three tests and passes ap &lt; 185, giving band 3.
    /// GetPetAptitudeColor and GetPetAptitudeDesc repeat these bounds and must be changed along
    /// with this method.
    /// </summary>
    public string GetPetAptitudeColorH(short ap)
    {
        if (ap < 65)
        {
            return LocalData_Item.Instance.GetQualityColorH(0);
        }
        if (ap < 105)
        {
            return LocalData_Item.Instance.GetQualityColorH(1);
        }
        if (ap < 145)
        {
            return LocalData_Item.Instance.GetQualityColorH(2);
        }
        if (ap < 185)
        {
            return LocalData_Item.Instance.GetQualityColorH(3);
        }
        if (ap < 225)
        {
            return LocalData_Item.Instance.GetQualityColorH(4);
        }
        return LocalData_Item.Instance.GetQualityColorH(5);
    }

    /// <summary>
    /// Same bands as GetPetAptitudeColorH, returning a Color instead of the string form.
    /// </summary>
    public Color GetPetAptitudeColor(short ap)
    {
        if (ap < 65)
        {
            return LocalData_Item.Instance.GetQualityColor(0);
        }
        if (ap < 105)
        {
            return LocalData_Item.Instance.GetQualityColor(1);
        }
        if (ap < 145)
        {
            return LocalData_Item.Instance.GetQualityColor(2);
        }
        if (ap < 185)
        {
            return LocalData_Item.Instance.GetQualityColor(3);
        }
        if (ap < 225)
        {
            return LocalData_Item.Instance.GetQualityColor(4);
        }
        return LocalData_Item.Instance.GetQualityColor(5);
    }

    /// <summary>
    /// Same bands again, as text labels; an aptitude of 225 or more gets the top label.
    /// </summary>
    public string GetPetAptitudeDesc(short ap)
    {
        if (ap < 65)
        {
            return "垃圾";
        }
        if (ap < 105)
        {
            return "普通";
        }
        if (ap < 145)
        {
            return "良好";
        }
        if (ap < 185)
        {
            return "优秀";
        }
        if (ap < 225)
        {
            return "稀有";
        }
        return "极品";
    }

    public PetTerrain GetPetTerrain(Pet pet)
    {
        // Throws for an unknown race.
        PetProperty petProperty = petPropertyDict[pet.Race];
        if (pet.Phases == 1)
        {
            return petProperty.Terrain_1;
        }
        if (pet.Phases == 2)
        {
            return petProperty.Terrain_2;
        }
        if (pet.Phases == 3)
        {
            return petProperty.Terrain_3;
        }
        if (pet.Phases == 4)
        {
            return petProperty.Terrain_4;
        }
        if (pet.Phases == 5)
        {
            return petProperty.Terrain_5;
        }
        // Phases outside 1 to 5 fall back to SKY rather than throwing.
        return PetTerrain.SKY;
    }

    public int GetAllPetCount()
    {
        // Counts on the first call and reuses the result afterwards; if no race qualifies, the
        // count stays zero and the scan repeats on every call.
        if (allPetCount == 0)
        {
            foreach (var item in petPropertyDict)
            {
                // Only races below 200000 are counted.
                if (item.Value.Race < 200000)
                {
                    allPetCount++;
                }
            }
        }
        return allPetCount;
    }
}
