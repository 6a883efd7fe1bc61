/*
 * Bobs a UI element's anchored Y around the start position read in Awake, and snaps it back to
 * that start each time it is re-enabled.
 */
using UnityEngine;

public class MW_ArrowAnimationV : MonoBehaviour
{
    private float timeCount;

    private float y;

    private RectTransform rect;

    void Awake()
    {
        rect = GetComponent<RectTransform>();
        y = rect.anchoredPosition.y;
    }

    void OnEnable()
    {
        timeCount = 0;
        Vector2 pos = rect.anchoredPosition;
        pos.y = y;
        rect.anchoredPosition = pos;
    }

    void Update()
    {
        timeCount += Time.deltaTime * 20;
        Vector2 pos = rect.anchoredPosition;
        // At 20 radians per second and amplitude 6, y swings between y-6 and y+6, with one full
        // cycle taking about 0.31 s.
        pos.y = y + Mathf.Sin(timeCount) * 6;
        rect.anchoredPosition = pos;
    }
}
