/*
 * Reports analytics to TalkingData game analytics: session start and end from the Unity lifecycle,
 * account details after a successful join, level changes, named events and virtual-currency
 * rewards. Init subscribes to server events and command responses. Every reporting call does
 * nothing when isUseTD is false.
 */
using UnityEngine;
using Module_Lib;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class TDMgr : MonoBehaviour {
    static TDMgr _instance;
    public static TDMgr Instance {
        get {
            if (_instance == null) {
                _instance = GameObject.Find("Mgrs/TDMgr").GetComponent<TDMgr>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Created by SetAccount and used by the level, name and server setters, so SetAccount must
    /// come first.
    /// </summary>
    TDGAAccount account;
    bool isUseTD = true;

    /// <summary>
    /// Reused by every OnEvent call: it is cleared, given one key-value pair and passed on.
    /// </summary>
    Dictionary<string, object> eventDict = new Dictionary<string, object>();
    
    #region 游戏逻辑
    /// <summary>
    /// These registrations live in shared tables that ClearGameData empties, which is why GameMgr
    /// calls Init again on each Load; calling it twice without a clear in between would add each
    /// handler twice.
    /// </summary>
    public void Init() {
        //钻石兑换
        Event.Add(EventCode.AddGem, EventCall_AddGem);
        //升级
        Event.Add(EventCode.AddLv, EventCall_AddLv);
        //加入服务器游戏
        CmdEvent.Add(Command.User_JoinGame, CmdCall_User_JoinGame);
        //完成野外探险战斗
        CmdEvent.Add(Command.PVE_Explore_Battle, CmdCall_PVE_Explore_Battle);
    }

    void Start() {
        OnStart();
    }

    void OnDestroy() {
        OnEnd();
    }

    void OnApplicationQuit() {
        OnEnd();
    }

    public void OnStart() {
        if (isUseTD) {
            //游戏数据分析SDK初始化(默认渠道为直接下载)
            TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", "官方");
        }
    }

    public void OnEnd() {
        if (isUseTD) {
            //应用退出或进程终止时调用
            TalkingDataGA.OnEnd();
        }
    }

    //设置账号名
    //传入玩家的游戏帐号ID(如渠道帐号,系统自动生成的帐号，玩家输入的帐号等).所以传入的accountId字符不能超过50个字符
    public void SetAccount(long playerId) {
        if (isUseTD) {
            // The numeric id is sent as its decimal string.
            account = TDGAAccount.SetAccount(playerId.ToString());
        }
    }

    //设置账号等级
    public void SetPlayerLv(short lv) {
        if (isUseTD) {
            account.SetLevel(lv);
        }
    }

    //设置名称
    public void SetPlayerName(string name) {
        if (isUseTD) {
            account.SetAccountName(name);
        }
    }

    //设置服务器
    //传入玩家所在的游戏服务器的编号.
    public void SetServer(int serverId) {
        if (isUseTD) {
            account.SetGameServer(serverId.ToString());
        }
    }

    public void OnEvent(string eventName, string key = "", string value = "") {
        if (isUseTD) {
            eventDict.Clear();
            eventDict.Add(key, value);
            TalkingDataGA.OnEvent(eventName, eventDict);
        }
    }

    public void OnReward(long n, string channel) {
        if (isUseTD) {
            TDGAVirtualCurrency.OnReward(n, channel);
        }
    }
    #endregion

    #region 客户端->服务器反馈回调事件
    //游戏登录反馈
    void CmdCall_User_JoinGame(OperationResponse operationResponse) {
        if (operationResponse.ReturnCode == (short)ReturnCode.Success) {
            Define.Player p = GameData_Player.Instance.Player;

            // SetAccount runs first because it creates the account object the next three calls
            // write to.
            SetAccount(p.Id);
            SetPlayerLv(p.Lv);
            SetPlayerName(p.Name);
            SetServer(p.ServerId);
        }
    }

    //野外探险战斗胜利反馈
    void CmdCall_PVE_Explore_Battle(OperationResponse operationResponse) {
        if (operationResponse.ReturnCode == (short)ReturnCode.Success) {
            OnEvent("野外探险战斗");
        }
    }
    #endregion

    #region 服务器->客户端消息回调事件
    //钻石兑换时
    void EventCall_AddGem(EventData eventData) {
        long count = CmdTools.GetParameters<long>(eventData.Parameters, ParameterCode.Int64);
        // The sign of count only chooses the channel label; the amount is passed unchanged, so -50
        // is reported as -50 under the second label.
        OnReward(count, count >= 0 ? "获得钻石" : "扣除钻石");
    }

    void EventCall_AddLv(EventData eventData) {
        // The level is read from GameData_Player, not from the event parameters.
        SetPlayerLv(GameData_Player.Instance.Player.Lv);
    }
    #endregion
}
