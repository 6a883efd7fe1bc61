/*
 * Builds and sends activity requests to the server, such as daily sign-in, sign-in and activity
 * data queries, online reward claims, gift codes and ads. Each method empties one shared
 * dictionary, writes a command code into it through CmdTools, adds any argument, and sends it
 * under the Activity head through PhotonEngine.Instance.SendRequest.
 */
using System.Collections.Generic;
using Module_Lib;
using Module_Lib.Define;

public static class Cmd_Activity
{
    const CommandHead Head = CommandHead.Activity;
    /// <summary>
    /// One dictionary is reused by every method here, so each call clears it first; without that,
    /// keys from the previous request would go out with the next one.
    /// </summary>
    static Dictionary<byte, object> data = new Dictionary<byte, object>();

    public static void DaySign()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Activity_DaySign);
        PhotonEngine.Instance.SendRequest(Head, data);
    }


    ///获取签到数据
    public static void GetData_DaySign()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.ActivitySearch_DaySign);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    ///活动数据
    public static void GetData_ActivityPlayerWholeData()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.ActivitySearch_ActivityPlayerWholeData);
        PhotonEngine.Instance.SendRequest(Head, data);
    }
    
    ///领取在线奖励
    public static void ClaimOnlineReward()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Activity_Get_OnLineReward);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    ///礼包码
    public static void SerialNumber(string id)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Activity_SerialNumber);
        // The gift code text goes under the Param08_String key; it is the only parameter this
        // class sends.
        CmdTools.AddParameters(data,ParameterCode.Param08_String,id);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    ///播放广告
    public static void PlayAds()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Activity_PlayAdverts);
        PhotonEngine.Instance.SendRequest(Head, data);
    }
}
