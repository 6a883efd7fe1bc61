/*
 * Sends a single buy-gem request under the Recharge head, putting the requested amount under
 * ParameterCode.Count after clearing the shared dictionary.
 */
using System.Collections.Generic;
using Module_Lib;

public static class Cmd_Recharge
{
    static Dictionary<byte, object> data = new Dictionary<byte, object>();

    const CommandHead Head = CommandHead.Recharge;

    /// <summary>
    /// 购买魔晶
    /// </summary>
    public static void BuyGem(int count)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.BuyGemstone);
        CmdTools.AddParameters(data, ParameterCode.Count, count);
        PhotonEngine.Instance.SendRequest(Head, data);
    }
}
