/*
 * Shows the level-up costs and animated aptitude bars for the pet held by the pet info window.
 * OnEnable subscribes to the level-up event and starts the tweens; OnDisable kills them, zeros the
 * bars and texts, and unsubscribes, so each opening animates from zero. UpdateUI writes the gold
 * and soul costs and turns them red when the player is short. OnPetUpLvButton reads those colours
 * back to decide whether to send the request. The refining, evolution and decompose buttons open
 * the matching sub-frames of the info window with the same pet.
 */
using DG.Tweening;
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;
using Module_Lib.Whole;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PIW_BaseFrame : MonoBehaviour
{
    public Slider slider_HP;
    public Slider slider_Speed;
    public Slider slider_Atk;
    public Slider slider_BAtk;
    public Slider slider_Def;
    public Slider slider_BDef;
    //==============================================================
    public Text text_HP;
    public Text text_Speed;
    public Text text_Atk;
    public Text text_BAtk;
    public Text text_Def;
    public Text text_BDef;
    //==============================================================
    public Image sliderImage_HP;
    public Image sliderImage_Speed;
    public Image sliderImage_Atk;
    public Image sliderImage_BAtk;
    public Image sliderImage_Def;
    public Image sliderImage_BDef;
    //==============================================================
    public GameObject go_Consume;
    public GameObject go_LvUpLimit;
    //==============================================================
    public GoldFrame goldFrame;
    public Text text_soul;
    public Image image_soul;
    public Button btn_upLv;
    //==============================================================
    private List<Tweener> twList = new List<Tweener>();
    //=============================================================
    private void OnEnable()
    {
        Event.Add(EventCode.Pet_UpLv, EventCall_Pet_UpLv);
        UpdateAPSlider();
        UpdateUI();
    }
    private void OnDisable()
    {
        // These zeros are the start values for the next opening. The sliders tween up from 0, and
        // the number rolls parse these texts as their start, so each text must stay an integer
        // string.
        slider_HP.value = 0;
        slider_Speed.value = 0;
        slider_Atk.value = 0;
        slider_BAtk.value = 0;
        slider_Def.value = 0;
        slider_BDef.value = 0;
        text_HP.text = "0";
        text_Speed.text = "0";
        text_Atk.text = "0";
        text_BAtk.text = "0";
        text_Def.text = "0";
        text_BDef.text = "0";
        for (int i = 0; i < twList.Count; i++)
            twList[i].Kill(false);
        twList.Clear();
        Event.Remove(EventCode.Pet_UpLv, EventCall_Pet_UpLv);
    }
    //==============================================================
    public void UpdateAPSlider()
    {
        var pet = UIMgr.Instance.petInfoWindow.pet;
        // ap_limit is indexed 0 to 5 in the order HP, Speed, Atk, BAtk, Def, BDef. Each slider
        // shows the aptitude as a fraction of its cap: Ap_HP 1200 against a cap of 1500 tweens the
        // bar to 0.8.
        List<short> ap_limit = LocalData_Pet.Instance.GetPetApUpLimit(pet.Race);
        twList.Add(slider_HP.DOValue((float)pet.Ap_HP / ap_limit[0], 0.5f));
        twList.Add(slider_Speed.DOValue((float)pet.Ap_Speed / ap_limit[1], 0.5f));
        twList.Add(slider_Atk.DOValue((float)pet.Ap_Atk / ap_limit[2], 0.5f));
        twList.Add(slider_BAtk.DOValue((float)pet.Ap_BAtk / ap_limit[3], 0.5f));
        twList.Add(slider_Def.DOValue((float)pet.Ap_Def / ap_limit[4], 0.5f));
        twList.Add(slider_BDef.DOValue((float)pet.Ap_BDef / ap_limit[5], 0.5f));
        // Each number rolls from the value now in its text up to the pet's aptitude.
        twList.Add(UIMgr.NumRoll(text_HP, int.Parse(text_HP.text), pet.Ap_HP, 0.3f));
        twList.Add(UIMgr.NumRoll(text_Speed, int.Parse(text_Speed.text), pet.Ap_Speed, 0.3f));
        twList.Add(UIMgr.NumRoll(text_Atk, int.Parse(text_Atk.text), pet.Ap_Atk, 0.3f));
        twList.Add(UIMgr.NumRoll(text_BAtk, int.Parse(text_BAtk.text), pet.Ap_BAtk, 0.3f));
        twList.Add(UIMgr.NumRoll(text_Def, int.Parse(text_Def.text), pet.Ap_Def, 0.3f));
        twList.Add(UIMgr.NumRoll(text_BDef, int.Parse(text_BDef.text), pet.Ap_BDef, 0.3f));
        // The bar fill colour follows the grade colour that LocalData_Pet gives for the aptitude.
        twList.Add(sliderImage_HP.DOColor(LocalData_Pet.Instance.GetPetAptitudeColor(pet.Ap_HP), 0.5f));
        twList.Add(sliderImage_Speed.DOColor(LocalData_Pet.Instance.GetPetAptitudeColor(pet.Ap_Speed), 0.5f));
        twList.Add(sliderImage_Atk.DOColor(LocalData_Pet.Instance.GetPetAptitudeColor(pet.Ap_Atk), 0.5f));
        twList.Add(sliderImage_BAtk.DOColor(LocalData_Pet.Instance.GetPetAptitudeColor(pet.Ap_BAtk), 0.5f));
        twList.Add(sliderImage_Def.DOColor(LocalData_Pet.Instance.GetPetAptitudeColor(pet.Ap_Def), 0.5f));
        twList.Add(sliderImage_BDef.DOColor(LocalData_Pet.Instance.GetPetAptitudeColor(pet.Ap_BDef), 0.5f));
    }
    //==============================================================
    private void UpdateUI(bool isRoll = false)
    {
        var pet = UIMgr.Instance.petInfoWindow.pet;
        // Below level 150 the cost panel is shown; at 150 and above only the level-cap panel
        // appears and the costs are left as they are.
        if (pet.Lv < 150)
        {
            go_Consume.SetActive(true);
            go_LvUpLimit.SetActive(false);
            // upLvCost.key is the gold cost and upLvCost.value is the number of soul items; the
            // soul item id also depends on the current level.
            var upLvCost = LocalData_Pet.Instance.GetPetUpLvInfo(pet.Lv);
            int soulID = Whole_Pet.GetPetUpLvSoulItemID(pet.Lv);
            goldFrame.SetValue(upLvCost.key, isRoll);
            var soulItem = GameData_Knapsack.Instance.GetItemByItemId(MainType.Did, soulID);
            if (soulItem == null || soulItem.Count < upLvCost.value)
            {
                // This red colour is the flag that OnPetUpLvButton tests, so it must stay in step
                // with the owned count.
                text_soul.color = Color.red;
            }
            else
            {
                text_soul.color = Color.white;
            }
            // With isRoll the soul count rolls from the old cost to the new one, which needs
            // text_soul to hold an integer.
            if (isRoll)
                UIMgr.NumRoll(text_soul, int.Parse(text_soul.text), upLvCost.value, 0.3f);
            else
                text_soul.text = upLvCost.value.ToString();
            image_soul.sprite = Resources.Load<Sprite>("Item/Item_" + soulID);
            var player = GameData_Player.Instance.Player;
            if (player.Gold < upLvCost.key)
                goldFrame.SetColor(Color.red);
            else
                goldFrame.SetColor(Color.white);
            // Level-up can only be clicked while the pet's level is below the player's.
            btn_upLv.interactable = pet.Lv < player.Lv;
        }
        else
        {
            go_Consume.SetActive(false);
            go_LvUpLimit.SetActive(true);
        }
    }
    //==============================================================
    public void Show()
    {
        gameObject.SetActive(true);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
        // Resetting the gold and soul texts to 0 gives the next roll a zero start.
        goldFrame.SetValue(0);
        text_soul.text = "0";
    }
    public void OnPetUpLvButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);
        var pet = UIMgr.Instance.petInfoWindow.pet;
        // The checks run in order: pet level below player level, enough gold, then enough souls.
        // Gold and soul come from the red colours set in UpdateUI, not from a fresh count.
        if (pet.Lv >= GameData_Player.Instance.Player.Lv)
        {
            Prompt.Instance.ShowMessage("精灵等级不能超过角色等级");
            return;
        }
        if (goldFrame.text_jin.color == Color.red)
        {
            Prompt.Instance.ShowMessage("升级所需的金钱不足");
            return;
        }
        if (text_soul.color == Color.red)
        {
            Prompt.Instance.ShowMessage("升级所需的魂魄数量不足");
            return;
        }
        Cmd_Pet.PetUpLv(pet.Id);
    }
    public void OnRefiningButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);
        UIMgr.Instance.petInfoWindow.petRefiningFrame.Show(UIMgr.Instance.petInfoWindow.pet);
    }
    public void OnEvolutionButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);
        UIMgr.Instance.petInfoWindow.petEvolutionFrame.Show(UIMgr.Instance.petInfoWindow.pet);
    }
    public void OnDecomposeButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);
        UIMgr.Instance.petInfoWindow.petDecomposeFrame.Show(UIMgr.Instance.petInfoWindow.pet);
    }
    //==============================================================
    private void EventCall_Pet_UpLv(EventData eventData)
    {
        // After a level-up the costs are redrawn, and the numbers roll from the old values to the
        // new ones.
        UpdateUI(true);
    }
}
