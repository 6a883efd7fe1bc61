/*
 * Sends world-chat requests under the World command head: posting a chat message with its content,
 * and fetching the cached world chat. Each method clears the shared static dictionary, adds its
 * command code and any content, then sends.
 */
using ExitGames.Client.Photon;
using System.Collections.Generic;
using Module_Lib;
using UnityEngine;

/// <summary>
/// 世界功能
/// </summary>
public static class Cmd_World
{
    const CommandHead Head = CommandHead.World;
    
    static Dictionary<byte, object> data = new Dictionary<byte, object>();

    #region 基本功能

    #region 聊天

    /// <summary>
    /// 世界聊天
    /// </summary>
    public static void WorldChat(string content)
    {
        data.Clear();

        CmdTools.AddCommand(data, Command.WorldChat);

        CmdTools.AddParameters(data, ParameterCode.Content, content);

        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 获取世界缓存聊天
    /// </summary>
    public static void GetWorldCache()
    {
        data.Clear();

        CmdTools.AddCommand(data, Command.GetWorldCache);

        PhotonEngine.Instance.SendRequest(Head, data);
    }
    #endregion

    #endregion
    
}
