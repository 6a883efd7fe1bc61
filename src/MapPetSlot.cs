/*
 * Shows one pet as a full-size sprite with a shadow sized to the icon. It fades the canvas group
 * in and passes the pet's terrain to PetAnimationCtl for idle motion. The anchored position
 * captured in Awake is the base that Init either restores or offsets from.
 */
using DG.Tweening;
using Module_Lib;
using Module_Lib.Define;
using UnityEngine;
using UnityEngine.UI;

public class MapPetSlot : MonoBehaviour
{
	public CanvasGroup cg;
	public RectTransform shadow;
	public Image petIcon;
	public PetAnimationCtl petAnimationCtl;

	private Vector2 oldPos;
	private Tweener tw;

	/// <summary>
	/// 宠物数据
	/// </summary>
	public Pet Pet { get; private set; }

	void Awake()
	{
		oldPos = GetComponent<RectTransform>().anchoredPosition;
	}

	public void Clear()
	{
		if (tw != null)
		{
			tw.Kill(false);
			tw = null;
		}
		Pet = null;
	}

	/// <summary>
	/// 初始化
	/// </summary>
	/// <param name="pet">宠物数据</param>
	/// <param name="centered">是否靠中</param>
	public void Init(Pet pet, bool centered = false)
	{
		Pet = pet;

		// 初始化显示
		petIcon.sprite = Resources.Load<Sprite>("Pet/" + pet.Race + "/" + (pet.Phases * 100 + (int)pet.Evaluate));
		petIcon.SetNativeSize();
		// Shadow is 20 wider than the icon's native width and keeps its own height.
		shadow.sizeDelta = new Vector2(petIcon.rectTransform.sizeDelta.x + 20, shadow.sizeDelta.y);
		petAnimationCtl.Init(LocalData_Pet.Instance.GetPetTerrain(pet));

		// A fade still running from an earlier Init is stopped so only the new one drives the
		// alpha.
		if (tw != null)
			tw.Kill(false);
		tw = cg.DOFade(1, 1);

		if (centered)
		{
			// 靠中
			Vector2 pos = oldPos;
			// Centering lowers the slot from its base by a third of the icon height, so a 90-tall
			// icon moves down 30.
			pos.y -= petIcon.rectTransform.sizeDelta.y / 3;
			GetComponent<RectTransform>().anchoredPosition = pos;
		}
		else
		{
			GetComponent<RectTransform>().anchoredPosition = oldPos;
		}
	}
}
