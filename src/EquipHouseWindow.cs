/*
 * Hosts three equipment frames behind toggles, plus an NPC whose typed line depends on which frame
 * is open. On enable, a coroutine fades the NPC in and types the line, and the background music is
 * lowered. On disable, the tweens are killed and the volume is restored. Every tween goes into
 * twList, so a toggle or disable can stop it before another starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Module_Lib;
using Module_Lib.Define;
using ExitGames.Client.Photon;
using DG.Tweening;

public class EquipHouseWindow : WindowBase 
{
	public EHW_StrengthenFrame strengthenFrame;
	public EHW_StrengthenTransferFrame strengthenTransferFrame;
	public EHW_UpQualityFrame upQualityFrame;
	public Image npc;
	public Text npcDialogue;
	
	private Coroutine coroutine;
	private List<Tweener> twList = new List<Tweener>();

	void OnEnable()
	{
		this.coroutine = StartCoroutine(NpcHandler());
		ReduceBGMVolume();
	}

	void OnDisable()
	{
		this.KillAllTweener();
		ResetBGMVolume();
	}

	public void OnCloseButton()
	{
		AudioMgr.Instance.PlaySE(SE.Close);

		Hide();
	}

	/// <summary>
	/// Fades the NPC in over 1 s and starts typing half a second in. The line comes from whichever
	/// frame is active at that moment.
	/// </summary>
	IEnumerator NpcHandler()
	{
		this.KillAllTweener();

		this.npcDialogue.text = string.Empty;
		this.npc.color = Color.clear;

		this.twList.Add(npc.DOColor(Color.white, 1f));

		yield return new WaitForSeconds(0.5f);

		this.twList.Add(UIMgr.DoText(this.npcDialogue, GetNpcDialogueText(), null));
	}

	public void OnStrengthenToggle(bool isOn)
	{
		// Acts only when the toggle turns on and its frame isn't already shown. It stops the intro
		// coroutine and tweens so an older typing can't overwrite the new line. The frame is shown
		// before the text is asked for, because GetNpcDialogueText checks which frame is active.
		if(isOn && !this.strengthenFrame.gameObject.activeSelf)
		{
			AudioMgr.Instance.PlaySE(SE.Tab);

			StopCoroutine(this.coroutine);
			this.KillAllTweener();

			this.HideAllFrame();
			this.strengthenFrame.Show(false);

			this.npcDialogue.text = string.Empty;
			this.twList.Add(UIMgr.DoText(this.npcDialogue, GetNpcDialogueText(), null));
		}
	}

	public void OnStrengthenTransferToggle(bool isOn)
	{
		if(isOn && !this.strengthenTransferFrame.gameObject.activeSelf)
		{
			AudioMgr.Instance.PlaySE(SE.Tab);

			StopCoroutine(this.coroutine);
			this.KillAllTweener();

			this.HideAllFrame();
			this.strengthenTransferFrame.Show(false);

			this.npcDialogue.text = string.Empty;
			this.twList.Add(UIMgr.DoText(this.npcDialogue, GetNpcDialogueText(), null));
		}
	}

	public void OnUpQualityToggle(bool isOn)
	{
		if(isOn && !this.upQualityFrame.gameObject.activeSelf)
		{
			AudioMgr.Instance.PlaySE(SE.Tab);

			StopCoroutine(this.coroutine);
			this.KillAllTweener();

			this.HideAllFrame();
			this.upQualityFrame.Show(false);

			this.npcDialogue.text = string.Empty;
			this.twList.Add(UIMgr.DoText(this.npcDialogue, GetNpcDialogueText(), null));
		}
	}

	void HideAllFrame()
	{
		this.strengthenFrame.Hide(false);
		this.strengthenTransferFrame.Hide(false);
		this.upQualityFrame.Hide(false);
	}

	void KillAllTweener()
	{
		for (int i = 0; i < this.twList.Count; i++)
		{
			// Kill(true) completes each tween before killing it, so an interrupted fade ends at
			// its final colour.
			this.twList[i].Kill(true);
		}

		this.twList.Clear();
	}

	/// <summary>
	/// Checks the frames in a fixed order and returns the line for the first active one, or null
	/// when none is active.
	/// </summary>
	string GetNpcDialogueText()
	{
		if(this.strengthenFrame.gameObject.activeSelf)
		{
			return "好的装备只有强化之后才能体现出威力！怎么样，需要强化装备吗？\n我可以为你强化<color=#ff0>戒指、项链、护符、耳环</color>这四种装备。";
		}
		else if(this.strengthenTransferFrame.gameObject.activeSelf)
		{
			return "我可以帮你将装备强化等级转移到另外一件没强化过的装备上。\n当然，这需要收取一些费用！";
		}
		else if(this.upQualityFrame.gameObject.activeSelf)
		{
			return "使用2个相同<color=#0f0>品质</color>和<color=#0f0>等级</color>的装备可以合成更高品质的装备，品质越高加成的属性也越多。\n不过只限于<color=#ff0>戒指、项链、护符、耳环</color>这四种装备。";
		}

		return null;
	}
}
