/*
 * Loads three tables from Resources in Init: exploration stages by checkpoint, pub house
 * properties by player level and world boss properties by boss type. Three getters read these
 * dictionaries, and each returns null for a missing key, so callers must check the result.
 */
using System.Collections.Generic;
using Module_Lib.Define;
using UnityEngine;
using Module_Lib;

// 本地数据_PVE
public class LocalData_PVE
{
    // 实例
    private static LocalData_PVE _instance;
    // 字典：探险关卡
    private Dictionary<int, Explore> exploreDict = new Dictionary<int, Explore>();
    // 字典：公共屋属性
    private Dictionary<short, PubHouseProperty> pubHousePropertyDict = new Dictionary<short, PubHouseProperty>();
    // 字典：世界BOSS属性
    private Dictionary<WorldBossType, WorldBossProperty> worldBossProperty = new Dictionary<WorldBossType, WorldBossProperty>();

    /// <summary>
    /// 实例
    /// </summary>
    public static LocalData_PVE Instance
    {
        get
        {
            if (_instance == null)
                _instance = new LocalData_PVE();
            return _instance;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // A missing asset, a repeated key, or a second Init call on the same instance makes
        // loading throw.
        List<Explore> explores = Tools.ToObject<List<Explore>>(Resources.Load<TextAsset>("Json/L_Explore").text);
        for (int i = 0; i < explores.Count; i++)
        {
            // Stages are keyed by checkpoint, so each checkpoint may appear only once
            // in the JSON.
            exploreDict.Add(explores[i].Checkpoint, explores[i]);
        }
        List<PubHouseProperty> pubHouseProperties = Tools.ToObject<List<PubHouseProperty>>(Resources.Load<TextAsset>("Json/L_PubHouseProperty").text);
        for (int i = 0; i < pubHouseProperties.Count; i++)
        {
            // Keyed by player level, so each level may appear once in the table.
            pubHousePropertyDict.Add(pubHouseProperties[i].PlayerLv, pubHouseProperties[i]);
        }
        List<WorldBossProperty> worldBossPropertys = Tools.ToObject<List<WorldBossProperty>>(Resources.Load<TextAsset>("Json/L_WorldBossProperty").text);
        for (int i = 0; i < worldBossPropertys.Count; i++)
        {
            // One row per WorldBossType; a repeated type makes Add throw.
            worldBossProperty.Add(worldBossPropertys[i].Type, worldBossPropertys[i]);
        }
    }

    /// <summary>
    /// 获取探险关卡
    /// </summary>
    /// <param name="checkpoint">关卡</param>
    /// <returns></returns>
    public Explore GetExplore(int checkpoint)
    {
        // Checking ContainsKey before the indexer turns an unknown checkpoint into null instead of
        // a KeyNotFoundException.
        if (exploreDict.ContainsKey(checkpoint))
            return exploreDict[checkpoint];
        return null;
    }

    /// <summary>
    /// 获取公共屋属性
    /// </summary>
    /// <param name="lv">玩家等级</param>
    /// <returns></returns>
    public PubHouseProperty GetPubHouseProperty(short lv)
    {
        // A player level with no row returns null.
        if (pubHousePropertyDict.ContainsKey(lv))
            return pubHousePropertyDict[lv];
        return null;
    }

    /// <summary>
    /// 获取世界BOSS属性
    /// </summary>
    /// <param name="type">类型</param>
    /// <returns></returns>
    public WorldBossProperty GetWorldBossProperty(WorldBossType type)
    {
        // A boss type with no row returns null.
        if (worldBossProperty.ContainsKey(type))
            return worldBossProperty[type];
        return null;
    }
}
