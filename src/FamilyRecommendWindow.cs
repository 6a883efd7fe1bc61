/*
 * Lists recommended families and lets the player apply to one or open the create dialog. On enable
 * it registers the list and apply handlers, subscribes to the accepted-application event and
 * requests the list. Each response rebuilds the slots from GameData_Family. When the player is
 * accepted into a family, the window closes.
 */
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;
using System.Collections.Generic;
using UnityEngine;

public class FamilyRecommendWindow : WindowBase
{
    public FamilySlot slotPrefab;
    public RectTransform container;

    public FRW_CreateFrame createFrame;

    private List<FamilySlot> slotList = new List<FamilySlot>();

    private void OnEnable()
    {
        CmdEvent.Add(Command.Family_GetRecommendList, CmdCall_GetRecommendList);
        CmdEvent.Add(Command.Family_Apply, CmdCall_Apply);

        // A server event rather than a command response: it arrives when an application is
        // accepted, and the window then closes.
        Event.Add(EventCode.Family_AcceptApply, EventCall_Join);

        // 发送请求
        Cmd_Family.GetRecommendList();
    }

    private void OnDisable()
    {
        CmdEvent.Remove(Command.Family_GetRecommendList, CmdCall_GetRecommendList);
        CmdEvent.Remove(Command.Family_Apply, CmdCall_Apply);

        Event.Remove(EventCode.Family_AcceptApply, EventCall_Join);

        // 清空slot
        ClearAllSlot();
    }

    /// <summary>
    /// UI刷新
    /// </summary>
    private void UpdateUI()
    {
        // 清空slot
        ClearAllSlot();

        // 生成新的slot
        List<Family> recommendFamilyList = GameData_Family.Instance.GetRecommendFamilyList();
        for (int i = 0; i < recommendFamilyList.Count; i++)
        {
            FamilySlot slot = Instantiate(slotPrefab, container).GetComponent<FamilySlot>();
            slot.Init(recommendFamilyList[i]);

            slotList.Add(slot);
        }
        // Each row is 60 high plus 12 padding, e.g. 5 families give 60 * 5 + 12 = 312.
        container.sizeDelta = new Vector2(0, 60 * recommendFamilyList.Count + 12);
    }

    /// <summary>
    /// 清空所有slot
    /// </summary>
    private void ClearAllSlot()
    {
        for (int i = 0; i < slotList.Count; i++)
        {
            Destroy(slotList[i].gameObject);
        }
        slotList.Clear();
    }

    /// <summary>
    /// 点击关闭按钮
    /// </summary>
    public void OnCloseButton()
    {
        // 音效
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }

    /// <summary>
    /// 点击创建按钮
    /// </summary>
    public void OnCreateButton()
    {
        // 音效
        AudioMgr.Instance.PlaySE(SE.Button);

        // 检查是否在家族内
        if (GameData_Family.Instance.GetFamily() != null)
        {
            // A player already in a family is stopped before the level check.
            Prompt.Instance.ShowMessage("你已经在家族中了，不能创建家族");
            return;
        }

        // 检查等级是否满足家族等级需求
        if (GameData_Player.Instance.Player.Lv < 20)
        {
            // The required level 20 is written into both the comparison and the message, so both
            // must change together.
            Prompt.Instance.ShowMessage("创建家族需要玩家等级达到<color=#0f0>" + 20 + "</color>级");
            return;
        }

        // The create dialog runs its own name, tag and gem checks before sending.
        createFrame.Show();
    }

    /// <summary>
    /// 点击刷新按钮
    /// </summary>
    public void OnUpdateButton()
    {
        // 音效
        AudioMgr.Instance.PlaySE(SE.Button);
    }

    /// <summary>
    /// 点击搜索按钮
    /// </summary>
    public void OnQueryButton()
    {
        // 音效
        AudioMgr.Instance.PlaySE(SE.Button);
    }

    #region 命令回调
    /// <summary>
    /// 请求家族推荐列表命令回调
    /// </summary>
    private void CmdCall_GetRecommendList(OperationResponse operationResponse)
    {
        // On failure the old slots stay.
        if (operationResponse.ReturnCode == (short)ReturnCode.Success)
        {
            UpdateUI();
        }
    }

    /// <summary>
    /// 申请命令回调
    /// </summary>
    /// <param name="operationResponse">Operation response.</param>
    private void CmdCall_Apply(OperationResponse operationResponse)
    {
        // The list is rebuilt on every apply response, before the return code is checked.
        UpdateUI();

        ReturnCode returnCode = (ReturnCode)operationResponse.ReturnCode;
        switch (returnCode)
        {
            case ReturnCode.Success:
                Prompt.Instance.ShowMessage("申请成功");
                break;
            case ReturnCode.FamilyAlreadyExistApplyInfo:
                Prompt.Instance.ShowMessage("已经在对方的申请列表中了");
                break;
            case ReturnCode.FamilyIllegal:
                // A missing family triggers a fresh list request, and its response rebuilds the
                // slots through CmdCall_GetRecommendList.
                Cmd_Family.GetRecommendList();
                Prompt.Instance.ShowMessage("该家族已不存在，请重试");
                break;
            default:
                Prompt.Instance.ShowReturnCode(returnCode);
                break;
        }
    }
    #endregion

    #region 事件回调
    /// <summary>
    /// 加入事件回调
    /// </summary>
    /// <param name="eventData">Event data.</param>
    private void EventCall_Join(EventData eventData)
    {
        // 音效
        AudioMgr.Instance.PlaySE(SE.Close);
        // Closing also runs OnDisable, which removes the handlers and clears the slots.
        Hide();
    }
    #endregion
}
