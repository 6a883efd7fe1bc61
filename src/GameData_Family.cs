/*
 * Keeps the client's copy of the player's family: the family itself with its members and recent
 * activity, the player's own family data, pending applications, recommended families, ids of
 * families applied to, and family chat. Init wires command replies, which load or replace this
 * state on success, and server-pushed events, which patch the held family in place. Most event
 * handlers read and write family directly, so a data, create or join path must have loaded a
 * family first. Leaving, being expelled or dissolution clears the family-bound state and the
 * player's link, while ClearData resets everything.
 */
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏数据_家族
/// </summary>
public class GameData_Family : GameDataBase
{
    private static GameData_Family _instance;

    /// <summary>
    /// Null while the player has no family. It is set by the data, create and join paths and reset
    /// by leave, expel, dissolution and ClearData.
    /// </summary>
    private Family family;
    private FamilyPlayerWholeData familyPlayerWholeData;
    /// <summary>
    /// Keyed by the applicant's TargetId, so the add-apply and remove-apply events can find entries
    /// directly.
    /// </summary>
    private Dictionary<long, FamilyApply> familyApplyDict = new Dictionary<long, FamilyApply>();
    private List<Family> recommendFamilyList = new List<Family>();
    /// <summary>
    /// Ids of families this player has applied to, kept in a set so each id is held at most once.
    /// </summary>
    private HashSet<long> applyFamilyIdList = new HashSet<long>();
    private List<FamilyChat> familyChatList = new List<FamilyChat>();

    public GameData_Family() { }

    /// <summary>
    /// Created on first access. Handlers are attached only when Init is called on it.
    /// </summary>
    public static GameData_Family Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameData_Family();
            }
            return _instance;
        }
    }

    #region 基本方法

    public override void Init()
    {
        // 清空数据事件
        GameEvent.Add(GameEventCode.ClearGameData, ClearData);

        // 事件
        CmdEvent.Add(Command.GetData_Family, CmdCall_GetData);
        CmdEvent.Add(Command.GetPlayerWholeData_Family, CmdCall_GetPlayerWholeData);
        CmdEvent.Add(Command.GetMemberList_Family, CmdCall_GetMemberList);
        CmdEvent.Add(Command.Create_Family, CmdCall_Create);
        CmdEvent.Add(Command.Sign_Family, CmdCall_Sign);
        CmdEvent.Add(Command.GetApplyList_Family, CmdCall_GetApplyList);
        CmdEvent.Add(Command.GetRecommendList_Family, CmdCall_GetRecommendList);
        CmdEvent.Add(Command.Apply_Family, CmdCall_Apply);
        CmdEvent.Add(Command.Leave_Family, CmdCall_Leave);
        CmdEvent.Add(Command.GetFamilyCache_Family, CmdCall_GetFamilyCache);

        // 服务器主动推送事件
        Event.Add(EventCode.Family_AddExp, EventCall_AddExp);
        Event.Add(EventCode.Dissolution, EventCall_Dissolution);
        Event.Add(EventCode.SetNotice, EventCall_SetNotice);
        Event.Add(EventCode.MemberJoin, EventCall_MemberJoin);
        Event.Add(EventCode.MemberLeave, EventCall_MemberLeave);
        Event.Add(EventCode.AddApply, EventCall_AddApply);
        Event.Add(EventCode.RemoveApply, EventCall_RemoveApply);
        Event.Add(EventCode.Join, EventCall_Join);
        Event.Add(EventCode.Expel, EventCall_Expel);
        Event.Add(EventCode.UpPosition, EventCall_UpPosition);
        Event.Add(EventCode.DownPosition, EventCall_DownPosition);
        Event.Add(EventCode.UpdateFamilyMember, EventCall_UpdateFamilyMember);
        Event.Add(EventCode.AddLately, EventCall_AddLately);
        Event.Add(EventCode.SetRecruitTime, EventCall_SetRecruitTime);
        Event.Add(EventCode.SetName, EventCall_SetName);
        Event.Add(EventCode.SetTag, EventCall_SetTag);
        Event.Add(EventCode.Family_Chat, EventCall_Family_Chat);
    }

    public Family GetFamily()
    {
        return family;
    }

    /// <summary>
    /// 获取本人对应的家族成员
    /// </summary>
    public FamilyMember GetSelfFamilyMember()
    {
        // Looks up the member by the current player's id. Returns null when no family is held, and
        // otherwise whatever GetFamilyMember gives for that id.
        if (family != null)
        {
            return family.GetFamilyMember(GameData_Player.Instance.Player.Id);
        }
        return null;
    }

    public FamilyPlayerWholeData GetFamilyPlayerWholeData()
    {
        return this.familyPlayerWholeData;
    }

    /// <summary>
    /// These getters hand out the live collections, not copies, so callers see later changes. A
    /// reply that replaces a collection leaves earlier callers holding the old one.
    /// </summary>
    public Dictionary<long, FamilyApply> GetFamilyApplyDict()
    {
        return this.familyApplyDict;
    }

    public List<Family> GetRecommendFamilyList()
    {
        return this.recommendFamilyList;
    }

    public HashSet<long> GetApplyFamilyIdList()
    {
        return this.applyFamilyIdList;
    }

    /// <summary>
    /// 玩家退出家族时执行的方法
    /// 把清空数据分成俩个方法便于操作
    /// </summary>
    private void PlayerLeaveFamily()
    {
        // Unlike ClearData, this keeps the player's own family data, the recommendations and the
        // applied ids. It also clears the family on the player object, so both sides agree the
        // player has no family.
        GameData_Player.Instance.Player.ClearFamily();
        this.family = null;
        this.familyApplyDict.Clear();

        // 家族聊天清掉
        ClearFamilyChat();
    }

    public List<FamilyChat> GetFamilyChatList()
    {
        return this.familyChatList;
    }

    private void ClearFamilyChat()
    {
        this.familyChatList.Clear();
    }

    /// <summary>
    /// 返回获取信息
    /// </summary>
    /// <param name="operationResponse"></param>
    private void CmdCall_GetData(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (byte)ReturnCode.Successful)
        {
            this.family = CmdTools.GetParameters<Family>(operationResponse.Parameters, ParameterCode.Main);
            // Members are not part of this reply. They arrive through the member-list reply, which
            // fills this same family object.
            this.family.InitLately();
        }
    }

    /// <summary>
    /// 返回获取玩家数据
    /// </summary>
    /// <param name="operationResponse"></param>
    private void CmdCall_GetPlayerWholeData(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (byte)ReturnCode.Successful)
        {
            this.familyPlayerWholeData = CmdTools.GetParameters<FamilyPlayerWholeData>(operationResponse.Parameters, ParameterCode.Main, true);
        } 
    }

    /// <summary>
    /// 返回获取成员列表
    /// </summary>
    /// <param name="operationResponse"></param>
    private void CmdCall_GetMemberList(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (byte)ReturnCode.Successful)
        {
            List<FamilyMember> list = CmdTools.GetParameters<List<FamilyMember>>(operationResponse.Parameters, ParameterCode.List, true);
            // Fills the family loaded earlier, so a successful data or create reply must come
            // before this one.
            family.InitFamilyMember(list);
        }
    }

    /// <summary>
    /// 返回创建家族
    /// </summary>
    /// <param name="operationResponse"></param>
    private void CmdCall_Create(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (byte)ReturnCode.Successful)
        {
            // A create reply carries both the new family and its member list. The family is built
            // in one step and then linked to the player.
            this.family = CmdTools.GetParameters<Family>(operationResponse.Parameters, ParameterCode.Main);
            this.family.InitLately();
            List<FamilyMember> list = CmdTools.GetParameters<List<FamilyMember>>(operationResponse.Parameters, ParameterCode.List, true);
            family.InitFamilyMember(list);
            GameData_Player.Instance.Player.SetFamily(family);
        }
    }

    /// <summary>
    /// 返回签到
    /// </summary>
    /// <param name="operationResponse"></param>
    private void CmdCall_Sign(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (byte)ReturnCode.Successful)
        {
            DateTime signTime = CmdTools.GetParameters<DateTime>(operationResponse.Parameters, ParameterCode.Time);
            // Only the sign time changes, and familyPlayerWholeData must already be loaded.
            this.familyPlayerWholeData.LastSignTime = signTime;
        }
    }

    /// <summary>
    /// 返回获取申请列表
    /// </summary>
    /// <param name="operationResponse"></param>
    private void CmdCall_GetApplyList(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (byte)ReturnCode.Successful)
        {
            // Replaces the whole dictionary, dropping any entries added earlier by apply events.
            this.familyApplyDict = CmdTools.GetParameters<Dictionary<long, FamilyApply>>(operationResponse.Parameters, ParameterCode.Dict, true);
        }
    }

    /// <summary>
    /// 返回获取推荐家族列表
    /// </summary>
    /// <param name="operationResponse"></param>
    private void CmdCall_GetRecommendList(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (byte)ReturnCode.Successful)
        {
            this.recommendFamilyList = CmdTools.GetParameters<List<Family>>(operationResponse.Parameters, ParameterCode.List, true);
        }
    }

    /// <summary>
    /// 返回申请
    /// </summary>
    /// <param name="operationResponse"></param>
    private void CmdCall_Apply(OperationResponse operationResponse)
    {
        switch (operationResponse.ReturnCode)
        {
            // Both a success and a full-family reply record the id, so the family counts as
            // applied to in either case.
            case (byte)ReturnCode.Successful:
            case (byte)ReturnCode.Family_Full:
                
                long familyId = CmdTools.GetParameters<long>(operationResponse.Parameters, ParameterCode.Id);
                // Repeated replies for the same family leave a single entry.
                if (!this.applyFamilyIdList.Contains(familyId))
                {
                    this.applyFamilyIdList.Add(familyId);
                }

                break;
        }
    }

    /// <summary>
    /// 返回离开家族
    /// </summary>
    /// <param name="operationResponse"></param>
    private void CmdCall_Leave(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (byte)ReturnCode.Successful)
        {
            // A confirmed leave clears the same state as being expelled or a dissolution.
            PlayerLeaveFamily();
        }
    }

    /// <summary>
    /// 返回获取家族聊天缓存
    /// </summary>
    /// <param name="operationResponse"></param>
    private void CmdCall_GetFamilyCache(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (byte)ReturnCode.Successful)
        {
            // Replaces the chat list with the server's cache, which the chat event then extends.
            this.familyChatList = CmdTools.GetParameters<List<FamilyChat>>(operationResponse.Parameters, ParameterCode.List, true);
        }
    }

    /// <summary>
    /// 玩家加入了家族
    /// </summary>
    /// <param name="eventData"></param>
    private void EventCall_Join(EventData eventData)
    {
        // Joining ends any pending applications, so the applied ids are dropped before the new
        // family is loaded.
        this.applyFamilyIdList.Clear();
        this.family = CmdTools.GetParameters<Family>(eventData.Parameters, ParameterCode.Main, true);
        // Same order as creation: family, recent activity, members, then the link to the player.
        this.family.InitLately();

        List<FamilyMember> list = CmdTools.GetParameters<List<FamilyMember>>(eventData.Parameters, ParameterCode.List, true);
        family.InitFamilyMember(list);

        GameData_Player.Instance.Player.SetFamily(family);

        Prompt.Instance.ShowMessage("欢迎你加入 <color=#0f0>" + family.Name + "</color> 家族");

        // The join event carries no chat, so the family chat cache is requested right after.
        Cmd_Family.GetFamilyCache();
    }

    /// <summary>
    /// 玩家被踢出家族
    /// </summary>
    /// <param name="eventData"></param>
    private void EventCall_Expel(EventData eventData)
    {
        PlayerLeaveFamily();
    }

    /// <summary>
    /// 修改了经验
    /// </summary>
    /// <param name="eventData"></param>
    private void EventCall_AddExp(EventData eventData)
    {
        long exp = CmdTools.GetParameters<long>(eventData.Parameters, ParameterCode.Exp);
        // The event carries a delta that is added to the current experience. For example, 100 held
        // plus 20 gives 120.
        family.Exp += exp;
    }

    /// <summary>
    /// 家族解散
    /// </summary>
    /// <param name="eventData"></param>
    private void EventCall_Dissolution(EventData eventData)
    {
        PlayerLeaveFamily();
        Prompt.Instance.ShowMessage("你的家族已经解散了");
    }

    /// <summary>
    /// 修改公告
    /// </summary>
    /// <param name="eventData"></param>
    private void EventCall_SetNotice(EventData eventData)
    {
        string notice = CmdTools.GetParameters<string>(eventData.Parameters, ParameterCode.Content);
        family.Notice = notice;
    }

    /// <summary>
    /// 成员加入
    /// </summary>
    /// <param name="eventData"></param>
    private void EventCall_MemberJoin(EventData eventData)
    {
        FamilyMember member = CmdTools.GetParameters<FamilyMember>(eventData.Parameters, ParameterCode.Main);
        family.AddFamilyMember(member);

        // The prompt shows only to members at Vice or higher, as positions are compared by value.
        // It needs the player's own member entry to be in the family.
        if (GetSelfFamilyMember().Position >= FamilyPosition.Vice)
        {
            Prompt.Instance.ShowMessage("<color=#0f0>" + member.Name + "</color> 加入了家族");
        }
    }

    /// <summary>
    /// 成员离开
    /// </summary>
    /// <param name="eventData"></param>
    private void EventCall_MemberLeave(EventData eventData)
    {
        long memberId = CmdTools.GetParameters<long>(eventData.Parameters, ParameterCode.Id);
        // The member is read before removal, so its name is still available for the prompt.
        FamilyMember member = family.GetFamilyMember(memberId);

        family.RemoveFamilyMember(memberId);

        if (GetSelfFamilyMember().Position >= FamilyPosition.Vice)
        {
            Prompt.Instance.ShowMessage("<color=#0f0>" + member.Name + "</color> 离开了家族");
        }
    }

    /// <summary>
    /// 增加申请
    /// </summary>
    /// <param name="eventData"></param>
    private void EventCall_AddApply(EventData eventData)
    {
        FamilyApply apply = CmdTools.GetParameters<FamilyApply>(eventData.Parameters, ParameterCode.Main);
        // Dictionary.Add throws if an entry for that TargetId is already held. RemoveApply below
        // does nothing for an absent id.
        familyApplyDict.Add(apply.TargetId, apply);
    }

    /// <summary>
    /// 移除申请
    /// </summary>
    /// <param name="eventData"></param>
    private void EventCall_RemoveApply(EventData eventData)
    {
        long targetId = CmdTools.GetParameters<long>(eventData.Parameters, ParameterCode.Id);
        familyApplyDict.Remove(targetId);
    }

    /// <summary>
    /// 提高职位
    /// </summary>
    /// <param name="eventData"></param>
    private void EventCall_UpPosition(EventData eventData)
    {
        long memberId = CmdTools.GetParameters<long>(eventData.Parameters, ParameterCode.Id);
        FamilyMember member = family.GetFamilyMember(memberId);
        // Moves the member one step along the FamilyPosition values. Since Vice and above count as
        // higher, adding one is a promotion.
        member.Position += 1;
    }

    /// <summary>
    /// 降低职位
    /// </summary>
    /// <param name="eventData"></param>
    private void EventCall_DownPosition(EventData eventData)
    {
        long memberId = CmdTools.GetParameters<long>(eventData.Parameters, ParameterCode.Id);
        FamilyMember member = family.GetFamilyMember(memberId);
        // One step down the same order.
        member.Position -= 1;
    }

    /// <summary>
    /// 更新家族成员
    /// </summary>
    /// <param name="eventData"></param>
    private void EventCall_UpdateFamilyMember(EventData eventData)
    {
        FamilyMember member = CmdTools.GetParameters<FamilyMember>(eventData.Parameters, ParameterCode.Main);

        family.UpdateFamilyMember(member);
    }
    /// <summary>
    /// 增加最近动态
    /// </summary>
    /// <param name="eventData"></param>
    private void EventCall_AddLately(EventData eventData)
    {
        FamilyLately lately = CmdTools.GetParameters<FamilyLately>(eventData.Parameters, ParameterCode.Main);

        family.AddLately(lately);
    }

    /// <summary>
    /// 修改招募时间
    /// </summary>
    /// <param name="eventData"></param>
    private void EventCall_SetRecruitTime(EventData eventData)
    {
        DateTime time = CmdTools.GetParameters<DateTime>(eventData.Parameters, ParameterCode.Time);

        family.RecruitTime = time;
    }

    /// <summary>
    /// 修改名字
    /// </summary>
    /// <param name="eventData"></param>
    private void EventCall_SetName(EventData eventData)
    {
        string name = CmdTools.GetParameters<string>(eventData.Parameters, ParameterCode.Content);

        family.Name = name;
        // The player object keeps its own family name, so it is updated here too.
        GameData_Player.Instance.Player.FamilyName = name;
    }

    /// <summary>
    /// 修改标签
    /// </summary>
    /// <param name="eventData"></param>
    private void EventCall_SetTag(EventData eventData)
    {
        string tag = CmdTools.GetParameters<string>(eventData.Parameters, ParameterCode.Content);

        family.Tag = tag;
    }

    /// <summary>
    /// 聊天
    /// </summary>
    /// <param name="eventData"></param>
    private void EventCall_Family_Chat(EventData eventData)
    {
        FamilyChat chat = CmdTools.GetParameters<FamilyChat>(eventData.Parameters, ParameterCode.Main);
        // New chats are appended at the end, and trimming removes from index 0.
        familyChatList.Add(chat);

        // 控制数据数量小于 50 条
        if (familyChatList.Count > 50)
        {
            // With 50 held, a 51st chat makes Count 51, and the entry at index 0 is dropped to
            // bring it back to 50. Only one entry is removed per chat, so a longer list taken from
            // the cache does not shrink here.
            familyChatList.RemoveAt(0);
        }
    }

    protected override void ClearData(object data)
    {
        // Full reset on the clear event. Besides the family-bound state, it drops the player's own
        // family data, the recommendations and the applied ids, and it does not touch the player
        // object.
        this.family = null;
        this.familyPlayerWholeData = null;
        this.familyApplyDict.Clear();
        this.recommendFamilyList.Clear();
        this.applyFamilyIdList.Clear();
        this.familyChatList.Clear();
    }


    #endregion
}
