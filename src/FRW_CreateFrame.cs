/*
 * Dialog for creating a family. On enable it registers the create handler and shows the 500-gem
 * cost, in red when the player has fewer gems. The create button checks the name, the tag and the
 * gem balance locally before sending the request. On success the response closes this frame and
 * the recommend window and opens the family window; other results show a prompt. Disabling clears
 * both inputs.
 */
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Whole_Family = Module_Lib.Whole.Whole_Family;

public class FRW_CreateFrame : FrameBase
{
    public InputField input_name;
    public InputField input_tag;

    public Text text_gem;

    private void OnEnable()
    {
        CmdEvent.Add(Command.Family_Create, CmdCall_Create);

        UpdateUI();
    }

    private void OnDisable()
    {
        CmdEvent.Remove(Command.Family_Create, CmdCall_Create);

        // 清空输入框
        input_name.text = string.Empty;
        input_tag.text = string.Empty;
    }

    /// <summary>
    /// UI刷新
    /// </summary>
    private void UpdateUI()
    {
        // The 500 here must stay in step with the gem check in OnCreateButton.
        text_gem.text = 500.ToString();

        // 钻石不足时，文字颜色为红色
        if (GameData_Player.Instance.Player.Gem < 500)
        {
            text_gem.color = Color.red;
        }
        else
        {
            text_gem.color = Color.white;
        }
    }

    /// <summary>
    /// 点击关闭按钮
    /// </summary>
    public void OnCloseButton()
    {
        // 音效
        AudioMgr.Instance.PlaySE(SE.Close);

        Hide(false);
    }

    /// <summary>
    /// 点击创建按钮
    /// </summary>
    public void OnCreateButton()
    {
        // 音效
        AudioMgr.Instance.PlaySE(SE.Button);

        // 检查名字和简称是否非法
        ReturnCode returnCode = Whole_Family.CheckName(input_name.text);
        // Only these two codes stop creation; any other result of CheckName lets validation go on.
        if (returnCode == ReturnCode.FamilyNameIllegal)
        {
            Prompt.Instance.ShowMessage("名字需要在2~6个字符之间");
            return;
        }
        else if (returnCode == ReturnCode.FamilyNameContainsIllegalChar)
        {
            Prompt.Instance.ShowMessage("名字中含有特殊字符");
            return;
        }

        // The tag check reports through the same family-name return codes as the name check.
        returnCode = Whole_Family.CheckTag(input_tag.text);
        if (returnCode == ReturnCode.FamilyNameIllegal)
        {
            Prompt.Instance.ShowMessage("简称需要为1个字符");
            return;
        }
        else if (returnCode == ReturnCode.FamilyNameContainsIllegalChar)
        {
            Prompt.Instance.ShowMessage("简称中含有特殊字符");
            return;
        }

        // The gem balance is the last local check before the request is sent.
        if (GameData_Player.Instance.Player.Gem < 500)
        {
            Prompt.Instance.ShowMessage("你的钻石不足");
            return;
        }

        // 发送请求
        Cmd_Family.Create(input_name.text, input_tag.text);
    }

    #region 命令回调
    /// <summary>
    /// 创建命令回调
    /// </summary>
    /// <param name="operationResponse"></param>
    private void CmdCall_Create(OperationResponse operationResponse)
    {
        ReturnCode returnCode = (ReturnCode)operationResponse.ReturnCode;
        switch (returnCode)
        {
            case ReturnCode.Success:
                // The frame hides itself first, then the recommend window is closed; the new
                // family's name is read from GameData_Family for the message.
                Hide(false);
                UIMgr.Instance.familyRecommendWindow.Hide();
                UIMgr.Instance.familyWindow.Show();
                Prompt.Instance.ShowMessage("成功创建家族 <color=#0f0>" + GameData_Family.Instance.GetFamily().Name + "</color>");
                break;
            case ReturnCode.FamilyNameNotEmpty:
                Prompt.Instance.ShowMessage("家族名字已经被占用了");
                break;
            case ReturnCode.FamilyTagNotEmpty:
                Prompt.Instance.ShowMessage("家族简称已经被占用了");
                break;
            default:
                // Codes without a message here fall back to the shared return-code prompt.
                Prompt.Instance.ShowReturnCode(returnCode);
                break;
        }
    }
    #endregion
}
