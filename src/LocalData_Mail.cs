/*
 * Turns mail enums into display text: state and type become short labels, with the state labels
 * wrapped in rich-text color tags, and a system sub type becomes a title and body pair. The class
 * holds no tables, so Init does nothing and each method is a standalone switch that other code can
 * call in any order.
 */
using Module_Lib.Define;

// 本地数据_邮件
public class LocalData_Mail
{
    // 实例
    private static LocalData_Mail _instance;

    /// <summary>
    /// 实例
    /// </summary>
    public static LocalData_Mail Instance
    {
        // Lazily creates the shared instance on first access and returns the same object
        // afterwards.
        get
        {
            if (_instance == null)
                _instance = new LocalData_Mail();
            return _instance;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {

    }

    /// <summary>
    /// 获取描述：邮件状态
    /// </summary>
    /// <param name="state">邮件状态</param>
    /// <returns></returns>
    public string GetMailStateDesc(MailState state)
    {
        // Unread and Read each carry their own color tag; any other state returns the plain
        // fallback label meaning none, with no tag.
        switch (state)
        {
            case MailState.Unread:
                return "<color=#0f0>未读</color>";
            case MailState.Read:
                return "<color=#AAA>已读</color>";
        }
        return "无";
    }

    /// <summary>
    /// 获取描述：邮件类型
    /// </summary>
    /// <param name="type">邮件类型</param>
    /// <returns></returns>
    public string GetMailTypeDesc(MailType type)
    {
        // Player and System each get a label; every other type falls back to the label meaning
        // none.
        switch (type)
        {
            case MailType.Player:
                return "玩家邮件";
            case MailType.System:
                return "系统邮件";
        }
        return "无";
    }

    /// <summary>
    /// 获取邮件子项数据
    /// </summary>
    /// <param name="subType"></param>
    /// <param name="title"></param>
    /// <param name="content"></param>
    public void GetMailSubTypeDesc(MailSubType subType, out string title, out string content)
    {
        // Both outputs start empty, so a sub type with no case returns two empty strings. C# also
        // requires out parameters to be assigned on every path.
        title = string.Empty;
        content = string.Empty;
        switch (subType)
        {
            // The login sub type gets a welcome title and message. Each holiday case below only
            // changes the title to name its holiday and shares one greeting body, so adding a
            // holiday means adding one case with its title.
            case MailSubType.Sys_Login:
                title = "欢迎加入放置精灵";
                content = "欢迎新的训练师加入《放置精灵》，这是为您精心准备的礼物，请收下~";
                break;
            case MailSubType.Sys_NewYear:
                title = "元旦节礼物";
                content = "为各位训练师送上节日礼物，祝大家节日快乐~";
                break;
            case MailSubType.Sys_ValentinesDay:
                title = "情人节礼物";
                content = "为各位训练师送上节日礼物，祝大家节日快乐~";
                break;
            case MailSubType.Sys_WomensDay:
                title = "妇女节礼物";
                content = "为各位训练师送上节日礼物，祝大家节日快乐~";
                break;
            case MailSubType.Sys_ArborDay:
                title = "植树节礼物";
                content = "为各位训练师送上节日礼物，祝大家节日快乐~";
                break;
            case MailSubType.Sys_AprilFoolsDay:
                title = "愚人节礼物";
                content = "为各位训练师送上节日礼物，祝大家节日快乐~";
                break;
            case MailSubType.Sys_LaborDay:
                title = "劳动节礼物";
                content = "为各位训练师送上节日礼物，祝大家节日快乐~";
                break;
            case MailSubType.Sys_YouthDay:
                title = "青年节礼物";
                content = "为各位训练师送上节日礼物，祝大家节日快乐~";
                break;
            case MailSubType.Sys_ChildrensDay:
                title = "儿童节礼物";
                content = "为各位训练师送上节日礼物，祝大家节日快乐~";
                break;
            case MailSubType.Sys_Party:
                title = "建党节礼物";
                content = "为各位训练师送上节日礼物，祝大家节日快乐~";
                break;
            case MailSubType.Sys_Army:
                title = "建军节礼物";
                content = "为各位训练师送上节日礼物，祝大家节日快乐~";
                break;
            case MailSubType.Sys_TeachersDay:
                title = "教师节礼物";
                content = "为各位训练师送上节日礼物，祝大家节日快乐~";
                break;
            case MailSubType.Sys_NationalDay:
                title = "国庆节礼物";
                content = "为各位训练师送上节日礼物，祝大家节日快乐~";
                break;
            case MailSubType.Sys_Thanksgiving:
                title = "感恩节礼物";
                content = "为各位训练师送上节日礼物，祝大家节日快乐~";
                break;
            case MailSubType.Sys_ChristmasEve:
                title = "平安夜礼物";
                content = "为各位训练师送上节日礼物，祝大家节日快乐~";
                break;
            case MailSubType.Sys_Chiristmas:
                title = "圣诞节礼物";
                content = "为各位训练师送上节日礼物，祝大家节日快乐~";
                break;
        }
    }
}
