/*
 * A player experience bar prompt. Init hides it until Prompt plays it. Play animates the bar and
 * text from the pre-gain amount to the current Exp against the current level's threshold, then
 * fades out and destroys itself.
 */
using DG.Tweening;
using Module_Lib.Define;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Prompt_Exp : PromptBase
{
	public CanvasGroup cg_frame;
	public Slider slider;
	public Text text_slider;

	private long addExp;

	/// <summary>
	/// 初始化
	/// </summary>
	/// <param name="addExp"></param>
	public void Init(long addExp)
	{
		this.addExp = addExp;

		gameObject.SetActive(false);
		cg_frame.alpha = 0;
		cg_frame.transform.localScale = new Vector3(0, 1, 0);
	}

	public override IEnumerator Play()
	{
		gameObject.SetActive(true);
		AudioMgr.Instance.PlaySE(SE.Exp);

		Player player = GameData_Player.Instance.Player;
		int upExp = LocalData_Player.Instance.GetPlayerUpLvExp(player.Lv);
		// Both fractions use the current level's threshold: Exp 300 of 1000 with addExp 200 moves
		// the bar from 0.1 to 0.3 while the text counts from 100 to 300.
		float value = (float)player.Exp / upExp;
		slider.value = (float)(player.Exp - addExp) / upExp;

		cg_frame.DOFade(1, 0.4f);
		cg_frame.transform.DOScale(1, 0.4f).SetEase(Ease.OutBounce);

		DOTween.To(x =>
		{
			text_slider.text = (long)x + "/" + upExp;
		},
		player.Exp - addExp, player.Exp, 0.8f).SetEase(Ease.Linear).OnComplete(() => { text_slider.text = player.Exp + "/" + upExp; });
		slider.DOValue(value, 0.8f).SetEase(Ease.Linear);

		// With the fade, the prompt lives about 3 seconds.
		yield return new WaitForSeconds(2.5f);

		cg_frame.DOFade(0, 0.5f);
		yield return new WaitForSeconds(0.5f);
		Destroy(gameObject);
	}
}
