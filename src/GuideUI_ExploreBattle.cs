/*
 * Guides the explore-battle step. MoveMap pans the main screen to a house over 1.5 seconds, then
 * fades in a backdrop and reveals a copy of the house and an arrow. The select-pet click presses
 * slot 1 of the select-pet modal, or closes that modal when the slot is missing. The battle click
 * hides the overlay and reports the step complete.
 */
using DG.Tweening;
using Module_Lib.Define;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GuideUI_ExploreBattle : GuideUIBase
{
	public CanvasGroup bg;

	public Transform house_110;

	public GameObject houseCopy_110;

	public Transform move_pos;

	public GameObject arrow;

	public void MoveMap()
	{
		StartCoroutine(Handler());
	}

	private IEnumerator Handler()
	{
		UIMgr.Instance.MoveMainScreen(house_110, move_pos, 1.5f);
		yield return new WaitForSeconds(1.5f);
		bg.gameObject.SetActive(true);
		bg.DOFade(1f, 0.2f);
		houseCopy_110.SetActive(true);
		arrow.SetActive(true);
		yield return new WaitForSeconds(0.2f);
	}

	public void OnClick_SelectPet()
	{
		MinPetSlot minPetSlot = UIMgr.Instance.modal_SelectPet.GetMinPetSlot(1);
		if (minPetSlot != null)
		{
			minPetSlot.OnButton();
		}
		else
		{
			UIMgr.Instance.modal_SelectPet.OnCloseButton();
		}
	}

	public void OnClick_Battle()
	{
		Hide();
		Cmd_Guide.Complete(GuideType.G070_ExploreBattle, null);
	}
}
