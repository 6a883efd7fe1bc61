/*
 * Bobs a UI element's anchored X around the start position read in Awake, and snaps it back to
 * that start each time it is re-enabled.
 */
using UnityEngine;

public class MW_ArrowAnimationH : MonoBehaviour
{
    private float timeCount;

    private float x;

    private RectTransform rect;

    void Awake()
    {
        rect = GetComponent<RectTransform>();
        x = rect.anchoredPosition.x;
    }

    void OnEnable()
    {
        timeCount = 0;
        Vector2 pos = rect.anchoredPosition;
        pos.x = x;
        rect.anchoredPosition = pos;
    }

    void Update()
    {
        timeCount += Time.deltaTime * 20;
        Vector2 pos = rect.anchoredPosition;
        // At 20 radians per second and amplitude 6, x swings between x-6 and x+6, with one full
        // cycle taking about 0.31 s.
        pos.x = x + Mathf.Sin(timeCount) * 6;
        rect.anchoredPosition = pos;
    }
}
