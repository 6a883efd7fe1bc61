/*
 * Modal for changing the current user's password. OnConfirmButton checks the three inputs locally,
 * then sends the old and new passwords with the stored username. The server's reply arrives
 * through CmdCall_ModifyPwd, which is subscribed only while the modal is enabled, and is turned
 * into a prompt. The inputs are cleared after sending and whenever the modal is disabled, so typed
 * passwords do not carry over between openings.
 */
using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Whole;

public class SW_ModifyPwdModal : ModalPanelBase
{
    public InputField input_OldPassword;
    public InputField input_NewPassword;
    public InputField input_NewPassword2;

    void OnEnable()
    {
        CmdEvent.Add(Command.User_ModifyPwd, CmdCall_ModifyPwd);
    }

    void OnDisable()
    {
        CmdEvent.Remove(Command.User_ModifyPwd, CmdCall_ModifyPwd);
        input_OldPassword.text = string.Empty;
        input_NewPassword.text = string.Empty;
        input_NewPassword2.text = string.Empty;
    }

    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }

    public void OnConfirmButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);

        // The checks run in order and stop at the first failure: old password format, then new
        // password format, then whether both new entries match. Nothing is sent unless all three
        // pass.
        if (Whole_User.Password(input_OldPassword.text) != ReturnCode.Success)
        {
            Prompt.Instance.ShowMessage("旧密码不合法");
            return;
        }

        if (Whole_User.Password(input_NewPassword.text) != ReturnCode.Success)
        {
            Prompt.Instance.ShowMessage("新密码不合法");
            return;
        }

        if (input_NewPassword.text != input_NewPassword2.text)
        {
            Prompt.Instance.ShowMessage("两次输入的密码不一致");
            return;
        }

        Cmd_User.ModifyPwd(UserDataMgr.data.username, input_OldPassword.text, input_NewPassword.text);

        input_OldPassword.text = string.Empty;
        input_NewPassword.text = string.Empty;
        input_NewPassword2.text = string.Empty;
    }

    void CmdCall_ModifyPwd(OperationResponse operationResponse)
    {
        ReturnCode returnCode = (ReturnCode)operationResponse.ReturnCode;
        switch (returnCode)
        {
            case ReturnCode.Success:
                Prompt.Instance.ShowMessage("修改成功");
                break;
            case ReturnCode.UsernameError:
                Prompt.Instance.ShowMessage("用户名错误");
                break;
            case ReturnCode.PasswordError:
                Prompt.Instance.ShowMessage("密码错误");
                break;
            case ReturnCode.DB_NotChanged:
                Prompt.Instance.ShowMessage("没有改变");
                break;

            // Codes without a specific message fall through to the generic ShowReturnCode prompt.
            default:
                Prompt.Instance.ShowReturnCode(returnCode);
                break;
        }
    }
}
