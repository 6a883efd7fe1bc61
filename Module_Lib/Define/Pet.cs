/*
 * Describes a pet with its growth points, attribute values, four skill slots and six equipment
 * slots, along with the skill and equipment types, the collection of races and the recorded battle
 * result. Pet maps each EquipType to one of its equipment fields through GetEquip and SetEquip,
 * and Equip takes the slot from the item's SubType. A Pet built from a Simple_Pet fills only the
 * summary fields. BattleResult stores the fighters as Simple_Pet lists and each round's operations
 * in order.
 */
using System;
using System.Collections.Generic;
using Module_Lib.Simple;

namespace Module_Lib.Define {
    public class Pet {
        public long Id;
        public int Race;
        public string Name;
        /// <summary>
        /// A new Pet starts with Phases 1, Lv 1 and MaxAP 100. The Simple_Pet constructor
        /// overwrites Phases, Lv and AP but keeps MaxAP at 100.
        /// </summary>
        public byte Phases = 1;
        public short Lv = 1;
        public byte Gender;
        public PetDepartment Department;
        public PetEvaluate Evaluate;
        public int BattlePower;

        public short Ap_HP;
        public short Ap_Speed;
        public short Ap_Atk;
        public short Ap_BAtk;
        public short Ap_Def;
        public short Ap_BDef;

        public long At_HP;
        public long At_MaxHP;
        public int At_Speed;
        public int At_Atk;
        public int At_BAtk;
        public int At_Def;
        public int At_BDef;
        public float At_Hit;
        public float At_BHit;
        public float At_Dodge;
        public float At_Withstand;
        public float At_Crit;
        public float At_BCrit;
        public float At_CritPow;
        public float At_BCritPow;
        public float At_FW;
        public float At_HW;
        public float OceanHurt;
        public float LandHurt;
        public float ForestHurt;
        public float LightHurt;
        public float DarkHurt;
        public float OceanResist;
        public float LandResist;
        public float ForestResist;
        public float LightResist;
        public float DarkResist;

        public short AP;
        public short MaxAP = 100;

        public PetActiveSkill Skill_1;
        public PetActiveSkill Skill_2;
        public PetPassiveSkill Skill_3;
        public PetPassiveSkill Skill_4;

        public PetEquip Ring;
        public PetEquip Necklace;
        public PetEquip Talisman;
        public PetEquip Earrings;
        public PetEquip MagicBead;
        public PetEquip Alchemy;

        public Pet() { }

        /// <summary>A battle copy of a pet from the fighters' summary.</summary>
        public Pet(Simple_Pet simplePet) {
            // Name, skills, equipment and every At_ field except At_HP and At_MaxHP keep their
            // defaults, so this copy has no skills or equipment.
            Id = simplePet.Id;
            Race = simplePet.Race;
            Phases = simplePet.Phases;
            Lv = simplePet.Lv;
            Department = simplePet.Department;
            Evaluate = simplePet.Evaluate;
            At_HP = simplePet.At_HP;
            At_MaxHP = simplePet.At_MaxHP;
            AP = simplePet.AP;
        }

        /// <summary>
        /// A shallow copy: the skill and equipment objects stay shared. Changing a skill's fields
        /// through the copy changes it on the original too, while assigning a new object to a slot
        /// does not.
        /// </summary>
        public Pet Clone() { return (Pet)MemberwiseClone(); }

        /// <summary>The stored attributes without equipment and skill bonuses.</summary>
        public Pet GetBaseProperty() { return Clone(); }

        public void UpLv() { Lv++; }

        public void UpdateSkill(PetSkill skill) {
            // Slots are tried in order 1 to 4 by Id, and the first match is replaced. A skill that
            // matches slot 1 or 2 must be a PetActiveSkill, and one that matches slot 3 or 4 a
            // PetPassiveSkill, or the cast throws InvalidCastException. If nothing matches, the
            // pet is unchanged.
            if (Skill_1 != null && Skill_1.Id == skill.Id) Skill_1 = (PetActiveSkill)skill;
            else if (Skill_2 != null && Skill_2.Id == skill.Id) Skill_2 = (PetActiveSkill)skill;
            else if (Skill_3 != null && Skill_3.Id == skill.Id) Skill_3 = (PetPassiveSkill)skill;
            else if (Skill_4 != null && Skill_4.Id == skill.Id) Skill_4 = (PetPassiveSkill)skill;
        }

        // The six equipment slots, in the order of EquipType.
        public PetEquip GetEquip(EquipType type) {
            // Example: EquipType.Head (1) returns Ring and Shoes (4) returns Earrings; a value
            // outside 1 to 6 returns null.
            switch (type) {
                case EquipType.Head: return Ring;
                case EquipType.Clothes: return Necklace;
                case EquipType.Glove: return Talisman;
                case EquipType.Shoes: return Earrings;
                case EquipType.MagicWeapon: return MagicBead;
                case EquipType.Alchemy: return Alchemy;
            }
            return null;
        }

        private void SetEquip(EquipType type, PetEquip equip) {
            // Must use the same mapping as GetEquip, or an item that was equipped would be read
            // back from another field; a value outside 1 to 6 stores nothing.
            switch (type) {
                case EquipType.Head: Ring = equip; break;
                case EquipType.Clothes: Necklace = equip; break;
                case EquipType.Glove: Talisman = equip; break;
                case EquipType.Shoes: Earrings = equip; break;
                case EquipType.MagicWeapon: MagicBead = equip; break;
                case EquipType.Alchemy: Alchemy = equip; break;
            }
        }

        /// <summary>
        /// Overwrites whatever is in the slot without returning it, so a caller that wants the old
        /// item has to read it with GetEquip first.
        /// </summary>
        public void Equip(PetEquip equip) { SetEquip((EquipType)equip.SubType, equip); }

        public void UnEquip(EquipType type) { SetEquip(type, null); }

        public bool HaveEquip() {
            return Ring != null || Necklace != null || Talisman != null || Earrings != null || MagicBead != null || Alchemy != null;
        }
    }

    public class PetSkill {
        public long Id;
        public int SkillId;
        public string Name;
        public string Info;
        public int Icon;
        public SkillType Type;
        public PetDepartment Department;
        public short Lv;
        public short UnlockLv;
        public bool IsUnLock;

        /// <summary>Copies the per-pet values of a skill sent by the server onto this table copy.</summary>
        public void FullData(PetSkill dynamicData) {
            // Only Id and IsUnLock are copied; Lv and the table fields stay as they are.
            Id = dynamicData.Id;
            IsUnLock = dynamicData.IsUnLock;
        }
    }

    public class PetActiveSkill : PetSkill {
        public SkillDamageType DamageType;
        public int EffectId;

        public PetActiveSkill Clone() { return (PetActiveSkill)MemberwiseClone(); }
    }

    public class PetPassiveSkill : PetSkill {
        public string Property;

        public PetPassiveSkill Clone() { return (PetPassiveSkill)MemberwiseClone(); }
    }

    public class PetEquip : ItemBase {
    }

    public class PetBook {
        public List<int> Races = new List<int>();

        /// <summary>
        /// Throws NullReferenceException if Races has been set to null; Init restores an empty
        /// list.
        /// </summary>
        public int Count { get { return Races.Count; } }

        public void Init() { if (Races == null) Races = new List<int>(); }

        /// <summary>
        /// Duplicates are ignored, so Count is the number of distinct races.
        /// </summary>
        public void Add(int race) { if (!Races.Contains(race)) Races.Add(race); }

        public bool Contains(int race) { return Races.Contains(race); }
    }

    public class BattleResult {
        public BattleType battleType;
        public int bg;
        public int bgm;
        public Camp winner;
        /// <summary>
        /// The lists start empty, so a result with no rounds has an empty roundList rather than
        /// null.
        /// </summary>
        public List<Simple_Pet> friendsPetList = new List<Simple_Pet>();
        public List<Simple_Pet> enemyPetList = new List<Simple_Pet>();
        public List<BattleRound> roundList = new List<BattleRound>();
        public long win_exp;
        public long win_gold;
        public string win_item;
    }

    public class BattleRound {
        public List<BattleRoundOperate> operateList = new List<BattleRoundOperate>();
    }

    public class BattleRoundOperate {
        public long id;
        public BattleOperateType type;
        public int key;
        public int value;
        public int value2;
    }
}
