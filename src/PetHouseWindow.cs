/*
 * Runs the pet house window: an NPC that fades in and speaks, and three tabs for pet reduction,
 * egg aptitude refresh and egg race refresh. Opening starts the NPC coroutine and lowers the
 * music; closing kills the tweens and restores the music. Each tab handler hides the other frames,
 * shows its own and retypes the NPC line, which GetNpcDialogueText picks from whichever frame is
 * active.
 */
using DG.Tweening;
using Module_Lib.Define;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PetHouseWindow : WindowBase
{
    public PHW_PetReductionFrame petReductionFrame;
    public PHW_EggRefreshApFrame eggRefreshApFrame;
    public PHW_EggRefreshRaceFrame eggRefreshRaceFrame;
    public Image npc;
    public Text npcDialogue;
    private Coroutine coroutine;
    /// <summary>
    /// Tracks the tweens so that a tab switch or a close can finish them at once.
    /// </summary>
    private List<DG.Tweening.Tweener> twList = new List<DG.Tweening.Tweener>();
    //================================================================
    private void OnEnable()
    {
        coroutine = StartCoroutine(NpcHandler());
        ReduceBGMVolume();
    }
    private void OnDisable()
    {
        KillAllTweener();
        ResetBGMVolume();
    }
    private IEnumerator NpcHandler()
    {
        KillAllTweener();
        npcDialogue.text = string.Empty;
        npc.color = Color.clear;
        twList.Add(npc.DOColor(Color.white, 1f));
        // The dialogue starts typing half a second into the one-second NPC fade, using the line
        // for whichever frame is active at that moment.
        yield return new WaitForSeconds(0.5f);
        twList.Add(UIMgr.DoText(npcDialogue, GetNpcDialogueText()));
    }
    //================================================================
    private void KillAllTweener()
    {
        for (int i = 0; i < twList.Count; i++)
            twList[i].Kill(true);
        twList.Clear();
    }
    //================================================================
    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }
    //================================================================
    private void HideAllFrame()
    {
        petReductionFrame.Hide(false);
        eggRefreshApFrame.Hide(false);
        eggRefreshRaceFrame.Hide(false);
    }
    //================================================================
    public void OnPetReductionToggle(bool isOn)
    {
        // The active check skips all work when this tab's frame is already open. The coroutine is
        // stopped so its delayed typing can't overwrite the new line. Show runs before the text is
        // typed because GetNpcDialogueText reads which frame is active.
        if (isOn && !petReductionFrame.gameObject.activeSelf)
        {
            AudioMgr.Instance.PlaySE(SE.Tab);
            StopCoroutine(coroutine);
            KillAllTweener();
            HideAllFrame();
            petReductionFrame.Show(false);
            npcDialogue.text = string.Empty;
            twList.Add(UIMgr.DoText(npcDialogue, GetNpcDialogueText()));
        }
    }
    public void OnEggRefreshApToggle(bool isOn)
    {
        if (isOn && !eggRefreshApFrame.gameObject.activeSelf)
        {
            AudioMgr.Instance.PlaySE(SE.Tab);
            StopCoroutine(coroutine);
            KillAllTweener();
            HideAllFrame();
            eggRefreshApFrame.Show(false);
            npcDialogue.text = string.Empty;
            twList.Add(UIMgr.DoText(npcDialogue, GetNpcDialogueText()));
        }
    }
    public void OnEggRefreshRaceToggle(bool isOn)
    {
        if (isOn && !eggRefreshRaceFrame.gameObject.activeSelf)
        {
            AudioMgr.Instance.PlaySE(SE.Tab);
            StopCoroutine(coroutine);
            KillAllTweener();
            HideAllFrame();
            eggRefreshRaceFrame.Show(false);
            npcDialogue.text = string.Empty;
            twList.Add(UIMgr.DoText(npcDialogue, GetNpcDialogueText()));
        }
    }
    //================================================================
    private string GetNpcDialogueText()
    {
        // Frames are checked in a fixed order, and null is returned when none is active.
        if (petReductionFrame.gameObject.activeSelf)
            return "身上的精灵没有用处？又不能给其他精灵进行炼化，不如试试精灵还原吧？\n<color=#ff0>（需要将精灵身上的装备拆下）</color>";
        else if (eggRefreshApFrame.gameObject.activeSelf)
            return "对精灵蛋的资质不满意吗？\n我可以为你的精灵蛋刷新所有的资质。\n不过，对于刷新结果我可不负责！";
        else if (eggRefreshRaceFrame.gameObject.activeSelf)
            return "刷新可随机生成精灵蛋的种族，不过只限于当前系别内。\n刷新后的种族不会与当前的种族相同。";

        return null;
    }
}
