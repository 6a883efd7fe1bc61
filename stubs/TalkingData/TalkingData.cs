// Stand-in for the TalkingData analytics SDK: records each call in memory and sends nothing.
using System.Collections.Generic;
using System.Linq;

public static class TalkingDataGA {
    // Every call to the SDK, one line each, e.g. "OnEvent 野外探险战斗 {=}".
    public static readonly List<string> Calls = new List<string>();

    public static void OnStart(string appId, string channelId) {
        Calls.Add("OnStart " + appId + " " + channelId);
    }

    public static void OnEnd() {
        Calls.Add("OnEnd");
    }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters) {
        Calls.Add("OnEvent " + actionId + " {" + string.Join(",", parameters.Select(p => p.Key + "=" + p.Value)) + "}");
    }
}

public class TDGAAccount {
    public string AccountId { get; private set; }

    public static TDGAAccount SetAccount(string accountId) {
        TalkingDataGA.Calls.Add("SetAccount " + accountId);
        return new TDGAAccount { AccountId = accountId };
    }

    public void SetLevel(int level) {
        TalkingDataGA.Calls.Add("SetLevel " + AccountId + " " + level);
    }

    public void SetAccountName(string accountName) {
        TalkingDataGA.Calls.Add("SetAccountName " + AccountId + " " + accountName);
    }

    public void SetGameServer(string gameServer) {
        TalkingDataGA.Calls.Add("SetGameServer " + AccountId + " " + gameServer);
    }
}

public static class TDGAVirtualCurrency {
    public static void OnReward(double virtualCurrencyAmount, string reason) {
        TalkingDataGA.Calls.Add("OnReward " + virtualCurrencyAmount + " " + reason);
    }
}
