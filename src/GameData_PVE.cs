/*
 * Holds the client's PVE state: a PubHouse record, the player's world-boss data and the world
 * boss's own data. Each get-data response replaces its whole object. Battle and reward responses
 * then change fields on the PubHouse or WorldBossPlayerData already held, so the matching get-data
 * response has to arrive first or those handlers dereference null. ClearGameData sets all three
 * back to null.
 */
using Module_Lib;
using Module_Lib.Define;
using ExitGames.Client.Photon;

public class GameData_PVE : GameDataBase { 
 
    private static GameData_PVE _instance;

    public static GameData_PVE Instance {
        get {
            if (_instance == null) {
                _instance = new GameData_PVE();
            }
            return _instance;
        }
    }

    public GameData_PVE() {
        
    }

    /// <summary>
    /// 茶馆数据
    /// </summary>
    public PubHouse PubHouse { get; private set; }

    public WorldBossPlayerData WorldBossPlayerData { get; private set; }

    public WorldBossData WorldBossData { get; private set; }

    public override void Init() {
        GameEvent.Add(GameEventCode.ClearGameData, ClearData);

        CmdEvent.Add(Command.PubHouseGetData, CmdCall_PubHouse_GetData);
        CmdEvent.Add(Command.PubHouseBattle, CmdCall_PubHouse_Battle);
        CmdEvent.Add(Command.PubHouseReceiveReward, CmdCall_PVE_PubHouse_ReceiveReward);
        CmdEvent.Add(Command.WorldBossGetPlayerData, CmdCall_WorldBoss_GetPlayerData);
        CmdEvent.Add(Command.WorldBossGetData, CmdCall_WorldBoss_GetWorldBossData);
        CmdEvent.Add(Command.WorldBossBattle, CmdCall_WorldBoss_Battle);
    }

    private void CmdCall_PubHouse_GetData(OperationResponse operationResponse) {
        if (operationResponse.ReturnCode == (int)ReturnCode.Succeed) {
            PubHouse = operationResponse.Parameters.GetParameters<PubHouse>(ParameterCode.Base, false);
        }
    }

    private void CmdCall_PubHouse_Battle(OperationResponse operationResponse) {
        if (operationResponse.ReturnCode == (int)ReturnCode.Succeed) {
            // The slot picks which of the three surplus HP fields gets the server's value; for
            // example, slot 1 with hp 500 sets SurplusHP2 to 500. Any slot other than 0, 1 or 2
            // leaves PubHouse unchanged.
            var slot = operationResponse.Parameters.GetParameters<byte>(ParameterCode.PubHouseSlot, false);
            var hp = operationResponse.Parameters.GetParameters<long>(ParameterCode.Hp, false);
            switch (slot) {
                case 0:
                PubHouse.SurplusHP1 = hp;
                break;
                case 1:
                PubHouse.SurplusHP2 = hp;
                break;
                case 2:
                PubHouse.SurplusHP3 = hp;
                break;
            }
        }
    }

    private void CmdCall_PVE_PubHouse_ReceiveReward(OperationResponse operationResponse) {
        // The code is cast to the enum here instead of the enum being cast to int; the success
        // test is the same.
        ReturnCode code = (ReturnCode)operationResponse.ReturnCode;
        if(code == ReturnCode.Succeed) {
            // Rank 0, 1 and 2 mark RewardReceive1, 2 and 3 as taken; any other rank changes
            // nothing.
            var rank = operationResponse.Parameters.GetParameters<byte>(ParameterCode.Rank, false);
            switch (rank) {
                case 0:
                PubHouse.RewardReceive1 = true;
                break;
                case 1:
                PubHouse.RewardReceive2 = true;
                break;
                case 2:
                PubHouse.RewardReceive3 = true;
                break;
            }
        }
    }

    private void CmdCall_WorldBoss_GetPlayerData(OperationResponse operationResponse) {
        if (operationResponse.ReturnCode == (int)ReturnCode.Succeed) {
            WorldBossPlayerData = operationResponse.Parameters.GetParameters<WorldBossPlayerData>(ParameterCode.Base, false);
        }
    }

    private void CmdCall_WorldBoss_GetWorldBossData(OperationResponse operationResponse) {
        if (operationResponse.ReturnCode == (int)ReturnCode.Succeed) {
            WorldBossData = operationResponse.Parameters.GetParameters<WorldBossData>(ParameterCode.Base, false);
        }
    }

    private void CmdCall_WorldBoss_Battle(OperationResponse operationResponse) {
        ReturnCode code = (ReturnCode)operationResponse.ReturnCode;
        if(code == ReturnCode.Succeed) {
            // The next allowed battle time is computed on the client as the current server time
            // plus 14400 seconds (four hours), so a battle at 10:00 server time sets it to 14:00.
            // No time is read from the response.
            WorldBossPlayerData.NextBattleTime = TimeMgr.Instance.ServerTime.AddSeconds(14400d);
        }
    }

    protected override void ClearData(object data) {
        PubHouse = null;
        WorldBossPlayerData = null;
        WorldBossData = null;
    }

}
