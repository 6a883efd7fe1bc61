using Module_Lib;
using Module_Lib.Define;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full pet slot with level, department icon and star grade; it refreshes whenever pet data change
/// events fire while enabled.
/// </summary>
public class PetSlot : MonoBehaviour
{
	private Pet pet;

	/// <summary>
	/// 底框
	/// </summary>
	public Image image_frame;

	/// <summary>
	/// 宠物
	/// </summary>
	public Image image_pet;

	/// <summary>
	/// 系别
	/// </summary>
	public Image image_Department;

	/// <summary>
	/// 等级
	/// </summary>
	public Text text_lv;

	/// <summary>
	/// 星星列表
	/// </summary>
	public List<Image> starList;

	/// <summary>
	/// 星星图片列表:<br />
	/// [0]: 銅星<br />
	/// [1]: A<br />
	/// [2]: S
	/// </summary>
	public List<Sprite> starSpriteList;

	/// <summary>
	/// 明星文字
	/// </summary>
	public Text text_star;

	/// <summary>
	/// 格子群佈局
	/// </summary>
	public GridLayoutGroup gridLayoutGroup;

	void OnEnable()
	{
		// Subscribed only while enabled, so a hidden slot ignores pet data changes.
		Event.Add(EventCode.E_NOTICE_DATA_PET, UpdateUI);
	}
	void OnDisable()
	{
		Event.Remove(EventCode.E_NOTICE_DATA_PET, UpdateUI);
	}

	/// <summary>
	/// 初始化
	/// </summary>
	/// <param name="pet">宠物資料</param>
	public void Init(Pet pet)
	{
		this.pet = pet;

		// 設定顯示圖標
		image_pet.sprite = Resources.Load<Sprite>("Pet/" + pet.Race + "/M48_" + (pet.Phases * 100 + (int)pet.Evaluate));
		image_Department.sprite = Resources.Load<Sprite>("UI/Icon/Icon_MinDepartment_" + (int)pet.Department);

		UpdateUI();
	}

	/// <summary>
	/// 按鈕，開啓視窗
	/// </summary>
	public void OnButton()
	{
		AudioMgr.Instance.PlaySE(SE.Button);
		UIMgr.Instance.petInfoWindow.Show(pet);
	}

	/// <summary>
	/// 更新UI
	/// </summary>
	private void UpdateUI(object obj = null)
	{
		// A slot cleared while still enabled has no pet to show until it is initialised again.
		if (pet == null)
			return;
		text_lv.text = pet.Lv.ToString();

		// Grade 0 to 5 shows that many bronze stars, 6 shows one A star, 7 one S star; larger
		// grades show nothing.
		int evaluate = (int)pet.Evaluate;

		// All stars are hidden first so a lower grade leaves no stars from an earlier one.
		for (int i = 0; i < starList.Count; i++)
			starList[i].gameObject.SetActive(false);

		if (evaluate <= 5)
		{
			// 銅星

			text_star.gameObject.SetActive(false);
			// Cell size grows from 20 for bronze to 24 for A and 26 for S.
			gridLayoutGroup.cellSize = new Vector2(20, 20);

			// Needs at least as many stars in starList as the grade, up to 5.
			for (int i = 0; i < evaluate; i++)
			{
				starList[i].sprite = starSpriteList[0];
				starList[i].gameObject.SetActive(true);
			}
		}
		else if (evaluate == 6)
		{
			// A

			text_star.gameObject.SetActive(true);
			text_star.text = "A";
			gridLayoutGroup.cellSize = new Vector2(24, 24);

			starList[0].sprite = starSpriteList[1];
			starList[0].gameObject.SetActive(true);
		}
		else if (evaluate == 7)
		{
			// S

			text_star.gameObject.SetActive(true);
			text_star.text = "S";
			gridLayoutGroup.cellSize = new Vector2(26, 26);

			starList[0].sprite = starSpriteList[2]; // S
			starList[0].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// 清除
	/// </summary>
	public void Clear()
	{
		pet = null;
	}
}
