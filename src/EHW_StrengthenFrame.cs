/*
 * Lets the player pick an accessory from the knapsack, whose sub-type must lie between Amulet and
 * Earring. It shows that item's properties beside the ones it would have one strengthen level
 * higher, then sends a strengthen request. The reply handler is registered only while the frame is
 * enabled, and both enabling and disabling clear the selection. After a successful reply the frame
 * redraws from the item the slot already holds, since the knapsack data has already raised that
 * item's level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Module_Lib;
using Module_Lib.Define;
using ExitGames.Client.Photon;

/// <summary>
/// 装备强化：选一件饰品，对比当前与强化后一级的属性，发送强化请求
/// </summary>
public class EHW_StrengthenFrame : FrameBase
{
    public ItemSlot itemSlot;
    public Text text_name;
    public Text text_left;
    public Text text_right;
    public GameObject arrow;
    public GameObject operateFrame;

    void OnEnable()
    {
        CmdEvent.Add(Command.GameData_Knapsack_EquipStrengthen, CmdCall_EquipStrengthen);
        ClearInfo();
    }

    void OnDisable()
    {
        CmdEvent.Remove(Command.GameData_Knapsack_EquipStrengthen, CmdCall_EquipStrengthen);
        ClearInfo();
    }

    void ClearInfo()
    {
        // A null item empties the slot but keeps SelectItemSlotCall attached, so clicking the
        // empty slot still opens the selection list.
        itemSlot.Init(null, SelectItemSlotCall);
        text_name.text = "选择装备";
        text_name.color = Color.white;
        text_left.text = string.Empty;
        text_right.text = string.Empty;
        arrow.SetActive(false);
        operateFrame.SetActive(false);
    }

    void SelectItemSlotCall(ItemSlot slot)
    {
        // 只能强化戒指、项链、护符、耳环
        List<Item> list = GameData_Knapsack.Instance.GetEquipList(true).FindAll(x => x.SubType >= (int)SubType.Amulet && x.SubType <= (int)SubType.Earring);
        // This drops the item already in the slot from the choices; with an empty slot nothing
        // matches, so nothing is removed.
        list.Remove(itemSlot.itemBase as Item);
        UIMgr.Instance.modal_SelectItem.Show(list, SelectItemCall, Modal_SelectItem.OrderType.LvQuality_Descending);
    }

    void SelectItemCall(ItemBase item)
    {
        itemSlot.Init(item, SelectItemSlotCall);
        UpdateUI();
    }

    void UpdateUI()
    {
        Item item = (Item)itemSlot.itemBase;
        // For example, an item named X at Strengthen 3 shows "X +3", and at Strengthen 0 it shows
        // just "X".
        text_name.text = item.Name + (item.Strengthen > 0 ? " +" + item.Strengthen : string.Empty);
        text_name.color = LocalData_Item.Instance.GetQualityColor(item.Quality);
        text_left.text = LocalData_Item.Instance.GetItemPropertyDesc(item).Trim();

        // 强化表中没有下一级，即已强化到最高等级
        Item nextItem = Logic_Item.Instance.CreateItem(item);
        // For example, an item at Strengthen 5 makes the lookup below ask for the level 6 row of
        // its equip type.
        nextItem.Strengthen++;
        if (LocalData_Item.Instance.GetEquipStrengthenProperty((EquipType)item.SubType, nextItem.Strengthen) != null)
        {
            text_right.text = LocalData_Item.Instance.GetItemPropertyDesc(nextItem).Trim();
            arrow.SetActive(true);
            // The arrow and operate frame only appear when a next level exists, so a maxed item
            // offers no strengthen action here.
            operateFrame.SetActive(true);
        }
        else
        {
            text_right.text = "<color=#ff0>已经强化到最高等级了</color>";
            arrow.SetActive(false);
            operateFrame.SetActive(false);
        }
    }

    public void OnStrengthenButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);

        // With no item selected, a prompt is shown and no request is sent.
        if (itemSlot.itemBase == null)
        {
            Prompt.Instance.ShowMessage("请先选择装备");
            return;
        }

        Cmd_Item.EquipStrengthen(itemSlot.itemBase.Id);
    }

    void CmdCall_EquipStrengthen(OperationResponse operationResponse)
    {
        ReturnCode returnCode = (ReturnCode)operationResponse.ReturnCode;
        if (returnCode == ReturnCode.Success)
        {
            // 背包数据已先加了强化等级（GameData_Knapsack 先注册）
            itemSlot.UpdateUI();
            // UpdateUI re-reads the raised level, so the right column moves on one more level or
            // switches to the maximum-level message.
            UpdateUI();
            // The effect is centred on the screen; on a 1920 by 1080 screen it appears at (960,
            // 540).
            EffectMgr.Instance.CreateTextEffect(TextEffectType.StrengthenSuccess, new Vector3(Screen.width / 2, Screen.height / 2));
        }
        else
        {
            Prompt.Instance.ShowReturnCode(returnCode);
        }
    }
}
