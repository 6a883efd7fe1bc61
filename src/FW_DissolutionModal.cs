/*
 * Confirmation modal that sends the family dissolution request on Yes. It closes on success and
 * shows the return code through Prompt on any failure.
 */
using ExitGames.Client.Photon;
using Module_Lib;
using Photon;
using System.Collections.Generic;
using UnityEngine;

public class FW_DissolutionModal : ModalPanelBase
{
    private void OnEnable()
    {
        CmdEvent.Add(Command.Dissolution, CmdCall_Dissolution);
    }
    private void OnDisable()
    {
        CmdEvent.Remove(Command.Dissolution, CmdCall_Dissolution);
    }

    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);

        Hide();
    }
    public void OnYesButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);

        // The reply goes to CmdCall_Dissolution, which is registered only while the modal is
        // enabled.
        Cmd_Family.Dissolution();
    }

    #region 命令回调
    private void CmdCall_Dissolution(OperationResponse operationResponse)
    {
        var returnCode = (ReturnCode)operationResponse.ReturnCode;

        if(returnCode == ReturnCode.Success)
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
