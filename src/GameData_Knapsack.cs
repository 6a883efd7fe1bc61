/*
 * Caches the player's three bags (ordinary items, equipment and eggs), each as a capacity record
 * plus an item list, and answers lookups over them by MainType. The capacity records come from the
 * item-list response. Later success responses patch records or single items in place: expansion
 * adds 5 slots, strengthen and transfer change Strengthen on equipment, and aptitude refresh
 * rewrites an egg's DynamicPar_1. Capacity checks read the equipment and egg records, so the
 * item-list response must arrive before them, and the ClearGameData event empties the lists and
 * drops the records.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;

/// <summary>
/// 背包数据
/// </summary>
public class GameData_Knapsack : GameDataBase
{
	/// <summary>
	/// 单例
	/// </summary>
	private static GameData_Knapsack _instance;
	/// <summary>
	/// 背包数据
	/// </summary>
	private Knapsack_Item knapsackItem;
	/// <summary>
	/// 背包数据
	/// </summary>
	private Knapsack_Equip knapsackEquip;
	/// <summary>
	/// 背包数据
	/// </summary>
	private Knapsack_Egg knapsackEgg;

	/// <summary>
	/// 道具列表
	/// </summary>
	private List<Item> itemList = new List<Item>();
	/// <summary>
	/// 装备列表
	/// </summary>
	private List<Item> equipList = new List<Item>();
	/// <summary>
	/// 精灵蛋列表
	/// </summary>
	private List<Item> eggList = new List<Item>();


	#region 属性
	/// <summary>
	/// 单例
	/// </summary>
	public static GameData_Knapsack Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameData_Knapsack();
			}
			return _instance;
		}
	}
	#endregion

	#region 方法

	/// <summary>
	/// 初始化
	/// </summary>
	public override void Init()
	{
		GameEvent.Add(GameEventCode.ClearGameData, ClearData);

		#region 请求事件
		CmdEvent.Add(Command.GameData_Knapsack_RequestItemList, CmdCall_RequestItemList);

		CmdEvent.Add(Command.GameData_Knapsack_Expansion, CmdCall_Expansion);
		CmdEvent.Add(Command.GameData_Knapsack_EquipStrengthen, CmdCall_EquipStrengthen);
		CmdEvent.Add(Command.GameData_Knapsack_EquipStrengthenTransfer, CmdCall_EquipStrengthenTransfer);
		CmdEvent.Add(Command.GameData_Knapsack_EggRefreshAp, CmdCall_EggRefreshAp);
		#endregion

	}

	#region 数据事件
	/// <summary>
	/// 获得道具背包信息
	/// </summary>
	public Knapsack_Item GetItemKnapsack()
	{
		return knapsackItem;
	}
	/// <summary>
	/// 获得装备背包信息
	/// </summary>
	public Knapsack_Equip GetEquipKnapsack()
	{
		return knapsackEquip;
	}
	/// <summary>
	/// 获得精灵蛋背包信息
	/// </summary>
	public Knapsack_Egg GetEggKnapsack()
	{
		return knapsackEgg;
	}


	/// <summary>
	/// 获得装备背包的剩余数量
	/// </summary>
	public short GetEquipKnapsackSurplusCount()
	{
		// Free slots are MaxCount minus Count, narrowed to short; for example, MaxCount 30 and
		// Count 28 give 2. A null knapsackEquip, before loading or after clearing, throws here.
		return (short)(knapsackEquip.MaxCount - knapsackEquip.Count);
	}
	/// <summary>
	/// 获得精灵蛋背包的剩余数量
	/// </summary>
	public short GetEggKnapsackSurplusCount()
	{
		return (short)(knapsackEgg.MaxCount - knapsackEgg.Count);
	}
	/// <summary>
	/// 检测背包的剩余数量
	/// </summary>
	public bool CheckKnapsackSurplust()
	{
		// Equipment is checked first, so when both bags are full only the equipment message
		// appears; true means both bags have at least one free slot.
		if (GetEquipKnapsackSurplusCount() <= 0)
		{
			Prompt.Instance.ShowMessage("你的装备背包已满，至少需要1个空位");
			return false;
		}
		if (GetEggKnapsackSurplusCount() <= 0)
		{
			Prompt.Instance.ShowMessage("你的精灵蛋背包已满，至少需要1个空位");
			return false;
		}
		return true;
	}
	#endregion

	#region 容器方法
	/// <summary>
	/// 获得道具列表
	/// </summary>
	public List<Item> GetItemList(bool newList = false)
	{//拷贝列表
		if (newList)
		{
			// With newList true, a shallow copy is returned that callers may reorder or filter;
			// otherwise the live list is returned, and changes to it alter the cached bag.
			return new List<Item>(itemList);
		}
		return itemList;
	}
	/// <summary>
	/// 获得装备列表
	/// </summary>
	public List<Item> GetEquipList(bool newList = false)
	{//拷贝列表
		if (newList)
		{
			return new List<Item>(equipList);
		}
		return equipList;
	}
	/// <summary>
	/// 获得精灵蛋列表
	/// </summary>
	public List<Item> GetEggList(bool newList = false)
	{//拷贝列表
		if (newList)
		{
			return new List<Item>(eggList);
		}
		return eggList;
	}

	/// <summary>
	/// 获得道具
	/// </summary>
	/// <param name="type">类型</param>
	/// <param name="itemId">道具Id</param>
	/// <returns></returns>
	public Item GetItemByItemId(MainType type, int itemId)
	{
		// Returns the first item whose ItemId matches, or null when none does or when type is not
		// one of the three bag types.
		switch (type)
		{
			case MainType.道具:
				return itemList.Find(x => x.ItemId == itemId);
			case MainType.装备:
				return equipList.Find(x => x.ItemId == itemId);
			case MainType.精灵蛋:
				return eggList.Find(x => x.ItemId == itemId);
		}
		return null;
	}

	/// <summary>
	/// 获得道具
	/// </summary>
	/// <param name="type">类型</param>
	/// <param name="id">具体的Id</param>
	/// <returns></returns>
	public Item GetItemById(MainType type, long id)
	{
		// Same search as GetItemByItemId but on the long Id, which the strengthen, transfer and
		// egg-refresh handlers use to find the item to change.
		switch (type)
		{
			case MainType.道具:
				return itemList.Find(x => x.Id == id);
			case MainType.装备:
				return equipList.Find(x => x.Id == id);
			case MainType.精灵蛋:
				return eggList.Find(x => x.Id == id);
		}
		return null;
	}

	/// <summary>
	/// 根据类型获得道具列表
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	public List<Item> GetItemListByType(MainType type, int subType)
	{
		// Collects the chosen bag's items whose SubType equals subType; the result is a new list
		// that holds the same Item objects.
		List<Item> list = new List<Item>();
		List<Item> knapsackList = null;
		if (type == MainType.道具)
		{
			knapsackList = GetItemList();
		}
		else if (type == MainType.装备)
		{
			knapsackList = GetEquipList();
		}
		else if (type == MainType.精灵蛋)
		{
			knapsackList = GetEggList();
		}
		// If type is none of the three handled values, knapsackList stays null and this line throws.
		for (int i = 0; i < knapsackList.Count; i++)
		{
			if (knapsackList[i].SubType == subType)
			{
				list.Add(knapsackList[i]);
			}
		}
		return list;
	}
	#endregion

	#region 指令方法
	/// <summary>
	/// 请求道具背包数据
	/// </summary>
	/// <param name="operationResponse"></param>
	private void CmdCall_RequestItemList(OperationResponse operationResponse)
	{
		// The three bags are read from separate parameters.
		if (operationResponse.ReturnCode == (short)ReturnCode.Success)
		{
			knapsackItem = CmdTools.GetParameters<Knapsack_Item>(operationResponse.Parameters, ParameterCode.Item_1);
			knapsackEquip = CmdTools.GetParameters<Knapsack_Equip>(operationResponse.Parameters, ParameterCode.Item_2);
			knapsackEgg = CmdTools.GetParameters<Knapsack_Egg>(operationResponse.Parameters, ParameterCode.Item_3);
			// Count on each record is reset to 0 after reading, so received counts are not kept;
			// with MaxCount 30, the surplus getters then report 30 free slots until Count changes.
			knapsackItem.Count = 0;
			knapsackEquip.Count = 0;
			knapsackEgg.Count = 0;
		}
	}

	/// <summary>
	/// 扩充容量
	/// </summary>
	/// <param name="operationResponse"></param>
	private void CmdCall_Expansion(OperationResponse operationResponse)
	{ //请求成功
		if (operationResponse.ReturnCode == (short)ReturnCode.Success)
		{
			MainType type = CmdTools.GetParameters<MainType>(operationResponse.Parameters, ParameterCode.Type);
			if (type == MainType.装备)
			{
				// Only the equipment and egg bags grow, each by 5 slots per success, for example
				// from MaxCount 30 to 35; any other type, including the item bag, is ignored.
				knapsackEquip.MaxCount += 5;
			}
			else if (type == MainType.精灵蛋)
			{
				knapsackEgg.MaxCount += 5;
			}
		}
	}


	/// <summary>
	/// 装备强化
	/// </summary>
	/// <param name="operationResponse"></param>
	private void CmdCall_EquipStrengthen(OperationResponse operationResponse)
	{
		if (operationResponse.ReturnCode == (short)ReturnCode.Success)
		{
			long id = CmdTools.GetParameters<long>(operationResponse.Parameters, ParameterCode.ItemId);
			Item item = GetItemById(MainType.装备, id);
			// Raises the strengthen level by one; the item must be in equipList, because
			// GetItemById returns null otherwise.
			item.Strengthen++;
		}
	}

	/// <summary>
	/// 装备转移
	/// </summary>
	/// <param name="operationResponse"></param>
	private void CmdCall_EquipStrengthenTransfer(OperationResponse operationResponse)
	{
		if (operationResponse.ReturnCode == (short)ReturnCode.Success)
		{
			long id = CmdTools.GetParameters<long>(operationResponse.Parameters, ParameterCode.ItemId);
			long targetId = CmdTools.GetParameters<long>(operationResponse.Parameters, ParameterCode.TargetId);
			Item item = GetItemById(MainType.装备, id);
			Item targetItem = GetItemById(MainType.装备, targetId);
			// Order matters: the target takes the source's level before the source is zeroed, so
			// source 7 and target 2 end as 0 and 7.
			targetItem.Strengthen = item.Strengthen;
			item.Strengthen = 0;
		}
	}

	/// <summary>
	/// 精灵蛋刷新资质
	/// </summary>
	/// <param name="operationResponse"></param>
	private void CmdCall_EggRefreshAp(OperationResponse operationResponse)
	{
		if (operationResponse.ReturnCode == (short)ReturnCode.Success)
		{
			long id = CmdTools.GetParameters<long>(operationResponse.Parameters, ParameterCode.ItemId);
			string dynamicPar1 = CmdTools.GetParameters<string>(operationResponse.Parameters, ParameterCode.DynamicPar_1);
			Item item = GetItemById(MainType.精灵蛋, id);
			// The refreshed aptitude string is stored exactly as received and is not parsed here.
			item.DynamicPar_1 = dynamicPar1;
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
		// The lists are cleared in place, so lists handed out by the getters with newList false
		// become empty rather than stale.
		itemList.Clear();
		equipList.Clear();
		eggList.Clear();
		knapsackItem = null;
		knapsackEquip = null;
		knapsackEgg = null;
	}
	#endregion
}
