/*
 * Sends shop requests under the Shop head, clearing one shared dictionary per call; both requests
 * name the shop by ShopType under ParameterCode.Type.
 */
using System.Collections.Generic;
using Module_Lib;

public static class Cmd_Shop
{
    static Dictionary<byte, object> data = new Dictionary<byte, object>();

    const CommandHead Head = CommandHead.Shop;

    /// <summary>
    /// 请求商店数据
    /// </summary>
    public static void GetData(Define.ShopType shopType)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Shop_GetData);
        CmdTools.AddParameters(data, ParameterCode.Type, shopType);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 购买商品
    /// </summary>
    public static void Buy(Define.ShopType shopType, int shopId, int count)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Shop_Buy);
        CmdTools.AddParameters(data, ParameterCode.Type, shopType);
        // Buy adds the int shop entry ID under ID and the quantity under Count. For example,
        // (type, 7, 3) sends Type, ID=7 and Count=3, and nothing here stops a zero or negative
        // count.
        CmdTools.AddParameters(data, ParameterCode.ID, shopId);
        CmdTools.AddParameters(data, ParameterCode.Count, count);
        PhotonEngine.Instance.SendRequest(Head, data);
    }
}
