/*
 * Sends equipment, egg and magic bead requests under the Item head. Each method clears the shared
 * dictionary, adds its command code along with item IDs or a count, and then calls SendRequest.
 * Nothing is checked locally, so an unknown ID or a zero count goes out exactly as given.
 */
using System.Collections.Generic;
using Module_Lib;

/// <summary>
/// 物品系统
/// </summary>
public static class Cmd_Item 
{
    static Dictionary<byte, object> data = new Dictionary<byte, object>();

    const CommandHead Head = CommandHead.Item;

    /// <summary>
    /// 装备强化
    /// </summary>
    public static void EquipStrengthen(long id)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Equip_UpLv);
        CmdTools.AddParameters(data, ParameterCode.ID, id);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 装备强化传承
    /// </summary>
    public static void EquipStrengthenTransfer(long id, long targetId)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Equip_Transfer);
        CmdTools.AddParameters(data, ParameterCode.ID, id);
        // The two IDs are told apart only by key: id goes under ParameterCode.ID and targetId
        // under ParameterCode.TargetId, so swapping the arguments swaps the keys.
        CmdTools.AddParameters(data, ParameterCode.TargetId, targetId);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 装备升品
    /// </summary>
    public static void EquipUpQuality(long mainId, long auxiliary1Id, long auxiliary2Id)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Equip_UpQuality);
        // Three items map to three keys: mainId to MainId, auxiliary1Id to ID and auxiliary2Id to
        // TargetId. For example, (10, 20, 30) sends MainId=10, ID=20 and TargetId=30.
        CmdTools.AddParameters(data, ParameterCode.MainId, mainId);
        CmdTools.AddParameters(data, ParameterCode.ID, auxiliary1Id);
        CmdTools.AddParameters(data, ParameterCode.TargetId, auxiliary2Id);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 蛋刷新攻防
    /// </summary>
    public static void EggRefreshAp(long id)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Egg_RefreshAp);
        CmdTools.AddParameters(data, ParameterCode.ID, id);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 蛋刷新种族
    /// </summary>
    public static void EggRefreshRace(long id)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Egg_RefreshRace);
        CmdTools.AddParameters(data, ParameterCode.ID, id);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 魔法珠碎片合成
    /// </summary>
    public static void MagicBeadFragmentSynthesis(long id, int count)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.MagicBead_Synthesis);
        CmdTools.AddParameters(data, ParameterCode.ID, id);
        // The count goes under ParameterCode.Amount, not the Count key that the knapsack and shop
        // requests use.
        CmdTools.AddParameters(data, ParameterCode.Amount, count);
        PhotonEngine.Instance.SendRequest(Head, data);
    }
}
