/*
 * Shows the family member list and gives access to the apply-list, recent-activity and recruit
 * sub-frames. OnEnable subscribes to the membership, application, position and member-update
 * events and then draws; OnDisable unsubscribes, destroys the rows and hides all three sub-frames.
 * Membership and member changes rebuild the list, application changes refresh only the apply red
 * point, and position changes refresh both. The apply list and recruitment are gated to ViceChief
 * and above; recent activity is open to every member.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;
using UnityEngine;
using UnityEngine.UI;

public class FW_MemberFrame : FrameBase
{
    public GameObject slotPrefab;
    public RectTransform container;

    [Header("窗口")]
    public FW_FamilyApplyFrame familyApplyFrame;
    public FW_LatelyFrame latelyFrame;
    public FW_RecruitFrame recruitFrame;
    [Header("红点")]
    public RedPoint redPoint_ApplyList;
    
    /// <summary>
    /// 已创建的父物体
    /// </summary>
    private List<FamilyMemberSlot> slotList = new List<FamilyMemberSlot>();


    private void OnEnable()
    {
        Event.Add(EventCode.Family_MemberJoin, EventCall_MemberJoin);
        Event.Add(EventCode.Family_MemberLeave, EventCall_MemberLeave);
        Event.Add(EventCode.Family_AddApply, EventCall_AddApply);
        Event.Add(EventCode.Family_RemoveApply, EventCall_RemoveApply);
        Event.Add(EventCode.Family_UpPosition, EventCall_UpPosition);
        Event.Add(EventCode.Family_DownPosition, EventCall_DownPosition);
        Event.Add(EventCode.Family_UpdateFamilyMember, EventCall_UpdateFamilyMember);
        UpdateUI();
        UpdateRedPoint();
    }
    private void OnDisable()
    {
        Event.Remove(EventCode.Family_MemberJoin, EventCall_MemberJoin);
        Event.Remove(EventCode.Family_MemberLeave, EventCall_MemberLeave);
        Event.Remove(EventCode.Family_AddApply, EventCall_AddApply);
        Event.Remove(EventCode.Family_RemoveApply, EventCall_RemoveApply);
        Event.Remove(EventCode.Family_UpPosition, EventCall_UpPosition);
        Event.Remove(EventCode.Family_DownPosition, EventCall_DownPosition);
        Event.Remove(EventCode.Family_UpdateFamilyMember, EventCall_UpdateFamilyMember);

        // The rows are destroyed when the frame is disabled; UpdateUI rebuilds them on the next
        // enable.
        ClearAllSlot();
        familyApplyFrame.Hide();
        latelyFrame.Hide();
        recruitFrame.Hide();
    }
    
    /// <summary>
    /// Rebuilds every row from the cached member list each time, rather than adding or removing
    /// single rows.
    /// </summary>
    void UpdateUI()
    {
        ClearAllSlot();

        Family family = GameData_Family.Instance.GetFamily();
        List<FamilyMember> familyMembers = family.GetFamilyMemberList();
        long selfId = GameData_Player.Instance.Player.Id;
        
        for (int i = 0; i < familyMembers.Count; i++)
        {
            GameObject slotGo = Instantiate(slotPrefab, container);
            FamilyMemberSlot slot = slotGo.GetComponent<FamilyMemberSlot>();
            slot.Init(familyMembers[i]);
            slotList.Add(slot);
            // The player's own row cannot be clicked, so the member-operation modal never opens on
            // oneself.
            slotGo.GetComponent<Button>().interactable = familyMembers[i].PlayerId != selfId;
        }

        // The height is 62 per row plus 8; for example, 10 members give 628.
        container.sizeDelta = new Vector2(0, 62 * familyMembers.Count + 8);
    }

    /// <summary>
    /// The red point shows only for ViceChief or above with at least one pending application; a
    /// lower rank or an empty dictionary hides it.
    /// </summary>
    void UpdateRedPoint()
    {
        bool show = false;
        FamilyMember member = GameData_Family.Instance.GetSelfFamilyMember();
        if (member.Position >= FamilyPosition.ViceChief)
        {
            if (GameData_Family.Instance.GetFamilyApplyDict().Count > 0)
            {
                show = true;
            }
        }

        if (show)
            redPoint_ApplyList.Show();
        else
            redPoint_ApplyList.Hide();
    }

    void ClearAllSlot()
    {
        for (int i = 0; i < slotList.Count; i++)
        {
            Destroy(slotList[i].gameObject);
        }
        
        slotList.Clear();
    }

    #region 按钮

    public void OnApplyListButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        FamilyMember member = GameData_Family.Instance.GetSelfFamilyMember();
        // The local rank check stops the request before the sub-frame opens.
        if (member.Position < FamilyPosition.ViceChief)
        {
            Prompt.Instance.ShowMessage("没有权限");
            return;
        }
        
        familyApplyFrame.Show();
    }

    public void OnLatelyButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        latelyFrame.Show();
    }

    public void OnRecruitButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        FamilyMember member = GameData_Family.Instance.GetSelfFamilyMember();
        if (member.Position < FamilyPosition.ViceChief)
        {
            Prompt.Instance.ShowMessage("没有权限");
            return;
        }
        
        recruitFrame.Show();
    }

    #endregion

    #region 事件 回调


    void EventCall_MemberJoin(EventData eventData)
    {
        UpdateUI();
    }

    void EventCall_MemberLeave(EventData eventData)
    {
        UpdateUI();
    }
    /// <summary>
    /// Applications change only the red point, not the member rows.
    /// </summary>
    void EventCall_AddApply(EventData eventData)
    {
        UpdateRedPoint();
    }

    void EventCall_RemoveApply(EventData eventData)
    {
        UpdateRedPoint();
    }

    /// <summary>
    /// A position change alters the row labels and whether this player may see the apply red point,
    /// so both are refreshed.
    /// </summary>
    void EventCall_UpPosition(EventData eventData)
    {
        UpdateUI();
        UpdateRedPoint();
    }
    void EventCall_DownPosition(EventData eventData)
    {
        UpdateUI();
        UpdateRedPoint();
    }
    void EventCall_UpdateFamilyMember(EventData eventData)
    {
        UpdateUI();
    }
    #endregion
    
}
