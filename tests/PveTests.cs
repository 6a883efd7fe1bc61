/*
 * Plays the explore map and the world boss through a Game session. Enter lets a test change the
 * server's account after the client has entered the game. OpenExplore waits until the explore
 * window holds its info, and GotoWar fills the first team slot from the pet picker and starts the
 * battle. Tests then wait on battle-result frames, prompts, or the account's Explore, Player and
 * BossDamage values. Tests that change the boss's HP or return time, or add accounts to the
 * server's table, undo those changes in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameServerStandIn;
using Module_Lib.Define;
using UnityEngine;
using Xunit;

namespace Tests {
    // Explore (stages, battles, idle income, loot) and the world boss.
    public class PveTests {
        // A new player on the main screen; returns the account.
        static Account Enter(Game g, Action<Account> setup = null) {
            string name = g.EnterGame();
            Account a = g.Server.Accounts[name];
            // Runs after the client has entered, so these changes reach the server only unless the
            // caller also sets the client's copy, as the level does in the stage-seven test.
            setup?.Invoke(a);
            return a;
        }

        static void OpenExplore(Game g) {
            g.Do("click Canvas/gameMainPanel/House_110 OnButton");
            // ExploreInfo stays null until the window has received the explore data.
            Assert.True(g.Until(() => UIMgr.Instance.exploreWindow.ExploreInfo != null));
        }

        // The names of the enemies the explore map shows.
        static string Enemies() {
            Transform c = UIMgr.Instance.exploreWindow.mapPetSlotContainer;
            // A slot with no pet adds an empty name to the space-separated list.
            return string.Join(" ", Enumerable.Range(0, c.childCount).Select(i => c.GetChild(i).GetComponent<MapPetSlot>().Pet?.Name));
        }

        // Picks the first pet of the list into the first slot and goes to war.
        static void GotoWar(Game g) {
            g.Do("click Canvas/modal_GotoWar/petSlotList0 OnButton");
            // A short pause lets the pet picker open before its slot is clicked.
            g.Until(() => false, 0.1f);
            g.Do("click Canvas/modal_SelectPet/petSlotContainer/minPetSlotPrefab(Clone)#1 OnButton");
            g.Do("click Canvas/modal_GotoWar OnGotoWarButton");
        }

        [Fact]
        public void ExploreMapShowsTheStagesAndAWinClearsTheNextStageWithRewards() {
            using Game g = new Game();
            Account a = Enter(g);
            OpenExplore(g);
            Assert.True(g.Shows("未通过任何关卡"));
            Assert.True(g.Shows("角色 <color=#0f0>1级</color> 可挑战下一关卡"));
            Assert.True(g.Shows("泡泡鱼"));
            Assert.Equal("泡泡鱼", Enemies());
            g.Do("click Canvas/exploreWindow OnBattleButton");
            // Going to war with an empty team is refused.
            g.Do("click Canvas/modal_GotoWar OnGotoWarButton");
            Assert.True(g.Until(() => g.Prompted("至少需要选择1个精灵出战")));
            GotoWar(g);
            Assert.True(g.Until(() => g.Shows("泡泡鱼(1)")), g.Screen);
            g.Do("click Canvas/battlePanel OnSetSpeedButton");
            Assert.Equal(2f, UIMgr.Instance.battlePanel.playSpeed);
            g.Do("click Canvas/battlePanel OnPassButton");
            // The skip button needs player level 30, so the battle plays out in full.
            Assert.True(g.Until(() => g.Prompted("达到<color=#0f0>30级</color>以上的玩家才可以使用跳过战斗按钮哦！")));
            // Waits up to 30 seconds for the win frame with its 1800 exp reward.
            Assert.True(g.Until(() => UIMgr.Instance.modal_BattleResult.rect_winFrame.activeSelf && g.Shows("1800"), 30), g.Screen);
            g.Do("click Canvas/modal_BattleResult OnConfirmButton");
            Assert.True(g.Until(() => g.Shows("已通过 <color=#0f0>关卡1</color>")));
            // Clearing stage 1 raises the level needed for the next stage to 4, and the map shows
            // the next stage's enemies.
            Assert.True(g.Shows("角色 <color=#0f0>4级</color> 可挑战下一关卡"));
            Assert.True(g.Until(() => Enemies() == "石甲虫 石甲虫"), Enemies());
            Assert.Equal(1, a.Explore.Checkpoint);
            Assert.Equal(1800, a.Player.Exp);
            Assert.Contains(a.ItemList, i => i.ItemId == 1001);
        }

        [Fact]
        public void AfterStageSevenTheMapShowsStagesEightToFourteenAndStageEightIsFought() {
            using Game g = new Game();
            Account a = Enter(g, x => {
                x.Explore.Checkpoint = 6;
                // Level 40 is set on both sides, and attack 1000 on the server's pets makes the
                // win reliable.
                x.Player.Lv = GameData_Player.Instance.Player.Lv = 40;
                x.Pets.ForEach(p => p.At_Atk = 1000);
            });
            OpenExplore(g);
            g.Do("click Canvas/exploreWindow OnBattleButton");
            GotoWar(g);
            Assert.True(g.Until(() => UIMgr.Instance.modal_BattleResult.rect_winFrame.activeInHierarchy, 30), g.Screen);
            g.Do("click Canvas/modal_BattleResult OnConfirmButton");
            Assert.True(g.Until(() => !UIMgr.Instance.battlePanel.gameObject.activeSelf && g.Shows("辉翼鹰(BOSS)")), g.Screen);
            // After stage 7 the map shows the next page's boss and no longer the previous one.
            Assert.False(g.Shows("岩甲兽(BOSS)"));
            g.Do("click Canvas/exploreWindow OnBattleButton");
            GotoWar(g);
            Assert.True(g.Until(() => a.Explore.Checkpoint == 8), g.Screen);
        }

        [Fact]
        public void AWeakerTeamLosesAndTheStageStays() {
            using Game g = new Game();
            // Pets with 10 HP and no attack, defence or speed lose stage 1.
            Account a = Enter(g, x => x.Pets.ForEach(p => { p.At_MaxHP = 10; p.At_Speed = p.At_Atk = p.At_BAtk = p.At_Def = p.At_BDef = 0; }));
            OpenExplore(g);
            g.Do("click Canvas/exploreWindow OnBattleButton");
            GotoWar(g);
            Assert.True(g.Until(() => UIMgr.Instance.modal_BattleResult.rect_failFrame.activeSelf, 30), g.Screen);
            Assert.Equal(0, a.Explore.Checkpoint);
        }

        [Fact]
        public void TheNextStageNeedsTheLevel() {
            using Game g = new Game();
            Enter(g, a => a.Explore.Checkpoint = 1);
            OpenExplore(g);
            g.Do("click Canvas/exploreWindow OnBattleButton");
            // Checkpoint 1 with player level 1 is below the level 4 needed for stage 2.
            Assert.True(g.Until(() => g.Prompted("需要角色等级达到 <color=#0f0>4级</color> 才可挑战")));
            g.Do("click Canvas/exploreWindow OnExploreInfoButton");
            Assert.True(g.Shows("当前已通过关卡 <color=#0f0>1</color>"));
            // Passing stage 1 earns 1800 exp per hour of idle time.
            Assert.True(g.Shows("每小时经验收益  <color=#0f0>1800</color>"));
        }

        [Fact]
        public void IdleIncomeIsClaimedOnceItIsThere() {
            using Game g = new Game();
            Account a = Enter(g);
            OpenExplore(g);
            g.Do("click Canvas/exploreWindow OnClaimResButton");
            Assert.True(g.Until(() => g.Prompted("没有可领取的资源")));
            g.Do("click Canvas/exploreWindow OnCloseButton");
            Assert.True(g.Until(() => !UIMgr.Instance.exploreWindow.gameObject.activeSelf));
            a.Explore.Checkpoint = 1;
            // An hour of idle time at checkpoint 1 makes about 1800 exp claimable.
            a.ExploreIdleSince = DateTime.Now.AddHours(-1);
            OpenExplore(g);
            Assert.True(g.Shows("1800"));
            long gold = a.Player.Gold;
            g.Do("click Canvas/exploreWindow OnClaimResButton");
            // Uses >= because more time passes before the claim is handled.
            Assert.True(g.Until(() => a.Player.Exp >= 1800 && GameData_Player.Instance.Player.Exp >= 1800));
            Assert.True(a.Player.Gold - gold >= 1080);
            // Only the fractional remainder of the idle exp is left after the claim.
            Assert.True(a.Explore.WR_Exp < 1);
        }

        [Fact]
        public void TheSeedAccountsStoredLootIsClaimedOnce() {
            using Game g = new Game();
            g.Connect();
            // Logs in to a prepared account that already has stored loot.
            g.Login("seeduser", "seed1234");
            Assert.True(g.Until(() => UIMgr.Instance.gameMainPanel.gameObject.activeSelf));
            Account a = g.Server.Accounts["seeduser"];
            int count = a.ItemList.Find(i => i.ItemId == 1001).Count;
            OpenExplore(g);
            g.Do("click Canvas/exploreWindow OnSpoilsButton");
            // The stored loot shows as a single entry.
            Assert.True(g.Until(() => UIMgr.Instance.exploreWindow.receiveFrame.container.childCount == 1));
            g.Do("click Canvas/exploreWindow/receiveFrame OnCliamButton");
            Assert.True(g.Until(() => !UIMgr.Instance.exploreWindow.receiveFrame.gameObject.activeSelf));
            // Claiming adds one item 1001 on the server.
            Assert.Equal(count + 1, a.ItemList.Find(i => i.ItemId == 1001).Count);
            g.Do("click Canvas/exploreWindow OnSpoilsButton");
            g.Until(() => false, 0.5f);
            g.Do("click Canvas/exploreWindow/receiveFrame OnCliamButton");
            // A second claim finds nothing left and is refused.
            Assert.True(g.Until(() => g.Prompted("没有可领取的战利品")));
        }

        [Fact]
        public void TheWorldBossShowsItsTierAndTakesTheTeamsPowerAsDamage() {
            using Game g = new Game();
            Account a = Enter(g);
            g.Do("click Canvas/gameMainPanel OnWorldBossButton");
            // A new player's bracket is the tier for levels 10 to 39.
            Assert.True(g.Until(() => g.Shows("挑战所需等级：<color=#0f0>10~39级</color>")));
            Assert.True(g.Shows("冰霜巨人"));
            long hp = g.Server.BossHP[1];
            g.Do("click Canvas/worldBossWindow OnBattleButton");
            GotoWar(g);
            Assert.True(g.Until(() => g.Shows("本次一共造成了")), g.Screen);
            long damage = a.BossDamage[WorldBossType.Simple];
            Assert.True(damage > 0);
            // The boss loses exactly the damage recorded for the account.
            Assert.Equal(hp - damage, g.Server.BossHP[1]);
            Assert.True(g.Shows("<size=24>" + damage + "</size>"));
            // A battle puts the next attempt more than three hours away.
            Assert.True(a.WorldBoss.NextBattleTime > DateTime.Now.AddHours(3));
            g.Do("click Canvas/worldBossWindow OnRewardButton");
            Assert.Equal(1, UIMgr.Instance.worldBossWindow.rewardModal.container_kill.childCount);
        }

        [Fact]
        public void AFallenBossCannotBeAttacked() {
            using Game g = new Game();
            Enter(g);
            g.Do("click Canvas/gameMainPanel OnWorldBossButton");
            Assert.True(g.Until(() => g.Shows("冰霜巨人")));
            long hp = g.Server.BossHP[1];
            // HP 0 with a return time one hour ahead makes the boss unavailable to attack.
            g.Server.BossHP[1] = 0;
            g.Server.BossBack[1] = DateTime.Now.AddHours(1);
            try {
                g.Do("click Canvas/worldBossWindow OnBattleButton");
                GotoWar(g);
                Assert.True(g.Until(() => g.Prompted("当前没有Boss可以挑战")), g.Screen);
            } finally {
                g.Server.BossHP[1] = hp;
                g.Server.BossBack[1] = DateTime.MinValue;
            }
        }

        [Fact]
        public void TheDamageRankingPagesByTen() {
            using Game g = new Game();
            Account a = Enter(g);
            for (int i = 0; i < 12; i++) {
                // Twelve ranked accounts with damage 1000 to 1011; the player has no damage and is
                // not ranked.
                g.Server.Accounts["rank" + i] = new Account { Username = "rank" + i, Player = new Player { Id = 90000 + i, Name = "r" + i, Lv = 20 },
                    BossDamage = { [WorldBossType.Simple] = 1000 + i } };
            }
            try {
                g.Do("click Canvas/gameMainPanel OnWorldBossButton");
                Assert.True(g.Until(() => g.Shows("冰霜巨人")));
                g.Do("click Canvas/worldBossWindow OnRankingButton");
                // With ten per page, 12 entries make 2 pages: 1011 down to 1002 on page 1, and
                // 1001 and 1000 on page 2.
                Assert.True(g.Until(() => g.Shows("1/2")), g.Screen);
                Assert.True(g.Shows("未入榜"));
                Assert.True(g.Shows("1011"));
                g.Do("click Canvas/worldBossWindow/rankingModal OnRightPageButton");
                Assert.True(g.Shows("2/2"));
                Assert.True(g.Shows("1000"));
            } finally {
                // Removes the added accounts even when an assert fails.
                for (int i = 0; i < 12; i++) g.Server.Accounts.Remove("rank" + i);
            }
        }
    }
}
