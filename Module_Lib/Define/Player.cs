/*
 * Holds a player's profile and counters, a server list entry, the key/value lists kept as strings,
 * and the VIP, magic array, guide, sign-in, wish, pub and mail records. Player keeps stamina and
 * vitality within bounds when amounts are added and tracks its family by id and name. KeyValue and
 * KeyFloat parse their comma-and-colon lists through one shared splitter, KeyValue.Pairs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Module_Lib.Define {
    public class Player {
        public long Id;
        public int ServerId;
        public string Name;
        public int Skin;
        public JobType Job;
        public short Lv = 1;
        public long Exp;
        public long Gold;
        public long Gem;
        public short Phy;
        public short MaxPhy;
        public short Vitality;
        public short MaxVitality;
        public int Inte;
        public int Machop;
        public int Charm;
        public long FamilyId;
        public string FamilyName = string.Empty;
        public string SpouseName = string.Empty;

        public short GetMaxPhy() { return MaxPhy; }
        public short GetMaxVitality() { return MaxVitality; }

        // Stamina and vitality stay between 0 and their maximum.
        public void AddPhy(short n) { Phy = (short)Math.Clamp(Phy + n, 0, Math.Max(Phy, GetMaxPhy())); }
        /// <summary>
        /// Changing a maximum does not clamp the current value.
        /// </summary>
        public void AddMaxPhy(short n) { MaxPhy += n; }
        /// <summary>
        /// Uses the same bound as AddPhy: the result is clamped to 0 and to the larger of the
        /// current value and the maximum. Example: 5 plus 3 with a maximum of 10 gives 8, and 5
        /// minus 20 gives 0. A value of 12 plus 3 with a maximum of 10 stays 12, because a value
        /// already over the maximum is kept but not raised.
        /// </summary>
        public void AddVitality(short n) { Vitality = (short)Math.Clamp(Vitality + n, 0, Math.Max(Vitality, GetMaxVitality())); }
        public void AddMaxVitality(short n) { MaxVitality += n; }

        /// <summary>
        /// Copies only Id and Name, so later changes to the Family object are not seen here.
        /// </summary>
        public void SetFamily(Family family) {
            FamilyId = family.Id;
            FamilyName = family.Name;
        }

        public void ClearFamily() {
            // Restores the values a new Player has: FamilyId 0 and an empty name.
            FamilyId = 0;
            FamilyName = string.Empty;
        }
    }

    public class PlayerRecord {
        public long TotalGameTime;
    }

    public class Naming {
        public string Prefix;
        public string Suffix;
    }

    public class ServerInfo {
        public int Id;
        public string Name;
        public string Address;
        public ServerStateType StateType;
    }

    /// <summary>An id and an amount; lists of them are stored as "key:value,key:value".</summary>
    public class KeyValue {
        public int key;
        public int value;

        public KeyValue() { }
        /// <summary>
        /// The longs are narrowed to int.
        /// </summary>
        public KeyValue(long key, long value) { this.key = (int)key; this.value = (int)value; }

        public static List<KeyValue> ToList(string str) {
            List<KeyValue> list = new List<KeyValue>();
            // Example: "3:10,5:2" gives (3,10) and (5,2). A piece with no colon throws
            // IndexOutOfRangeException, and a part that is not a number makes int.Parse throw
            // FormatException.
            foreach (string[] kv in Pairs(str)) list.Add(new KeyValue(int.Parse(kv[0]), int.Parse(kv[1])));
            return list;
        }

        internal static IEnumerable<string[]> Pairs(string str) {
            // Null or empty input gives no pairs. RemoveEmptyEntries drops empty pieces, so
            // "3:10," gives one pair.
            if (string.IsNullOrEmpty(str)) yield break;
            foreach (string s in str.Split(',', StringSplitOptions.RemoveEmptyEntries)) yield return s.Split(':');
        }
    }

    /// <summary>An id and a fractional value, stored as "key:value,key:value".</summary>
    public class KeyFloat {
        public int key;
        public float value;

        public static List<KeyFloat> ToList(string str) {
            List<KeyFloat> list = new List<KeyFloat>();
            // The value is parsed with the invariant culture, so "2:0.5" gives 0.5 whatever the
            // machine's locale.
            foreach (string[] kv in KeyValue.Pairs(str)) list.Add(new KeyFloat { key = int.Parse(kv[0]), value = float.Parse(kv[1], CultureInfo.InvariantCulture) });
            return list;
        }
    }

    public class Vip {
        public short Lv;
        public int Exp;
    }

    public class MagicArray {
        public int MP;
        public int OceanMP;
        public int LandMP;
        public int ForestMP;
        public int LightMP;
        public int DarkMP;
        public DateTime LastRequestTime;
    }

    public class Guide {
        public List<GuideType> Types = new List<GuideType>();

        /// <summary>
        /// Restores an empty list when Types has been set to null, because Add and Contains would
        /// throw on null.
        /// </summary>
        public void Init() { if (Types == null) Types = new List<GuideType>(); }

        /// <summary>
        /// Adding a step that is already present does nothing, so each guide step appears once.
        /// </summary>
        public void Add(GuideType type) { if (!Types.Contains(type)) Types.Add(type); }

        public bool Contains(GuideType type) { return Types.Contains(type); }
    }

    public class DaySign {
        public int Days;
        public DateTime LastTime;
    }

    public class Wish {
        public DateTime NextFreeOrdinaryTime;
        public DateTime NextFreeSeniorTime;
    }

    public class PubHouse {
        public short PlayerLv;
        public int Monster1;
        public int Monster2;
        public int Monster3;
        public long SurplusHP1;
        public long SurplusHP2;
        public long SurplusHP3;
        public bool RewardReceive1;
        public bool RewardReceive2;
        public bool RewardReceive3;
    }

    public class WorldChat {
        public string Name;
        public string Content;
    }

    public class Mail {
        public long Id;
        public MailType Type;
        public MailSubType SubType;
        public MailState State;
        public MailItemState ItemState;
        public string Title;
        public string Content;
        public string ItemArr = string.Empty;
        public DateTime SendTime;
    }
}
