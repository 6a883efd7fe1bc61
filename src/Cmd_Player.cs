/*
 * Sends player progression requests under the Player head, clearing one shared dictionary per
 * call. Level up, job transfer, record and stamina recovery send only a command code. The talent
 * level and reset requests add a PetDepartment under ParameterCode.Type, and the talent point
 * breakthrough adds an ID.
 */
using System.Collections.Generic;
using Module_Lib;

public static class Cmd_Player 
{
    static Dictionary<byte, object> data = new Dictionary<byte, object>();

    const CommandHead Head = CommandHead.Player;

    /// <summary>
    /// 玩家升级
    /// </summary>
    public static void UpLv()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Player_LvUp);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 玩家转职
    /// </summary>
    public static void JobTransfer()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Player_Turn);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 天赋升级
    /// </summary>
    public static void UpTalentLv(Define.PetDepartment department)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Player_TalentUp);
        // Talent level up and talent reset use the same department key, so they accept the same
        // department values.
        CmdTools.AddParameters(data, ParameterCode.Type, department);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 天赋点突破
    /// </summary>
    public static void UpTalentPoint(long id)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Player_TalentPointUp);
        // The breakthrough names its talent point by a long ID under ParameterCode.ID instead of
        // by a department.
        CmdTools.AddParameters(data, ParameterCode.ID, id);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 天赋重置
    /// </summary>
    public static void ResetTalentPoint(Define.PetDepartment department)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Player_TalentReset);
        CmdTools.AddParameters(data, ParameterCode.Type, department);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 请求玩家信息
    /// </summary>
    public static void GetPlayerRecord()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Player_Record);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 恢复体力
    /// </summary>
    public static void RecoveryPhy()
    {
        data.Clear();
        // Stamina recovery sends Command.Player_Recovery with no amount, so the dictionary holds
        // only the command code.
        CmdTools.AddCommand(data, Command.Player_Recovery);
        PhotonEngine.Instance.SendRequest(Head, data);
    }
}
