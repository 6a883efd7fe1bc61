/*
 * Lets the player fill a row of pet slots and then starts a battle with the chosen pets. Show
 * stores a callback and refreshes the slots. Clicking a slot opens the pet picker, which lists
 * only pets not yet placed. The go-to-war button passes the placed pets' Ids to that callback.
 */
using UnityEngine;
using System.Collections.Generic;
using Module_Lib.CmdKit;
using Module_Lib;
using Module_Lib.Define;
using Module_Lib.Logger;
using Module_Lib.Msg;
using Module_Lib.Proxy.Msg;

public class Modal_GotoWar : ModalPanelBase
{
	#region 字段

	public List<MinPetSlot> petSlotList;

	/// <summary>
	/// Set by Show and cleared in OnDisable; it receives the Ids of the placed pets.
	/// </summary>
	private System.Action<List<long>> call;

	#endregion

	#region 方法

	void Awake()
	{
		// Every slot starts empty (null pet), and each click goes to SlotButtonCall.
		for (int i = 0; i < this.petSlotList.Count; i++)
		{
			this.petSlotList [i].Init (null, this.SlotButtonCall);
		}
	}

	private void OnDisable()
	{
		this.call = null;
	}

	public void Show(System.Action<List<long>> call)
	{
		this.Show ();
		this.call = call;
		this.UpdateUI ();
	}

	private void UpdateUI()
	{
		for (int i = 0; i < this.petSlotList.Count; i++)
		{
			this.petSlotList [i].UpdateUI ();
		}
	}

	void SlotButtonCall(MinPetSlot slot)
	{
		List<Pet> pets = GameData_Pet.Instance.GetPetList ();
		// Pets already in a slot are removed from the choices, so one pet cannot fill two slots.
		for (int i = 0; i < this.petSlotList.Count; i++)
		{
			if (this.petSlotList[i].Pet != null)
			{
				pets.Remove (this.petSlotList[i].Pet);
			}
		}

		UIMgr.Instance.modal_SelectPet.Show (pets, (MinPetSlot selectedSlot) => 
		{
			UIMgr.Instance.modal_SelectPet.OnCloseButton ();
			// Only the clicked slot changes; the picker is closed first.
			slot.Init (selectedSlot.Pet);
		});
	}

	public void OnGotoWarButton()
	{
		AudioMgr.Instance.PlaySE (SE.Button2);

		List<long> pets = new List<long>();
		for (int i = 0; i < this.petSlotList.Count; i++)
		{
			if (this.petSlotList [i].Pet != null)
			{
				pets.Add (this.petSlotList [i].Pet.Id);
			}
		}

		// An empty list is refused with a message, and the panel stays open.
		if (pets.Count == 0)
		{
			Prompt.Instance.ShowMessage ("至少需要选择1个精灵出战");
			return;
		}

		// The callback runs before Hide, because OnDisable sets it to null.
		this.call.Invoke (pets);
		this.Hide ();
	}

	public void OnCancelButton()
	{
		AudioMgr.Instance.PlaySE (SE.Close);
		this.Hide ();
	}

	#endregion
}
