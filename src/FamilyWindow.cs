/*
 * Main family window that switches between five content frames through toggle callbacks and hosts
 * the family modals. While enabled, it listens for server events. Dissolution and expulsion close
 * the window. Application adds and removals recompute the red point on the member tab. Closing the
 * window hides every modal so that none stays open for the next visit.
 */
using DG.Tweening;
using ExitGames.Client.Photon;
using Module_Lib;
using Photon;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FamilyWindow : WindowBase
{
    //子模态窗口
    public FW_DissolutionModal dissolutionModal;
    public FW_CancelDissolutionModal cancelDissolutionModal;
    public FW_ConfirmDissolutionModal confirmDissolutionModal;
    public FW_SetNoticeModal setNoticeModal;
    public FW_LeaveFamilyModal leaveFamilyModal;
    public FW_MemberOperateModal memberOperateModal;

    //子框架
    public FW_FamilyFrame familyFrame;
    public FW_MemberFrame memberFrame;
    public FW_TechnologyFrame technologyFrame;
    public FW_ShopFrame shopFrame;
    public FW_PVEFrame pveFrame;

    //红点    
    public RedPoint redPoint_Member;

    #region 切换框架
    //家族框架
    public void OnFamilyToggle(bool isOn)
    {
        //点击自身，不执行切换代码
        if (isOn && !familyFrame.gameObject.activeSelf)
        {
            //隐藏其它面板
            HideAllFrame();

            // Reached only when this toggle turns on and its frame is not already active, so
            // clicking the current tab again does nothing. When a toggle turns off it is ignored,
            // because the newly selected tab's handler hides all frames.
            AudioMgr.Instance.PlaySE(SE.Tab);
            familyFrame.Show(false);
        }
    }
    //成员框架
    public void OnMemberToggle(bool isOn)
    {
        //点击自身，不执行切换代码
        if (isOn && !memberFrame.gameObject.activeSelf)
        {
            //隐藏其它面板
            HideAllFrame();

            // Same switch rule as the family tab: hide all frames, then show this one without
            // fading.
            AudioMgr.Instance.PlaySE(SE.Tab);
            memberFrame.Show(false);
        }
    }
    //科技框架
    public void OnTechnologyToggle(bool isOn)
    {
        //点击自身，不执行切换代码
        if (isOn && !technologyFrame.gameObject.activeSelf)
        {
            //隐藏其它面板
            HideAllFrame();

            // Same switch rule, for the technology frame.
            AudioMgr.Instance.PlaySE(SE.Tab);
            technologyFrame.Show(false);
        }
    }
    //商店框架
    public void OnShopToggle(bool isOn)
    {
        //点击自身，不执行切换代码
        if (isOn && !shopFrame.gameObject.activeSelf)
        {
            //隐藏其它面板
            HideAllFrame();

            // Same switch rule, for the shop frame.
            AudioMgr.Instance.PlaySE(SE.Tab);
            shopFrame.Show(false);
        }
    }
    //战役框架
    public void OnPVEToggle(bool isOn)
    {
        //点击自身，不执行切换代码
        if (isOn && !pveFrame.gameObject.activeSelf)
        {
            //隐藏其它面板
            HideAllFrame();

            // Same switch rule, for the battle frame.
            AudioMgr.Instance.PlaySE(SE.Tab);
            pveFrame.Show(false);
        }
    }
    #endregion

    #region 重写方法
    /// <summary>
    /// The red point is recomputed on every open, because the application list may have changed
    /// while the window was closed.
    /// </summary>
    private void OnEnable()
    {
        Event.Add(EventCode.Dissolution, EventCall_Dissolution);
        Event.Add(EventCode.AddApply, EventCall_AddApply);
        Event.Add(EventCode.RemoveApply, EventCall_RemoveApply);
        Event.Add(EventCode.Expel, EventCall_Expel);

        UpdateRedPoint();
    }
    private void OnDisable()
    {
        Event.Remove(EventCode.Dissolution, EventCall_Dissolution);
        Event.Remove(EventCode.AddApply, EventCall_AddApply);
        Event.Remove(EventCode.RemoveApply, EventCall_RemoveApply);
        Event.Remove(EventCode.Expel, EventCall_Expel);

        //重置家族界面
        dissolutionModal.Hide();
        // Hiding every modal on close also clears the member stored in the member-operation modal.
        cancelDissolutionModal.Hide();
        confirmDissolutionModal.Hide();
        setNoticeModal.Hide();
        leaveFamilyModal.Hide();
        memberOperateModal.Hide();
    }
    #endregion

    /// <summary>
    /// All frames hide instantly without fading. FrameBase.Hide returns at once for inactive
    /// frames, so calling it on all five is harmless.
    /// </summary>
    private void HideAllFrame()
    {
        familyFrame.Hide(false);
        memberFrame.Hide(false);
        technologyFrame.Hide(false);
        shopFrame.Hide(false);
        pveFrame.Hide(false);
    }

    /// <summary>
    /// 关闭按钮被点击
    /// </summary>
    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);

        Hide();
    }

    //更新红点
    public void UpdateRedPoint()
    {
        // The dot shows only when the player is an administrator or higher and at least one
        // application is pending. For example, a regular member with 3 pending applications sees
        // no dot.
        bool isShow = false;

        var member = GameData_Family.Instance.GetSelfFamilyMember();
        //屏蔽新人
        if (member.Position >= Define.FamilyPosition.ADMINISTRATOR)
        {
            if (GameData_Family.Instance.GetFamilyApplyDict().Count > 0)
            {
                isShow = true;
            }
        }

        if (isShow)
        {
            redPoint_Member.Show();
        }
        else
        {
            redPoint_Member.Hide();
        }
    }

    #region 事件回调
    /// <summary>
    /// 解散成功
    /// </summary>
    /// <param name="eventData"></param>
    private void EventCall_Dissolution(EventData eventData)
    {
        AudioMgr.Instance.PlaySE(SE.Close);

        // Closes the family window through UIMgr once the family has been dissolved.
        UIMgr.Instance.familyWindow.Hide();
    }
    /// <summary>
    /// 增加申请
    /// </summary>
    /// <param name="eventData"></param>
    private void EventCall_AddApply(EventData eventData)
    {
        // The red point is recomputed from GameData_Family, so the event's payload is not read.
        UpdateRedPoint();
    }
    /// <summary>
    /// 移除申请
    /// </summary>
    /// <param name="eventData"></param>
    private void EventCall_RemoveApply(EventData eventData)
    {
        // Same recomputation as for an added application; removing the last application hides the
        // dot.
        UpdateRedPoint();
    }
    /// <summary>
    /// 被逐出家族
    /// </summary>
    /// <param name="eventData"></param>
    private void EventCall_Expel(EventData eventData)
    {
        // Being expelled closes the window, since its content no longer applies to the player.
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }
    #endregion
}
