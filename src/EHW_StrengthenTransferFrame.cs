/*
 * Moves the strengthen level from an accessory that has one to an accessory that has none. The
 * source slot lists only items with Strengthen above 0, and the target slot only items at 0, both
 * limited to sub-types from Amulet to Earring. Each slot keeps its own click callback, and both
 * names are redrawn after every pick. The reply handler is registered only while the frame is
 * enabled, and a successful reply clears both slots.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Module_Lib;
using Module_Lib.Define;
using ExitGames.Client.Photon;

/// <summary>
/// 强化转移：把一件已强化饰品的强化等级转到另一件没强化过的饰品上
/// </summary>
public class EHW_StrengthenTransferFrame : FrameBase
{
    public ItemSlot itemSlot;           // 已强化的装备
    public ItemSlot targetItemSlot;     // 没强化过的装备
    public Text text_name;
    public Text text_targetName;

    void OnEnable()
    {
        CmdEvent.Add(Command.GameData_Knapsack_EquipStrengthenTransfer, CmdCall_EquipStrengthenTransfer);
        ClearInfo();
    }

    void OnDisable()
    {
        CmdEvent.Remove(Command.GameData_Knapsack_EquipStrengthenTransfer, CmdCall_EquipStrengthenTransfer);
        ClearInfo();
    }

    void ClearInfo()
    {
        itemSlot.Init(null, SelectItemSlotCall);
        targetItemSlot.Init(null, SelectTargetItemSlotCall);
        UpdateUI();
    }

    void UpdateUI()
    {
        text_name.text = GetName(itemSlot.itemBase);
        text_targetName.text = GetName(targetItemSlot.itemBase);
    }

    string GetName(ItemBase item)
    {
        if (item == null)
        {
            return "选择装备";
        }
        // For example, an item at Strengthen 2 yields <color=C>Name +2</color>, where C is the
        // color string for its quality.
        return "<color=" + LocalData_Item.Instance.GetQualityColorH(item.Quality) + ">" + item.Name + (item.Strengthen > 0 ? " +" + item.Strengthen : string.Empty) + "</color>";
    }

    // 戒指、项链、护符、耳环
    List<Item> GetEquipList()
    {
        return GameData_Knapsack.Instance.GetEquipList(true).FindAll(x => x.SubType >= (int)SubType.Amulet && x.SubType <= (int)SubType.Earring);
    }

    void SelectItemSlotCall(ItemSlot slot)
    {
        // The source list needs Strengthen above 0 and the target list needs exactly 0. The two
        // lists are therefore disjoint, so one item can never fill both slots.
        List<Item> list = GetEquipList().FindAll(x => x.Strengthen > 0 && x != itemSlot.itemBase);
        UIMgr.Instance.modal_SelectItem.Show(list, SelectItemCall, Modal_SelectItem.OrderType.LvQuality_Descending);
    }

    void SelectTargetItemSlotCall(ItemSlot slot)
    {
        List<Item> list = GetEquipList().FindAll(x => x.Strengthen == 0 && x != targetItemSlot.itemBase);
        UIMgr.Instance.modal_SelectItem.Show(list, SelectTargetItemCall, Modal_SelectItem.OrderType.LvQuality_Descending);
    }

    void SelectItemCall(ItemBase item)
    {
        itemSlot.Init(item, SelectItemSlotCall);
        UpdateUI();
    }

    void SelectTargetItemCall(ItemBase item)
    {
        targetItemSlot.Init(item, SelectTargetItemSlotCall);
        UpdateUI();
    }

    public void OnTransferButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);

        // Both slots must be filled before any request is sent. The source slot is checked first,
        // so its prompt wins when both are empty.
        if (itemSlot.itemBase == null)
        {
            Prompt.Instance.ShowMessage("请先选择已强化的装备");
            return;
        }
        if (targetItemSlot.itemBase == null)
        {
            Prompt.Instance.ShowMessage("请选择一件没强化过的装备");
            return;
        }

        Cmd_Item.EquipStrengthenTransfer(itemSlot.itemBase.Id, targetItemSlot.itemBase.Id);
    }

    void CmdCall_EquipStrengthenTransfer(OperationResponse operationResponse)
    {
        ReturnCode returnCode = (ReturnCode)operationResponse.ReturnCode;
        if (returnCode == ReturnCode.Success)
        {
            // Clearing both slots drops the items whose levels have just changed, so the player
            // must pick again before another transfer.
            ClearInfo();
            Prompt.Instance.ShowMessage("装备强化转移成功");
        }
        else
        {
            Prompt.Instance.ShowReturnCode(returnCode);
        }
    }
}
