/*
 * Presents a newly obtained pet race. Init builds a display Pet at phase 1 with S1 evaluation,
 * shows it centered in MapPetSlot and fills in its name. Play fades the panel in and bounces both
 * frames while spawning the evolution effect at the slot. It holds 2 seconds, fades everything
 * over 1 second and destroys itself.
 */
using DG.Tweening;
using Module_Lib.Define;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Prompt_Pet : PromptBase
{
	public CanvasGroup cg;
	public CanvasGroup cg_frame;
	public CanvasGroup cg_slotFrame;
	public MapPetSlot mapPetSlot;
	public Text text_petName;

	public void Init(int race)
	{
		gameObject.SetActive(false);
		cg.alpha = 0;
		cg_frame.alpha = 0;
		cg_frame.transform.localScale = new Vector3(0, 1, 0);
		// The slot frame starts at zero on every axis and grows uniformly, while the outer frame
		// grows only sideways.
		cg_slotFrame.transform.localScale = Vector3.zero;

		Pet pet = new Pet
		{
			Race = race,
			Phases = 1,
			Evaluate = PetEvaluate.S1
		};
		// Centered places the sprite a third of its height below the slot's base position.
		mapPetSlot.Init(pet, true);
		text_petName.text = LocalData_Pet.Instance.GetPetName(pet.Race, pet.Phases);
	}

	public override IEnumerator Play()
	{
		gameObject.SetActive(true);
		cg.DOFade(1, 0.2f);
		cg_frame.DOFade(1, 0.5f);
		cg_frame.transform.DOScale(1, 0.5f).SetEase(Ease.OutBounce);
		cg_slotFrame.transform.DOScale(1, 0.5f).SetEase(Ease.OutBounce);
		// The effect is placed at the slot's world position at the moment Play starts.
		EffectMgr.Instance.CreateEffect(EffectType.Evolution, mapPetSlot.transform.position);
		yield return new WaitForSeconds(2);
		cg_frame.DOFade(0, 1);
		cg_slotFrame.DOFade(0, 1);
		cg.DOFade(0, 1);
		yield return new WaitForSeconds(1);
		Destroy(gameObject);
	}
}
