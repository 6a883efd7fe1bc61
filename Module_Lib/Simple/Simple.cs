using System;
using System.Collections.Generic;
using Module_Lib.Define;

namespace Module_Lib.Simple {
    public class Simple_Player {
        public long Id;
        public string Name;
        public int Skin;
        public short Lv;
        public int BattlePower;
        public string FamilyName;
    }

    public class Simple_Pet {
        public long Id;
        public int Race;
        public byte Phases;
        public short Lv;
        public PetDepartment Department;
        public PetEvaluate Evaluate;
        public long At_HP;
        public long At_MaxHP;
        public short AP;
    }

    public class Simple_Task {
        public long Id;
        public int TaskId;
        public TaskState State;
        public int FinishCount;
    }

    /// <summary>An item's per-instance values as the server sends them.</summary>
    public class Simple_Item {
        public long Id;
        public int ItemId;
        public int Count;
        public short Strengthen;
        /// <summary>
        /// This starts as an empty string, not null, so an item built without it still carries a
        /// string.
        /// </summary>
        public string DynamicPar_1 = string.Empty;

        /// <summary>
        /// Each entry gives one new Item, in the same order. An empty list gives an empty list, and
        /// a null list throws.
        /// </summary>
        public static List<Item> ToItemList(List<Simple_Item> list) {
            List<Item> items = new List<Item>();
            foreach (Simple_Item s in list) {
                items.Add(new Item { Id = s.Id, ItemId = s.ItemId, Count = s.Count, Strengthen = s.Strengthen, DynamicPar_1 = s.DynamicPar_1 });
            }
            return items;
        }
    }
}
