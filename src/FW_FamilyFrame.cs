/*
 * Shows the player's current family: its icon, tagged name, level, members against the level cap,
 * experience progress, notice, owner, creation date, capital and the player's own contribution. It
 * also shows a dissolution countdown and buttons that depend on the player's role. OnEnable
 * subscribes to the sign, dissolution and cancel-dissolution command responses and to the exp,
 * notice, name and tag server events, then draws the frame; OnDisable removes the same handlers.
 * Every callback leads back to UpdateUI, which rebuilds the whole frame from GameData_Family and
 * the server time rather than changing single fields. Most buttons either open a modal on UIMgr's
 * family window or send a Cmd_Family request whose response returns to a handler here.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;
using UnityEngine;
using UnityEngine.UI;

public class FW_FamilyFrame : FrameBase
{
    public Image image_icon;
    public Text text_name;
    public Text text_lv;
    public Text text_member;
    public Slider slider_exp;
    public Text text_exp;
    public Text text_notice;
    public Text text_owner;
    public Text text_createTime;
    public Text text_capital;
    public Text text_contribution;
    
    /// <summary>
    /// Countdown to the family's DissolutionTime; when it ends it calls back into CountDownCall.
    /// </summary>
    [Header("解散")]
    public CountDownCtl time_dissolution;
    /// <summary>
    /// 签到按钮
    /// </summary>
    public Button button_sign;
    /// <summary>
    /// 设置按钮
    /// </summary>
    public GameObject button_set;
    /// <summary>
    /// 申请解散按钮
    /// </summary>
    public Button button_dissolution;
    /// <summary>
    /// 退出族群
    /// </summary>
    public GameObject button_quit;
    /// <summary>
    /// 解散窗口
    /// </summary>
    public GameObject fissolutionFrame;
    /// <summary>
    /// 确认解散按钮
    /// </summary>
    public GameObject button_confirmDissolution;
    /// <summary>
    /// 已解散文本
    /// </summary>
    public GameObject text_Dissolution;
    
    [Header("红点")]
    public RedPoint redPoint_Sign;

    [Header("窗口")]
    public FW_SetFrame setFrame;

    /// <summary>
    /// The handlers are registered before the first draw, so a response or event that arrives after
    /// the frame becomes visible causes a redraw.
    /// </summary>
    private void OnEnable()
    {
        CmdEvent.Add(Command.Family_Sign, CmdCall_Sign);
        
        CmdEvent.Add(Command.Family_Dissolution, CmdCall_Dissolution);
        CmdEvent.Add(Command.Family_CancelDissolution, CmdCall_CancelDissolution);
        
        Event.Add(EventCode.Family_AddExp, EventCall_Family_AddExp);
        Event.Add(EventCode.Family_SetNotice, EventCall_SetNotice);
        Event.Add(EventCode.Family_SetName, EventCall_SetName);
        Event.Add(EventCode.Family_SetTag, EventCall_SetTag);
        UpdateUI();
        UpdateRedPoint();
    }
    /// <summary>
    /// These removals must match the registrations in OnEnable one for one; otherwise the callbacks
    /// would keep redrawing this frame while it is hidden.
    /// </summary>
    private void OnDisable()
    {
        CmdEvent.Remove(Command.Family_Sign, CmdCall_Sign);
        
        CmdEvent.Remove(Command.Family_Dissolution, CmdCall_Dissolution);
        CmdEvent.Remove(Command.Family_CancelDissolution, CmdCall_CancelDissolution);
        
        Event.Remove(EventCode.Family_AddExp, EventCall_Family_AddExp);
        Event.Remove(EventCode.Family_SetNotice, EventCall_SetNotice);
        Event.Remove(EventCode.Family_SetName, EventCall_SetName);
        Event.Remove(EventCode.Family_SetTag, EventCall_SetTag);
    }

    /// <summary>
    /// Reads the server time once, so every time comparison in this pass uses the same moment.
    /// </summary>
    void UpdateUI()
    {
        DateTime time = TimeMgr.Instance.ServerTime;
        
        Player player = GameData_Player.Instance.Player;
        Family family = GameData_Family.Instance.GetFamily();
        
        // The icon depends on the family level: LocalData_Family.GetIcon maps the level to a
        // suffix for a sprite path under Resources.
        image_icon.sprite = Resources.Load<Sprite>("UI/FamilyIcon/FamilyIcon_" + LocalData_Family.Instance.GetIcon(family.Lv));
        text_name.text = "<color=#0f0>[" + family.Tag + "]</color> " + family.Name;
        text_lv.text = "等级 <color=#0f0>" + family.Lv + "</color>";
        text_member.text = "成员 <color=#0f0>" + family.MemberCount + "/" + LocalData_Family.Instance.GetMaxMemberCount(family.Lv) + "</color>";
        long upLvExp = LocalData_Family.Instance.GetUpLvExp(family.Lv);
        // The cast to float comes before the division so that a long-by-long division does not cut
        // the result down to 0; for example, Exp 150 with upLvExp 600 gives a slider value of
        // 0.25.
        slider_exp.value = (float)family.Exp / upLvExp;
        text_exp.text = family.Exp + "/" + upLvExp;
        text_notice.text = family.Notice;
        // The owner is stored as a member id, so the display name comes from the member lookup.
        text_owner.text = family.GetFamilyMember(family.Owner).Name;
        text_createTime.text = family.CreateTime.ToString("yyyy-MM-dd");
        text_capital.text = family.Capital.ToString();
        // This is the player's own member entry; its Position below decides which buttons are
        // shown.
        FamilyMember member = family.GetFamilyMember(player.Id);
        text_contribution.text = member.Contribution + "/" + member.TotalContribution;

        // The dissolution label and countdown are hidden first and shown again only when needed,
        // so nothing from an earlier call stays on screen.
        text_Dissolution.gameObject.SetActive(false);
        time_dissolution.Hide();
        // DateTime.MinValue means that no dissolution is pending; CmdCall_CancelDissolution resets
        // the value to it.
        if (family.DissolutionTime != DateTime.MinValue)
        {
            // Until the deadline passes the countdown runs. When it ends, CountDownCall redraws
            // the frame and this branch switches to the dissolved label.
            if (time < family.DissolutionTime)
            {
                //添加新倒计时
                time_dissolution.Show(family.DissolutionTime, CountDownCall);
            }
            else
            {
                //显示已解散
                text_Dissolution.gameObject.SetActive(true);
                time_dissolution.Hide();
            }
        }

        FamilyPlayerWholeData wholeData = GameData_Family.Instance.GetFamilyPlayerWholeData();
        // Signing in is allowed only when DifferDay between the server time and LastSignTime is
        // positive; UpdateRedPoint applies the same test.
        button_sign.interactable = Tools.DifferDay(time, wholeData.LastSignTime) > 0;

        // Only the chief sees the settings button and can request dissolution; every other
        // position sees the quit button instead.
        if (member.Position == FamilyPosition.Chief)
        {
            button_set.SetActive(true);
            button_quit.SetActive(false);

            // While a dissolution is pending, the request button is disabled and the dissolution
            // panel is open. The confirm button appears only once the server time reaches
            // DissolutionTime.
            if (family.DissolutionTime != DateTime.MinValue)
            {
                button_dissolution.interactable = false;
                fissolutionFrame.SetActive(true);
                
                if(time >= family.DissolutionTime)
                    button_confirmDissolution.SetActive(true);
                else
                    button_confirmDissolution.SetActive(false);
               
            }
            else
            {
                button_dissolution.interactable = true;
                fissolutionFrame.SetActive(false);
                button_confirmDissolution.SetActive(false);
            }
        }
        else
        {
            // Non-chiefs never see the dissolution panel or the confirm button.
            button_set.SetActive(false);
            button_quit.SetActive(true);
            button_dissolution.interactable = false;
            fissolutionFrame.SetActive(false);
            button_confirmDissolution.SetActive(false);
        }
    }
    /// <summary>
    /// Shows the sign-in red point under the same day-difference rule that enables button_sign.
    /// </summary>
    void UpdateRedPoint()
    {
        DateTime time = TimeMgr.Instance.ServerTime;
        FamilyPlayerWholeData wholeData = GameData_Family.Instance.GetFamilyPlayerWholeData();
        if (Tools.DifferDay(time, wholeData.LastSignTime) > 0)
            redPoint_Sign.Show();
        else
            redPoint_Sign.Hide();
    }

    /// <summary>
    /// Called when the dissolution countdown ends, so the frame flips to the expired state without
    /// waiting for an event.
    /// </summary>
    void CountDownCall()
    {
        UpdateUI();
    }

    #region 按钮

    /// <summary>
    /// 签到
    /// </summary>
    public void OnSignButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);
        
        // Sends the sign request; the result arrives in CmdCall_Sign.
        Cmd_Family.Sign();
    }

    public void OnSetButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);
        setFrame.Show();
    }
    
    public void OnDonateButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
    }

    public void OnQuitButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        // Leaving the family is handled entirely by the modal on the family window.
        UIMgr.Instance.familyWindow.leaveFamilyModal.Show();
    }
    
    /// <summary>
    /// 解散家族
    /// </summary>
    public void OnDissolutionButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        UIMgr.Instance.familyWindow.dissolutionModal.Show();
    }
    
    /// <summary>
    /// 确认解散
    /// </summary>
    public void OnConfirmDissolution()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        UIMgr.Instance.familyWindow.confirmDissolutionModal.Show();
    }
    
    /// <summary>
    /// 取消解散
    /// </summary>
    public void OnCancelDissolutionButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);
        UIMgr.Instance.familyWindow.cancelDissolutionModal.Show();
    }



    /// <summary>
    /// 设置公告栏
    /// </summary>
    public void OnSetNoticeButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);
        
        FamilyMember member = GameData_Family.Instance.GetSelfFamilyMember();
        // The check uses the enum order: any position that compares below ViceChief is refused
        // before the modal opens.
        if (member.Position < FamilyPosition.ViceChief)
        {
            Prompt.Instance.ShowMessage("需要<color=#0f0>副族长</color>以上的职位才能设置公告");
            return;
        }
        
        UIMgr.Instance.familyWindow.setNoticeModal.Show();
    }



    /// <summary>
    /// 再聊
    /// </summary>
    public void OnChatButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);

        // Hides the family window first, then switches the chat window to the family channel.
        UIMgr.Instance.familyWindow.Hide();
        UIMgr.Instance.chatWindow.GotoFamilyChat();
    }
    
    
    /// <summary>
    /// 群发邮件
    /// </summary>
    public void OnGroupSendingButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);

        FamilyMember member = GameData_Family.Instance.GetSelfFamilyMember();
        // Same rank gate as the notice button.
        if (member.Position < FamilyPosition.ViceChief)
        {
            Prompt.Instance.ShowMessage("需要<color=#0f0>副族长</color>以上的职位才能群发邮件");
            return;
        }
        AudioMgr.Instance.PlaySE(SE.Button2);

    }
    #endregion

    #region 命令 - 回调

    /// <summary>
    /// A successful sign-in changes LastSignTime, which drives both the button and the red point,
    /// so both are refreshed.
    /// </summary>
    void CmdCall_Sign(OperationResponse operationResponse)
    {
        ReturnCode returnCode = (ReturnCode)operationResponse.ReturnCode;
        if (returnCode == ReturnCode.Success)
        {
            Prompt.Instance.ShowMessage("签到成功");
            UpdateUI();
            UpdateRedPoint();
        }
        else
        {
            // Any other return code is passed on to the shared return-code prompt.
            Prompt.Instance.ShowReturnCode(returnCode);
        }
    }

    /// <summary>
    /// On success, stores the dissolution DateTime from the response in the cached family, then
    /// redraws so the countdown and panel appear.
    /// </summary>
    void CmdCall_Dissolution(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (byte) ReturnCode.Success)
        {
            DateTime time = CmdTools.GetParameters<DateTime>(operationResponse.Parameters, ParameterCode.DateTime);
            GameData_Family.Instance.GetFamily().DissolutionTime = time;
            
            UpdateUI();
        }

    }
    
    /// <summary>
    /// On success, resets DissolutionTime to MinValue, the marker that UpdateUI reads as nothing
    /// pending.
    /// </summary>
    void CmdCall_CancelDissolution(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (byte) ReturnCode.Success)
        {
            GameData_Family.Instance.GetFamily().DissolutionTime = DateTime.MinValue;
            
            UpdateUI();
        }
    }
    #endregion

    #region 事件 - 回调

    /// <summary>
    /// The event handlers ignore the payload and redraw everything from the cached GameData_Family.
    /// </summary>
    void EventCall_Family_AddExp(EventData eventData)
    {
        UpdateUI();
    }
    void EventCall_SetNotice(EventData eventData)
    {
        UpdateUI();
    }

    void EventCall_SetName(EventData eventData)
    {
        UpdateUI();
    }
    void EventCall_SetTag(EventData eventData)
    {
        UpdateUI();
    }
    #endregion
}
