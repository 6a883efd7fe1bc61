/*
 * Sends mailbox requests under the Mail head on one reused dictionary. Reading, collecting
 * attachments and removing all send the mail ID under ParameterCode.ID and the MailType under
 * ParameterCode.Type. Only the command code differs, so the same (mailId, type) pair can be passed
 * to each.
 */
using System.Collections.Generic;
using Module_Lib;

/// <summary>
/// 邮箱系统
/// </summary>
public static class Cmd_Mail
{
    static Dictionary<byte, object> data = new Dictionary<byte, object>();

    const CommandHead Head = CommandHead.Mail;

    /// <summary>
    /// 获取邮件数据
    /// </summary>
    public static void GetData()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.GetMailData);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 阅读邮件
    /// </summary>
    public static void Read(long mailId, Define.MailType type)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.ReadMail);
        // The mail type travels alongside the ID on every per-mail request, so an ID alone is not
        // enough to build one of these calls.
        CmdTools.AddParameters(data, ParameterCode.ID, mailId);
        CmdTools.AddParameters(data, ParameterCode.Type, type);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 收取附件
    /// </summary>
    public static void ReceiveItem(long mailId, Define.MailType type)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.ReceiveMail);
        CmdTools.AddParameters(data, ParameterCode.ID, mailId);
        CmdTools.AddParameters(data, ParameterCode.Type, type);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 移除邮件
    /// </summary>
    public static void Remove(long mailId, Define.MailType type)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.RemoveMail);
        CmdTools.AddParameters(data, ParameterCode.ID, mailId);
        CmdTools.AddParameters(data, ParameterCode.Type, type);
        PhotonEngine.Instance.SendRequest(Head, data);
    }
}
