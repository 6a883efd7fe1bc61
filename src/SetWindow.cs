/*
 * Settings window with four tab frames: game, audio, gift code and help. Each toggle handler acts
 * only when its toggle turns on and its frame is inactive. It then plays the tab sound, hides
 * every frame through HideAllFrame, and shows its own frame. The close button plays the close
 * sound and fades the window out.
 */
using UnityEngine;
using Module_Lib.Define;
using Module_Lib;

public class SetWindow : WindowBase
{
    public SW_GameFrame gameFrame;
    public SW_AudioFrame audioFrame;
    public SW_SerialNumberFrame serialNumberFrame;
    public SW_SetHelpFrame setHelpFrame;

    public void OnGameToggle(bool isOn)
    {
        if (isOn && !gameFrame.gameObject.activeSelf)
        {
            AudioMgr.Instance.PlaySE(SE.Tab);
            HideAllFrame();
            gameFrame.Show(false);
        }
    }

    public void OnAudioToggle(bool isOn)
    {
        if (isOn && !audioFrame.gameObject.activeSelf)
        {
            AudioMgr.Instance.PlaySE(SE.Tab);
            HideAllFrame();
            audioFrame.Show(false);
        }
    }

    public void OnSerialNumberToggle(bool isOn)
    {
        if (isOn && !serialNumberFrame.gameObject.activeSelf)
        {
            AudioMgr.Instance.PlaySE(SE.Tab);
            HideAllFrame();
            serialNumberFrame.Show(false);
        }
    }

    public void OnSetHelpToggle(bool isOn)
    {
        if (isOn && !setHelpFrame.gameObject.activeSelf)
        {
            AudioMgr.Instance.PlaySE(SE.Tab);
            HideAllFrame();
            setHelpFrame.Show(false);
        }
    }
    
    /// <summary>
    /// Hides all four frames, including the one about to be shown, so a handler can show its frame
    /// without knowing which one was open.
    /// </summary>
    private void HideAllFrame()
    {
        gameFrame.Hide(false);
        audioFrame.Hide(false);
        serialNumberFrame.Hide(false);
        setHelpFrame.Hide(false);
    }

    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }
}
