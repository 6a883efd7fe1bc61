/*
 * Keeps the client's copy of the player's mail, split by mail type, in two views that hold the
 * same Mail objects: an id map per type for lookup and a list per type for display. Init must run
 * first, because the server responses and events only reach this class through the handlers it
 * registers there. A successful get-data response replaces everything, an add event appends one
 * mail to both views, and a remove response drops it from both. A receive-item response only
 * changes that mail's item state, and ClearGameData empties both views.
 */
using System.Collections.Generic;
using Module_Lib;
using Module_Lib.Define;
using ExitGames.Client.Photon;

public class GameData_Mail : GameDataBase {
    private static GameData_Mail _instance;

    /// <summary>
    /// Lists hold the same objects as mailDict, so a change made through one view, such as an item
    /// state set to Used, is seen through the other.
    /// </summary>
    private Dictionary<MailType, List<Mail>> mailDictList = new Dictionary<MailType, List<Mail>>();
    private Dictionary<MailType, Dictionary<long, Mail>> mailDict = new Dictionary<MailType, Dictionary<long, Mail>>();

    public static GameData_Mail Instance {
        get {
            if (_instance == null) {
                _instance = new GameData_Mail();
            }
            return _instance;
        }
    }

    public GameData_Mail() {

    }

    public override void Init() {
        GameEvent.Add(GameEventCode.ClearGameData, ClearData);

        CmdEvent.Add(Command.MailGetData, CmdCall_GetData);
        CmdEvent.Add(Command.MailReceiveItem, CmdCall_ReceiveItem);
        CmdEvent.Add(Command.MailRemove, CmdCall_Remove);
        Event.Add(EventCode.MailAdd, EventCall_Add);
    }

    /// <summary>
    /// Returns the stored list itself, so callers see later updates and any change they make alters
    /// the held state; the indexer throws KeyNotFoundException for a type with no loaded or added
    /// mail.
    /// </summary>
    public List<Mail> GetMailList(MailType mailType) {
        return mailDictList[mailType];
    }

    /// <summary>
    /// The Mail is looked up by id first so that it can then be taken out of the list, which is not
    /// keyed; the id must exist under that type or the indexer throws.
    /// </summary>
    private void RemoveMail(MailType type,long mailId) {
        var tmpMail = mailDict[type][mailId];
        mailDict[type].Remove(mailId);
        mailDictList[type].Remove(tmpMail);
    }

    private void CmdCall_GetData(OperationResponse operationResponse) {
        if (operationResponse.ReturnCode == (short)ReturnCode.Succeed) {
            // The whole id map is replaced, and the lists are built again from it, so a second
            // load holds the same Mail objects as the map.
            mailDict = operationResponse.Parameters.GetParameters<Dictionary<MailType, Dictionary<long, Mail>>>(ParameterCode.MailDict, true);
            mailDictList.Clear();
            foreach (var type in mailDict) {
                var mailType = type.Key;
                var tmpDict = type.Value;
                if (!mailDictList.ContainsKey(mailType)) {
                    mailDictList.Add(mailType, new List<Mail>());
                }
                foreach (var mail in tmpDict) {
                    mailDictList[mailType].Add(mail.Value);
                }
            }
        }
    }
    private void CmdCall_ReceiveItem(OperationResponse operationResponse) {
        if (operationResponse.ReturnCode == (short)ReturnCode.Succeed) {
            long mailId = operationResponse.Parameters.GetParameters<long>(ParameterCode.MailId);
            MailType type = operationResponse.Parameters.GetParameters<MailType>(ParameterCode.MailType);
            // The mail stays in both views; because the list entry is the same object, list
            // readers see the new state too.
            mailDict[type][mailId].ItemState = MailItemState.Used;
        }
    }
    private void CmdCall_Remove(OperationResponse operationResponse) {
        if (operationResponse.ReturnCode == (short)ReturnCode.Succeed) {
            long mailId = operationResponse.Parameters.GetParameters<long>(ParameterCode.MailId);
            MailType type = operationResponse.Parameters.GetParameters<MailType>(ParameterCode.MailType);
            RemoveMail(type, mailId);
        }
    }
    private void EventCall_Add(EventData eventData) {
        Mail mail = eventData.Parameters.GetParameters<Mail>(ParameterCode.Base);
        var mailType = mail.Type;
        if (!mailDict.ContainsKey(mailType)) {
            mailDict.Add(mailType, new Dictionary<long, Mail>());
        }
        // Dictionary.Add throws ArgumentException on an id already stored for this type, so a
        // repeated event fails before the list is touched and the two views stay equal.
        mailDict[mailType].Add(mail.Id, mail);
        if (!mailDictList.ContainsKey(mailType)) {
            mailDictList.Add(mailType, new List<Mail>());
        }
        mailDictList[mailType].Add(mail);
    }
    /// <summary>
    /// Contents are cleared rather than the maps replaced; after a get-data load, mailDict is the
    /// map taken from that response.
    /// </summary>
    protected override void ClearData(object data) {
        mailDictList.Clear();
        mailDict.Clear();
    }
}
