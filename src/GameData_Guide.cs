/*
 * Holds the player's guide progress as one Guide object. A successful data response replaces it
 * and runs its Init, and each successful completion response adds the returned GuideType to it.
 * The ClearGameData event sets it back to null.
 */
using System;
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;

/// <summary>
/// 引导数据
/// </summary>
public class GameData_Guide : GameDataBase
{
	/// <summary>
	/// 单例
	/// </summary>
	private static GameData_Guide _instance;

	#region 属性
	/// <summary>
	/// 单例
	/// </summary>
	public static GameData_Guide Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameData_Guide();
			}
			return _instance;
		}
	}
	/// <summary>
	/// 引导数据
	/// </summary>
	public Guide Guide { get; private set; }
	#endregion

	#region 方法
	/// <summary>
	/// 初始化
	/// </summary>
	public override void Init()
	{
		GameEvent.Add(GameEventCode.ClearGameData, ClearData);

		#region 请求事件
		CmdEvent.Add(Command.GameData_Guide_GetData, CmdCall_GetData);
		CmdEvent.Add(Command.GameData_Guide_Complete, CmdCall_Complete);
		#endregion
	}


	#region 指令事件
	/// <summary>
	/// 获取数据
	/// </summary>
	/// <param name="operationResponse"></param>
	private void CmdCall_GetData(OperationResponse operationResponse)
	{
		if (operationResponse.ReturnCode == (short)ReturnCode.Success)
		{
			Guide = CmdTools.GetParameters<Guide>(operationResponse.Parameters, ParameterCode.Data);
			// Init runs on the newly received object before any completion response can call Add
			// on it.
			Guide.Init();
		}
	}

	/// <summary>
	/// 完成
	/// </summary>
	/// <param name="operationResponse"></param>
	private void CmdCall_Complete(OperationResponse operationResponse)
	{
		if (operationResponse.ReturnCode == (short)ReturnCode.Success)
		{
			GuideType type = CmdTools.GetParameters<GuideType>(operationResponse.Parameters, ParameterCode.Type);
			// Guide must have been loaded by CmdCall_GetData; a completion reply arriving first,
			// or after ClearData, finds Guide null.
			Guide.Add(type);
		}
	}
	#endregion
	#endregion

	#region 重写方法
	/// <summary>
	/// 清除数据
	/// </summary>
	protected override void ClearData(object data)
	{
		Guide = null;
	}
	#endregion
}
