/*
 * Sends guide requests under the Adviser head, clearing one reused dictionary per call; GetData
 * sends just a command, while Complete adds the guide type and optional text.
 */
using System.Collections.Generic;
using Module_Lib;

/// <summary>
/// 向导系统
/// </summary>
public static class Cmd_Guide
{
    static Dictionary<byte, object> data = new Dictionary<byte, object>();

    const CommandHead Head = CommandHead.Adviser;

    /// <summary>
    /// 获取向导数据
    /// </summary>
    public static void GetData()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Guide_GetData);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 完成向导
    /// </summary>
    public static void Complete(Define.GuideType guideType, string parameters = null)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Guide_Completed);
        CmdTools.AddParameters(data, ParameterCode.Type, guideType);
        // parameters defaults to null and is passed to AddParameters unchanged, so whether a null
        // Text entry is stored is up to CmdTools.
        CmdTools.AddParameters(data, ParameterCode.Text, parameters);
        PhotonEngine.Instance.SendRequest(Head, data);
    }
}
