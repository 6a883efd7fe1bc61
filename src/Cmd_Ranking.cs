/*
 * Sends leaderboard requests under the Rank head. They come in pairs that join a board and fetch
 * it, for player level, gold, battle power and family level, plus one fetch for the world boss
 * board. Each call clears the shared dictionary, adds its command code and sends it.
 */
using System.Collections.Generic;
using Module_Lib;

public static class Cmd_Ranking
{
    static Dictionary<byte, object> data = new Dictionary<byte, object>();

    const CommandHead Head = CommandHead.Rank;

    /// <summary>
    /// 加入玩家等级排行
    /// </summary>
    public static void Join_PlayerLv()
    {
        // Joining sends no score for level, gold or family level; only the command code is in the
        // dictionary.
        data.Clear();
        CmdTools.AddCommand(data, Command.Rank_JoinPlayer_Level);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 获取玩家等级排行榜
    /// </summary>
    public static void Get_PlayerLv()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Rank_Player_Level);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 加入金币排行
    /// </summary>
    public static void Join_Gold()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Rank_JoinPlayer_Gold);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 获取金币排行
    /// </summary>
    public static void Get_Gold()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Rank_Player_Gold);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 加入玩家战力排行
    /// </summary>
    public static void Join_PlayerBattlePower(int battlePower)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Rank_JoinPlayer_BattlePower);
        // Battle power is the only score the client supplies, sent under ParameterCode.Count. For
        // example, Join_PlayerBattlePower(12000) sends the join command and Count=12000.
        CmdTools.AddParameters(data, ParameterCode.Count, battlePower);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 获取玩家战力排行
    /// </summary>
    public static void Get_PlayerBattlePower()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Rank_Player_BattlePower);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 加入家族等级排行
    /// </summary>
    public static void Join_FamilyLv()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Rank_JoinFamily_Level);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 获取家族等级排行
    /// </summary>
    public static void Get_FamilyLv()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Rank_Family_Level);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 获取世界boss排行
    /// </summary>
    public static void Get_WorldBoss(Define.WorldBossType type)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Rank_WorldBoss);
        // The WorldBossType selects which boss board to fetch, and it goes under the same Type key
        // that Cmd_PVE.WorldBoss_Battle uses.
        CmdTools.AddParameters(data, ParameterCode.Type, type);
        PhotonEngine.Instance.SendRequest(Head, data);
    }
}
