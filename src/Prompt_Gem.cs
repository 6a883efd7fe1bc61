/*
 * A gem gain prompt. It drifts up 120 over 1.8 seconds while the frame fades and bounces in, and
 * rolls the amount through UIMgr.NumRoll_Division. It then fades out and destroys itself.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Prompt_Gem : PromptBase
{
	public CanvasGroup cg_frame;
	public Text text_gem;

	private long addGem;

	/// <summary>
	/// 初始化
	/// </summary>
	/// <param name="addGem"></param>
	public void Init(long addGem)
	{
		this.addGem = addGem;

		gameObject.SetActive(false);
		cg_frame.alpha = 0;
		// Scale (0, 1, 0) makes the later DOScale(1) grow the frame horizontally only.
		cg_frame.transform.localScale = new Vector3(0, 1, 0);
	}

	public override IEnumerator Play()
	{
		RectTransform rect = GetComponent<RectTransform>();
		rect.DOAnchorPosY(rect.anchoredPosition.y + 120, 1.8f).SetEase(Ease.Linear);
		gameObject.SetActive(true);
		cg_frame.DOFade(1, 0.4f);
		cg_frame.transform.DOScale(1, 0.4f).SetEase(Ease.OutBounce);
		AudioMgr.Instance.PlaySE(SE.Gem);

		UIMgr.NumRoll_Division(text_gem, addGem, 0.8f);
		// The 1.5-second hold plus the 0.5-second fade give 2 seconds, so the drift finishes
		// during the fade.
		yield return new WaitForSeconds(1.5f);

		cg_frame.DOFade(0, 0.5f);
		yield return new WaitForSeconds(0.5f);
		Destroy(gameObject);
	}
}
