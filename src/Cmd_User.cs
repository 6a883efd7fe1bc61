/*
 * Builds and sends the account and character requests under the User command head: login,
 * registration, password change, character creation, joining the game and signalling the end of
 * the base-data request. Each method works in the same order on one shared static dictionary:
 * clear it, add the command code, add any parameters, then send through PhotonEngine.Instance.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using System;
using Module_Lib;

/// <summary>
/// 用户相关
/// </summary>
public static class Cmd_User
{

    const CommandHead Head = CommandHead.User;

    /// <summary>
    /// Every method here reuses this dictionary, so each one clears it first. Otherwise keys left
    /// from an earlier request, such as Username after Login, would be sent along with JoinGame.
    /// </summary>
    static Dictionary<byte, object> data = new Dictionary<byte, object>();

    /// <summary>
    /// 登录
    /// </summary>
    public static void Login(string username, string password)
    {
        data.Clear();

        CmdTools.AddCommand(data, Command.Login);

        CmdTools.AddParameters(data, ParameterCode.Username, username, true);
        CmdTools.AddParameters(data, ParameterCode.Password, password, true);

        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 注册
    /// </summary>
    public static void Register(string username, string password)
    {
        data.Clear();

        CmdTools.AddCommand(data, Command.Register);

        CmdTools.AddParameters(data, ParameterCode.Username, username, true);
        CmdTools.AddParameters(data, ParameterCode.Password, password, true);

        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 修改密码
    /// </summary>
    public static void ModifyPwd(string username, string oldPwd, string newPwd)
    {
        data.Clear();

        CmdTools.AddCommand(data, Command.ModifyPassword);

        CmdTools.AddParameters(data, ParameterCode.Username, username, true);
        // The old password travels under ParameterCode.Content, while the new one has its own
        // NewPwd code.
        CmdTools.AddParameters(data, ParameterCode.Content, oldPwd, true);
        CmdTools.AddParameters(data, ParameterCode.NewPwd, newPwd, true);

        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 创建角色
    /// </summary>
    public static void CreatePlayer(int index, string name)
    {
        data.Clear();

        CmdTools.AddCommand(data, Command.CreatePlayer);

        // Unlike the credential calls above, these parameters are added without the trailing true
        // argument.
        CmdTools.AddParameters(data, ParameterCode.Index, index);
        CmdTools.AddParameters(data, ParameterCode.Name, name);

        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 进入游戏
    /// </summary>
    public static void JoinGame()
    {
        data.Clear();

        CmdTools.AddCommand(data, Command.JoinGame);

        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 请求角色数据结束
    /// </summary>
    public static void RequestBaseDataEnd()
    {
        data.Clear();

        CmdTools.AddCommand(data, Command.RequestBaseDataEnd);

        PhotonEngine.Instance.SendRequest(Head, data);
    }
}
