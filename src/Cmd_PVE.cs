/*
 * Sends player-versus-environment requests for exploration, the pub house and the world boss, all
 * under the PVE head. Each method clears the shared dictionary, adds a command code and any index,
 * type or pet ID list, and calls SendRequest. Each of the three battle methods sends the chosen
 * pets as a List<long> under ParameterCode.List, while the claim and data requests send only a
 * command.
 */
using System.Collections.Generic;
using Module_Lib;

public static class Cmd_PVE
{
    static Dictionary<byte, object> data = new Dictionary<byte, object>();

    const CommandHead Head = CommandHead.PVE;

    #region 探索
    /// <summary>
    /// 获取探索数据
    /// </summary>
    public static void Explore_GetData()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Explore_GetFunExplorationData);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 探索战斗
    /// </summary>
    public static void Explore_Battle(List<long> petIdList)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Explore_Exploration);
        // The pet ID list is passed as is, without the extra flag that BatchSell gives its list,
        // and nothing here stops an empty or null list from reaching AddParameters.
        CmdTools.AddParameters(data, ParameterCode.List, petIdList);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 领取探索资源
    /// </summary>
    public static void Explore_ClaimRes()
    {
        data.Clear();
        // Resources and items are claimed by separate commands, neither of which carries
        // parameters, so each must be requested on its own.
        CmdTools.AddCommand(data, Command.Explore_ClaimRes);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 领取探索物品
    /// </summary>
    public static void Explore_ClaimItem()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Explore_GetFunExplorationItem);
        PhotonEngine.Instance.SendRequest(Head, data);
    }
    #endregion

    #region 酒馆
    /// <summary>
    /// 酒馆界面数据
    /// </summary>
    public static void PubHouse_GetData()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.PubHouse_GetPanelData);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 酒馆战斗
    /// </summary>
    public static void PubHouse_Battle(byte index, List<long> petIdList)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.PubHouse_Battle);
        // The byte index goes under ParameterCode.Index, the same key that PubHouse_ReceiveReward
        // uses, so one index value names the same entry in both requests.
        CmdTools.AddParameters(data, ParameterCode.Index, index);
        CmdTools.AddParameters(data, ParameterCode.List, petIdList);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 酒馆领取
    /// </summary>
    public static void PubHouse_ReceiveReward(byte index)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.PubHouse_Receive);
        CmdTools.AddParameters(data, ParameterCode.Index, index);
        PhotonEngine.Instance.SendRequest(Head, data);
    }
    #endregion

    #region 世界boss
    /// <summary>
    /// 获取玩家数据
    /// </summary>
    public static void WorldBoss_GetPlayerData()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.WorldBoss_GetPlayerData);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 获取世界boss数据
    /// </summary>
    public static void WorldBoss_GetWorldBossData()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.WorldBoss_GetWorldBossData);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 世界boss战斗
    /// </summary>
    public static void WorldBoss_Battle(Define.WorldBossType type, List<long> petIdList)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.WorldBoss_Battle);
        // The boss type goes under ParameterCode.Type ahead of the pet list;
        // Cmd_Ranking.Get_WorldBoss sends the same WorldBossType under the same key.
        CmdTools.AddParameters(data, ParameterCode.Type, type);
        CmdTools.AddParameters(data, ParameterCode.List, petIdList);
        PhotonEngine.Instance.SendRequest(Head, data);
    }
    #endregion
}
