/*
 * Holds the four skill rows. Each time it is enabled it reads Skill_1 to Skill_4 from the pet info
 * window's pet, so the rows reflect the current pet.
 */
using UnityEngine;
using System.Collections.Generic;
using Module_Lib.Define;
using UnityEngine.UI;

public class PIW_SkillFrame : MonoBehaviour
{
	public PIW_SkillUpFrame skillUpFrame;
	public List<PIW_PetSkillFrame> petSkillFrameList;

	void OnEnable()
	{
		Pet pet = UIMgr.Instance.petInfoWindow.pet;
		this.petSkillFrameList[0].Init(pet.Skill_1);
		this.petSkillFrameList[1].Init(pet.Skill_2);
		this.petSkillFrameList[2].Init(pet.Skill_3);
		this.petSkillFrameList[3].Init(pet.Skill_4);
	}

	/*Custom Method
	====================================*/
	public void Show()
	{
		gameObject.SetActive(true);
	}
	/// <summary>
	/// Hiding the list also hides the upgrade frame, so the two are never both left open.
	/// </summary>
	public void Hide()
	{
		gameObject.SetActive(false);
		skillUpFrame.Hide();
	}
}
