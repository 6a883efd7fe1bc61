using DG.Tweening;
using UnityEngine;

/// <summary>
/// Base for frames that show and hide, with an optional fade lasting fadeTime seconds.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public abstract class FrameBase : MonoBehaviour 
{
    public CanvasGroup cg;
    private Tweener tweener;

    //淡入淡出时间
    float fadeTime = 0.18f;

    public virtual void Show(bool isFade = false)
    {
        // Finishing any running fade first lets a pending fade-out deactivate the frame now, so a
        // Show right after a Hide opens it again instead of being undone by the late callback.
        tweener.Kill(true);
        //如果已经显示则直接返回
        if (gameObject.activeSelf)
            return;

        gameObject.SetActive(true);
        // Alpha is reset to 0 on every show, so a fade always starts from fully transparent.
        cg.alpha = 0f;

        if (isFade)
        {
            // The frame is not interactable during the fade-in, so clicks are ignored until the
            // 0.18 s tween completes.
            cg.interactable = false;
            tweener = cg.DOFade(1f, fadeTime).OnComplete(() =>
            {
                cg.interactable = true;
            });
        }
        else
        {
            cg.alpha = 1f;
        }
    }
    public virtual void Hide(bool isFade = false)
    {
        //如果已经隐藏则直接返回
        if (!gameObject.activeSelf)
            return;

        if (isFade)
        {
            cg.interactable = false;
            tweener = cg.DOFade(0f, fadeTime).OnComplete(() =>
            {
                // Deactivation waits for the fade-out to finish. Interactable is then restored so
                // the next Show starts usable.
                gameObject.SetActive(false);
                cg.interactable = true;
            });
        }
        else
        {
            cg.alpha = 0f;
            gameObject.SetActive(false);
        }
    }
}
