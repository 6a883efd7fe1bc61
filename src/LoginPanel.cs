/*
 * Shows the login and registration forms as two CanvasGroup frames that slide and fade, checks
 * input locally with Whole_User, and sends login or register commands. After a successful login
 * with an existing character, it sends JoinGame, asks GameMgr for base data and then sends
 * RequestBaseDataEnd. The response to that last command hands control to
 * GameMgr.RequestBaseDataEnd. Without a character, it switches to the create-player panel. The
 * last-entered credentials are saved through UserDataMgr and filled back into the login fields
 * each time a frame is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ExitGames.Client.Photon;
using Module_Lib.Whole;
using Module_Lib;
using DG.Tweening;

public class LoginPanel : PanelBase
{
    public CanvasGroup cg_LoginFrame;
    public CanvasGroup cg_RegisterFrame;

    public InputField input_Login_Username;
    public InputField input_Login_Password;
    public InputField input_Register_Username;
    public InputField input_Register_Password;
    public InputField input_Register_ConfirmPassword;

    /// <summary>
    /// Every enable starts on the login frame, with the saved credentials refilled by ShowFrame.
    /// </summary>
    private void OnEnable()
    {
        CmdEvent.Add(Command.登录, CmdCall_User_Login);
        CmdEvent.Add(Command.注册, CmdCall_User_Register);
        CmdEvent.Add(Command.结束基础数据, CmdCall_RequestBaseDataEnd);

        ShowFrame(cg_LoginFrame);
    }

    private void OnDisable()
    {
        CmdEvent.Remove(Command.登录, CmdCall_User_Login);
        CmdEvent.Remove(Command.注册, CmdCall_User_Register);
        CmdEvent.Remove(Command.结束基础数据, CmdCall_RequestBaseDataEnd);
    }

    #region Login Button
    /// <summary>
    /// The username is checked before the password, and any non-success code produces the generic
    /// prompt for that field. The credentials are saved right after the command is sent, before any
    /// response, so a rejected login still overwrites the stored values.
    /// </summary>
    public void OnLoginButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);

        ReturnCode code;

        code = Whole_User.Username(input_Login_Username.text);
        if (code != ReturnCode.Success)
        {
            Prompt.Instance.ShowMessage("请输入正确的用户名");
            return;
        }

        code = Whole_User.Password(input_Login_Password.text);
        if (code != ReturnCode.Success)
        {
            Prompt.Instance.ShowMessage("请输入正确的密码");
            return;
        }

        Cmd_User.Login(input_Login_Username.text, input_Login_Password.text);

        UserDataMgr.data.username = input_Login_Username.text;
        UserDataMgr.data.password = input_Login_Password.text;
        UserDataMgr.Save();
    }

    public void OnRegisterButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);

        ClearRegisterInputField();
        HideFrame(cg_LoginFrame);
        ShowFrame(cg_RegisterFrame);
    }

    /// <summary>
    /// Only the two listed username codes stop registration; any other code falls through. For the
    /// password only OverLength is tested, and the confirmation must match it exactly.
    /// </summary>
    public void OnConfirmRegisterButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);

        switch (Whole_User.Username(input_Register_Username.text))
        {
            case ReturnCode.OverLength:
                Prompt.Instance.ShowMessage("输入的账号长度需要在4~16个字符间");
                return;
            case ReturnCode.BadCharacter:
                Prompt.Instance.ShowMessage("账号不能包含除字母数字外的其他字符");
                return;
        }

        if (Whole_User.Password(input_Register_Password.text) == ReturnCode.OverLength)
        {
            Prompt.Instance.ShowMessage("输入的密码长度需要在4~16个字符间");
            return;
        }

        if (input_Register_Password.text != input_Register_ConfirmPassword.text)
        {
            Prompt.Instance.ShowMessage("两次输入的密码不一致！");
            return;
        }

        Cmd_User.Register(input_Register_Username.text, input_Register_Password.text);

    }

    public void OnCancelRegisterButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);

        HideFrame(cg_RegisterFrame);
        ShowFrame(cg_LoginFrame);
    }
    #endregion

    #region UIFrame
    /// <summary>
    /// The frame starts 430 units below its resting position, fully transparent and
    /// non-interactable. It slides up and fades in over 0.5 seconds and becomes interactable only
    /// when the fade completes, so clicks during the animation are ignored. The login fields are
    /// refilled from saved data on every call, including when the register frame is shown.
    /// </summary>
    private void ShowFrame(CanvasGroup cg)
    {
        cg.gameObject.SetActive(true);
        cg.alpha = 0.0f;
        cg.interactable = false;
        cg.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, -430.0f);
        cg.GetComponent<RectTransform>().DOAnchorPosY(0.0f, 0.5f);
        cg.DOFade(1.0f, 0.5f).OnComplete(() =>
        {
            cg.interactable = true;
        });

        input_Login_Username.text = UserDataMgr.data.username;
        input_Login_Password.text = UserDataMgr.data.password;
    }

    /// <summary>
    /// This reverses ShowFrame. The object is deactivated only after the fade, and interactable is
    /// restored so the group is not left locked.
    /// </summary>
    private void HideFrame(CanvasGroup cg)
    {
        cg.interactable = false;
        cg.GetComponent<RectTransform>().DOAnchorPosY(-430.0f, 0.5f);
        cg.DOFade(0.0f, 0.5f).OnComplete(() =>
        {
            cg.gameObject.SetActive(false);
            cg.interactable = true;
        });
    }

    private void ClearRegisterInputField()
    {
        input_Register_Username.text = string.Empty;
        input_Register_Password.text = string.Empty;
        input_Register_ConfirmPassword.text = string.Empty;
    }
    #endregion

    #region CmdCall
    /// <summary>
    /// Success reads the ReturnValue parameter as a bool, defaulting to false, which routes to
    /// character creation. Codes not listed here produce no message.
    /// </summary>
    private void CmdCall_User_Login(OperationResponse operationResponse)
    {
        switch ((ReturnCode)operationResponse.ReturnCode)
        {
            case ReturnCode.Success:

                bool hasPlayer = CmdTools.GetParameters<bool>(operationResponse.Parameters, ParameterCode.ReturnValue, false);

                if (hasPlayer)
                {
                    Prompt.Instance.ShowMessage("进入游戏");

                    // The three calls run in this order, and the end command's response arrives
                    // through CmdCall_RequestBaseDataEnd.
                    Cmd_User.JoinGame();

                    GameMgr.Instance.RequestBaseData();

                    Cmd_User.RequestBaseDataEnd();
                }
                else
                {
                    Prompt.Instance.ShowMessage("创建角色");
                    UIMgr.Instance.ToPanel(this, UIMgr.Instance.createPlayerPanel);
                }
                break;
            case ReturnCode.WrongUserPassword:
                Prompt.Instance.ShowMessage("用户名或密码不正确");
                break;
            case ReturnCode.AutoSign:
                Prompt.Instance.ShowMessage("已自动注册账号，请再次登录");
                break;
        }
    }

    /// <summary>
    /// On success the login frame returns, filled with the previously saved credentials rather than
    /// the new account's. Other unlisted codes are silent.
    /// </summary>
    private void CmdCall_User_Register(OperationResponse operationResponse)
    {
        switch ((ReturnCode)operationResponse.ReturnCode)
        {
            case ReturnCode.Success:
                Prompt.Instance.ShowMessage("注册成功");
                AudioMgr.Instance.PlaySE(SE.Success);

                HideFrame(cg_RegisterFrame);
                ShowFrame(cg_LoginFrame);
                break;
            case ReturnCode.UserExist://账号已存在
                Prompt.Instance.ShowMessage("该用户名已被占用了");
                AudioMgr.Instance.PlaySE(SE.Error);
                break;
        }
    }

    private void CmdCall_RequestBaseDataEnd(OperationResponse operationResponse)
    {
        GameMgr.Instance.RequestBaseDataEnd(this);
    }
    #endregion
}
