/*
 * Confirmation modal for leaving the family. A successful reply closes both this modal and the
 * whole family window, then confirms with a message; any other code is shown through Prompt.
 */
using ExitGames.Client.Photon;
using Photon;
using System.Collections.Generic;
using UnityEngine;
using Module_Lib;

public class FW_LeaveFamilyModal : ModalPanelBase
{
    private void OnEnable()
    {
        CmdEvent.Add(Command.Leave, CmdCall_Leave);
    }
    private void OnDisable()
    {
        CmdEvent.Remove(Command.Leave, CmdCall_Leave);
    }

    public void OnYesButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);

        Cmd_Family.Leave();
    }
    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);

        Hide();
    }

    #region 命令回调
    private void CmdCall_Leave(OperationResponse operationResponse)
    {
        var returnCode = (ReturnCode)operationResponse.ReturnCode;

        if (returnCode == ReturnCode.Success)
        {
            // After leaving, the family window's content no longer applies, so it is closed
            // together with this modal.
            Hide();

            //关闭家族界面
            UIMgr.Instance.familyWindow.Hide();

            Prompt.Instance.ShowMessage("成功退出家族");
        }
        else
        {
            Prompt.Instance.ShowReturnCode(returnCode);
        }
    }
    #endregion
}
