/*
 * Holds friend entries, friend requests, blacklist entries and chat messages. FriendsDialogue
 * collects one conversation and counts its unread messages, and FriendsContainer keeps the friend
 * and blacklist counts, which callers change by adding positive or negative amounts.
 */
using System;
using System.Collections.Generic;

namespace Module_Lib.Define {
    public class Friends {
        public long TargetId;
        public string Name;
        public int Skin;
        public short Lv;
        public int Love;
        public DateTime OnlineTime;
        public DateTime OfflineTime;
    }

    public class FriendsApply {
        public long TargetId;
        public string Name;
        public int Skin;
        public short Lv;
        public int BattlePower;
    }

    public class FriendsBlacklist {
        public long TargetId;
        public string Name;
        public int Skin;
    }

    public class FriendsChat {
        public string SendName;
        public string Content;
    }

    public class FriendsDialogue {
        public long TargetId;
        public string Name;
        public int Unread;
        public List<FriendsChat> FriendsChatList = new List<FriendsChat>();

        /// <summary>Adds a received message; it counts as unread until the dialogue is opened.</summary>
        public void AddChat(FriendsChat chat) {
            FriendsChatList.Add(chat);
            Unread++;
        }
    }

    public class FriendsContainer {
        public short Count;
        public short MaxCount;
        public short BlacklistCount;

        /// <summary>
        /// A negative n lowers the count; the sum is stored back as a short.
        /// </summary>
        public void AddCount(short n) { Count += n; }
        public void AddBlacklistCount(short n) { BlacklistCount += n; }
    }
}
