/*
 * Drives the pet screens end to end through a Game session. Each test enters a fresh account,
 * changes the server's Account and, through Both, the client's GameData copy so the two agree,
 * then sends click, toggle and type commands by scene path. It waits with Until for the screen, a
 * prompt or the account to change, and then checks both the server's account and the client's
 * cached data. Give, Level and Both prepare state without going through the UI. Open reaches the
 * details window by the pet's rank in a battle-power ordering, so it relies on the pet window
 * listing slots in that same order.
 */
using System.Collections.Generic;
using System.Linq;
using GameServerStandIn;
using Module_Lib;
using Module_Lib.Define;
using Module_Lib.Simple;
using UnityEngine.UI;
using Xunit;

namespace Tests {
    // Pets: the list, details, level-up, refining, evolution, decomposing, equipment, skills and the pet book.
    public class PetTests {
        /// <summary>
        /// Scene path of the details window; commands append a child path and a handler name to it.
        /// </summary>
        const string Info = "Canvas/petInfoWindow";
        /// <summary>
        /// Read on every access, so each test sees the instance current at that moment rather than
        /// one captured earlier.
        /// </summary>
        static GameData_Knapsack Bag { get { return GameData_Knapsack.Instance; } }
        static PetInfoWindow W { get { return UIMgr.Instance.petInfoWindow; } }

        // A new player on the main screen (starter pets 泡泡鱼, 石甲虫, 叶精灵 at level 1).
        static Account Enter(Game g) {
            // EnterGame returns the username, which keys the server's account table.
            return g.Server.Accounts[g.EnterGame()];
        }

        // Sets a value on the server's pet and the client's copy, as if it had always been so.
        static Pet Both(Account a, int race, System.Action<Pet> change) {
            // First throws InvalidOperationException when the account holds no pet of that race.
            Pet pet = a.Pets.First(p => p.Race == race);
            change(pet);
            // The same change is applied to the client's pet, looked up by id, so the two agree
            // without any server push.
            change(GameData_Pet.Instance.GetPet(pet.Id));
            return pet;
        }

        // Items the server gives (added to the account and pushed to the bag).
        static void Give(Game g, Account a, params Simple_Item[] items) {
            a.ItemList.AddRange(items);
            // Pushes the same items through the AddItemList event, so the client's bag handler
            // adds exactly what the server account gained.
            g.Server.PushTo(a, EventCode.AddItemList, (ParameterCode.ITEM_LIST, items.ToList(), true), (ParameterCode.SHOW_EFFECT, false, false));
            // Gives the client time to handle the push before the test reads the bag.
            Wait(g);
        }

        static void Level(Account a, short lv, long gold) {
            // The chained assignments set the server's player and the client's cached player to
            // the same value.
            a.Player.Lv = GameData_Player.Instance.Player.Lv = lv;
            a.Player.Gold = GameData_Player.Instance.Player.Gold = gold;
        }

        /// <summary>
        /// Counts only the first five slots; a null slot counts as hidden because the
        /// null-conditional comparison yields false rather than true.
        /// </summary>
        static int Slots() { return Enumerable.Range(0, 5).Count(i => UIMgr.Instance.petWindow.GetPetSlot(i)?.gameObject.activeSelf == true); }

        // Clicks the picker's slot of that item.
        static void Pick(Game g, long id) {
            UnityEngine.Transform c = UIMgr.Instance.modal_SelectItem.itemSlotContainer;
            int n = 0;
            // Steps through the picker's children until one holds the item with that Id; with no
            // match, n ends equal to childCount.
            for (int i = 0; i < c.childCount && c.GetChild(i).GetComponent<ItemSlot>().itemBase?.Id != id; i++) n++;
            // The #n suffix picks the nth clone of the prefab; elsewhere the first clone is
            // addressed with no suffix.
            g.Do("click Canvas/modal_SelectItem/itemSlotContainer/itemSlotPrefab(Clone)#" + n + " OnSelect");
            Wait(g);
        }

        /// <summary>
        /// The condition never holds, so this simply runs the game for half a second and lets
        /// queued events be processed.
        /// </summary>
        static void Wait(Game g) { g.Until(() => false, 0.5f); }

        // Opens the details of the pet of that race (all departments listed) on the given tab.
        static void Open(Game g, int race, string tab = "Base") {
            g.Do("click Canvas/gameMainPanel OnPetButton");
            // Finds the pet's rank when sorted from highest to lowest battle power; the click
            // below uses that rank as the slot index.
            int i = GameData_Pet.Instance.GetPetList().OrderByDescending(p => p.BattlePower).ToList().FindIndex(p => p.Race == race);
            g.Do("click Canvas/petWindow/petSlotContainer/petSlotPrefab(Clone)#" + i + " OnButton");
            // The tab name is spliced into the handler name, for example OnEquipToggle or
            // OnSkillToggle.
            if (tab != "Base") g.Do("click " + Info + " On" + tab + "Toggle true");
            Wait(g);
        }

        [Fact]
        public void PetListShowsEveryDepartmentOnOpeningThenTheChosenOnesByBattlePowerWithTheCount() {
            using Game g = new Game();
            Enter(g);
            g.Do("click Canvas/gameMainPanel OnPetButton");
            // Three starter pets against a capacity of 50.
            Assert.True(g.Until(() => g.Shows("3/50")));
            Assert.Equal(3, Slots());
            // Turning one department off hides one starter, so two slots remain.
            g.Do("toggle Canvas/petWindow/toggle_Forest off");
            Assert.Equal(2, Slots());
            g.Do("click Canvas/petWindow/petSlotContainer/petSlotPrefab(Clone) OnButton");
            Assert.True(g.Until(() => g.Shows("石甲虫")), g.Screen);
            // The details window is closed first so the next slot click reaches the list.
            g.Do("click " + Info + " OnCloseButton");
            Wait(g);
            g.Do("click Canvas/petWindow/petSlotContainer/petSlotPrefab(Clone)#1 OnButton");
            Assert.True(g.Until(() => g.Shows("泡泡鱼")));
        }

        [Fact]
        public void PetDetailsShowNameDepartmentLevelStageGenderAndStats() {
            using Game g = new Game();
            Enter(g);
            // Race 100002 is the pet that the list test shows as 石甲虫.
            Open(g, 100002);
            PetInfoWindow w = W;
            Assert.Equal(new[] { "石甲虫", "大地", "1", "第1阶", "男", "12000", "240", "2040" },
                new[] { w.text_Race, w.text_Department, w.text_Lv, w.text_Phases, w.text_Gender, w.text_HP, w.text_Atk, w.text_BattlePower }.Select(t => t.text));
        }

        [Fact]
        public void LevelUpPaysGoldAndSoulsAndRaisesTheLevel() {
            using Game g = new Game();
            Account a = Enter(g);
            // Player level 10 lets the level 1 pet rise, and 10000 gold covers the cost.
            Level(a, 10, 10000);
            Give(g, a, new Simple_Item { Id = 1, ItemId = 1001, Count = 5 });
            // Soul counts are taken on both sides before the click, so the later asserts can check
            // that exactly one was spent.
            int souls = a.ItemList.Where(i => i.ItemId == 1001).Sum(i => i.Count), held = Bag.GetItemByItemId(MainType.Item, 1001).Count;
            Open(g, 100001);
            g.Do("click " + Info + "/baseFrame OnPetUpLvButton");
            Assert.True(g.Until(() => W.text_Lv.text == "2"));
            Assert.Equal(2, a.Pets.First(p => p.Race == 100001).Lv);
            // 10000 − 9900 shows that the step cost 100 gold, and one soul was taken on the
            // server.
            Assert.Equal((9900, souls - 1), (a.Player.Gold, a.ItemList.Where(i => i.ItemId == 1001).Sum(i => i.Count)));
            // The client catches up through pushes, so it is polled rather than read once.
            Assert.True(g.Until(() => GameData_Player.Instance.Player.Gold == 9900 && Bag.GetItemByItemId(MainType.Item, 1001).Count == held - 1));
        }

        /// <summary>
        /// The cases are: player level 1 equals the pet's level; 50 gold is less than the 100 the
        /// level-up costs; no souls at all.
        /// </summary>
        [Theory]
        [InlineData(1, 10000, 5, "精灵等级不能超过角色等级")]
        [InlineData(10, 50, 5, "升级所需的金钱不足")]
        [InlineData(10, 10000, 0, "升级所需的魂魄数量不足")]
        public void LevelUpIsRefused(short playerLv, long gold, int souls, string message) {
            using Game g = new Game();
            Account a = Enter(g);
            Level(a, playerLv, gold);
            if (souls > 0) Give(g, a, new Simple_Item { Id = 1, ItemId = 1001, Count = souls });
            else Bag.GetItemList(false).RemoveAll(i => i.ItemId == 1001);
            Open(g, 100001);
            g.Do("click " + Info + "/baseFrame OnPetUpLvButton");
            Assert.True(g.Until(() => g.Prompted(message)));
            // A refusal must leave the server-side level at 1.
            Assert.Equal(1, a.Pets.First(p => p.Race == 100001).Lv);
        }

        [Fact]
        public void RefiningTakesAnEggOfTheSameRaceAndRaisesTheAptitude() {
            using Game g = new Game();
            Account a = Enter(g);
            // Egg 1 has the same race as pet 100001 and egg 2 does not; the arrays in DynamicPar_1
            // are the eggs' aptitude values.
            Give(g, a, new Simple_Item { Id = 1, ItemId = 100001, Count = 1, DynamicPar_1 = "[200,90,90,90,90,90]" },
                new Simple_Item { Id = 2, ItemId = 100002, Count = 1, DynamicPar_1 = "[200,200,200,200,200,200]" });
            Open(g, 100001);
            g.Do("click " + Info + "/baseFrame OnRefiningButton");
            string slot = Info + "/petRefiningFrame/itemSlot OnSelect";
            g.Do("click " + slot);
            // Picking the egg of another race is refused with a prompt that names the required
            // race.
            Pick(g, 2);
            Assert.True(g.Until(() => g.Prompted("辅助精灵需要 <color=#0f0>泡泡鱼</color> 精灵蛋")));
            g.Do("click " + slot);
            Pick(g, 1);
            Assert.False(W.petRefiningFrame.rightFrameButtonList[1].interactable);
            // The argument 0 selects the first aptitude; the confirmation text that follows refers
            // to HP aptitude.
            g.Do("click " + Info + "/petRefiningFrame OnRefiningButton 0");
            Assert.True(g.Shows("炼化随机提升 <color=#0f0>1~110</color> 点生命资质"));
            g.Do("click Canvas/modal_PetRefining OnConfirmButton");
            Assert.True(g.Until(() => g.Prompted("炼化成功")));
            Pet pet = a.Pets.First(p => p.Race == 100001);
            // The gain is random, so the value is only bounded here; the exact value is compared
            // between server and client on the next line.
            Assert.InRange(pet.Ap_HP, 91, 200);
            Assert.Equal(pet.Ap_HP, GameData_Pet.Instance.GetPet(pet.Id).Ap_HP);
            // The egg of the same race is consumed by refining.
            Assert.DoesNotContain(a.ItemList, i => i.Id == 1);
        }

        [Fact]
        public void EvolutionRaisesTheStage() {
            using Game g = new Game();
            Account a = Enter(g);
            // Level 30 is the level the refusal case below names for the next stage.
            Pet pet = Both(a, 100001, p => p.Lv = 30);
            Open(g, 100001);
            g.Do("click " + Info + "/baseFrame OnEvolutionButton");
            g.Do("click " + Info + "/petEvolutionFrame OnConfirmButton");
            Assert.True(g.Until(() => pet.Phases == 2 && GameData_Pet.Instance.GetPet(pet.Id).Phases == 2));
            // The evolved name can take longer to appear, so the wait is extended to 15 seconds.
            Assert.True(g.Until(() => g.Shows("浪花鲸"), 15));
        }

        [Theory]
        [InlineData(1, 29, "下一阶段需要精灵等级达到 <color=#0f0>30</color> 级")]
        [InlineData(3, 150, "精灵已到达最高阶段，不能再进化了")]
        public void EvolutionIsRefused(byte phases, short lv, string message) {
            using Game g = new Game();
            Account a = Enter(g);
            Both(a, 100001, p => { p.Phases = phases; p.Lv = lv; });
            Open(g, 100001);
            g.Do("click " + Info + "/baseFrame OnEvolutionButton");
            g.Do("click " + Info + "/petEvolutionFrame OnConfirmButton");
            Assert.True(g.Until(() => g.Prompted(message)));
            Assert.Equal(phases, a.Pets.First(p => p.Race == 100001).Phases);
        }

        [Fact]
        public void DecomposingRemovesThePetAndPaysGoldButNotWithEquipmentOn() {
            using Game g = new Game();
            Account a = Enter(g);
            // Gives the level 5 pet a ring on both sides; decomposing must then be refused until
            // it is taken off.
            Both(a, 100001, p => { p.Lv = 5; p.Ring = new PetEquip { Id = 1, ItemId = 2010, SubType = 1 }; });
            Open(g, 100001);
            g.Do("click " + Info + "/baseFrame OnDecomposeButton");
            g.Do("click " + Info + "/petDecomposeFrame OnConfirmButton");
            Assert.True(g.Until(() => g.Prompted("需要将该精灵装备全部卸下后才可以分解")));
            // The ring is removed directly rather than through the equipment screen.
            Both(a, 100001, p => p.Ring = null);
            g.Do("click " + Info + "/petDecomposeFrame OnConfirmButton");
            Assert.True(g.Until(() => g.Prompted("分解了精灵 <color=#0f0>泡泡鱼(5级)</color>")));
            Assert.Equal(2, a.Pets.Count);
            // 10250 is the new account's gold plus what decomposing the level 5 pet pays.
            Assert.Equal(10250, a.Player.Gold);
            // The count drops from 3/50 to 2/50 once the list refreshes.
            Assert.True(g.Until(() => g.Shows("2/50") && Slots() == 2));
        }

        [Fact]
        public void EquipmentGoesOnIsSwappedAndComesOff() {
            using Game g = new Game();
            Account a = Enter(g);
            Give(g, a, new Simple_Item { Id = 1, ItemId = 2010, Count = 1 }, new Simple_Item { Id = 2, ItemId = 2011, Count = 1 });
            Open(g, 100001, "Equip");
            Pet pet = a.Pets.First(p => p.Race == 100001);
            string ring = Info + "/equipFrame/itemSlotList0 OnSelect";
            g.Do("click " + Info + "/equipFrame/itemSlotList5 OnSelect");
            // Slot 5 stays locked until pet level 75, so clicking it only prompts.
            Assert.True(g.Until(() => g.Prompted("<color=#0f0>炼金槽</color> 需要精灵等级达到 <color=#0f0>75级</color> 后开启")));
            g.Do("click " + ring);
            Pick(g, 1);
            Assert.True(g.Until(() => GameData_Pet.Instance.GetPet(pet.Id).Ring?.Id == 1));
            Wait(g);
            g.Do("click " + ring);
            // Swapping goes through the item tips modal of the ring already worn.
            g.Do("click Canvas/modal_ItemTips OnChangeEquipButton");
            Pick(g, 2);
            Assert.True(g.Until(() => GameData_Pet.Instance.GetPet(pet.Id).Ring.Id == 2));
            // The ring that was replaced returns to the server's item list and, on the next line,
            // to the client's equipment bag.
            Assert.Contains(a.ItemList, i => i.Id == 1);
            Assert.True(g.Until(() => Bag.GetEquipList(false).Any(i => i.Id == 1)));
            // Capping MaxCount at the current count makes the equipment bag full, so taking the
            // ring off must be refused.
            Bag.GetEquipKnapsack().MaxCount = Bag.GetEquipKnapsack().Count;
            Wait(g);
            g.Do("click " + ring);
            g.Do("click Canvas/modal_ItemTips OnUnEquipButton");
            Assert.True(g.Until(() => g.Prompted("装备背包已满，请先清理背包")));
            // Restores room in the bag so the next unequip can succeed.
            Bag.GetEquipKnapsack().MaxCount = 30;
            Wait(g);
            g.Do("click " + ring);
            g.Do("click Canvas/modal_ItemTips OnUnEquipButton");
            Assert.True(g.Until(() => GameData_Pet.Instance.GetPet(pet.Id).Ring == null));
            Assert.Null(pet.Ring);
            // Both rings end up back in the account's items: one from the swap and one from
            // unequipping.
            Assert.Equal(2, a.ItemList.Count(i => i.Id == 1 || i.Id == 2));
        }

        [Fact]
        public void SkillLevelUpPaysGoldAndTakesTheNextRow() {
            using Game g = new Game();
            Account a = Enter(g);
            Open(g, 100001, "Skill");
            Assert.True(g.Shows("怒涛冲击 (1级)"));
            // The second skill row unlocks at level 10, so its level-up button stays hidden for a
            // level 1 pet.
            Assert.True(g.Shows("10级解锁"));
            Assert.False(W.skillFrame.petSkillFrameList[1].button_upLv.activeSelf);
            g.Do("click " + Info + "/skillFrame/petSkillFrameList0/petSkillSlot OnButton");
            Assert.True(g.Shows("主动技能 物理"));
            g.Do("click " + Info + "/skillFrame/petSkillFrameList0 OnUpLvButton");
            Assert.True(g.Shows("<color=#0f0>Lv1</color> 提升至 <color=#0f0>Lv2</color>"));
            g.Do("click " + Info + "/skillUpFrame OnUpLvButton");
            // After one level-up the confirmation panel shows the following step, Lv2 to Lv3.
            Assert.True(g.Until(() => g.Shows("<color=#0f0>Lv2</color> 提升至 <color=#0f0>Lv3</color>")), g.Screen);
            PetSkill skill = a.Pets.First(p => p.Race == 100001).Skill_1;
            // A level-up changes SkillId to the next row's id, 1000102, as well as raising Lv.
            Assert.Equal((1000102, 2), (skill.SkillId, (int)skill.Lv));
            // The new account's gold drops to 9500 after the level-up.
            Assert.Equal(9500, a.Player.Gold);
            Assert.True(g.Until(() => GameData_Player.Instance.Player.Gold == 9500));
        }

        [Theory]
        [InlineData(1000110, 10, 10000, "精灵技能等级已达到上限")]
        [InlineData(1000101, 1, 100, "升级技能所需的金钱不足")]
        public void SkillLevelUpIsRefused(int skillId, short lv, long gold, string message) {
            using Game g = new Game();
            Account a = Enter(g);
            Level(a, 1, gold);
            Both(a, 100001, p => { p.Skill_1.SkillId = skillId; p.Skill_1.Lv = lv; });
            Open(g, 100001, "Skill");
            g.Do("click " + Info + "/skillFrame/petSkillFrameList0 OnUpLvButton");
            g.Do("click " + Info + "/skillUpFrame OnUpLvButton");
            Assert.True(g.Until(() => g.Prompted(message)));
            // A refusal leaves the skill row unchanged.
            Assert.Equal(skillId, a.Pets.First(p => p.Race == 100001).Skill_1.SkillId);
        }

        [Fact]
        public void PetBookShowsTheDepartmentsRacesWithLocksAndTheCount() {
            using Game g = new Game();
            Enter(g);
            g.Do("click Canvas/gameMainPanel OnPetBookButton");
            // Three of the five races in the book are owned at the start.
            Assert.True(g.Until(() => g.Shows("精灵图鉴 <color=#0f0>(3/5)</color>")));
            string slot = "Canvas/petBookWindow/slotContainer/slotPrefab(Clone)";
            g.Do("click " + slot + " OnToggle true");
            g.Do("click Canvas/petBookWindow OnDownButton");
            // Two Down steps reach stage 3, and the button is then disabled because there is no
            // further stage.
            g.Do("click Canvas/petBookWindow OnDownButton");
            Assert.True(g.Shows("深海鲸王") && g.Shows("第 3 阶"));
            Assert.False(UIMgr.Instance.petBookWindow.button_down.interactable);
            g.Do("click Canvas/petBookWindow OnLightToggle true");
            Wait(g);
            // In the Light department the first slot carries a lock mask; in Forest, which holds a
            // starter, it does not.
            Assert.True(Host.Program.Find(slot + "/lockMask").activeSelf);
            g.Do("click Canvas/petBookWindow OnForestToggle true");
            Wait(g);
            Assert.False(Host.Program.Find(slot + "/lockMask").activeSelf);
        }
    }
}
