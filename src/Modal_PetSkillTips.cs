/*
 * Skill tooltip that opens and closes by switching its GameObject on and off. It fills the slot,
 * name, level, school and description. Active skills are cast to PetActiveSkill to show the
 * physical or magic damage type. Active skill Ids below 2000000 add a note that the pet's rage bar
 * must be full.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Module_Lib;
using Module_Lib.Define;
using Random = UnityEngine.Random;

public class Modal_PetSkillTips : MonoBehaviour
{
	#region 字段

	public PetSkillSlot petSkillSlot;

	public Text text_back;

	public Text text_name;

	public Text text_type;

	public Text text_lv;

	public Text text_department;

	public Text text_info;

	#endregion

	#region 方法

	public void Show(PetSkill skill)
    {
        this.gameObject.SetActive (true);

		this.petSkillSlot.Init (skill);
		this.text_info.text = skill.Info;

		if (skill.Type == SkillType.Active)
        {
			PetActiveSkill activeSkill = (PetActiveSkill)skill;

			string damageType = activeSkill.DamageType == SkillDamageType.Physical ? "物理" : "魔法";

			this.text_type.text = "主动技能 " + damageType;
			if (skill.SkillId < 2000000)
			{
				this.text_info.text += "\n<color=#ff0>(该技能需要精灵怒气值满后才可发动)</color>";
			}
        }
        else if (skill.Type == SkillType.Passive)
        {
			this.text_type.text = "被动技能";
        }

		// The background text copies the description after the rage note is added.
		this.text_back.text = this.text_info.text;
		this.text_name.text = skill.Name;
		this.text_lv.text = "等级：" + skill.Lv;
		this.text_department.text = "系别：" + LocalData_Pet.Instance.GetPetDepartmentDesc(skill.Department);
	}

	public void Hide()
	{
		this.gameObject.SetActive (false);
	}

	public void OnButton()
	{
        AudioMgr.Instance.PlaySE (SE.Close);
		this.Hide ();
	}

	#endregion
}
