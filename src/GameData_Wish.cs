/*
 * Caches the player's Wish object. A successful GetInfo response replaces it with the DataObject
 * parameter, and so does a successful Vow response. ClearGameData sets it to null, so GetWish
 * returns null until the next successful response.
 */
using Module_Lib;
using Module_Lib.Define;
using UnityEngine;
using ExitGames.Client.Photon;

public class GameData_Wish : GameDataBase
{
    private static GameData_Wish _instance;

    /// <summary>
    /// 许愿数据
    /// </summary>
    private Wish wish;

    public static GameData_Wish Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameData_Wish();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 添加监听
    /// </summary>
    public override void Init()
    {
        GameEvent.Add(GameEventCode.ClearGameData, ClearData);

        CmdEvent.Add(Command.Wish_GetInfo, CmdCall_GetInfo);
        CmdEvent.Add(Command.Wish_Vow, CmdCall_Vow);
    }

    /// <summary>
    /// 获取许愿数据
    /// </summary>
    public Wish GetWish()
    {
        // May return null, both before any successful response and after ClearData.
        return wish;
    }

    /// <summary>
    /// 调用请求 获取许愿数据
    /// </summary>
    private void CmdCall_GetInfo(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (int)ReturnCode.Succeed)
        {
            wish = CmdTools.GetParameters<Wish>(
                operationResponse.Parameters,
                ParameterCode.DataObject,
                false);
        }
    }

    /// <summary>
    /// 调用请求 请求许愿
    /// </summary>
    private void CmdCall_Vow(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (int)ReturnCode.Succeed)
        {
            // The Vow response carries the full updated Wish, so it replaces the cached object
            // instead of changing it locally.
            wish = CmdTools.GetParameters<Wish>(
                 operationResponse.Parameters,
                ParameterCode.DataObject,
                false);
        }
    }

    /// <summary>
    /// 清除数据
    /// </summary>
    protected override void ClearData(object data)
    {
        // GetWish returns null from here until the next GetInfo or Vow success.
        wish = null;
    }
}
