/*
 * Shows chat messages one at a time in a fading frame and queues those that arrive while one is
 * showing. ShowMessage adds to the queue and starts Handler only if it is not already running.
 * Handler shows each queued message for 2.5 s, then fades the frame out and hides it.
 */
using DG.Tweening;
using Module_Lib.Define;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GMP_SimpleChatFrame : MonoBehaviour
{
    public CanvasGroup cg;
    public Text text_bg;
    public Text text_content;


    private List<SimpleChat> list = new List<SimpleChat>();
    private Coroutine coroutine;

    public void ShowMessage(ChatType type, string name, string content)
    {
        gameObject.SetActive(true);

        SimpleChat simpleChat = new SimpleChat(type, name, content);
        list.Add(simpleChat);
        // At most ten messages stay pending; an eleventh arrival drops the oldest.
        if (list.Count > 10)
            list.RemoveAt(0);

        // The null check keeps a single Handler running; Handler clears the field only after its
        // fade-out.
        if (coroutine == null)
            coroutine = StartCoroutine(Handler());
    }

    private IEnumerator Handler()
    {
        while (list.Count > 0)
        {
            SimpleChat chat = list[0];
            list.RemoveAt(0);
            // Chat types other than these three leave the previous text in place.
            switch (chat.type)
            {
                case ChatType.World:
                    text_content.text = text_bg.text = "<color=#0f0>[世界]" + chat.name + "：</color>" + chat.content;
                    break;
                case ChatType.Guild:
                    text_content.text = text_bg.text = "<color=#00f>[家族]" + chat.name + "：</color>" + chat.content;
                    break;
                case ChatType.Friend:
                    text_content.text = text_bg.text = "<color=#ff0>[好友]" + chat.name + "：</color>" + chat.content;
                    break;
            }
            cg.DOFade(1f, 0.5f);

            yield return new WaitForSeconds(2.5f);
        }
        
        // Fades out only once the queue is empty; a message arriving during this 0.5 s is shown by
        // a new Handler, and the frame stays on.
        cg.DOFade(0f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        coroutine = null;
        if (list.Count > 0)
            coroutine = StartCoroutine(Handler());
        else
            gameObject.SetActive(false);
    }

    private class SimpleChat
    {
        public ChatType type;
        public string name;
        public string content;

        public SimpleChat() { }

        public SimpleChat(ChatType type, string name, string content)
        {
            this.type = type;
            this.name = name;
            this.content = content;
        }
    }
}
