/*
 * Runs the refining panel. The left side shows the pet's six aptitudes; the right side shows those
 * of a chosen egg of the same race. Each aptitude is shown as a slider filled to value over the
 * race's limit, a rolling number and a color. Picking an egg through the item slot fills the right
 * side and enables a button for each stat where the egg is higher. The button opens the refining
 * modal, and a successful reply applies the gain to the pet, redraws the left side and clears the
 * right.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Module_Lib.Define;
using Module_Lib;
using DG.Tweening;

public class PIW_PetRefiningFrame : FrameBase
{
	Pet pet;

	public ItemSlot itemSlot;
	public Text text_petName;
	public Text text_auxiliaryPetName; //辅助精灵
	/// <summary>
	/// These seven lists are indexed in parallel in the bracketed order, with six entries each.
	/// UpdateUI and SelectItemCall index them up to 5.
	/// </summary>
	public List<Slider> leftFrameSliderList; //【HP，攻速，物攻，法攻，物防，法防】
	public List<Text> leftFrameTextList; //【HP，攻速，物攻，法攻，物防，法防】
	public List<Image> leftFrameImageList; //【HP，攻速，物攻，法攻，物防，法防】
	public List<Slider> rightFrameSliderList; //【HP，攻速，物攻，法攻，物防，法防】
	public List<Text> rightFrameTextList; //【HP，攻速，物攻，法攻，物防，法防】
	public List<Image> rightFrameImageList; //【HP，攻速，物攻，法攻，物防，法防】
	public List<Button> rightFrameButtonList; //【HP，攻速，物攻，法攻，物防，法防】
	public CanvasGroup rightGrid;

	void Awake()
	{
		itemSlot.Init(null, ItemSlotSelectCall);
	}
	void OnEnable()
	{
		CmdEvent.Add(Command.PetRefining, CmdCall_Refining);
	}
	void OnDisable()
	{
		//== Left
		this.text_petName.text = string.Empty;
		this.pet = null;
		// The left slider count drives this loop, so the text and image lists must be at least as
		// long.
		for (int i = 0; i < leftFrameSliderList.Count; i++)
		{
			this.leftFrameSliderList[i].value = 0;
			this.leftFrameTextList[i].text = "0";
			this.leftFrameImageList[i].color = Color.gray;
		}

		//== Right
		ClearRightFrameInfo();

		//==
		CmdEvent.Remove(Command.PetRefining, CmdCall_Refining);
	}

	/*Custom Method
	====================================*/
	public void Show(Pet pet)
	{
		this.Show(false);
		this.pet = pet;
		this.UpdateUI();
	}
	public void OnCloseButton()
	{
		AudioMgr.Instance.PlaySE(SE.Close);
		Hide(false);
	}
	private void UpdateUI()
	{
		//Left
		PetProperty petProperty = LocalData_Pet.Instance.GetPetProperty(pet.Race);
		this.text_petName.text = petProperty.RaceName1;
		// Fill is aptitude divided by the race limit. For example, Ap_HP 60 with UpAp_HP 120 gives
		// 0.5. The float cast keeps this from being integer division.
		this.leftFrameSliderList[0].DOValue((float)pet.Ap_HP / petProperty.UpAp_HP, .5f);
		this.leftFrameSliderList[1].DOValue((float)pet.Ap_Speed / petProperty.UpAp_Speed, .5f);
		this.leftFrameSliderList[2].DOValue((float)pet.Ap_Atk / petProperty.UpAp_Atk, .5f);
		this.leftFrameSliderList[3].DOValue((float)pet.Ap_BAtk / petProperty.UpAp_BAtk, .5f);
		this.leftFrameSliderList[4].DOValue((float)pet.Ap_Def / petProperty.UpAp_Def, .5f);
		this.leftFrameSliderList[5].DOValue((float)pet.Ap_BDef / petProperty.UpAp_BDef, .5f);

		this.leftFrameImageList[0].DOColor(LocalData_Pet.Instance.GetPetAptitudeColor(pet.Ap_HP), .5f);
		this.leftFrameImageList[1].DOColor(LocalData_Pet.Instance.GetPetAptitudeColor(pet.Ap_Speed), .5f);
		this.leftFrameImageList[2].DOColor(LocalData_Pet.Instance.GetPetAptitudeColor(pet.Ap_Atk), .5f);
		this.leftFrameImageList[3].DOColor(LocalData_Pet.Instance.GetPetAptitudeColor(pet.Ap_BAtk), .5f);
		this.leftFrameImageList[4].DOColor(LocalData_Pet.Instance.GetPetAptitudeColor(pet.Ap_Def), .5f);
		this.leftFrameImageList[5].DOColor(LocalData_Pet.Instance.GetPetAptitudeColor(pet.Ap_BDef), .5f);

		// Each number rolls from the value currently displayed to the new aptitude, so a redraw
		// after refining animates only the gain.
		UIMgr.NumRoll(this.leftFrameTextList[0], int.Parse(this.leftFrameTextList[0].text), pet.Ap_HP, .5f);
		UIMgr.NumRoll(this.leftFrameTextList[1], int.Parse(this.leftFrameTextList[1].text), pet.Ap_Speed, .5f);
		UIMgr.NumRoll(this.leftFrameTextList[2], int.Parse(this.leftFrameTextList[2].text), pet.Ap_Atk, .5f);
		UIMgr.NumRoll(this.leftFrameTextList[3], int.Parse(this.leftFrameTextList[3].text), pet.Ap_BAtk, .5f);
		UIMgr.NumRoll(this.leftFrameTextList[4], int.Parse(this.leftFrameTextList[4].text), pet.Ap_Def, .5f);
		UIMgr.NumRoll(this.leftFrameTextList[5], int.Parse(this.leftFrameTextList[5].text), pet.Ap_BDef, .5f);
	}
	private void ItemSlotSelectCall(ItemSlot slot)
	{
		AudioMgr.Instance.PlaySE(SE.Button2);
		// The egg already in the slot is taken out of the list, so it is not offered again.
		List<Item> list = GameData_Knapsack.Instance.GetEggList(true);
		if (slot.itemBase != null)
			list.Remove((Item)slot.itemBase);

		UIMgr.Instance.modal_SelectItem.Show(list, SelectItemCall, Modal_SelectItem.OrderType.ItemId_Order);
	}
	private void SelectItemCall(ItemBase item)
	{
		// Only an egg whose ItemId equals the pet's race is accepted. Any other egg leaves the
		// right side unchanged.
		if (item.ItemId != pet.Race)
		{
			Prompt.Instance.ShowMessage("辅助精灵需要 <color=#0f0>" + LocalData_Pet.Instance.GetPetName(pet.Race, 1) + "</color> 精灵蛋");
			return;
		}

		this.itemSlot.Init(item, ItemSlotSelectCall);
		this.rightGrid.alpha = 1;
		this.rightGrid.interactable = true;
		// The egg's aptitudes are read as a list of six shorts in the same stat order as the UI
		// lists.
		List<short> apList = item.DynamicPar_1.ToObject<List<short>>();
		PetProperty petProperty = LocalData_Pet.Instance.GetPetProperty(item.ItemId);

		//== Right
		this.text_auxiliaryPetName.text = petProperty.RaceName1;
		this.rightFrameSliderList[0].DOValue((float)apList[0] / petProperty.UpAp_HP, .5f);
		this.rightFrameSliderList[1].DOValue((float)apList[1] / petProperty.UpAp_Speed, .5f);
		this.rightFrameSliderList[2].DOValue((float)apList[2] / petProperty.UpAp_Atk, .5f);
		this.rightFrameSliderList[3].DOValue((float)apList[3] / petProperty.UpAp_BAtk, .5f);
		this.rightFrameSliderList[4].DOValue((float)apList[4] / petProperty.UpAp_Def, .5f);
		this.rightFrameSliderList[5].DOValue((float)apList[5] / petProperty.UpAp_BDef, .5f);
		for (int i = 0; i < apList.Count; i++)
		{
			UIMgr.NumRoll(this.rightFrameTextList[i], 0, apList[i], .5f);
			this.rightFrameImageList[i].DOColor(LocalData_Pet.Instance.GetPetAptitudeColor(apList[i]), .5f);
		}

		// A stat's refine button is enabled only when the egg's value is strictly higher. For
		// example, egg attack 80 against pet attack 75 enables button 2, while equal values do
		// not.
		this.rightFrameButtonList[0].interactable = apList[0] > this.pet.Ap_HP;
		this.rightFrameButtonList[1].interactable = apList[1] > this.pet.Ap_Speed;
		this.rightFrameButtonList[2].interactable = apList[2] > this.pet.Ap_Atk;
		this.rightFrameButtonList[3].interactable = apList[3] > this.pet.Ap_BAtk;
		this.rightFrameButtonList[4].interactable = apList[4] > this.pet.Ap_Def;
		this.rightFrameButtonList[5].interactable = apList[5] > this.pet.Ap_BDef;
	}
	/// <summary>
	/// index is the stat position in the bracketed order. It is passed to the modal along with the
	/// pet and the selected egg.
	/// </summary>
	public void OnRefiningButton(int index)
	{
		AudioMgr.Instance.PlaySE(SE.Button2);
		UIMgr.Instance.modal_PetRefining.Show(pet, (Item)this.itemSlot.itemBase, index);
	}
	/// <summary>
	/// Returns the right side to its empty state: dimmed to 0.3 alpha, not interactable, no egg and
	/// every button disabled.
	/// </summary>
	private void ClearRightFrameInfo()
	{
		this.text_auxiliaryPetName.text = string.Empty;
		this.rightGrid.alpha = 0.3f;
		this.rightGrid.interactable = false;
		this.itemSlot.Clear();
		for (int i = 0; i < rightFrameSliderList.Count; i++)
		{
			this.rightFrameSliderList[i].value = 0;
			this.rightFrameTextList[i].text = "0";
			this.rightFrameImageList[i].color = Color.gray;
			this.rightFrameButtonList[i].interactable = false;
		}
	}

	/*CmdFun
	====================================*/
	private void CmdCall_Refining(OperationResponse operationResponse)
	{
		if (operationResponse.ReturnCode == (short)ReturnCode.Ok)
		{
			// The server reply supplies which item index was used and how many aptitude points
			// were gained. The gain is applied to the local pet through Logic_Pet before
			// redrawing.
			int itemIndex = operationResponse.Parameters.GetParameters<int>(ParameterCode.ItemIndex, false);
			short apNum = operationResponse.Parameters.GetParameters<short>(ParameterCode.ApNum, false);
			Prompt.Instance.ShowMessage("炼化成功！提升了 <color=#0f0>" + apNum + "</color> 点资质");
			Logic_Pet.Instance.Refining(pet, itemIndex, apNum);
			UpdateUI();
			// The right side is cleared after each success, so another refine needs a fresh egg
			// selection.
			ClearRightFrameInfo();

			//==
			UIMgr.Instance.petInfoWindow.UpdateUI();
			UIMgr.Instance.petInfoWindow.baseFrame.UpdateAPSlider();
		}
	}
}
