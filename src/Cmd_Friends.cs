/*
 * Builds and sends friend requests to the server. Each public method empties one shared parameter
 * dictionary, records a command code in it through CmdTools.AddCommand, adds any arguments with
 * CmdTools.AddParameters, and then hands it, with the Friends head, to
 * PhotonEngine.Instance.SendRequest. No method returns anything. Apart from that dictionary the
 * class keeps no state between calls, so the methods can be called in any order.
 */
using System.Collections.Generic;
using Module_Lib;

/// <summary>
/// 好友系统
/// </summary>
public static class Cmd_Friends 
{
    /// <summary>
    /// One byte-keyed dictionary is reused by every method here, and its contents are meaningful
    /// only between a method's Clear call and its SendRequest call.
    /// </summary>
    static Dictionary<byte, object> data = new Dictionary<byte, object>();

    /// <summary>
    /// Every request from this class goes out under this head, and the Command value added to the
    /// dictionary picks the action within it.
    /// </summary>
    const CommandHead Head = CommandHead.Friends;

    /// <summary>
    /// 获取好友列表
    /// </summary>
    public static void GetFriendsList()
    {
        // Clearing first drops the command and any ID or Text entry left from the previous
        // request, so a list request never carries a stale target ID.
        data.Clear();
        CmdTools.AddCommand(data, Command.Friends_GetFriendsList);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 获取申请列表
    /// </summary>
    public static void GetApplyList()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Friends_GetApplyList);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 获取黑名单列表
    /// </summary>
    public static void GetBlacklistList()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Friends_GetBlackList);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 查询玩家数据
    /// </summary>
    public static void Query(long playerId)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Friends_Query);
        // The queried player's ID goes under ParameterCode.ID, the same key that the apply,
        // remove, accept, refuse and blacklist requests use for their target.
        CmdTools.AddParameters(data, ParameterCode.ID, playerId);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 添加好友
    /// </summary>
    public static void ApplyFriends(long targetId)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Friends_Apply);
        CmdTools.AddParameters(data, ParameterCode.ID, targetId);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 移除好友
    /// </summary>
    public static void RemoveFriends(long targetId)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Friends_RemoveFriends);
        CmdTools.AddParameters(data, ParameterCode.ID, targetId);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 接受申请
    /// </summary>
    public static void AcceptApply(long targetId)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Friends_Accept);
        CmdTools.AddParameters(data, ParameterCode.ID, targetId);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 拒绝申请
    /// </summary>
    public static void RefuseApply(long targetId)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Friends_Refuse);
        CmdTools.AddParameters(data, ParameterCode.ID, targetId);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 添加黑名单
    /// </summary>
    public static void AddBlacklist(long targetId)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Friends_AddBlacklist);
        CmdTools.AddParameters(data, ParameterCode.ID, targetId);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 移除黑名单
    /// </summary>
    public static void RemoveBlacklist(long targetId)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Friends_RemoveBlacklist);
        CmdTools.AddParameters(data, ParameterCode.ID, targetId);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 更新玩家数据
    /// </summary>
    public static void Update()
    {
        // Like the three list requests, this one leaves nothing in the dictionary but the command
        // code.
        data.Clear();
        CmdTools.AddCommand(data, Command.Friends_Update);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 发起好友聊天
    /// </summary>
    public static void FriendsChat(long targetId, string content)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Friends_Chat);
        // Chat is the only request here with two parameters: the target goes under
        // ParameterCode.ID and the message under ParameterCode.Text. For example, target 1001 with
        // content "hi" gives entries for the command, ID=1001 and Text="hi".
        CmdTools.AddParameters(data, ParameterCode.ID, targetId);
        CmdTools.AddParameters(data, ParameterCode.Text, content);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 获取好友聊天对话列表
    /// </summary>
    public static void GetFriendsDialogue()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Friends_GetDialogue);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 阅读好友对话
    /// </summary>
    public static void ReadFriendsDialogue(long targetId)
    {
        data.Clear();
        // Reading, creating and removing a dialogue all pass the targetId under ParameterCode.ID,
        // and only the command code tells them apart.
        CmdTools.AddCommand(data, Command.Friends_ReadDialogue);
        CmdTools.AddParameters(data, ParameterCode.ID, targetId);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 创建好友对话
    /// </summary>
    public static void CreateFriendsDialogue(long targetId)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Friends_CreateDialogue);
        CmdTools.AddParameters(data, ParameterCode.ID, targetId);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 删除好友对话
    /// </summary>
    public static void RemoveFriendsDialogue(long targetId)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Friends_RemoveDialogue);
        CmdTools.AddParameters(data, ParameterCode.ID, targetId);
        PhotonEngine.Instance.SendRequest(Head, data);
    }
}
