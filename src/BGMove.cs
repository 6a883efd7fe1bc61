/*
 * Scrolls a UI background left each frame by speed and snaps its anchored x back to 0 once it
 * passes -512, so the strip loops.
 */
using UnityEngine;

public class BGMove : MonoBehaviour
{
    public float speed = 0.5f;
    private RectTransform rect;

    private void Awake()
    {
        rect = GetComponent<RectTransform>();
    }

    void Update()
    {
        transform.Translate(Vector3.left*speed);
        if (rect.anchoredPosition.x < -512)
        {
            Vector2 pos = rect.anchoredPosition;
            pos.x = 0;
            rect.anchoredPosition = pos;
        }
    }
}
