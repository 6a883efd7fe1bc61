/*
 * Holds the client's copy of the player's activity state, the day sign-in data and the whole
 * activity data, in one lazily created instance. Init registers a reply handler per command and a
 * clear handler for the ClearGameData event. On success, fetch and sign replies replace the held
 * objects, while claim and ad replies adjust counters in place. ClearData sets both objects back
 * to null.
 */
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;
using System;
using UnityEngine;

/// <summary>
/// 游戏数据_活动
/// </summary>
public class GameData_Activity : GameDataBase
{
    private static GameData_Activity _instance;

    public GameData_Activity() { }

    /// <summary>
    /// Created on first access. Instance does not call Init, so no handlers are registered until
    /// Init runs.
    /// </summary>
    public static GameData_Activity Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameData_Activity();
            }
            return _instance;
        }
    }

    #region 当前数据

    /// <summary>
    /// 签到
    /// </summary>
    public DaySign DaySign { get; private set; }

    public ActivityPlayerWholeData ActivityPlayerWholeData { get; private set; }

    #endregion

    #region 基本方法

    /// <summary>
    /// Reply data is stored here only after Init has registered these handlers.
    /// </summary>
    public override void Init()
    {
        // 清空数据事件
        GameEvent.Add(GameEventCode.ClearGameData, ClearData);

        CmdEvent.Add(Command.GetData_DaySign, CmdCall_GetData_DaySign);
        CmdEvent.Add(Command.DaySign, CmdCall_DaySign);
        CmdEvent.Add(Command.GetData_ActivityPlayerWholeData, CmdCall_GetData_ActivityPlayerWholeData);
        CmdEvent.Add(Command.ClaimOnlineReward, CmdCall_ClaimOnlineReward);
        CmdEvent.Add(Command.PlayAds, CmdCall_PlayAds);
    }

    /// <summary>
    /// 返回获取签到
    /// </summary>
    /// <param name="operationResponse"></param>
    private void CmdCall_GetData_DaySign(OperationResponse operationResponse)
    {
        // The sign-in data is only replaced on success, so a failed reply keeps the data held.
        if (operationResponse.ReturnCode == (byte)ReturnCode.Successful)
        {
            this.DaySign = CmdTools.GetParameters<DaySign>(operationResponse.Parameters, ParameterCode.Main);
        }
    }

    /// <summary>
    /// 返回签到
    /// </summary>
    /// <param name="operationResponse"></param>
    private void CmdCall_DaySign(OperationResponse operationResponse)
    {
        // A successful sign reply carries the whole updated DaySign, which replaces the held one
        // rather than being patched.
        if (operationResponse.ReturnCode == (byte)ReturnCode.Successful)
        {
            this.DaySign = CmdTools.GetParameters<DaySign>(operationResponse.Parameters, ParameterCode.Main);
        }
    }

    /// <summary>
    /// 返回获取玩家数据
    /// </summary>
    /// <param name="operationResponse"></param>
    private void CmdCall_GetData_ActivityPlayerWholeData(OperationResponse operationResponse)
    {
        // The whole-data object is only replaced on success, as with the sign-in data above.
        if (operationResponse.ReturnCode == (byte)ReturnCode.Successful)
        {
            this.ActivityPlayerWholeData = CmdTools.GetParameters<ActivityPlayerWholeData>(operationResponse.Parameters, ParameterCode.Main);
        }
    }

    /// <summary>
    /// 领取在线奖励
    /// </summary>
    /// <param name="operationResponse"></param>
    private void CmdCall_ClaimOnlineReward(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (byte)ReturnCode.Successful)
        {
            // Updates the held whole-data object in place instead of refetching it, so
            // ActivityPlayerWholeData must already be set by a successful whole-data reply.
            DateTime nextTime = CmdTools.GetParameters<DateTime>(operationResponse.Parameters, ParameterCode.Time);
            this.ActivityPlayerWholeData.NextOnlineRewardTime = nextTime;
            // Each successful claim adds one, so a count of 2 becomes 3. The next allowed time
            // comes from the reply.
            this.ActivityPlayerWholeData.OnlineRewardCount ++;
        }
    }

    /// <summary>
    /// 播放广告
    /// </summary>
    /// <param name="operationResponse"></param>
    private void CmdCall_PlayAds(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (byte)ReturnCode.Successful)
        {
            // Counts one more ad watched today on the client side. This also needs
            // ActivityPlayerWholeData to be loaded first.
            this.ActivityPlayerWholeData.DayAdsCount++;
        }
    }

    /// <summary>
    /// After this, both properties read null until the next successful fetch replies arrive.
    /// </summary>
    protected override void ClearData(object data)
    {
        this.DaySign = null;
        this.ActivityPlayerWholeData = null;
    }

    #endregion
}
