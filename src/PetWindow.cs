/*
 * Lists the player's pets as slots, filtered by the department toggles and sorted by battle power,
 * highest first. UpdateUI runs on enable, on each toggle change, and when the pet detail window
 * hides. It rebuilds the filter, hides every slot, then reuses pooled slots in order and
 * instantiates new ones only when the list outgrows the pool. On disable, slots are cleared and
 * hidden but kept for reuse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Module_Lib;
using Module_Lib.Define;

public class PetWindow : WindowBase 
{
    public GameObject petSlotPrefab;

    public Toggle toggle_Ocean;
    public Toggle toggle_Land;
    public Toggle toggle_Forest;
    public Toggle toggle_Light;
    public Toggle toggle_Dark;

    public RectTransform petSlotContainer;

    public Text text_count;

    /// <summary>
    /// Departments whose toggles are on; UpdateSelectDep clears and refills it before each query.
    /// </summary>
    private List<PetDepartment> selectDepList = new List<PetDepartment>();
    /// <summary>
    /// Slot pool that only grows; entries past the current pet count stay hidden.
    /// </summary>
    private List<PetSlot> petSlotList = new List<PetSlot>();


    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }

    private void OnEnable()
    {
        UpdateUI(); 
    }

    private void OnDisable()
    {
        ClearAllSlot();
    }

    private void ClearAllSlot()
    {
        for (int i = 0; i < petSlotList.Count; i++)
        {
            petSlotList[i].Clear();
            petSlotList[i].gameObject.SetActive(false);
        }
    }

    public void UpdateUI()
    {
        UpdateSelectDep();
        ClearAllSlot();

        var petList = GameData_Pet.Instance.GetPetList(selectDepList);
        // Evaluations are refreshed for every pet before sorting, so the order reflects current
        // battle power.
        for (int i = 0; i < petList.Count; i++)
        {
            Logic_Pet.Instance.UpdatePetBattleEvaluate(petList[i]);
        }

        petList = petList.OrderByDescending(x => x.BattlePower).ToList();

        for (int i = 0; i < petList.Count; i++)
        {
            PetSlot petSlot = null;
            // An index beyond the pool gets a newly created slot; otherwise the pooled slot that
            // ClearAllSlot hid is reactivated.
            if (i >= petSlotList.Count)
            {
                petSlot = Instantiate(petSlotPrefab, petSlotContainer).GetComponent<PetSlot>();
                petSlotList.Add(petSlot);
            }
            else
            {
                petSlot = petSlotList[i];
                petSlot.gameObject.SetActive(true);
            }
            petSlot.Init(petList[i]);
        }

        // Sets the height for rows of five slots at 132 each, plus 12: 7 pets give (6/5+1)=2 rows,
        // so 2*132+12=276. With no pets, integer division makes (-1/5+1) equal 1, so the height
        // stays at one row (144).
        petSlotContainer.sizeDelta = new Vector2(0, (((petList.Count - 1) / 5 + 1) * 132+12));
        // The count uses GetPetCount without the department filter, shown against GetMaxPetCount.
        text_count.text = GameData_Pet.Instance.GetPetCount() + "/" + GameData_Pet.Instance.GetMaxPetCount();
    }

    private void UpdateSelectDep()
    {
        selectDepList.Clear();
        if (toggle_Ocean.isOn) { selectDepList.Add(PetDepartment.Ocean); }
        if (toggle_Land.isOn) { selectDepList.Add(PetDepartment.Land); }
        if (toggle_Forest.isOn) { selectDepList.Add(PetDepartment.Forest); }
        if (toggle_Light.isOn) { selectDepList.Add(PetDepartment.Light); }
        if (toggle_Dark.isOn) { selectDepList.Add(PetDepartment.Dark); }
    }

    public void OnToggle()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);
        UpdateUI();
    }

    public void OnAddCountButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);
        // Only shows a message saying the feature is not yet open; the cap is not changed.
        Prompt.Instance.ShowMessage("暂未开放该功能");
    }

    /// <summary>
    /// Returns the pooled slot at index, or null when the pool is smaller; a returned slot may be
    /// hidden if the current list is shorter than the pool.
    /// </summary>
    public PetSlot GetPetSlot(int index)
    {
        if (index < petSlotList.Count)
        {
            return petSlotList[index];
        }
        return null;
    }

}
