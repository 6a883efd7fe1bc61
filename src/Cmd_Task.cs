/*
 * Builds and sends the two task requests under the Task command head: one that asks for task data
 * and one that claims a task by type and id. Both reuse one static dictionary: they clear it, add
 * the command and any parameters, then send.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using Module_Lib;

/// <summary>
/// 任务
/// </summary>
public static class Cmd_Task
{
    const CommandHead Head = CommandHead.Task;
    
    static Dictionary<byte, object> data = new Dictionary<byte, object>();

    /// <summary>
    /// 获取任务数据
    /// </summary>
    public static void GetData()
    {
        data.Clear();

        CmdTools.AddCommand(data, Command.GetData_Task);

        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 领取
    /// </summary>
    public static void Receive(Module_Lib.Define.TaskType type, long id)
    {
        data.Clear();

        CmdTools.AddCommand(data, Command.Task_Receive);

        CmdTools.AddParameters(data, ParameterCode.Type, type);
        CmdTools.AddParameters(data, ParameterCode.Id, id);

        PhotonEngine.Instance.SendRequest(Head, data);
    }
}
