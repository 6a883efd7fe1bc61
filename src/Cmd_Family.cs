/*
 * Builds and sends family requests. The queries cover the family, its members, applications and
 * recommendations. The actions cover creating, dissolving, joining and leaving a family, managing
 * members, upgrading technology, editing the notice, name and tag, signing in and chatting. Every
 * method works the same way on one shared dictionary: it clears the dictionary, writes the command
 * code with CmdTools.AddCommand, adds any parameters, then sends it under the Family head through
 * PhotonEngine.Instance.SendRequest. None of the methods return a value.
 */
using System.Collections.Generic;
using Module_Lib;
using Module_Lib.Define;

public static class Cmd_Family
{
    const CommandHead Head = CommandHead.Family;
    /// <summary>
    /// Shared by every method below. The Clear at the start of each method stops keys from an
    /// earlier request, such as a Param04_Long id, from going out with a request that takes no
    /// parameters.
    /// </summary>
    static Dictionary<byte, object> data = new Dictionary<byte, object>();

    public static void GetData()
    {
        // Sends the command code alone; no id parameter is added.
        data.Clear();
        CmdTools.AddCommand(data, Command.FamilySearch_ById);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    ///家族整体数据
    public static void GetPlayerWholeData()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.FamilySearch_WholeData);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    ///获取申请列表
    public static void GetApplyList()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.FamilySearch_ApplyList);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    ///家族成员列表
    public static void GetMemberList()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.FamilySearch_MemberList);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    ///获取家族推荐列表
    public static void GetRecommendList()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.FamilySearch_RecommendList);
        PhotonEngine.Instance.SendRequest(Head, data);
    }
    
    ///家族创建
    public static void Create(string name,string tag)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Family_Create);
        // Create is the only method here that sends two strings: the name under Param07_String and
        // the tag under Param08_String. Swapping the two lines would send each value under the
        // other's key.
        CmdTools.AddParameters(data,ParameterCode.Param07_String,name);
        CmdTools.AddParameters(data,ParameterCode.Param08_String,tag);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    ///家族解散
    public static void Dissolution()
    {
        // Dissolution, CancelDissolution and ConfirmDissolution are three separate commands with
        // no parameters, and nothing here enforces an order between them.
        data.Clear();
        CmdTools.AddCommand(data, Command.Family_Dissolution);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    ///取消解散
    public static void CancelDissolution()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Family_Cancel_Dissolution);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    ///确认解散
    public static void ConfirmDissolution()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Family_Confirm_Dissolution);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    ///家族申请
    public static void Apply(long familyId)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Family_Apply);
        // The family to join is identified by its long id under Param04_Long.
        CmdTools.AddParameters(data,ParameterCode.Param04_Long,familyId);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    ///接受申请
    public static void AcceptApply(long targetId)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Family_Accept_Apply);
        // Accepting, refusing, expelling and both position changes all put the target member's id
        // under the same Param04_Long key, so only the command code tells them apart.
        CmdTools.AddParameters(data,ParameterCode.Param04_Long,targetId);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    ///拒绝申请
    public static void RefuseApply(long targetId)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Family_Refuse_Apply);
        CmdTools.AddParameters(data,ParameterCode.Param04_Long,targetId);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    ///退出家族
    public static void Leave()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Family_Leave);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    ///驱逐家族成员
    public static void Expel(long targetId)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Family_Expel);
        CmdTools.AddParameters(data,ParameterCode.Param04_Long,targetId);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    ///修改成员职位(向上)
    public static void UpPosition(long targetId)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Family_Up_Position);
        CmdTools.AddParameters(data,ParameterCode.Param04_Long,targetId);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    ///修改成员职位(向下)
    public static void DownPosition(long targetId)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Family_Down_Position);
        CmdTools.AddParameters(data,ParameterCode.Param04_Long,targetId);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    ///获取家族科技等级
    public static void GetTechnology()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Family_Get_Technology);
        PhotonEngine.Instance.SendRequest(Head, data);
    }


    ///家族技能升级
    public static void UpTechnology(PetDepartment department, int index)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Family_Up_Technology);
        // The department enum value is passed as is under Param10_Int, and the index under
        // Param06_Int.
        CmdTools.AddParameters(data,ParameterCode.Param10_Int,department);
        CmdTools.AddParameters(data,ParameterCode.Param06_Int,index);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    ///修改家族公告
    public static void SetNotice(string content)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Family_Set_Notice);
        // Notice, name, tag, recruit and chat text all use Param08_String, so the command code
        // alone decides how the text is used.
        CmdTools.AddParameters(data,ParameterCode.Param08_String,content);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    ///修改家族名称
    public static void SetName(string name)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Family_Set_Name);
        CmdTools.AddParameters(data,ParameterCode.Param08_String,name);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    ///修改家族标签
    public static void SetTag(string tag)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Family_Set_Tag);
        CmdTools.AddParameters(data,ParameterCode.Param08_String,tag);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    ///每日签到
    public static void Sign()
    {
        data.Clear();
        // Sends no parameters; the command code alone marks the daily family sign-in.
        CmdTools.AddCommand(data, Command.Family_Set_Sign);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    ///招人信息
    public static void Recruit(string content)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Family_Chat_Recruit);
        // Recruit and FamilyChat differ only in their command code, and both pass the content
        // string unchanged.
        CmdTools.AddParameters(data,ParameterCode.Param08_String,content);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    ///家族聊天
    public static void FamilyChat(string content)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Family_Chat_Family);
        CmdTools.AddParameters(data,ParameterCode.Param08_String,content);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    ///家族聊天缓存
    public static void GetFamilyCache()
    {
        data.Clear();
        // Takes no arguments, so no message count or range is sent with the cache request.
        CmdTools.AddCommand(data, Command.Family_Chat_GetFamilyCache);
        PhotonEngine.Instance.SendRequest(Head, data);
    }
}
