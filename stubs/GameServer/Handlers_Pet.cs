// Stand-in for the game server: the Pet head (pets, equipment, skills, the pet book).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Module_Lib;
using Module_Lib.Define;
using Module_Lib.Simple;
using Module_Lib.Whole;

namespace GameServerStandIn {
    public partial class GameServer {
        // The six aptitudes in the order of a refining index (and of an egg's DynamicPar_1).
        static readonly FieldInfo[] PetAps = new[] { "Ap_HP", "Ap_Speed", "Ap_Atk", "Ap_BAtk", "Ap_Def", "Ap_BDef" }.Select(n => typeof(Pet).GetField(n)).ToArray();
        static readonly Random petRandom = new Random();

        void AddPetHandlers() {
            // The level goes up by one for the gold and souls of its row in L_PetUpLv.
            On(Command.Pet_UpLevel, s => {
                Pet pet = PetOf(s);
                KeyValue cost = Table<KeyValue>("L_PetUpLv")[pet.Lv - 1];
                PetPay(s, cost.key);
                PetDiscard(s, MainType.Item, s.Account.ItemList.Find(i => i.ItemId == Whole_Pet.GetPetUpLvSoulItemID(pet.Lv)), cost.value);
                pet.UpLv();
                foreach (PetSkill skill in PetSkills(pet)) skill.IsUnLock |= pet.Lv >= skill.UnlockLv;
                s.Push(EventCode.PetUpLv, (ParameterCode.Id, pet.Id, false));
                return ReturnCode.Success;
            });
            // The skill's next row (SkillId + 1) for the gold of its level in L_PetSkillUpLvGold.
            On(Command.Pet_UpSkillLevel, s => {
                PetSkill skill = PetSkills(PetOf(s)).First(k => k.Id == s.Get<long>(ParameterCode.TargetId));
                PetPay(s, Table<KeyValue>("L_PetSkillUpLvGold").First(k => k.key == skill.Lv).value);
                skill.SkillId++;
                skill.Lv++;
                return ReturnCode.Ok;
            });
            // The egg goes; the chosen aptitude rises by 1 to the egg's lead, as the confirmation says.
            On(Command.Pet_Refining, s => {
                Pet pet = PetOf(s);
                Simple_Item egg = s.Account.ItemList.Find(i => i.Id == s.Get<long>(ParameterCode.TargetId));
                int index = s.Get<int>(ParameterCode.Index);
                short ap = (short)PetAps[index].GetValue(pet);
                short up = (short)petRandom.Next(1, egg.DynamicPar_1.ToObject<List<short>>()[index] - ap + 1);
                PetAps[index].SetValue(pet, (short)(ap + up));
                PetDiscard(s, MainType.Egg, egg, 1);
                s.Put(ParameterCode.ItemIndex, index);
                s.Put(ParameterCode.ApNum, up);
                return ReturnCode.Ok;
            });
            On(Command.Pet_Evolution, s => {
                PetOf(s).Phases++;
                return ReturnCode.Ok;
            });
            // The pet goes (told before the reply, so the list the reply redraws is without it); from level 5 it pays L_PetDecomposeCompensate.
            On(Command.Pet_Decompose, s => {
                Pet pet = PetOf(s);
                s.Account.Pets.Remove(pet);
                PushTo(s.Account, EventCode.DiscardPetList, (ParameterCode.PetList, new List<long> { pet.Id }, false));
                long gold = Table<KeyValue>("L_PetDecomposeCompensate").FirstOrDefault(k => k.key == pet.Lv)?.value ?? 0;
                if (pet.Lv >= 5 && gold > 0) PetPay(s, -gold, true);
                return ReturnCode.Ok;
            });
            // The equipment leaves the bag for the slot of its SubType; what was there goes back to the bag.
            On(Command.Pet_Equip, s => {
                Pet pet = PetOf(s);
                Simple_Item item = s.Account.ItemList.Find(i => i.Id == s.Get<long>(ParameterCode.TargetId));
                PetEquip equip = new PetEquip { Id = item.Id, ItemId = item.ItemId, Count = 1, Strengthen = item.Strengthen, DynamicPar_1 = item.DynamicPar_1,
                    SubType = Table<Item>("L_Item").First(i => i.ItemId == item.ItemId).SubType };
                PetDiscard(s, MainType.Equip, item, 1);
                PetUnEquip(s, pet, (EquipType)equip.SubType);
                pet.Equip(equip);
                s.Put(ParameterCode.PetEquip, equip);
                return ReturnCode.Success;
            });
            On(Command.Pet_Reset, s => {
                EquipType type = s.Get<EquipType>(ParameterCode.Type);
                PetUnEquip(s, PetOf(s), type);
                s.Put(ParameterCode.EquipType, type);
                return ReturnCode.Success;
            });
        }

        Pet PetOf(Session s) {
            return s.Account.Pets.Find(p => p.Id == s.Get<long>(ParameterCode.ID));
        }

        static PetSkill[] PetSkills(Pet pet) {
            return new PetSkill[] { pet.Skill_1, pet.Skill_2, pet.Skill_3, pet.Skill_4 };
        }

        // Gold goes (or, negative, comes); told before the reply, so the reply's handler sees the new amount, then the main screen redraws.
        void PetPay(Session s, long gold, bool notice = false) {
            s.Account.Player.Gold -= gold;
            PushTo(s.Account, EventCode.AddGold, (ParameterCode.Slot, -gold, false), (ParameterCode.ReturnCode, notice, false));
            PushTo(s.Account, EventCode.AddPlayerProperty);
        }

        static void PetDiscard(Session s, MainType type, Simple_Item item, int count) {
            item.Count -= count;
            if (item.Count <= 0) s.Account.ItemList.Remove(item);
            s.Push(EventCode.DiscardItemList, (ParameterCode.ITEM_LIST, new List<KeyValue> { new KeyValue(item.Id, count) }, false), (ParameterCode.TYPE, (int)type, false));
        }

        static void PetUnEquip(Session s, Pet pet, EquipType type) {
            PetEquip equip = pet.GetEquip(type);
            if (equip == null) return;
            pet.UnEquip(type);
            Simple_Item item = new Simple_Item { Id = equip.Id, ItemId = equip.ItemId, Count = 1, Strengthen = equip.Strengthen, DynamicPar_1 = equip.DynamicPar_1 };
            s.Account.ItemList.Add(item);
            s.Push(EventCode.AddItemList, (ParameterCode.ITEM_LIST, new List<Simple_Item> { item }, true), (ParameterCode.SHOW_EFFECT, false, false));
        }

        // A character's first pets, in the book: the first race of three departments, the first of them at the
        // player's level, each with the first two active and passive skills of level 1.
        static void AddStarterPets(Account a) {
            List<PetActiveSkill> actives = Table<PetActiveSkill>("L_PetActiveSkill").Where(k => k.Lv == 1).ToList();
            List<PetPassiveSkill> passives = Table<PetPassiveSkill>("L_PetPassiveSkill").Where(k => k.Lv == 1).ToList();
            int n = 0;
            foreach (PetProperty race in Table<PetProperty>("L_PetProperty").Where(p => p.Race < 200000).GroupBy(p => p.Department).Select(g => g.First()).Take(3)) {
                short ap = (short)(90 + 30 * n);
                long id = a.Player.Id * 100 + ++n;
                Pet pet = new Pet { Id = id, Race = race.Race, Department = race.Department, Lv = n == 1 ? a.Player.Lv : (short)1, Gender = (byte)(n % 2 + 1),
                    Ap_HP = ap, Ap_Speed = ap, Ap_Atk = ap, Ap_BAtk = ap, Ap_Def = ap, Ap_BDef = ap,
                    At_HP = 100 * ap, At_MaxHP = 100 * ap, At_Speed = ap, At_Atk = 2 * ap, At_BAtk = 2 * ap, At_Def = ap, At_BDef = ap, At_Hit = 0.9f, At_Crit = 0.05f,
                    Skill_1 = actives[0].Clone(), Skill_2 = actives[1].Clone(), Skill_3 = passives[0].Clone(), Skill_4 = passives[1].Clone() };
                foreach (PetSkill skill in PetSkills(pet)) {
                    skill.Id = id * 10 + Array.IndexOf(PetSkills(pet), skill) + 1;
                    skill.IsUnLock = pet.Lv >= skill.UnlockLv;
                }
                a.Pets.Add(pet);
                a.PetBook.Add(race.Race);
            }
        }
    }
}
