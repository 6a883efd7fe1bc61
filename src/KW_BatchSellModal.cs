/*
 * Runs a batch sell dialog: items are picked from a grid into a sell list, the totals go to a
 * confirm dialog, and confirming sends one batch sell request. Show fills a reusable pool of
 * ItemSlot objects and skips items whose SellType is None. Clicking a grid slot hides it and
 * creates a KW_SellItemSlot for the same item, and removing that sell slot shows the grid slot
 * again. Grid slots are hidden and reused across calls, while sell slots are destroyed. Gold and
 * gem displays follow player property events, and are animated after the first draw.
 */
using System.Collections.Generic;
using Module_Lib;
using Module_Lib.Define;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 批量出售道具窗口
/// </summary>
public class KW_BatchSellModal : ModalPanelBase
{
    /// <summary>
    /// 确认出售道具窗口
    /// </summary>
    public KW_ConfirmSellModal confirmSellModal;

    /// <summary>
    /// 金币框架
    /// </summary>
    public GoldFrame goldFrame;

    /// <summary>
    /// 钻石
    /// </summary>
    public Text text_gem;


    /// <summary>
    /// 道具单元预制体
    /// </summary>
    public GameObject itemSlotPrefab;

    /// <summary>
    /// 道具单元容器
    /// </summary>
    public RectTransform itemSlotContainer;

    /// <summary>
    /// 出售道具单元预制体
    /// </summary>
    public GameObject sellItemSlotPrefab;

    /// <summary>
    /// 出售道具单元容器
    /// </summary>
    public RectTransform sellItemSlotContainer;


    /// <summary>
    /// Holds the backpack type passed to Show, which is sent back with the batch sell request.
    /// </summary>
    private MainType mainType;

    // 缓存
    private List<ItemSlot> itemSlotList = new List<ItemSlot>();

    private List<KW_SellItemSlot> sellItemSlotList = new List<KW_SellItemSlot>();

    private void OnEnable()
    {
        CmdEvent.Add(Command.KnapsackBatchSell, CmdCall_BatchSellItem);
        Event.Add(EventCode.AddGold, EventCall_AddPlayerProperty);
        Event.Add(EventCode.AddGem, EventCall_AddPlayerProperty);

        // Passing false sets the gold and gem values at once on opening; later property events
        // pass true to animate them.
        UpdateUI(false);
    }
    
    private void OnDisable()
    {
        CmdEvent.Remove(Command.KnapsackBatchSell, CmdCall_BatchSellItem);
        Event.Remove(EventCode.AddGold, EventCall_AddPlayerProperty);
        Event.Remove(EventCode.AddGem, EventCall_AddPlayerProperty);

        // 清空列表
        for (int i = 0; i < sellItemSlotList.Count; i++)
        {
            Destroy(sellItemSlotList[i].gameObject);
        }
        sellItemSlotList.Clear();
    }

    // 显示
    public void Show(List<Item> itemList, MainType mainType)
    {
        base.Show();

        this.mainType = mainType;
        // Hides and clears every pooled slot, so only items from this call are shown.
        ClearAllSlot();

        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i].SellType == CurrencyType.None)
            {
                continue;
            }

            // A new slot is created only when the pool is shorter than the index; otherwise an
            // existing slot is re-initialised and shown again.
            if (i >= itemSlotList.Count)
            {
                ItemSlot slot = Instantiate(itemSlotPrefab, itemSlotContainer).GetComponent<ItemSlot>();
                slot.Init(itemList[i], SelectItemSlotCall);
                itemSlotList.Add(slot);
            }
            else
            {
                ItemSlot slot = itemSlotList[i];
                slot.Init(itemList[i], SelectItemSlotCall);
                slot.gameObject.SetActive(true);
            }
        }

        // Slots sit in rows of 8, each row 68 high, plus 16. For example, 10 items give (9 / 8 +
        // 1) * 68 + 16 = 152. With no items, -1 / 8 truncates to 0, so one row is kept and the
        // height is 84.
        itemSlotContainer.sizeDelta = new Vector2(0, ((itemList.Count - 1) / 8 + 1) * 68 + 16);
    }

    // 清空所有格子
    private void ClearAllSlot()
    {
        for (int i = 0; i < itemSlotList.Count; i++)
        {
            // Clear plus SetActive(false) keeps the object for reuse instead of destroying it.
            itemSlotList[i].Clear();
            itemSlotList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 移除出售道具单元
    /// </summary>
    /// <param name="sellItemSlot"></param>
    private void RemoveSellItemSlot(KW_SellItemSlot sellItemSlot)
    {
        // 更新物品单元状态
        ItemSlot itemSlot = itemSlotList.Find(x => x.itemBase == sellItemSlot.itemSlot.itemBase);
        // The grid slot is found by its itemBase, which is the same object the sell slot's inner
        // ItemSlot was given in SelectItemSlotCall.
        itemSlot.gameObject.SetActive(true);
        
        // 更新出售单元
        sellItemSlotList.Remove(sellItemSlot);
        Destroy(sellItemSlot.gameObject);

        // Sell slots sit in rows of 3, each row 76 high, plus 14. For example, 4 slots give (3 / 3
        // + 1) * 76 + 14 = 166.
        sellItemSlotContainer.sizeDelta = new Vector2(0, ((sellItemSlotList.Count - 1) / 3 + 1) * 76 + 14);
    }

    /// <summary>
    /// 选择了一个物品单元
    /// </summary>
    /// <param name="slot"></param>
    private void SelectItemSlotCall(ItemSlot slot)
    {
        // 隐藏物品单元
        slot.gameObject.SetActive(false);

        KW_SellItemSlot sellItemSlot = Instantiate(sellItemSlotPrefab, sellItemSlotContainer).GetComponent<KW_SellItemSlot>();
        // RemoveSellItemSlot is passed as the callback, so the sell slot's remove button undoes
        // this selection.
        sellItemSlot.Init(slot.itemBase, RemoveSellItemSlot);
        sellItemSlotList.Add(sellItemSlot);

        sellItemSlotContainer.sizeDelta = new Vector2(0, ((sellItemSlotList.Count - 1) / 3 + 1) * 76 + 14);
    }


    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }

    // 出售按钮事件
    public void OnSellButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);

        if (sellItemSlotList.Count == 0)
        {
            Prompt.Instance.ShowMessage("没有选择出售的道具");
            return;
        }

        // 统计金币钻石数量
        long gold = 0;
        long gem = 0;
        for (int i = 0; i < sellItemSlotList.Count; i++)
        {
            ItemBase itemBase = sellItemSlotList[i].itemSlot.itemBase;
            if (itemBase.SellType == CurrencyType.GoldCoin)
            {
                // Each entry adds price times count to its own currency, for example price 50 and
                // count 3 add 150 gold. Other sell types add nothing.
                gold += itemBase.SellPrice * itemBase.Count;
            }
            else if (itemBase.SellType == CurrencyType.Gem)
            {
                gem += itemBase.SellPrice * itemBase.Count;
            }
        }

        // Nothing is sent yet; ConfirmSellCall runs only when the confirm dialog's confirm button
        // is pressed.
        confirmSellModal.Show(gold, gem, ConfirmSellCall);
    }

    // 确认出售
    private void ConfirmSellCall()
    {
        List<KeyValue> itemList = new List<KeyValue>();
        for (int i = 0; i < sellItemSlotList.Count; i++)
        {
            ItemBase itemBase = sellItemSlotList[i].itemSlot.itemBase;
            // Each pair carries the item Id and its full Count, so every chosen stack is sold
            // whole.
            itemList.Add(new KeyValue(itemBase.Id, itemBase.Count));
        }

        // Sell slots are cleared right after sending, before any reply; a failed sale shows the
        // items in the grid again.
        Cmd_Knapsack.BatchSell(mainType, itemList);

        // 清空列表
        for (int i = 0; i < sellItemSlotList.Count; i++)
        {
            Destroy(sellItemSlotList[i].gameObject);
        }
        sellItemSlotList.Clear();
    }

    // 更新界面
    private void UpdateUI(bool isRoll)
    {
        Player player = GameData_Player.Instance.Player;
        // When isRoll is true, goldFrame animates over 0.3 seconds. The gem text either rolls over
        // the same time or is set at once through ConverGem.
        goldFrame.SetValue(player.Gold, isRoll, 0.3f);
        if (isRoll)
        {
            UIMgr.NumRoll_Division(text_gem, player.Gem, 0.3f);
        }
        else
        {
            text_gem.text = Logic_Item.Instance.ConverGem(player.Gem);
        }
    }

    private void CmdCall_BatchSellItem(OperationResponse operationResponse)
    {
        ReturnCode returnCode = (ReturnCode)operationResponse.ReturnCode;

        switch ((ReturnCode)operationResponse.ReturnCode)
        {
            // 返回失败
            default:
                // Any code other than Succeed is shown through the generic return code prompt, and
                // the unsold items show in the grid again.
                Prompt.Instance.ShowReturnCode(returnCode);
                for (int i = 0; i < itemSlotList.Count; i++)
                {
                    // Every grid slot that still has an itemBase comes back, including ones the
                    // player never picked. Slots emptied by ClearAllSlot and not refilled stay
                    // hidden.
                    itemSlotList[i].gameObject.SetActive(itemSlotList[i].itemBase != null);
                }
                break;

            case ReturnCode.Succeed:
                Prompt.Instance.ShowMessage("出售所有道具成功");

                // 如果有返回金币，显示金币提示框
                long gold = CmdTools.GetParameters<long>(operationResponse.Parameters, ParameterCode.Gold);
                // 如果有返回钻石，显示钻石提示框
                long gem = CmdTools.GetParameters<long>(operationResponse.Parameters, ParameterCode.Gem);
                // Each reward prompt shows only for a positive amount, so a sale paid only in gold
                // shows no gem prompt.
                if (gold > 0)
                {
                    Prompt.Instance.ShowGetGoldMessage(gold);
                }
                if (gem > 0)
                {
                    Prompt.Instance.ShowGetGemMessage(gem);
                }
                break;
        }
    }

    #region 命令事件
    private void EventCall_AddPlayerProperty(EventData eventData)
    {
        UpdateUI(true);
    }
    #endregion
}
