/*
 * Sends server-wide requests under the Whole command head, one for the server time and one for the
 * version number. Neither carries parameters, so each just clears the shared dictionary, adds its
 * command code and sends.
 */
using ExitGames.Client.Photon;
using System.Collections.Generic;
using Module_Lib;
using UnityEngine;

/// <summary>
/// 服务器总命令
/// </summary>
public static class Cmd_Whole
{
    const CommandHead Head = CommandHead.Whole;
    
    static Dictionary<byte, object> data = new Dictionary<byte, object>();

    /// <summary>
    /// 获取服务器时间
    /// </summary>
    public static void GetServerTime()
    {
        data.Clear();

        CmdTools.AddCommand(data, Command.GetServerTime);

        PhotonEngine.Instance.SendRequest(Head, data);
    }
    /// <summary>
    /// 获取版本号
    /// </summary>
    public static void GetVersion()
    {
        data.Clear();

        CmdTools.AddCommand(data, Command.GetVersion);

        PhotonEngine.Instance.SendRequest(Head, data);
    }
}
