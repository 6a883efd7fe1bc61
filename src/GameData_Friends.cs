/*
 * Keeps the client's copy of the player's social state: friends, incoming applications, blacklist
 * entries and open chat dialogues, each keyed by the other player's id, plus a summary container
 * that carries counts. Init registers two kinds of handler. Command handlers (CmdCall_*) act only
 * when ReturnCode is Success, and either replace a whole dictionary or add or remove one entry.
 * Broadcast handlers (EventCall_*) apply pushed changes with no return-code check. The three list
 * getters hand out copies, but the chat getter returns the live dictionary; the container must be
 * loaded by the friends-list response before any count update, and the ClearGameData event empties
 * everything.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;

/// <summary>
/// 好友数据
/// </summary>
public class GameData_Friends : GameDataBase
{
	/// <summary>
	/// 单例
	/// </summary>
	private static GameData_Friends _instance;

	/// <summary>
	/// 容器
	/// </summary>
	private FriendsContainer container;
	/// <summary>
	/// 数据列表
	/// </summary>
	private Dictionary<long, Friends> friendsDict = new Dictionary<long, Friends>();
	/// <summary>
	/// 好友申请列表
	/// </summary>
	private Dictionary<long, FriendsApply> friendsApplyDict = new Dictionary<long, FriendsApply>();
	/// <summary>
	/// 黑名单列表
	/// </summary>
	private Dictionary<long, FriendsBlacklist> friendsBlacklistDict = new Dictionary<long, FriendsBlacklist>();
	/// <summary>
	/// 聊天列表
	/// </summary>
	private Dictionary<long, FriendsDialogue> friendsChatDict = new Dictionary<long, FriendsDialogue>();


	#region 属性
	/// <summary>
	/// 单例
	/// </summary>
	public static GameData_Friends Instance
	{
		// The instance is created lazily on first access, but the getter never calls Init, so no
		// handler is registered until Init is called separately.
		get
		{
			if (_instance == null)
			{
				_instance = new GameData_Friends();
			}
			return _instance;
		}
	}
	#endregion

	#region 方法
	/// <summary>
	/// 初始化
	/// </summary>
	public override void Init()
	{
		// Tying ClearData to the global ClearGameData event resets all four dictionaries and the
		// container together.
		GameEvent.Add(GameEventCode.ClearGameData, ClearData);

		#region 请求事件
		// Each handler here receives the server's reply to a request this client sent, and changes
		// state only when the reply reports success.
		CmdEvent.Add(Command.GameData_Friends_GetFriendsList, CmdCall_GetFriendsList);
		CmdEvent.Add(Command.GameData_Friends_GetApplyList, CmdCall_GetApplyList);
		CmdEvent.Add(Command.GameData_Friends_GetBlacklistList, CmdCall_GetBlacklistList);

		CmdEvent.Add(Command.GameData_Friends_AddBlacklist, CmdCall_AddBlacklist);
		CmdEvent.Add(Command.GameData_Friends_RemoveBlacklist, CmdCall_RemoveBlacklist);
		CmdEvent.Add(Command.GameData_Friends_Update, CmdCall_Update);

		CmdEvent.Add(Command.GameData_Friends_RemoveFriendsDialogue, CmdCall_RemoveFriendsDialogue);
		#endregion
		#region 广播事件
		// Handlers for server-pushed events apply their data without any return-code check.
		Event.Add(EventCode.GameData_Friends_AddApply, EventCall_AddApply);
		Event.Add(EventCode.GameData_Friends_RemoveApply, EventCall_RemoveApply);

		Event.Add(EventCode.GameData_Friends_AddFriends, EventCall_AddFriends);
		Event.Add(EventCode.GameData_Friends_RemoveFriends, EventCall_RemoveFriends);

		Event.Add(EventCode.GameData_Friends_Online, EventCall_Online);
		Event.Add(EventCode.GameData_Friends_Offline, EventCall_Offline);

		Event.Add(EventCode.GameData_Friends_GetFriendsDialogue, EventCall_GetFriendsDialogue);
		Event.Add(EventCode.GameData_Friends_CreateFriendsDialogue, EventCall_CreateFriendsDialogue);

		Event.Add(EventCode.GameData_Friends_FriendsChat, EventCall_FriendsChat);
		#endregion
	}


	#region 数据方法
	/// <summary>
	/// 获得好友容器信息
	/// </summary>
	public FriendsContainer GetFriendsContainer()
	{
		return container;
	}

	/// <summary>
	/// 获得指定好友
	/// </summary>
	/// <param name="playerId">角色Id</param>
	/// <returns></returns>
	public Friends GetFriends(long playerId)
	{
		// Returns null when the id is not a friend, so callers must null-check the result.
		if (friendsDict.ContainsKey(playerId))
		{
			return friendsDict[playerId];
		}
		return null;
	}
	/// <summary>
	/// 获得好友列表
	/// </summary>
	public List<Friends> GetFriendsList()
	{ //拷贝列表
		// Builds a new list from the dictionary values, so callers can add to or reorder it
		// without changing friendsDict; the Friends objects themselves are the same ones stored
		// here.
		List<Friends> newList = new List<Friends>();
		foreach (var o in friendsDict)
		{
			newList.Add(o.Value);
		}
		return newList;
	}
	/// <summary>
	/// 获得申请列表
	/// </summary>
	public List<FriendsApply> GetFriendsApplyList()
	{ //拷贝列表
		List<FriendsApply> newList = new List<FriendsApply>();
		foreach (var o in friendsApplyDict)
		{
			newList.Add(o.Value);
		}
		return newList;
	}
	/// <summary>
	/// 获得黑名单列表
	/// </summary>
	public List<FriendsBlacklist> GetFriendsBlacklistList()
	{ //拷贝列表
		List<FriendsBlacklist> newList = new List<FriendsBlacklist>();
		foreach (var o in friendsBlacklistDict)
		{
			newList.Add(o.Value);
		}
		return newList;
	}

	/// <summary>
	/// 获得好友黑名单
	/// </summary>
	/// <param name="targetId">角色Id</param>
	/// <returns></returns>
	public FriendsBlacklist GetFriendsBlacklist(long targetId)
	{
		if (friendsBlacklistDict.ContainsKey(targetId))
		{
			return friendsBlacklistDict[targetId];
		}
		return null;
	}

	/// <summary>
	/// 获得聊天列表容器
	/// </summary>
	public Dictionary<long, FriendsDialogue> GetFriendsDialogueDict()
	{
		// Unlike the list getters, this returns the live dictionary, so any change a caller makes
		// alters this object's chat state directly.
		return friendsChatDict;
	}
	/// <summary>
	/// 获得好友聊天
	/// </summary>
	/// <param name="targetId"></param>
	/// <returns></returns>
	public FriendsDialogue GetFriendsDialogue(long targetId)
	{
		if (friendsChatDict.ContainsKey(targetId))
		{
			return friendsChatDict[targetId];
		}
		return null;
	}
	#endregion

	#region 指令事件
	/// <summary>
	/// 获得好友列表
	/// </summary>
	/// <param name="operationResponse"></param>
	private void CmdCall_GetFriendsList(OperationResponse operationResponse)
	{
		// On success, container and friendsDict are replaced wholesale from the Data and DataList
		// parameters; on failure both keep their previous values, and container stays null if it
		// was never loaded.
		if (operationResponse.ReturnCode == (short)ReturnCode.Success)
		{
			container = CmdTools.GetParameters<FriendsContainer>(operationResponse.Parameters, ParameterCode.Data);
			friendsDict = CmdTools.GetParameters<Dictionary<long, Friends>>(operationResponse.Parameters, ParameterCode.DataList, true);
		}
	}
	/// <summary>
	/// 获得申请列表
	/// </summary>
	/// <param name="operationResponse"></param>
	private void CmdCall_GetApplyList(OperationResponse operationResponse)
	{
		if (operationResponse.ReturnCode == (short)ReturnCode.Success)
		{
			friendsApplyDict = CmdTools.GetParameters<Dictionary<long, FriendsApply>>(operationResponse.Parameters, ParameterCode.DataList, true);
		}
	}
	/// <summary>
	/// 获得黑名列表
	/// </summary>
	/// <param name="operationResponse"></param>
	private void CmdCall_GetBlacklistList(OperationResponse operationResponse)
	{
		if (operationResponse.ReturnCode == (short)ReturnCode.Success)
		{
			friendsBlacklistDict = CmdTools.GetParameters<Dictionary<long, FriendsBlacklist>>(operationResponse.Parameters, ParameterCode.DataList, true);
		}
	}

	/// <summary>
	/// 添加黑名单
	/// </summary>
	/// <param name="operationResponse"></param>
	private void CmdCall_AddBlacklist(OperationResponse operationResponse)
	{
		if (operationResponse.ReturnCode == (short)ReturnCode.Success)
		{  //请求成功
			FriendsBlacklist friendsBlacklist = CmdTools.GetParameters<FriendsBlacklist>(operationResponse.Parameters, ParameterCode.Data);
			// Dictionary.Add throws if this TargetId is already blacklisted, and the count update
			// below is then skipped.
			friendsBlacklistDict.Add(friendsBlacklist.TargetId, friendsBlacklist);

			// container must already be set by CmdCall_GetFriendsList; the blacklist count follows
			// the dictionary, with +1 here and -1 on removal.
			container.AddBlacklistCount(1);
		}
	}
	/// <summary>
	/// 移除黑名单
	/// </summary>
	/// <param name="operationResponse"></param>
	private void CmdCall_RemoveBlacklist(OperationResponse operationResponse)
	{
		if (operationResponse.ReturnCode == (short)ReturnCode.Success)
		{
			long targetId = CmdTools.GetParameters<long>(operationResponse.Parameters, ParameterCode.TargetId);
			// The count below drops by 1 whether or not targetId was present, since the result of
			// Remove is not checked.
			friendsBlacklistDict.Remove(targetId);
			container.AddBlacklistCount(-1);
		}
	}
	/// <summary>
	/// 更新
	/// </summary>
	/// <param name="operationResponse"></param>
	private void CmdCall_Update(OperationResponse operationResponse)
	{
		if (operationResponse.ReturnCode == (short)ReturnCode.Success)
		{
			// Replaces the whole friends dictionary but leaves container untouched, so the friend
			// count is not recomputed here.
			friendsDict = CmdTools.GetParameters<Dictionary<long, Friends>>(operationResponse.Parameters, ParameterCode.DataList, true);
		}
	}

	/// <summary>
	/// 移除好友聊天
	/// </summary>
	/// <param name="operationResponse"></param>
	private void CmdCall_RemoveFriendsDialogue(OperationResponse operationResponse)
	{
		if (operationResponse.ReturnCode == (short)ReturnCode.Success)
		{
			long targetId = CmdTools.GetParameters<long>(operationResponse.Parameters, ParameterCode.TargetId);
			// Removing an id that has no dialogue does nothing.
			friendsChatDict.Remove(targetId);
		}
	}
	#endregion

	#region 广播事件
	/// <summary>
	/// 添加申请
	/// </summary>
	/// <param name="eventData"></param>
	private void EventCall_AddApply(EventData eventData)
	{
		FriendsApply friendsApply = CmdTools.GetParameters<FriendsApply>(eventData.Parameters, ParameterCode.Data);
		// Add throws on a TargetId that already has an application; no application count is kept
		// in container.
		friendsApplyDict.Add(friendsApply.TargetId, friendsApply);
	}
	/// <summary>
	/// 移除申请
	/// </summary>
	/// <param name="eventData"></param>
	private void EventCall_RemoveApply(EventData eventData)
	{
		long targetId = CmdTools.GetParameters<long>(eventData.Parameters, ParameterCode.TargetId);
		friendsApplyDict.Remove(targetId);
	}

	/// <summary>
	/// 添加好友
	/// </summary>
	/// <param name="eventData"></param>
	private void EventCall_AddFriends(EventData eventData)
	{
		Friends friends = CmdTools.GetParameters<Friends>(eventData.Parameters, ParameterCode.Data);
		// Friends are keyed by TargetId, the same key that EventCall_RemoveFriends,
		// EventCall_Online and EventCall_Offline look up.
		friendsDict.Add(friends.TargetId, friends);

		// Keeps container's friend count in step with friendsDict: +1 here and -1 in
		// EventCall_RemoveFriends, which decrements even when the id was absent.
		container.AddCount(1);

		// The name is wrapped in a rich-text color tag before being shown in the prompt.
		Prompt.Instance.ShowMessage("添加好友 <color=#ff0>" + friends.Name + "</color>");
	}
	/// <summary>
	/// 移除好友
	/// </summary>
	/// <param name="eventData"></param>
	private void EventCall_RemoveFriends(EventData eventData)
	{
		long targetId = CmdTools.GetParameters<long>(eventData.Parameters, ParameterCode.TargetId);
		friendsDict.Remove(targetId);

		container.AddCount(-1);
	}

	/// <summary>
	/// 上线
	/// </summary>
	/// <param name="eventData"></param>
	private void EventCall_Online(EventData eventData)
	{
		long targetId = CmdTools.GetParameters<long>(eventData.Parameters, ParameterCode.TargetId);
		DateTime onlineTime = CmdTools.GetParameters<DateTime>(eventData.Parameters, ParameterCode.Time);
		// Events for ids not in friendsDict are ignored and show no prompt; only OnlineTime is
		// written, and OfflineTime keeps its last value.
		if (friendsDict.ContainsKey(targetId))
		{
			Friends friends = friendsDict[targetId];
			friends.OnlineTime = onlineTime;

			Prompt.Instance.ShowMessage("你的好友 <color=#0f0>" + friends.Name + "</color> 上线了");
		}
	}
	/// <summary>
	/// 脱机
	/// </summary>
	/// <param name="eventData"></param>
	private void EventCall_Offline(EventData eventData)
	{
		long targetId = CmdTools.GetParameters<long>(eventData.Parameters, ParameterCode.TargetId);
		DateTime offlineTime = CmdTools.GetParameters<DateTime>(eventData.Parameters, ParameterCode.Time);
		// Works like EventCall_Online: unknown ids are skipped, and only OfflineTime is written.
		if (friendsDict.ContainsKey(targetId))
		{
			Friends friends = friendsDict[targetId];
			friends.OfflineTime = offlineTime;

			Prompt.Instance.ShowMessage("你的好友 <color=#0f0>" + friends.Name + "</color> 下线了");
		}
	}


	/// <summary>
	/// 玩家获得了好友聊天消息
	/// </summary>
	/// <param name="eventData"></param>
	private void EventCall_GetFriendsDialogue(EventData eventData)
	{
		long targetId = CmdTools.GetParameters<long>(eventData.Parameters, ParameterCode.TargetId);
		FriendsDialogue friendsDialogue = CmdTools.GetParameters<FriendsDialogue>(eventData.Parameters, ParameterCode.Data, true);
		// If a dialogue for targetId already exists, the incoming one is discarded, so the first
		// one received is kept; the key here is the TargetId parameter, not the dialogue's own
		// TargetId.
		if (!friendsChatDict.ContainsKey(targetId))
		{
			friendsChatDict.Add(targetId, friendsDialogue);
		}
	}
	/// <summary>
	/// 创建好友聊天
	/// </summary>
	/// <param name="eventData"></param>
	private void EventCall_CreateFriendsDialogue(EventData eventData)
	{
		FriendsDialogue friendsDialogue = CmdTools.GetParameters<FriendsDialogue>(eventData.Parameters, ParameterCode.Data, true);
		// Keyed by the dialogue's own TargetId and added with Add, so an existing dialogue for
		// that id makes this throw; EventCall_GetFriendsDialogue instead keeps the existing one.
		friendsChatDict.Add(friendsDialogue.TargetId, friendsDialogue);
	}
	/// <summary>
	/// 接收到好友聊天消息
	/// </summary>
	/// <param name="eventData"></param>
	private void EventCall_FriendsChat(EventData eventData)
	{
		long targetId = CmdTools.GetParameters<long>(eventData.Parameters, ParameterCode.TargetId);
		FriendsChat friendsChat = CmdTools.GetParameters<FriendsChat>(eventData.Parameters, ParameterCode.Data);

		// The indexer requires a dialogue for targetId to exist already, created by one of the two
		// dialogue events; otherwise it throws KeyNotFoundException before the message is stored
		// or shown.
		FriendsDialogue friendsDialogue = friendsChatDict[targetId];
		friendsDialogue.AddChat(friendsChat);

		// Once stored, the message is echoed in the simple chat frame as a Friends chat, with the
		// sender's name and the content.
		UIMgr.Instance.simpleChatFrame.ShowMessage(ChatType.Friends, friendsChat.SendName, friendsChat.Content);
	}
	#endregion
	#endregion

	#region 重写方法
	/// <summary>
	/// 清除数据
	/// </summary>
	protected override void ClearData(object data)
	{
		// The dictionaries are cleared in place rather than replaced, so a reference taken from
		// GetFriendsDialogueDict stays usable but is now empty.
		container = null;
		friendsDict.Clear();
		friendsApplyDict.Clear();
		friendsBlacklistDict.Clear();
		friendsChatDict.Clear();
	}
	#endregion
}
