/*
 * Loads pet active skills, passive skills and the skill level-up gold table from bundled JSON into
 * dictionaries, then serves lookups by id or level. Init must run once before use, since a second
 * call would throw on the duplicate keys given to Dictionary.Add.
 */
using Module_Lib;
using Module_Lib.Define;
using System.Collections.Generic;
using UnityEngine;

public class LocalData_PetSkill
{
    private static LocalData_PetSkill _instance;
    private Dictionary<int, PetActiveSkill> activeSkillDict = new Dictionary<int, PetActiveSkill>();
    private Dictionary<int, PetPassiveSkill> passiveSkillDict = new Dictionary<int, PetPassiveSkill>();
    private Dictionary<short, int> petSkillUpLvGoldDict = new Dictionary<short, int>();

    public LocalData_PetSkill()
    {
    }

    public static LocalData_PetSkill Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LocalData_PetSkill();
            }
            return _instance;
        }
    }

    public void Init()
    {
        List<PetActiveSkill> activeSkillList = Tools.ToObject<List<PetActiveSkill>>(Resources.Load<TextAsset>("Json/L_PetActiveSkill").text);
        for (int i = 0; i < activeSkillList.Count; i++)
        {
            // SkillId must be unique within each skill table; active and passive ids live in
            // separate dictionaries, so the same id may appear in both.
            activeSkillDict.Add(activeSkillList[i].SkillId, activeSkillList[i]);
        }
        List<PetPassiveSkill> passiveSkillList = Tools.ToObject<List<PetPassiveSkill>>(Resources.Load<TextAsset>("Json/L_PetPassiveSkill").text);
        for (int j = 0; j < passiveSkillList.Count; j++)
        {
            passiveSkillDict.Add(passiveSkillList[j].SkillId, passiveSkillList[j]);
        }
        List<KeyValue> upLvGoldList = Tools.ToObject<List<KeyValue>>(Resources.Load<TextAsset>("Json/L_PetSkillUpLvGold").text);
        for (int k = 0; k < upLvGoldList.Count; k++)
        {
            // Table keys are narrowed to short, so a key above 32767 in the file
            // would wrap.
            petSkillUpLvGoldDict.Add((short)upLvGoldList[k].key, upLvGoldList[k].value);
        }
    }

    public PetActiveSkill GetActiveSkill(int skillId)
    {
        // Throws KeyNotFoundException for an unknown id, as GetPassiveSkill does.
        return activeSkillDict[skillId];
    }

    public PetPassiveSkill GetPassiveSkill(int skillId)
    {
        return passiveSkillDict[skillId];
    }

    public int GetPetSkillUpLvGold(short lv)
    {
        if (petSkillUpLvGoldDict.ContainsKey(lv))
        {
            return petSkillUpLvGoldDict[lv];
        }
        // Levels missing from the table cost zero gold.
        return 0;
    }
}
