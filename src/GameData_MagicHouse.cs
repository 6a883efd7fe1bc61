/*
 * Mirrors the server's magic array on the client: a general MP pool plus pools for the five
 * departments handled below. The data response replaces the whole MagicArray. Recovery responses
 * overwrite MP and LastRequestTime with server values, while injection and summoning responses
 * adjust pools locally by fixed amounts. Every update assumes MagicArray was loaded first, and
 * ClearGameData resets it to null.
 */
using System;
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;

/// <summary>
/// 魔法屋
/// </summary>
public class GameData_MagicHouse : GameDataBase
{
	/// <summary>
	/// 单例
	/// </summary>
	private static GameData_MagicHouse _instance;

	#region 属性
	/// <summary>
	/// 单例
	/// </summary>
	public static GameData_MagicHouse Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameData_MagicHouse();
			}
			return _instance;
		}
	}
	/// <summary>
	/// 魔法阵信息
	/// </summary>
	public MagicArray MagicArray { get; private set; }
	#endregion

	#region 方法
	/// <summary>
	/// 初始化
	/// </summary>
	public override void Init()
	{
		GameEvent.Add(GameEventCode.ClearGameData, ClearData);

		#region 请求事件
		CmdEvent.Add(Command.GameData_MagicHouse_GetMagicArrayData, CmdCall_GetMagicArrayData);

		CmdEvent.Add(Command.GameData_MagicHouse_RecoveryMP, CmdCall_RecoveryMP);
		CmdEvent.Add(Command.GameData_MagicHouse_InjectionMP, CmdCall_InjectionMP);
		CmdEvent.Add(Command.GameData_MagicHouse_CallPet, CmdCall_CallPet);
		#endregion
	}


	#region 指令事件
	/// <summary>
	/// 获取魔法阵信息
	/// </summary>
	/// <param name="operationResponse"></param>
	private void CmdCall_GetMagicArrayData(OperationResponse operationResponse)
	{
		if (operationResponse.ReturnCode == (short)ReturnCode.Success)
		{
			MagicArray = CmdTools.GetParameters<MagicArray>(operationResponse.Parameters, ParameterCode.Data);
		}
	}

	/// <summary>
	/// 恢复蓝量
	/// </summary>
	/// <param name="operationResponse"></param>
	private void CmdCall_RecoveryMP(OperationResponse operationResponse)
	{
		if (operationResponse.ReturnCode == (short)ReturnCode.Success)
		{
			// Both values come from the server reply rather than being computed locally, so the
			// client's MP matches the server after each recovery.
			MagicArray.LastRequestTime = CmdTools.GetParameters<DateTime>(operationResponse.Parameters, ParameterCode.Time);
			MagicArray.MP = CmdTools.GetParameters<int>(operationResponse.Parameters, ParameterCode.MP);
		}
	}
	/// <summary>
	/// 注入魔能
	/// </summary>
	/// <param name="operationResponse"></param>
	private void CmdCall_InjectionMP(OperationResponse operationResponse)
	{
		if (operationResponse.ReturnCode == (short)ReturnCode.Success)
		{
			PetDepartment department = CmdTools.GetParameters<PetDepartment>(operationResponse.Parameters, ParameterCode.Type);
			// Moves 1000 from the general pool to the chosen department; for example, MP 5000 and
			// OceanMP 0 become 4000 and 1000. The MP deduction after the switch runs even for a
			// department with no case.
			switch (department)
			{
				case PetDepartment.海洋:
					MagicArray.OceanMP += 1000;
					break;
				case PetDepartment.大地:
					MagicArray.LandMP += 1000;
					break;
				case PetDepartment.森林:
					MagicArray.ForestMP += 1000;
					break;
				case PetDepartment.光明:
					MagicArray.LightMP += 1000;
					break;
				case PetDepartment.幽暗:
					MagicArray.DarkMP += 1000;
					break;
			}
			MagicArray.MP -= 1000;
		}
	}
	/// <summary>
	/// 召唤精灵
	/// </summary>
	/// <param name="operationResponse"></param>
	private void CmdCall_CallPet(OperationResponse operationResponse)
	{
		if (operationResponse.ReturnCode == (short)ReturnCode.Success)
		{
			PetDepartment department = CmdTools.GetParameters<PetDepartment>(operationResponse.Parameters, ParameterCode.Type);
			// Summoning spends 10000 from the Ocean, Land or Forest pool and 20000 from Light or
			// Dark; general MP is untouched, and a department without a case changes nothing.
			switch (department)
			{
				case PetDepartment.海洋:
					MagicArray.OceanMP -= 10000;
					break;
				case PetDepartment.大地:
					MagicArray.LandMP -= 10000;
					break;
				case PetDepartment.森林:
					MagicArray.ForestMP -= 10000;
					break;
				case PetDepartment.光明:
					MagicArray.LightMP -= 20000;
					break;
				case PetDepartment.幽暗:
					MagicArray.DarkMP -= 20000;
					break;
			}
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
		MagicArray = null;
	}
	#endregion
}
