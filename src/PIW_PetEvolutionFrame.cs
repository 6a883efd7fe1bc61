/*
 * Runs the pet evolution panel, which shows the pet's current phase beside a preview of the next
 * phase. The confirm button checks the level gates and sends the evolution request. A successful
 * reply raises pet.Phases and starts a coroutine that animates the two frames merging, refreshes
 * this panel and the pet info window, and then restores the layout. The original position of
 * curFrame is captured in Awake and restored in OnDisable, because reaching the top phase moves it
 * to x = 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Module_Lib;
using Module_Lib.Define;
using DG.Tweening;
using Module_Lib.Whole;

public class PIW_PetEvolutionFrame : FrameBase
{
	/// <summary>
	/// ----_____
	/// 1 	   30
	/// {2}   30~70
	/// {3}   70~110
	/// {4}    110
	/// fold
	/// ----_____
	///  1      2
	///  3     {4}
	/// </summary>
	Pet pet;
	public MapPetSlot mapPetSlot;
	public RectTransform curFrame;
	public Text text_curPhasesName;
	public Text text_curPhases;
	public MapPetSlot nextMaxPetSlot;
	public GameObject nextFrame;
	public Text text_nextPhasesName;
	public Text text_nextPhases;
	public GameObject text_prompt;
	public GameObject button_confirm;
	//==
	Vector3 curFramePos;

	void Awake()
	{
		// Saved once, so OnDisable can undo the recentering that UpdateUI and the animation apply.
		curFramePos = curFrame.anchoredPosition;
	}
	void OnEnable()
	{
		CmdEvent.Add(Command.PetEvolution, CmdCall_Evolution);
	}
	void OnDisable()
	{
		CmdEvent.Remove(Command.PetEvolution, CmdCall_Evolution);

		pet = null;

		curFrame.anchoredPosition = curFramePos;
	}

	/*Custom Method
	====================================*/
	public void Show(Pet pet)
	{
		this.Show(false);
		this.pet = pet;
		this.UpdateUI();
	}
	private void UpdateUI()
	{
		//=== Cur
		Pet curPet = Logic_Pet.Instance.GetPetCompleteProperty(pet);
		curPet.Evaluate = Whole_Pet.ComputeEvaluate(curPet);
		mapPetSlot.Init(curPet, true);
		text_curPhasesName.text = LocalData_Pet.Instance.GetPetName(pet.Race, pet.Phases);
		text_curPhases.text = "第 " + pet.Phases + " 阶";

		//=== Next
		if (curPet.Phases >= 3)
		{
			nextFrame.SetActive(false);
			Vector2 newCurFramePos = curFrame.anchoredPosition;
			newCurFramePos.x = 0;
			curFrame.anchoredPosition = newCurFramePos;

			//==
			button_confirm.SetActive(false);
			text_prompt.SetActive(true);
		}
		else
		{
			text_prompt.SetActive(false);
			button_confirm.SetActive(true);

			nextFrame.SetActive(true);
			// The preview works on a clone, so raising its phase leaves curPet and pet untouched.
			// For example, phase 2 previews phase 3 with its evaluation recomputed.
			Pet nextPet = curPet.Clone();
			nextPet.Phases++;
			nextPet.Evaluate = Whole_Pet.ComputeEvaluate(nextPet);

			nextMaxPetSlot.Init(nextPet, true);
			text_nextPhasesName.text = LocalData_Pet.Instance.GetPetName(nextPet.Race, nextPet.Phases);
			text_nextPhases.text = "第 " + nextPet.Phases + " 阶";
		}
	}
	/// <summary>
	/// The whole sequence runs for about 7.2 s before the refresh, and input is blocked through
	/// cg.interactable until it ends. The local curFramePos shadows the field and records the
	/// layout as it was before the slide.
	/// </summary>
	IEnumerator PlayEvolutionEffect()
	{
		Vector2 curFramePos = this.curFrame.anchoredPosition;
		Vector2 nextFramePos = this.nextFrame.GetComponent<RectTransform>().anchoredPosition;
		Vector3 curSlotPos = this.mapPetSlot.GetComponent<RectTransform>().anchoredPosition;

		this.cg.interactable = false;
		yield return new WaitForSeconds(.3f);

		curFrame.DOAnchorPosX(0, 1.5f);
		nextFrame.GetComponent<RectTransform>().DOAnchorPosX(0, 1.5f);
		yield return new WaitForSeconds(.5f);
		//后动画淡出
		nextFrame.GetComponent<CanvasGroup>().DOFade(0, 1);
		yield return new WaitForSeconds(1.5f);

		mapPetSlot.GetComponent<RectTransform>().DOShakePosition(3, 5);
		yield return new WaitForSeconds(2.5f);

		//==
		Vector3 targetSize = Vector3.one * 1.5f;
		// Ten toggles at 0.07 s each blink the slot for 0.7 s. From scale 1 the toggles run 1.5,
		// 1, …, and because the count is even the slot ends at scale 1.
		for (int i = 0; i < 10; i++)
		{
			if (mapPetSlot.transform.localScale != targetSize)
				mapPetSlot.transform.localScale = targetSize;
			else
				mapPetSlot.transform.localScale = Vector3.one; 

			yield return new WaitForSeconds(.07f);
		}

		//==
		mapPetSlot.GetComponent<RectTransform>().anchoredPosition = curSlotPos;

		//==
		UpdateUI();
		UIMgr.Instance.petInfoWindow.UpdateUI();
		EffectMgr.Instance.CreateEffect(EffectType.Evolution, curFrame.transform.position);

		// At the top phase curFrame stays at x = 0 to match UpdateUI. Otherwise both frames slide
		// back and the preview fades in again.
		if (pet.Phases >= 3)
			yield return new WaitForSeconds(1);
		else
		{
			yield return new WaitForSeconds(1);
			curFrame.DOAnchorPosX(curFramePos.x, 1.5f);
			nextFrame.GetComponent<RectTransform>().DOAnchorPosX(nextFramePos.x, 1.5f);
			nextFrame.GetComponent<CanvasGroup>().DOFade(1, 1.5f);
			yield return new WaitForSeconds(1.5f);
		}

		// These are set directly in both branches, so nextFrame is always back in place and fully
		// opaque once the sequence ends.
		nextFrame.GetComponent<RectTransform>().anchoredPosition = nextFramePos;
		nextFrame.GetComponent<CanvasGroup>().alpha = 1;
		this.cg.interactable = true;
	}

	/*CmdFun
	====================================*/
	private void CmdCall_Evolution(OperationResponse operationResponse)
	{
		if (operationResponse.ReturnCode == (short)ReturnCode.Ok)
		{
			// The pet is changed locally only after the server answers Ok, and before the
			// animation starts, because the animation's UpdateUI reads the new phase.
			pet.Phases++;
			pet.Evaluate = Whole_Pet.ComputeEvaluate(Logic_Pet.Instance.GetPetCompleteProperty(pet));
			StartCoroutine(PlayEvolutionEffect());
		}
	}

	/*UI Function
	====================================*/
	public void OnConfirmButton()
	{
		AudioMgr.Instance.PlaySE(SE.Button);

		if (pet.Phases >= 3)
		{
			Prompt.Instance.ShowMessage("精灵已到达最高阶段，不能再进化了");
			return;
		}

		// Level gates are checked on the client: phase 1 needs level 30 and phase 2 needs level
		// 70. A pet at phase 2 and level 65 is stopped here.
		if (pet.Phases == 1 && pet.Lv < 30)
		{
			Prompt.Instance.ShowMessage("下一阶段需要精灵等级达到 <color=#0f0>" + 30 + "</color> 级");
			return;
		}
		if (pet.Phases == 2 && pet.Lv < 70)
		{
			Prompt.Instance.ShowMessage("下一阶段需要精灵等级达到 <color=#0f0>" + 70 + "</color> 级");
			return;
		}

		Cmd_Pet.Evolution(pet.Id);
	}
	public void OnCloseButton()
	{
		AudioMgr.Instance.PlaySE(SE.Close);
		Hide(false);
	}
}
