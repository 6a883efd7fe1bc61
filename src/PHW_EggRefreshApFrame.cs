/*
 * Lets the player pick a pet egg from the knapsack, shows its six aptitude values with their
 * grades, and requests an aptitude refresh from the server. The slot's tap callback opens the item
 * picker. The picker's choice goes back into the slot and redraws the panel. The refresh button
 * checks locally that an egg is chosen and that enough of the refresh item is owned, and only then
 * sends the command. The server response is handled by CmdCall_EggRefreshAp, which is registered
 * only while the frame is enabled.
 */
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;
using Module_Lib.Whole;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PHW_EggRefreshApFrame : FrameBase
{
    public Text text_Race;
    public ItemSlot itemSlot;
    public Text text_oldAP;
    public Text text_OldEvaluate;
    public Text text_Consume;
    public GameObject infoFrame;
    public IconItemTips iconItemTips;

    private void Awake()
    {
        // Points the cost tooltip at the refresh item id and its required count.
        iconItemTips.Init(Whole_Item.EggRefreshApItem.key, Whole_Item.EggRefreshApItem.value);
    }

    private void OnEnable()
    {
        CmdEvent.Add(Command.Item_EggRefreshAp, CmdCall_EggRefreshAp);
        // Each opening starts with an empty slot wired to the picker callback.
        itemSlot.Init(null, SelectItemSlotCall);
        UpdateUI();
    }

    private void OnDisable()
    {
        CmdEvent.Remove(Command.Item_EggRefreshAp, CmdCall_EggRefreshAp);
        itemSlot.Clear();
    }

    /// <summary>
    /// Redraws the egg details and the cost line. It runs on open, after every pick and after each
    /// successful refresh.
    /// </summary>
    void UpdateUI()
    {
        if (itemSlot.itemBase != null)
        {
            text_Race.text = itemSlot.itemBase.Name;
            infoFrame.SetActive(true);

            // The egg's aptitudes are stored as serialized data in DynamicPar_1 and read here as a
            // list of shorts. Indexes 0 to 5 are read, so the list needs at least six entries.
            List<short> apList = Tools.ToObject<List<short>>(itemSlot.itemBase.DynamicPar_1);

            text_oldAP.text = "";
            text_oldAP.text += apList[0] + "\n";
            text_oldAP.text += apList[1] + "\n";
            text_oldAP.text += apList[2] + "\n";
            text_oldAP.text += apList[3] + "\n";
            text_oldAP.text += apList[4] + "\n";
            text_oldAP.text += apList[5];

            // Each grade ends with a newline, so line n of this text lines up with aptitude n in
            // text_oldAP.
            text_OldEvaluate.text = "";
            text_OldEvaluate.text += GetApEvaluateDesc(apList[0]);
            text_OldEvaluate.text += GetApEvaluateDesc(apList[1]);
            text_OldEvaluate.text += GetApEvaluateDesc(apList[2]);
            text_OldEvaluate.text += GetApEvaluateDesc(apList[3]);
            text_OldEvaluate.text += GetApEvaluateDesc(apList[4]);
            text_OldEvaluate.text += GetApEvaluateDesc(apList[5]);
        }
        else
        {
            text_Race.text = "选择精灵蛋";
            infoFrame.SetActive(false);
        }

        KeyValue keyValue = Whole_Item.EggRefreshApItem;
        Item item = GameData_Knapsack.Instance.GetItemByItemId(MainType.Knapsack, keyValue.key);
        // The required count is always green. The owned count is red when none are held or fewer
        // than required, for example 2 owned against 3 needed, and green otherwise.
        text_Consume.text = "所需消耗：<color=#0f0>" + keyValue.value + "</color>\n";
        if (item == null)
        {
            text_Consume.text += "当前拥有：<color=#f00>0</color>";
        }
        else
        {
            if (item.Count < keyValue.value)
            {
                text_Consume.text += "当前拥有：<color=#f00>" + item.Count + "</color>";
            }
            else
            {
                text_Consume.text += "当前拥有：<color=#0f0>" + item.Count + "</color>";
            }
        }
    }

    string GetApEvaluateDesc(short ap)
    {
        // The colour and the grade label both come from the pet data tables, looked up by the
        // aptitude value.
        return "<color=" + LocalData_Pet.Instance.GetPetAptitudeColorH(ap) + ">" + LocalData_Pet.Instance.GetPetAptitudeDesc(ap) + "</color>\n";
    }

    #region 格子回调

    void SelectItemSlotCall(ItemSlot slot)
    {
        // The egg already in the slot is removed from the choices, so the picker offers only other
        // eggs.
        List<Item> list = GameData_Knapsack.Instance.GetEggList(true);
        if (itemSlot.itemBase != null)
        {
            // Removal relies on the slot holding the same Item instance that GetEggList returns.
            list.Remove(itemSlot.itemBase as Item);
        }

        UIMgr.Instance.modal_SelectItem.Show(
            list,
            SelectEggCall,
            Modal_SelectItem.OrderType.ItemId_Order);
    }

    private void SelectEggCall(ItemBase itemBase)
    {
        itemSlot.Init(itemBase, SelectItemSlotCall);
        UpdateUI();
    }
    #endregion

    #region 按钮回调
    public void OnRefreshApButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        // Both checks repeat what the cost line shows, so no command is sent when the request
        // cannot succeed.
        if (itemSlot.itemBase == null)
        {
            Prompt.Instance.ShowMessage("请选择一个精灵蛋");
            return;
        }

        KeyValue keyValue = Whole_Item.EggRefreshApItem;
        Item item = GameData_Knapsack.Instance.GetItemByItemId(MainType.Knapsack, keyValue.key);
        if (item == null || item.Count < keyValue.value)
        {
            Prompt.Instance.ShowMessage("精灵蛋刷新资质所需的道具不足");
            return;
        }
        // The command carries only the egg's id; the result arrives in CmdCall_EggRefreshAp.
        Cmd_Item.EggRefreshAp(itemSlot.itemBase.Id);
    }
    #endregion

    #region 指令回调

    void CmdCall_EggRefreshAp(OperationResponse operationResponse)
    {
        ReturnCode returnCode = (ReturnCode)operationResponse.ReturnCode;
        if (returnCode == ReturnCode.Success)
        {
            // Redraws from the item object already held by the slot, so new aptitudes appear only
            // if that object has been updated.
            UpdateUI();
            Prompt.Instance.ShowMessage("刷新精灵蛋资质成功");
        }
        else
        {
            // On failure the slot keeps its egg, and the return code is shown as a prompt.
            Prompt.Instance.ShowReturnCode(returnCode);
        }
    }
    #endregion
}
