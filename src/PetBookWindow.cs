/*
 * Shows the pet book by department: a grid of selectable race cells and a detail panel for the
 * selected race. UpdateUI_Slot rebuilds the grid for the current department and switches its first
 * cell on. Selecting a cell resets the phase to 1, and the phase buttons step it from 1 to 3. Each
 * change rebuilds the preview, name, phase label and rarity stars.
 */
using Module_Lib.Define;
using Module_Lib.Whole;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PetBookWindow : WindowBase
{
    public ToggleGroup toggleGroup;

    public GameObject slotPrefab;
    public RectTransform slotContainer;

    private PetProperty property;

    public GameObject mapPetPrefab;
    public Transform mapPetContainer;

    public Text text_race;
    public Text text_phases;
    public List<Image> starList;
    public List<Sprite> starSprite;
    public Button button_up;
    public Button button_down;

    public Text text_title;

    /// <summary>
    /// Starts as Ocean, and the department toggles compare against it. Reopening the window keeps
    /// the last department.
    /// </summary>
    private PetDepartment curPetDepartment = PetDepartment.Ocean;
    private List<PetBookSlot> slotList = new List<PetBookSlot>();
    /// <summary>
    /// Phase shown in the detail panel, kept between 1 and 3 by the buttons.
    /// </summary>
    private byte curPhases = 1;

    private void OnEnable()
    {
        UpdateUI_Slot();
    }

    private void UpdateUI_Info()
    {
        // The container holds only the preview, so destroying child 0 removes the previous preview
        // before a new one is built.
        if (mapPetContainer.childCount > 0)
        {
            Destroy(mapPetContainer.GetChild(0).gameObject);
        }

        // A Pet is built just for display, from the race and the chosen phase. Its evaluation
        // comes from the shared formula, so the preview matches that phase.
        Pet pet = new Pet() { Phases = curPhases, Race = property.Race };
        MapPetSlot mapPetSlot = Instantiate(mapPetPrefab, mapPetContainer).GetComponent<MapPetSlot>();
        pet.Evaluate = Whole_Pet.ComputeEvaluate(pet);
        mapPetSlot.Init(pet, true);

        text_race.text = LocalData_Pet.Instance.GetPetName(property.Race, curPhases);
        text_phases.text = string.Format("第 {0} 阶", curPhases);

        // Five stars are filled up to the rarity: Rare 3 uses starSprite[1] for stars 1 to 3 and
        // starSprite[0] for stars 4 and 5.
        for (int i = 0; i < 5; i++)
        {
            starList[i].sprite = i + 1 <= property.Rare ? starSprite[1] : starSprite[0];
        }
        SetButton();
    }

    private void UpdateUI_Slot()
    {
        for (int i = 0; i < slotList.Count; i++)
        {
            Destroy(slotList[i].gameObject);
        }
        slotList.Clear();

        List<PetProperty> list = LocalData_Pet.Instance.GetPetProperty(curPetDepartment);
        List<PetProperty> showList = new List<PetProperty>();
        for (int i = 0; i < list.Count; i++)
        {
            // Only races numbered below 200000 get a cell.
            if (list[i].Race < 200000)
            {
                showList.Add(list[i]);
            }
        }
        for (int i = 0; i < showList.Count; i++)
        {
            PetBookSlot slot = Instantiate(slotPrefab, slotContainer).GetComponent<PetBookSlot>();
            slot.Init(showList[i], SelectCall);
            slotList.Add(slot);
            // Joining the group makes the cells mutually exclusive, so turning one on turns the
            // previous one off.
            slot.GetComponent<Toggle>().group = toggleGroup;
        }

        // Turning the first cell on makes a race selected each time the grid is rebuilt.
        slotList[0].GetComponent<Toggle>().isOn = true;
        // Height allows six cells per row, at 76 per row plus 12. For example, 13 races give
        // (13-1)/6+1 = 3 rows, so a height of 240.
        slotContainer.sizeDelta = new Vector2(0, ((showList.Count - 1) / 6 + 1) * 76 + 12);
        // The title shows collected races against the total race count from the pet tables. The
        // total is not limited to races below 200000.
        text_title.text = "精灵图鉴 <color=#0f0>(" + GameData_Pet.Instance.PetBook.Count + "/" + LocalData_Pet.Instance.GetAllPetCount() + ")</color>";
    }

    private void SelectCall(PetProperty property)
    {
        this.property = property;
        curPhases = 1;
        UpdateUI_Info();
    }

    void SetButton()
    {
        button_up.interactable = curPhases > 1;
        button_down.interactable = curPhases < 3;
    }

    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }

    public void OnUpButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);
        if (curPhases > 1)
        {
            curPhases--;
            UpdateUI_Info();
        }
    }

    public void OnDownButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);
        if (curPhases < 3)
        {
            curPhases++;
            UpdateUI_Info();
        }
    }

    public void OnOceanToggle(bool isOn)
	{
		// Rebuilds only when the department actually changes, so a repeated toggle event keeps the
		// current selection.
		if (isOn && curPetDepartment != PetDepartment.Ocean)
		{
			curPetDepartment = PetDepartment.Ocean;
			UpdateUI_Slot();
		}
	}

	public void OnLandToggle(bool isOn)
	{
		if (isOn && curPetDepartment != PetDepartment.Land)
		{
			curPetDepartment = PetDepartment.Land;
			UpdateUI_Slot();
		}
	}

	public void OnForestToggle(bool isOn)
	{
		if (isOn && curPetDepartment != PetDepartment.Forest)
		{
			curPetDepartment = PetDepartment.Forest;
			UpdateUI_Slot();
		}
	}

	public void OnLightToggle(bool isOn)
	{
		if (isOn && curPetDepartment != PetDepartment.Light)
		{
			curPetDepartment = PetDepartment.Light;
			UpdateUI_Slot();
		}
	}

	public void OnDarkToggle(bool isOn)
	{
		if (isOn && curPetDepartment != PetDepartment.Dark)
		{
			curPetDepartment = PetDepartment.Dark;
			UpdateUI_Slot();
		}
	}
}
