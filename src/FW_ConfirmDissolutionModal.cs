/*
 * Confirmation modal that sends a confirm-dissolution request when Yes is pressed. On success it
 * closes; otherwise it stays open and shows the server's return code.
 */
using ExitGames.Client.Photon;
using Module_Lib;
using Photon;
using System.Collections.Generic;
using UnityEngine;

public class FW_ConfirmDissolutionModal : ModalPanelBase 
{
    private void OnEnable()
    {
        CmdEvent.Add(Command.ConfirmDissolution, CmdCall_ConfirmDissolution);
    }
    private void OnDisable()
    {
        CmdEvent.Remove(Command.ConfirmDissolution, CmdCall_ConfirmDissolution);
    }

    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);

        Hide();
    }
    public void OnYesButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);

        // The reply goes to CmdCall_ConfirmDissolution, which is registered only while the modal
        // is enabled.
        Cmd_Family.ConfirmDissolution();
    }

    #region 命令回调
    private void CmdCall_ConfirmDissolution(OperationResponse operationResponse)
    {
        var returnCode = (ReturnCode)operationResponse.ReturnCode;

        if (returnCode == ReturnCode.Success)
        {
            Hide();
        }
        else
        {
            Prompt.Instance.ShowReturnCode(returnCode);
        }
    }
    #endregion
}
