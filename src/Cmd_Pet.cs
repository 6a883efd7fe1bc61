/*
 * Sends pet requests under the Pet head. The list and album fetches carry no parameters, and the
 * per-pet actions put the pet ID under ParameterCode.ID. Actions that involve a second object put
 * it under ParameterCode.TargetId, whether it is a skill or an equipment item. Each call rebuilds
 * the shared dictionary from empty before sending.
 */
using System.Collections.Generic;
using Module_Lib;

public static class Cmd_Pet
{
    static Dictionary<byte, object> data = new Dictionary<byte, object>();

    const CommandHead Head = CommandHead.Pet;

    /// <summary>
    /// 请求宠物列表
    /// </summary>
    public static void RequestPetList()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Pet_List);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 升级
    /// </summary>
    public static void PetUpLv(long pet_id)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Pet_UpLevel);
        CmdTools.AddParameters(data, ParameterCode.ID, pet_id);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 升级技能
    /// </summary>
    public static void UpSkillLv(long pet_id,long skill_id)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Pet_UpSkillLevel);
        // skill_id shares the TargetId key that Equip and Refining use for item IDs, so the
        // command code alone tells the server which kind of ID it is.
        CmdTools.AddParameters(data, ParameterCode.ID, pet_id);
        CmdTools.AddParameters(data, ParameterCode.TargetId, skill_id);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 穿戴装备
    /// </summary>
    public static void Equip(long pet_id, long equip_id)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Pet_Equip);
        CmdTools.AddParameters(data, ParameterCode.ID, pet_id);
        CmdTools.AddParameters(data, ParameterCode.TargetId, equip_id);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 脱下装备
    /// </summary>
    public static void UnEquip(long pet_id, Define.EquipType type)
    {
        data.Clear();
        // Removing equipment sends Command.Pet_Reset with the pet ID and an EquipType rather than
        // an equipment ID, so the piece is named by its EquipType and not by an item ID.
        CmdTools.AddCommand(data, Command.Pet_Reset);
        CmdTools.AddParameters(data, ParameterCode.ID, pet_id);
        CmdTools.AddParameters(data, ParameterCode.Type, type);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 精炼
    /// </summary>
    public static void Refining(long pet_id, long item_id, int index)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Pet_Refining);
        CmdTools.AddParameters(data, ParameterCode.ID, pet_id);
        CmdTools.AddParameters(data, ParameterCode.TargetId, item_id);
        // Refining is the only pet request with three parameters; index is an int under
        // ParameterCode.Index. For example, (5, 42, 1) sends ID=5, TargetId=42 and Index=1.
        CmdTools.AddParameters(data, ParameterCode.Index, index);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 觉醒
    /// </summary>
    public static void Evolution(long pet_id)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Pet_Evolution);
        CmdTools.AddParameters(data, ParameterCode.ID, pet_id);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 宠物分解
    /// </summary>
    public static void Decompose(long pet_id)
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Pet_Decompose);
        CmdTools.AddParameters(data, ParameterCode.ID, pet_id);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 宠物图鉴
    /// </summary>
    public static void GetBook()
    {
        data.Clear();
        CmdTools.AddCommand(data, Command.Pet_Album);
        PhotonEngine.Instance.SendRequest(Head, data);
    }

    /// <summary>
    /// 宠物还原
    /// </summary>
    public static void Reduction(long pet_id)
    {
        data.Clear();
        // Reduction sends Command.Pet_Recovery with only the pet ID, the same payload shape as
        // Decompose and Evolution.
        CmdTools.AddCommand(data, Command.Pet_Recovery);
        CmdTools.AddParameters(data, ParameterCode.ID, pet_id);
        PhotonEngine.Instance.SendRequest(Head, data);
    }
}
