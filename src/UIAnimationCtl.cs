/*
 * Loops a UI element's alpha and/or scale along |sin|, each at its own speed. loopSacelMin sets a
 * floor for the scale.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class UIAnimationCtl : MonoBehaviour
{
    public bool loopFade;
    public float loopFadeSpeed = 1;
    private float loopFadeTime;

    [Space(16)]
    public bool loopScale;
    public float loopSacelSpeed = 1;
    public float loopSacelMin = 0;
    private float loopScaleTime;
    [Space(16)]

    private CanvasGroup cg;
    private RectTransform rect;

	private void Awake ()
    {
        cg = GetComponent<CanvasGroup>();
        rect = GetComponent<RectTransform>();

        // A random start phase, shared by fade and scale, keeps several copies of this component
        // from pulsing in step.
        float offset = Random.Range(0f, 1);
        loopFadeTime = offset;
        loopScaleTime = offset;
    }

	void Update ()
    {
        if (loopFade)
        {
            loopFadeTime += Time.deltaTime * loopFadeSpeed;
            cg.alpha = Mathf.Abs(Mathf.Sin(loopFadeTime));
        }
        if (loopScale)
        {
            loopScaleTime += Time.deltaTime * loopSacelSpeed;
            float value = Mathf.Abs(Mathf.Sin(loopScaleTime));
            // The floor keeps the element visible: with min 0.5 the scale moves between 0.5 and 1
            // and stays at 0.5 while |sin| is lower.
            if (value < loopSacelMin)
            {
                value = loopSacelMin;
            }
            rect.localScale = Vector3.one * value;
        }
    }
}
