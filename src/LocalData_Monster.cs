/*
 * Loads monster definitions from Resources Json/L_Monster as Pet objects, fills each one's
 * Evaluate with Whole_Pet.ComputeEvaluate, and indexes them by id for GetMonster; Init must run
 * first.
 */
using Module_Lib;
using Module_Lib.Define;
using System.Collections.Generic;
using UnityEngine;
using Module_Lib.Whole;

// 本地数据_怪物
public class LocalData_Monster
{
    // 实例
    private static LocalData_Monster _instance;

    // 字典：怪物Id
    private Dictionary<int, Pet> monsterDict = new Dictionary<int, Pet>();

    /// <summary>
    /// 实例
    /// </summary>
    public static LocalData_Monster Instance
    {
        get
        {
            if (_instance == null)
                _instance = new LocalData_Monster();
            return _instance;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        List<Pet> monsters = Tools.ToObject<List<Pet>>(Resources.Load<TextAsset>("Json/L_Monster").text);
        for (int i = 0; i < monsters.Count; i++)
        {
            // Evaluate is computed once at load, so every stored monster already carries it.
            monsters[i].Evaluate = Whole_Pet.ComputeEvaluate(monsters[i]);
            // Id is cast to int for the key; a repeated id makes Add throw.
            monsterDict.Add((int)monsters[i].Id, monsters[i]);
        }
    }

    /// <summary>
    /// 获取怪物
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public Pet GetMonster(int id)
    {
        // Throws KeyNotFoundException for an unknown id.
        return monsterDict[id];
    }
}
