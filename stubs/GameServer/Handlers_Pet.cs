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
            // Gold is told before the reply, so the reply's handler sees the new amount.
            // The level goes up by one for the gold and souls of its row in L_PetUpLv.
            On(Command.Pet_UpLevel, s => {
                Pet pet = PetOf(s);
                KeyValue cost = Table<KeyValue>("L_PetUpLv")[pet.Lv - 1];
                Earn(s, CurrencyType.Gold, -cost.key, false, true);
                Discard(s, MainType.Item, s.Account.ItemList.Find(i => i.ItemId == Whole_Pet.GetPetUpLvSoulItemID(pet.Lv)), cost.value);
                pet.UpLv();
                foreach (PetSkill skill in PetSkills(pet)) skill.IsUnLock |= pet.Lv >= skill.UnlockLv;
                s.Push(EventCode.PetUpLv, (ParameterCode.Id, pet.Id, false));
                return ReturnCode.Success;
            });
            // The skill's next row (SkillId + 1) for the gold of its level in L_PetSkillUpLvGold.
            On(Command.Pet_UpSkillLevel, s => {
                PetSkill skill = PetSkills(PetOf(s)).First(k => k.Id == s.Get<long>(ParameterCode.TargetId));
                Earn(s, CurrencyType.Gold, -Table<KeyValue>("L_PetSkillUpLvGold").First(k => k.key == skill.Lv).value, false, true);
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
                Discard(s, MainType.Egg, egg, 1);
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
                if (pet.Lv >= 5 && gold > 0) Earn(s, CurrencyType.Gold, gold, true, true);
                return ReturnCode.Ok;
            });
            // The equipment leaves the bag for the slot of its SubType; what was there goes back to the bag.
            On(Command.Pet_Equip, s => {
                Pet pet = PetOf(s);
                Simple_Item item = s.Account.ItemList.Find(i => i.Id == s.Get<long>(ParameterCode.TargetId));
                PetEquip equip = new PetEquip { Id = item.Id, ItemId = item.ItemId, Count = 1, Strengthen = item.Strengthen, DynamicPar_1 = item.DynamicPar_1,
                    SubType = ItemOf(item.ItemId).SubType };
                Discard(s, MainType.Equip, item, 1);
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
            int n = 0;
            foreach (PetProperty race in Table<PetProperty>("L_PetProperty").Where(p => p.Race < 200000).GroupBy(p => p.Department).Select(g => g.First()).Take(3)) {
                short ap = (short)(90 + 30 * n++);
                a.Pets.Add(NewPet(a.Player.Id * 100 + n, race, n == 1 ? a.Player.Lv : (short)1, (byte)(n % 2 + 1), Enumerable.Repeat(ap, 6).ToList()));
                a.PetBook.Add(race.Race);
            }
        }

        // A pet of the race at level lv with the six aptitudes (its attributes follow from them) and the first two active and
        // passive skills of level 1, those of its level unlocked.
        static Pet NewPet(long id, PetProperty race, short lv, byte gender, IList<short> ap) {
            List<PetActiveSkill> actives = Table<PetActiveSkill>("L_PetActiveSkill").Where(k => k.Lv == 1).ToList();
            List<PetPassiveSkill> passives = Table<PetPassiveSkill>("L_PetPassiveSkill").Where(k => k.Lv == 1).ToList();
            Pet pet = new Pet { Id = id, Race = race.Race, Department = race.Department, Lv = lv, Gender = gender,
                Ap_HP = ap[0], Ap_Speed = ap[1], Ap_Atk = ap[2], Ap_BAtk = ap[3], Ap_Def = ap[4], Ap_BDef = ap[5],
                At_HP = 100 * ap[0], At_MaxHP = 100 * ap[0], At_Speed = ap[1], At_Atk = 2 * ap[2], At_BAtk = 2 * ap[3], At_Def = ap[4], At_BDef = ap[5], At_Hit = 0.9f, At_Crit = 0.05f,
                Skill_1 = actives[0].Clone(), Skill_2 = actives[1].Clone(), Skill_3 = passives[0].Clone(), Skill_4 = passives[1].Clone() };
            PetSkill[] skills = PetSkills(pet);
            for (int i = 0; i < skills.Length; i++) {
                skills[i].Id = id * 10 + i + 1;
                skills[i].IsUnLock = pet.Lv >= skills[i].UnlockLv;
            }
            return pet;
        }
    }
}
