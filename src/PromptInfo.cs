/*
 * A text toast that pops in with a bouncing scale, holds for 1.5 seconds, then fades while rising
 * 50. It then asks Prompt to remove it.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PromptInfo : MonoBehaviour
{
	public CanvasGroup cg;
	public Text text_content;

	/// <summary>
	/// 初始化
	/// </summary>
	/// <param name="content">內容</param>
	public void Init(string content)
	{
		text_content.text = content;
		cg.alpha = 0;
		transform.localScale = Vector3.zero;
		StartCoroutine(Play());
	}

	private IEnumerator Play()
	{
		cg.DOFade(1, 0.5f);
		transform.DOScale(1, 0.5f).SetEase(Ease.OutBounce);

		yield return new WaitForSeconds(1.5f);

		cg.DOFade(0, 1.2f);
		transform.DOMoveY(transform.position.y + 50, 1.2f);

		yield return new WaitForSeconds(1.2f);

		// Removing through Prompt also drops this object from the list that ShowMessage slides
		// upward.
		Prompt.Instance.Remove(gameObject);
	}
}
