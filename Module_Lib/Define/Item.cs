/*
 * Holds items and equipment, bag counters and shop data. An ItemBase built from the item table
 * takes the server's per-instance values through FullData. Item.ConvertPetEquip copies an item
 * into the PetEquip type that the pet slots hold. ShopData_Market keeps a purchase count per shop
 * entry twice: as a dictionary, and as the JSON string BuyCountStr that the server sends.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Module_Lib.Define {
    public class ItemBase {
        public long Id;
        public int ItemId;
        public string Name;
        public string Info;
        public int Icon;
        public MainType Type;
        /// <summary>
        /// Pet.Equip casts this number to EquipType to choose the slot.
        /// </summary>
        public int SubType;
        public string TypeDesc;
        public byte Quality;
        public short Lv;
        public short LimitLv_Lower;
        public short LimitLv_Up;
        public CurrencyType SellType;
        public long SellPrice;
        public int Count;
        public short Strengthen;
        public string StaticPar_1 = string.Empty;
        public string StaticPar_2 = string.Empty;
        public string DynamicPar_1 = string.Empty;

        /// <summary>Copies the per-instance values sent by the server onto this table copy.</summary>
        public void FullData(ItemBase dynamicData) {
            Id = dynamicData.Id;
            Count = dynamicData.Count;
            Strengthen = dynamicData.Strengthen;
            // A null or empty incoming value keeps this copy's current DynamicPar_1.
            if (!string.IsNullOrEmpty(dynamicData.DynamicPar_1)) DynamicPar_1 = dynamicData.DynamicPar_1;
        }
    }

    public class Item : ItemBase {
        /// <summary>
        /// A shallow copy, but every field is a value type or a string.
        /// </summary>
        public Item Clone() { return (Item)MemberwiseClone(); }

        public PetEquip ConvertPetEquip() {
            PetEquip equip = new PetEquip();
            // GetFields on ItemBase returns its public fields, which PetEquip inherits, so each of
            // them is copied; a field declared only on Item, or one that is not public, would not
            // be copied.
            foreach (var f in typeof(ItemBase).GetFields()) f.SetValue(equip, f.GetValue(this));
            return equip;
        }
    }

    public class Knapsack_Item {
        public short Count;
    }

    public class Knapsack_Equip {
        public short Count;
        public short MaxCount;
    }

    public class Knapsack_Egg {
        public short Count;
        public short MaxCount;
    }

    public class ShopItem {
        public int shopId;
        public int itemId;
        public int count;
        public long price;
        public CurrencyType currencyType;
        public int limitCount = -1;

        public ShopItem Clone() { return (ShopItem)MemberwiseClone(); }
    }

    public class Shop {
        public ShopType type;
        public string shopArr;
        private List<ShopItem> shopItemList = new List<ShopItem>();

        public void AddShopItem(ShopItem item) { shopItemList.Add(item); }

        /// <summary>
        /// A new list, so callers cannot add to or remove from the shop's own list; the ShopItem
        /// objects are shared.
        /// </summary>
        public List<ShopItem> GetShopItemList() { return new List<ShopItem>(shopItemList); }
    }

    public class ShopDataBase {
        /// <summary>Turns the string fields received from the server into their objects.</summary>
        public virtual void StrToObject() { }
    }

    public class ShopData_Market : ShopDataBase {
        public string BuyCountStr = string.Empty;
        private Dictionary<int, int> buyCountDict = new Dictionary<int, int>();

        public override void StrToObject() {
            // Has to run after BuyCountStr is set, because GetBuyShopCount reads only the
            // dictionary; a null or empty string gives an empty dictionary.
            buyCountDict = string.IsNullOrEmpty(BuyCountStr) ? new Dictionary<int, int>() : JsonConvert.DeserializeObject<Dictionary<int, int>>(BuyCountStr);
        }

        public int GetBuyShopCount(int shopId) {
            int count;
            return buyCountDict.TryGetValue(shopId, out count) ? count : 0;
        }

        public void AddBuyShopCount(int shopId, int count) {
            // Example: shop 7 at 2 plus a count of 3 gives 5, and BuyCountStr is rewritten as
            // {"7":5}, so the string and the dictionary stay in step.
            buyCountDict[shopId] = GetBuyShopCount(shopId) + count;
            BuyCountStr = JsonConvert.SerializeObject(buyCountDict);
        }
    }

    public class ShopData_Mysterious : ShopDataBase {
    }
}
