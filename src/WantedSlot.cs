/*
 * Shows one bounty target in the pub-house window and sends its battle or reward request. Init
 * uses the slot position 0, 1 or 2 to pick the monster, remaining HP, received flag and gold
 * reward from the shared PubHouse data and reward table, then shows exactly one of three buttons.
 * The stored position is sent with both requests, and the window handles their responses.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Module_Lib.Define;

public class WantedSlot : MonoBehaviour
{
    public Text text_name;
    public MapPetSlot mapPetSlot;
    public GoldFrame goldFrame;
    public GameObject btn_battle;
    public GameObject btn_receive;
    public GameObject btn_complete;
    public Slider slider_hp;
    public GameObject arrestMask;

    /// <summary>
    /// Init saves the position here so that the button handlers, which run later, know which slot
    /// to send.
    /// </summary>
    private byte index;

    public void Init(byte index, PubHouse pubHouse, PubHouseProperty property)
    {
        this.index = index;

        bool isReceive = false;
        long hp = 0;
        long reward = 0;
        Pet pet = null;

        switch (index)
        {
            case 0:
                isReceive = pubHouse.RewardReceive1;
                pet = LocalData_Monster.Instance.GetMonster(pubHouse.Monster1);
                hp = pubHouse.SurplusHP1;
                reward = property.RewardGold1;
                break;
            case 1:
                isReceive = pubHouse.RewardReceive2;
                pet = LocalData_Monster.Instance.GetMonster(pubHouse.Monster2);
                hp = pubHouse.SurplusHP2;
                reward = property.RewardGold2;
                break;
            case 2:
                isReceive = pubHouse.RewardReceive3;
                pet = LocalData_Monster.Instance.GetMonster(pubHouse.Monster3);
                hp = pubHouse.SurplusHP3;
                reward = property.RewardGold3;
                break;
        }

        text_name.text = pet.Name;
        mapPetSlot.Init(pet, true);
        goldFrame.SetValue(reward, false, 0.3f);

        // A received reward takes priority over HP, so a claimed slot shows the complete button
        // and mask. Otherwise HP above 0 offers battle, and HP of 0 or less offers the reward.
        if (isReceive)
        {
            btn_battle.SetActive(false);
            btn_receive.SetActive(false);
            btn_complete.SetActive(true);
            arrestMask.SetActive(true);
        }
        else if (hp > 0)
        {
            btn_battle.SetActive(true);
            btn_receive.SetActive(false);
            btn_complete.SetActive(false);
            arrestMask.SetActive(false);
        }
        else
        {
            btn_battle.SetActive(false);
            btn_receive.SetActive(true);
            btn_complete.SetActive(false);
            arrestMask.SetActive(false);
        }

        // Float division gives the bar fill; for example, 250 remaining of 1000 maximum gives
        // 0.25.
        slider_hp.value = (float)hp / pet.At_MaxHP;
    }

    //-------------------------------------------------------------

    public void OnBattleButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);

        // 检测是否有通缉令道具
        Item item = GameData_Knapsack.Instance.GetItemByItemId(MainType.Item, 1900010);
        // Only the item's presence is tested here, not its count.
        if (item == null)
        {
            Prompt.Instance.ShowMessage("挑战需要1个<color=#0f0>通缉令</color>，你没有该道具");
            return;
        }

        // If the knapsack check fails, the press just returns here; the check shows its own message.
        if (!GameData_Knapsack.Instance.CheckKnapsackSurplust())
        {
            return;
        }

        // The modal receives SelectBattlePetListCall as its callback, so the battle request goes
        // out only after the player picks pets.
        UIMgr.Instance.modal_GotoWar.Show(SelectBattlePetListCall);
    }

    public void OnReceiveButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);

        // The request carries only the slot position; the window's ReceiveReward handler shows the
        // result and refreshes.
        Cmd_PVE.PubHouse_ReceiveReward(index);
    }

    void SelectBattlePetListCall(List<long> petIdList)
    {
        // Loading is shown before the request goes out, and the window's battle handler later
        // plays the result on the same panel.
        UIMgr.Instance.battlePanel.Loading();

        Cmd_PVE.PubHouse_Battle(index, petIdList);
    }
}
