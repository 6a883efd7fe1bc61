/*
 * Renames the family's name or tag, each priced at 300 gems in both the labels and the client-side
 * checks. Each button runs local checks in order, stopping at the first failure: Whole_Family
 * validation, then no change, then gem balance. It then sends the request, whose response returns
 * to the matching CmdCall handler. On success the handler plays the gem sound, shows the new value
 * read from the cached family and closes the frame; on failure the frame stays open. OnDisable
 * clears both inputs.
 */
using System;
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Whole;
using UnityEngine;
using UnityEngine.UI;

public class FW_SetFrame : FrameBase
{
    public Text label1;
    public Text label2;

    public InputField input_name;
    public InputField input_tag;

    private void OnEnable()
    {
        CmdEvent.Add(Command.Family_SetName, CmdCall_SetName);
        CmdEvent.Add(Command.Family_SetTag, CmdCall_SetTag);
        UpdateUI();
    }

    private void OnDisable()
    {
        CmdEvent.Remove(Command.Family_SetName, CmdCall_SetName);
        CmdEvent.Remove(Command.Family_SetTag, CmdCall_SetTag);
        
        input_name.text = String.Empty;
        input_tag.text = String.Empty;
    }

    public void Show()
    {
        base.Show(true);
    }

    public void Hide()
    {
        base.Hide(true);
    }

    void UpdateUI()
    {
        // The 300 shown here is a literal that is repeated in the gem checks of OnSetNameButton
        // and OnSetTagButton, so the three must change together.
        label1.text = "修改家族名字消耗 <color=#0f0>" + 300 + "</color> 钻石";
        label2.text = "修改家族简称消耗 <color=#0f0>" + 300 + "</color> 钻石";
    }

    #region 按钮
    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }

    public void OnSetNameButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);
        // Only these two return codes produce a message here; any other code from CheckName
        // continues to the later checks.
        ReturnCode returnCode = Whole_Family.CheckName(input_name.text);

        if (returnCode == ReturnCode.FamilyNameIllegal)
        {
            Prompt.Instance.ShowMessage("家族名字长度需要在2~6个字符间");
            return;
        }

        if (returnCode == ReturnCode.FamilyNameHaveSpecialCharacter)
        {
            Prompt.Instance.ShowMessage("家族名字存在特殊字符");
            return;
        }

        // This is an exact string comparison with the cached name, so a change in letter case
        // counts as a change.
        if (input_name.text == GameData_Family.Instance.GetFamily().Name)
        {
            Prompt.Instance.ShowMessage("没有改变");
            return;
        }

        // Checks the gem balance on the client before sending; the response handler still covers a
        // refusal from the server.
        if (GameData_Player.Instance.Player.Gem < 300)
        {
            Prompt.Instance.ShowMessage("你的钻石不足");
            return;
        }
        
        Cmd_Family.SetName(input_name.text);
    }
    
    public void OnSetTagButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);
        ReturnCode returnCode = Whole_Family.CheckTag(input_tag.text);

        // The tag check reports through the same FamilyName return codes as the name check.
        if (returnCode == ReturnCode.FamilyNameIllegal)
        {
            Prompt.Instance.ShowMessage("家族简称长度必须为1个字符");
            return;
        }

        if (returnCode == ReturnCode.FamilyNameHaveSpecialCharacter)
        {
            Prompt.Instance.ShowMessage("家族简称存在特殊字符");
            return;
        }

        if (input_tag.text == GameData_Family.Instance.GetFamily().Tag)
        {
            Prompt.Instance.ShowMessage("没有改变");
            return;
        }
        
        if (GameData_Player.Instance.Player.Gem < 300)
        {
            Prompt.Instance.ShowMessage("你的钻石不足");
            return;
        }
        
        Cmd_Family.SetTag(input_tag.text);
    }

    #endregion

    #region 回调

    void CmdCall_SetName(OperationResponse operationResponse)
    {
        ReturnCode returnCode = (ReturnCode)operationResponse.ReturnCode;
        
        switch (returnCode)
        {
            case ReturnCode.Success:
            {
                AudioMgr.Instance.PlaySE(SE.Gem);
                // The new name is read from the cached family at the moment the success response
                // is handled.
                Prompt.Instance.ShowMessage("家族名字更改为 <color=#0f0>" + GameData_Family.Instance.GetFamily().Name + "</color>");
                Hide();
                break;
            }
            // On any failure the frame stays open so the player can edit the input and try again.
            case ReturnCode.FamilyNameExist:
            {
                Prompt.Instance.ShowMessage("该名字已经存在了");
                break;
            }
            default:
            {
                Prompt.Instance.ShowReturnCode(returnCode);
                break;
            }
        }
    }
    
    void CmdCall_SetTag(OperationResponse operationResponse)
    {
        ReturnCode returnCode = (ReturnCode)operationResponse.ReturnCode;
        
        switch (returnCode)
        {
            case ReturnCode.Success:
            {
                AudioMgr.Instance.PlaySE(SE.Gem);
                Prompt.Instance.ShowMessage("家族简称更改为 <color=#0f0>" + GameData_Family.Instance.GetFamily().Tag + "</color>");
                Hide();
                break;
            }
            // A duplicate tag is reported with the FamilyNameExist code, just as a duplicate name
            // is.
            case ReturnCode.FamilyNameExist:
            {
                Prompt.Instance.ShowMessage("该简称已经存在了");
                break;
            }
            default:
            {
                Prompt.Instance.ShowReturnCode(returnCode);
                break;
            }
        }
    }
    #endregion
}
