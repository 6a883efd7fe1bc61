/*
 * Shows a pet's six equipment slots and sends equip requests for the pet held by the pet info
 * window. Awake maps each EquipType to a slot by its list position, and UpdateUI fills every slot
 * from the pet's equipment. Tapping an empty slot opens the item picker for that slot's type,
 * whose choice goes to SelectEquipCall; tapping a filled slot opens the item tip with equip
 * actions. Equip and unequip replies update the pet, the one affected slot and the info window.
 * Update also drives a blinking label fade and a rotating, pulsing background.
 */
using DG.Tweening;
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;
using Module_Lib.Whole;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PIW_EquipFrame : MonoBehaviour
{
    public List<CanvasGroup> textList;
    public List<ItemSlot> itemSlotList;
    public Image equipBG;
    private Transform equipBGTrans;
    /// <summary>
    /// Slot positions are fixed: 0 Head, 1 Clothes, 2 Glove, 3 Shoes, 4 MagicWeapon, 5 Alchemy.
    /// SelectSlotCall and UpdateUI rely on the same indices.
    /// </summary>
    private Dictionary<EquipType, ItemSlot> itemSlotDict = new Dictionary<EquipType, ItemSlot>();
    private float time_count;
    private float time_equipBG;
    /// <summary>
    /// Alternates the labels' fade target: true fades to 0.2, false to 0.75.
    /// </summary>
    private bool action = true;
    //=============================================================
    private void Awake()
    {
        equipBGTrans = equipBG.transform;
        itemSlotDict.Add(EquipType.Head, itemSlotList[0]);
        itemSlotDict.Add(EquipType.Clothes, itemSlotList[1]);
        itemSlotDict.Add(EquipType.Glove, itemSlotList[2]);
        itemSlotDict.Add(EquipType.Shoes, itemSlotList[3]);
        itemSlotDict.Add(EquipType.MagicWeapon, itemSlotList[4]);
        itemSlotDict.Add(EquipType.Alchemy, itemSlotList[5]);
    }
    private void OnEnable()
    {
        CmdEvent.Add(Command.Pet_Equip, CmdCall_Equip);
        CmdEvent.Add(Command.Pet_UnEquip, CmdCall_UnEquip);
        UpdateUI();
    }
    private void OnDisable()
    {
        CmdEvent.Remove(Command.Pet_Equip, CmdCall_Equip);
        CmdEvent.Remove(Command.Pet_UnEquip, CmdCall_UnEquip);
        // Zeroing this timer makes a background pulse spawn on the first frame after the frame is
        // shown again.
        time_equipBG = 0;
        for (int i = 0; i < itemSlotList.Count; i++)
        {
            itemSlotList[i].Clear();
        }
    }
    private void Update()
    {
        //开关文本
        time_count -= Time.deltaTime;
        if (time_count <= 0)
        {
            // Every 1.5 seconds the labels start a 1.4-second linear fade toward the other alpha,
            // so each fade ends just before the next one begins.
            time_count = 1.5f;
            for (int i = 0; i < textList.Count; i++)
            {
                textList[i].DOFade(action ? 0.2f : 0.75f, 1.4f).SetEase(Ease.Linear);
            }
            action = !action;
        }
        //旋转背景板
        time_equipBG -= Time.deltaTime;
        if (time_equipBG <= 0)
        {
            time_equipBG = 3f;
            // Every 3 seconds a copy of the background is spawned, faded out and scaled to 2, then
            // destroyed when the scale tween ends.
            Image cp_image = Instantiate(equipBG.gameObject, transform).GetComponent<Image>();
            cp_image.DOFade(0, 0.45f);
            cp_image.transform.DOScale(2, 0.5f).OnComplete(() =>
            {
                Destroy(cp_image.gameObject);
            });
        }
        equipBGTrans.Rotate(Vector3.forward * 0.2f);
    }
    //==============================================================
    private void UpdateUI()
    {
        var pet = UIMgr.Instance.petInfoWindow.pet;
        // Every slot is cleared first, then each mapped slot is refilled with the pet's equipment
        // for its type.
        for (int i = 0; i < itemSlotList.Count; i++)
        {
            itemSlotList[i].Clear();
        }
        foreach (var item in itemSlotDict)
        {
            itemSlotDict[item.Key].Init(pet.GetEquip(item.Key), SelectSlotCall);
        }
        // Labels 4 and 5 turn green at levels 35 and 75, the same levels that unlock their slots
        // in SelectSlotCall.
        textList[4].GetComponent<Text>().color = pet.Lv >= 35 ? Color.green : Color.gray;
        textList[5].GetComponent<Text>().color = pet.Lv >= 75 ? Color.green : Color.gray;
    }
    //=============================================================
    public void Show()
    {
        gameObject.SetActive(true);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
    private void SelectSlotCall(ItemSlot slot)
    {
        var pet = UIMgr.Instance.petInfoWindow.pet;
        // A locked slot stops here with a prompt that names the slot and the level it needs.
        if (slot == itemSlotList[4] && pet.Lv < 35)
        {
            Prompt.Instance.ShowMessage("<color=#0f0>" + "神器槽" + "</color> 需要精灵等级达到 <color=#0f0>" + 35 + "级</color> 后开启");
            return;
        }
        else if (slot == itemSlotList[5] && pet.Lv < 75)
        {
            Prompt.Instance.ShowMessage("<color=#0f0>" + "炼金槽" + "</color> 需要精灵等级达到 <color=#0f0>" + 75 + "级</color> 后开启");
            return;
        }

        if (slot.itemBase == null)
        {
            List<Item> list = null;
            if (slot == itemSlotList[0])
                list = GameData_Knapsack.Instance.GetItemListByType(MainType.Equip, (int)EquipType.Head);
            else if (slot == itemSlotList[1])
                list = GameData_Knapsack.Instance.GetItemListByType(MainType.Equip, (int)EquipType.Clothes);
            else if (slot == itemSlotList[2])
                list = GameData_Knapsack.Instance.GetItemListByType(MainType.Equip, (int)EquipType.Glove);
            else if (slot == itemSlotList[3])
                list = GameData_Knapsack.Instance.GetItemListByType(MainType.Equip, (int)EquipType.Shoes);
            else if (slot == itemSlotList[4])
                list = GameData_Knapsack.Instance.GetItemListByType(MainType.Equip, (int)EquipType.MagicWeapon);
            else if (slot == itemSlotList[5])
                list = GameData_Knapsack.Instance.GetItemListByType(MainType.Equip, (int)EquipType.Alchemy);
            // The picker lists owned equipment of the slot's type, sorted by level and quality,
            // highest first.
            UIMgr.Instance.modal_SelectItem.Show(list, SelectEquipCall, Modal_SelectItem.OrderType.LvQuality_Descending);
        }
        else
        {
            UIMgr.Instance.modal_ItemTips.Show(slot.itemBase, Modal_ItemTips.TipsOperate.Equip);
        }
    }
    public void SelectEquipCall(ItemBase item)
    {
        Pet pet = UIMgr.Instance.petInfoWindow.pet;
        // Level range check: a lower limit of 40 rejects a level 35 pet, and an upper limit of 0
        // means no upper bound.
        if (pet.Lv < item.LimitLv_Lower)
        {
            Prompt.Instance.ShowMessage("精灵等级需要达到 <color=#0f0>" + item.LimitLv_Lower + "级</color> 才能穿戴");
            return;
        }
        if (item.LimitLv_Up != 0 && pet.Lv > item.LimitLv_Up)
        {
            Prompt.Instance.ShowMessage("精灵等级需要在 <color=#0f0>" + item.LimitLv_Up.ToString() + "级</color> 以下才能穿戴");
            return;
        }

        // The prompt is shown as soon as the request is sent, before the server replies.
        Prompt.Instance.ShowMessage("穿上装备 <color=#0f0>" + item.Name + "</color>");
        Cmd_Pet.Equip(pet.Id, item.Id);
    }
    //=============================================================
    private void CmdCall_Equip(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (short)ReturnCode.Success)
        {
            Pet pet = UIMgr.Instance.petInfoWindow.pet;
            // The returned equipment is rebuilt through Logic_PetEquip, then its SubType picks the
            // slot to refresh.
            PetEquip petEquip = CmdTools.GetParameters<PetEquip>(operationResponse.Parameters, ParameterCode.PetEquip);
            petEquip = Logic_PetEquip.Instance.CreatePetEquip(petEquip);
            pet.Equip(petEquip);
            itemSlotDict[(EquipType)petEquip.SubType].Init(petEquip, SelectSlotCall);
            UIMgr.Instance.petInfoWindow.UpdateUI(true);
        }
    }
    private void CmdCall_UnEquip(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (short)ReturnCode.Success)
        {
            Pet pet = UIMgr.Instance.petInfoWindow.pet;
            EquipType equipType = CmdTools.GetParameters<EquipType>(operationResponse.Parameters, ParameterCode.EquipType);
            pet.UnEquip(equipType);
            // Only the slot for the returned type is cleared, and the info window redraws with its
            // animated update.
            itemSlotDict[equipType].Clear();
            UIMgr.Instance.petInfoWindow.UpdateUI(true);
        }
    }
}
