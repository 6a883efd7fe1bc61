/*
 * Asks the player to confirm buying one item. Confirm passes the item to the caller's callback
 * before hiding, and Hide clears both, so a later confirm cannot reuse them.
 */
using Module_Lib.Define;
using System;
using UnityEngine.UI;

public class Modal_ShopBuy : ModalPanelBase
{
    public Text text_prompt;

    private Action<ItemBase> e;
    private ItemBase itemBase;

    public void Show(ItemBase itemBase, Action<ItemBase> e)
    {
        Show();

        this.itemBase = itemBase;
        this.e = e;
        text_prompt.text = "确定要购买<color=#0f0>" + itemBase.Name + "</color>吗？";
    }

    public override float Hide()
    {
        this.e = null;
        this.itemBase = null;
        return base.Hide();
    }

    public void OnConfirmButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);
        if (e != null)
            this.e(itemBase);
        Hide();
    }

    public void OnCancelButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }
}
