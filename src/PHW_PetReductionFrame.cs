/*
 * Lets the player pick one pet and turn it back into an egg by spending a set item. OnEnable
 * subscribes to the reduction reply and empties the slot, and OnDisable undoes both, so the reply
 * handler is live only while the frame is shown. A pet is chosen through SelectSlotCall and the
 * pet picker modal, and UpdateUI then redraws the cost and aptitudes from the slot's pet.
 * OnConfirmButton runs local checks and a confirm dialog before it sends the request, and
 * CmdCall_Reduction clears the slot on success.
 */
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;
using Module_Lib.Whole;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PHW_PetReductionFrame : FrameBase
{
    public MinPetSlot minPetSlot;
    public Text text_Consume;
    public IconItemTips iconItemTips;
    public Text text_Race;
    public RectTransform leftFrame;
    public GameObject rightFrame;
    public Text text_AP;
    public Text text_APEvaluate;
    public Text text_battlePower;
    //=============================================================
    private void Awake()
    {
        // Whole_Pet.PetReductionItem pairs an item id (key) with the required count (value), and
        // the same pair drives the tip icon, the cost text and the confirm check.
        var item = Whole_Pet.PetReductionItem;
        iconItemTips.Init(item.key, item.value);
    }
    private void OnEnable()
    {
        CmdEvent.Add(Command.Pet_Reduction, CmdCall_Reduction);
        minPetSlot.Init(null, SelectSlotCall);
        UpdateUI();
    }
    private void OnDisable()
    {
        CmdEvent.Remove(Command.Pet_Reduction, CmdCall_Reduction);
        minPetSlot.Clear();
    }
    //==============================================================
    private void UpdateUI()
    {
        var item = Whole_Pet.PetReductionItem;
        var cp_item = GameData_Knapsack.Instance.GetItemByItemId(MainType.Did, item.key);
        // The owned count is red when the item is absent or short and green once it reaches the
        // required count; needing 3 with 2 owned shows a red 2.
        text_Consume.text = "所需消耗：<color=#0f0>" + item.value + "</color>\n";
        if (cp_item == null)
            text_Consume.text += "当前拥有：<color=#f00>0</color>";
        else if (cp_item.Count < item.value)
            text_Consume.text += "当前拥有：<color=#f00>" + cp_item.Count + "</color>";
        else
            text_Consume.text += "当前拥有：<color=#0f0>" + cp_item.Count + "</color>";
        if (minPetSlot.Pet != null)
        {
            text_Race.text = LocalData_Pet.Instance.GetPetName(minPetSlot.Pet.Race, minPetSlot.Pet.Phases);
            // With a pet chosen, the left panel moves to x -122 and the right panel shows its
            // aptitudes; with none, the left panel is centred at x 0 and the right panel is
            // hidden.
            leftFrame.anchoredPosition = new Vector2(-122, -65);
            rightFrame.SetActive(true);
            // Six lines in the order HP, Speed, Atk, BAtk, Def, BDef; the grade text below is
            // built in the same order so each grade lines up with its value.
            text_AP.text = string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}",
                        minPetSlot.Pet.Ap_HP,
                        minPetSlot.Pet.Ap_Speed,
                        minPetSlot.Pet.Ap_Atk,
                        minPetSlot.Pet.Ap_BAtk,
                        minPetSlot.Pet.Ap_Def,
                        minPetSlot.Pet.Ap_BDef);
            text_APEvaluate.text = string.Empty;
            text_APEvaluate.text += "<color=" + LocalData_Pet.Instance.GetPetAptitudeColorH(minPetSlot.Pet.Ap_HP) + ">" + LocalData_Pet.Instance.GetPetAptitudeDesc(minPetSlot.Pet.Ap_HP) + "</color>\n";
            text_APEvaluate.text += "<color=" + LocalData_Pet.Instance.GetPetAptitudeColorH(minPetSlot.Pet.Ap_Speed) + ">" + LocalData_Pet.Instance.GetPetAptitudeDesc(minPetSlot.Pet.Ap_Speed) + "</color>\n";
            text_APEvaluate.text += "<color=" + LocalData_Pet.Instance.GetPetAptitudeColorH(minPetSlot.Pet.Ap_Atk) + ">" + LocalData_Pet.Instance.GetPetAptitudeDesc(minPetSlot.Pet.Ap_Atk) + "</color>\n";
            text_APEvaluate.text += "<color=" + LocalData_Pet.Instance.GetPetAptitudeColorH(minPetSlot.Pet.Ap_BAtk) + ">" + LocalData_Pet.Instance.GetPetAptitudeDesc(minPetSlot.Pet.Ap_BAtk) + "</color>\n";
            text_APEvaluate.text += "<color=" + LocalData_Pet.Instance.GetPetAptitudeColorH(minPetSlot.Pet.Ap_Def) + ">" + LocalData_Pet.Instance.GetPetAptitudeDesc(minPetSlot.Pet.Ap_Def) + "</color>\n";
            text_APEvaluate.text += "<color=" + LocalData_Pet.Instance.GetPetAptitudeColorH(minPetSlot.Pet.Ap_BDef) + ">" + LocalData_Pet.Instance.GetPetAptitudeDesc(minPetSlot.Pet.Ap_BDef) + "</color>\n";
            text_battlePower.text = minPetSlot.Pet.BattlePower.ToString();
        }
        else
        {
            text_Race.text = "选择精灵";
            leftFrame.anchoredPosition = new Vector2(0, -65);
            rightFrame.SetActive(false);
        }
    }
    //==============================================================
    private void SelectSlotCall(MinPetSlot minPetSlot)
    {
        List<Pet> pet_list = GameData_Pet.Instance.GetPetList();
        if (minPetSlot.Pet != null)
        {
            // The pet already in the slot is left out of the list handed to the picker, so it
            // can't be picked again.
            pet_list.Remove(minPetSlot.Pet);
        }
        UIMgr.Instance.modal_SelectPet.Show(pet_list, delegate (MinPetSlot slot)
        {
            // Here minPetSlot is the callback parameter, the slot that was tapped; the picker
            // closes before the slot takes the picked pet and the frame redraws.
            UIMgr.Instance.modal_SelectPet.OnCloseButton();
            minPetSlot.Init(slot.Pet);
            UpdateUI();
        });
    }
    //=============================================================
    public void OnConfirmButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button);
        // The checks run in order: a pet is chosen, enough items are owned, the pet wears no
        // equipment, and the egg bag has a free space. The first failing check shows its prompt
        // and stops.
        if (minPetSlot.Pet == null)
        {
            Prompt.Instance.ShowMessage("你还没有选择精灵");
            return;
        }

        var reduction_item = Whole_Pet.PetReductionItem;
        var cp_item = GameData_Knapsack.Instance.GetItemByItemId(MainType.Did, reduction_item.key);
        if (cp_item == null || cp_item.Count < reduction_item.value)
        {
            Prompt.Instance.ShowMessage("精灵还原所需的道具不足");
            return;
        }

        if (minPetSlot.Pet.HaveEquip())
        {
            Prompt.Instance.ShowMessage("需要将该精灵装备全部卸下后才可以还原");
            return;
        }

        if (GameData_Knapsack.Instance.GetEggKnapsackSurplusCount() <= 0)
        {
            Prompt.Instance.ShowMessage("精灵蛋背包已满，需要预留1个以上的空位");
            return;
        }

        UIMgr.Instance.modal_Yes.Show(
        "将精灵还原成精灵蛋后，精灵将会<color=#f00>消失</color>，且精灵的等级、技能、属性等都会还原为初始状态。\n确认要进行还原吗？",
        delegate ()
        {
            Cmd_Pet.Reduction(minPetSlot.Pet.Id);
        });
    }
    //=============================================================
    private void CmdCall_Reduction(OperationResponse operationResponse)
    {
        ReturnCode returnCode = (ReturnCode)operationResponse.ReturnCode;
        if (returnCode == ReturnCode.Success)
        {
            Prompt.Instance.ShowMessage("精灵还原成功");
            // On success the slot is emptied and the frame goes back to the no-pet layout; any
            // other code is shown through ShowReturnCode.
            minPetSlot.Clear();
            UpdateUI();
        }
        else
            Prompt.Instance.ShowReturnCode(returnCode);
    }
}
