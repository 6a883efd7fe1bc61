/*
 * Keeps the client's copies of the leaderboards, filled from server responses. Init registers one
 * handler per command. On a Succeed return code, each handler replaces its board's whole list, and
 * on any other code the old list stays. The Join and Get handlers for the same board write to the
 * same field in the same way, so whichever response arrives last wins. World boss boards are kept
 * per WorldBossType. The ClearGameData event empties every board and resets LastBattlePower to 0.
 */
using Module_Lib;
using Module_Lib.Define;
using Module_Lib.Simple;
using System.Collections.Generic;
using System;
using UnityEngine;
using ExitGames.Client.Photon;

public class GameData_Ranking : GameDataBase
{
    /// <summary>
    /// Backing field for the single instance that Instance creates lazily.
    /// </summary>
    private static GameData_Ranking _instance;

    /// <summary>
    /// 玩家等级排行
    /// </summary>
    private List<Ranking_PlayerLv> rankingList_PlayerLv = new List<Ranking_PlayerLv>();
    /// <summary>
    /// 财富排行
    /// </summary>
    private List<Ranking_Gold> rankingList_Gold = new List<Ranking_Gold>();
    /// <summary>
    /// 玩家战力排行
    /// </summary>
    private List<Ranking_PlayerBattlePower> rankingList_PlayerBattlePower = new List<Ranking_PlayerBattlePower>();
    /// <summary>
    /// 军团等级排行
    /// </summary>
    private List<Ranking_FamilyLv> rankingList_FamilyLv = new List<Ranking_FamilyLv>();
    /// <summary>
    /// 世界BOSS排行
    /// </summary>
    private Dictionary<WorldBossType, List<Ranking_WorldBoss>> rankingList_WorldBoss = new Dictionary<WorldBossType, List<Ranking_WorldBoss>>();
    /// <summary>
    /// 上一次战斗的战力
    /// </summary>
    private int lastBattlePower;

    /// <summary>
    /// The object is created on first read, and the same object is returned afterwards. Reading
    /// this does not call Init, so no handlers are registered until Init runs.
    /// </summary>
    public static GameData_Ranking Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameData_Ranking();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Stored only. Within this class, ClearData is the only other code that touches it, setting it
    /// back to 0.
    /// </summary>
    public int LastBattlePower
    {
        set
        {
            lastBattlePower = value;
        }
        get
        {
            return lastBattlePower;
        }
    }

    /// <summary>
    /// 添加监听
    /// </summary>
    public override void Init()
    {
        // Hooked to ClearGameData so that cached boards do not survive a data clear.
        GameEvent.Add(GameEventCode.ClearGameData, ClearData);

        // Each board has a Join and a Get command mapped to handlers that do the same thing, so a
        // join response also refreshes the local list.
        CmdEvent.Add(Command.Join_Ranking_PlayerLv, CmdCall_Join_PlayerLv);
        CmdEvent.Add(Command.Get_Ranking_PlayerLv, CmdCall_Get_PlayerLv);
        CmdEvent.Add(Command.Join_Ranking_Gold, CmdCall_Join_Gold);
        CmdEvent.Add(Command.Get_Ranking_Gold, CmdCall_Get_Gold);
        CmdEvent.Add(Command.Join_Ranking_PlayerBattlePower, CmdCall_Join_PlayerBattlePower);
        CmdEvent.Add(Command.Get_Ranking_PlayerBattlePower, CmdCall_Get_PlayerBattlePower);
        CmdEvent.Add(Command.Join_Ranking_FamilyLv, CmdCall_Join_FamilyLv);
        CmdEvent.Add(Command.Get_Ranking_FamilyLv, CmdCall_Get_FamilyLv);
        // World boss boards have only a Get command, and its response also carries which boss type
        // the list belongs to.
        CmdEvent.Add(Command.Ranking_Get_WorldBoss, CmdCall_Ranking_Get_WorldBoss);
    }

    /// <summary>
    /// 获取玩家等级排行
    /// </summary>
    public List<Ranking_PlayerLv> GetRankingList_PlayerLv()
    {
        // Returns the stored list object itself, not a copy. A reference taken here is emptied by
        // ClearData, but it keeps its old contents after a later response swaps in a new list.
        return rankingList_PlayerLv;
    }

    /// <summary>
    /// 获取财富排行
    /// </summary>
    public List<Ranking_Gold> GetRankingList_Gold()
    {
        return rankingList_Gold;
    }

    /// <summary>
    /// 获取玩家战力排行
    /// </summary>
    public List<Ranking_PlayerBattlePower> GetRankingList_PlayerBattlePower()
    {
        return rankingList_PlayerBattlePower;
    }

    /// <summary>
    /// 军团等级排行
    /// </summary>
    /// <returns></returns>
    public List<Ranking_FamilyLv> GetRankingList_FamilyLv()
    {
        return rankingList_FamilyLv;
    }

    public List<Ranking_WorldBoss> GetRankingList_WorldBoss(WorldBossType type)
    {
        // Returns null rather than an empty list when no response has arrived for this type yet,
        // or after ClearData, so callers must check for null.
        if (rankingList_WorldBoss.ContainsKey(type))
        {
            return rankingList_WorldBoss[type];
        }
        return null;
    }

    /// <summary>
    /// 调用请求 获取玩家等级排行
    /// </summary>
    private void CmdCall_Get_PlayerLv(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (int)ReturnCode.Succeed)
        {
            // The whole list is replaced, not merged, with the DataList parameter of the response.
            rankingList_PlayerLv = CmdTools.GetParameters<List<Ranking_PlayerLv>>(
                operationResponse.Parameters,
                ParameterCode.DataList,
                true);
        }
    }

    /// <summary>
    /// 调用请求 在线玩家请求加入玩家等级排行
    /// </summary>
    private void CmdCall_Join_PlayerLv(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (int)ReturnCode.Succeed)
        {
            // A join response carries the full board, so it is handled exactly like the Get
            // response above.
            rankingList_PlayerLv = CmdTools.GetParameters<List<Ranking_PlayerLv>>(
                operationResponse.Parameters,
                ParameterCode.DataList,
                true);
        }
    }

    /// <summary>
    /// 调用请求 获取财富排行
    /// </summary>
    private void CmdCall_Get_Gold(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (int)ReturnCode.Succeed)
        {
            rankingList_Gold = CmdTools.GetParameters<List<Ranking_Gold>>(
                operationResponse.Parameters,
                ParameterCode.DataList,
                true);
        }
    }

    /// <summary>
    /// 调用请求 在线玩家请求加入财富排行
    /// </summary>
    private void CmdCall_Join_Gold(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (int)ReturnCode.Succeed)
        {
            rankingList_Gold = CmdTools.GetParameters<List<Ranking_Gold>>(
                operationResponse.Parameters,
                ParameterCode.DataList,
                true);
        }
    }

    /// <summary>
    /// 调用请求 获取玩家战力排行
    /// </summary>
    private void CmdCall_Get_PlayerBattlePower(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (int)ReturnCode.Succeed)
        {
            rankingList_PlayerBattlePower = CmdTools.GetParameters<List<Ranking_PlayerBattlePower>>(
                operationResponse.Parameters,
                ParameterCode.DataList,
                true);
        }
    }

    /// <summary>
    /// 调用请求 在线玩家请求加入玩家战力排行
    /// </summary>
    private void CmdCall_Join_PlayerBattlePower(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (int)ReturnCode.Succeed)
        {
            rankingList_PlayerBattlePower = CmdTools.GetParameters<List<Ranking_PlayerBattlePower>>(
                operationResponse.Parameters,
                ParameterCode.DataList,
                true);
        }
    }

    /// <summary>
    /// 调用请求 获取军团等级排行
    /// </summary>
    private void CmdCall_Get_FamilyLv(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (int)ReturnCode.Succeed)
        {
            rankingList_FamilyLv = CmdTools.GetParameters<List<Ranking_FamilyLv>>(
                operationResponse.Parameters,
                ParameterCode.DataList,
                true);
        }
    }

    /// <summary>
    /// 调用请求 请求加入军团等级排行
    /// </summary>
    private void CmdCall_Join_FamilyLv(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (int)ReturnCode.Succeed)
        {
            rankingList_FamilyLv = CmdTools.GetParameters<List<Ranking_FamilyLv>>(
                operationResponse.Parameters,
                ParameterCode.DataList,
                true);
        }
    }

    /// <summary>
    /// 调用请求 请求获取世界Boss排行榜
    /// </summary>
    private void CmdCall_Ranking_Get_WorldBoss(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (int)ReturnCode.Succeed)
        {
            // The boss type is read first so that the list is stored under the matching key.
            WorldBossType type = CmdTools.GetParameters<WorldBossType>(
                operationResponse.Parameters,
                ParameterCode.Type,
                false);
            List<Ranking_WorldBoss> list = CmdTools.GetParameters<List<Ranking_WorldBoss>>(
                operationResponse.Parameters,
                ParameterCode.DataList,
                true);
            // The first response for a type adds a key, and later ones replace only that type's
            // list, leaving the other types' lists untouched.
            if (!rankingList_WorldBoss.ContainsKey(type))
            {
                rankingList_WorldBoss.Add(type, list);
            }
            else
            {
                rankingList_WorldBoss[type] = list;
            }
        }
    }

    /// <summary>
    /// 清除数据
    /// </summary>
    protected override void ClearData(object data)
    {
        // Clear empties the existing list objects in place, so any list a caller obtained earlier
        // from a getter also becomes empty.
        rankingList_PlayerLv.Clear();
        rankingList_Gold.Clear();
        rankingList_PlayerBattlePower.Clear();
        rankingList_FamilyLv.Clear();
        // After this, GetRankingList_WorldBoss returns null for every type until the next world
        // boss response.
        rankingList_WorldBoss.Clear();
        LastBattlePower = 0;
    }
}
