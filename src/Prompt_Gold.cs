/*
 * A gold gain prompt with the same drift, pop-in and 2-second lifetime as the gem prompt. Here the
 * amount counts up through GoldFrame.SetValue, and the gold sound plays.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class Prompt_Gold : PromptBase
{
	public CanvasGroup cg_frame;
	public GoldFrame goldFrame;

	private long addGold;

	/// <summary>
	/// 初始化
	/// </summary>
	/// <param name="addGold"></param>
	public void Init(long addGold)
	{
		this.addGold = addGold;

		gameObject.SetActive(false);
		cg_frame.alpha = 0;
		// Zero X and Z with Y of 1 makes the frame open sideways when scaled to 1.
		cg_frame.transform.localScale = new Vector3(0, 1, 0);
	}

	public override IEnumerator Play()
	{
		RectTransform rect = GetComponent<RectTransform>();
		// Drifts up 120 over 1.8 seconds, most of its 2 second lifetime.
		rect.DOAnchorPosY(rect.anchoredPosition.y + 120, 1.8f).SetEase(Ease.Linear);
		gameObject.SetActive(true);
		cg_frame.DOFade(1, 0.4f);
		cg_frame.transform.DOScale(1, 0.4f).SetEase(Ease.OutBounce);
		AudioMgr.Instance.PlaySE(SE.Gold);

		// The count runs 0.8 seconds, so it ends well before the fade starts at 1.5 seconds.
		goldFrame.SetValue(addGold, true, 0.8f);
		yield return new WaitForSeconds(1.5f);

		cg_frame.DOFade(0, 0.5f);
		yield return new WaitForSeconds(0.5f);
		Destroy(gameObject);
	}
}
