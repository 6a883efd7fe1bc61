/*
 * Shows one sell list entry that wraps an ItemSlot. Tapping the item opens its tips with no
 * actions. The remove button passes this slot to the callback given in Init, which in
 * KW_BatchSellModal returns the item to the grid.
 */
using System;
using Module_Lib.Define;
using UnityEngine;

/// <summary>
/// 出售道具单元
/// </summary>
public class KW_SellItemSlot : MonoBehaviour
{
    /// <summary>
    /// 物品单元
    /// </summary>
    public ItemSlot itemSlot;

    private Action<KW_SellItemSlot> e;

    public void Init(ItemBase itemBase, Action<KW_SellItemSlot> e)
    {
        this.e = e;
        itemSlot.Init(itemBase, SelectItemTips);
    }

    public void OnRemoveButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);

        e.Invoke(this);
    }

    public void SelectItemTips(ItemSlot slot)
    {
        UIMgr.Instance.modal_ItemTips.Show(slot.itemBase, Modal_ItemTips.TipsOperate.None);
    }
}
