/*
 * Guides the market purchase step. Each time it is enabled it shows step one and pans the main
 * screen to a house over one second. It then fades in a backdrop and reveals the house copy, an
 * NPC and a pointing hand.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Module_Lib.Define;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GuideUI_MarketBuy : GuideUIBase
{
	public GameObject step1;

	public CanvasGroup bg;

	public Transform house_107;

	public GameObject houseCopy_107;

	public Transform move_pos;

	public CanvasGroup npc;

	public GameObject guideHand;

	private void OnEnable()
	{
		StartCoroutine(Handler());
	}

	private IEnumerator Handler()
	{
		step1.SetActive(true);
		UIMgr.Instance.MoveMainScreen(house_107, move_pos, 1f);
		yield return new WaitForSeconds(1f);
		bg.gameObject.SetActive(true);
		bg.DOFade(1f, 0.2f);
		houseCopy_107.SetActive(true);
		npc.gameObject.SetActive(true);
		guideHand.SetActive(true);
		yield return new WaitForSeconds(0.2f);
	}

	public void OnClick_ConfirmBuy()
	{
		// Confirming only reports the step; the overlay stays up until the close button is
		// pressed.
		Cmd_Guide.Complete(GuideType.G040_MarketBuy, null);
	}

	/// <summary>
	/// Closing the market hides this overlay and moves on to the player level-up guide.
	/// </summary>
	public void OnClick_Close()
	{
		Hide();
		GuideMgr.Instance.Show(GuideType.G050_PlayerUpLv);
	}
}
