/*
 * Drives the game client through its panels with a Game harness. Each "click" or "type" command
 * names an object path and a method, and Until waits for the screen, a prompt or the server-side
 * Account to show the result. Each test builds and disposes its own Game. Most tests enter as a
 * fresh account through Enter; two log in as seeded accounts, and their assertions depend on that
 * saved state. Assertions read both client singletons, such as GameData_Ranking, and the server
 * Account, so each check also confirms that the two sides agree after a round trip.
 */
using System.Linq;
using GameServerStandIn;
using Module_Lib.Define;
using Module_Lib.Simple;
using UnityEngine;
using Xunit;

namespace Tests {
    // Rankings, tasks, mail and the guide.
    public class BoardTests {
        /// <summary>
        /// Returns the server-side account of a newly entered player, using EnterGame's result as
        /// the key into Accounts.
        /// </summary>
        static Account Enter(Game g) {
            return g.Server.Accounts[g.EnterGame()];
        }

        /// <summary>
        /// Sums Count over every bag entry with this item id, so an item split across stacks is
        /// counted in full; an absent item gives 0, since Sum over no entries is 0.
        /// </summary>
        static int Count(Account a, int itemId) {
            return a.ItemList.Where(i => i.ItemId == itemId).Sum(i => i.Count);
        }

        [Fact]
        public void ABoardShowsItsPlayersAndTheOwnPlaceOnceThePlayerApplies() {
            using Game g = new Game();
            Account a = Enter(g);
            g.Do("click Canvas/gameMainPanel OnRankingButton");
            g.Do("click Canvas/rankingWindow OnPlayerLvToggle true");
            RW_PlayerLvFrame frame = UIMgr.Instance.rankingWindow.playerLvFrame;
            // Seed players are already on the board; the frame's own place keeps the not-ranked
            // text until an apply reaches the server.
            Assert.True(g.Until(() => g.Shows("林泉") && g.Shows("北斗")), g.Screen);
            Assert.Equal("未入榜", frame.text_index.text);
            g.Do("click Canvas/rankingWindow/playerLvFrame OnApplyButton");
            // The text changes only after the apply reply is handled, so the checks that follow
            // read settled data.
            Assert.True(g.Until(() => frame.text_index.text != "未入榜"));
            // Ranks stores the submitted figure, here the new player's level of 1, not a place.
            // Being the lowest value, the player lands in the last row, so the shown place equals
            // the row count, while the top row holds 35.
            Assert.Equal(1, a.Ranks["Lv"]);
            var rows = GameData_Ranking.Instance.GetRankingList_PlayerLv();
            Assert.Equal(rows.Count.ToString(), frame.text_index.text);
            Assert.Equal(a.Player.Name, rows.Last().Name);
            Assert.Equal(35, rows[0].Value);
        }

        [Fact]
        public void JoiningTakesOnlyARaisedFigureAndAFamilyBoardNeedsAFamily() {
            using Game g = new Game();
            Account a = Enter(g);
            g.Do("click Canvas/gameMainPanel OnRankingButton");
            // The battle power goes on its board as soon as the board shows it.
            g.Do("click Canvas/rankingWindow OnPlayerBattlePowerToggle true");
            // Both conditions are awaited together so the stored value is read only after the
            // server has recorded it.
            Assert.True(g.Until(() => a.Ranks.ContainsKey("BattlePower") && UIMgr.Instance.rankingWindow.playerBattlePowerFrame.text_index.text != "未入榜"));
            // The stored figure must equal the battle power the client computes from its own pet
            // list, so client and server must reckon it alike.
            Assert.Equal(Module_Lib.Whole.Whole_Player.GetBattlePower(GameData_Pet.Instance.GetPetList()), a.Ranks["BattlePower"]);
            g.Do("click Canvas/rankingWindow OnGoldToggle true");
            Assert.True(g.Until(() => g.Shows("流云")));
            g.Do("click Canvas/rankingWindow/goldFrame OnApplyButton");
            Assert.True(g.Until(() => g.Prompted("申请成功，当前处于排行榜第")));
            // The first gold apply succeeds and stores the current gold as the figure.
            Assert.Equal(a.Player.Gold, a.Ranks["Gold"]);
            // A second apply with unchanged gold is refused, because only a risen figure replaces
            // the stored one.
            g.Do("click Canvas/rankingWindow/goldFrame OnApplyButton");
            Assert.True(g.Until(() => g.Prompted("你的金钱数量没有超过上一次的数值")));
            g.Do("click Canvas/rankingWindow OnFamilyLvToggle true");
            Assert.True(g.Until(() => g.Shows("星辰") && g.Shows("晨曦")));
            // A fresh account has no family, so the family-level apply is refused and no FamilyLv
            // key is added.
            g.Do("click Canvas/rankingWindow/familyLvFrame OnApplyButton");
            Assert.True(g.Until(() => g.Prompted("你的家族等级不满足进入排行榜的条件")));
            Assert.False(a.Ranks.ContainsKey("FamilyLv"));
        }

        // boarduser joins the gold board; baguser, who never did, is not on it.
        [Fact]
        public void AnotherSeedPlayersPlaceIsNotTheOwn() {
            // Each pass creates and disposes its own Game inside the loop body, so the two logins
            // use separate clients.
            foreach (var (user, password) in new[] { ("boarduser", "seed1234"), ("baguser", "bag1234") }) {
                using Game g = new Game();
                g.Connect();
                g.Login(user, password);
                // Login returns no account key, so the test waits for the main panel instead of
                // going through Enter.
                Assert.True(g.Until(() => UIMgr.Instance.gameMainPanel.gameObject.activeSelf), g.Screen);
                g.Do("click Canvas/gameMainPanel OnRankingButton");
                g.Do("click Canvas/rankingWindow OnGoldToggle true");
                Assert.True(g.Until(() => g.Shows("流云")), g.Screen);
                // The own place must stay not-ranked for baguser even though another account is on
                // the board, so the place is matched to this player and not to any row.
                if (user == "baguser") Assert.Equal("未入榜", UIMgr.Instance.rankingWindow.goldFrame.text_index.text);
                else {
                    g.Do("click Canvas/rankingWindow/goldFrame OnApplyButton");
                    Assert.True(g.Until(() => g.Prompted("申请成功")));
                }
            }
        }

        [Fact]
        public void TasksShowByTypeAndAFinishedOneGivesItsReward() {
            using Game g = new Game();
            Account a = Enter(g);
            TaskWindow w = UIMgr.Instance.taskWindow;
            // The task red point is already lit on entry because a daily task is finished and
            // unclaimed.
            Assert.True(UIMgr.Instance.gameMainPanel.redPoint_Task.gameObject.activeSelf);
            g.Do("click Canvas/gameMainPanel OnTaskButton");
            g.Do("click Canvas/taskWindow OnDayToggle true");
            // The hidden-box task waits for level 10; the finished one is picked first.
            Assert.True(g.Shows("日常进化") && !g.Shows("日常寻宝"), g.Screen);
            Assert.True(w.button_receive.activeSelf);
            // Gold and the count of item 1201 are read before claiming, so the reward can be
            // checked as a difference: 2000 gold and one of item 1201.
            long gold = a.Player.Gold;
            int coins = Count(a, 1201);
            g.Do("click Canvas/taskWindow OnReceiveButton");
            // Once the claim is handled, the received icon replaces the button; with nothing left
            // to claim, the main red point goes out.
            Assert.True(g.Until(() => w.receiceIcon.activeSelf && !w.button_receive.activeSelf));
            Assert.False(UIMgr.Instance.gameMainPanel.redPoint_Task.gameObject.activeSelf);
            // On the server, task 102 moves to the Get state.
            Assert.Equal(TaskState.Get, a.Tasks.Find(t => t.TaskId == 102).State);
            Assert.Equal(gold + 2000, a.Player.Gold);
            Assert.Equal(coins + 1, Count(a, 1201));
            g.Do("click Canvas/taskWindow OnWeekToggle true");
            Assert.False(w.infoFrame.activeSelf);
            g.Do("click Canvas/taskWindow OnMonthToggle true");
            // The monthly task shows its progress as 2/5 while it is still Accepted.
            Assert.True(g.Shows("每月进化") && g.Shows("2/5"));
            // An unfinished task gives nothing, even if asked.
            Cmd_Task.Receive(TaskType.Month, a.Tasks.Find(t => t.TaskId == 301).Id);
            // Until is given a one-second wait here, and the test expects the state never to leave
            // Accepted within it; gold is then rechecked against the figure left by the daily
            // claim.
            Assert.False(g.Until(() => a.Tasks.Find(t => t.TaskId == 301).State != TaskState.Accepted, 1));
            Assert.Equal(gold + 2000, a.Player.Gold);
        }

        [Fact]
        public void MailIsReadClaimedAndDeletedAndTheRedPointFollowsTheUnread() {
            using Game g = new Game();
            Account a = Enter(g);
            // The red point is held as a GameObject so it can be rechecked after each step.
            GameObject redPoint = UIMgr.Instance.gameMainPanel.redPoint_Mail.gameObject;
            Assert.True(redPoint.activeSelf);
            g.Do("click Canvas/gameMainPanel OnMailButton");
            // The header counts mails against a cap of 20, starting with two.
            Assert.True(g.Shows("邮件 <color=#0f0>(2/20)</color>") && g.Shows("《欢迎加入放置精灵》") && g.Shows("《停机维护公告》"));
            // Newest first: the notice of yesterday is the second row.
            g.Do("click Canvas/mailWindow/container/slotPrefab(Clone)#1 OnButton");
            // Opening a mail marks exactly one mail as Read on the server.
            Assert.True(g.Until(() => a.Mails.Values.Count(m => m.State == MailState.Read) == 1));
            Assert.True(g.Shows("服务器将于每周一早上6点停机维护1小时，请各位训练师提前下线。"));
            // The point stays lit because the other mail is still unread.
            Assert.True(redPoint.activeSelf);
            g.Do("click Canvas/mailWindow/mailInfoFrame OnRemoveButton");
            // The details fade out before the next mail can open them.
            Assert.True(g.Until(() => g.Prompted("删除成功") && g.Shows("(1/20)") && !UIMgr.Instance.mailWindow.mailInfoFrame.gameObject.activeSelf));
            // Deleting removes the mail from the server dictionary, leaving only the welcome mail.
            Assert.Single(a.Mails);
            // With one row left, the path without an index picks the only slot.
            g.Do("click Canvas/mailWindow/container/slotPrefab(Clone) OnButton");
            // Opening the last unread mail puts the red point out.
            Assert.True(g.Until(() => !redPoint.activeSelf));
            Assert.True(g.Shows("领取附件"));
            g.Do("click Canvas/mailWindow/mailInfoFrame OnRemoveButton");
            // A mail with an unclaimed attachment cannot be deleted; the prompt asks for the claim
            // first.
            Assert.True(g.Until(() => g.Prompted("请先领取附件")));
            int souls = Count(a, 1001);
            // Claiming adds 10 of item 1001 and marks the attachment Received, after which
            // deletion goes through.
            g.Do("click Canvas/mailWindow/mailInfoFrame OnReceiveItemButton");
            Assert.True(g.Until(() => g.Prompted("领取成功") && g.Shows("已领取")));
            Assert.Equal(souls + 10, Count(a, 1001));
            Assert.Equal(MailItemState.Received, a.Mails.Values.Single().ItemState);
            g.Do("click Canvas/mailWindow/mailInfoFrame OnRemoveButton");
            // (0/20) shows the client list is empty; the server dictionary is checked empty as
            // well.
            Assert.True(g.Until(() => g.Shows("(0/20)")));
            Assert.Empty(a.Mails);
        }

        [Fact]
        public void AFullBagStopsClaimingATaskOrAMail() {
            using Game g = new Game();
            // The seeded boarduser account has a full egg bag, which both refused claims below
            // depend on.
            g.Connect();
            g.Login("boarduser", "seed1234");
            Assert.True(g.Until(() => UIMgr.Instance.gameMainPanel.gameObject.activeSelf));
            Account a = g.Server.Accounts["boarduser"];
            // A player past the guide sees none of it.
            Assert.False(GuideMgr.Instance.guideUI_SelectPet.gameObject.activeSelf);
            g.Do("click Canvas/gameMainPanel OnTaskButton");
            g.Do("click Canvas/taskWindow OnDayToggle true");
            // The daily claim is refused for want of a free egg-bag slot.
            g.Do("click Canvas/taskWindow OnReceiveButton");
            Assert.True(g.Until(() => g.Prompted("你的精灵蛋背包已满，至少需要1个空位")));
            g.Do("click Canvas/taskWindow OnCloseButton");
            g.Do("click Canvas/gameMainPanel OnMailButton");
            g.Do("click Canvas/mailWindow/container/slotPrefab(Clone) OnButton");
            // Prompts are cleared so the next wait cannot be met by the identical prompt the task
            // claim already left.
            Host.Program.prompts.Clear();
            g.Do("click Canvas/mailWindow/mailInfoFrame OnReceiveItemButton");
            Assert.True(g.Until(() => g.Prompted("你的精灵蛋背包已满，至少需要1个空位")));
            // A refused claim leaves the task in Finish and the mail attachment in Unreceive on
            // the server.
            Assert.Equal(TaskState.Finish, a.Tasks.Find(t => t.TaskId == 102).State);
            Assert.Equal(MailItemState.Unreceive, a.Mails.Values.Single(m => m.ItemArr != "").ItemState);
        }

        [Fact]
        public void TheGuideGivesTheChosenPetAndLeadsStepByStepToTheFirstBattle() {
            using Game g = new Game();
            Account a = Enter(g);
            GuideMgr m = GuideMgr.Instance;
            // A fresh account starts the guide with the pet choice open.
            Assert.True(m.guideUI_SelectPet.gameObject.activeSelf);
            Assert.True(g.Shows("叶精灵"));
            // Argument 2 picks one of the offered pets; the checks below expect race 100003 with
            // Ap_HP 110 and Ap_Speed 80.
            g.Do("click Canvas/GuideMgr/guideUI_SelectPet OnSelectPetButton 2");
            // The online-reward step must be both shown and interactable before its click is sent.
            Assert.True(g.Until(() => m.guideUI_OnlineReward.cg.interactable && m.guideUI_OnlineReward.gameObject.activeSelf));
            Pet pet = a.Pets.Last();
            Assert.Equal((100003, (short)110, (short)80), (pet.Race, pet.Ap_HP, pet.Ap_Speed));
            // The chosen pet must also reach the client's pet list, not only the server account.
            Assert.Contains(pet.Id, GameData_Pet.Instance.GetPetList().Select(p => p.Id));
            g.Do("click Canvas/GuideMgr/guideUI_OnlineReward OnClick_ClaimReward");
            Assert.True(g.Until(() => m.guideUI_UseItem.gameObject.activeSelf));
            g.Do("click Canvas/GuideMgr/guideUI_UseItem OnClick_Icon");
            // Clicking the icon opens the knapsack window, where the next guide clicks act.
            Assert.True(UIMgr.Instance.knapsackWindow.gameObject.activeSelf);
            g.Do("click Canvas/GuideMgr/guideUI_UseItem OnClick_ConfirmUse");
            g.Do("click Canvas/GuideMgr/guideUI_UseItem OnClick_Close");
            Assert.True(g.Until(() => m.guideUI_MarketBuy.gameObject.activeSelf));
            g.Do("click Canvas/GuideMgr/guideUI_MarketBuy OnClick_ConfirmBuy");
            g.Do("click Canvas/GuideMgr/guideUI_MarketBuy OnClick_Close");
            // The market step must close before the level-up step is awaited.
            Assert.True(g.Until(() => !m.guideUI_MarketBuy.gameObject.activeSelf && m.guideUI_PlayerUpLv.gameObject.activeSelf));
            g.Do("click Canvas/GuideMgr/guideUI_PlayerUpLv OnClick_UpLv");
            g.Do("click Canvas/GuideMgr/guideUI_PlayerUpLv OnClick_Close");
            g.Do("click Canvas/gameMainPanel OnPetButton");
            // The pet window builds its slots after it opens, and the guide's slot click needs
            // slot 0 to exist.
            Assert.True(g.Until(() => UIMgr.Instance.petWindow.GetPetSlot(0) != null));
            g.Do("click Canvas/GuideMgr/guideUI_PetUpLv OnClick_SelectPetSlot");
            Assert.True(g.Until(() => UIMgr.Instance.petInfoWindow.gameObject.activeSelf));
            g.Do("click Canvas/GuideMgr/guideUI_PetUpLv OnClick_ConfirmUpLv");
            g.Do("click Canvas/GuideMgr/guideUI_PetUpLv OnClick_ClosePetWindow");
            Assert.True(g.Until(() => m.guideUI_ExploreBattle.gameObject.activeSelf));
            g.Do("click Canvas/GuideMgr/guideUI_ExploreBattle OnClick_Battle");
            Assert.True(g.Until(() => GameData_Guide.Instance.Guide.Contains(GuideType.ExploreBattle)));
            // By this point the server has recorded seven guide steps, stored as 10 to 70 in
            // order.
            Assert.Equal(new[] { 10, 20, 30, 40, 50, 60, 70 }, a.Guide.Types.Select(t => (int)t));
            // The first battle done, the explore map opens on the last step.
            new GameObject("House_110").AddComponent<House_110>();
            g.Do("click House_110 OnButton");
            Assert.True(g.Until(() => m.guideUI_ExploreBattleEnd.gameObject.activeSelf));
            g.Do("click Canvas/GuideMgr/guideUI_ExploreBattleEnd OnClick_End");
            // The last guide step is recorded on the server account.
            Assert.True(g.Until(() => a.Guide.Contains(GuideType.ExploreBattleEnd)));
        }
    }
}
