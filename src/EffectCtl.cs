using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Module_Lib;

public class EffectCtl : MonoBehaviour
{
    /// <summary>
    /// 每一帧的间隔时间
    /// </summary>
    public float interval = 0.1f;
    public bool loop;
    public List<SE> seRandomList;
    public List<Sprite> spriteList;

    private Image image;
    private int index;
    private float timeCount;
    private float playSpeed = 1f;

    private void Awake()
    {
        image = GetComponent<Image>();
    }

    private void Start()
    {
        if (seRandomList.Count > 0)
        {
            AudioMgr.Instance.PlaySE(seRandomList[Random.Range(0, seRandomList.Count)]);
        }
    }

    private void Update()
    {
        timeCount += Time.deltaTime;
        // A higher playSpeed shortens each frame's time. For example, an interval of 0.1 at speed
        // 2 gives 0.05 seconds per frame.
        if (timeCount >= interval / playSpeed)
        {
            index += 1;
            if (index >= spriteList.Count)
            {
                if (loop)
                {
                    index = 0;
                }
                else
                {
                    // A non-looping effect destroys itself once it has moved past the last sprite.
                    Destroy(gameObject);
                    return;
                }
            }
            timeCount = 0;
            // The first sprite in spriteList is assigned here only when a loop wraps. The Image
            // starts out showing whatever sprite it already has.
            image.sprite = spriteList[index];
        }
    }

    /// <summary>
    /// 设置播放速度。播放战斗特效的使用用到。
    /// </summary>
    /// <param name="playSpeed"></param>
    public void SetPlaySpeed(float playSpeed)
    {
        this.playSpeed = playSpeed;
    }

}
