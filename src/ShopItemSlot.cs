/*
 * One shop entry. Init fills the price, the purchase limit, the item slot and the sold-out masks
 * from a ShopItem. OnBuyButton opens the buy dialog: the quantity dialog for unlimited items, the
 * ShopBuy dialog for limited ones. Both dialogs call back into BuyOperateCall. That check confirms
 * the player can afford price times count and then sends Cmd_Shop.Buy. Clear hides and empties the
 * slot so it can be reused.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Module_Lib;
using Module_Lib.Define;
using Module_Lib.Simple;

public class ShopItemSlot : MonoBehaviour
{
    public List<Sprite> currencyIconList;//货币Icon。
    public Sprite currencyGemIcon;//钻石Icon

    public ItemSlot itemSlot;

    public Image image_icon;
    public Text text_price;
    public Button button_buy;
    public Text text_limitBuy;

    public ShopItem shopItem;
    private ShopType shopType;//只有购买的时候判断一下类型。

    public GameObject mask_slot;
    public GameObject mask_button;

	public void Init(ShopItem shopItem, ShopType shopType)
	{
        this.shopItem = shopItem;
        this.shopType = shopType;

        gameObject.SetActive(true);
        image_icon.gameObject.SetActive(true);
        text_limitBuy.gameObject.SetActive(true);

        // limitCount -1 means unlimited, 0 means sold out, and any other value is the number of
        // buys left.
        if (shopItem.limitCount!=-1)
        {//限购
            text_limitBuy.text = "限购次数：<color=#0f0>" + shopItem.limitCount + "次</color>";
        }
        else
        {//无限购。
            text_limitBuy.text = "限购次数：<color=#0f0>无限制</color>";
        }

        if (shopItem.currencyType == CurrencyType.Gold)
        {//购买这个道具需要的钱。
            List<int> goldList = Logic_Item.Instance.ConverGoldList(shopItem.price);
            // Only the first non-zero denomination is shown, with the icon at the same index. For
            // example a split of [0, 5, 20] shows icon 1 and "5". If every part is zero, the
            // previous icon and price stay.
            for (int i = 0; i < goldList.Count; i++)
            {
                if (goldList[i] != 0)
                {
                    image_icon.sprite = currencyIconList[i];
                    text_price.text = goldList[i].ToString();
                    break;
                }
            }
        }
        else if (shopItem.currencyType == CurrencyType.Gem)
        {
            image_icon.sprite = currencyGemIcon;
            text_price.text = shopItem.price.ToString();
        }

        Item item = LocalData_Item.Instance.GetItem(shopItem.itemId).Clone();
        // The item shown in the slot carries the shop price and bundle count, and OnBuyButton
        // later reads it back from itemSlot.itemBase.
        item.SellPrice = shopItem.price;
        item.Count = shopItem.count;
        this.itemSlot.Init(item, SelectItemSlotCall);
        itemSlot.cg.interactable = true;

        // Both masks are set for this item, whatever an earlier Init left.
        if (shopItem.limitCount == 0)//这个商品已经购买完了。
        {//遮挡住。
            mask_slot.SetActive(true);
            mask_button.SetActive(true);
            button_buy.interactable = false;
        }
        else
        {
            button_buy.interactable = true;
            mask_slot.SetActive(false);
            mask_button.SetActive(false);
        }
	}

    /// <summary>
    /// 清空道具。
    /// </summary>
    public void Clear()
    {
        // A cleared slot keeps mask_button shown, covering the disabled buy button.
        gameObject.SetActive(false);

        shopItem = null;
        itemSlot.Clear();
        itemSlot.cg.interactable = false;
        image_icon.gameObject.SetActive(false);
        button_buy.interactable = false;
        text_limitBuy.gameObject.SetActive(false);

        mask_slot.SetActive(false);
        mask_button.SetActive(true);
    }

    private void SelectItemSlotCall(ItemSlot slot)
    {
        UIMgr.Instance.modal_ItemTips.Show(slot.itemBase, Modal_ItemTips.TipsOperate.None);
    }

    public void OnBuyButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);

        // Nothing opens while CheckKnapsackSurplust returns false.
        if (GameData_Knapsack.Instance.CheckKnapsackSurplust() == false)
        {
            return;
        }

        if (shopItem.limitCount == -1)
        {//不限购。
            Item item = ((Item)itemSlot.itemBase).Clone();
            if (item.Type == MainType.Item)
            {
                // Plain items, the only ones with count controls, get 9999 so the max button stops at
                // what the money buys.
                item.Count = 9999;
            }
            else
            {
                item.Count = 1;
            }
            item.SellType = shopItem.currencyType;
            UIMgr.Instance.modal_ItemOperation.Show(item, Modal_ItemOperation.OperateType.Buy, BuyOperateCall);
        }
        else
        {//限购。
            if (shopItem.limitCount == 0)
            {//提示该商品已经下架。
                Prompt.Instance.ShowMessage("不能继续购买这个商品了");
                return;
            }
            UIMgr.Instance.modal_ShopBuy.Show(this.itemSlot.itemBase, BuyOperateCall);
        }
    }

    private void BuyOperateCall(int count)
    {
        //自己身上的货币是否足够。
        Player player = GameData_Player.Instance.Player;
        // The check covers the full cost: price 100 with count 3 needs at least 300 of that
        // currency. Currency is not deducted here.
        if (shopItem.currencyType == CurrencyType.Gold && player.Gold < shopItem.price * count)
        {
            Prompt.Instance.ShowMessage("你没有足够的金钱");
            return;
        }
        if (shopItem.currencyType == CurrencyType.Gem && player.Gem < shopItem.price * count)
        {
            Prompt.Instance.ShowMessage("你没有足够的钻石");
            return;
        }
        
        Cmd_Shop.Buy(shopType, shopItem.shopId, count);
    }

    /// <summary>
    /// 一次性购买。
    /// </summary>
    /// <param name="itemBase"></param>
    private void BuyOperateCall(ItemBase itemBase)
    {
        BuyOperateCall(1);
    }

}
