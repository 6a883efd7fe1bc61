/*
 * Sends the wish requests under the Wish command head: one fetches wish information and one makes
 * a wish. Both clear the shared static dictionary first, so no parameter from an earlier Vow is
 * left in a later GetInfo.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using Module_Lib;

/// <summary>
/// 许愿
/// </summary>
public static class Cmd_Wish
{
    private const CommandHead Head = CommandHead.Wish;


    private static Dictionary<byte, object> data = new Dictionary<byte, object>();

    /// <summary>
    /// 获取许愿信息
    /// </summary> 
    public static void GetInfo()
    {
        data.Clear();

        CmdTools.AddCommand(data, Command.GetInfo_Wish);

        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 许愿
    /// </summary>
    /// <param name="wishType">许愿类型</param>
    /// <param name="isFree">是否使用免费次数</param>
    /// <param name="count">除免费外其他货币的次数</param>
    public static void Vow(Define.WishType wishType, bool isFree, byte count)
    {
        data.Clear();

        CmdTools.AddCommand(data, Command.Vow);

        CmdTools.AddParameters(data, ParameterCode.Type, wishType);
        CmdTools.AddParameters(data, ParameterCode.IsFree, isFree);
        // count is a byte, so one request carries at most 255 paid wishes. The free use is flagged
        // separately by isFree.
        CmdTools.AddParameters(data, ParameterCode.Count, count);

        PhotonEngine.Instance.SendRequest(Head, data);
    }
}
