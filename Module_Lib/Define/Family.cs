/*
 * Holds a family, its members, join requests, chat lines and a log of recent events. Family keeps
 * its members in a private dictionary keyed by PlayerId and resets MemberCount to the dictionary's
 * size on each init, add and remove. Its event log starts null and exists only after InitLately is
 * called.
 */
using System;
using System.Collections.Generic;

namespace Module_Lib.Define {
    public class Family {
        public long Id;
        public string Name;
        public string Tag;
        public short Lv = 1;
        public long Exp;
        public long Capital;
        public string Notice = string.Empty;
        public long Owner;
        public short MemberCount;
        public DateTime CreateTime;
        public DateTime DissolutionTime = DateTime.MinValue;
        public DateTime RecruitTime;
        public List<FamilyLately> LatelyList;
        private Dictionary<long, FamilyMember> memberDict = new Dictionary<long, FamilyMember>();

        public void InitLately() {
            if (LatelyList == null) LatelyList = new List<FamilyLately>();
        }

        /// <summary>
        /// Throws NullReferenceException if InitLately has not run, because LatelyList starts null.
        /// </summary>
        public void AddLately(FamilyLately lately) { LatelyList.Add(lately); }

        /// <summary>
        /// Returns the held list itself, so changes the caller makes alter the family's log; it is
        /// null before InitLately.
        /// </summary>
        public List<FamilyLately> GetLatelyList() { return LatelyList; }

        public void InitFamilyMember(List<FamilyMember> list) {
            // A fresh dictionary replaces the old members. If the list repeats a PlayerId, the
            // later entry wins, so two entries for one player give MemberCount 1.
            memberDict = new Dictionary<long, FamilyMember>();
            foreach (FamilyMember m in list) memberDict[m.PlayerId] = m;
            MemberCount = (short)memberDict.Count;
        }

        public FamilyMember GetFamilyMember(long playerId) {
            FamilyMember m;
            return memberDict.TryGetValue(playerId, out m) ? m : null;
        }

        /// <summary>
        /// A new list over the held member objects, so callers can change the list without changing
        /// the family.
        /// </summary>
        public List<FamilyMember> GetFamilyMemberList() { return new List<FamilyMember>(memberDict.Values); }

        public void AddFamilyMember(FamilyMember member) {
            memberDict[member.PlayerId] = member;
            MemberCount = (short)memberDict.Count;
        }

        /// <summary>
        /// Replaces the entry that has the same PlayerId.
        /// </summary>
        public void UpdateFamilyMember(FamilyMember member) { memberDict[member.PlayerId] = member; }

        public void RemoveFamilyMember(long playerId) {
            memberDict.Remove(playerId);
            MemberCount = (short)memberDict.Count;
        }
    }

    public class FamilyMember {
        public long PlayerId;
        public string Name;
        public int Skin;
        public short Lv;
        public int BattlePower;
        public FamilyPosition Position;
        public long Contribution;
        public long TotalContribution;
        public DateTime OnlineTime;
        public DateTime OfflineTime;
    }

    public class FamilyApply {
        public long TargetId;
        public string Name;
        public int Skin;
        public short Lv;
        public int BattlePower;
    }

    public class FamilyChat {
        public string SendName;
        public string Content;
    }

    public class FamilyLately {
        public FamilyLatelyType type;
        public string operate;
        public string target;
        public DateTime time;
    }

    public class FamilyPlayerWholeData {
        public DateTime LastSignTime;
    }
}
