/*
 * One toggle cell in the pet book. It shows a race icon, locks the races missing from the player's
 * book, and reports its race when switched on.
 */
using Module_Lib.Define;
using UnityEngine;
using UnityEngine.UI;

public class PetBookSlot : MonoBehaviour
{
	public Image icon;
	public GameObject lockMask;

	private System.Action<PetProperty> selectCall;
	private PetProperty property;

	public void Init(PetProperty property, System.Action<PetProperty> selectCall)
	{
		this.property = property;
		this.selectCall = selectCall;

		// The icon path is built from the race number.
		icon.sprite = Resources.Load<Sprite>(string.Format("Pet/{0}/M48_101", property.Race));
		// The lock mask is shown when the player's pet book does not contain this race.
		lockMask.SetActive(!GameData_Pet.Instance.PetBook.Contains(property.Race));
	}

    public void OnToggle(bool isOn)
    {
		// Switching off is ignored, so within a toggle group only the newly selected cell reports.
		if (isOn)
		{
			AudioMgr.Instance.PlaySE(SE.Tab);
			selectCall(property);
		}
	}
}
