/*
 * Holds the logged-in player's Player object and PlayerRecord. A successful JoinGame response
 * installs Player and then calls PlayerDataMgr.Load. Every event handler afterward changes that
 * same Player in place, so all of them depend on JoinGame having succeeded first. Each amount
 * arrives under ParameterCode.Slot and, where present, a notice flag under
 * ParameterCode.ReturnCode decides whether a message is shown. UpLv raises the level on the client
 * by at most one step per event, and ClearGameData nulls both objects.
 */
using Module_Lib;
using Module_Lib.Define;
using ExitGames.Client.Photon;

public class GameData_Player : GameDataBase {
    private static GameData_Player _instance;
    public static GameData_Player Instance {
        get {
            if (_instance == null) {
                _instance = new GameData_Player();
            }
            return _instance;
        }
    }

    public Player Player { get; private set; }

    public PlayerRecord PlayerRecord { get; private set; }

    public GameData_Player() {
        
    }

    public override void Init() {
        GameEvent.Add(GameEventCode.ClearGameData, ClearData);

        Event.Add(EventCode.AddLv, EventCall_AddLv);
        Event.Add(EventCode.AddExp, EventCall_AddExp);
        Event.Add(EventCode.AddGold, EventCall_AddGold);
        Event.Add(EventCode.AddGem, EventCall_AddGem);
        Event.Add(EventCode.AddPhy, EventCall_AddPhy);
        Event.Add(EventCode.AddMaxPhy, EventCall_AddMaxPhy);
        Event.Add(EventCode.AddVitality, EventCall_AddVitality);
        Event.Add(EventCode.AddMaxVitality, EventCall_AddMaxVitality);
        Event.Add(EventCode.AddInte, EventCall_AddInte);
        Event.Add(EventCode.AddMachop, EventCall_AddMachop);
        Event.Add(EventCode.AddCharm, EventCall_AddCharm);
        Event.Add(EventCode.UpLv, EventCall_UpLv);
        CmdEvent.Add(Command.JoinGame, JoinGameCall);
        CmdEvent.Add(Command.GetPlayerRecord, CmdCall_GetPlayerRecord);
    }

    private void JoinGameCall(OperationResponse operationResponse) {
        if (operationResponse.ReturnCode == (short)ReturnCode.Succeed) {
            Player = operationResponse.Parameters.GetParameters<Player>(ParameterCode.Base);
            // Load runs only after Player is set, so anything it reads sees the new player.
            PlayerDataMgr.Load();
        }
    }

    private void CmdCall_GetPlayerRecord(OperationResponse operationResponse) {
        if (operationResponse.ReturnCode == (short)ReturnCode.Succeed) {
            PlayerRecord = operationResponse.Parameters.GetParameters<PlayerRecord>(ParameterCode.Base);
        }
    }

    private void EventCall_AddLv(EventData eventData) {
        short lv = eventData.Parameters.GetParameters<short>(ParameterCode.Slot);
        // The value is a change to add, not a new level, and a negative value lowers the level.
        Player.Lv += lv;
    }
    private void EventCall_AddExp(EventData eventData) {
        long exp = eventData.Parameters.GetParameters<long>(ParameterCode.Slot);
        bool isNotice = eventData.Parameters.GetParameters<bool>(ParameterCode.ReturnCode);
        Player.Exp += exp;
        // A message appears only when the server asks for one and the gain is positive; losses and
        // zero change Exp silently.
        if (isNotice && exp > 0) {
            Prompt.Instance.ShowGetExpMessage(exp);
        }
    }
    private void EventCall_AddGold(EventData eventData) {
        long gold = eventData.Parameters.GetParameters<long>(ParameterCode.Slot);
        bool isNotice = eventData.Parameters.GetParameters<bool>(ParameterCode.ReturnCode);
        Player.Gold += gold;
        if (isNotice && gold > 0) {
            Prompt.Instance.ShowGetGoldMessage(gold);
        }
    }
    private void EventCall_AddGem(EventData eventData) {
        long gem = eventData.Parameters.GetParameters<long>(ParameterCode.Slot);
        bool isNotice = eventData.Parameters.GetParameters<bool>(ParameterCode.ReturnCode);
        Player.Gem += gem;
        if (isNotice && gem > 0) {
            Prompt.Instance.ShowGetGemMessage(gem);
        }
    }
    private void EventCall_AddPhy(EventData eventData) {
        short phy= eventData.Parameters.GetParameters<short>(ParameterCode.Slot);
        bool isNotice = eventData.Parameters.GetParameters<bool>(ParameterCode.ReturnCode);
        // Physical strength goes through Player.AddPhy instead of a plain addition. The message
        // also appears for a change of zero, since the test is >= 0.
        Player.AddPhy(phy);
        if (isNotice && phy >= 0) {
            Prompt.Instance.ShowMessage("恢复了 <color=#0f0>" + phy + "体力</color>");
        }
    }
    private void EventCall_AddMaxPhy(EventData eventData) {
        short phy = eventData.Parameters.GetParameters<short>(ParameterCode.Slot);
        Player.AddMaxPhy(phy);
    }
    private void EventCall_AddVitality(EventData eventData) {
        short vitality = eventData.Parameters.GetParameters<short>(ParameterCode.Slot);
        Player.AddVitality(vitality);
        // Unlike the other handlers, this message depends on no notice flag, only on the change
        // being zero or more.
        if(vitality >= 0) {
            Prompt.Instance.ShowMessage("恢复了 <color=#0f0>" + vitality + "活力</color>");
        }
    }
    private void EventCall_AddMaxVitality(EventData eventData) {
        short vitality = eventData.Parameters.GetParameters<short>(ParameterCode.Slot);
        // The maximum is changed through Player.AddMaxVitality, and no message is shown.
        Player.AddMaxVitality(vitality);
    }
    private void EventCall_AddInte(EventData eventData) {
        short inte = eventData.Parameters.GetParameters<short>(ParameterCode.Slot);
        Player.Inte += inte;
    }
    private void EventCall_AddMachop(EventData eventData) {
        short machop = eventData.Parameters.GetParameters<short>(ParameterCode.Slot);
        Player.Machop += machop;
    }
    private void EventCall_AddCharm(EventData eventData) {
        short charm = eventData.Parameters.GetParameters<short>(ParameterCode.Slot);
        Player.Charm += charm;
    }
    private void EventCall_UpLv(EventData eventData) {
        // The threshold is the one for the current level. For example, with Lv 5, a threshold of
        // 100 and Exp 250, one event leaves Exp 150 and Lv 6; a further level needs another event.
        int upLvExp = LocalData_Player.Instance.GetPlayerUpLvExp(Player.Lv);
        if(Player.Exp >= upLvExp) {
            Player.Exp -= upLvExp;
            Player.Lv += 1;
        }
    }

    /// <summary>
    /// After this, every handler that uses Player throws until JoinGame succeeds again.
    /// </summary>
    protected override void ClearData(object data) {
        Player = null;
        PlayerRecord = null;
    }

}
