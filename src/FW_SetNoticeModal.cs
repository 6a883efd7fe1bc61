/*
 * Modal for editing the family notice. Each time it is enabled, the input is filled with the
 * current notice. Confirming sends the new text only if it differs from the stored notice, and the
 * reply closes the modal whatever the result.
 */
using ExitGames.Client.Photon;
using Module_Lib;
using Photon;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FW_SetNoticeModal : ModalPanelBase
{
    public InputField input_content;

    private void OnEnable()
    {
        CmdEvent.Add(Command.SetNotice, CmdCall_SetNotice);

        // Refilling the input on each open discards any unsent edits from an earlier session.
        input_content.text = GameData_Family.Instance.GetFamily().Notice;
    }
    private void OnDisable()
    {
        CmdEvent.Remove(Command.SetNotice, CmdCall_SetNotice);
    }

    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);

        Hide();
    }
    public void OnConfirmButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);

        //修改的公告和现有一致就直接点击关闭面板
        if (GameData_Family.Instance.GetFamily().Notice == input_content.text)
        {
            // Unchanged text closes through the close handler, with its sound, and sends no
            // request.
            OnCloseButton();
            return;
        }

        Cmd_Family.SetNotice(input_content.text);
    }

    #region 命令回调
    private void CmdCall_SetNotice(OperationResponse operationResponse)
    {
        var returnCode = (ReturnCode)operationResponse.ReturnCode;

        switch (returnCode)
        {
            case ReturnCode.Success:
                Prompt.Instance.ShowMessage("设置公告成功");
                break;
            case ReturnCode.FamilyPositionFail:
                Prompt.Instance.ShowMessage("需要<color=#0f0>副族长</color>以上的职位才能设置公告");
                break;
            default:
                Prompt.Instance.ShowReturnCode(returnCode);
                break;
        }

        // The modal closes after any reply, success or failure, once the message is shown.
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }
    #endregion
}
