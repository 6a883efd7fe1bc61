using DG.Tweening;
using Module_Lib.Define;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Prompt_GoldExp : PromptBase
{
	public CanvasGroup cg_frame;
	public GoldFrame goldFrame;
	public Slider slider;
	public Text text_slider;

	private long addGold;
	private long addExp;

	/// <summary>
	/// 初始化
	/// </summary>
	/// <param name="addGold">增加的金幣</param>
	/// <param name="addExp">增加的經驗值</param>
	public void Init(long addGold, long addExp)
	{
		this.addGold = addGold;
		this.addExp = addExp;

		gameObject.SetActive(false);
		cg_frame.alpha = 0;
		cg_frame.transform.localScale = new Vector3(0, 1, 0);
	}

	/// <summary>
	/// Combined gold and experience prompt; unlike Prompt_Gold it stays in place, and unlike
	/// Prompt_Exp it uses default easing.
	/// </summary>
	public override IEnumerator Play()
	{
		gameObject.SetActive(true);

		cg_frame.DOFade(1, 0.4f);
		cg_frame.transform.DOScale(1, 0.4f).SetEase(Ease.OutBounce);
		AudioMgr.Instance.PlaySE(SE.Gold);

		// 金幣獲得
		goldFrame.SetValue(addGold, true, 0.8f);
		
		// 經驗值
		Player player = GameData_Player.Instance.Player;
		int upExp = LocalData_Player.Instance.GetPlayerUpLvExp(player.Lv);
		float value = (float)player.Exp / upExp;
		// Bar starts at the experience before the gain and fills to the current value over 0.8
		// seconds.
		slider.value = (float)(player.Exp - addExp) / upExp;
		DOTween.To(x =>
		{
			text_slider.text = (long)x + "/" + upExp;
		},
		player.Exp - addExp, player.Exp, 0.8f);
		slider.DOValue(value, 0.8f);

		yield return new WaitForSeconds(1.5f);

		cg_frame.DOFade(0, 0.5f);
		yield return new WaitForSeconds(0.5f);
		Destroy(gameObject);
	}
}
