/*
 * Runs the market shop window, showing the market's items six to a page with page icons, arrows,
 * gold and gem totals and a countdown to the next refresh. OnEnable registers the server-response
 * and gem-event handlers, and OnDisable removes them and resets the view. Slot contents always
 * come from UpdateShopItemSlot, which combines the local shop list with the cached market data for
 * purchase counts. The get-data and buy responses both lead back to UpdateShopItemSlot. The buy
 * response then twinkles only the bought item's slot.
 */
using System.Collections.Generic;
using DG.Tweening;
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 市场
/// </summary>
public class MarketWindow : WindowBase
{
    /// <summary>
    /// Responses for other shops reach the same handlers, so this value filters them out.
    /// </summary>
    const ShopType shopType = ShopType.Market;

    public List<ShopItemSlot> shopItemSlot;

    public GoldFrame goldFrame;    
    public Text text_gem;

    public List<Image> pageIconList;
    public Sprite sprite_page_icon_1;
    public Sprite sprite_page_icon_2;
    public GameObject leftPageButton;
    public GameObject rightPageButton;

    public CountDownCtl countDown;

    /// <summary>
    /// Zero-based index of the page on show; OnDisable resets it to 0.
    /// </summary>
    private int pageIndex;
    /// <summary>
    /// Highest valid page index, set by UpdateShopItemSlot; 0 means a single page.
    /// </summary>
    private int maxPage;
    private List<Tweener> twList = new List<Tweener>();

    private void OnEnable()
    {
        CmdEvent.Add(Command.Shop_GetData, CmdCall_GetData);
        CmdEvent.Add(Command.Shop_Buy, CmdCall_Buy);
        Event.Add(EventCode.AddPlayerProperty_Gem, EventCall_AddPlayerProperty);
        Event.Add(EventCode.SubPlayerProperty_Gem, EventCall_AddPlayerProperty);

        // Without cached market data there are no purchase counts to apply, so the data is
        // requested first and CmdCall_GetData fills the slots when it arrives.
        ShopData_Market shopData_Market = (ShopData_Market)GameData_Shop.Instance.GetShopData(shopType);
        if (shopData_Market == null)
        {
            Cmd_Shop.GetData(shopType);
        }
        else
        {
            UpdateShopItemSlot(true);
        }

        ResetDownCount();
        UpdateGoldGem(false);
        // Lowers the background music while the window is open; OnDisable restores it.
        ReduceBGMVolume();
    }

    private void OnDisable()
    {
        CmdEvent.Remove(Command.Shop_GetData, CmdCall_GetData);
        CmdEvent.Remove(Command.Shop_Buy, CmdCall_Buy);
        Event.Remove(EventCode.AddPlayerProperty_Gem, EventCall_AddPlayerProperty);
        Event.Remove(EventCode.SubPlayerProperty_Gem, EventCall_AddPlayerProperty);
        // Emptying every slot here means a reopened window never briefly shows the previous
        // contents.
        for (int i = 0; i < shopItemSlot.Count; i++)
        {
            shopItemSlot[i].Clear();
        }

        for (int i = 0; i < pageIconList.Count; i++)
        {
            pageIconList[i].gameObject.SetActive(false);
        }
        pageIndex = 0;
        maxPage = 0;
        countDown.Hide();

        // Kill(true) finishes each tween at its end value before it is dropped.
        for (int i = 0; i < twList.Count; i++)
        {
            twList[i].Kill(true);
        }
        twList.Clear();
        ResetBGMVolume();
    }

    void ResetDownCount()
    {
        // The target is the value Tools.GetTime_YMD gives for the server time, plus one day. On
        // expiry the callback asks for fresh market data and arms the next countdown.
        countDown.Show(Tools.GetTime_YMD(TimeMgr.Instance.ServerTime).AddDays(1), () =>
        {
            Cmd_Shop.GetData(shopType);
            ResetDownCount();
        });
    }

    /// <summary>
    /// 更新商店道具格
    /// </summary>
    void UpdateShopItemSlot(bool isAnimation)
    {
        // Does nothing until market data has been cached, because purchase counts come from that
        // data.
        ShopData_Market shopData_Market = (ShopData_Market)GameData_Shop.Instance.GetShopData(shopType);
        if (shopData_Market != null)
        {
            for (int i = 0; i < shopItemSlot.Count; i++)
            {
                shopItemSlot[i].Clear();
            }

            Shop shop = LocalData_Shop.Instance.GetShop(shopType);
            List<ShopItem> list = shop.GetShopItemList();
            // Six items per page, using integer division: 13 items give (13-1)/6 = 2, so pages 0
            // to 2, and 12 items give 11/6 = 1. An empty list gives -1/6, which C# truncates to 0.
            maxPage = (list.Count - 1) / 6;

            int j = 0;
            // Starts at the first item of the current page: page 2 starts at index 12. Slots past
            // the last item stay cleared.
            for (int i = pageIndex * 6; i < list.Count; i++)
            {
                // The remaining limit is written to the Clone result, so the list entry keeps its
                // configured limit.
                ShopItem clone_shopItem = list[i].Clone();
                // A limit of -1 is left as it is. Any other limit is reduced by the count already
                // bought, so a limit of 5 with 2 bought shows 3.
                if (clone_shopItem.limitCount != -1)
                {
                    clone_shopItem.limitCount -= shopData_Market.GetBuyShopCount(clone_shopItem.shopId);
                }
                shopItemSlot[j].Init(clone_shopItem, shopType);

                // Items whose remaining limit is 0 get no twinkle.
                if (isAnimation && clone_shopItem.limitCount != 0)
                {
                    EffectMgr.Instance.CreateEffect(EffectType.Twinkle, shopItemSlot[j].itemSlot.transform.position);
                }

                j++;
                if (j >= 6)
                {
                    break;
                }
            }

            UpdatePage();
        }
    }

    /// <summary>
    /// 单个商店道具格动画表演
    /// </summary>
    void SingleShopItemSlotAnimation(int shopId)
    {
        for (int i = 0; i < shopItemSlot.Count; i++)
        {
            if (shopItemSlot[i].shopItem != null)
            {
                if (shopItemSlot[i].shopItem.shopId == shopId)
                {
                    EffectMgr.Instance.CreateEffect(EffectType.Twinkle, shopItemSlot[i].itemSlot.transform.position);
                }
            }
        }
    }

    /// <summary>
    /// 更新分页页码
    /// </summary>
    void UpdatePage()
    {
        for (int i = 0; i < pageIconList.Count; i++)
        {
            pageIconList[i].gameObject.SetActive(false);
        }

        // Shows one icon per page, capped at the number of icons placed in the scene.
        for (int i = 0; i < maxPage + 1; i++)
        {
            if (i >= pageIconList.Count)
            {
                break;
            }
            pageIconList[i].gameObject.SetActive(true);
            pageIconList[i].sprite = sprite_page_icon_1;
        }
        // Marks the current page, when it has an icon.
        if (pageIndex < pageIconList.Count)
        {
            pageIconList[pageIndex].sprite = sprite_page_icon_2;
        }

        // Each arrow appears only when a page exists in its direction.
        leftPageButton.SetActive(pageIndex > 0);
        rightPageButton.SetActive(pageIndex < maxPage);
    }

    /// <summary>
    /// 刷新金币 钻石
    /// </summary>
    void UpdateGoldGem(bool isRoll)
    {
        Player player = GameData_Player.Instance.Player;
        goldFrame.SetValue(player.Gold, isRoll);
        // The rolling animation is used for live changes; the plain text is used when the window
        // opens.
        if (isRoll)
        {
            UIMgr.NumRoll_Division(text_gem, player.Gem);
        }
        else
        {
            text_gem.text = Logic_Item.Instance.ConverGem(player.Gem);
        }
    }

    /// <summary>
    /// 分页左键
    /// </summary>
    public void OnLeftPageButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);
        // Guarded as well as hidden, so a stray press on page 0 changes nothing.
        if (pageIndex > 0)
        {
            pageIndex--;
            UpdatePage();
            UpdateShopItemSlot(true);
        }
    }

    /// <summary>
    /// 分页右键
    /// </summary>
    public void OnRightPageButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);
        if (pageIndex < maxPage)
        {
            pageIndex++;
            UpdatePage();
            UpdateShopItemSlot(true);
        }
    }

    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }

    #region 指令集合回调

    private void CmdCall_GetData(OperationResponse operationResponse)
    {
        // Only market responses that report success refresh the slots.
        ShopType tmpShopType = CmdTools.GetParameters<ShopType>(operationResponse.Parameters, ParameterCode.SystemSite_1);
        if (tmpShopType == shopType)
        {
            if (operationResponse.ReturnCode == (short)ReturnCode.Success)
            {
                UpdateShopItemSlot(true);
            }
        }
    }

    private void CmdCall_Buy(OperationResponse operationResponse)
    {
        ShopType tmpShopType = CmdTools.GetParameters<ShopType>(operationResponse.Parameters, ParameterCode.SystemSite_1);
        if (tmpShopType == shopType)
        {
            if (operationResponse.ReturnCode == (short)ReturnCode.Success)
            {
                // The shop id picks the slot to twinkle, and the currency picks the purchase
                // sound.
                int shopId = CmdTools.GetParameters<int>(operationResponse.Parameters, ParameterCode.SystemUnique);
                CurrencyType currencyType = CmdTools.GetParameters<CurrencyType>(operationResponse.Parameters, ParameterCode.SystemSite_2);

                Prompt.Instance.ShowMessage("购买道具成功");
                if (currencyType == CurrencyType.金币)
                {
                    AudioMgr.Instance.PlaySE(SE.Gold);
                }
                else if (currencyType == CurrencyType.钻石)
                {
                    AudioMgr.Instance.PlaySE(SE.Gem);
                }
                // Refreshing without animation, then animating only the bought item, stops every
                // slot on the page from twinkling.
                UpdateShopItemSlot(false);
                SingleShopItemSlotAnimation(shopId);
            }
        }
    }

    #endregion

    #region 事件回调

    /// <summary>
    /// Registered for both the gem add event and the gem subtract event.
    /// </summary>
    private void EventCall_AddPlayerProperty(EventData evnetData)
    {
        // Every gold or gem change arrives here and rolls the displayed totals.
        UpdateGoldGem(true);
    }
    #endregion
}
