using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public abstract class ModalPanelBase : MonoBehaviour
{
	public CanvasGroup cg;

	private Tweener tweener;

	private float fadeTime = 0.1f;

	public virtual float Show()
	{
		// Showing an active panel does nothing and returns 0, so no fade restarts.
		if (base.gameObject.activeSelf)
		{
			return 0f;
		}
		// Finishing any running fade first stops a late fade-out callback from deactivating the
		// panel just shown.
		tweener.Kill(true);
		cg.alpha = 0f;
		tweener = cg.DOFade(1f, fadeTime);
		base.gameObject.SetActive(true);
		// The return value is the fade length, so callers can wait for it; 0 means nothing was
		// started.
		return fadeTime;
	}

	public virtual float Hide()
	{
		if (!base.gameObject.activeSelf)
		{
			return 0f;
		}
		// Kill(true) completes the running tween, so a fade-in in progress ends before the
		// fade-out begins.
		tweener.Kill(true);
		tweener = cg.DOFade(0f, fadeTime).OnComplete(delegate
		{
			base.gameObject.SetActive(false);
		});
		return fadeTime;
	}
}
