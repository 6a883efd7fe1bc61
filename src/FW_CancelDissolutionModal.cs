/*
 * Confirmation modal that asks the server to cancel the family's dissolution when Yes is pressed.
 * On success it closes; on any other return code it stays open and shows that code through Prompt.
 */
using ExitGames.Client.Photon;
using Module_Lib;
using Photon;
using System.Collections.Generic;
using UnityEngine;

public class FW_CancelDissolutionModal : ModalPanelBase 
{
    private void OnEnable()
    {
        CmdEvent.Add(Command.CancelDissolution, CmdCall_CancelDissolution);
    }
    private void OnDisable()
    {
        CmdEvent.Remove(Command.CancelDissolution, CmdCall_CancelDissolution);
    }

    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);

        Hide();
    }
    public void OnYesButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);

        // No result is handled here; the reply arrives at CmdCall_CancelDissolution, which is
        // registered only while the modal is enabled.
        Cmd_Family.CancelDissolution();
    }

    #region 命令回调
    private void CmdCall_CancelDissolution(OperationResponse operationResponse)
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
