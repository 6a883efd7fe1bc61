/*
 * Exercises the player, settings, ranking, sign-in, online reward, ad and recharge screens through
 * a Game session. It checks screen text, prompts, the server's Account and the client's saved
 * data. GiveExp and FillEggBag change the server account and push the matching event, so the
 * client updates as it would after a real grant. Handlers counts the delegates subscribed to an
 * event code in the private static serverEvent dictionary of Event, read through reflection; the
 * switch-user test uses that count to detect duplicate registration. The paid-recharge test resets
 * a server flag in a finally block, so the flag is turned off even when an assert throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using GameServerStandIn;
using Module_Lib;
using Module_Lib.Define;
using Module_Lib.Simple;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests {
    // Player window, settings, password, gift code, sign-in, online reward, ads and recharge, played through the host.
    public class PlayerTests {
        // The server gives what a battle or a task would, and pushes it as the real server does.
        static void GiveExp(Game g, Account a, long exp) {
            // The server total is raised first, and then only the gained amount is pushed for the
            // client to add.
            a.Player.Exp += exp;
            g.Server.PushTo(a, EventCode.AddExp, (ParameterCode.Slot, exp, false), (ParameterCode.ReturnCode, false, false));
        }

        static void FillEggBag(Game g, Account a) {
            // Creates as many eggs as the egg bag can hold, each with a distinct Id counting up
            // from 990000.
            List<Simple_Item> eggs = Enumerable.Range(0, a.Eggs.MaxCount)
                .Select(i => new Simple_Item { Id = 990000 + i, ItemId = 100001, Count = 1, DynamicPar_1 = "[100,100,100,100,100,100]" }).ToList();
            a.ItemList.AddRange(eggs);
            g.Server.PushTo(a, EventCode.AddItemList, (ParameterCode.ITEM_LIST, eggs, true), (ParameterCode.SHOW_EFFECT, false, false));
            // Returns only once the client reports no free egg slots, so the next claim meets a
            // full bag.
            Assert.True(g.Until(() => GameData_Knapsack.Instance.GetEggKnapsackSurplusCount() <= 0));
        }

        static int Handlers(EventCode code) {
            // The cast and the field lookup throw if the private field is renamed or has a
            // different type.
            var bus = (Dictionary<EventCode, Action<EventData>>)typeof(Event).GetField("serverEvent", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Returns 0 when the code has no entry or its delegate is null; otherwise returns the
            // number of subscribed handlers.
            return bus.TryGetValue(code, out var a) && a != null ? a.GetInvocationList().Length : 0;
        }

        [Fact]
        public void PlayerWindowShowsThePlayerAndLevelsUp() {
            using var g = new Game();
            Account a = g.Server.Accounts[g.EnterGame()];
            g.Do("click Canvas/gameMainPanel OnPlayerButton");
            g.Do("click Canvas/playerWindow OnPlayerToggle true");
            Assert.True(g.Until(() => g.Shows("text_exp: 0/100")), g.Screen);
            Assert.True(g.Shows("text_id: " + a.Player.Id) && g.Shows("text_name: " + a.Player.Name) && g.Shows("text_lv: 1"));
            Assert.True(g.Shows("text_phy: 100/100") && g.Shows("text_GameTime: 0小时0分"));

            // 150 exp against the 100 needed for level 2.
            GiveExp(g, a, 150);
            Assert.True(g.Until(() => g.Shows("text_exp: 150/100")), g.Screen);
            g.Do("click Canvas/playerWindow/playerFrame OnUpLvButton");
            Assert.True(g.Until(() => g.Shows("text_lv: 2")), g.Screen);
            // The surplus carries over: 150 − 100 leaves 50, and level 2 needs 400.
            Assert.True(g.Shows("text_exp: 50/400") && g.Shows("Canvas/gameMainPanel/text_lv: Lv.2"));
            Assert.Equal((2, 50L), (a.Player.Lv, a.Player.Exp));
        }

        [Fact]
        public void ThePlayerSettingsAndRankingWindowsOpenOnTheirFirstTab() {
            using var g = new Game();
            g.EnterGame();
            g.Do("click Canvas/gameMainPanel OnPlayerButton");
            Assert.True(g.Until(() => g.Shows("playerFrame/text_lv: 1")), g.Screen);
            g.Do("click Canvas/gameMainPanel OnSetButton");
            Assert.True(UIMgr.Instance.setWindow.gameFrame.gameObject.activeInHierarchy);
            g.Do("click Canvas/gameMainPanel OnRankingButton");
            Assert.True(g.Until(() => g.Shows("playerLvFrame/container/slotPrefab(Clone)/text_name: 林泉")), g.Screen);
        }

        [Fact]
        public void LevelUpNeedsTheExperienceAndStopsAtTheTopLevel() {
            using var g = new Game();
            Account a = g.Server.Accounts[g.EnterGame()];
            g.Do("click Canvas/gameMainPanel OnPlayerButton");
            g.Do("click Canvas/playerWindow OnPlayerToggle true");
            // 99 is one short of the 100 needed, so the level-up is refused.
            GiveExp(g, a, 99);
            Assert.True(g.Until(() => g.Shows("text_exp: 99/100")));
            g.Do("click Canvas/playerWindow/playerFrame OnUpLvButton");
            Assert.True(g.Until(() => g.Prompted("角色经验不足")));

            a.Player.Lv = 150;
            // Raises the client from level 1 by 149 to match the server's 150.
            g.Server.PushTo(a, EventCode.AddLv, (ParameterCode.Slot, (short)149, false), (ParameterCode.ReturnCode, false, false));
            GiveExp(g, a, 2250000);
            // 99 left over plus 2250000 gained gives 2250099, which is more than is needed, yet
            // the top level still refuses.
            Assert.True(g.Until(() => g.Shows("text_exp: 2250099/2250000")), g.Screen);
            g.Do("click Canvas/playerWindow/playerFrame OnUpLvButton");
            Assert.True(g.Until(() => g.Prompted("角色等级已达到最高等级")));
            g.Do("wait 1");
            // After a refusal the server keeps both its level and its experience.
            Assert.Equal((150, 2250099L), (a.Player.Lv, a.Player.Exp));
        }

        [Fact]
        public void SettingsChangeVolumesLanguageAndShowHelp() {
            using var g = new Game();
            g.EnterGame();
            g.Do("click Canvas/gameMainPanel OnSetButton");
            g.Do("click Canvas/setWindow OnAudioToggle true");
            Assert.True(g.Shows("text_se: 100%") && g.Shows("text_bgm: 100%"), g.Screen);
            // Slider values from 0 to 1 are shown as percentages: 0.5 becomes 50% and 0.25 becomes
            // 25%.
            g.Do("click Canvas/setWindow/audioFrame SliderSEChange 0.5");
            g.Do("click Canvas/setWindow/audioFrame SliderBGMChange 0.25");
            Assert.True(g.Shows("text_se: 50%") && g.Shows("text_bgm: 25%"));
            Assert.Equal((0.5f, 0.25f), (AudioMgr.Instance.VolumeSEME, AudioMgr.Instance.VolumeBGM));

            g.Do("click Canvas/setWindow OnGameToggle true");
            g.Do("click Canvas/setWindow/gameFrame OnLanguageButton");
            g.Do("click Canvas/setWindow/gameFrame/setLanguageModal OnEnglishToggle true");
            // The window title switches language at once and then switches back.
            Assert.True(g.Shows("text_title: Settings"));
            g.Do("click Canvas/setWindow/gameFrame/setLanguageModal OnChineseToggle true");
            Assert.True(g.Shows("text_title: 设置"));

            g.Do("click Canvas/setWindow OnSetHelpToggle true");
            Assert.True(UIMgr.Instance.setWindow.setHelpFrame.gameObject.activeSelf && !UIMgr.Instance.setWindow.gameFrame.gameObject.activeSelf);
            g.Do("click Canvas/setWindow OnCloseButton");
            // The assert after this wait checks that closing the window has written the volumes
            // and language to the saved user data.
            g.Do("wait 1");
            Assert.Equal((0.5f, 0.25f, GameLanguage.Chinese), (UserDataMgr.data.volume_se, UserDataMgr.data.volume_bgm, UserDataMgr.data.language));
        }

        [Fact]
        public void SwitchUserLeavesNothingOfTheFirstAccountAndRegistersOnce() {
            using var g = new Game();
            Account first = g.Server.Accounts[g.EnterGame()];
            // Handler counts are taken while the first account is signed in.
            int gemHandlers = Handlers(EventCode.AddGem), itemHandlers = Handlers(EventCode.AddItemList);
            g.Do("click Canvas/gameMainPanel OnSetButton");
            g.Do("click Canvas/setWindow OnGameToggle true");
            g.Do("click Canvas/setWindow/gameFrame OnSwitchUserButton");
            g.Do("wait 1");
            Account second = g.Server.Accounts[g.EnterGame()];

            // Equal counts after entering again mean the event handlers were not registered a
            // second time.
            Assert.Equal((gemHandlers, itemHandlers), (Handlers(EventCode.AddGem), Handlers(EventCode.AddItemList)));
            Assert.Equal(second.Player.Id, GameData_Player.Instance.Player.Id);
            Assert.Equal(second.Pets.Select(p => p.Id).OrderBy(i => i), GameData_Pet.Instance.GetPetList().Select(p => p.Id).OrderBy(i => i));
            // No pet of the first account is left in the client's list.
            Assert.DoesNotContain(GameData_Pet.Instance.GetPetList(), p => first.Pets.Any(f => f.Id == p.Id));
            long gem = GameData_Player.Instance.Player.Gem;
            g.Do("click Canvas/gameMainPanel OnPlayAdsButton");
            g.Do("click Canvas/modal_Yes OnYesButton");
            // One ad pays 20 gems; a duplicated handler would show the gain twice.
            Assert.True(g.Until(() => g.Shows("text_gem: " + (gem + 20))), g.Screen);
            g.Do("wait 1");
            Assert.Equal(gem + 20, GameData_Player.Instance.Player.Gem);
        }

        [Fact]
        public void ChangePassword() {
            using var g = new Game();
            Account a = g.Server.Accounts[g.EnterGame()];
            g.Do("click Canvas/gameMainPanel OnSetButton");
            g.Do("click Canvas/setWindow OnGameToggle true");
            g.Do("click Canvas/setWindow/gameFrame OnEditPasswordButton");
            const string modal = "Canvas/setWindow/gameFrame/modifyPwdModal";
            // Each row types all three fields again before confirming; only the last row may
            // change the stored password, which the assert in the loop checks after every row.
            foreach (var (old, pwd, pwd2, message) in new[] {
                ("abc", "new12345", "new12345", "旧密码不合法"), ("pass1234", "new", "new", "新密码不合法"),
                ("pass1234", "new12345", "new12346", "两次输入的密码不一致"), ("wrong123", "new12345", "new12345", "密码错误"),
                ("pass1234", "new12345", "new12345", "修改成功") }) {
                g.Do("type " + modal + "/input_OldPassword " + old);
                g.Do("type " + modal + "/input_NewPassword " + pwd);
                g.Do("type " + modal + "/input_NewPassword2 " + pwd2);
                g.Do("click " + modal + " OnConfirmButton");
                Assert.True(g.Until(() => g.Prompted(message)), message);
                Assert.Equal(message == "修改成功" ? "new12345" : "pass1234", a.Password);
            }
        }

        [Fact]
        public void RedeemGiftCode() {
            using var g = new Game();
            g.EnterGame();
            int count = GameData_Knapsack.Instance.GetItemByItemId(MainType.Item, 1001)?.Count ?? 0;
            g.Do("click Canvas/gameMainPanel OnSetButton");
            g.Do("click Canvas/setWindow OnSerialNumberToggle true");
            const string frame = "Canvas/setWindow/serialNumberFrame";
            foreach (var (code, message) in new[] {
                ("WELCOME2025GIFT", "请输入有效的礼包码"), ("XXXXXXXXXXXXXXXXXXXX", "请输入有效的礼包码"),
                ("WELCOME2025GIFT00001", "成功领取礼包"), ("WELCOME2025GIFT00001", "该礼包已经被领取过了") }) {
                // Cleared so that a prompt from the previous row, which repeats for the first two
                // rows and for the same code sent twice, cannot satisfy this row's check.
                Host.Program.prompts.Clear();
                g.Do("type " + frame + "/inputField " + code);
                g.Do("click " + frame + " OnConfirmButton");
                Assert.True(g.Until(() => g.Prompted(message)), code);
            }
            // Only the single successful redemption grants items: 10 more of item 1001 and an item
            // 1201.
            Assert.Equal(count + 10, GameData_Knapsack.Instance.GetItemByItemId(MainType.Item, 1001).Count);
            Assert.NotNull(GameData_Knapsack.Instance.GetItemByItemId(MainType.Item, 1201));
        }

        [Fact]
        public void SignInOncePerDay() {
            using var g = new Game();
            Account a = g.Server.Accounts[g.EnterGame()];
            // A sign-in is due, so the red point is shown on entering.
            Assert.True(UIMgr.Instance.gameMainPanel.redPoint_Sign.gameObject.activeSelf);
            g.Do("click Canvas/gameMainPanel OnSignButton");
            Assert.True(g.Shows("已累计签到 <color=#0f0>0</color> 天"), g.Screen);
            // Clicking the fourth day's slot only shows its item tips; it does not sign in.
            g.Do("click Canvas/signWindow/container/signSlotPrefab(Clone)#3 OnButton");
            Assert.True(UIMgr.Instance.modal_ItemTips.gameObject.activeSelf);
            g.Do("click Canvas/modal_ItemTips OnHideButton");

            int souls = GameData_Knapsack.Instance.GetItemByItemId(MainType.Item, 1001).Count;
            // The first slot is the day that can be claimed.
            g.Do("click Canvas/signWindow/container/signSlotPrefab(Clone) OnButton");
            Assert.True(g.Until(() => g.Prompted("签到成功")));
            // Signing in adds 5 of item 1001 to the client's bag.
            Assert.True(g.Until(() => GameData_Knapsack.Instance.GetItemByItemId(MainType.Item, 1001).Count == souls + 5));
            Assert.True(g.Until(() => g.Shows("已累计签到 <color=#0f0>1</color> 天")));
            Assert.False(UIMgr.Instance.signWindow.signSlotPrefab.GetComponent<SignSlot>().activeMask.gameObject.activeSelf);
            // After signing in, the window shows a countdown and hides the claim mask.
            Assert.True(UIMgr.Instance.signWindow.countDown.text_ui.gameObject.activeInHierarchy);
            Assert.False(UIMgr.Instance.gameMainPanel.redPoint_Sign.gameObject.activeSelf);
            Assert.Equal(1, a.DaySign.Days);
        }

        [Fact]
        public void ClaimOnlineRewardThenItIsTooEarly() {
            using var g = new Game();
            Account a = g.Server.Accounts[g.EnterGame()];
            g.Do("click Canvas/gameMainPanel/onlineRewardSlot OnSelect");
            Assert.True(g.Until(() => a.Activity.OnlineRewardCount == 1 && GameData_Knapsack.Instance.GetItemByItemId(MainType.Item, 1201) != null));
            Text countDown = UIMgr.Instance.gameMainPanel.onlineRewardDownCount.text_ui;
            // The countdown starts under ten minutes, so its text begins with 00:09.
            Assert.True(g.Until(() => countDown.gameObject.activeInHierarchy && countDown.text.StartsWith("00:09:")), g.Screen);

            // While the countdown runs, a click only shows the reward's tips; the count stays at
            // 1.
            g.Do("click Canvas/gameMainPanel/onlineRewardSlot OnSelect");
            Assert.True(UIMgr.Instance.modal_ItemTips.gameObject.activeSelf);
            Assert.True(g.Shows("text_name: 初级魂魄"), g.Screen);
            g.Do("wait 1");
            Assert.Equal(1, a.Activity.OnlineRewardCount);
        }

        [Fact]
        public void OnlineRewardNeedsBagSpace() {
            using var g = new Game();
            Account a = g.Server.Accounts[g.EnterGame()];
            FillEggBag(g, a);
            g.Do("click Canvas/gameMainPanel/onlineRewardSlot OnSelect");
            // The online reward needs at least one free egg slot, so it is refused with a full
            // bag.
            Assert.True(g.Until(() => g.Prompted("你的精灵蛋背包已满，至少需要1个空位")));
            g.Do("wait 1");
            Assert.Equal(0, a.Activity.OnlineRewardCount);
        }

        [Fact]
        public void WatchAdsUntilTheDaysLast() {
            using var g = new Game();
            Account a = g.Server.Accounts[g.EnterGame()];
            long gem = a.Player.Gem;
            // Five ads, each paying 20 gems; after the third, for example, the shown gems equal
            // the start plus 60.
            for (int n = 0; n < 5; n++) {
                Assert.True(g.Until(() => UIMgr.Instance.gameMainPanel.playAdsBtn.activeSelf));
                g.Do("click Canvas/gameMainPanel OnPlayAdsButton");
                // The confirm modal shows how many ads were watched before this one.
                Assert.True(g.Shows("今日已观看<color=#0f0>" + n + "</color>次"), g.Screen);
                g.Do("click Canvas/modal_Yes OnYesButton");
                Assert.True(g.Until(() => a.Activity.DayAdsCount == n + 1 && g.Shows("text_gem: " + (gem + 20 * (n + 1)))), g.Screen);
            }
            Assert.True(g.Prompted("观看广告结束，奖励<color=#0f0>20</color>钻石"));
            // After the fifth ad the button is hidden, and it stays hidden after four more
            // seconds.
            Assert.True(g.Until(() => !UIMgr.Instance.gameMainPanel.playAdsBtn.activeSelf));
            g.Do("wait 4");
            Assert.False(UIMgr.Instance.gameMainPanel.playAdsBtn.activeSelf);
        }

        [Fact]
        public void RechargeIsRefusedUnpaid() {
            using var g = new Game();
            Account a = g.Server.Accounts[g.EnterGame()];
            long gem = a.Player.Gem;
            g.Do("click Canvas/gameMainPanel OnRechargeButton");
            // VIP 0 needs 100 gems of purchases to reach the next level.
            Assert.True(g.Shows("text_vipLv: VIP 0") && g.Shows("text_vipExp: 0/100") && g.Shows("再购买 <color=#00DCFFFF>100</color> 个钻石"), g.Screen);
            // With the server's paid flag off, the purchase is refused and nothing changes.
            g.Do("click Canvas/rechargeWindow OnBuyGemButton 60");
            Assert.True(g.Until(() => g.Prompted("该功能未开放")));
            Assert.Equal((gem, 0), (a.Player.Gem, a.Vip.Exp));
        }

        [Theory]
        [InlineData(150, 1, 50, "50/300", "再购买 <color=#00DCFFFF>250</color> 个钻石")]
        [InlineData(14400, 5, 0, "0", "VIP等级已达到上限")]
        public void PaidRechargeAddsGemsAndVipExperience(int count, short lv, int exp, string expText, string prompt) {
            using var g = new Game();
            Account a = g.Server.Accounts[g.EnterGame()];
            long gem = a.Player.Gem;
            g.Do("click Canvas/gameMainPanel OnRechargeButton");
            // Set only for the click; the finally block turns it off again even when the assert
            // throws.
            g.Server.GemPurchasePaid = true;
            try {
                g.Do("click Canvas/rechargeWindow OnBuyGemButton " + count);
                Assert.True(g.Until(() => g.Prompted("充值成功，获得 <color=#0f0>" + count + "</color> 钻石")));
            } finally {
                g.Server.GemPurchasePaid = false;
            }
            Assert.True(g.Until(() => g.Shows("text_vipLv: VIP " + lv) && g.Shows("text_vipExp: " + expText) && g.Shows(prompt)), g.Screen);
            // The gem text is formatted by ConverGem, so the raw total is not compared directly.
            Assert.True(g.Until(() => g.Shows("text_gem: " + Logic_Item.Instance.ConverGem(gem + count))), g.Screen);
            Assert.Equal((gem + count, lv, exp), (a.Player.Gem, a.Vip.Lv, a.Vip.Exp));
        }
    }
}
