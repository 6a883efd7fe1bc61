/*
 * Shows an item's name, type and description, plus the action buttons that fit where it was opened
 * from. The backpack shows use, sell or synthesis. An equipped item shows unequip and change. Use
 * and Sell run checks, open the quantity panel with a callback that sends the knapsack command,
 * and close the tips panel. The other buttons send a pet command or open another window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Module_Lib;
using Module_Lib.Define;
using Random = UnityEngine.Random;
using Module_Lib.CmdKit;
using Module_Lib.Msg;
using Module_Lib.Proxy.Msg;
using Module_Lib.Logger;

public class Modal_ItemTips : ModalPanelBase
{
	#region 嵌套

	public enum TipsOperate
	{
		None,
		Knapsack,
		Equip,
	}

	#endregion

	#region 控件绑定

	public ItemSlot itemSlot;

	public Text text_name;

	public Text text_type;

	public Text text_info;

	public Text text_bgInfo;

	public GameObject button_use;

	public GameObject button_sell;

	public GameObject button_UnEquip;

	public GameObject button_ChangeEquip;

	public GameObject button_MagicBeadFragmentSynthesis;

	#endregion

	#region 方法

	public void Show(ItemBase itemBase, TipsOperate operate = TipsOperate.None)
	{
		this.Show ();

		// Every field and button is reset before filling, so nothing from the last item stays
		// shown.
		this.itemSlot.Clear ();
		this.text_name.text = string.Empty;
		this.text_type.text = string.Empty;
		this.text_info.text = string.Empty;
		this.text_bgInfo.text = string.Empty;

		this.button_use.SetActive (false);
		this.button_sell.SetActive (false);
		this.button_UnEquip.SetActive (false);
		this.button_ChangeEquip.SetActive (false);
		this.button_MagicBeadFragmentSynthesis.SetActive (false);

		this.itemSlot.Init (itemBase);

		// A strengthened item shows its level after the name, for example "Sword +3"; level 0 adds
		// nothing.
		this.text_name.text = itemBase.Name + (itemBase.Strengthen > 0 ? " +" + itemBase.Strengthen : string.Empty);
		this.text_name.color = LocalData_Item.Instance.GetQualityColor (itemBase.Quality);
		this.text_type.text = itemBase.TypeDesc;
		this.text_info.text = LocalData_Item.Instance.GetItemInfoDesc (itemBase);
		// The background text repeats the description.
		this.text_bgInfo.text = this.text_info.text;

		if (operate == TipsOperate.Knapsack)
		{
			this.SetItemButtonState();
		}
		else if (operate == TipsOperate.Equip)
		{
			this.button_UnEquip.SetActive (true);
			this.button_ChangeEquip.SetActive (true);
		}
	}

    public void OnHideButton()
    {
        AudioMgr.Instance.PlaySE (SE.Close);
        this.Hide ();
    }

	public void OnUseButton()
	{
        AudioMgr.Instance.PlaySE (SE.Button2);
		// Checks run before the quantity panel opens. On failure the tips close and no command is
		// sent.
		switch (this.itemSlot.itemBase.Type)
		{
		case MainType.Item:
				ItemType type = (ItemType)this.itemSlot.itemBase.SubType;
				if (type == ItemType.KnapsackAdd)
				{
					if (GameData_Knapsack.Instance.CheckKnapsackSurplust() == false)
					{
						this.Hide();
						return;
					}
				}
				else if (type == ItemType.EggKnapsackAdd)
				{
					if (GameData_Knapsack.Instance.GetEggKnapsackSurplusCount() <= 0)
					{
						Prompt.Instance.ShowMessage ("你的精灵蛋背包已满，至少需要1个空位");
						this.Hide();
						return;
					}
				}
			break;
		
		case MainType.Egg:
				if (Logic_Pet.Instance.CheckPetCountUpLimit() == true)
				{
					Prompt.Instance.ShowMessage ("精灵个数达到上限了，不能继续使用精灵蛋");
					this.Hide();
					return;
				}
			break;
		}

		UIMgr.Instance.modal_ItemOperation.Show (this.itemSlot.itemBase,Modal_ItemOperation.OperateType.Use,(int count) =>
		{
	        // The level check runs when the count is confirmed, not when Use is pressed.
	        if (GameData_Player.Instance.Player.Lv < this.itemSlot.itemBase.LimitLv_Lower)
	        {
	            Prompt.Instance.ShowMessage ("角色等级不够，无法使用");
	        }
	        else
	        {
				Cmd_Knapsack.Use (this.itemSlot.itemBase.Id,count,(int)this.itemSlot.itemBase.Type);
	        }
		});
		this.Hide ();
	}

	public void OnSellButton()
	{
        AudioMgr.Instance.PlaySE (SE.Button2);
        UIMgr.Instance.modal_ItemOperation.Show (this.itemSlot.itemBase,Modal_ItemOperation.OperateType.Sell,(int count) => 
		{
			Cmd_Knapsack.Sell (this.itemSlot.itemBase.Id,count,(int)this.itemSlot.itemBase.Type);
		});
		this.Hide ();
	}

	public void OnUnEquipButton()
	{
        AudioMgr.Instance.PlaySE (SE.Close);
		// Unequipping needs at least one free equipment-backpack slot. The pet is the one open in
		// the pet info window, and SubType is read as the equipment slot.
		if (GameData_Knapsack.Instance.GetEquipKnapsackSurplusCount () > 0)
		{
			Pet pet = UIMgr.Instance.petInfoWindow.pet;
			Prompt.Instance.ShowMessage ("卸下装备 <color=#0f0>" + this.itemSlot.itemBase.Name + "</color>");

			Cmd_Pet.UnEquip (pet.Id,(EquipType)this.itemSlot.itemBase.SubType);
		}
		else
		{
			Prompt.Instance.ShowMessage ("装备背包已满，请先清理背包");
		}
		this.Hide ();
	}

	public void OnChangeEquipButton()
	{
        AudioMgr.Instance.PlaySE (SE.Button2);
		// Only equipment with the same SubType is offered, sorted by level and then quality, both
		// descending. The choice goes to the equip frame's handler.
		UIMgr.Instance.modal_SelectItem.Show(GameData_Knapsack.Instance.GetItemListByType(MainType.Equip,this.itemSlot.itemBase.SubType),UIMgr.Instance.petInfoWindow.equipFrame.SelectEquipCall,Modal_SelectItem.OrderType.LvQuality_Descending);
		this.Hide ();
	}

	public void OnMagicBeadFragmentSynthesisButton()
	{
		AudioMgr.Instance.PlaySE (SE.Button2);
		UIMgr.Instance.magicBeadFragmentSynthesisWindow.Show (this.itemSlot.itemBase);
		this.Hide ();
	}

	private void SetItemButtonState()
	{
		ItemBase itemBase = this.itemSlot.itemBase;
		// Sell appears for any item with a sell currency.
		this.button_sell.SetActive(itemBase.SellType != CurrencyType.None);

		// Use appears for the three expansion item types and for eggs. Synthesis appears for magic
		// bead fragments. Equipment adds no button here.
		switch (itemBase.Type)
		{
		case MainType.Item:
			switch ((ItemType)itemBase.SubType)
			{
			case ItemType.KnapsackAdd:
			case ItemType.EggKnapsackAdd:
			case ItemType.HeroCountAdd:
				this.button_use.SetActive (true);
				break;

			case ItemType.MagicBeadFragment:
				this.button_MagicBeadFragmentSynthesis.SetActive (true);
				break;

			default:
				break;
			}
				break;

		case MainType.Equip:

				break;

		case MainType.Egg:
			this.button_use.SetActive (true);
				break;
		}
	}

	#endregion
}
