using UnityEngine;
using DG.Tweening;

/// <summary>
/// Base for fading windows; input is blocked while a fade runs so clicks do not land
/// mid-transition.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public abstract class WindowBase : MonoBehaviour
{
    public CanvasGroup cg;
    private float oldVolume;
    private Tweener tweener;

    float fadeTime = 0.18f;

    /// <summary>显示</summary>
    public virtual void Show()
    {
        // Finishing any running fade first lets a pending fade-out deactivate the window now, so a
        // Show right after a Hide opens it again instead of being undone by the late callback.
        tweener.Kill(true);
        // Captures the music volume at show time so ResetBGMVolume can restore it after
        // ReduceBGMVolume.
        oldVolume = AudioMgr.Instance.bgmSource.volume;
        cg.interactable = false;
        gameObject.SetActive(true);
        cg.alpha = 0;
        tweener = cg.DOFade(1, fadeTime).OnComplete(() => { cg.interactable = true; });
    }

    /// <summary>隐藏</summary>
    public virtual void Hide()
    {
        cg.interactable = false;
        tweener = cg.DOFade(0, fadeTime).OnComplete(() =>
        {
            gameObject.SetActive(false);
            // Interactable is restored after deactivation so the next Show starts in a consistent
            // state.
            cg.interactable = true;
        });
    }

    protected void ReduceBGMVolume()
    {
        // Divides the current volume, so calling this twice without a reset lowers it to 1/6.25.
        AudioMgr.Instance.bgmSource.volume = AudioMgr.Instance.bgmSource.volume / 2.5f;
    }

    protected void ResetBGMVolume()
    {
        AudioMgr.Instance.bgmSource.volume = oldVolume;
    }
}
