/*
 * Sends the request for VIP data under the Vip command head: it clears the shared static
 * dictionary, adds only the command code and sends it.
 */
using ExitGames.Client.Photon;
using System.Collections.Generic;
using Module_Lib;
using UnityEngine;

/// <summary>
/// Vip
/// </summary>
public static class Cmd_Vip
{
    const CommandHead Head = CommandHead.Vip;

    static Dictionary<byte, object> data = new Dictionary<byte, object>();

    /// <summary>
    /// 获取数据
    /// </summary>
    public static void GetData()
    {
        data.Clear();

        CmdTools.AddCommand(data, Command.GetData_Vip);

        PhotonEngine.Instance.SendRequest(Head, data);
    }
}
