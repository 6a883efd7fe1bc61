/*
 * Builds pet equipment objects and totals their stat bonuses. CreatePetEquip takes the item
 * template for the stored ItemId, fills it with the saved per-instance data and converts it to a
 * PetEquip. GetBuff walks the pet's six equipment slots. For each filled slot it adds that piece's
 * bonuses, scaled by its strengthen level, into the caller's dictionary, which Logic_Pet then
 * turns into stats.
 */
using UnityEngine;
using System.Collections.Generic;
using Module_Lib;

public class Logic_PetEquip : LogicBase {

    private static Logic_PetEquip _instance;

    public static Logic_PetEquip Instance {
        get {
            if(_instance == null) {
                _instance = GameObject.Find("Logic/Logic_PetEquip").GetComponent<Logic_PetEquip>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 通过动态数据创建静态装备
    /// </summary>
    /// <param name="dynamicData">宠物装备的动态数据</param>
    public Define.PetEquip CreatePetEquip(Define.PetEquip dynamicData)
    {
        if (dynamicData == null)
            return null;
        Define.Item newItem = LocalData_Item.Instance.GetItem(dynamicData.ItemId).Clone();
        newItem.FullData(dynamicData);
        return newItem.ConvertPetEquip();
    }

    /// <summary>
    /// 获取宠物的所有装备加成
    /// </summary>
    public void GetBuff(Define.Pet pet, Dictionary<Define.Buff, float> dict)
    {
        if (pet.Ring != null) //戒指
        {
            GetEquipBuff(pet.Ring, dict);
        }

        if (pet.Necklace != null) //项链
        {
            GetEquipBuff(pet.Necklace, dict);
        }

        if (pet.Talisman != null) //护符
        {
            GetEquipBuff(pet.Talisman, dict);
        }

        if (pet.Earrings != null) //耳环
        {
            GetEquipBuff(pet.Earrings, dict);
        }

        if (pet.MagicBead != null) //魔珠
        {
            GetEquipBuff(pet.MagicBead, dict);
        }

        if (pet.Alchemy != null) //炼金秘药
        {
            GetEquipBuff(pet.Alchemy, dict);
        }
    }

    private void GetEquipBuff(Define.PetEquip equip, Dictionary<Define.Buff, float> dict)
    {
        // The strengthen multiplier starts at 1 and gains the table's up value for this equip type
        // and strengthen level; with no table row the bonuses stay unscaled. Example: up 0.2 turns
        // a stored +10 into +12.
        float rate = 1;
        Define.EquipStrengthenProperty equipStrenProperty = LocalData_Item.Instance.GetEquipStrengthenProperty((Define.EquipType)equip.SubType, equip.Strengthen);
        if (equipStrenProperty != null)
        {
            rate += equipStrenProperty.up;
        }
        List<Define.KeyFloat> list = Define.KeyFloat.ToList(equip.StaticPar_1);
        for (int i = 0; i < list.Count; i++)
        {
            Define.Buff type = (Define.Buff)list[i].key;
            float value = list[i].value * rate;
            // Adds to any value already pooled for the buff, so equal bonuses from several slots
            // stack.
            if (dict.ContainsKey(type)) { dict[type] += value; }
            else { dict.Add(type, value); }
        }
    }

}
