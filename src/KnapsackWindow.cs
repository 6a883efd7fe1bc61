/*
 * Shows the player's bag as three tabs (items, equipment, eggs) in a grid of pooled slots, along
 * with the gold and gem totals. The current tab is held in curToggle, and every refresh goes
 * through UpdateSlotList. That method hides all pooled slots, fetches and sorts the tab's list,
 * refills the slots and updates the count label. Server responses and events are handled only
 * while the window is enabled: item list events rebuild the grid, property events roll the
 * currency labels, and a successful expansion refreshes the count. Clicking a slot opens the item
 * tips modal.
 */
using DG.Tweening;
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class KnapsackWindow : WindowBase
{
    public GoldFrame goldFrame;

    public Text text_gem;
    public Text text_count;

    public GameObject button_add;

    public KW_ExpansionModal expansionModal;
    public KW_BatchSellModal batchSellModal;

    public GameObject itemSlotPrefab;
    public RectTransform itemSlotContainer;
    public Toggle toggle_item;
    public Toggle toggle_equip;
    public Toggle toggle_egg;

    /// <summary>
    /// The tab being shown. UpdateSlotList, UpdateUI_ItemCount, OnAddButton and OnBatchSellButton
    /// all branch on it, and it starts as the item tab.
    /// </summary>
    private Toggle curToggle;

    /// <summary>
    /// These two lists form parallel pools: index i in both is the same instantiated slot. They are
    /// appended together only in CreateItemList and never shrink.
    /// </summary>
    private List<ItemSlot> itemSlotList = new List<ItemSlot>();
    private List<GameObject> itemSlotGoList = new List<GameObject>();

    private void Awake()
    {
        // Awake runs before the first OnEnable, so the first UpdateSlotList already has a tab to
        // show.
        curToggle = toggle_item;
    }

    private void OnEnable()
    {
        // Each Add here is paired with a Remove in OnDisable, so the window reacts to responses
        // and events only while it is enabled.
        CmdEvent.Add(Command.Expansion, CmdCall_Expansion);
        CmdEvent.Add(Command.Use, CmdCall_Use);
        CmdEvent.Add(Command.Sell, CmdCall_Sell);

        Event.Add(EventCode.AddItemList, EventCall_AddItemList);
        Event.Add(EventCode.DiscardItemList, EventCall_DiscardItemList);
        Event.Add(EventCode.AddPlayerProperty, EventCall_AddPlayerProperty);
        // RegenItem uses the property handler, so it rolls the currency labels rather than
        // rebuilding the slot grid.
        Event.Add(EventCode.RegenItem, EventCall_AddPlayerProperty);

        //要先刷新UI，要不打开界面的时候金币宝石的显示会出错
        UpdateSlotList();
        UpdateUI(false);
    }

    private void OnDisable()
    {
        CmdEvent.Remove(Command.Expansion, CmdCall_Expansion);
        CmdEvent.Remove(Command.Use, CmdCall_Use);
        CmdEvent.Remove(Command.Sell, CmdCall_Sell);

        Event.Remove(EventCode.AddItemList, EventCall_AddItemList);
        Event.Remove(EventCode.DiscardItemList, EventCall_DiscardItemList);
        Event.Remove(EventCode.AddPlayerProperty, EventCall_AddPlayerProperty);
        Event.Remove(EventCode.RegenItem, EventCall_AddPlayerProperty);
    }

    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }

    /// <summary>
    /// With isRoll, the gem label is animated through UIMgr.NumRoll_Division; otherwise it is set
    /// at once from ConverGem. goldFrame receives the same flag.
    /// </summary>
    private void UpdateUI(bool isRoll = false)
    {
        Player player = GameData_Player.Instance.Player;
        if (isRoll)
        {
            UIMgr.NumRoll_Division(text_gem, player.Gem);
        }
        else
        {
            text_gem.text = Logic_Item.Instance.ConverGem(player.Gem);
        }

        goldFrame.SetValue(player.Gold, isRoll);
    }

    private void ClearAllItemSlot()
    {
        //隐藏物品格子
        for (int i = 0; i < itemSlotGoList.Count; i++)
        {
            // This loop runs over the GameObject pool but indexes itemSlotList with the same i,
            // which relies on both lists having equal length. Hidden slots stay in the pool for
            // reuse.
            itemSlotList[i].Clear();
            itemSlotGoList[i].SetActive(false);
        }
    }

    //更新物品格子
    private void UpdateSlotList()
    {
        // Hiding every slot first means slots past the new list's length stay hidden when the list
        // is shorter than before.
        ClearAllItemSlot();
        if (curToggle == toggle_item)
        {
            List<Item> itemList = GameData_Knapsack.Instance.GetItemList().OrderBy(x => x.ItemId).ToList();
            CreateItemList(itemList);
        }
        else if (curToggle == toggle_equip)
        {
            // The second OrderByDescending is a new primary sort; as the sort is stable, equipment
            // of one level keeps the quality order as a tie-break.
            List<Item> itemList = GameData_Knapsack.Instance.GetEquipList().OrderByDescending(x => x.Quality).OrderByDescending(x => x.Lv).ToList();
            CreateItemList(itemList);
        }
        else if (curToggle == toggle_egg)
        {
            List<Item> itemList = GameData_Knapsack.Instance.GetEggList().OrderBy(x => x.ItemId).ToList();
            CreateItemList(itemList);
        }

        UpdateUI_ItemCount();
    }

    private void UpdateUI_ItemCount()
    {
        if (curToggle == toggle_item)
        {
            // The item tab shows only the count with no maximum; the equipment and egg tabs show
            // count/max, for example 37/100.
            text_count.text = GameData_Knapsack.Instance.GetItemKnapsack().Count.ToString();
        }
        else if (curToggle == toggle_equip)
        {
            text_count.text = GameData_Knapsack.Instance.GetEquipKnapsack().Count + "/" + GameData_Knapsack.Instance.GetEquipKnapsack().MaxCount;
        }
        else if (curToggle == toggle_egg)
        {
            text_count.text = GameData_Knapsack.Instance.GetEggKnapsack().Count + "/" + GameData_Knapsack.Instance.GetEggKnapsack().MaxCount;
        }
    }

    public ItemSlot GetItemSlot(int index)
    {
        // Returns null for any index past the pool; a slot within it may be hidden, left from an
        // earlier, longer list.
        if (index < itemSlotList.Count)
        {
            return itemSlotList[index];
        }

        return null;
    }

    private void CreateItemList(List<Item> itemList)
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            ItemSlot itemSlot = null;
            // Only indexes past the current pool create a new slot. Earlier indexes reuse a pooled
            // slot and reactivate it after ClearAllItemSlot hid it.
            if (i >= itemSlotList.Count)
            {
                GameObject go = Instantiate(itemSlotPrefab, itemSlotContainer);
                itemSlot = go.GetComponent<ItemSlot>();
                itemSlotList.Add(itemSlot);
                itemSlotGoList.Add(go);
            }
            else
            {
                itemSlot = itemSlotList[i];
                itemSlot.gameObject.SetActive(true);
            }

            itemSlot.Init(itemList[i], SelectSlotCall);
        }

        // The height fits rows of eight slots at 68 units each plus 10. For 17 items, (16/8+1)=3
        // rows, so 3*68+10=214. With 0 items, integer division gives -1/8=0, so one row's height
        // of 78 is still set.
        itemSlotContainer.sizeDelta = new Vector2(0, ((itemList.Count - 1) / 8 + 1) * 68 + 10);
    }

    public void SelectSlotCall(ItemSlot slot)
    {
        // Opens the tips for the clicked slot's item in the Knapsack operation mode.
        UIMgr.Instance.modal_ItemTips.Show(slot.itemBase, Modal_ItemTips.TipsOperate.Knapsack);
    }

    public void OnItemToggle(bool isOn)
    {
        // Calls with isOn false, or for the tab already shown, are ignored, so the list is rebuilt
        // only on a real tab change.
        if (isOn && curToggle != toggle_item)
        {
            curToggle = toggle_item;
            AudioMgr.Instance.PlaySE(SE.Button2);
            UpdateSlotList();
            // The add button is hidden on the item tab because OnAddButton acts only for the
            // equipment and egg tabs.
            button_add.SetActive(false);
        }
    }

    public void OnEquipToggle(bool isOn)
    {
        if (isOn && curToggle != toggle_equip)
        {
            curToggle = toggle_equip;
            AudioMgr.Instance.PlaySE(SE.Button2);
            UpdateSlotList();
            button_add.SetActive(true);
        }
    }

    public void OnEggToggle(bool isOn)
    {
        if (isOn && curToggle != toggle_egg)
        {
            curToggle = toggle_egg;
            AudioMgr.Instance.PlaySE(SE.Button2);
            UpdateSlotList();
            button_add.SetActive(true);
        }
    }

    public void OnAddButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);
        if (curToggle == toggle_equip)
        {
            // Capacity stops at 200. Once MaxCount reaches it, a prompt says the bag is fully
            // expanded and the expansion modal is not opened.
            if (GameData_Knapsack.Instance.GetEquipKnapsack().MaxCount >= 200)
            {
                Prompt.Instance.ShowMessage("你的装备背包栏已经扩充到最大了");
                return;
            }

            expansionModal.Show(MainType.Weapon);
        }
        else if (curToggle == toggle_egg)
        {
            // The egg bag uses the same 200 limit.
            if (GameData_Knapsack.Instance.GetEggKnapsack().MaxCount >= 200)
            {
                Prompt.Instance.ShowMessage("你的精灵蛋背包栏已经扩充到最大了");
                return;
            }

            expansionModal.Show(MainType.Pet);
        }
    }

    public void OnBatchSellButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);
        List<Item> itemList = null;
        if (curToggle == toggle_item)
        {
            // Each tab passes the modal its list sorted exactly as UpdateSlotList sorts it, so the
            // modal matches the grid order, along with the MainType of that bag.
            itemList = GameData_Knapsack.Instance.GetItemList().OrderBy(x => x.ItemId).ToList();
            batchSellModal.Show(itemList, MainType.Item);
        }
        else if (curToggle == toggle_equip)
        {
            itemList = GameData_Knapsack.Instance.GetEquipList().OrderByDescending(x => x.Quality).OrderByDescending(x => x.Lv).ToList();
            batchSellModal.Show(itemList, MainType.Weapon);
        }
        else if (curToggle == toggle_egg)
        {
            itemList = GameData_Knapsack.Instance.GetEggList().OrderBy(x => x.ItemId).ToList();
            batchSellModal.Show(itemList, MainType.Pet);
        }
    }

    #region 命令回应

    //扩充背包
    private void CmdCall_Expansion(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (int)ReturnCode.Success)
        {
            // Only the count label is refreshed, since an expansion raises MaxCount without
            // changing the items.
            UpdateUI_ItemCount();
        }
    }

    //使用
    private void CmdCall_Use(OperationResponse operationResponse)
    {
        ReturnCode resultCode = (ReturnCode)operationResponse.ReturnCode;
        // A successful use needs no work here; a failure shows the prompt for its return code.
        if (resultCode != ReturnCode.Success)
        {
            Prompt.Instance.ShowReturnCode(resultCode);
            return;
        }
    }

    //出售
    private void CmdCall_Sell(OperationResponse operationResponse)
    {
        ReturnCode resultCode = (ReturnCode)operationResponse.ReturnCode;
        if (resultCode != ReturnCode.Success)
        {
            Prompt.Instance.ShowReturnCode(resultCode);
            return;
        }

        // The item id and count come from the response, while the local item definition supplies
        // the name and the sell currency.
        int itemId = CmdTools.GetParameters<int>(operationResponse.Parameters, ParameterCode.ItemId);
        int count = CmdTools.GetParameters<int>(operationResponse.Parameters, ParameterCode.Count);

        Item item = LocalData_Item.Instance.GetItem(itemId);
        // Gold and gem sales each play their own sound; any other currency type plays none.
        if (item.SellType == CurrencyType.Gold)
        {
            AudioMgr.Instance.PlaySE(SE.Gold);
        }
        else if (item.SellType == CurrencyType.Gem)
        {
            AudioMgr.Instance.PlaySE(SE.Gem);
        }

        Prompt.Instance.ShowMessage("出售了 <color=#0f0>" + count + "</color> 个<color=#0f0>" + item.Name + "</color>");
    }
    #endregion

    #region 事件回应

    //玩家属性改变
    private void EventCall_AddPlayerProperty(EventData eventData)
    {
        // Property changes animate the currency labels by passing true for isRoll.
        UpdateUI(true);
    }

    //添加物品列表
    private void EventCall_AddItemList(EventData eventData)
    {
        // Adding or discarding items rebuilds the whole current tab.
        UpdateSlotList();
    }

    //丢弃物品列表
    private void EventCall_DiscardItemList(EventData eventData)
    {
        UpdateSlotList();
    }

    #endregion
}
