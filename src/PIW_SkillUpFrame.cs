/*
 * Runs the skill upgrade panel. It shows the skill beside its next level, or a single card once
 * the pet's cap is reached, along with the gold cost, colored red when the player cannot afford
 * it. The upgrade button sends the request, and the reply applies it locally and redraws with a
 * rolling gold value.
 */
using UnityEngine;
using System.Collections.Generic;
using Module_Lib.Define;
using Module_Lib;
using DG.Tweening;
using UnityEngine.UI;

public class PIW_SkillUpFrame : MonoBehaviour
{
	public PIW_SkillFrame skillFrame;
	private PetSkill skill;

	public PetSkillSlot petSkillSlot;
	public PetSkillSlot nextPetSkillSlot;
	public PetSkillSlot maxLimitPetSkillSlot;
	public Text text_info;
	public GoldFrame goldFrame;

	public GameObject normalFrame;
	public GameObject maxLimitFrame;

	void OnEnable()
	{
		CmdEvent.Add(Command.PetSkillUpLv, CmdCall_UpSkillLv);
	}
	void OnDisable()
	{
		CmdEvent.Remove(Command.PetSkillUpLv, CmdCall_UpSkillLv);

		// OnDisable also runs when a parent is deactivated, and in that case activeSelf is still
		// true. Deactivating self here and showing skillFrame means the list, not this panel, is
		// the one shown when the window comes back.
		if (gameObject.activeSelf)
		{
			gameObject.SetActive(false);
			skillFrame.Show();
		}

		skill = null;
		petSkillSlot.Clear();
		nextPetSkillSlot.Clear();
		text_info.text = string.Empty;
		goldFrame.SetValue(0, false, 0.3f);
	}

	/*Custom Method
	====================================*/
	public void Show(PetSkill skill)
	{
		gameObject.SetActive(true);
		this.skill = skill;
		UpdateUI();
	}
	public void Hide()
	{
		gameObject.SetActive(false);
	}
	private void UpdateUI(bool isRoll = false)
	{
		if (skill.Lv >= Logic_PetSkill.Instance.GetPetSkillMaxLv(UIMgr.Instance.petInfoWindow.pet))
		{
			normalFrame.SetActive(false);
			maxLimitFrame.SetActive(true);

			this.maxLimitPetSkillSlot.Init(skill);
		}
		else
		{
			normalFrame.SetActive(true);
			maxLimitFrame.SetActive(false);

			PetSkill nextPetSkill = null;
			// The next level is the entry with SkillId + 1, looked up by skill type. IsUnLock is
			// set on the clone, not on the object the lookup returned. A type other than these two
			// leaves nextPetSkill null.
			if (skill.Type == SkillType.ActiveSkill)
				nextPetSkill = LocalData_PetSkill.Instance.GetActiveSkill(skill.SkillId + 1).Clone();
			else if (skill.Type == SkillType.PassiveSkill)
				nextPetSkill = LocalData_PetSkill.Instance.GetPassiveSkill(skill.SkillId + 1).Clone();

			nextPetSkill.IsUnLock = true;

			//==
			this.petSkillSlot.Init(skill);
			this.nextPetSkillSlot.Init(nextPetSkill);
			this.text_info.text = "<color=#0f0>Lv" + skill.Lv + "</color> 提升至 <color=#0f0>Lv" + nextPetSkill.Lv + "</color>\n所需消耗";
		}

		//==
		int cost = LocalData_PetSkill.Instance.GetPetSkillUpLvGold(skill.Lv);
		this.goldFrame.SetValue(cost, isRoll);
		// OnUpLvButton checks this red color for affordability, so the color and the gold check
		// must stay in step.
		this.goldFrame.SetColor(GameData_Player.Instance.Player.Gold < cost ? Color.red : Color.white);
	}

	/*CmdFun
	====================================*/
	private void CmdCall_UpSkillLv(OperationResponse operationResponse)
	{
		if (operationResponse.ReturnCode == (short)ReturnCode.Ok)
		{
			// skill is passed by ref, so after this call it may refer to the upgraded skill. The
			// checks that follow read its new level.
			Logic_PetSkill.Instance.PetSkillUpLv(UIMgr.Instance.petInfoWindow.pet, ref skill);
			UpdateUI(true);

			if (skill.Lv >= Logic_PetSkill.Instance.GetPetSkillMaxLv(UIMgr.Instance.petInfoWindow.pet))
				EffectMgr.Instance.CreateEffect(EffectType.Magic, maxLimitPetSkillSlot.transform.position);
			else
			{
				EffectMgr.Instance.CreateEffect(EffectType.Magic, petSkillSlot.transform.position);
				EffectMgr.Instance.CreateEffect(EffectType.Magic, nextPetSkillSlot.transform.position);
			}

			EffectMgr.Instance.CreateTextEffect(TextEffectType.UpLv, new Vector3(Screen.width / 2, Screen.height / 2));

			//==
			UIMgr.Instance.petInfoWindow.UpdateUI(true);
		}
	}

	/*UI Function
	====================================*/
	public void OnUpLvButton()
	{
		AudioMgr.Instance.PlaySE(SE.Button2);

		Pet pet = UIMgr.Instance.petInfoWindow.pet;

		if (skill.Lv >= Logic_PetSkill.Instance.GetPetSkillMaxLv(pet))
		{
			Prompt.Instance.ShowMessage("技能已达到最高等级");
			return;
		}

		// Affordability comes from the color set in UpdateUI, not from a fresh gold comparison.
		if (goldFrame.text_jin.color == Color.red)
		{
			Prompt.Instance.ShowMessage("升级技能所需的金钱不足");
			return;
		}

		Cmd_Pet.UpSkillLv(pet.Id, skill.Id);
	}
	public void OnCancelButton()
	{
		AudioMgr.Instance.PlaySE(SE.Button2);

		Hide();
		skillFrame.Show();
	}
}
