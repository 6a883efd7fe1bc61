/*
 * A small pet cell that shows portrait, level and department icon, with an optional callback on
 * press. UpdateUI looks the pet up again by Id in GameData_Pet so the cell shows current data. It
 * hides both images when there is no pet.
 */
using Module_Lib;
using Module_Lib.Define;
using System;
using UnityEngine;
using UnityEngine.UI;

public class MinPetSlot : MonoBehaviour
{
	/// <summary>
	/// 当选择时执行
	/// </summary>
	private Action<MinPetSlot> e;

	/// <summary>
	/// 宠物
	/// </summary>
	public Image image_pet;

	/// <summary>
	/// 等级
	/// </summary>
	public Text text_lv;

	/// <summary>
	/// 系别
	/// </summary>
	public Image image_Department;

	/// <summary>
	/// 宠物数据
	/// </summary>
	public Pet Pet { get; private set; }

	/// <summary>
	/// 初始化
	/// </summary>
	/// <param name="pet">宠物数据</param>
	/// <param name="e">当选择时执行</param>
	public void Init(Pet pet, Action<MinPetSlot> e)
	{
		Pet = pet;
		this.e = e;
		UpdateUI();
	}

	/// <summary>
	/// 初始化
	/// </summary>
	/// <param name="pet">宠物数据</param>
	public void Init(Pet pet)
	{
		// This overload keeps any callback stored by an earlier Init.
		Pet = pet;
		UpdateUI();
	}

	public void Clear()
	{
		Pet = null;
		// Only the images are hidden; text_lv keeps its last value.
		image_pet.gameObject.SetActive(false);
		image_Department.gameObject.SetActive(false);
	}

	public void OnButton()
	{
		AudioMgr.Instance.PlaySE(SE.Button2);

		// Without a callback the button only plays its sound.
		if (e != null)
			e(this);
	}

	public void UpdateUI()
	{
		if (Pet == null)
		{
			Clear();
			return;
		}

		// The held reference is swapped for the record with the same Id; when that lookup gives
		// null, the slot is cleared instead.
		Pet = GameData_Pet.Instance.GetPet(Pet.Id);
		
		if (Pet != null)
		{
			image_pet.gameObject.SetActive(true);
			image_Department.gameObject.SetActive(true);
			// Uses the M48_ sprite variant, with the same Phases * 100 + Evaluate number as the
			// large slot.
			image_pet.sprite = Resources.Load<Sprite>("Pet/" + Pet.Race + "/M48_" + (Pet.Phases * 100 + (int)Pet.Evaluate));
			text_lv.text = Pet.Lv.ToString();
			image_Department.sprite = Resources.Load<Sprite>("UI/Icon/Icon_MinDepartment_" + (int)Pet.Department);
		}
		else
		{
			Clear();
		}
	}
}
