/*
 * Switches the ranking window between four frames: player level, gold, battle power and family
 * level. Each toggle handler acts only when its toggle turns on and its frame is inactive. It then
 * plays the tab sound, hides every frame through HideAllFrame, and shows its own frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingWindow : WindowBase
{
    public RW_PlayerLvFrame playerLvFrame;
    public RW_GoldFrame goldFrame;
    public RW_PlayerBattlePowerFrame playerBattlePowerFrame;
    public RW_FamilyLvFrame familyLvFrame;

    public void OnPlayerLvToggle(bool isOn)
    {
        // The activeSelf check stops a toggle that turns on for an already visible frame from
        // hiding and reshowing it.
        if (isOn && !playerLvFrame.gameObject.activeSelf)
        {
            AudioMgr.Instance.PlaySE(SE.Tab);
            HideAllFrame();
            playerLvFrame.Show(false);
        }
    }

    public void OnGoldToggle(bool isOn)
    {
        if (isOn && !goldFrame.gameObject.activeSelf)
        {
            AudioMgr.Instance.PlaySE(SE.Tab);
            HideAllFrame();
            goldFrame.Show(false);
        }
    }

    public void OnPlayerBattlePowerToggle(bool isOn)
    {
        if (isOn && !playerBattlePowerFrame.gameObject.activeSelf)
        {
            AudioMgr.Instance.PlaySE(SE.Tab);
            HideAllFrame();
            playerBattlePowerFrame.Show(false);
        }
    }

    public void OnFamilyLvToggle(bool isOn)
    {
        if (isOn && !familyLvFrame.gameObject.activeSelf)
        {
            AudioMgr.Instance.PlaySE(SE.Tab);
            HideAllFrame();
            familyLvFrame.Show(false);
        }
    }
 
    /// <summary>
    /// Hides all four frames, including the one the calling handler shows right afterwards.
    /// </summary>
    private void HideAllFrame()
    {
        playerLvFrame.Hide(false);
        goldFrame.Hide(false);
        playerBattlePowerFrame.Hide(false);
        familyLvFrame.Hide(false);
    }

    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }
}
