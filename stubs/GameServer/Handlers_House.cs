// Stand-in for the game server: the Item, MagicHouse and Wish heads (the houses), and the pub of the PVE head.
using System;
using System.Collections.Generic;
using System.Linq;
using Module_Lib;
using Module_Lib.Define;
using Module_Lib.Simple;
using Module_Lib.Whole;

namespace GameServerStandIn {
    public partial class Account {
        public PubHouse PubHouse;
        public DateTime PubHouseDay;
    }

    public partial class GameServer {
        // Egg item ids (= pet races, L_PetProperty) of each department.
        static readonly Dictionary<PetDepartment, int[]> eggRaces = new Dictionary<PetDepartment, int[]> {
            [PetDepartment.Ocean] = new[] { 100001, 200002 }, [PetDepartment.Land] = new[] { 100002 }, [PetDepartment.Forest] = new[] { 100003 },
            [PetDepartment.Light] = new[] { 100004 }, [PetDepartment.Dark] = new[] { 100005, 200001 } };
        // The pub's wanted monsters (L_Monster rows 111-113).
        static readonly int[] wanted = { 111, 112, 113 };
        // What a wish brings (item ids), by WishType.
        static readonly Dictionary<WishType, int[]> wishItems = new Dictionary<WishType, int[]> {
            [WishType.Ordinary] = new[] { 1001, 1002, 1003 }, [WishType.Senior] = new[] { 1101, 1102, 1103 } };
        // Item 1301: 10 magic-bead fragments make one bead 2050.
        const int MagicBead = 2050, FragmentsPerBead = 10, Warrant = 1900010;
        static readonly Random houseRandom = new Random();

        void AddHouseHandlers() {
            // Bag and pet changes are told ahead of the reply, as the reply's handlers read the bag and the pets.
            // Pet house: a pet becomes an egg of its race with its aptitudes.
            On(Command.Pet_Recovery, s => {
                Pet pet = s.Account.Pets.Find(p => p.Id == s.Get<long>(ParameterCode.ID));
                s.Account.Pets.Remove(pet);
                PushTo(s.Account, EventCode.DiscardPetList, (ParameterCode.PetList, new List<long> { pet.Id }, false));
                Spend(s, Whole_Pet.PetReductionItem.key, Whole_Pet.PetReductionItem.value);
                AddItems(s, false, true, new Simple_Item { ItemId = pet.Race, Count = 1,
                    DynamicPar_1 = Tools.ToJson(new List<short> { pet.Ap_HP, pet.Ap_Speed, pet.Ap_Atk, pet.Ap_BAtk, pet.Ap_Def, pet.Ap_BDef }) });
                return ReturnCode.Success;
            });
            On(Command.Egg_RefreshAp, s => {
                Simple_Item egg = s.Account.ItemList.Find(i => i.Id == s.Get<long>(ParameterCode.ID));
                Spend(s, Whole_Item.EggRefreshApItem.key, Whole_Item.EggRefreshApItem.value);
                egg.DynamicPar_1 = Tools.ToJson(Enumerable.Range(0, 6).Select(i => (short)houseRandom.Next(40, 260)).ToList());
                s.Put(ParameterCode.ItemId, egg.Id);
                s.Put(ParameterCode.DynamicPar_1, egg.DynamicPar_1);
                return ReturnCode.Success;
            });
            // The next race of the same department: the old egg goes, a new one with its aptitudes comes.
            On(Command.Egg_RefreshRace, s => {
                Simple_Item egg = s.Account.ItemList.Find(i => i.Id == s.Get<long>(ParameterCode.ID));
                int[] races = eggRaces.Values.First(r => r.Contains(egg.ItemId));
                Spend(s, Whole_Item.EggRefreshRaceItem.key, Whole_Item.EggRefreshRaceItem.value);
                Discard(s, MainType.Egg, egg, 1, true);
                Simple_Item newEgg = AddItems(s, false, true, new Simple_Item {
                    ItemId = races[(Array.IndexOf(races, egg.ItemId) + 1) % races.Length], Count = 1, DynamicPar_1 = egg.DynamicPar_1 });
                s.Put(ParameterCode.SystemUnique, newEgg.Id);
                return ReturnCode.Success;
            });

            // Equip house.
            On(Command.Equip_UpLv, s => {
                Simple_Item equip = s.Account.ItemList.Find(i => i.Id == s.Get<long>(ParameterCode.ID));
                equip.Strengthen++;
                s.Put(ParameterCode.ItemId, equip.Id);
                return ReturnCode.Success;
            });
            On(Command.Equip_Transfer, s => {
                Simple_Item from = s.Account.ItemList.Find(i => i.Id == s.Get<long>(ParameterCode.ID));
                Simple_Item to = s.Account.ItemList.Find(i => i.Id == s.Get<long>(ParameterCode.TargetId));
                to.Strengthen = from.Strengthen;
                from.Strengthen = 0;
                s.Put(ParameterCode.ItemId, from.Id);
                s.Put(ParameterCode.TargetId, to.Id);
                return ReturnCode.Success;
            });
            // The main piece and its two helpers make the next quality (item id + 1), keeping the strengthening.
            On(Command.Equip_UpQuality, s => {
                List<Simple_Item> parts = new[] { ParameterCode.MainId, ParameterCode.ID, ParameterCode.TargetId }
                    .Select(p => s.Account.ItemList.Find(i => i.Id == s.Get<long>(p))).ToList();
                foreach (Simple_Item part in parts) Discard(s, MainType.Equip, part, 1, true);
                AddItems(s, true, true, new Simple_Item { ItemId = parts[0].ItemId + 1, Count = 1, Strengthen = parts[0].Strengthen });
                return ReturnCode.Success;
            });
            // Magic-bead fragments: FragmentsPerBead of them make one bead each.
            On(Command.MagicBead_Synthesis, s => {
                Simple_Item fragment = s.Account.ItemList.Find(i => i.Id == s.Get<long>(ParameterCode.ID));
                int amount = s.Get<int>(ParameterCode.Amount);
                Discard(s, MainType.Item, fragment, amount * FragmentsPerBead, true);
                AddItems(s, true, true, new Simple_Item { ItemId = MagicBead, Count = amount });
                return ReturnCode.Success;
            });

            // Pub: the day's three wanted monsters at full HP, made anew each day and at each level.
            On(Command.PubHouse_GetPanelData, s => {
                PubHouse p = s.Account.PubHouse;
                if (p == null || p.PlayerLv != s.Account.Player.Lv || s.Account.PubHouseDay != DateTime.Today) {
                    p = s.Account.PubHouse = new PubHouse { PlayerLv = s.Account.Player.Lv, Monster1 = wanted[0], Monster2 = wanted[1],
                        Monster3 = wanted[2], SurplusHP1 = monsters[wanted[0]].At_MaxHP, SurplusHP2 = monsters[wanted[1]].At_MaxHP, SurplusHP3 = monsters[wanted[2]].At_MaxHP };
                    s.Account.PubHouseDay = DateTime.Today;
                }
                s.Put(ParameterCode.Base, p);
                return ReturnCode.Succeed;
            });
            // A fight spends a warrant; the stronger side (battle power) wins, as in explore: a win leaves the monster no HP, a loss
            // the HP it had.
            On(Command.PubHouse_Battle, s => {
                byte index = s.Get<byte>(ParameterCode.Index);
                PubHouse p = s.Account.PubHouse;
                Pet monster = monsters[wanted[index]];
                long hp = new[] { p.SurplusHP1, p.SurplusHP2, p.SurplusHP3 }[index];
                Spend(s, Warrant, 1);
                BattleResult result = new BattleResult { battleType = BattleType.Boss, bg = 1, bgm = 1 };
                if (Fight(result, Team(s), new List<(Simple_Pet, Pet)> { (Fighter(monster, monster.Id * 100, hp), monster) })) hp = 0;
                SetPub(p, index, hp, false);
                s.Put(ParameterCode.BattleResult, result, true);
                s.Put(ParameterCode.PubHouseSlot, index);
                s.Put(ParameterCode.Hp, hp);
                return ReturnCode.Success;
            });
            // The bounty of a beaten monster, as L_PubHouseProperty gives it for the player's level and the slot.
            On(Command.PubHouse_Receive, s => {
                byte index = s.Get<byte>(ParameterCode.Index);
                PubHouseProperty bounty = Table<PubHouseProperty>("L_PubHouseProperty").First(p => p.PlayerLv == s.Account.PubHouse.PlayerLv);
                long gold = new[] { bounty.RewardGold1, bounty.RewardGold2, bounty.RewardGold3 }[index];
                SetPub(s.Account.PubHouse, index, 0, true);
                Earn(s, CurrencyType.Gold, gold, true);
                s.Put(ParameterCode.Rank, index);
                return ReturnCode.Success;
            });

            // Magic array: mana grows by one a second up to 30000 since the last request.
            On(Command.MH_MPH, s => {
                MagicArray a = s.Account.MagicArray;
                DateTime now = DateTime.Now;
                a.MP = (int)Math.Min(30000, a.MP + Math.Max(0, (now - a.LastRequestTime).TotalSeconds));
                a.LastRequestTime = now;
                s.Put(ParameterCode.Time, now);
                s.Put(ParameterCode.MP, a.MP);
                return ReturnCode.Success;
            });
            On(Command.MH_MPInjec, s => {
                PetDepartment department = s.Get<PetDepartment>(ParameterCode.Type);
                MagicArray a = s.Account.MagicArray;
                a.MP -= 1000;
                Vessel(a, department) += 1000;
                s.Put(ParameterCode.Type, department);
                return ReturnCode.Success;
            });
            // A full vessel (10000, or 20000 for light and dark) becomes an egg of the department's first race.
            On(Command.MH_SummonedPet, s => {
                PetDepartment department = s.Get<PetDepartment>(ParameterCode.Type);
                int cost = department == PetDepartment.Light || department == PetDepartment.Dark ? 20000 : 10000;
                Vessel(s.Account.MagicArray, department) -= cost;
                Simple_Item egg = AddItems(s, false, true, new Simple_Item { ItemId = eggRaces[department][0], Count = 1, DynamicPar_1 = "[100,100,100,100,100,100]" });
                s.Put(ParameterCode.Type, department);
                s.Put(ParameterCode.Item, new Item { Id = egg.Id, ItemId = egg.ItemId, Count = 1, DynamicPar_1 = egg.DynamicPar_1 });
                return ReturnCode.Success;
            });

            // Wishes: a free one sets the next free time a day on, others spend one token each; each brings one item.
            On(Command.Vow, s => {
                WishType type = s.Get<WishType>(ParameterCode.Type);
                byte count = s.Get<byte>(ParameterCode.Count);
                Wish w = s.Account.Wish;
                if (s.Get<bool>(ParameterCode.IsFree)) {
                    if (type == WishType.Ordinary) w.NextFreeOrdinaryTime = DateTime.Now.AddDays(1);
                    else w.NextFreeSeniorTime = DateTime.Now.AddDays(1);
                } else {
                    Spend(s, type == WishType.Ordinary ? Whole_Wish.OrdinaryConsumeItem.key : Whole_Wish.SeniorConsumeItem.key, count);
                }
                int[] pool = wishItems[type];
                List<Simple_Item> items = Enumerable.Range(0, count).Select(i => new Simple_Item { ItemId = pool[houseRandom.Next(pool.Length)], Count = 1 }).ToList();
                AddItems(s, false, true, items.ToArray());
                s.Put(ParameterCode.DataObject, w);
                s.Put(ParameterCode.ItemList, items);
                s.Put(ParameterCode.Type, type);
                s.Put(ParameterCode.ItemCount, count);
                return ReturnCode.OK;
            });
        }

        // Slot 0, 1 or 2 of the pub.
        static void SetPub(PubHouse p, byte index, long hp, bool received) {
            if (index == 0) { p.SurplusHP1 = hp; p.RewardReceive1 = received; }
            if (index == 1) { p.SurplusHP2 = hp; p.RewardReceive2 = received; }
            if (index == 2) { p.SurplusHP3 = hp; p.RewardReceive3 = received; }
        }

        // A department's vessel.
        static ref int Vessel(MagicArray a, PetDepartment department) {
            switch (department) {
                case PetDepartment.Ocean: return ref a.OceanMP;
                case PetDepartment.Land: return ref a.LandMP;
                case PetDepartment.Forest: return ref a.ForestMP;
                case PetDepartment.Light: return ref a.LightMP;
                default: return ref a.DarkMP;
            }
        }

        // Takes count of a stack by item id.
        void Spend(Session s, int itemId, int count) {
            Discard(s, MainType.Item, s.Account.ItemList.Find(i => i.ItemId == itemId), count, true);
        }
    }
}
