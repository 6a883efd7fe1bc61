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
		// Finishing any running fade first lets a pending fade-out deactivate the panel now, so a
		// Show right after a Hide opens it again instead of being undone by the late callback.
		tweener.Kill(true);
		// Showing an active panel does nothing and returns 0, so no fade restarts.
		if (base.gameObject.activeSelf)
		{
			return 0f;
		}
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
