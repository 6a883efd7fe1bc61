/*
 * An NPC that fades in on enable and types its dialogue lines into a Text through UIMgr.DoText. A
 * single line is shown once, 0.5 s after enable. With two or more lines, a new one appears every 7
 * s, picked at random or in order. Each typing tween is kept in twList, and on disable they are
 * all completed and cleared.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

[RequireComponent(typeof(CanvasGroup))]
public class NpcCtl : MonoBehaviour
{
    public Text npcDialogue;

    public bool randomShowDialogue;

    public List<string> dialogueContentList;

    private int dialogueIndex;
    private CanvasGroup cg;
    private float intervalTime;

    public UnityEngine.Events.UnityEvent unityEvent;

    private float interval = 7;

    private List<Tweener> twList = new List<Tweener>();

    private void Awake()
    {
        cg = GetComponent<CanvasGroup>();
    }

    private void OnEnable()
    {
        npcDialogue.text = string.Empty;
        // Starting 0.5 s short of the interval makes the first line of a multi-line list appear
        // 0.5 s after enable, together with the fade-in wait.
        intervalTime = interval - 0.5f;
        StartCoroutine(InitHandler());
    }

    private void OnDisable()
    {
        for (int i = 0; i < twList.Count; i++)
        {
            // Kill(true) completes each tween, so typing that was cut off ends with its full text.
            twList[i].Kill(true);
        }
        twList.Clear();
    }

    void Update()
    {
        intervalTime += Time.deltaTime;
        if (intervalTime >= interval)
        {
            intervalTime = 0;
            // One-line lists are shown by InitHandler, and an empty list shows nothing.
            if (dialogueContentList.Count > 1)
            {
                if (randomShowDialogue)
                {//随机
                    int newIndex = dialogueIndex;
                    // The loop redraws until it gets a different index, so no line repeats twice
                    // in a row; the count check above keeps it from looping forever.
                    while (newIndex == dialogueIndex)
                    {
                        newIndex = Random.Range(0, dialogueContentList.Count);
                    }
                    dialogueIndex = newIndex;

                    ShowDialogue(dialogueContentList[dialogueIndex]);
                }
                else
                {
                    // In order: the current line is shown, then the index moves on and wraps to 0
                    // after the last.
                    ShowDialogue(dialogueContentList[dialogueIndex]);
                    dialogueIndex += 1;
                    if (dialogueIndex >= dialogueContentList.Count)
                    { //从头再来。
                        dialogueIndex = 0;
                    }
                }
                
            }
            
        }

    }

    private IEnumerator InitHandler()
    {
        cg.alpha = 0;
        cg.DOFade(1,1);
        yield return new WaitForSeconds(0.5f);
        
        if (dialogueContentList.Count == 1)
        {
            ShowDialogue(dialogueContentList[0]);
        }
    }

    private void ShowDialogue(string content)
    {
        npcDialogue.text = string.Empty;
        // Escaped "\n" pairs typed in the Inspector become real line breaks.
        content = content.Replace("\\n", "\n");
        twList.Add(UIMgr.DoText(npcDialogue, content, unityEvent));
    }


}
