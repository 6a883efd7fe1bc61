/*
 * Drives each house of the main screen with the typed commands a player would use, against the
 * in-process game server. Each test checks what the screen and prompts show, and what the server's
 * account records hold. Every test opens its own Game, which is disposed at the end of its using
 * block, and gets a new account from Enter. Helpers set up conditions by writing straight to the
 * server account or to the client data singletons, push an event where the client must hear of a
 * change, and then let simulated frames run. Many steps first provoke a refusal and check its
 * prompt, then remove the cause and retry.
 */
using System;
using System.Linq;
using GameServerStandIn;
using Module_Lib;
using Module_Lib.Define;
using Module_Lib.Simple;
using UnityEngine;
using Xunit;

namespace Tests {
    // The houses: pet house, equip house, pub, magic array, magic-bead fragments and wishes.
    public class HouseTests {
        // A new player at this level on the main screen.
        static Account Enter(Game g, short lv) {
            // EnterGame leaves the player on the main panel, so the level set next is pushed to a
            // running main screen.
            Account a = g.Server.Accounts[g.EnterGame()];
            Level(g, a, lv);
            return a;
        }

        // The level changes and the houses hear of it.
        static void Level(Game g, Account a, short lv) {
            // Both the server's account and the client's player data get the new level, so neither
            // side is left at the old one.
            a.Player.Lv = GameData_Player.Instance.Player.Lv = lv;
            g.Server.PushTo(a, EventCode.UpLv);
            // The pushed event reaches the client only as frames run; 0.2 simulated seconds gives
            // it time to arrive.
            Wait(g, 0.2f);
        }

        // Items the server gives (added to the account and pushed to the bag); returns the first.
        static Simple_Item Give(Game g, Account a, int itemId, int count = 1, int copies = 1) {
            // Ids are 800000 plus the account's current item count, so copies get consecutive ids:
            // with 7 items held and copies 3, they are 800007, 800008 and 800009. Item ids above
            // 100000 get a six-value DynamicPar_1, which the egg test later reads back from the
            // screen.
            Simple_Item[] items = Enumerable.Range(0, copies).Select(i => new Simple_Item { Id = 800000 + a.ItemList.Count + i, ItemId = itemId,
                Count = count, DynamicPar_1 = itemId > 100000 ? "[100,100,100,100,100,100]" : "" }).ToArray();
            a.ItemList.AddRange(items);
            g.Server.PushTo(a, EventCode.AddItemList, (ParameterCode.ITEM_LIST, items.ToList(), true), (ParameterCode.SHOW_EFFECT, false, false));
            GameData_Knapsack k = GameData_Knapsack.Instance;
            // The wait ends when every given item is in the item, equip or egg list. An item
            // matches by its own Id or, for entries of MainType.Item, by ItemId alone, so an item
            // counted into an existing entry with another Id also ends the wait.
            Assert.True(g.Until(() => items.All(i => k.GetItemList().Concat(k.GetEquipList()).Concat(k.GetEggList())
                .Any(x => x.Id == i.Id || x.ItemId == i.ItemId && x.Type == MainType.Item))));
            // Only the first copy is returned; callers that need the others look them up in
            // a.ItemList.
            return items[0];
        }

        // The scripts of a container's children that are still there.
        static T[] Slots<T>(Transform t) where T : Component {
            // The cast makes the null check Unity's own, which treats a destroyed component as
            // null, so children already removed are left out.
            return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).GetComponent<T>()).Where(c => (UnityEngine.Object)c != null).ToArray();
        }

        /// <summary>
        /// The condition never holds, so Until runs exactly s simulated seconds, and its false
        /// result is ignored.
        /// </summary>
        static void Wait(Game g, float s = 0.5f) { g.Until(() => false, s); }

        /// <summary>
        /// On failure the message carries the expected text and the whole screen.
        /// </summary>
        static void Prompt(Game g, string text) { Assert.True(g.Until(() => g.Prompted(text)), text + "\n" + g.Screen); }

        // Opens the item picker of this slot and picks the first entry that fits.
        static void PickItem(Game g, string slot, Func<ItemBase, bool> fits) {
            g.Do("click " + slot + " OnSelect");
            Wait(g, 0.2f);
            // The picker fills during the wait before this line. The entry is picked by calling
            // the slot script directly, not through a typed command, and First throws if no entry
            // fits, which fails the test here.
            Slots<ItemSlot>(UIMgr.Instance.modal_SelectItem.itemSlotContainer).First(x => fits(x.itemBase)).OnSelect();
            Wait(g, 0.2f);
        }

        // Opens the pet picker of this slot and picks the pet of this race (all departments shown).
        static void PickPet(Game g, string slot, int race) {
            g.Do("click " + slot + " OnButton");
            Wait(g, 0.2f);
            // Entries without a pet are skipped before the race is compared.
            Slots<MinPetSlot>(UIMgr.Instance.modal_SelectPet.petSlotContainer).First(x => x.Pet != null && x.Pet.Race == race).OnButton();
            Wait(g, 0.2f);
        }

        [Fact]
        public void HousesUnlockAtTheirLevels() {
            using var g = new Game();
            Account a = Enter(g, 12);
            // A house counts as locked while its go_lock object is active; the house is looked up
            // by path on each call.
            Func<string, bool> locked = h => GameObject.Find("Canvas/gameMainPanel/" + h).GetComponent<HouseBase>().go_lock.activeSelf;
            // At level 12 these four houses unlock, while 100 and 108 stay locked.
            Assert.True(g.Until(() => !(locked("House_102") || locked("House_104") || locked("House_105") || locked("House_106"))));
            Assert.True(locked("House_100") && locked("House_108"));
            Level(g, a, 30);
            Assert.True(g.Until(() => !locked("House_108")));
            Assert.True(locked("House_101"));
        }

        [Fact]
        public void PetTurnsBackIntoAnEgg() {
            using var g = new Game();
            Account a = Enter(g, 5);
            const string f = "Canvas/petHouseWindow/petReductionFrame";
            g.Do("click Canvas/gameMainPanel/House_106 OnButton");
            g.Do("click " + f + " OnConfirmButton");
            // The first confirm has no pet chosen; the second has a pet but no item 1101 held.
            Prompt(g, "你还没有选择精灵");
            PickPet(g, f + "/minPetSlot", 100001);
            g.Do("click " + f + " OnConfirmButton");
            Prompt(g, "精灵还原所需的道具不足");
            Give(g, a, 1101, 2);
            // The ring is set only on the client's copy of the pet, enough for the client's check
            // to refuse; it is cleared again before the real attempt.
            Pet pet = GameData_Pet.Instance.GetPetList().First(p => p.Race == 100002);
            pet.Ring = new PetEquip { ItemId = 2010 };
            PickPet(g, f + "/minPetSlot", 100002);
            g.Do("click " + f + " OnConfirmButton");
            Prompt(g, "需要将该精灵装备全部卸下后才可以还原");
            pet.Ring = null;
            Knapsack_Egg eggs = GameData_Knapsack.Instance.GetEggKnapsack();
            // Setting the egg bag's limit to its current count makes it full for one attempt; the
            // saved limit is put back afterwards.
            short max = eggs.MaxCount;
            eggs.MaxCount = eggs.Count;
            g.Do("click " + f + " OnConfirmButton");
            Prompt(g, "精灵蛋背包已满，需要预留1个以上的空位");
            eggs.MaxCount = max;
            g.Do("click " + f + " OnConfirmButton");
            // The reduction waits for a yes on modal_Yes before it goes ahead.
            g.Do("click Canvas/modal_Yes OnYesButton");
            Prompt(g, "精灵还原成功");
            Assert.DoesNotContain(a.Pets, p => p.Id == pet.Id);
            Assert.Null(GameData_Pet.Instance.GetPet(pet.Id));
            // Two of item 1101 were given and one is left, so the reduction used one.
            Assert.Equal(1, a.ItemList.Single(i => i.ItemId == 1101).Count);
        }

        [Fact]
        public void EggAptitudesAndRaceAreRerolled() {
            using var g = new Game();
            Account a = Enter(g, 5);
            Simple_Item egg = Give(g, a, 100001);
            g.Do("click Canvas/gameMainPanel/House_106 OnButton");
            g.Do("click Canvas/petHouseWindow OnEggRefreshApToggle true");
            g.Do("click Canvas/petHouseWindow/eggRefreshApFrame OnRefreshApButton");
            Prompt(g, "请选择一个精灵蛋");
            // The egg is matched by its Id, not its ItemId, so the exact egg given is the one
            // chosen.
            PickItem(g, "Canvas/petHouseWindow/eggRefreshApFrame/itemSlot", x => x.Id == egg.Id);
            g.Do("click Canvas/petHouseWindow/eggRefreshApFrame OnRefreshApButton");
            Prompt(g, "精灵蛋刷新资质所需的道具不足");
            Give(g, a, 1102);
            g.Do("click Canvas/petHouseWindow/eggRefreshApFrame OnRefreshApButton");
            Prompt(g, "刷新精灵蛋资质成功");
            // The aptitudes given were "[100,100,100,100,100,100]"; trimming the brackets and
            // replacing the commas gives "100 / 100 / 100 / 100 / 100 / 100", the text the screen
            // must show.
            Assert.True(g.Shows(egg.DynamicPar_1.Trim('[', ']').Replace(",", " / ")));

            Give(g, a, 1103);
            g.Do("click Canvas/petHouseWindow OnEggRefreshRaceToggle true");
            PickItem(g, "Canvas/petHouseWindow/eggRefreshRaceFrame/itemSlot", x => x.Id == egg.Id);
            g.Do("click Canvas/petHouseWindow/eggRefreshRaceFrame OnRefreshRaceButton");
            Prompt(g, "刷新精灵蛋种族成功");
            Assert.True(g.Shows("冰霜巨人蛋"));
            // The race refresh replaces the egg: its Id is gone, and exactly one item 200002
            // carries the same aptitude string.
            Assert.DoesNotContain(a.ItemList, i => i.Id == egg.Id);
            Assert.Single(a.ItemList, i => i.ItemId == 200002 && i.DynamicPar_1 == egg.DynamicPar_1);
            // The single 1103 was used by the first refresh, so a second try is refused.
            g.Do("click Canvas/petHouseWindow/eggRefreshRaceFrame OnRefreshRaceButton");
            Prompt(g, "精灵蛋刷新种族所需的道具不足");
        }

        [Fact]
        public void EquipmentIsStrengthenedTransferredAndRaisedInQuality() {
            using var g = new Game();
            Account a = Enter(g, 5);
            const string w = "Canvas/equipHouseWindow", q = w + "/upQualityFrame";
            Simple_Item amulet = Give(g, a, 2031);
            // Three copies of 2040 are given; the earring returned is the first, and the other two
            // stay unstrengthened for the quality step.
            Simple_Item earring = Give(g, a, 2040, 1, 3);
            Give(g, a, 2044);
            g.Do("click Canvas/gameMainPanel/House_104 OnButton");
            g.Do("click " + w + "/strengthenFrame OnStrengthenButton");
            Prompt(g, "请先选择装备");
            PickItem(g, w + "/strengthenFrame/itemSlot", x => x.Id == amulet.Id);
            g.Do("click " + w + "/strengthenFrame OnStrengthenButton");
            Assert.True(g.Until(() => g.Shows("精致护符 +1")));
            // amulet is the very object held in a.ItemList, so the server's change to its
            // Strengthen shows here.
            Assert.Equal(1, amulet.Strengthen);

            g.Do("click " + w + " OnStrengthenTransferToggle true");
            PickItem(g, w + "/strengthenTransferFrame/itemSlot", x => x.Id == amulet.Id);
            PickItem(g, w + "/strengthenTransferFrame/targetItemSlot", x => x.Id == earring.Id);
            g.Do("click " + w + "/strengthenTransferFrame OnTransferButton");
            Prompt(g, "装备强化转移成功");
            // The transfer moves the strengthening from amulet to the first earring.
            Assert.Equal(0, amulet.Strengthen);
            Assert.Equal(1, earring.Strengthen);

            // Helpers need the main piece first, its quality and level, and no strengthening.
            g.Do("click " + w + " OnUpQualityToggle true");
            foreach (string helper in new[] { "/itemSlot1", "/itemSlot2" }) {
                // Clearing before each click keeps the first helper's prompt from satisfying the
                // second check.
                Host.Program.prompts.Clear();
                g.Do("click " + q + helper + " OnSelect");
                Prompt(g, "请先选择装备");
            }
            // Only one 2044 is held, so auto-fill finds nothing to put beside it.
            PickItem(g, q + "/itemSlot", x => x.ItemId == 2044);
            g.Do("click " + q + " OnAutoPutButton");
            Prompt(g, "当前没有适合的装备");
            // The first earring now has Strengthen 1, so this finds the second copy.
            Simple_Item main = a.ItemList.First(i => i.ItemId == 2040 && i.Strengthen == 0);
            PickItem(g, q + "/itemSlot", x => x.Id == main.Id);
            // Pressed with the helper slots still empty, the raise is refused.
            g.Do("click " + q + " OnUpQualityButton");
            Prompt(g, "相同的装备放入槽内");
            g.Do("click " + q + " OnAutoPutButton");
            g.Do("click " + q + " OnUpQualityButton");
            Prompt(g, "装备品质提升成功");
            Assert.DoesNotContain(a.ItemList, i => i.Id == main.Id);
            // The main piece is consumed, and an item 2041 appears in the client's equip list.
            Assert.Contains(GameData_Knapsack.Instance.GetEquipList(), i => i.ItemId == 2041);
        }

        [Fact]
        public void WantedMonsterIsFoughtAndItsBountyClaimed() {
            using var g = new Game();
            // Level 30 is the level at which the unlock test sees House_108 open, so the pub can
            // be entered.
            Account a = Enter(g, 30);
            const string w = "Canvas/pubHouseWindow";
            g.Do("click Canvas/gameMainPanel/House_108 OnButton");
            Assert.True(g.Until(() => g.Shows("叶精灵")));
            g.Do("click " + w + "/slotList0 OnBattleButton");
            // Without item 1900010 the battle is refused; after Give, the same button opens the
            // modal_GotoWar pet choice.
            Prompt(g, "你没有该道具");
            Give(g, a, 1900010);
            g.Do("click " + w + "/slotList0 OnBattleButton");
            PickPet(g, "Canvas/modal_GotoWar/petSlotList0", 100001);
            g.Do("click Canvas/modal_GotoWar OnGotoWarButton");
            Assert.True(g.Until(() => UIMgr.Instance.battlePanel.gameObject.activeSelf && g.Shows("泡泡鱼(31)")));
            // Once the battle shows, the monster's remaining HP on the server is 0, and the item
            // is used up.
            Assert.Equal(0, a.PubHouse.SurplusHP1);
            Assert.DoesNotContain(a.ItemList, i => i.ItemId == 1900010);
            Assert.True(g.Until(() => GameObject.Find(w + "/slotList0/btn_receive").activeSelf));
            // Gold is read just before claiming, so the difference is the bounty alone: 2000.
            long gold = a.Player.Gold;
            g.Do("click " + w + "/slotList0 OnReceiveButton");
            Prompt(g, "领取赏金");
            Assert.Equal(gold + 2000, a.Player.Gold);
            Assert.True(GameData_PVE.Instance.PubHouse.RewardReceive1 && GameObject.Find(w + "/slotList0/btn_complete").activeSelf);
        }

        [Fact]
        public void AWeakTeamLosesToAWantedMonsterThatKeepsItsHP() {
            using var g = new Game();
            Account a = Enter(g, 30);
            // Every pet of the account gets 10 max HP, with speed, attack, defence, BAtk and BDef
            // all 0.
            a.Pets.ForEach(p => { p.At_MaxHP = 10; p.At_Speed = p.At_Atk = p.At_BAtk = p.At_Def = p.At_BDef = 0; });
            const string w = "Canvas/pubHouseWindow";
            g.Do("click Canvas/gameMainPanel/House_108 OnButton");
            Assert.True(g.Until(() => g.Shows("叶精灵")));
            Give(g, a, 1900010);
            g.Do("click " + w + "/slotList0 OnBattleButton");
            PickPet(g, "Canvas/modal_GotoWar/petSlotList0", 100001);
            g.Do("click Canvas/modal_GotoWar OnGotoWarButton");
            Modal_BattleResult r = UIMgr.Instance.modal_BattleResult;
            // A fixed 30 simulated seconds is passed to Until in place of its default, since a
            // whole battle must play out.
            Assert.True(g.Until(() => r.gameObject.activeSelf && r.rect_failFrame.activeSelf, 30), g.Screen);
            Assert.DoesNotContain(a.ItemList, i => i.ItemId == 1900010);
            // After the loss the monster keeps 2060 HP on both server and client, and the slot is
            // back at full HP with only the battle button shown.
            Assert.Equal(2060, a.PubHouse.SurplusHP1);
            Assert.Equal(2060, GameData_PVE.Instance.PubHouse.SurplusHP1);
            WantedSlot slot = GameObject.Find(w + "/slotList0").GetComponent<WantedSlot>();
            Assert.True(slot.btn_battle.activeSelf && !slot.btn_receive.activeSelf && slot.slider_hp.value == 1);
        }

        [Fact]
        public void ManaIsInjectedAndAFullVesselSummonsAnEgg() {
            using var g = new Game();
            Account a = Enter(g, 10);
            const string w = "Canvas/magicArrayWindow";
            g.Do("click Canvas/gameMainPanel/House_102 OnButton");
            Wait(g);
            // A new account's MP must lie between 0 and 60, and with that little the injection is
            // refused.
            Assert.InRange(GameData_MagicHouse.Instance.MagicArray.MP, 0, 60);
            g.Do("click " + w + " OnBottleButton");
            Prompt(g, "点魔力才可注入");
            a.MagicArray.MP = 5000;
            // Closing and reopening the window makes it show the 5000 MP just set on the server.
            g.Do("click " + w + " OnCloseButton");
            Wait(g);
            g.Do("click Canvas/gameMainPanel/House_102 OnButton");
            Wait(g);
            g.Do("click " + w + " OnBottleButton");
            // One injection moves 1000 into OceanMP and shows as 10%.
            Assert.True(g.Until(() => a.MagicArray.OceanMP == 1000 && g.Shows("10%")));
            // 5000 less the 1000 injected is 4000; the range leaves room for up to 10 above that.
            Assert.InRange(a.MagicArray.MP, 4000, 4010);

            // Both sides are set to 10000, so the next bottle click reaches callPetModal.
            a.MagicArray.OceanMP = GameData_MagicHouse.Instance.MagicArray.OceanMP = 10000;
            g.Do("click " + w + " OnBottleButton");
            Knapsack_Egg eggs = GameData_Knapsack.Instance.GetEggKnapsack();
            short max = eggs.MaxCount;
            eggs.MaxCount = eggs.Count;
            g.Do("click " + w + "/callPetModal OnCallPetButton");
            Prompt(g, "你的精灵蛋背包已满，至少需要1个空位");
            eggs.MaxCount = max;
            g.Do("click " + w + "/callPetModal OnCallPetButton");
            Prompt(g, "恭喜你召唤出了 <color=#0f0>泡泡鱼蛋</color>");
            // Summoning empties OceanMP and adds egg 100001 to the client's egg list.
            Assert.Equal(0, a.MagicArray.OceanMP);
            Assert.Contains(GameData_Knapsack.Instance.GetEggList(), e => e.ItemId == 100001);
        }

        [Fact]
        public void MagicBeadFragmentsAreCombined() {
            using var g = new Game();
            Account a = Enter(g, 5);
            const string w = "Canvas/magicBeadFragmentSynthesisWindow";
            // 25 of fragment 1301 are given; the window shows held against needed, 25/10 for one
            // synthesis.
            Give(g, a, 1301, 25);
            UIMgr.Instance.modal_ItemTips.Show(GameData_Knapsack.Instance.GetItemByItemId(MainType.Item, 1301), Modal_ItemTips.TipsOperate.Knapsack);
            g.Do("click Canvas/modal_ItemTips OnMagicBeadFragmentSynthesisButton");
            Assert.True(g.Until(() => g.Shows("25/10")));
            g.Do("type " + w + "/input_count 0");
            g.Do("click " + w + " OnSynthesisButton");
            Prompt(g, "合成的数量不能为0");
            Knapsack_Equip equips = GameData_Knapsack.Instance.GetEquipKnapsack();
            short max = equips.MaxCount;
            // A limit one above the equip count lets one result fit, so two presses of add ask for
            // two results, and that is refused.
            equips.MaxCount = (short)(equips.Count + 1);
            g.Do("click " + w + " OnAddButton");
            g.Do("click " + w + " OnAddButton");
            Prompt(g, "是否容纳得下合成的神器数量");
            equips.MaxCount = max;
            g.Do("click " + w + " OnAddButton");
            g.Do("type " + w + "/input_count 99999999999"); // more than an int holds: the most that can be made
            // 25 fragments allow two syntheses of 10, so the count is capped at 2 and the window
            // shows 25/20.
            Assert.True(g.Shows("25/20"));
            int beads = a.ItemList.Count(i => i.ItemId == 2050);
            g.Do("click " + w + " OnSynthesisButton");
            Assert.True(g.Until(() => GameData_Knapsack.Instance.GetEquipList().Count(i => i.ItemId == 2050) == beads + 2));
            // 25 less the 20 used leaves 5.
            Assert.Equal(5, GameData_Knapsack.Instance.GetItemByItemId(MainType.Item, 1301).Count);
        }

        [Fact]
        public void WishesAreMadeFreeOrWithTokens() {
            using var g = new Game();
            Account a = Enter(g, 10);
            const string w = "Canvas/wishWindow";
            g.Do("click Canvas/gameMainPanel/House_105 OnButton");
            Assert.True(g.Until(() => g.Shows("免费")));
            // Counts are summed over the entries, since one entry can hold many items.
            int items = a.ItemList.Sum(i => i.Count);
            g.Do("click " + w + " OnOrdinaryButton");
            Assert.True(g.Until(() => Slots<ItemSlot>(UIMgr.Instance.wishWindow.itemSlotContainer).Length == 1));
            Assert.Equal(items + 1, a.ItemList.Sum(i => i.Count));
            // The next free wish lies in the future, and the countdown shows 23:59: just after the
            // wish.
            Assert.True(a.Wish.NextFreeOrdinaryTime > DateTime.Now && g.Until(() => g.Shows("23:59:")));
            g.Do("click " + w + " OnConfirmButton");
            Wait(g);
            g.Do("click " + w + " OnOrdinaryButton");
            // With the free wish used and no tokens held, the wish is refused.
            Prompt(g, "许愿币数量不足");
            Give(g, a, 1201, 10);
            g.Do("click " + w + " OnCloseButton");
            Wait(g);
            g.Do("click Canvas/gameMainPanel/House_105 OnButton");
            g.Do("click " + w + " OnOrdinary10Button");
            Assert.True(g.Until(() => Slots<ItemSlot>(UIMgr.Instance.wishWindow.itemSlotContainer).Length == 10));
            // Giving 10 of 1201 raised the sum by 10, and the ten-wish leaves it there, so the
            // items it adds balance what it takes.
            Assert.Equal(items + 1 + 10, a.ItemList.Sum(i => i.Count));
            // Closed during the reveal, the window opens again with its buttons back.
            g.Do("click " + w + " OnCloseButton");
            Wait(g);
            g.Do("click Canvas/gameMainPanel/House_105 OnButton");
            Wait(g);
            CanvasGroup buttons = UIMgr.Instance.wishWindow.buttonGroup;
            // buttonGroup is fully visible and takes clicks again.
            Assert.True(buttons.alpha == 1 && buttons.blocksRaycasts);
            g.Do("click " + w + " OnVowButton");
            // OnVowButton is refused with the same prompt as the token-less wish.
            Prompt(g, "许愿币数量不足");
        }
    }
}
