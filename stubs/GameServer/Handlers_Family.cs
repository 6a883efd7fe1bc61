// Stand-in for the game server: the Family head (families).
using System;
using System.Collections.Generic;
using System.Linq;
using Module_Lib;
using Module_Lib.Define;

namespace GameServerStandIn {
    // A family lives with its chief's account; a member's place in it with the member's account.
    public partial class Account {
        public Family Family;
        public FamilyMember FamilyMember;
        public List<long> FamilyApplies = new List<long>();
    }

    public partial class GameServer {
        const long FamilyCreateCost = 500, FamilyRenameCost = 300;
        // The dissolution countdown and the recruitment cool-down.
        static readonly TimeSpan FamilyWait = TimeSpan.FromMinutes(1);
        readonly Dictionary<long, List<FamilyChat>> familyChats = new Dictionary<long, List<FamilyChat>>();

        void AddFamilyHandlers() {
            OnFamily(Command.FamilySearch_ById, (s, f, me) => {
                s.Put(ParameterCode.Main, Send(f));
                return ReturnCode.Successful;
            });
            On(Command.FamilySearch_WholeData, s => {
                s.Put(ParameterCode.Main, s.Account.FamilyData, true);
                return ReturnCode.Successful;
            });
            OnFamily(Command.FamilySearch_MemberList, (s, f, me) => {
                s.Put(ParameterCode.List, MembersOf(f).Select(Member).ToList(), true);
                return ReturnCode.Successful;
            });
            OnFamily(Command.FamilySearch_ApplyList, (s, f, me) => {
                s.Put(ParameterCode.Dict, Accounts.Values.Where(a => a.FamilyApplies.Contains(f.Id)).ToDictionary(a => a.Player.Id, ApplyOf), true);
                return ReturnCode.Successful;
            });
            OnFamily(Command.Family_Chat_GetFamilyCache, (s, f, me) => {
                s.Put(ParameterCode.List, Chat(f), true);
                return ReturnCode.Successful;
            });
            On(Command.FamilySearch_RecommendList, s => {
                s.Put(ParameterCode.List, Families().Select(Send).ToList(), true);
                return ReturnCode.Success;
            });
            On(Command.Family_Apply, s => {
                long id = s.Get<long>(ParameterCode.Param04_Long);
                Family f = Families().FirstOrDefault(x => x.Id == id);
                if (f == null) return ReturnCode.FamilyIllegal;
                if (s.Account.FamilyApplies.Contains(id)) return ReturnCode.FamilyAlreadyExistApplyInfo;
                s.Account.FamilyApplies.Add(id);
                PushFamily(f, EventCode.Family_AddApply, (ParameterCode.Main, ApplyOf(s.Account), false));
                s.Put(ParameterCode.Id, id);
                return ReturnCode.Success;
            });
            On(Command.Family_Create, s => {
                string name = s.Get<string>(ParameterCode.Param07_String), tag = s.Get<string>(ParameterCode.Param08_String);
                if (Families().Any(x => x.Name == name)) return ReturnCode.FamilyNameNotEmpty;
                if (Families().Any(x => x.Tag == tag)) return ReturnCode.FamilyTagNotEmpty;
                Player p = s.Account.Player;
                Family f = s.Account.Family = new Family { Id = nextId++, Name = name, Tag = tag, Owner = p.Id, CreateTime = DateTime.Now };
                Enter(s.Account, f, FamilyPosition.Chief, new FamilyLately { type = FamilyLatelyType.Create, operate = p.Name });
                Earn(s, CurrencyType.Gem, -FamilyCreateCost);
                s.Put(ParameterCode.Main, Send(f));
                s.Put(ParameterCode.List, MembersOf(f).Select(Member).ToList(), true);
                return ReturnCode.Success;
            });
            OnFamily(Command.Family_Set_Sign, (s, f, me) => {
                s.Account.FamilyData.LastSignTime = DateTime.Now;
                s.Put(ParameterCode.Time, s.Account.FamilyData.LastSignTime);
                return ReturnCode.Success;
            });
            OnFamily(Command.Family_Set_Notice, (s, f, me) => {
                if (me.Position < FamilyPosition.ViceChief) return ReturnCode.FamilyPositionFail;
                f.Notice = s.Get<string>(ParameterCode.Param08_String);
                PushFamily(f, EventCode.Family_SetNotice, (ParameterCode.Content, f.Notice, false));
                return ReturnCode.Success;
            });
            OnFamily(Command.Family_Set_Name, (s, f, me) => {
                string name = s.Get<string>(ParameterCode.Param08_String);
                if (me.Position != FamilyPosition.Chief) return ReturnCode.FamilyOperateNoAuthority;
                if (Families().Any(x => x.Name == name)) return ReturnCode.FamilyNameExist;
                f.Name = name;
                foreach (Account a in MembersOf(f)) a.Player.FamilyName = name;
                Earn(s, CurrencyType.Gem, -FamilyRenameCost);
                PushFamily(f, EventCode.Family_SetName, (ParameterCode.Content, name, false));
                return ReturnCode.Success;
            });
            OnFamily(Command.Family_Set_Tag, (s, f, me) => {
                string tag = s.Get<string>(ParameterCode.Param08_String);
                if (me.Position != FamilyPosition.Chief) return ReturnCode.FamilyOperateNoAuthority;
                if (Families().Any(x => x.Tag == tag)) return ReturnCode.FamilyNameExist;
                f.Tag = tag;
                Earn(s, CurrencyType.Gem, -FamilyRenameCost);
                PushFamily(f, EventCode.Family_SetTag, (ParameterCode.Content, tag, false));
                return ReturnCode.Success;
            });
            OnFamily(Command.Family_Dissolution, (s, f, me) => {
                if (me.Position != FamilyPosition.Chief) return ReturnCode.FamilyOperateNoAuthority;
                f.DissolutionTime = DateTime.Now + FamilyWait;
                s.Put(ParameterCode.DateTime, f.DissolutionTime);
                return ReturnCode.Success;
            });
            OnFamily(Command.Family_Cancel_Dissolution, (s, f, me) => {
                if (me.Position != FamilyPosition.Chief) return ReturnCode.FamilyOperateNoAuthority;
                f.DissolutionTime = DateTime.MinValue;
                return ReturnCode.Success;
            });
            // Once the countdown has passed: every member hears of it and leaves, and the family is gone.
            OnFamily(Command.Family_Confirm_Dissolution, (s, f, me) => {
                if (me.Position != FamilyPosition.Chief || f.DissolutionTime == DateTime.MinValue || DateTime.Now < f.DissolutionTime)
                    return ReturnCode.FamilyOperateNoAuthority;
                PushFamily(f, EventCode.Dissolution);
                foreach (Account a in MembersOf(f).ToList()) {
                    a.Player.ClearFamily();
                    a.FamilyMember = null;
                }
                foreach (Account a in Accounts.Values) a.FamilyApplies.Remove(f.Id);
                s.Account.Family = null;
                familyChats.Remove(f.Id);
                return ReturnCode.Success;
            });
            OnFamily(Command.Family_Leave, (s, f, me) => {
                Remove(s.Account, f, new FamilyLately { type = FamilyLatelyType.Leave, operate = me.Name });
                return ReturnCode.Success;
            });
            OnFamily(Command.Family_Accept_Apply, (s, f, me) => {
                if (me.Position < FamilyPosition.ViceChief) return ReturnCode.FamilyHonorIllegal;
                Account a = ById(s.Get<long>(ParameterCode.Param04_Long));
                if (a == null || !a.FamilyApplies.Contains(f.Id)) return ReturnCode.FamilyApplyIllegal;
                if (a.Player.FamilyId != 0) {
                    a.FamilyApplies.Remove(f.Id);
                    PushFamily(f, EventCode.Family_RemoveApply, (ParameterCode.Id, a.Player.Id, false));
                    return ReturnCode.PlayerAlreadyInFamily;
                }
                Enter(a, f, FamilyPosition.Member, new FamilyLately { type = FamilyLatelyType.Join, operate = me.Name, target = a.Player.Name });
                PushTo(a, EventCode.Join, (ParameterCode.Main, Send(f), true), (ParameterCode.List, MembersOf(f).Select(Member).ToList(), true));
                return ReturnCode.Success;
            });
            OnFamily(Command.Family_Refuse_Apply, (s, f, me) => {
                if (me.Position < FamilyPosition.ViceChief) return ReturnCode.FamilyHonorIllegal;
                Account a = ById(s.Get<long>(ParameterCode.Param04_Long));
                if (a == null || !a.FamilyApplies.Remove(f.Id)) return ReturnCode.FamilyApplyIllegal;
                PushFamily(f, EventCode.Family_RemoveApply, (ParameterCode.Id, a.Player.Id, false));
                return ReturnCode.Success;
            });
            OnFamily(Command.Family_Expel, (s, f, me) => {
                Account a = ById(s.Get<long>(ParameterCode.Param04_Long));
                if (a == null || a.Player.FamilyId != f.Id) return ReturnCode.FamilyNoMember;
                if (me.Position < FamilyPosition.ViceChief || me.Position <= a.FamilyMember.Position) return ReturnCode.FamilyOperateNoAuthority;
                Remove(a, f, new FamilyLately { type = FamilyLatelyType.Kick, operate = me.Name, target = a.Player.Name });
                PushTo(a, EventCode.Expel);
                return ReturnCode.Success;
            });
            OnFamily(Command.Family_Up_Position, (s, f, me) => MovePosition(s, f, me, 1));
            OnFamily(Command.Family_Down_Position, (s, f, me) => MovePosition(s, f, me, -1));
            // The ad goes to every online player's world chat.
            OnFamily(Command.Family_Chat_Recruit, (s, f, me) => {
                if (me.Position < FamilyPosition.ViceChief) return ReturnCode.FamilyOperateNoAuthority;
                if (DateTime.Now < f.RecruitTime) return ReturnCode.FamilyRecruitCoolingDown;
                f.RecruitTime = DateTime.Now + FamilyWait;
                PushFamily(f, EventCode.Family_SetRecruitTime, (ParameterCode.Time, f.RecruitTime, false));
                WorldChat chat = new WorldChat { Name = me.Name, Content = s.Get<string>(ParameterCode.Param08_String) };
                foreach (Account a in online.Keys.ToList()) PushTo(a, EventCode.Chat_World, (ParameterCode.DataObject, chat, false));
                return ReturnCode.Success;
            });
            OnFamily(Command.Family_Chat_Family, (s, f, me) => {
                FamilyChat chat = new FamilyChat { SendName = me.Name, Content = s.Get<string>(ParameterCode.Param08_String) };
                Chat(f).Add(chat);
                if (Chat(f).Count > 50) Chat(f).RemoveAt(0);
                PushFamily(f, EventCode.Family_Chat, (ParameterCode.Main, chat, false));
                return ReturnCode.Success;
            });
        }

        // A handler for members only: the family and the player's place in it, or FamilyIllegal.
        void OnFamily(Command command, Func<Session, Family, FamilyMember, ReturnCode> handler) {
            On(command, s => {
                Family f = FamilyOf(s.Account);
                return f == null ? ReturnCode.FamilyIllegal : handler(s, f, Member(s.Account));
            });
        }

        IEnumerable<Family> Families() {
            return Accounts.Values.Where(a => a.Family != null).Select(a => a.Family);
        }

        Family FamilyOf(Account a) {
            long id = a.Player?.FamilyId ?? 0;
            return id == 0 ? null : Families().FirstOrDefault(f => f.Id == id);
        }

        IEnumerable<Account> MembersOf(Family f) {
            return Accounts.Values.Where(a => a.Player != null && a.Player.FamilyId == f.Id);
        }

        Account ById(long playerId) {
            return Accounts.Values.FirstOrDefault(a => a.Player != null && a.Player.Id == playerId);
        }

        List<FamilyChat> Chat(Family f) {
            if (!familyChats.ContainsKey(f.Id)) familyChats[f.Id] = new List<FamilyChat>();
            return familyChats[f.Id];
        }

        // The family as the client reads it: its member count, its history.
        Family Send(Family f) {
            f.MemberCount = (short)MembersOf(f).Count();
            f.InitLately();
            return f;
        }

        // The account's member row, with its name, figure and level as they are now.
        FamilyMember Member(Account a) {
            FamilyMember m = a.FamilyMember;
            m.PlayerId = a.Player.Id;
            m.Name = a.Player.Name;
            m.Skin = a.Player.Skin;
            m.Lv = a.Player.Lv;
            if (online.ContainsKey(a)) m.OnlineTime = DateTime.Now;
            return m;
        }

        static FamilyApply ApplyOf(Account a) {
            return new FamilyApply { TargetId = a.Player.Id, Name = a.Player.Name, Skin = a.Player.Skin, Lv = a.Player.Lv };
        }

        void PushFamily(Family f, EventCode code, params (ParameterCode, object, bool)[] parameters) {
            foreach (Account a in MembersOf(f).ToList()) PushTo(a, code, parameters);
        }

        void AddLately(Family f, FamilyLately lately) {
            lately.time = DateTime.Now;
            Send(f).LatelyList.Add(lately);
            PushFamily(f, EventCode.AddLately, (ParameterCode.Main, lately, false));
        }

        // Puts a into f: its other applications go, the members hear of it, then it belongs.
        void Enter(Account a, Family f, FamilyPosition position, FamilyLately lately) {
            foreach (Family g in Families().Where(g => a.FamilyApplies.Contains(g.Id)).ToList())
                PushFamily(g, EventCode.Family_RemoveApply, (ParameterCode.Id, a.Player.Id, false));
            a.FamilyApplies.Clear();
            a.FamilyMember = new FamilyMember { Position = position };
            PushFamily(f, EventCode.Family_MemberJoin, (ParameterCode.Main, Member(a), false));
            AddLately(f, lately);
            a.Player.FamilyId = f.Id;
            a.Player.FamilyName = f.Name;
        }

        // Takes a out of f; the members left hear of it.
        void Remove(Account a, Family f, FamilyLately lately) {
            a.Player.ClearFamily();
            a.FamilyMember = null;
            PushFamily(f, EventCode.Family_MemberLeave, (ParameterCode.Id, a.Player.Id, false));
            AddLately(f, lately);
        }

        // Only the chief moves a member, one step, between member and vice chief.
        ReturnCode MovePosition(Session s, Family f, FamilyMember me, int step) {
            if (me.Position != FamilyPosition.Chief) return ReturnCode.FamilyOperateNoAuthority;
            Account a = ById(s.Get<long>(ParameterCode.Param04_Long));
            if (a == null || a.Player.FamilyId != f.Id) return ReturnCode.FamilyNoMember;
            if (step > 0 && a.FamilyMember.Position >= FamilyPosition.ViceChief) return ReturnCode.FriendsMaxLimit;
            if (step < 0 && a.FamilyMember.Position <= FamilyPosition.Member) return ReturnCode.AllReadyLowermost;
            a.FamilyMember.Position += step;
            PushFamily(f, step > 0 ? EventCode.Family_UpPosition : EventCode.Family_DownPosition, (ParameterCode.Id, a.Player.Id, false));
            return ReturnCode.Success;
        }
    }
}
