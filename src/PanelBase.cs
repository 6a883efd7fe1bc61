/*
 * Base for panels that are shown and hidden by fading their CanvasGroup; both methods return the
 * fade time so callers can wait for it, and interaction stays off while a fade runs.
 */
using DG.Tweening;
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public abstract class PanelBase : MonoBehaviour
{
    public CanvasGroup cg;

    private Tweener tweener;

    private float fadeTime = 0.18f;

    public virtual float Show(bool isAnimation = true)
    {
        if (isAnimation)
        {
            cg.interactable = false;
            // Kill(true) completes any running fade first and runs its OnComplete, so a pending
            // Hide deactivates the object here, which the SetActive(true) below then undoes.
            tweener.Kill(true);
            cg.alpha = 0;
            tweener = cg.DOFade(1, fadeTime).OnComplete(
                delegate
                {
                    cg.interactable = true;
                });
            gameObject.SetActive(true);
            return fadeTime;
        }
        else
        {
            gameObject.SetActive(true);
            return 0;
        }
    }

    public virtual float Hide(bool isAnimation = true)
    {
        if (isAnimation)
        {
            cg.interactable = false;
            tweener.Kill(true);
            tweener = cg.DOFade(0, fadeTime).OnComplete(
                delegate
                {
                    // Interaction is restored while hidden, so a later non-animated Show leaves
                    // the panel usable.
                    gameObject.SetActive(false);
                    cg.interactable = true;
                }); 
            return fadeTime;
        }
        else
        {
            gameObject.SetActive(false);
            return 0;
        }
    }
}
