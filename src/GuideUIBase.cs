/*
 * Base for guide overlays: fades the required CanvasGroup in or out over 0.18 seconds and keeps it
 * non-interactable while a fade runs. After a fade-out it deactivates the object and restores
 * interactable for the next Show.
 */
using DG.Tweening;
using Module_Lib.Define;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public abstract class GuideUIBase : MonoBehaviour
{
	public CanvasGroup cg;

	private float fadeTime = 0.18f;

	public virtual void Show()
	{
		cg.interactable = false;
		gameObject.SetActive(true);
		cg.alpha = 0f;
		cg.DOFade(1f, fadeTime).OnComplete(delegate
		{
			cg.interactable = true;
		});
	}

	public virtual void Hide()
	{
		cg.interactable = false;
		cg.DOFade(0f, fadeTime).OnComplete(delegate
		{
			gameObject.SetActive(false);
			cg.interactable = true;
		});
	}
}
