/*
 * Lets a ViceChief or higher post a recruitment message, limited by the family's RecruitTime
 * cooldown. UpdateUI compares the server time with RecruitTime: once it has passed, the confirm
 * button is enabled; until then the button is disabled and a countdown calls UpdateUI again when
 * it expires. Confirm checks the player's rank and the content, uses a default welcome line when
 * the input is empty, and sends Cmd_Family.Recruit. CmdCall_Recruit reports the outcome and closes
 * the frame.
 */
using System;
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;
using Module_Lib.Whole;
using UnityEngine;
using UnityEngine.UI;

public class FW_RecruitFrame : FrameBase
{
    public InputField input_content;
    public Button btn_confirm;
    public CountDownCtl time;

    private void OnEnable()
    {
        CmdEvent.Add(Command.Family_Recruit, CmdCall_Recruit);
        Event.Add(EventCode.Family_SetRecruitTime, EventCall_SetRecruitTime);
        
        UpdateUI();
    }
    

    private void OnDisable()
    {
        CmdEvent.Remove(Command.Family_Recruit, CmdCall_Recruit);
        Event.Remove(EventCode.Family_SetRecruitTime, EventCall_SetRecruitTime);
        
        // Clears the input so the next opening starts blank.
        input_content.text = string.Empty;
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
        DateTime now = TimeMgr.Instance.ServerTime;
        DateTime recruitTime = GameData_Family.Instance.GetFamily().RecruitTime;

        // The >= comparison means the exact expiry moment already counts as ready.
        if (now >= recruitTime)
        {
            btn_confirm.interactable = true;
            this.time.Hide();
        }
        else
        {
            btn_confirm.interactable = false;
            // When the countdown ends it re-enters UpdateUI, which then takes the enabled branch.
            this.time.Show(recruitTime, () =>
            {
                UpdateUI();
            });
        }
    }

    #region 按钮

    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }
    
    public void OnConfirmButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        
        FamilyMember member = GameData_Family.Instance.GetSelfFamilyMember();
        if (member.Position < FamilyPosition.ViceChief)
        {
            Prompt.Instance.ShowMessage("没有权限");
            return;
        }

        // Rejects the content before any request is sent if Whole_Family's content check fails.
        if (Whole_Family.CheckRecruitContent(input_content.text) != ReturnCode.Success)
        {
            Prompt.Instance.ShowMessage("输出的内容不得超过30个字符");
            return;
        }
        
        // An empty input is replaced with a welcome line built from the family's current name.
        if (input_content.text == String.Empty)
        {
            Cmd_Family.Recruit("欢迎加入 " + GameData_Family.Instance.GetFamily().Name + " 家族");
        }
        else
        {
            Cmd_Family.Recruit(input_content.text);
        }
    }

    #endregion

    #region 命令

    void CmdCall_Recruit(OperationResponse operationResponse)
    {
        ReturnCode returnCode = (ReturnCode)operationResponse.ReturnCode;

        switch (returnCode)
        {
            case ReturnCode.Success:
            {
                Prompt.Instance.ShowMessage("已发起家族成员招募到<color=#0f0>世界聊天</color>窗口");
                // Redraws from the cached RecruitTime so the button and countdown show the current
                // cooldown.
                UpdateUI();
                break;
            }
            case ReturnCode.FamilyOperateNoAuthority:
            {
                Prompt.Instance.ShowMessage("没有权限");
                break;
            }
            case ReturnCode.FamilyRecruitCoolingDown:
            {
                Prompt.Instance.ShowMessage("招募功能正在冷却中...");
                break;
            }
            default:
            {
                Prompt.Instance.ShowReturnCode(returnCode);
                break;
            }
        }

        // The frame closes after every outcome, failures included.
        Hide();
    }

    #endregion

    #region 事件

    /// <summary>
    /// A server update to RecruitTime refreshes the cooldown display while the frame is open.
    /// </summary>
    void EventCall_SetRecruitTime(EventData eventData)
    {
        UpdateUI();
    }
    #endregion
}
