using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;
using UnityEngine;

/// <summary>
/// 游戏数据
/// </summary>
public abstract class GameDataBase
{
    /// <summary>
    /// 初始化
    /// </summary>
    public abstract void Init();

    /// <summary>
    /// 清空游戏数据
    /// </summary>
    /// <param name="data">传入数据</param>
    protected abstract void ClearData(object data);
}
