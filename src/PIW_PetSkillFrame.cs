/*
 * Draws one skill row in the pet info window: the skill's slot, its name with level, and either an
 * upgrade button or the unlock level. The upgrade button checks the level cap for the window's
 * current pet, then swaps the skill list for the upgrade frame.
 */
using UnityEngine;
using Module_Lib.Define;
using UnityEngine.UI;
using Module_Lib;

public class PIW_PetSkillFrame : MonoBehaviour
{
	public PIW_SkillFrame skillFrame;
	public PIW_SkillUpFrame skillUpFrame;
	public PetSkillSlot petSkillSlot;
	public Text text_name;
	public Text text_unlock;
	public GameObject button_upLv;

	/*Custom Method
	====================================*/
	public void Init(PetSkill skill)
	{
		this.petSkillSlot.Init(skill);
		this.text_name.text = skill.Name + " (" + skill.Lv + "级)";
		this.text_unlock.text = skill.UnlockLv + "级解锁";
		this.button_upLv.SetActive(skill.IsUnLock);
		this.text_unlock.gameObject.SetActive(!skill.IsUnLock);

		// Unlocked skills get green names and locked ones gray. Only unlocked skills show the
		// upgrade button.
		if (skill.IsUnLock)
			this.text_name.color = Color.green;
		else
			this.text_name.color = new Color(.7f, .7f, .7f);
	}

	/*UI Function
	====================================*/
	public void OnUpLvButton()
	{
		AudioMgr.Instance.PlaySE(SE.Button2);

		Pet pet = UIMgr.Instance.petInfoWindow.pet;
		PetSkill petSkill = this.petSkillSlot.skill;

		// The cap depends on the pet, through Logic_PetSkill. Reaching it shows a prompt instead
		// of opening the upgrade frame.
		if (petSkill.Lv >= Logic_PetSkill.Instance.GetPetSkillMaxLv(pet))
		{
			Prompt.Instance.ShowMessage("精灵技能等级已达到上限");
			return;
		}

		this.skillFrame.Hide();
		this.skillUpFrame.Show(petSkill);
	}
}
