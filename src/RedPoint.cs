/*
 * A notification dot whose alpha pulses as |sin(time)|, from 0 to 1 and back every π seconds,
 * while the object is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class RedPoint : MonoBehaviour
{
    public CanvasGroup cg;

    private float time;

    private RectTransform rectTransform;

    private void Update()
    {
        time += Time.deltaTime;

        cg.alpha = Mathf.Abs(Mathf.Sin(time)); //循环值。0-1
    }

    public void Show()
    {
        if (gameObject.activeSelf == false)
        {
            // Starting at time 1 makes the dot appear at about 0.84 alpha instead of invisible.
            time = 1;
            gameObject.SetActive(true);
        }
    }

    public void Hide()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

}
