/*
 * Sends magic array requests under the MagicHouse head, clearing and refilling one shared
 * dictionary on each call. The data and MP recovery requests carry only a command code, while
 * injection and summoning also send a PetDepartment under ParameterCode.Type.
 */
using System.Collections.Generic;
using Module_Lib;

/// <summary>
/// 魔力方阵系统
/// </summary>
public static class Cmd_MagicHouse 
{
    static Dictionary<byte, object> data = new Dictionary<byte, object>();

    const CommandHead Head = CommandHead.MagicHouse;

    /// <summary>
    /// 获取魔力方阵数据
    /// </summary>
    public static void GetMagicArrayData()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.MH_MagicHouseData);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 魔力恢复
    /// </summary>
    public static void RecoveryMP()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.MH_MPH);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 魔力注入
    /// </summary>
    public static void InjectionMP(Define.PetDepartment department)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.MH_MPInjec);
        CmdTools.AddParameters(data, ParameterCode.Type, department);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 召唤宠物
    /// </summary>
    public static void CallPet(Define.PetDepartment department)
    {
        data.Clear(); 
        CmdTools.AddCommand(data, Command.MH_SummonedPet);
        // Injection and summoning send the same department key, so the command code is what tells
        // the server which action is meant.
        CmdTools.AddParameters(data, ParameterCode.Type, department);
        PhotonEngine.Instance.SendRequest(Head, data);
    }
}
