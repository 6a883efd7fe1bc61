/*
 * Lets the player redeem a gift code. A code is sent only if it is exactly 20 characters long and
 * the knapsack check passes. While the frame is enabled, the reply maps each known return code to
 * a prompt and all other codes to ShowReturnCode.
 */
using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon;
using Module_Lib;

public class SW_SerialNumberFrame : FrameBase
{
    public InputField inputField;

    void OnEnable()
    {
        CmdEvent.Add(Command.SerialNumber, CmdCall_SerialNumber);
        // Clears any code left from the previous time the frame was shown.
        inputField.text = string.Empty;
    }

    void OnDisable()
    {
        CmdEvent.Remove(Command.SerialNumber, CmdCall_SerialNumber);
    }

    public void OnConfirmButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);

        // Length is the only local check, so a 19- or 21-character entry is rejected without
        // sending a request.
        if (inputField.text.Length != 20)
        {
            Prompt.Instance.ShowMessage("请输入有效的礼包码");
            return;
        }
        if(!GameData_Knapsack.Instance.CheckKnapsackSurplust())
        {
            return;
        }
        Cmd_Activity.SerialNumber(inputField.text);
        inputField.text = string.Empty;
    }

    void CmdCall_SerialNumber(OperationResponse operationResponse)
    {
        Module_Lib.ReturnCode returnCode = (Module_Lib.ReturnCode)operationResponse.ReturnCode;
        switch (returnCode)
        {
            case Module_Lib.ReturnCode.Success:
                Prompt.Instance.ShowMessage("成功领取礼包");
                break;
            case Module_Lib.ReturnCode.SerialNumber_NotFound:
                // This is the same prompt as the local length check, so an unknown code and a
                // wrongly sized one look alike to the player.
                Prompt.Instance.ShowMessage("请输入有效的礼包码");
                break;
            case Module_Lib.ReturnCode.SerialNumber_Already:
                Prompt.Instance.ShowMessage("该礼包已经被领取过了");
                break;
            case Module_Lib.ReturnCode.SerialNumber_Date:
                Prompt.Instance.ShowMessage("不在该礼包领取时间内");
                break;
            case Module_Lib.ReturnCode.SerialNumber_RepeatReceive:
                Prompt.Instance.ShowMessage("你已经领取过该礼包了");
                break;
            default:
                Prompt.Instance.ShowReturnCode(returnCode);
                break;
        }
    }
}
