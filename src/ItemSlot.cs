/*
 * Inventory slot that renders an item's frame, icon, level, count and strengthen text, and reports
 * clicks through an optional callback. Init stores the item and redraws. UpdateUI falls back to
 * Clear when no item is set. Every optional text or mask field is null-checked, so prefabs may
 * omit them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Module_Lib.Define;

public class ItemSlot : MonoBehaviour
{
    public CanvasGroup cg;
    public ItemBase itemBase;
    public Image image_frame;
    public Image image_icon;
    public GameObject eggMask;
    public Text text_count;
    public Text text_lv;
    public Text text_strengthen;
    /// <summary>
    /// Null when the one-argument Init was used; OnSelect then only plays the sound.
    /// </summary>
    private Action<ItemSlot> selectCall;

    public void Init(ItemBase itemBase, Action<ItemSlot> selectCall)
    {
        this.itemBase = itemBase;
        this.selectCall = selectCall;
        UpdateUI();
    }

    public void Init(ItemBase itemBase)
    {
        Init(itemBase, null);
    }

    public void UpdateUI()
    {
        if (itemBase != null)
        {
            // Frame sprite is chosen by quality, e.g. quality 3 loads ItemSlotFrame_3; Clear uses
            // frame 0 for an empty slot.
            image_frame.sprite = Resources.Load<Sprite>("UI/ItemSlotFrame/ItemSlotFrame_" + itemBase.Quality);
            // Pets load a fixed sprite inside a folder named by their icon, while other items load
            // Item_ plus the icon.
            image_icon.sprite = itemBase.Type == MainType.Pet ? Resources.Load<Sprite>("Pet/" + itemBase.Icon + "/M48_101") : Resources.Load<Sprite>("Item/Item_" + itemBase.Icon);
            image_icon.gameObject.SetActive(true);

            if (text_lv != null)
            {
                // Level 0 or less shows nothing; level 5 shows Lv5.
                text_lv.text = itemBase.Lv > 0 ? "Lv" + itemBase.Lv : string.Empty;
            }

            if (text_count != null)
            {
                // Counts of 1 or less stay blank, so only stacks show a number, formatted by
                // ConverCount.
                text_count.text = itemBase.Count > 1 ? Logic_Item.Instance.ConverCount(itemBase.Count) : string.Empty;
            }

            if (text_strengthen != null)
            {
                text_strengthen.text = itemBase.Strengthen > 0 ? "+" + itemBase.Strengthen : string.Empty;
            }

            if (eggMask != null)
            {
                // The egg mask shows only for pets and is switched off for every other type.
                eggMask.SetActive(itemBase.Type == MainType.Pet);
            }
        }
        else
        {
            Clear();
        }
    }

    public void Clear()
    {
        // Clearing the item also means a later UpdateUI call keeps the slot empty until Init sets
        // a new item.
        itemBase = null;
        image_frame.sprite = Resources.Load<Sprite>("UI/ItemSlotFrame/ItemSlotFrame_0");
        image_icon.gameObject.SetActive(false);
        
        if (text_count != null)
        {
            text_count.text = string.Empty;
        }

        if (text_lv != null)
        {
            text_lv.text = string.Empty;
        }

        if (text_strengthen != null)
        {
            text_strengthen.text = string.Empty;
        }

        if (eggMask != null)
        {
            eggMask.SetActive(false);
        }
    }

    public void OnSelect()
    {
        // The callback runs before the click sound plays.
        if (selectCall != null)
        {
            selectCall(this);
        }

        AudioMgr.Instance.PlaySE(SE.Button2);
    }
}
