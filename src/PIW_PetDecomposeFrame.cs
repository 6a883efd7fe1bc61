/*
 * Runs the confirm dialog for breaking down a pet. Show stores the pet and builds the prompt,
 * showing either a gold refund or a notice depending on the pet's level. The confirm button sends
 * the decompose request unless the pet still has equipment. The reply handler, registered only
 * while the frame is enabled, reports the result and closes both this frame and the pet info
 * window.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Module_Lib;
using Module_Lib.Define;
using DG.Tweening;
using Module_Lib.Whole;

public class PIW_PetDecomposeFrame : FrameBase
{
	public Text text_prompt1;
	public Text text_prompt3;
	public GoldFrame goldFrame;

	private Pet pet;

	void OnEnable()
	{
		CmdEvent.Add(Command.PetDecompose, CmdCall_Decompose);
	}
	void OnDisable()
	{
		CmdEvent.Remove(Command.PetDecompose, CmdCall_Decompose);

		// Resets the gold display to zero without the roll animation, so the next Show starts its
		// roll from zero.
		goldFrame.SetValue(0, false);

		pet = null;
	}

	/*Custom Method
	====================================*/
	public void Show(Pet pet)
	{
		this.Show(false);
		this.pet = pet;

		text_prompt1.text = "要分解 <color=#0f0>" + LocalData_Pet.Instance.GetPetName(pet.Race, pet.Phases) + "(" + pet.Lv + "级)</color> 吗？";
		// Only pets of level 5 or higher get a gold refund, looked up by level; below that,
		// text_prompt3 is shown instead of the gold frame.
		if (pet.Lv >= 5)
		{
			this.text_prompt3.gameObject.SetActive(false);

			this.goldFrame.gameObject.SetActive(true);
			long value = LocalData_Pet.Instance.GetPetDecomposeCompensate(pet.Lv);
			this.goldFrame.SetValue(value, true, 0.3f);
		}
		else
		{
			this.text_prompt3.gameObject.SetActive(true);
			this.goldFrame.gameObject.SetActive(false);
		}
	}

	/*CmdFun
	====================================*/
	private void CmdCall_Decompose(OperationResponse operationResponse)
	{
		// Nothing happens on a failed reply. The frame stays open, so the player can retry or
		// close it.
		if (operationResponse.ReturnCode == (short)ReturnCode.Ok)
		{
			Prompt.Instance.ShowMessage("分解了精灵 <color=#0f0>" + LocalData_Pet.Instance.GetPetName(pet.Race, pet.Phases) + "(" + pet.Lv + "级)</color>");
			AudioMgr.Instance.PlaySE(SE.Close);
			Hide(false);

			UIMgr.Instance.petInfoWindow.Hide();
		}
	}

	/*UI Function
	====================================*/
	public void OnCloseButton()
	{
		AudioMgr.Instance.PlaySE(SE.Close);
		Hide(false);
	}
	public void OnConfirmButton()
	{
		AudioMgr.Instance.PlaySE(SE.Button);

		// Equipped pets are refused on the client before any request is sent.
		if (pet.HaveEquip())
		{
			Prompt.Instance.ShowMessage("需要将该精灵装备全部卸下后才可以分解");
			return;
		}

		Cmd_Pet.Decompose(pet.Id);
	}
}
