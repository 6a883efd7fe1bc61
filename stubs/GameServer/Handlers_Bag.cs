// Stand-in for the game server: the Knapsack and Shop heads (bag and market).
using System;
using System.Collections.Generic;
using System.Linq;
using Module_Lib;
using Module_Lib.Define;
using Module_Lib.Simple;
using Module_Lib.Whole;

namespace GameServerStandIn {
    public partial class Account {
        // Today's market purchases (shop id -> count); a new day starts a new one.
        public ShopData_Market Market;
        public DateTime MarketDay;
    }

    public partial class GameServer {
        static Dictionary<int, Item> itemTable;
        static Dictionary<int, ShopItem> shopTable;

        // The item's row in L_Item (null for an id not there, e.g. past the top quality).
        static Item ItemOf(int itemId) {
            itemTable ??= Table<Item>("L_Item").ToDictionary(i => i.ItemId);
            return itemTable.GetValueOrDefault(itemId);
        }

        void AddBagHandlers() {
            // The used item goes; a bag grows by 5 slots or the pets by 1 a use, as the items say (the client sees it at the next login);
            // an egg hatches.
            On(Command.Knapsack_Use, s => {
                Simple_Item item = s.Account.ItemList.Find(i => i.Id == s.Get<long>(ParameterCode.ID));
                int count = s.Get<int>(ParameterCode.Count);
                if (item == null || count < 1 || item.Count < count) return ReturnCode.UnsatisfiedCondition;
                Item t = ItemOf(item.ItemId);
                if (t.Type == MainType.Egg) Hatch(s, item);
                else if (t.SubType == (int)ItemType.KnapsackAdd) s.Account.Equips.MaxCount += (short)(5 * count);
                else if (t.SubType == (int)ItemType.EggKnapsackAdd) s.Account.Eggs.MaxCount += (short)(5 * count);
                else if (t.SubType == (int)ItemType.HeroCountAdd) s.Account.MaxPetCount += (short)count;
                else return ReturnCode.UnsatisfiedCondition;
                Discard(s, t.Type, item, count);
                return ReturnCode.Success;
            });
            On(Command.Knapsack_Sell, s => {
                Simple_Item item = s.Account.ItemList.Find(i => i.Id == s.Get<long>(ParameterCode.ID));
                int count = s.Get<int>(ParameterCode.Count);
                if (item == null || count < 1 || item.Count < count) return ReturnCode.UnsatisfiedCondition;
                Item t = ItemOf(item.ItemId);
                Discard(s, t.Type, item, count);
                Earn(s, t.SellType, t.SellPrice * count);
                s.Put(ParameterCode.ItemId, item.ItemId);
                s.Put(ParameterCode.Count, count);
                return ReturnCode.Success;
            });
            On(Command.Knapsack_BatchSell, s => {
                MainType type = s.Get<MainType>(ParameterCode.Type);
                List<KeyValue> sold = new List<KeyValue>();
                long gold = 0, gem = 0;
                List<KeyValue> list = s.Get<List<KeyValue>>(ParameterCode.List, true);
                if (!list.TrueForAll(kv => s.Account.ItemList.Exists(i => i.Id == kv.key))) return ReturnCode.UnsatisfiedCondition;
                foreach (KeyValue kv in list) {
                    Simple_Item item = s.Account.ItemList.Find(i => i.Id == kv.key);
                    int count = Math.Min(kv.value, item.Count);
                    Item t = ItemOf(item.ItemId);
                    if (t.SellType == CurrencyType.Gold) gold += t.SellPrice * count;
                    if (t.SellType == CurrencyType.Gem) gem += t.SellPrice * count;
                    sold.Add(Take(s.Account, item, count));
                }
                s.Push(EventCode.DiscardItemList, (ParameterCode.ITEM_LIST, sold, false), (ParameterCode.TYPE, (int)type, false));
                Earn(s, CurrencyType.Gold, gold);
                Earn(s, CurrencyType.Gem, gem);
                s.Put(ParameterCode.Gold, gold);
                s.Put(ParameterCode.Gem, gem);
                return ReturnCode.Succeed;
            });
            // Five more slots for the gems the table asks.
            On(Command.Knapsack_Expansion, s => {
                MainType type = s.Get<MainType>(ParameterCode.Type);
                s.Put(ParameterCode.Type, type);
                Account a = s.Account;
                short max = type == MainType.Equip ? a.Equips.MaxCount : type == MainType.Egg ? a.Eggs.MaxCount : (short)200;
                int gem = Whole_Knapsack.GetExpansionNeedGem(type, max);
                if (max >= 200 || a.Player.Gem < gem) return ReturnCode.UnsatisfiedCondition;
                if (type == MainType.Equip) a.Equips.MaxCount += 5;
                else a.Eggs.MaxCount += 5;
                Earn(s, CurrencyType.Gem, -gem);
                return ReturnCode.Succeed;
            });
            On(Command.Shop_GetData, s => {
                ShopType type = s.Get<ShopType>(ParameterCode.Type);
                s.Put(ParameterCode.Type, type);
                s.Put(ParameterCode.DataObject, type == ShopType.Market ? MarketOf(s.Account) : new ShopData_Mysterious());
                return ReturnCode.Succeed;
            });
            // Pays price x count, puts count x the entry's count of the item in the bag and counts it against the daily limit;
            // the mysterious shop sells from the same table.
            On(Command.Shop_Buy, s => {
                s.Put(ParameterCode.Type, s.Get<ShopType>(ParameterCode.Type));
                shopTable ??= Table<ShopItem>("L_ShopItem").ToDictionary(i => i.shopId);
                shopTable.TryGetValue(s.Get<int>(ParameterCode.ID), out ShopItem shop);
                int count = s.Get<int>(ParameterCode.Count);
                ShopData_Market market = MarketOf(s.Account);
                Player p = s.Account.Player;
                long cost = shop == null ? 0 : shop.price * count;
                if (shop == null || count < 1 || shop.limitCount != -1 && market.GetBuyShopCount(shop.shopId) + count > shop.limitCount
                    || (shop.currencyType == CurrencyType.Gold ? p.Gold : p.Gem) < cost) return ReturnCode.UnsatisfiedCondition;
                market.AddBuyShopCount(shop.shopId, count);
                Earn(s, shop.currencyType, -cost);
                AddItems(s, false, false, new Simple_Item { ItemId = shop.itemId, Count = shop.count * count });
                s.Put(ParameterCode.ID, shop.shopId);
                s.Put(ParameterCode.ItemCount, count);
                s.Put(ParameterCode.SystemSite_2, shop.currencyType);
                return ReturnCode.Succeed;
            });
        }

        static ShopData_Market MarketOf(Account a) {
            if (a.Market == null || a.MarketDay != DateTime.Today) {
                a.Market = new ShopData_Market();
                a.MarketDay = DateTime.Today;
            }
            return a.Market;
        }

        // Gold or gems come (or, negative, go), then the totals are redrawn; notice shows the gain, now tells it before the reply.
        void Earn(Session s, CurrencyType type, long amount, bool notice = false, bool now = false) {
            if (amount == 0) return;
            if (type == CurrencyType.Gold) s.Account.Player.Gold += amount;
            else s.Account.Player.Gem += amount;
            Push(s, now, type == CurrencyType.Gold ? EventCode.AddGold : EventCode.AddGem, (ParameterCode.Slot, amount, false), (ParameterCode.ReturnCode, notice, false));
            Push(s, now, EventCode.AddPlayerProperty);
        }

        // Plain items stack on their kind; each piece of equipment and each egg takes a slot of its own. The AddItemList push
        // (notice shows the items, now tells them before the reply) lists each addition; returns the last bag entry filled.
        Simple_Item AddItems(Session s, bool notice, bool now, params Simple_Item[] items) {
            List<Simple_Item> added = new List<Simple_Item>();
            Simple_Item stored = null;
            foreach (Simple_Item item in items) {
                bool stacks = ItemOf(item.ItemId)?.Type == MainType.Item;
                for (int n = 0; n < (stacks ? 1 : item.Count); n++) {
                    Simple_Item one = new Simple_Item { ItemId = item.ItemId, Count = stacks ? item.Count : 1, Strengthen = item.Strengthen, DynamicPar_1 = item.DynamicPar_1 };
                    stored = stacks ? s.Account.ItemList.Find(i => i.ItemId == item.ItemId) : null;
                    if (stored == null) s.Account.ItemList.Add(stored = new Simple_Item { Id = nextId++, ItemId = item.ItemId, Strengthen = item.Strengthen, DynamicPar_1 = item.DynamicPar_1 });
                    stored.Count += one.Count;
                    one.Id = stored.Id;
                    added.Add(one);
                }
            }
            if (added.Count > 0) Push(s, now, EventCode.AddItemList, (ParameterCode.ITEM_LIST, added, true), (ParameterCode.SHOW_EFFECT, notice, false));
            return stored;
        }

        Simple_Item AddItems(Session s, bool notice, bool now, List<KeyValue> items) {
            return AddItems(s, notice, now, items.Select(kv => new Simple_Item { ItemId = kv.key, Count = kv.value }).ToArray());
        }

        // Takes count of a bag entry; returns the (id, count) the DiscardItemList push lists.
        static KeyValue Take(Account a, Simple_Item item, int count) {
            item.Count -= count;
            if (item.Count <= 0) a.ItemList.Remove(item);
            return new KeyValue(item.Id, count);
        }

        void Discard(Session s, MainType type, Simple_Item item, int count, bool now = false) {
            Push(s, now, EventCode.DiscardItemList, (ParameterCode.ITEM_LIST, new List<KeyValue> { Take(s.Account, item, count) }, false), (ParameterCode.TYPE, type, false));
        }

        // The egg's race becomes a level 1 pet with its aptitudes and the first skills, and enters the book.
        void Hatch(Session s, Simple_Item egg) {
            Account a = s.Account;
            Item t = ItemOf(egg.ItemId);
            List<short> ap = Tools.ToObject<List<short>>(string.IsNullOrEmpty(egg.DynamicPar_1) ? t.DynamicPar_1 : egg.DynamicPar_1);
            PetProperty race = Table<PetProperty>("L_PetProperty").Find(r => r.Race == egg.ItemId);
            Pet pet = NewPet(nextId++, race, 1, (byte)(race.GenderRange == 0 ? 1 : race.GenderRange), ap);
            a.Pets.Add(pet);
            s.Push(EventCode.AddPetList, (ParameterCode.PetList, new List<Pet> { pet }, true), (ParameterCode.ReturnCode, true, false));
            if (a.PetBook.Contains(race.Race)) return;
            a.PetBook.Add(race.Race);
            s.Push(EventCode.UnlockBook, (ParameterCode.PetBookId, race.Race, false));
        }

        // Something in each bag tab for a new character (ids from the player's id).
        static void AddStarterItems(Account a) {
            int[] ids = { 1001, 1002, 1202, 1401, 1402, 1403, 2010, 2021, 2032, 2050, 100001, 100005 };
            int[] counts = { 20, 5, 3, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
            for (int i = 0; i < ids.Length; i++) a.ItemList.Add(new Simple_Item { Id = a.Player.Id * 1000 + i + 1, ItemId = ids[i], Count = counts[i] });
        }
    }
}
