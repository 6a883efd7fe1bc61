/*
 * Sends inventory requests under the Knapsack head, following the same clear, add command, add
 * parameters, send sequence on one shared dictionary. Use and Sell build identical payloads of ID,
 * Count and Type, and differ only in the command code.
 */
using System.Collections.Generic;
using Module_Lib;

public static class Cmd_Knapsack
{
    static Dictionary<byte, object> data = new Dictionary<byte, object>();

    const CommandHead Head = CommandHead.Knapsack;

    /// <summary>
    /// 请求物品列表
    /// </summary>
    public static void RequestItemList()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Knapsack_ItemList);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 使用物品
    /// </summary>
    public static void Use(long id, int count, int type)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Knapsack_Use);
        CmdTools.AddParameters(data, ParameterCode.ID, id);
        CmdTools.AddParameters(data, ParameterCode.Count, count);
        CmdTools.AddParameters(data, ParameterCode.Type, type);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 出售物品
    /// </summary>
    public static void Sell(long id, int count, int type)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Knapsack_Sell);
        CmdTools.AddParameters(data, ParameterCode.ID, id);
        CmdTools.AddParameters(data, ParameterCode.Count, count);
        CmdTools.AddParameters(data, ParameterCode.Type, type);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 批量出售
    /// </summary>
    public static void BatchSell(Define.MainType type, List<Define.KeyValue> kvList)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Knapsack_BatchSell);
        CmdTools.AddParameters(data, ParameterCode.Type, type);
        // This is the only list parameter here passed to AddParameters with the extra true
        // argument; the KeyValue list and the MainType travel together in one request.
        CmdTools.AddParameters(data, ParameterCode.List, kvList, true);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 扩容请求
    /// </summary>
    public static void Expansion(Define.MainType mainType)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Knapsack_Expansion);
        // The main type alone selects what to expand, and no amount is sent.
        CmdTools.AddParameters(data, ParameterCode.Type, mainType);
        PhotonEngine.Instance.SendRequest(Head, data);
    }
}
