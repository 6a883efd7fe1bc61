/*
 * Icon that shows a tips modal for an item built from an id and a count. Those can come from
 * inspector fields or from Init, and Start builds the item only if Init has not already done so.
 */
using UnityEngine;
using Module_Lib.Define;

public class IconItemTips : MonoBehaviour
{
    public int itemId;
    public int count;

    private Item item;

    private void Start()
    {
        // Skips creation when Init ran before Start, so the Init values are not rebuilt.
        if (item == null)
        {
            CreateItem();
        }
    }

    public void Init(int itemId, int count)
    {
        this.itemId = itemId;
        this.count = count;

        CreateItem();
    }

    private void CreateItem()
    {
        Item item = new Item()
        {
            ItemId = this.itemId,
            Count = this.count
        };

        // The stored item is the one returned by Logic_Item, not the local object passed in.
        this.item = Logic_Item.Instance.CreateItem(item);
    }

    public void OnButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);

        UIMgr.Instance.modal_ItemTips.Show(item, Modal_ItemTips.TipsOperate.None);
    }
}
