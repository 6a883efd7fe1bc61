/*
 * Holds the client's records for tasks, exploration idle rewards, daily activity counters, the
 * world boss and ranking rows. Task keeps table fields and server progress in one object. FullData
 * copies only Id, State and FinishCount, so a table copy keeps its name, target and rewards.
 * TaskContainerBase keeps tasks by Id, so a later progress update changes the held object in
 * place. The other classes carry values only.
 */
using System;
using System.Collections.Generic;
using Module_Lib.Simple;

namespace Module_Lib.Define {
    public class Task {
        public long Id;
        public int TaskId;
        public TaskType Type;
        public string Name;
        public string Info;
        public string TargetInfo;
        public int Icon;
        public int Star;
        public TaskTargetType TargetType;
        public int Target1;
        public int NeedCount;
        public long R_Exp;
        public long R_Gold;
        public string R_Item;
        public TaskState State;
        public int FinishCount;

        public Task() { }

        /// <summary>A task holding only the server's progress values.</summary>
        public Task(Simple_Task simpleTask) {
            // Only these four fields are set here; name, target, rewards and the rest stay at
            // their defaults.
            Id = simpleTask.Id;
            TaskId = simpleTask.TaskId;
            State = simpleTask.State;
            FinishCount = simpleTask.FinishCount;
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy, but every field here is a value type or a string,
        /// so the copy can be changed without touching the original.
        /// </summary>
        public Task Clone() { return (Task)MemberwiseClone(); }

        /// <summary>Copies the server's progress values onto this table copy.</summary>
        public void FullData(Task dynamicData) {
            // TaskId and the table fields are left as they are; only the progress values move.
            Id = dynamicData.Id;
            State = dynamicData.State;
            FinishCount = dynamicData.FinishCount;
        }
    }

    public class TaskContainerBase {
        /// <summary>
        /// UpdateTask looks tasks up by Task.Id, so AddTask has to be given that same id for a
        /// later update to find the task.
        /// </summary>
        public Dictionary<long, Task> TaskDict = new Dictionary<long, Task>();

        public void AddTask(long id, Task task) { TaskDict[id] = task; }

        // A task already held takes the new progress in place, so those showing it see the change.
        public void UpdateTask(Task task) { if (TaskDict.TryGetValue(task.Id, out Task held)) held.FullData(task); else TaskDict[task.Id] = task; }

        /// <summary>
        /// Returns a new list, so callers may sort or filter it, but the Task objects inside are
        /// the held ones.
        /// </summary>
        public List<Task> GetTaskList() { return new List<Task>(TaskDict.Values); }
    }

    public class Explore {
        public int Checkpoint;
        public short Lv;
        public int BattleBG;
        public int IconIndex;
        public string MonsterArr;
        public float Idle_Exp;
        public float Idle_Gold;
        public string Idle_Item;
        public string Idle_RateItem;
    }

    public class ExploreInfo {
        public int Checkpoint;
        public float WR_Exp;
        public float WR_Gold;
        public string WR_Item = string.Empty;
    }

    public class ActivityPlayerWholeData {
        public int DayAdsCount;
        public int OnlineRewardCount;
        public DateTime NextOnlineRewardTime;
    }

    /// <summary>
    /// Fields that share a suffix from 1 to 4 go together: a monster id, its HP and its next battle
    /// time.
    /// </summary>
    public class WorldBossData {
        public int MonsterId_1;
        public int MonsterId_2;
        public int MonsterId_3;
        public int MonsterId_4;
        public long MonsterHP_1;
        public long MonsterHP_2;
        public long MonsterHP_3;
        public long MonsterHP_4;
        public DateTime NextBattleTime_1;
        public DateTime NextBattleTime_2;
        public DateTime NextBattleTime_3;
        public DateTime NextBattleTime_4;
    }

    public class WorldBossPlayerData {
        public DateTime NextBattleTime;
    }

    /// <summary>
    /// The ranking rows share Owner and Name but differ in the type of Value: short for levels, int
    /// for battle power, and long for gold and the world boss.
    /// </summary>
    public class Ranking_PlayerLv {
        public long Owner;
        public string Name;
        public string FamilyName;
        public short Value;
    }

    public class Ranking_PlayerBattlePower {
        public long Owner;
        public string Name;
        public string FamilyName;
        public int Value;
    }

    public class Ranking_Gold {
        public long Owner;
        public string Name;
        public long Value;
    }

    public class Ranking_FamilyLv {
        public long Owner;
        public string Name;
        public short Value;
    }

    public class Ranking_WorldBoss {
        public long Owner;
        public string Name;
        public short Lv;
        public long Value;
    }
}
