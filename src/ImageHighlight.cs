/*
 * Sweeps a highlight bar across a masked image once every interval seconds. The Mask clips the
 * bar, so it shows only inside the image.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(Mask))]
public class ImageHighlight : MonoBehaviour
{
    public RectTransform highlight;
    public float interval = 4;
    private float time;

    private RectTransform rect;

    private void Awake()
    {
        rect = GetComponent<RectTransform>();
    }

    private void OnEnable()
    {
        // Starting time at interval makes the first sweep begin on the first Update after the
        // object is enabled.
        time = interval;
        highlight.anchoredPosition = Vector2.zero;
    }

    void Update()
    {
        time += Time.deltaTime;

        if (time >= interval)
        {
            time = 0;
            // The bar travels the image width plus its own width, so it fully leaves the image; it
            // moves linearly over 1 s and then jumps back to 0.
            highlight.DOAnchorPosX(rect.sizeDelta.x + highlight.sizeDelta.x, 1)
                .SetEase(Ease.Linear)
                .OnComplete(()=>
                {
                    highlight.anchoredPosition = Vector2.zero;
                });
        }
    }
}
