/*
 * Lets the player pick one main equipment piece plus two matching auxiliary pieces, then sends an
 * up-quality request for all three. Clicking a slot opens the shared item picker, which is filled
 * from GetEquipList, and the picker's callback then fills that slot. Choosing a main piece resets
 * the frame and calls UpdateUI, which previews the item at the next id. The auxiliary slots only
 * offer pieces with the main piece's Quality and Lv, and they refuse to open until a main piece
 * exists. The Item_EquipUpQuality response is handled only while the frame is enabled, and it
 * resets the frame through ClearInfo.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Module_Lib;
using Module_Lib.Define;
using ExitGames.Client.Photon;

public class EHW_UpQualityFrame : FrameBase 
{
	public ItemSlot itemSlot;
	public ItemSlot itemSlot1;
	public ItemSlot itemSlot2;
	public Text text_left;	
	public Text text_right;
	public GameObject arrow;
	public RectTransform container;
	public Text text_name;
	public GameObject operateFrame;

	/// <summary>
	/// Registers the response handler and gives each slot an empty item with its own click
	/// callback, so a click before any choice still opens the picker.
	/// </summary>
	void OnEnable()
	{
		CmdEvent.Add(Command.Item_EquipUpQuality, CmdCall_EquipUpQuality);

		this.itemSlot.Init(null, SelectItemSlotCall);
		this.itemSlot1.Init(null, SelectAuxiliaryItemSlot1Call);
		this.itemSlot2.Init(null, SelectAuxiliaryItemSlot2Call);
	}

	/// <summary>
	/// Unregisters the handler so responses no longer reach a hidden frame, then resets all slots
	/// and text.
	/// </summary>
	void OnDisable()
	{
		CmdEvent.Remove(Command.Item_EquipUpQuality, CmdCall_EquipUpQuality);

		this.ClearInfo();
	}

	/// <summary>
	/// Gathers the four kinds of equipment this frame accepts, then drops whatever already sits in
	/// any slot, so one item can't be picked into two slots.
	/// </summary>
	List<Module_Lib.Define.Item> GetEquipList()
	{
		List<Module_Lib.Define.Item> list = new List<Module_Lib.Define.Item>();
		list.AddRange(GameData_Knapsack.Instance.GetItemListByType(MainType.Equip, (int)SubType.Amulet));
		list.AddRange(GameData_Knapsack.Instance.GetItemListByType(MainType.Equip, (int)SubType.Necklace));
		list.AddRange(GameData_Knapsack.Instance.GetItemListByType(MainType.Equip, (int)SubType.Ring));
		list.AddRange(GameData_Knapsack.Instance.GetItemListByType(MainType.Equip, (int)SubType.Earring));

		if(itemSlot.itemBase != null)
			list.Remove((Module_Lib.Define.Item)itemSlot.itemBase);
		if(itemSlot1.itemBase != null)
			list.Remove((Module_Lib.Define.Item)itemSlot1.itemBase);
		if(itemSlot2.itemBase != null)
			list.Remove((Module_Lib.Define.Item)itemSlot2.itemBase);
		return list;
	}

	void SelectItemSlotCall(ItemSlot slot)
	{
		List<Module_Lib.Define.Item> list = GetEquipList();
		UIMgr.Instance.modal_SelectItem.Show(list, SelectItemCall, Modal_SelectItem.OrderType.LvQuality_Descending);
	}

	void SelectAuxiliaryItemSlot1Call(ItemSlot slot)
	{
		// The auxiliary pieces must match the main one, so it has to be chosen first.
		if(this.itemSlot.itemBase == null)
		{
			Prompt.Instance.ShowMessage("请先选择装备");
			return;
		}
		List<Module_Lib.Define.Item> list = GetEquipList();
		// Only pieces with both the same Quality and the same Lv as the main piece are offered.
		list = list.FindAll(x => { return x.Quality == this.itemSlot.itemBase.Quality && x.Lv == this.itemSlot.itemBase.Lv; } );
		UIMgr.Instance.modal_SelectItem.Show(list, SelectAuxiliaryEquip1Call, Modal_SelectItem.OrderType.LvQuality_Descending);
	}

	void SelectAuxiliaryItemSlot2Call(ItemSlot slot)
	{
		if(this.itemSlot.itemBase == null)
		{
			Prompt.Instance.ShowMessage("请先选择装备");
			return;
		}
		List<Module_Lib.Define.Item> list = GetEquipList();
		list = list.FindAll(x => { return x.Quality == this.itemSlot.itemBase.Quality && x.Lv == this.itemSlot.itemBase.Lv; } );
		UIMgr.Instance.modal_SelectItem.Show(list, SelectAuxiliaryEquip2Call, Modal_SelectItem.OrderType.LvQuality_Descending);
	}

	void SelectItemCall(ItemBase item)
	{
		// Empties the auxiliary slots first, because pieces chosen for the old main piece might
		// not match the new one.
		ClearInfo();
		this.itemSlot.Init(item, SelectItemSlotCall);
		this.UpdateUI();
	}

	void SelectAuxiliaryEquip1Call(ItemBase item)
	{
		this.itemSlot1.Init(item, SelectAuxiliaryItemSlot1Call);
	}

	void SelectAuxiliaryEquip2Call(ItemBase item)
	{
		this.itemSlot2.Init(item, SelectAuxiliaryItemSlot2Call);
	}

	void UpdateUI()
	{
		Module_Lib.Define.Item leftItem = (Module_Lib.Define.Item)this.itemSlot.itemBase;
		this.text_left.text = LocalData_Item.Instance.GetItemPropertyDesc(leftItem).Trim();
		// Below quality 5, a preview item is built from ItemId + 1 with the same Strengthen and
		// shown on the right. Otherwise the max-quality text is shown and the operate frame is
		// hidden, so no upgrade can be started from it.
		if(leftItem.Quality < 5)
		{
			Module_Lib.Define.Item rightItem = Logic_Item.Instance.CreateItem(new Module_Lib.Define.Item() { ItemId = leftItem.ItemId + 1, Count = 1, Strengthen = leftItem.Strengthen });
			this.text_right.alignment = TextAnchor.UpperLeft;
			this.text_right.text = LocalData_Item.Instance.GetItemPropertyDesc(rightItem).Trim();
			this.arrow.SetActive(true);
			this.operateFrame.SetActive(true);
		}
		else
		{
			this.text_right.alignment = TextAnchor.MiddleCenter;
			this.text_right.text = "<color=#ff0>已经提升到最高的品质了</color>";
			this.operateFrame.SetActive(false);
		}
		
		// The container height is read from text_left 0.1 s later through SetContainerSize, rather
		// than right after its text is set.
		Invoke("SetContainerSize", 0.1f);

		// A Strengthen of 3 gives "Name +3"; a Strengthen of 0 gives the bare name.
		this.text_name.text = leftItem.Name + (leftItem.Strengthen > 0 ? " +" + leftItem.Strengthen : string.Empty);
		this.text_name.color = LocalData_Item.Instance.GetQualityColor(leftItem.Quality);
	}

	void ClearInfo()
	{
		this.itemSlot.Clear();
		this.itemSlot1.Clear();
		this.itemSlot2.Clear();
		this.itemSlot.Init(null, SelectItemSlotCall);
		
		this.arrow.SetActive(false);
		this.text_left.text = string.Empty;
		this.text_right.text = string.Empty;
		// The same 14 of padding that SetContainerSize adds on top of text_left's height.
		this.container.sizeDelta = new Vector2(0, 14f);
		this.text_name.text = "选择装备";
		this.text_name.color = Color.white;
		this.operateFrame.SetActive(false);
	}

	void SetContainerSize()
	{
		this.container.sizeDelta = new Vector2(0, this.text_left.rectTransform.sizeDelta.y + 14f);
	}

	public void OnAutoPutButton()
	{
		AudioMgr.Instance.PlaySE(SE.Button2);

		if(this.itemSlot.itemBase == null)
		{
			Prompt.Instance.ShowMessage("请先选择装备");
			return;
		}

		// Both auxiliary slots are emptied first, so the search always refills them from scratch.
		this.itemSlot1.Clear();
		this.itemSlot2.Clear();

		List<Module_Lib.Define.Item> itemList = GameData_Knapsack.Instance.GetEquipList(false);
		int findCount = 0;
		ItemBase leftItem = this.itemSlot.itemBase;
		for (int i = 0; i < itemList.Count; i++) 
		{
			Module_Lib.Define.Item equip = itemList[i];
			// Accepts a piece that isn't already in a slot, whose SubType lies in the
			// Amulet..Earring range, with Strengthen 0 and matching Lv and Quality. Example: with
			// B and D matching and C strengthened, B goes to slot 1, C is skipped, D goes to slot
			// 2, and the loop stops.
			if(equip != leftItem && equip != itemSlot1.itemBase && equip != itemSlot2.itemBase && equip.SubType >= (int)SubType.Amulet && equip.SubType <= (int)SubType.Earring && equip.Strengthen == 0 && equip.Lv == leftItem.Lv && equip.Quality == leftItem.Quality)
			{
				if(findCount == 0)
					itemSlot1.Init(equip, SelectAuxiliaryItemSlot1Call);
				else if(findCount == 1)
					itemSlot2.Init(equip, SelectAuxiliaryItemSlot2Call);

				findCount ++;
			}
			if(findCount >= 2)
				break;
		}

		// No match shows a prompt; one match fills only slot 1, so the upgrade button will still
		// ask for two pieces.
		if(findCount == 0)
		{
			Prompt.Instance.ShowMessage("当前没有适合的装备");
		}
	}

	public void OnUpQualityButton()
	{
		AudioMgr.Instance.PlaySE(SE.Button2);

		// The main slot is filled whenever both auxiliary slots are, because every path that fills
		// them requires a main piece first.
		if(this.itemSlot1.itemBase == null || this.itemSlot2.itemBase == null)
		{
			Prompt.Instance.ShowMessage("请将2件<color=#0f0>品质</color>和<color=#0f0>等级</color>相同的装备放入槽内");
			return;
		}

		Cmd_Item.EquipUpQuality(itemSlot.itemBase.Id, itemSlot1.itemBase.Id, itemSlot2.itemBase.Id);
	}

	void CmdCall_EquipUpQuality(OperationResponse operationResponse)
	{
		// Resets the frame, main slot included, before showing the success prompt.
		this.ClearInfo();
		Prompt.Instance.ShowMessage("装备品质提升成功");
	}

}
