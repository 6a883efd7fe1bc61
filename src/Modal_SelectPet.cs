/*
 * Lists the player's pets as slots in a selection modal, filtered by five department toggles. Show
 * sorts a copy of the pets by battle power and puts an empty entry first. UpdateUI rebuilds all
 * slots from that list and the toggle state, and gives each slot the caller's callback.
 */
using System;
using System.Collections.Generic;
using Module_Lib.Define;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class Modal_SelectPet : ModalPanelBase
{
    public MinPetSlot minPetSlotPrefab;
    public Toggle toggle_Ocean;
    public Toggle toggle_Land;
    public Toggle toggle_Forest;
    public Toggle toggle_Light;
    public Toggle toggle_Dark;

    public RectTransform petSlotContainer;

    private List<Pet> petList;
    private List<MinPetSlot> petSlotList = new List<MinPetSlot>();
    private List<PetDepartment> selectDepList = new List<PetDepartment>();
    private Action<MinPetSlot> e;

    private void OnDisable()
    {
        // Slots and the pet list are dropped on disable, so Show must run again before UpdateUI.
        for (int i = 0; i < petSlotList.Count; i++)
        {
            Destroy(petSlotList[i].gameObject);
        }
        petSlotList.Clear();

        petList = null;
    }

    public void Show(List<Pet> petList, Action<MinPetSlot> e)
    {
        Show();

        // Sorted by descending battle power; the null entry at index 0 is always shown, so at
        // least one slot exists.
        this.petList = petList.OrderByDescending(x => x.BattlePower).ToList();
        this.petList.Insert(0, null);
        this.e = e;

        UpdateUI();
    }

    private void UpdateUI()
    {
        // With every toggle off, only the empty slot remains.
        UpdateSelectDep();

        for (int i = 0; i < petSlotList.Count; i++)
        {
            Destroy(petSlotList[i].gameObject);
        }
        petSlotList.Clear();

        // Counts each shown slot, so shownCount is the number of slots built.
        int shownCount = 0;
        for (int i = 0; i < petList.Count; i++)
        {
            if (petList[i] == null
                || selectDepList.Contains(petList[i].Department))
            {
                shownCount++;

                MinPetSlot slot = Instantiate(minPetSlotPrefab, petSlotContainer).GetComponent<MinPetSlot>();
                slot.Init(petList[i], this.e);
                petSlotList.Add(slot);
            }
        }

        // Six slots per row, 86 units per row plus 12 padding. Example: 7 slots give (6 / 6 + 1) =
        // 2 rows, height 184; 6 slots give one row, height 98.
        petSlotContainer.sizeDelta = new Vector2(0, ((shownCount - 1) / 6 + 1) * 86 + 12);
    }

    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }

    private void UpdateSelectDep()
    {
        selectDepList.Clear();

        // Ocean, land, forest, light and dark map to departments 1 to 5 in that order.
        if (toggle_Ocean.isOn)
            selectDepList.Add(PetDepartment.Department_1);
        if (toggle_Land.isOn)
            selectDepList.Add(PetDepartment.Department_2);
        if (toggle_Forest.isOn)
            selectDepList.Add(PetDepartment.Department_3);
        if (toggle_Light.isOn)
            selectDepList.Add(PetDepartment.Department_4);
        if (toggle_Dark.isOn)
            selectDepList.Add(PetDepartment.Department_5);
    }

    public void OnToggle()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);
        UpdateUI();
    }

    /// <summary>
    /// The index counts built slots, with 0 being the empty entry; an index past the end returns
    /// null.
    /// </summary>
    public MinPetSlot GetMinPetSlot(int index)
    {
        if (index < petSlotList.Count)
            return petSlotList[index];
        return null;
    }
}
