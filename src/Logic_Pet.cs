/*
 * Computes and updates pet stats. GetPetCompleteProperty starts from the pet's base properties and
 * pools buff values from equipment (Logic_PetEquip) and unlocked passive skills (Logic_PetSkill)
 * into one dictionary. It then applies the flat bonuses, followed by the percentage bonuses.
 * UpdatePetBattleEvaluate feeds that result to Whole_Pet and stores the evaluation and battle
 * power on the pet. Refining adds attribute points to one of six stats, and a level-up event
 * handler raises the pet's level and re-checks skill unlocks.
 */
using UnityEngine;
using System.Collections.Generic;
using Module_Lib;
using Module_Lib.Whole;
using ExitGames.Client.Photon;

public class Logic_Pet : LogicBase {

    private static Logic_Pet _instance;

    public static Logic_Pet Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.Find("Logic/Logic_Pet").GetComponent<Logic_Pet>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 获取宠物数量是否已达上限
    /// </summary>
    public bool CheckPetCountUpLimit() { return GameData_Pet.Instance.GetPetCount() >= GameData_Pet.Instance.GetMaxPetCount(); }

    /// <summary>
    /// 获取宠物完整属性
    /// </summary>
    public Define.Pet GetPetCompleteProperty(Define.Pet pet)
    {
        // Shared accumulator: both GetBuff calls only add into it. A buff that appears on both
        // gear and a skill therefore ends up as one summed value before either pass below reads
        // it.
        Dictionary<Define.Buff, float> propertyDict = new Dictionary<Define.Buff, float>();
        Define.Pet ret = pet.GetBaseProperty();
        Logic_PetEquip.Instance.GetBuff(pet, propertyDict);
        Logic_PetSkill.Instance.GetBuff(pet, propertyDict);
        // First pass applies flat bonuses. Integer stats are rounded up before adding, e.g. a
        // pooled +20.3 max HP adds 21, while float stats such as hit or crit add the raw value.
        // Percentage keys have no case here and are skipped.
        foreach (var item in propertyDict)
        {
            switch (item.Key)
            {
                case Define.Buff.气血上限:
                    // Mathf.Ceil rounds toward positive infinity, so a negative flat value such as
                    // -2.7 subtracts only 2.
                    ret.At_MaxHP += (int)Mathf.Ceil(item.Value);
                    break;
                case Define.Buff.移动速度:
                    //战斗中单位移动速度
                    ret.At_Speed += (int)Mathf.Ceil(item.Value);
                    break;
                case Define.Buff.物理攻击:
                    ret.At_Atk += (int)Mathf.Ceil(item.Value);
                    break;
                case Define.Buff.法术攻击:
                    ret.At_BAtk += (int)Mathf.Ceil(item.Value);
                    break;
                case Define.Buff.物理防御:
                    ret.At_Def += (int)Mathf.Ceil(item.Value);
                    break;
                case Define.Buff.法术防御:
                    ret.At_BDef += (int)Mathf.Ceil(item.Value);
                    break;
                case Define.Buff.命中:
                    // Float stats keep their fractions, so small bonuses such as 0.05 hit are not
                    // lost to rounding.
                    ret.At_Hit += item.Value;
                    break;
                case Define.Buff.法术命中:
                    ret.At_BHit += item.Value;
                    break;
                case Define.Buff.躲避:
                    ret.At_Dodge += item.Value;
                    break;
                case Define.Buff.抗打击能力:
                    ret.At_Withstand += item.Value;
                    break;
                case Define.Buff.暴击:
                    ret.At_Crit += item.Value;
                    break;
                case Define.Buff.法术暴击:
                    ret.At_BCrit += item.Value;
                    break;
                case Define.Buff.暴击伤害:
                    ret.At_CritPow += item.Value;
                    break;
                case Define.Buff.法术暴击伤害:
                    ret.At_BCritPow += item.Value;
                    break;
                case Define.Buff.流血几率:
                    ret.At_FW += item.Value;
                    break;
                case Define.Buff.流血程度:
                    ret.At_HW += item.Value;
                    break;
                case Define.Buff.对海系宠物伤害:
                    ret.OceanHurt += item.Value;
                    break;
                case Define.Buff.对土系宠物伤害:
                    ret.LandHurt += item.Value;
                    break;
                case Define.Buff.对林系宠物伤害:
                    ret.ForestHurt += item.Value;
                    break;
                case Define.Buff.对光系宠物伤害:
                    ret.LightHurt += item.Value;
                    break;
                case Define.Buff.对暗系宠物伤害:
                    ret.DarkHurt += item.Value;
                    break;
                case Define.Buff.对抗海系宠物伤害:
                    ret.OceanResist += item.Value;
                    break;
                case Define.Buff.对抗土系宠物伤害:
                    ret.LandResist += item.Value;
                    break;
                case Define.Buff.对抗林系宠物伤害:
                    ret.ForestResist += item.Value;
                    break;
                case Define.Buff.对抗光系宠物伤害:
                    ret.LightResist += item.Value;
                    break;
                case Define.Buff.对抗暗系宠物伤害:
                    ret.DarkResist += item.Value;
                    break;
            }
        }
        // The second pass runs after all flat bonuses, so percentages scale base plus flat.
        // Example: max HP 100 with +20 flat and +10% becomes (int)(120 * 1.1) = 132. A negative
        // value shrinks the stat, e.g. -0.2 multiplies by 0.8.
        foreach (var item in propertyDict)
        {
            float value = item.Value + 1;
            // A pooled value of about zero means a multiplier of 1, so the entry is skipped. Flat
            // keys also reach this switch but match no case.
            if (Tools.FloatEqual(value, 1))
                continue;
            switch (item.Key)
            {
                case Define.Buff.气血上限百分比:
                    // Integer stats are truncated after scaling, so fractions are dropped: 105 *
                    // 1.05 = 110.25 becomes 110.
                    ret.At_MaxHP = (int)(ret.At_MaxHP * value);
                    break;
                case Define.Buff.移动速度百分比:
                    ret.At_Speed = (int)(ret.At_Speed * value);
                    break;
                case Define.Buff.物理攻击百分比:
                    ret.At_Atk = (int)(ret.At_Atk * value);
                    break;
                case Define.Buff.法术攻击百分比:
                    ret.At_BAtk = (int)(ret.At_BAtk * value);
                    break;
                case Define.Buff.物理防御百分比:
                    ret.At_Def = (int)(ret.At_Def * value);
                    break;
                case Define.Buff.法术防御百分比:
                    ret.At_BDef = (int)(ret.At_BDef * value);
                    break;
                case Define.Buff.命中百分比:
                    // Float stats are multiplied directly, with no rounding.
                    ret.At_Hit = ret.At_Hit * value;
                    break;
                case Define.Buff.法术命中百分比:
                    ret.At_BHit = ret.At_BHit * value;
                    break;
                case Define.Buff.躲避百分比:
                    ret.At_Dodge = ret.At_Dodge * value;
                    break;
                case Define.Buff.抗打击能力百分比:
                    ret.At_Withstand = ret.At_Withstand * value;
                    break;
                case Define.Buff.暴击百分比:
                    ret.At_Crit = ret.At_Crit * value;
                    break;
                case Define.Buff.法术暴击百分比:
                    ret.At_BCrit = ret.At_BCrit * value;
                    break;
                case Define.Buff.暴击伤害百分比:
                    ret.At_CritPow = ret.At_CritPow * value;
                    break;
                case Define.Buff.法术暴击伤害百分比:
                    ret.At_BCritPow = ret.At_BCritPow * value;
                    break;
                case Define.Buff.流血几率百分比:
                    ret.At_FW = ret.At_FW * value;
                    break;
                case Define.Buff.流血程度百分比:
                    ret.At_HW = ret.At_HW * value;
                    break;
                case Define.Buff.对海系宠物伤害百分比:
                    ret.OceanHurt = ret.OceanHurt * value;
                    break;
                case Define.Buff.对土系宠物伤害百分比:
                    ret.LandHurt = ret.LandHurt * value;
                    break;
                case Define.Buff.对林系宠物伤害百分比:
                    ret.ForestHurt = ret.ForestHurt * value;
                    break;
                case Define.Buff.对光系宠物伤害百分比:
                    ret.LightHurt = ret.LightHurt * value;
                    break;
                case Define.Buff.对暗系宠物伤害百分比:
                    ret.DarkHurt = ret.DarkHurt * value;
                    break;
                case Define.Buff.对抗海系宠物伤害百分比:
                    ret.OceanResist = ret.OceanResist * value;
                    break;
                case Define.Buff.对抗土系宠物伤害百分比:
                    ret.LandResist = ret.LandResist * value;
                    break;
                case Define.Buff.对抗林系宠物伤害百分比:
                    ret.ForestResist = ret.ForestResist * value;
                    break;
                case Define.Buff.对抗光系宠物伤害百分比:
                    ret.LightResist = ret.LightResist * value;
                    break;
                case Define.Buff.对抗暗系宠物伤害百分比:
                    ret.DarkResist = ret.DarkResist * value;
                    break;
            }
        }
        return ret;
    }

    public void UpdatePetBattleEvaluate(Define.Pet pet) {
        // The complete stats are used only as input; the Evaluate and BattlePower results are
        // written onto the pet object passed in.
        Define.Pet completePet = GetPetCompleteProperty(pet);
        pet.Evaluate = Whole_Pet.ComputeEvaluate(completePet);
        pet.BattlePower = Whole_Pet.ComputeBattlePower(completePet);
    }

    /// <summary>
    /// 洗宠
    /// </summary>
    public void Refining(Define.Pet pet, int index, short upPoint)
    {
        // index selects which stat receives upPoint: 0 Ap_HP, 1 Ap_Speed, 2 Ap_Atk, 3 Ap_BAtk, 4
        // Ap_Def, 5 Ap_BDef. Any other index changes nothing.
        if (index == 0)
        {
            // upPoint is added as is, so a negative value takes points away.
            pet.Ap_HP += upPoint;
        }
        else if (index == 1)
        {
            pet.Ap_Speed += upPoint;
        }
        else if (index == 2)
        {
            pet.Ap_Atk += upPoint;
        }
        else if (index == 3)
        {
            pet.Ap_BAtk += upPoint;
        }
        else if (index == 4)
        {
            pet.Ap_Def += upPoint;
        }
        else if (index == 5)
        {
            pet.Ap_BDef += upPoint;
        }
    }

    void EventCall_PetUpLv(EventData eventData)
    {
        // The event carries only the pet's Id; the pet object itself comes from GameData_Pet,
        // which must hold it.
        long id = CmdTools.GetParameters<long>(eventData.Parameters, ParameterCode.Id);
        Define.Pet pet = GameData_Pet.Instance.GetPet(id);
        pet.UpLv();
        // Runs after UpLv so that any skill whose unlock level the new level reaches becomes
        // unlocked.
        Logic_PetSkill.Instance.UpdateSkillUnLock(pet);
    }

    private void Awake()
    {
        // Subscribes the level-up handler to EventCode.PetUpLv when the component wakes.
        Event.Add(EventCode.PetUpLv, EventCall_PetUpLv);
    }
}
