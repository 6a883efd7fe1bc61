/*
 * Asks whether to spend gems to expand the equip or egg backpack, then sends the request. Show and
 * OnYesButton each compute the cost from the backpack's current MaxCount through Whole_Knapsack:
 * one to word the prompt, the other to check the player's gems before sending. The expansion reply
 * closes the modal and reports either the new slot count or the returned code.
 */
using Module_Lib;
using Module_Lib.Define;
using Module_Lib.Whole;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 扩充背包窗口
/// </summary>
public class KW_ExpansionModal : ModalPanelBase
{
    public Text text_prompt;

    /// <summary>
    /// Set in Show and read by OnYesButton to choose which backpack to check and expand.
    /// </summary>
    private MainType mainType;


    private void OnEnable()
    {
        CmdEvent.Add(Command.KnapsackExpansion, CmdCall_Expansion);
    }

    private void OnDisable()
    {
        CmdEvent.Remove(Command.KnapsackExpansion, CmdCall_Expansion);
    }

    public void Show(MainType mainType)
    {
        base.Show();

        this.mainType = mainType;
        
        // 根据不同的类型显示背包需要消耗的钻石数量
        if (mainType == MainType.Equip)
        {
            Knapsack_Equip knapsack_Equip = GameData_Knapsack.Instance.GetEquipKnapsack();
            int gem = Whole_Knapsack.GetExpansionNeedGem(mainType, knapsack_Equip.MaxCount);
            // The cost depends on the current MaxCount, so it is recomputed each time the dialog
            // opens; the text promises 5 slots either way.
            text_prompt.text = "是否要消耗<color=#0f0>" + gem + "</color>钻石扩充<color=#0f0>5</color>个装备背包栏？";
        }
        else if (mainType == MainType.Egg)
        {
            Knapsack_Egg knapsack_Egg = GameData_Knapsack.Instance.GetEggKnapsack();
            int gem = Whole_Knapsack.GetExpansionNeedGem(mainType, knapsack_Egg.MaxCount);
            text_prompt.text = "是否要消耗<color=#0f0>" + gem + "</color>钻石扩充<color=#0f0>5</color>个精灵蛋背包栏？";
        }
    }

    // 按下是
    public void OnYesButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);

        Player player = GameData_Player.Instance.Player;

        // 检查扩充需要消耗的钻石是否足够
        if (mainType == MainType.Equip)
        {
            Knapsack_Equip knapsack_Equip = GameData_Knapsack.Instance.GetEquipKnapsack();
            int gem = Whole_Knapsack.GetExpansionNeedGem(mainType, knapsack_Equip.MaxCount);
            // Too few gems closes the dialog without sending. MainType values other than Equip and
            // Egg skip the check and send directly.
            if (player.Gem < gem)
            {
                Prompt.Instance.ShowMessage("你的钻石不够");
                Hide();
                return;
            }
        }
        else if (mainType == MainType.Egg)
        {
            Knapsack_Egg knapsack_Egg = GameData_Knapsack.Instance.GetEggKnapsack();
            int gem = Whole_Knapsack.GetExpansionNeedGem(mainType, knapsack_Egg.MaxCount);
            if (player.Gem < gem)
            {
                Prompt.Instance.ShowMessage("你的钻石不够");
                Hide();
                return;
            }
        }

        Cmd_Knapsack.Expansion(mainType);
    }

    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }

    private void CmdCall_Expansion(OperationResponse operationResponse)
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        // The dialog closes on every reply, whether it succeeded or failed.
        Hide();

        ReturnCode returnCode = (ReturnCode)operationResponse.ReturnCode;
        if (returnCode == ReturnCode.Succeed)
        {
            AudioMgr.Instance.PlaySE(SE.Gem);

            // The type comes from the reply parameters, not from the field, and this local name
            // hides the field.
            MainType mainType = CmdTools.GetParameters<MainType>(operationResponse.Parameters, ParameterCode.MainType);

            if (mainType == MainType.Equip)
            {
                // MaxCount is read when the reply arrives, so the message shows whatever
                // GameData_Knapsack holds at that point.
                Prompt.Instance.ShowMessage("扩充成功，装备背包栏数扩充至<color=#0f0>" + GameData_Knapsack.Instance.GetEquipKnapsack().MaxCount + "</color>个");
            }
            else if (mainType == MainType.Egg)
            {
                Prompt.Instance.ShowMessage("扩充成功，精灵蛋背包栏数扩充至<color=#0f0>" + GameData_Knapsack.Instance.GetEggKnapsack().MaxCount + "</color>个");
            }
        }
        else
        {
            Prompt.Instance.ShowReturnCode(returnCode);
        }
    }
}
