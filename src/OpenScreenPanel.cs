/*
 * Splash screen that fades its canvas group in, holds it, fades it out and then loads the Main
 * scene; in the Windows editor it also sets a 720x960 window.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

// 加载场景
public class OpenScreenPanel : MonoBehaviour
{
    public CanvasGroup cg;
         
    private void OnEnable()
    {
        // 淡入后淡出

        StartCoroutine(AnimationHandler());
    }

    private void Start()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            Screen.SetResolution(720, 960, false);
        }
    }

    IEnumerator AnimationHandler()
    {
        cg.alpha = 0;
        cg.DOFade(1, 2).SetEase(Ease.Linear);

        // The 3-second wait includes the 2-second fade-in, leaving about 1 second fully visible
        // before the fade-out.
        yield return new WaitForSeconds(3);
        cg.DOFade(0, 2).SetEase(Ease.Linear);
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene("Main");
    }
}
