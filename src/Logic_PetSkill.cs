/*
 * Manages pet skills. CreateSkill rebuilds active or passive skills from their templates plus
 * saved data, and UpdateSkillUnLock unlocks any of the four skill slots the pet's level has
 * reached. PetSkillUpLv swaps a skill for the next SkillId, and GetBuff adds unlocked
 * passive-skill bonuses into the dictionary that Logic_Pet pools.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Module_Lib.Define;

public class Logic_PetSkill : LogicBase {

    private static Logic_PetSkill _instance;

    public static Logic_PetSkill Instance {
        get {
            if(_instance == null) {
                _instance = GameObject.Find("Logic/Logic_PetSkill").GetComponent<Logic_PetSkill>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 通过动态数据创建静态技能
    /// </summary>
    public PetActiveSkill CreateSkill(PetActiveSkill dynamicData)
    {
        if (dynamicData == null)
            return null;
        PetActiveSkill newSkill = LocalData_PetSkill.Instance.GetActiveSkill(dynamicData.SkillId).Clone();
        newSkill.FullData(dynamicData);
        return newSkill;
    }

    /// <summary>
    /// 通过动态数据创建静态技能
    /// </summary>
    public PetPassiveSkill CreateSkill(PetPassiveSkill dynamicData)
    {
        if (dynamicData == null)
            return null;
        PetPassiveSkill newSkill = LocalData_PetSkill.Instance.GetPassiveSkill(dynamicData.SkillId).Clone();
        newSkill.FullData(dynamicData);
        return newSkill;
    }

    public void UpdateSkillUnLock(Pet pet)
    {
        UpdateSkill(pet, pet.Skill_1);
        UpdateSkill(pet, pet.Skill_2);
        UpdateSkill(pet, pet.Skill_3);
        UpdateSkill(pet, pet.Skill_4);
    }

    void UpdateSkill(Pet pet, PetSkill skill)
    {
        // Unlocking is one-way: a skill is marked unlocked once Lv reaches UnlockLv, and nothing
        // here locks it again. Empty slots are skipped.
        if(skill != null && !skill.IsUnLock && pet.Lv >= skill.UnlockLv)
        {
            skill.IsUnLock = true;
        }
    }

    public void PetSkillUpLv(Pet pet, ref PetSkill skill)
    {
        // The next level is the next SkillId, e.g. id 1005 becomes 1006, and the skill is rebuilt
        // from that id's template. ref replaces the caller's variable with the new object.
        skill.SkillId += 1;
        if (skill.Type == SkillType.主动技能)
        {
            skill = CreateSkill((PetActiveSkill)skill);
        }
        else if (skill.Type == SkillType.被动技能)
        {
            skill = CreateSkill((PetPassiveSkill)skill);
        }
        pet.UpdateSkill(skill);
    }

    public short GetPetSkillMaxLv(Pet pet)
    {
        // Every pet gets the same cap of 10; the pet argument is not read.
        return 10;
    }

    /// <summary>
    /// 获取宠物的所有技能加成
    /// </summary>
    public void GetBuff(Pet pet, Dictionary<Buff, float> dict)
    {
        // Only slots 3 and 4 contribute stat bonuses, and only once they are unlocked.
        if (pet.Skill_3 != null && pet.Skill_3.IsUnLock) //被动技能1
        {
            GetPetSkillBuff(pet.Skill_3, dict);
        }
        if (pet.Skill_4 != null && pet.Skill_4.IsUnLock) //被动技能2
        {
            GetPetSkillBuff(pet.Skill_4, dict);
        }
    }

    private void GetPetSkillBuff(PetPassiveSkill skill, Dictionary<Buff, float> dict)
    {
        List<KeyFloat> list = KeyFloat.ToList(skill.Property);
        for (int i = 0; i < list.Count; i++)
        {
            Buff type = (Buff)list[i].key;
            float value = list[i].value;
            // Passive values are added as stored, without the strengthen scaling that equipment
            // gets.
            if (dict.ContainsKey(type)) { dict[type] += value; }
            else { dict.Add(type, value); }
        }
    }

}
