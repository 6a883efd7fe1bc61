// Stand-in for the game server: the PVE head (explore, battles, the pub, the world boss).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Module_Lib;
using Module_Lib.Define;
using Module_Lib.Simple;
using Module_Lib.Whole;

namespace GameServerStandIn {
    public partial class Account {
        public ExploreInfo Explore;
        // When the idle income was last added to Explore.
        public DateTime ExploreIdleSince;
        // Damage dealt to each tier's current boss (the damage ranking).
        public Dictionary<WorldBossType, long> BossDamage = new Dictionary<WorldBossType, long>();
    }

    public partial class GameServer {
        // The monster each boss tier (1 to 4) sends out; it stays away this long after it falls.
        static readonly int[] bossMonsters = { 0, 201, 202, 203, 204 };
        static readonly TimeSpan bossRespawn = TimeSpan.FromHours(1);
        public readonly long[] BossHP = new long[5];
        public readonly DateTime[] BossBack = new DateTime[5];
        const int BattleBgm = 20100;
        Dictionary<int, Explore> stages;
        Dictionary<int, Pet> monsters;
        // What a fighter without a skill of its own (the table's monsters) strikes with: the first active skill.
        int plainSkill;

        void AddPveHandlers() {
            stages = Table<Explore>("L_Explore").ToDictionary(e => e.Checkpoint);
            monsters = Table<Pet>("L_Monster").ToDictionary(m => (int)m.Id);
            plainSkill = Table<PetActiveSkill>("L_PetActiveSkill")[0].SkillId;
            for (int t = 1; t <= 4; t++) BossHP[t] = monsters[bossMonsters[t]].At_MaxHP;

            On(Command.Explore_GetFunExplorationData, s => {
                s.Put(ParameterCode.DataDict, Idle(s.Account));
                return ReturnCode.Success;
            });
            // The stronger side (battle power) wins; a win clears the next stage and brings an hour of its idle income.
            On(Command.Explore_Exploration, s => {
                ExploreInfo info = Idle(s.Account);
                if (!stages.TryGetValue(info.Checkpoint + 1, out Explore stage)) return ReturnCode.UnsatisfiedCondition;
                BattleResult result = new BattleResult { battleType = BattleType.PvE, bg = stage.BattleBG, bgm = BattleBgm };
                if (Fight(result, Team(s), Tools.ToObject<List<int>>(stage.MonsterArr)
                    .Select((id, i) => (Fighter(monsters[id], id * 100L + i, monsters[id].At_MaxHP), monsters[id])).ToList())) {
                    info.Checkpoint++;
                    result.win_exp = (long)(stage.Idle_Exp * 3600);
                    result.win_gold = (long)(stage.Idle_Gold * 3600);
                    result.win_item = stage.Idle_Item;
                    Gain(s, result.win_exp, result.win_gold, stage.Idle_Item);
                }
                s.Put(ParameterCode.DataDict, result, true);
                s.Put(ParameterCode.DataList, info);
                return ReturnCode.Success;
            });
            On(Command.Explore_ClaimRes, s => {
                ExploreInfo info = Idle(s.Account);
                Gain(s, (long)info.WR_Exp, (long)info.WR_Gold, null);
                info.WR_Exp = info.WR_Gold = 0;
                s.Put(ParameterCode.DataDict, info);
                return ReturnCode.Success;
            });
            On(Command.Explore_GetFunExplorationItem, s => {
                ExploreInfo info = Idle(s.Account);
                Gain(s, 0, 0, info.WR_Item);
                info.WR_Item = string.Empty;
                s.Put(ParameterCode.Explore, info);
                return ReturnCode.Success;
            });

            On(Command.WorldBoss_GetWorldBossData, s => {
                for (int t = 1; t <= 4; t++) Boss(t);
                s.Put(ParameterCode.Base, new WorldBossData {
                    MonsterId_1 = bossMonsters[1], MonsterHP_1 = BossHP[1], NextBattleTime_1 = BossBack[1],
                    MonsterId_2 = bossMonsters[2], MonsterHP_2 = BossHP[2], NextBattleTime_2 = BossBack[2],
                    MonsterId_3 = bossMonsters[3], MonsterHP_3 = BossHP[3], NextBattleTime_3 = BossBack[3],
                    MonsterId_4 = bossMonsters[4], MonsterHP_4 = BossHP[4], NextBattleTime_4 = BossBack[4] });
                return ReturnCode.Success;
            });
            // One round: each pet strikes for its battle power; the boss falls when its health runs out.
            On(Command.WorldBoss_Battle, s => {
                WorldBossType type = s.Get<WorldBossType>(ParameterCode.Type);
                int t = (int)type;
                if (Boss(t) == 0) return ReturnCode.WorldBoss_NoMonster;
                Pet monster = monsters[bossMonsters[t]];
                List<(Simple_Pet, Pet)> team = Team(s);
                BattleResult result = new BattleResult { battleType = BattleType.Boss, bg = 1, bgm = BattleBgm,
                    friendsPetList = team.Select(f => f.Item1).ToList(), enemyPetList = { Fighter(monster, monster.Id * 100, BossHP[t]) } };
                long damage = Strike(result, team, result.enemyPetList, (p, f) => Whole_Pet.ComputeBattlePower(p), 1);
                if ((BossHP[t] -= damage) == 0) {
                    result.winner = Camp.Player;
                    BossBack[t] = DateTime.Now + bossRespawn;
                }
                s.Account.BossDamage[type] = s.Account.BossDamage.GetValueOrDefault(type) + damage;
                s.Account.WorldBoss.NextBattleTime = DateTime.Now.AddSeconds(14400);
                s.Put(ParameterCode.BattleResult, result, true);
                s.Put(ParameterCode.GetMoney, damage);
                return ReturnCode.Success;
            });
            On(Command.Rank_WorldBoss, s => {
                WorldBossType type = s.Get<WorldBossType>(ParameterCode.Type);
                s.Put(ParameterCode.Type, type);
                s.Put(ParameterCode.DataList, Accounts.Values.Where(a => a.Player != null && a.BossDamage.GetValueOrDefault(type) > 0)
                    .OrderByDescending(a => a.BossDamage[type])
                    .Select(a => new Ranking_WorldBoss { Owner = a.Player.Id, Name = a.Player.Name, Lv = a.Player.Lv, Value = a.BossDamage[type] })
                    .ToList(), true);
                return ReturnCode.Success;
            });
        }

        // The account's explore progress with the idle income since the last look added, up to eight hours' worth.
        ExploreInfo Idle(Account a) {
            DateTime now = DateTime.Now;
            double seconds = (now - a.ExploreIdleSince).TotalSeconds;
            a.ExploreIdleSince = now;
            ExploreInfo info = a.Explore;
            if (!stages.TryGetValue(info.Checkpoint, out Explore stage)) return info;
            info.WR_Exp = (float)Math.Min(info.WR_Exp + stage.Idle_Exp * seconds, stage.Idle_Exp * 3600 * 8);
            info.WR_Gold = (float)Math.Min(info.WR_Gold + stage.Idle_Gold * seconds, stage.Idle_Gold * 3600 * 8);
            return info;
        }

        // A tier's boss health; a fallen boss comes back at full (and its ranking starts anew) once its time away is over.
        long Boss(int t) {
            if (BossHP[t] == 0 && DateTime.Now >= BossBack[t]) {
                BossHP[t] = monsters[bossMonsters[t]].At_MaxHP;
                foreach (Account a in Accounts.Values) a.BossDamage.Remove((WorldBossType)t);
            }
            return BossHP[t];
        }

        // The player's chosen pets (List), at full health.
        static List<(Simple_Pet, Pet)> Team(Session s) {
            List<long> ids = s.Get<List<long>>(ParameterCode.List);
            return s.Account.Pets.Where(p => ids.Contains(p.Id)).Select(p => (Fighter(p, p.Id, p.At_MaxHP), p)).ToList();
        }

        // The stronger side (battle power) wins: each blow of its pets takes half a foe's health, so every loser falls at its
        // second blow. Returns whether the player's side won.
        bool Fight(BattleResult result, List<(Simple_Pet, Pet)> team, List<(Simple_Pet, Pet)> foes) {
            bool won = team.Sum(f => Whole_Pet.ComputeBattlePower(f.Item2)) >= foes.Sum(f => Whole_Pet.ComputeBattlePower(f.Item2));
            result.winner = won ? Camp.Player : 0;
            result.friendsPetList = team.Select(f => f.Item1).ToList();
            result.enemyPetList = foes.Select(f => f.Item1).ToList();
            Strike(result, won ? team : foes, (won ? foes : team).Select(f => f.Item1).ToList(), (p, f) => (f.At_MaxHP + 1) / 2, int.MaxValue);
            return won;
        }

        static Simple_Pet Fighter(Pet p, long id, long hp) {
            return new Simple_Pet { Id = id, Race = p.Race, Phases = p.Phases, Lv = p.Lv, Department = p.Department, Evaluate = p.Evaluate,
                At_HP = hp, At_MaxHP = p.At_MaxHP };
        }

        // Adds the rounds: in each, every striker in turn uses its first skill on the first standing target for
        // blow(striker, target), until the targets fall or the rounds are over; returns the damage done.
        long Strike(BattleResult result, List<(Simple_Pet, Pet)> strikers, List<Simple_Pet> targets, Func<Pet, Simple_Pet, long> blow, int rounds) {
            Dictionary<Simple_Pet, long> hp = targets.ToDictionary(f => f, f => f.At_HP);
            long done = 0;
            int fallen = 0;
            for (int r = 0; r < rounds && fallen < targets.Count; r++) {
                BattleRound round = new BattleRound();
                foreach ((Simple_Pet striker, Pet pet) in strikers) {
                    if (fallen == targets.Count) break;
                    Simple_Pet target = targets[fallen];
                    int skill = pet.Skill_1?.SkillId ?? plainSkill;
                    long damage = Math.Min(hp[target], blow(pet, target));
                    hp[target] -= damage;
                    done += damage;
                    round.operateList.Add(new BattleRoundOperate { id = striker.Id, type = BattleOperateType.UseActive, key = skill });
                    round.operateList.Add(new BattleRoundOperate { id = target.Id, type = BattleOperateType.Damage, key = skill, value = (int)damage });
                    if (hp[target] > 0) continue;
                    round.operateList.Add(new BattleRoundOperate { id = target.Id, type = BattleOperateType.Die });
                    fallen++;
                }
                result.roundList.Add(round);
            }
            return done;
        }

        // Exp and gold by the player's pushes, items into the bag by the AddItemList push.
        void Gain(Session s, long exp, long gold, string items) {
            Player player = s.Account.Player;
            if (exp > 0) {
                player.Exp += exp;
                s.Push(EventCode.AddExp, (ParameterCode.Slot, exp, false), (ParameterCode.ReturnCode, true, false));
            }
            Earn(s, CurrencyType.Gold, gold, true);
            AddItems(s, true, false, KeyValue.ToList(items));
        }
    }
}
