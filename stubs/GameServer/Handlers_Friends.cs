// Stand-in for the game server: the Friends and World heads (friends and chat).
using System;
using System.Collections.Generic;
using System.Linq;
using Module_Lib;
using Module_Lib.Define;
using Module_Lib.Simple;
using Module_Lib.Whole;

namespace GameServerStandIn {
    public partial class Account {
        // Player ids: friends, those who asked to become friends, the blacklist; the private dialogues by the other's id.
        public List<long> FriendIds = new List<long>(), ApplyIds = new List<long>(), BlacklistIds = new List<long>();
        public Dictionary<long, FriendsDialogue> Dialogues = new Dictionary<long, FriendsDialogue>();
        // When the player last came online and went offline, for the friends list.
        public DateTime OnlineTime, OfflineTime;
    }

    public partial class GameServer {
        const int BlacklistMax = 30, WorldChatMax = 40;
        readonly List<WorldChat> worldChats = new List<WorldChat>();

        void AddFriendsHandlers() {
            // Logging in asks for the friends list first: the online friends hear of it.
            On(Command.Friends_GetFriendsList, s => {
                Account me = s.Account;
                me.OnlineTime = DateTime.Now;
                CountFriends(me);
                foreach (Account f in FriendAccounts(me).Where(online.ContainsKey))
                    PushTo(f, EventCode.GameData_Friends_Online, (ParameterCode.TargetId, me.Player.Id, false), (ParameterCode.Time, me.OnlineTime, false));
                s.Put(ParameterCode.Data, me.Friends);
                s.Put(ParameterCode.DataList, FriendsDict(me), true);
                return ReturnCode.Success;
            });
            On(Command.Friends_Update, s => {
                s.Put(ParameterCode.DataList, FriendsDict(s.Account), true);
                return ReturnCode.Success;
            });
            On(Command.Friends_GetApplyList, s => {
                s.Put(ParameterCode.DataList, s.Account.ApplyIds.Select(ById).Where(a => a != null).ToDictionary(a => a.Player.Id, FriendsApplyOf), true);
                return ReturnCode.Success;
            });
            On(Command.Friends_GetBlackList, s => {
                s.Put(ParameterCode.DataList, s.Account.BlacklistIds.Select(ById).Where(a => a != null).ToDictionary(a => a.Player.Id, BlacklistOf), true);
                return ReturnCode.Success;
            });
            // Each dialogue comes as its own push.
            On(Command.Friends_GetDialogue, s => {
                foreach (FriendsDialogue d in s.Account.Dialogues.Values)
                    s.Push(EventCode.GameData_Friends_GetFriendsDialogue, (ParameterCode.TargetId, d.TargetId, false), (ParameterCode.Data, d, true));
                return ReturnCode.Success;
            });
            On(Command.Friends_Query, s => {
                Account t = ById(s.Get<long>(ParameterCode.ID));
                if (t == null) return ReturnCode.NoExistPlayer;
                s.Put(ParameterCode.SimplePlayer, new Simple_Player { Id = t.Player.Id, Name = t.Player.Name, Skin = t.Player.Skin, Lv = t.Player.Lv,
                    BattlePower = Whole_Player.GetBattlePower(t.Pets), FamilyName = t.Player.FamilyName });
                return ReturnCode.Success;
            });
            On(Command.Friends_Apply, s => {
                Account me = s.Account, t = ById(s.Get<long>(ParameterCode.ID));
                long id = me.Player.Id;
                if (t == null) return ReturnCode.NoExistPlayer;
                if (t == me) return ReturnCode.NotAllowShieldFriends;
                if (me.FriendIds.Contains(t.Player.Id)) return ReturnCode.FriendsAlreadyExist;
                if (me.FriendIds.Count >= me.Friends.MaxCount) return ReturnCode.FriendsMaxLimit;
                if (me.BlacklistIds.Contains(t.Player.Id)) return ReturnCode.NotAllowApplyBlacklist;
                if (t.BlacklistIds.Contains(id)) return ReturnCode.RefuseApplyFriends;
                if (t.ApplyIds.Contains(id)) return ReturnCode.FriendsApplyRepeat;
                t.ApplyIds.Add(id);
                PushTo(t, EventCode.GameData_Friends_AddApply, (ParameterCode.Data, FriendsApplyOf(me), false));
                return ReturnCode.Success;
            });
            On(Command.Friends_Accept, s => {
                Account me = s.Account, t = ById(s.Get<long>(ParameterCode.ID));
                if (t == null || !me.ApplyIds.Contains(t.Player.Id)) return ReturnCode.NotExistFriendsApply;
                if (me.FriendIds.Contains(t.Player.Id)) return ReturnCode.AlreadyInFriendsList;
                if (me.FriendIds.Count >= me.Friends.MaxCount) return ReturnCode.FriendsContainerFull_Source;
                if (t.FriendIds.Count >= t.Friends.MaxCount) return ReturnCode.FriendsContainerFull_Target;
                if (me.BlacklistIds.Contains(t.Player.Id)) return ReturnCode.InBlacklist_Source;
                if (t.BlacklistIds.Contains(me.Player.Id)) return ReturnCode.InBlacklist_Target;
                me.ApplyIds.Remove(t.Player.Id);
                s.Push(EventCode.GameData_Friends_RemoveApply, (ParameterCode.TargetId, t.Player.Id, false));
                me.FriendIds.Add(t.Player.Id);
                t.FriendIds.Add(me.Player.Id);
                CountFriends(me);
                CountFriends(t);
                s.Push(EventCode.GameData_Friends_AddFriends, (ParameterCode.Data, FriendOf(t), false));
                PushTo(t, EventCode.GameData_Friends_AddFriends, (ParameterCode.Data, FriendOf(me), false));
                return ReturnCode.Success;
            });
            On(Command.Friends_Refuse, s => {
                long id = s.Get<long>(ParameterCode.ID);
                if (!s.Account.ApplyIds.Remove(id)) return ReturnCode.NotExistFriendsApply;
                s.Push(EventCode.GameData_Friends_RemoveApply, (ParameterCode.TargetId, id, false));
                return ReturnCode.Success;
            });
            On(Command.Friends_RemoveFriends, s => {
                Account me = s.Account, t = ById(s.Get<long>(ParameterCode.ID));
                if (t == null || !me.FriendIds.Remove(t.Player.Id)) return ReturnCode.UnsatisfiedCondition;
                t.FriendIds.Remove(me.Player.Id);
                CountFriends(me);
                CountFriends(t);
                s.Push(EventCode.GameData_Friends_RemoveFriends, (ParameterCode.TargetId, t.Player.Id, false));
                PushTo(t, EventCode.GameData_Friends_RemoveFriends, (ParameterCode.TargetId, me.Player.Id, false));
                return ReturnCode.Success;
            });
            On(Command.Friends_AddBlacklist, s => {
                Account me = s.Account, t = ById(s.Get<long>(ParameterCode.ID));
                if (t == null) return ReturnCode.NoExistPlayer;
                if (t == me) return ReturnCode.NotAllowShieldFriends;
                if (me.BlacklistIds.Contains(t.Player.Id)) return ReturnCode.FriendsApplyRepeat;
                if (me.BlacklistIds.Count >= BlacklistMax) return ReturnCode.FriendsMaxLimit;
                me.BlacklistIds.Add(t.Player.Id);
                CountFriends(me);
                s.Put(ParameterCode.Data, BlacklistOf(t));
                return ReturnCode.Success;
            });
            On(Command.Friends_RemoveBlacklist, s => {
                long id = s.Get<long>(ParameterCode.ID);
                if (!s.Account.BlacklistIds.Remove(id)) return ReturnCode.NotExistFriendsBlacklist;
                CountFriends(s.Account);
                s.Put(ParameterCode.TargetId, id);
                return ReturnCode.Success;
            });
            // The new dialogue is pushed before the reply, so the reply's handler finds it and opens it.
            On(Command.Friends_CreateDialogue, s => {
                Account t = ById(s.Get<long>(ParameterCode.ID));
                if (t == null) return ReturnCode.NoExistPlayer;
                if (!s.Account.Dialogues.ContainsKey(t.Player.Id))
                    PushTo(s.Account, EventCode.GameData_Friends_CreateFriendsDialogue, (ParameterCode.Data, DialogueOf(s.Account, t), true));
                return ReturnCode.Success;
            });
            On(Command.Friends_ReadDialogue, s => {
                if (!s.Account.Dialogues.TryGetValue(s.Get<long>(ParameterCode.ID), out FriendsDialogue d)) return ReturnCode.UnsatisfiedCondition;
                d.Unread = 0;
                return ReturnCode.Success;
            });
            On(Command.Friends_RemoveDialogue, s => {
                long id = s.Get<long>(ParameterCode.ID);
                if (!s.Account.Dialogues.Remove(id)) return ReturnCode.UnsatisfiedCondition;
                s.Put(ParameterCode.TargetId, id);
                return ReturnCode.Success;
            });
            // The message goes into both dialogues (the friend's is made if missing) and to both players.
            On(Command.Friends_Chat, s => {
                Account me = s.Account, t = ById(s.Get<long>(ParameterCode.ID));
                string text = s.Get<string>(ParameterCode.Text);
                if (t == null || !me.FriendIds.Contains(t.Player.Id)) return ReturnCode.UnsatisfiedCondition;
                ReturnCode rule = Whole_Friends.CheckFriendsChat(text);
                if (rule != ReturnCode.Success) return rule;
                FriendsChat chat = new FriendsChat { SendName = me.Player.Name, Content = text };
                if (!t.Dialogues.ContainsKey(me.Player.Id))
                    PushTo(t, EventCode.GameData_Friends_CreateFriendsDialogue, (ParameterCode.Data, DialogueOf(t, me), true));
                t.Dialogues[me.Player.Id].AddChat(chat);
                PushTo(t, EventCode.GameData_Friends_FriendsChat, (ParameterCode.TargetId, me.Player.Id, false), (ParameterCode.Data, chat, false));
                if (!me.Dialogues.ContainsKey(t.Player.Id))
                    s.Push(EventCode.GameData_Friends_CreateFriendsDialogue, (ParameterCode.Data, DialogueOf(me, t), true));
                me.Dialogues[t.Player.Id].AddChat(chat);
                s.Push(EventCode.GameData_Friends_FriendsChat, (ParameterCode.TargetId, t.Player.Id, false), (ParameterCode.Data, chat, false));
                return ReturnCode.Success;
            });
            On(Command.GetWorldCache, s => {
                s.Put(ParameterCode.DataObject, worldChats, true);
                return ReturnCode.Succeed;
            });
            On(Command.WorldChat, s => {
                string text = s.Get<string>(ParameterCode.Content);
                ReturnCode rule = Whole_World.CheckWorldChat(text);
                if (rule != ReturnCode.Success) return rule;
                ChatToAll(EventCode.Chat_World, new WorldChat { Name = s.Account.Player.Name, Content = text });
                return ReturnCode.Success;
            });
        }

        /// <summary>A system message to every online player's world chat; no request makes one (a test calls this).</summary>
        public void SystemChat(string text) {
            lock (gate) ChatToAll(EventCode.Chat_System, new WorldChat { Name = "系统", Content = text });
        }

        void ChatToAll(EventCode code, WorldChat chat) {
            worldChats.Add(chat);
            if (worldChats.Count > WorldChatMax) worldChats.RemoveAt(0);
            foreach (Account a in online.Keys.ToList()) PushTo(a, code, (ParameterCode.DataObject, chat, false));
        }

        /// <summary>A player goes offline: the online friends hear of it.</summary>
        public void FriendsOffline(Account me) {
            me.OfflineTime = DateTime.Now;
            foreach (Account f in FriendAccounts(me).Where(online.ContainsKey))
                PushTo(f, EventCode.GameData_Friends_Offline, (ParameterCode.TargetId, me.Player.Id, false), (ParameterCode.Time, me.OfflineTime, false));
        }

        IEnumerable<Account> FriendAccounts(Account a) {
            return a.FriendIds.Select(ById).Where(f => f != null);
        }

        Dictionary<long, Friends> FriendsDict(Account a) {
            return FriendAccounts(a).ToDictionary(f => f.Player.Id, FriendOf);
        }

        static void CountFriends(Account a) {
            a.Friends.Count = (short)a.FriendIds.Count;
            a.Friends.BlacklistCount = (short)a.BlacklistIds.Count;
        }

        // An online player shows the time they came online, an offline one only the time they left.
        Friends FriendOf(Account a) {
            return new Friends { TargetId = a.Player.Id, Name = a.Player.Name, Skin = a.Player.Skin, Lv = a.Player.Lv,
                OnlineTime = online.ContainsKey(a) ? a.OnlineTime : default, OfflineTime = a.OfflineTime };
        }

        static FriendsApply FriendsApplyOf(Account a) {
            return new FriendsApply { TargetId = a.Player.Id, Name = a.Player.Name, Skin = a.Player.Skin, Lv = a.Player.Lv,
                BattlePower = Whole_Player.GetBattlePower(a.Pets) };
        }

        static FriendsBlacklist BlacklistOf(Account a) {
            return new FriendsBlacklist { TargetId = a.Player.Id, Name = a.Player.Name, Skin = a.Player.Skin };
        }

        // Makes and keeps the owner's dialogue with the other player.
        static FriendsDialogue DialogueOf(Account owner, Account other) {
            FriendsDialogue d = new FriendsDialogue { TargetId = other.Player.Id, Name = other.Player.Name };
            owner.Dialogues[other.Player.Id] = d;
            return d;
        }
    }
}
