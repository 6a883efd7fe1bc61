// Stand-in for the game server: the Rank, Task, Mail and Adviser heads (rankings, tasks, mail, the guide).
using System;
using System.Collections.Generic;
using System.Linq;
using Module_Lib;
using Module_Lib.Define;
using Module_Lib.Simple;
using Module_Lib.Whole;

namespace GameServerStandIn {
    public partial class Account {
        // What the player last put on each board: "Lv", "Gold", "BattlePower"; a family chief's account holds "FamilyLv".
        public Dictionary<string, long> Ranks = new Dictionary<string, long>();
        public List<Simple_Task> Tasks;
        public Dictionary<long, Mail> Mails;
    }

    public partial class GameServer {
        const int BoardSize = 10;

        void AddBoardHandlers() {
            OnBoard(Command.Rank_Player_Level, Command.Rank_JoinPlayer_Level, "Lv", s => s.Account, s => s.Account.Player.Lv,
                (a, v) => new Ranking_PlayerLv { Owner = a.Player.Id, Name = a.Player.Name, FamilyName = a.Player.FamilyName, Value = (short)v });
            OnBoard(Command.Rank_Player_Gold, Command.Rank_JoinPlayer_Gold, "Gold", s => s.Account, s => s.Account.Player.Gold,
                (a, v) => new Ranking_Gold { Owner = a.Player.Id, Name = a.Player.Name, Value = v });
            OnBoard(Command.Rank_Player_BattlePower, Command.Rank_JoinPlayer_BattlePower, "BattlePower", s => s.Account, s => s.Get<int>(ParameterCode.Count),
                (a, v) => new Ranking_PlayerBattlePower { Owner = a.Player.Id, Name = a.Player.Name, FamilyName = a.Player.FamilyName, Value = (int)v });
            // The family board is joined for the player's family, held by its chief's account; no family, no place.
            OnBoard(Command.Rank_Family_Level, Command.Rank_JoinFamily_Level, "FamilyLv",
                s => Accounts.Values.FirstOrDefault(a => a.Family != null && a.Family.Id == s.Account.Player.FamilyId), s => Families().First(f => f.Id == s.Account.Player.FamilyId).Lv,
                (a, v) => new Ranking_FamilyLv { Owner = a.Family.Id, Name = a.Family.Name, Value = (short)v });

            // The tasks come whole (the table's row with the player's progress), grouped by type.
            On(Command.GetData_Task, s => {
                Dictionary<TaskType, TaskContainerBase> tasks = new Dictionary<TaskType, TaskContainerBase>();
                foreach (TaskType type in Enum.GetValues(typeof(TaskType))) tasks[type] = new TaskContainerBase();
                foreach (Task task in s.Account.Tasks.Select(FullTask)) tasks[task.Type].AddTask(task.Id, task);
                s.Put(ParameterCode.DataObject, tasks, true);
                return ReturnCode.Succeed;
            });
            // A finished task's reward comes and the task is done; its new state goes out before the reply, which redraws it.
            On(Command.Task_Receive, s => {
                Simple_Task simple = s.Account.Tasks.Find(t => t.Id == s.Get<long>(ParameterCode.Id));
                if (simple == null || simple.State != TaskState.Finish) return ReturnCode.UnsatisfiedCondition;
                simple.State = TaskState.Get;
                Task task = FullTask(simple);
                Gain(s, task.R_Exp, task.R_Gold, task.R_Item);
                PushTo(s.Account, EventCode.Task_UpdateTaskList, (ParameterCode.Type, task.Type, false), (ParameterCode.DataList, new List<Simple_Task> { simple }, true));
                return ReturnCode.Success;
            });

            On(Command.GetMailData, s => {
                Dictionary<MailType, Dictionary<long, Mail>> mails = new Dictionary<MailType, Dictionary<long, Mail>>();
                foreach (MailType type in Enum.GetValues(typeof(MailType))) mails[type] = s.Account.Mails.Values.Where(m => m.Type == type).ToDictionary(m => m.Id);
                s.Put(ParameterCode.MailDict, mails, true);
                return ReturnCode.Succeed;
            });
            OnMail(Command.ReadMail, (s, mail) => {
                mail.State = MailState.Read;
                return ReturnCode.Success;
            });
            OnMail(Command.ReceiveMail, (s, mail) => {
                if (mail.ItemState != MailItemState.Unreceive) return ReturnCode.UnsatisfiedCondition;
                mail.ItemState = MailItemState.Received;
                Gain(s, 0, 0, mail.ItemArr);
                return ReturnCode.Success;
            });
            OnMail(Command.RemoveMail, (s, mail) => {
                if (mail.ItemState == MailItemState.Unreceive) return ReturnCode.UnsatisfiedCondition;
                s.Account.Mails.Remove(mail.Id);
                return ReturnCode.Success;
            });

            On(Command.Guide_GetData, s => {
                s.Put(ParameterCode.Data, s.Account.Guide);
                return ReturnCode.Success;
            });
            // A step is done; the first one gives the pet picked from the three (its index is the text).
            On(Command.Guide_Completed, s => {
                GuideType type = s.Get<GuideType>(ParameterCode.Type);
                if (type == GuideType.SelectPet && !s.Account.Guide.Contains(type)) {
                    Pet pet = Whole_Guide.SelectPetList[int.Parse(s.Get<string>(ParameterCode.Text))];
                    Hatch(s, new Simple_Item { ItemId = pet.Race,
                        DynamicPar_1 = Tools.ToJson(new[] { pet.Ap_HP, pet.Ap_Speed, pet.Ap_Atk, pet.Ap_BAtk, pet.Ap_Def, pet.Ap_BDef }) });
                }
                s.Account.Guide.Add(type);
                s.Put(ParameterCode.Type, type);
                return ReturnCode.Success;
            });
        }

        // A board's get and join: the rows go back as the list; a join puts the owner's value on the board first.
        void OnBoard<T>(Command get, Command join, string key, Func<Session, Account> owner, Func<Session, long> value, Func<Account, long, T> row) {
            Func<Session, ReturnCode> reply = s => {
                s.Put(ParameterCode.DataList, Board(key).Select(a => row(a, a.Ranks[key])).ToList(), true);
                return ReturnCode.Success;
            };
            On(get, reply);
            On(join, s => {
                Account a = owner(s);
                if (a == null) return ReturnCode.UnsatisfiedCondition;
                ReturnCode code = Join(a, key, value(s));
                return code == ReturnCode.Success ? reply(s) : code;
            });
        }

        // Those on a board, highest first (a family's place goes with its family).
        List<Account> Board(string key) {
            return Accounts.Values.Where(a => a.Player != null && a.Ranks.ContainsKey(key) && (key != "FamilyLv" || a.Family != null))
                .OrderByDescending(a => a.Ranks[key]).Take(BoardSize).ToList();
        }

        // A value goes on the board if it is above the owner's last one and, on a full board, above its last place.
        ReturnCode Join(Account a, string key, long value) {
            List<Account> board = Board(key);
            if (a.Ranks.TryGetValue(key, out long last) && value <= last) return ReturnCode.WithoutChange;
            if (board.Count == BoardSize && !board.Contains(a) && value <= board[^1].Ranks[key]) return ReturnCode.UnsatisfiedCondition;
            a.Ranks[key] = value;
            return ReturnCode.Success;
        }

        // The mail that ID and Type name; its id and type come back with the reply.
        void OnMail(Command command, Func<Session, Mail, ReturnCode> handler) {
            On(command, s => {
                s.Account.Mails.TryGetValue(s.Get<long>(ParameterCode.ID), out Mail mail);
                if (mail == null || mail.Type != s.Get<MailType>(ParameterCode.Type)) return ReturnCode.UnsatisfiedCondition;
                s.Put(ParameterCode.MailId, mail.Id);
                s.Put(ParameterCode.MailType, mail.Type);
                return handler(s, mail);
            });
        }

        static Task FullTask(Simple_Task simple) {
            Task task = Table<Task>("L_Task").First(t => t.TaskId == simple.TaskId);
            task.FullData(new Task(simple));
            return task;
        }

        // Each task of the table, the first daily one finished; a welcome mail with a gift and a notice.
        static void AddBoardDefaults(Account a) {
            a.Tasks ??= Table<Task>("L_Task").Select(t => new Simple_Task { Id = a.Player.Id * 1000 + t.TaskId, TaskId = t.TaskId,
                State = t.TaskId == 102 ? TaskState.Finish : TaskState.Accepted, FinishCount = t.TaskId == 102 ? t.NeedCount : t.NeedCount / 2 }).ToList();
            a.Mails ??= new List<Mail> {
                new Mail { Id = a.Player.Id * 100 + 1, Type = MailType.System, SubType = MailSubType.Sys_Login, State = MailState.Unread,
                    ItemState = MailItemState.Unreceive, ItemArr = "1001:10,1201:1", SendTime = DateTime.Now },
                new Mail { Id = a.Player.Id * 100 + 2, Type = MailType.System, State = MailState.Unread, ItemState = MailItemState.Received,
                    Title = "停机维护公告", Content = "服务器将于每周一早上6点停机维护1小时，请各位训练师提前下线。", SendTime = DateTime.Now.AddDays(-1) },
            }.ToDictionary(m => m.Id);
        }
    }
}
