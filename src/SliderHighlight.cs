using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SliderHighlight : MonoBehaviour
{
    public Image image;
    private bool isHighlight;
    private Color oldColor;
    private Tweener tweener;
    public Color highlightColor = Color.white;

    private void Awake()
    {
        oldColor = image.color;
    }

    public void ChangeValue(float value)
    {
        if (value >= 1)
        {
            isHighlight = true;
        }
        else
        {
            isHighlight = false;
            tweener.Kill();
            image.color = oldColor;
        }
    }

    void Update()
    {
        if (isHighlight)
        {
            // The tweens only change direction when the colour exactly equals one of the two end
            // colours; a reset to oldColor kills the running tween first.
            if (image.color == oldColor)
            {
                tweener = image.DOColor(highlightColor, 0.3f).SetEase(Ease.Linear);
            }
            else if (image.color == highlightColor)
            {
                tweener = image.DOColor(oldColor, 0.6f).SetEase(Ease.Linear);
            }

        }

    }

}
