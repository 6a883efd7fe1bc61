/*
 * Floating battle text: Play sets the message, picks a colour by HutType and starts IEPlay. IEPlay
 * pops the font size from 0 for some types, lifts the text 40 units, fades it out and destroys the
 * object. All timings are divided by playSpeed. Each instance therefore plays once and then
 * removes itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using Module_Lib;

public class HutText : MonoBehaviour
{
    public Text text_info;
    public RectTransform rect;

    private HutType type;

    /// <summary>
    /// 播放速度
    /// </summary>
    private float playSpeed = 1;

    public void Play(string text, HutType type, float playSpeed = 1f)
    {
        text_info.text = text;
        this.type = type;
        this.playSpeed = playSpeed;

        // Types not listed here keep the Text's current colour.
        switch (type)
        {
            case HutType.Prompt:
                text_info.color = Color.white;
                break;
            case HutType.Damage:
                text_info.color = new Color(1f, 0.75f, 0f);
                break;
            case HutType.DamageCtit:
                text_info.color = Color.red;
                break;
            case HutType.Cure:
                text_info.color = Color.green;
                break;
            case HutType.Dodge:
                text_info.color = new Color(0f, 0.5f, 1f);
                break;
            case HutType.UseActiveSkill:
                text_info.color = new Color(1f, 0.5f, 0f);
                break;
        }

        StartCoroutine(IEPlay());
    }

    private IEnumerator IEPlay()
    {
        //大小。
        if (type == HutType.Damage)
        {
            // Damage, crit, dodge and skill text grow from size 0 to 38, 42, 30 and 26. Prompt and
            // Cure keep the prefab's font size.
            DOTween.To(x =>
            {
                text_info.fontSize = (int)x;
            }, 0, 38, 0.8f / playSpeed).SetEase(Ease.OutBounce);
        }
        else if (type == HutType.DamageCtit)
        {
            DOTween.To(x =>
            {
                text_info.fontSize = (int)x;
            }, 0, 42, 0.8f / playSpeed).SetEase(Ease.OutBounce);
        }
        else if (type == HutType.Dodge)
        {
            DOTween.To(x =>
            {
                text_info.fontSize = (int)x;
            }, 0, 30, 0.8f / playSpeed).SetEase(Ease.OutElastic);
        }
        else if (type == HutType.UseActiveSkill)
        {
            DOTween.To(x =>
            {
                text_info.fontSize = (int)x;
            }, 0, 26, 0.8f / playSpeed).SetEase(Ease.OutBounce);
        }

        //位置效果。
        text_info.rectTransform.DOAnchorPosY(rect.anchoredPosition.y + 40, 2/playSpeed);
        // At speed 1 the rise takes 2 s and the fade runs from 1.2 s to 2.0 s, so both end
        // together; at speed 2 everything takes half as long.
        yield return new WaitForSeconds(1.2f / playSpeed);
        //淡出效果。
        text_info.DOFade(0, 0.8f / playSpeed);
        yield return new WaitForSeconds(0.8f / playSpeed);
        // The object is destroyed as the fade ends, so a new message needs a new instance.
        Destroy(gameObject);

    }


}
