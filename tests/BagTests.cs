using System.Linq;
using GameServerStandIn;
using Module_Lib.Define;
using Xunit;

namespace Tests {
    // The bag (browse, use, sell, batch sell, expand) and the market. A new character starts with 1001 x20, 1002 x5,
    // 1202 x3, 1401, 1402, 1403, equipment 2010, 2021, 2032, 2050 and eggs 100001, 100005; Lv 1, 10000 gold, 500 gems.
    public class BagTests {
        const string Bag = "Canvas/knapsackWindow", Market = "Canvas/marketWindow";

        /// <summary>
        /// Returns the server-side account, which tests edit directly to set up a case; tab names
        /// the toggle, so "Egg" clicks OnEggToggle.
        /// </summary>
        static Account Enter(Game g, string tab = "Item") {
            Account a = g.Server.Accounts[g.EnterGame()];
            g.Do("click Canvas/gameMainPanel OnItemButton");
            g.Do("click " + Bag + " On" + tab + "Toggle true");
            return a;
        }

        static int[] Shown() {
            KnapsackWindow w = UIMgr.Instance.knapsackWindow;
            // Keeps the slot order, skipping missing or hidden slots, so the array index of an
            // item is also its itemSlotPrefab(Clone)# suffix.
            return Enumerable.Range(0, 20).Select(w.GetItemSlot).Where(s => s != null && s.gameObject.activeSelf).Select(s => s.itemBase.ItemId).ToArray();
        }

        // Opens the tips of the shown slot holding that item.
        static void Tips(Game g, int itemId) {
            // An item that is not shown gives IndexOf -1 and so a path ending in #-1.
            g.Do("click " + Bag + "/itemSlotContainer/itemSlotPrefab(Clone)#" + System.Array.IndexOf(Shown(), itemId) + " OnSelect");
        }

        /// <summary>
        /// Null once the server holds none of that item, which is why callers use ?.Count ?? 0
        /// after selling everything.
        /// </summary>
        static Module_Lib.Simple.Simple_Item Held(Account a, int itemId) { return a.ItemList.Find(i => i.ItemId == itemId); }

        [Fact]
        public void BrowsesTheThreeTabsSorted() {
            using Game g = new Game();
            Enter(g);
            Assert.Equal(new[] { 1001, 1002, 1202, 1401, 1402, 1403 }, Shown());
            // The item tab shows the count alone, while the equipment and egg tabs below show
            // count/capacity.
            Assert.Equal("6", UIMgr.Instance.knapsackWindow.text_count.text);
            Assert.True(g.Shows("text_gem: 500") && g.Shows("text_yin: 10"), g.Screen);
            g.Do("click " + Bag + " OnEquipToggle true");
            // Level first (魔珠 Lv35), then quality within a level.
            Assert.Equal(new[] { 2050, 2032, 2021, 2010 }, Shown());
            Assert.Equal("4/30", UIMgr.Instance.knapsackWindow.text_count.text);
            g.Do("click " + Bag + " OnEggToggle true");
            Assert.Equal(new[] { 100001, 100005 }, Shown());
            Assert.Equal("2/30", UIMgr.Instance.knapsackWindow.text_count.text);
        }

        [Fact]
        public void UsesABagScrollAndHatchesAnEgg() {
            using Game g = new Game();
            Account a = Enter(g);
            // Using 1401 is checked through the server's equipment bag, which grows from the 30
            // slots shown as 4/30 to 35.
            Tips(g, 1401);
            g.Do("click Canvas/modal_ItemTips OnUseButton");
            g.Do("click Canvas/modal_ItemOperation OnConfirmButton");
            Assert.True(g.Until(() => !Shown().Contains(1401)), g.Screen);
            Assert.Equal(35, a.Equips.MaxCount);
            g.Do("click " + Bag + " OnEggToggle true");
            int pets = GameData_Pet.Instance.GetPetList().Count;
            Tips(g, 100001);
            g.Do("click Canvas/modal_ItemTips OnUseButton");
            g.Do("click Canvas/modal_ItemOperation OnConfirmButton");
            // Hatching is seen on the client's pet list growing by one and on the server as a pet
            // of race 100001.
            Assert.True(g.Until(() => GameData_Pet.Instance.GetPetList().Count == pets + 1), g.Screen);
            Assert.Equal(new[] { 100005 }, Shown());
            Assert.Contains(a.Pets, p => p.Race == 100001 && p.Ap_HP == 100);
        }

        // The seed account bagfull (Lv 12) has its equipment bag (4/4), egg bag (2/2) and pets (3/3) full.
        [Theory]
        [InlineData("Item", 1402, "你的精灵蛋背包已满，至少需要1个空位")]
        [InlineData("Item", 1401, "你的装备背包已满，至少需要1个空位")]
        [InlineData("Egg", 100001, "精灵个数达到上限了，不能继续使用精灵蛋")]
        public void UseIsRefusedWhenFull(string tab, int itemId, string message) {
            using Game g = new Game();
            g.Connect();
            g.Login("bagfull", "bag1234");
            Assert.True(g.Until(() => UIMgr.Instance.gameMainPanel.gameObject.activeSelf), g.Screen);
            g.Do("click Canvas/gameMainPanel OnItemButton");
            g.Do("click " + Bag + " On" + tab + "Toggle true");
            Tips(g, itemId);
            g.Do("click Canvas/modal_ItemTips OnUseButton");
            Assert.True(g.Until(() => g.Prompted(message)), g.Screen);
            // The refusal comes on the Use button itself, so the operation modal never opens.
            Assert.False(UIMgr.Instance.modal_ItemOperation.gameObject.activeSelf);
        }

        [Fact]
        public void UseIsRefusedBelowTheItemsLevel() {
            using Game g = new Game();
            Account a = Enter(g, "Egg");
            // Raises the client's own item data above the Lv 1 character, so the refusal follows
            // the confirm and the held count stays 1.
            GameData_Knapsack.Instance.GetItemByItemId(MainType.Egg, 100005).LimitLv_Lower = 20;
            Tips(g, 100005);
            g.Do("click Canvas/modal_ItemTips OnUseButton");
            g.Do("click Canvas/modal_ItemOperation OnConfirmButton");
            Assert.True(g.Until(() => g.Prompted("角色等级不够，无法使用")), g.Screen);
            Assert.Equal(1, Held(a, 100005).Count);
        }

        [Theory]
        [InlineData(1001, 3, "初级魂魄", 30, 0)]
        [InlineData(1202, 1, "高级许愿币", 0, 5)]
        public void SellsForGoldOrGems(int itemId, int count, string name, long gold, long gem) {
            using Game g = new Game();
            Account a = Enter(g);
            int held = Held(a, itemId).Count;
            Tips(g, itemId);
            g.Do("click Canvas/modal_ItemTips OnSellButton");
            // The count starts at 1, so count - 1 clicks reach it; for example 1001 x3 gives 30
            // gold, 10 gold each.
            for (int i = 1; i < count; i++) g.Do("click Canvas/modal_ItemOperation OnAddCountButton");
            g.Do("click Canvas/modal_ItemOperation OnConfirmButton");
            Assert.True(g.Until(() => g.Prompted("出售了 <color=#0f0>" + count + "</color> 个<color=#0f0>" + name)), g.Screen);
            Assert.Equal(held - count, Held(a, itemId).Count);
            Assert.True(g.Until(() => GameData_Player.Instance.Player.Gold == 10000 + gold && GameData_Player.Instance.Player.Gem == 500 + gem));
            // Both the client's player data and the server account must show the sale.
            Assert.Equal((10000 + gold, 500 + gem), (a.Player.Gold, a.Player.Gem));
        }

        // A count past what an int holds is more than the 20 held, so it sells them all.
        [Theory]
        [InlineData("5", 5)]
        [InlineData("99999999999", 20)]
        public void SellsATypedCount(string typed, int count) {
            using Game g = new Game();
            Account a = Enter(g);
            Tips(g, 1001);
            g.Do("click Canvas/modal_ItemTips OnSellButton");
            g.Do("type Canvas/modal_ItemOperation/input_count " + typed);
            g.Do("click Canvas/modal_ItemOperation OnConfirmButton");
            Assert.True(g.Until(() => g.Prompted("出售了 <color=#0f0>" + count + "</color> 个")), g.Screen);
            // "99999999999" exceeds int.MaxValue (2147483647), yet all 20 are sold and the item
            // leaves the account, hence ?? 0.
            Assert.Equal(20 - count, Held(a, 1001)?.Count ?? 0);
        }

        [Fact]
        public void BatchSellsThePickedItems() {
            using Game g = new Game();
            Account a = Enter(g);
            string modal = Bag + "/batchSellModal";
            g.Do("click " + Bag + " OnBatchSellButton");
            g.Do("click " + modal + " OnSellButton");
            // Selling with nothing picked only prompts; nothing is sent.
            Assert.True(g.Until(() => g.Prompted("没有选择出售的道具")));
            // Clones #0 and #1 are the first two sorted items, 1001 x20 and 1002 x5.
            g.Do("click " + modal + "/itemSlotContainer/itemSlotPrefab(Clone)#0 OnSelect");
            g.Do("click " + modal + "/itemSlotContainer/itemSlotPrefab(Clone)#1 OnSelect");
            g.Do("click " + modal + " OnSellButton");
            // 350 is 20 × 10 gold for 1001 plus 150 for the five 1002, matching the 10350 gold
            // after the sale.
            Assert.True(g.Shows("confirmSellModal/goldFrame/text_tong: 350"), g.Screen);
            g.Do("click " + modal + "/confirmSellModal OnConfirmButton");
            Assert.True(g.Until(() => g.Prompted("出售所有道具成功") && !Shown().Contains(1001)), g.Screen);
            Assert.Equal(new[] { 1202, 1401, 1402, 1403 }, Shown());
            Assert.Null(Held(a, 1002));
            Assert.Equal(10350, a.Player.Gold);
        }

        // The server refuses a sale of an item sold meanwhile: the picked items show in the grid again.
        [Fact]
        public void BatchSellRefusedKeepsTheItems() {
            using Game g = new Game();
            Account a = Enter(g);
            string modal = Bag + "/batchSellModal";
            g.Do("click " + Bag + " OnBatchSellButton");
            g.Do("click " + modal + "/itemSlotContainer/itemSlotPrefab(Clone)#0 OnSelect");
            g.Do("click " + modal + " OnSellButton");
            // Removing the item on the server after the confirm modal opens makes the server
            // refuse the sale.
            a.ItemList.Remove(Held(a, 1001));
            g.Do("click " + modal + "/confirmSellModal OnConfirmButton");
            Assert.True(g.Until(() => g.Prompted("错误码: UnsatisfiedCondition")), g.Screen);
            Assert.True(Host.Program.Find(modal + "/itemSlotContainer/itemSlotPrefab(Clone)#0").activeSelf);
        }

        [Theory]
        [InlineData("Equip", 500, 30, "扩充成功，装备背包栏数扩充至<color=#0f0>35</color>个")]
        [InlineData("Egg", 500, 30, "扩充成功，精灵蛋背包栏数扩充至<color=#0f0>35</color>个")]
        [InlineData("Equip", 59, 30, "你的钻石不够")]
        [InlineData("Egg", 500, 200, "你的精灵蛋背包栏已经扩充到最大了")]
        public void ExpandsABag(string tab, long gem, short max, string message) {
            using Game g = new Game();
            Account a = Enter(g, tab);
            // Gems and capacity are set on both the server account and the client data so their
            // checks agree.
            a.Player.Gem = GameData_Player.Instance.Player.Gem = gem;
            GameData_Knapsack.Instance.GetEggKnapsack().MaxCount = a.Eggs.MaxCount = max;
            g.Do("click " + Bag + " OnAddButton");
            g.Do("click " + Bag + "/expansionModal OnYesButton");
            Assert.True(g.Until(() => g.Prompted(message)), g.Screen);
            bool done = message.StartsWith("扩充成功");
            // Only the egg bag's capacity is set from max; the Equip rows pass 30, which is the
            // equipment bag's starting capacity, so a refused equipment expansion still expects
            // 30.
            Assert.Equal(done ? 35 : max, tab == "Equip" ? a.Equips.MaxCount : a.Eggs.MaxCount);
            // A successful expansion costs 60 gems, so 59 is refused and 500 leaves 440.
            Assert.True(g.Until(() => GameData_Player.Instance.Player.Gem == (done ? gem - 60 : gem)));
        }

        static Account OpenMarket(Game g) {
            Account a = g.Server.Accounts[g.EnterGame()];
            g.Do("click Canvas/gameMainPanel/House_107 OnButton");
            // The market's limit text marks that the shop data has arrived.
            Assert.True(g.Until(() => g.Shows("限购次数")), g.Screen);
            return a;
        }

        [Fact]
        public void BuysInTheMarket() {
            using Game g = new Game();
            Account a = OpenMarket(g);
            // Unlimited 初级魂魄 at 20 gold: the max button stops at what 10000 gold buys.
            g.Do("click " + Market + "/shopItemSlot0 OnBuyButton");
            g.Do("click Canvas/modal_ItemOperation OnAddMaxCountButton");
            // 10000 gold at 20 each buys 500; one fewer costs 9980, leaving 20 gold, shown as
            // 0/20.
            Assert.Equal("500", UIMgr.Instance.modal_ItemOperation.input_count.text);
            g.Do("click Canvas/modal_ItemOperation OnReduceCountButton");
            g.Do("click Canvas/modal_ItemOperation OnConfirmButton");
            Assert.True(g.Until(() => g.Prompted("购买道具成功")), g.Screen);
            Assert.Equal((20 + 499, 20L), (Held(a, 1001).Count, a.Player.Gold));
            Assert.True(g.Until(() => UIMgr.Instance.marketWindow.goldFrame.text_yin.text + "/" + UIMgr.Instance.marketWindow.goldFrame.text_tong.text == "0/20"), g.Screen);
            // Limited 资质药剂 (5 a day) for gems.
            g.Do("click " + Market + "/shopItemSlot4 OnBuyButton");
            // Limited goods open modal_ShopBuy rather than the count modal; this one costs 50
            // gems, 500 to 450, and lowers the limit from 5 to 4.
            g.Do("click Canvas/modal_ShopBuy OnConfirmButton");
            Assert.True(g.Until(() => g.Shows("限购次数：<color=#0f0>4次")), g.Screen);
            Assert.Equal((1, 450L), (Held(a, 1102).Count, a.Player.Gem));
            // Page two: 背包扩充卷, one a day.
            g.Do("click " + Market + " OnRightPageButton");
            g.Do("click " + Market + "/shopItemSlot1 OnBuyButton");
            g.Do("click Canvas/modal_ShopBuy OnConfirmButton");
            Assert.True(g.Until(() => g.Shows("限购次数：<color=#0f0>0次")), g.Screen);
            g.Do("click " + Market + "/shopItemSlot1 OnBuyButton");
            Assert.True(g.Until(() => g.Prompted("不能继续购买这个商品了")));
            // One scroll from the start plus the one bought; the second buy is refused at the
            // limit of 0.
            Assert.Equal(2, Held(a, 1401).Count);
        }

        // Two page icons for the market's two pages, as a scene may have fewer icons than pages.
        [Fact]
        public void PagesPastThePageIcons() {
            using Game g = new Game();
            OpenMarket(g);
            // Leaves a single page icon, so turning to page two must not depend on there being an
            // icon for it.
            UIMgr.Instance.marketWindow.pageIconList.RemoveRange(1, UIMgr.Instance.marketWindow.pageIconList.Count - 1);
            g.Do("click " + Market + " OnRightPageButton");
            Assert.Equal(8, UIMgr.Instance.marketWindow.shopItemSlot[1].shopItem.shopId);
            // Page two is the last page, so the right button is hidden.
            Assert.False(UIMgr.Instance.marketWindow.rightPageButton.activeSelf);
        }

        // No window sells the mysterious shop: its requests go as the client sends them, and the buy reaches the listeners
        // that come after the shop data.
        [Fact]
        public void BuysInTheMysteriousShop() {
            using Game g = new Game();
            Account a = g.Server.Accounts[g.EnterGame()];
            Cmd_Shop.GetData(ShopType.Mysterious);
            Assert.True(g.Until(() => GameData_Shop.Instance.GetShopData(ShopType.Mysterious) != null));
            bool heard = false;
            // The listener is added after GetData's reply has been handled, so only the buy's
            // reply can set heard.
            CmdEvent.Add(Module_Lib.Command.Shop_Buy, r => heard = true);
            Cmd_Shop.Buy(ShopType.Mysterious, 1, 2);
            Assert.True(g.Until(() => heard), g.Screen);
            // The 20 held at the start plus the 2 bought.
            Assert.Equal(22, Held(a, 1001).Count);
        }

        [Theory]
        [InlineData(2, "你没有足够的金钱")]
        [InlineData(5, "你没有足够的钻石")]
        [InlineData(0, "你的装备背包已满，至少需要1个空位")]
        public void MarketRefuses(int slot, string message) {
            using Game g = new Game();
            Account a = OpenMarket(g);
            a.Player.Gold = GameData_Player.Instance.Player.Gold = 1999;
            a.Player.Gem = GameData_Player.Instance.Player.Gem = 99;
            // Four equipment are held, so a capacity of 4 in the client's data leaves no free
            // slot.
            if (slot == 0) GameData_Knapsack.Instance.GetEquipKnapsack().MaxCount = 4;
            g.Do("click " + Market + "/shopItemSlot" + slot + " OnBuyButton");
            g.Do("click Canvas/modal_ItemOperation OnConfirmButton");
            // Both confirm buttons are clicked because which modal opens depends on the slot.
            g.Do("click Canvas/modal_ShopBuy OnConfirmButton");
            Assert.True(g.Until(() => g.Prompted(message)), g.Screen);
            // 12 is the starting item count: six items, four equipment and two eggs, so nothing
            // was bought or charged.
            Assert.Equal((1999L, 99L, 12), (a.Player.Gold, a.Player.Gem, a.ItemList.Count));
        }
    }
}
