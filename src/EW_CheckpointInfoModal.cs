/*
 * Shows the idle rewards of the last passed explore checkpoint: hourly experience, hourly gold,
 * and one slot for each item the checkpoint lists. Progress is read from the explore window each
 * time the modal is enabled, and the slots are built then. The slots are destroyed on disable, so
 * reopening the modal never stacks old slots. Clicking a slot opens the item tips.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Module_Lib;
using Module_Lib.Define;
using ExitGames.Client.Photon;

public class EW_CheckpointInfoModal : FrameBase 
{
	public Text text_checkpoint;
	public Text text_exp;
	public GoldFrame goldFrame;
	public GameObject itemSlotPrefab;
	public RectTransform itemSlotContainer;

	/// <summary>
	/// Tracks the slots created in UpdateUI so OnDisable can destroy exactly those.
	/// </summary>
	private List<ItemSlot> itemSlotList = new List<ItemSlot>();

	void OnEnable()
	{
		UpdateUI();
	}

	void OnDisable()
	{
		for (int i = 0; i < this.itemSlotList.Count; i++)
		{
			Destroy(this.itemSlotList[i].gameObject);
		}
		this.itemSlotList.Clear();
	}

	void UpdateUI()
	{
		Module_Lib.Define.ExploreInfo exploreInfo = UIMgr.Instance.exploreWindow.ExploreInfo;
		// Checkpoint 0 means nothing has been passed yet, so zeros are shown and no slots are
		// created.
		if(exploreInfo.Checkpoint == 0)
		{
			this.text_checkpoint.text = "当前已通过关卡 <color=#0f0>0</color>";
			this.text_exp.text = "每小时经验收益  <color=#0f0>0</color>";
			this.goldFrame.SetValue(0, false, 0.3f);
		}
		else
		{
			Module_Lib.Define.Explore explore = LocalData_PVE.Instance.GetExplore(exploreInfo.Checkpoint);
			this.text_checkpoint.text = "当前已通过关卡 <color=#0f0>" + exploreInfo.Checkpoint + "</color>";
			// Idle_Exp and Idle_Gold are multiplied by 3600 to get the hourly figures.
			this.text_exp.text = "每小时经验收益  <color=#0f0>" + Logic_Item.Instance.ConverGem((long)(explore.Idle_Exp * 3600)) + "</color>";
			this.goldFrame.SetValue((long)(explore.Idle_Gold * 3600), false, 0.3f);

			// 显示战利品
			List<KeyValue> idleItemList = KeyValue.ToList(explore.Idle_Item);
			List<KeyFloat> idleRateItemList = KeyFloat.ToList(explore.Idle_RateItem);
			// Fixed and rate-based drops each get a slot with Count 1; only the item id is taken
			// from each entry.
			for (int i = 0; i < idleItemList.Count; i++)
			{
				Module_Lib.Define.Item item = new Module_Lib.Define.Item() { ItemId = idleItemList[i].key, Count = 1 };
				ItemSlot itemSlot = Instantiate(this.itemSlotPrefab, this.itemSlotContainer).GetComponent<ItemSlot>();

				itemSlot.Init(Logic_Item.Instance.CreateItem(item), SelectItemSlotCall);
				this.itemSlotList.Add(itemSlot);
			}
			for (int i = 0; i < idleRateItemList.Count; i++)
			{
				Module_Lib.Define.Item item = new Module_Lib.Define.Item() { ItemId = idleRateItemList[i].key, Count = 1 };
				ItemSlot itemSlot = Instantiate(this.itemSlotPrefab, this.itemSlotContainer).GetComponent<ItemSlot>();

				itemSlot.Init(Logic_Item.Instance.CreateItem(item), SelectItemSlotCall);
				this.itemSlotList.Add(itemSlot);
			}

			int totalItemCount = idleItemList.Count + idleRateItemList.Count;
			// Six slots per row, 70 high each, plus 2: 7 items gives (6/6+1)*70+2 = 142. With no
			// items, -1/6 truncates to 0, so one row (72) is still reserved.
			this.itemSlotContainer.sizeDelta = new Vector2(0, (((totalItemCount - 1) / 6) + 1 ) * 70 + 2);
		}
	}

	void SelectItemSlotCall(ItemSlot slot)
	{
		UIMgr.Instance.modal_ItemTips.Show(slot.itemBase, Modal_ItemTips.TipsOperate.None);
	}

	public void OnCloseButton()
	{
		AudioMgr.Instance.PlaySE(SE.Close);

		Hide(false);
	}
}
