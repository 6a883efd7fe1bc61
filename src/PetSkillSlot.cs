/*
 * Shows a skill icon and an optional lock mask for its unlock state, and opens the skill tips
 * modal when pressed.
 */
using Module_Lib.Define;
using UnityEngine;
using UnityEngine.UI;

public class PetSkillSlot : MonoBehaviour
{
	/// <summary>
	/// 技能
	/// </summary>
	public PetSkill skill;

	/// <summary>
	/// 技能图
	/// </summary>
	public Image skillImage;

	/// <summary>
	/// 锁住遮罩物件，不存在则不启用
	/// </summary>
	public GameObject lockMask;
	
	public void Init(PetSkill skill)
	{
		this.skill = skill;
		skillImage.sprite = Resources.Load<Sprite>("Skill/Skill_" + skill.Icon);

		// Slots without a mask skip the lock display; otherwise the mask is shown while the skill
		// is locked.
		if (lockMask != null)
			lockMask.SetActive(!skill.IsUnLock);
	}

	public void OnButton()
	{
		AudioMgr.Instance.PlaySE(SE.Button2);
		UIMgr.Instance.modal_PetSkillTips.Show(skill);
	}

	public void Clear()
	{
		// Clear leaves the lock mask in its last state.
		skill = null;
		skillImage.sprite = null;
	}
}
