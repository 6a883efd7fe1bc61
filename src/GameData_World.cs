/*
 * Keeps recent chat lines for the world channel. World chat events and system chat events are
 * appended to the same list, trimmed to about 40 entries and shown in the simple chat frame as
 * world messages. A Get_WorldCache response replaces the list wholesale. ClearGameData empties it.
 */
using Module_Lib;
using UnityEngine;
using ExitGames.Client.Photon;
using Module_Lib.Define;
using System.Collections.Generic;

public class GameData_World : GameDataBase
{
    private static GameData_World _instance;

    /// <summary>
    /// 世界聊天数据
    /// </summary>
    private List<WorldChat> worldChatList = new List<WorldChat>();

    public static GameData_World Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameData_World();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 添加监听
    /// </summary>
    public override void Init()
    {
        GameEvent.Add(GameEventCode.ClearGameData, ClearData);

        Event.Add(EventCode.Chat_World, EventCall_WorldChat);
        Event.Add(EventCode.Chat_System, EventCall_SystemChat);
        CmdEvent.Add(Command.Get_WorldCache, CmdCall_GetWorldCache);
    }

    /// <summary>
    /// Returns the live list, which events keep appending to and trimming.
    /// </summary>
    public List<WorldChat> GetWorldChatList()
    {
        return worldChatList;
    }

    /// <summary>
    /// 事件调用 世界聊天
    /// </summary>
    private void EventCall_WorldChat(EventData eventData)
    {
        WorldChat worldChat = CmdTools.GetParameters<WorldChat>(
            eventData.Parameters,
            ParameterCode.DataObject,
            false);
        // Append, then trim the oldest. When the count reaches 41, index 0 is removed, which keeps
        // the 40 newest.
        worldChatList.Add(worldChat);
        if (worldChatList.Count > 40)
        {
            worldChatList.RemoveAt(0);
        }
        // The message is pushed to the UI as soon as it is stored.
        UIMgr.Instance.simpleChatFrame.ShowMessage(ChatType.World, worldChat.Name, worldChat.Content);
    }

    /// <summary>
    /// 事件调用 系统聊天
    /// </summary>
    private void EventCall_SystemChat(EventData eventData)
    {
        WorldChat worldChat = CmdTools.GetParameters<WorldChat>(
           eventData.Parameters,
           ParameterCode.DataObject,
           false);
        // System messages are stored and displayed exactly like world ones, including
        // ChatType.World.
        worldChatList.Add(worldChat);
        if (worldChatList.Count > 40)
        {
            worldChatList.RemoveAt(0);
        }
        UIMgr.Instance.simpleChatFrame.ShowMessage(ChatType.World, worldChat.Name, worldChat.Content);
    }

    /// <summary>
    /// 调用请求 获取世界聊天缓存
    /// </summary>
    private void CmdCall_GetWorldCache(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (int)ReturnCode.Succeed)
        {
            // The cached list is not trimmed here, and later events remove only one item each. A
            // 50-entry cache therefore stays at 50 after the next message.
            worldChatList = CmdTools.GetParameters<List<WorldChat>>(
                operationResponse.Parameters,
                ParameterCode.DataObject,
                true);
        }
    }

    /// <summary>
    /// 清除数据
    /// </summary>
    protected override void ClearData(object data)
    {
        worldChatList.Clear();
    }
}
