/*
 * Shows the loot gathered by exploring and lets the player claim it. Enabling the frame registers
 * both response handlers and requests the explore data. That response updates the explore window
 * and builds one slot per item id and count pair in WR_Item. Claiming sends a request only when
 * loot is shown and the knapsack check passes. A successful claim updates the explore window and
 * closes the frame.
 */
using System.Collections.Generic;
using UnityEngine;
using Module_Lib;
using Module_Lib.Define;
using ExitGames.Client.Photon;

public class EW_ReceiveFrame : FrameBase 
{
	public GameObject itemSlotPrefab;
	public RectTransform container;
	
	/// <summary>
	/// Mirrors the shown slots, so the claim button can tell whether any loot is listed.
	/// </summary>
	private List<Module_Lib.Define.Item> itemList = new List<Module_Lib.Define.Item>();

	void OnEnable()
	{
		CmdEvent.Add(Command.PVE_Explore_GetData, CmdCall_PVE_Explore_GetData);
		CmdEvent.Add(Command.PVE_Explore_ClaimItem, CmdCall_PVE_Explore_ClaimItem);

		Cmd_PVE.Explore_GetData();
	}

	void OnDisable()
	{
		CmdEvent.Remove(Command.PVE_Explore_GetData, CmdCall_PVE_Explore_GetData);
		CmdEvent.Remove(Command.PVE_Explore_ClaimItem, CmdCall_PVE_Explore_ClaimItem);

		// 清空战利品
		for (int i = 0; i < this.container.childCount; i++)
		{
			Destroy(this.container.GetChild(i).gameObject);
		}
		this.itemList.Clear();
	}

	/// <summary>
	/// Appends to the existing slots rather than replacing them. The height is 12 plus 74 per row
	/// of six, so 13 items give 12 + 3*74 = 234.
	/// </summary>
	void UpdateUI(List<KeyValue> kvList)
	{
		for (int i = 0; i < kvList.Count; i++)
		{
			Module_Lib.Define.Item item = LocalData_Item.Instance.GetItem(kvList[i].key).Clone();
			item.Count = kvList[i].value;
			this.itemList.Add(item);

			ItemSlot slot = Instantiate(this.itemSlotPrefab, this.container).GetComponent<ItemSlot>();
			slot.Init(item, SelectSlotCall);
		}

		// 修改容器高度
		this.container.sizeDelta = new Vector2(0, 12 + ((kvList.Count - 1) / 6 + 1) * 74);
	}

	public void OnCliamButton()
	{
		AudioMgr.Instance.PlaySE(SE.Button2);

		if(this.itemList.Count == 0)
		{
			Prompt.Instance.ShowMessage("没有可领取的战利品");
			return;
		}
		
		// 检测背包剩余
		if(!GameData_Knapsack.Instance.CheckKnapsackSurplust())
		{
			return;
		}
		
		// Reached only after the knapsack check passes; when the check fails, this method returns
		// without showing anything itself.
		Cmd_PVE.Explore_ClaimItem();
	}

	public void OnCancelButton()
	{
		AudioMgr.Instance.PlaySE(SE.Close);

		Hide(false);
	}

	void SelectSlotCall(ItemSlot slot)
	{
		UIMgr.Instance.modal_ItemTips.Show(slot.itemBase, Modal_ItemTips.TipsOperate.None);
	}

	void CmdCall_PVE_Explore_GetData(OperationResponse operationResponse)
	{
		Module_Lib.Define.ExploreInfo exploreInfo = Module_Lib.CmdTools.GetParameters<Module_Lib.Define.ExploreInfo>(operationResponse.Parameters, ParameterCode.Explore, false);

		UIMgr.Instance.exploreWindow.SetExploreInfo(exploreInfo, true);

		List<KeyValue> kvList = KeyValue.ToList(exploreInfo.WR_Item);
		this.UpdateUI(kvList);
	}

	void CmdCall_PVE_Explore_ClaimItem(OperationResponse operationResponse)
	{
		// A non-success response leaves the frame open with the loot still listed.
		if(operationResponse.ReturnCode == (short)ReturnCode.Success)
		{
			Module_Lib.Define.ExploreInfo exploreInfo = Module_Lib.CmdTools.GetParameters<Module_Lib.Define.ExploreInfo>(operationResponse.Parameters, ParameterCode.Explore, false);
	
			UIMgr.Instance.exploreWindow.SetExploreInfo(exploreInfo, false);
	
			// Closes through OnCancelButton, which also plays the close sound.
			this.OnCancelButton();
		}
	}

}
