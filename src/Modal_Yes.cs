/*
 * Shows a prompt with a yes button that runs the stored callback and then hides. Closing only
 * hides, and disabling clears the callback and both prompt texts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Modal_Yes : ModalPanelBase
{
    public Text text_bg;
    public Text text_front;

    private Action yesCall;

    private void OnDisable()
    {
        yesCall = null;
        text_bg.text = text_front.text = string.Empty;
    }

    public void Show(string prompt, Action yesCall)
    {
        Show();

        this.yesCall = yesCall;
        this.text_bg.text = this.text_front.text = prompt;
    }

    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }

    public void OnYesButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);
        yesCall();
        Hide();
    }
}
