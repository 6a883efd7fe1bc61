/*
 * Guide overlay for levelling a pet that relays its clicks to the real windows. It opens slot 0 of
 * the pet window, then presses level-up or close in the pet info window when that window is open.
 */
using DG.Tweening;
using Module_Lib.Define;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GuideUI_PetUpLv : GuideUIBase
{
	public void OnClick_SelectPetSlot()
	{
		PetSlot petSlot = UIMgr.Instance.petWindow.GetPetSlot(0);
		if (petSlot != null)
		{
			petSlot.OnButton();
		}
	}

	public void OnClick_ConfirmUpLv()
	{
		if (UIMgr.Instance.petInfoWindow.gameObject.activeSelf)
		{
			UIMgr.Instance.petInfoWindow.baseFrame.OnPetUpLvButton();
		}
		// The step is reported complete even when the info window was not open and no level-up was
		// pressed.
		Cmd_Guide.Complete(GuideType.G060_PetUpLv, null);
	}

	public void OnClick_ClosePetInfoWindow()
	{
		if (UIMgr.Instance.petInfoWindow.gameObject.activeSelf)
		{
			UIMgr.Instance.petInfoWindow.OnCloseButton();
		}
	}

	public void OnClick_ClosePetWindow()
	{
		Hide();
		// Closing the pet window leads into the explore-battle guide.
		GuideMgr.Instance.Show(GuideType.G070_ExploreBattle);
	}
}
