/*
 * Shows the detail panel for one pet: its name, department, level, star rating, battle power,
 * phase, gender, and the full set of combat and elemental stats. Show stores the pet and fills
 * every label at once. A Pet_UpLv event refills the labels through UpdateUI(true), which rolls
 * each number from the value currently on screen to the new one. The map pet preview is created in
 * OnEnable and destroyed in OnDisable, so UpdateUI needs the window enabled before it runs. The
 * base, equipment and skill tabs are switched by toggles that hide all three frames and then show
 * the chosen one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Module_Lib;
using Module_Lib.Define;
using ExitGames.Client.Photon;
using Module_Lib.Whole;

public class PetInfoWindow : WindowBase 
{
    /// <summary>
    /// Prefab cloned under mapPetContainer on each enable; it must carry a MapPetSlot component,
    /// because UpdateUI fetches one from the clone.
    /// </summary>
    public GameObject mapPetPrefab;
    public Transform mapPetContainer;

    /// <summary>
    /// Clone of mapPetPrefab that exists only while the window is enabled; OnDisable destroys it
    /// and resets the field to null.
    /// </summary>
    private GameObject mapPetSlotGo;

    public PIW_PetRefiningFrame petRefiningFrame;
    public PIW_PetEvolutionFrame petEvolutionFrame;
    public PIW_PetDecomposeFrame petDecomposeFrame;

    /// <summary>
    /// Pet currently displayed; Show sets it, and every UpdateUI call reads it, including the
    /// level-up refresh.
    /// </summary>
    public Pet pet;

    public Text text_Race;
    public Text text_Department;
    public Text text_Lv;
    /// <summary>
    /// Star images are filled from index 0, so a rating of up to 5 needs at least that many
    /// entries.
    /// </summary>
    public List<Image> starList;
    /// <summary>
    /// Index 0 is the ordinary star sprite, index 1 is used for rating 6, and index 2 for rating 7.
    /// </summary>
    public List<Sprite> starSpriteList;
    /// <summary>
    /// Holds "A" for rating 6 and "S" for rating 7, and is emptied for ratings up to 5.
    /// </summary>
    public Text text_star;

    public Text text_BattlePower;
    public Text text_Phases;
    public Text text_Gender;
    public Text text_HP;
    public Text text_Speed;
    public Text text_Atk;
    public Text text_BAtk;
    public Text text_Def;
    public Text text_BDef;
    public Text text_Hit;
    public Text text_BHit;
    public Text text_Dodge;
    public Text text_Withstand;
    public Text text_Crit;
    public Text text_BCrit;
    public Text text_CritPow;
    public Text text_BCritPow;

    public Text text_OceanHurt;
    public Text text_OceanResist;
    public Text text_LandHurt;
    public Text text_LandResist;
    public Text text_ForestHurt;
    public Text text_ForestResist;
    public Text text_LightHurt;
    public Text text_LightResist;
    public Text text_DarkHurt;
    public Text text_DarkResist;

    /// <summary>
    /// Seconds each stat roll lasts; the battle power roll passes its own literal 0.3 instead.
    /// </summary>
    private float rollTime = 0.3f;

    public PIW_BaseFrame baseFrame;
    public PIW_EquipFrame equipFrame;
    public PIW_SkillFrame skillFrame;

    private void OnEnable()
    {
        // Listening only while enabled, with the matching Remove in OnDisable, keeps a hidden
        // window from refreshing on a level-up.
        Event.Add(EventCode.Pet_UpLv, EventCall_Pet_UpLv);

        mapPetSlotGo = Instantiate(mapPetPrefab, mapPetContainer);
        // The clone is moved to the container's world position, so the preview sits on the
        // container whatever offset the prefab carries.
        mapPetSlotGo.transform.position = mapPetContainer.position;
    }

    private void OnDisable()
    {
        // The handler is removed before the preview is destroyed below, since EventCall_Pet_UpLv
        // reads mapPetSlotGo.
        Event.Remove(EventCode.Pet_UpLv, EventCall_Pet_UpLv);

        // The roll in UpdateUI parses these texts as its start values, so each must stay a plain
        // number; "0%" only parses if the percent labels drop the sign when displayed, which this
        // class leaves to the text component.
        text_BattlePower.text = "0";
        text_HP.text = "0";
        text_Speed.text = "0";
        text_Atk.text = "0";
        text_BAtk.text = "0";
        text_Def.text = "0";
        text_BDef.text = "0";
        text_Hit.text = "0%";
        text_BHit.text = "0%";
        text_Dodge.text = "0%";
        text_Withstand.text = "0%";
        text_Crit.text = "0%";
        text_BCrit.text = "0%";
        text_CritPow.text = "0%";
        text_BCritPow.text = "0%";
        text_OceanHurt.text = "0";
        text_OceanResist.text = "0";
        text_LandHurt.text = "0";
        text_LandResist.text = "0";
        text_ForestHurt.text = "0";
        text_ForestResist.text = "0";
        text_LightHurt.text = "0";
        text_LightResist.text = "0";
        text_DarkHurt.text = "0";
        text_DarkResist.text = "0";

        if (mapPetSlotGo != null)
        {
            Destroy(mapPetSlotGo);
            // Clearing the field after Destroy lets the next OnEnable create a fresh clone.
            mapPetSlotGo = null;
        }
    }

    /// <summary>
    /// Stores the pet before anything reads it; UpdateUI runs last without the roll, so every label
    /// gets its final value directly. UpdateUI relies on mapPetSlotGo, which OnEnable creates, so
    /// the window must be active by then.
    /// </summary>
    public void Show(Pet pet)
    {
        this.pet = pet;
        base.Show();
        UpdateUI(false);
    }

    public override void Hide()
    {
        // After hiding, the pet list window is rebuilt, so changes made here show up in its slots
        // and in its battle-power order.
        base.Hide();
        UIMgr.Instance.petWindow.UpdateUI();
    }

    /// <summary>
    /// With isRool true, each number animates through UIMgr.NumRoll from the value parsed out of
    /// its label to the new value, so those labels must hold parseable numbers. With isRool false,
    /// the values are written straight into the texts.
    /// </summary>
    public void UpdateUI(bool isRool = false)
    {
        var completePet = Logic_Pet.Instance.GetPetCompleteProperty(pet);
        // Runs before pet.Evaluate and pet.BattlePower are read further down in this method.
        Logic_Pet.Instance.UpdatePetBattleEvaluate(pet);
        mapPetSlotGo.GetComponent<MapPetSlot>().Init(pet, true);
        text_Race.text = LocalData_Pet.Instance.GetPetName(pet.Race, pet.Phases);
        text_Department.text = LocalData_Pet.Instance.GetPetDepartmentDesc(pet.Department);
        text_Lv.text = pet.Lv.ToString();

        // Every star is hidden first, so a pet with a lower rating than the one shown before
        // leaves no stale stars lit.
        for (int i = 0; i < starList.Count; i++)
        {
            starList[i].gameObject.SetActive(false);
        }

        // Evaluate picks the display: 0 to 5 lights that many plain stars (3 lights starList[0] to
        // starList[2]); 6 shows one star with sprite 1 and "A"; 7 shows one star with sprite 2 and
        // "S"; any other value shows no star.
        int star = (int)pet.Evaluate;
        if (star <= 5)
        {
            text_star.text = string.Empty;
            for (int i = 0; i < star; i++)
            {
                starList[i].sprite = starSpriteList[0];
                starList[i].gameObject.SetActive(true);
            }
        }
        else if(star == 6)
        {
            starList[0].sprite = starSpriteList[1];
            starList[0].gameObject.SetActive(true);
            text_star.text = "A";
        }
        else if (star == 7)
        {
            starList[0].sprite = starSpriteList[2];
            starList[0].gameObject.SetActive(true);
            text_star.text = "S";
        }
        
        if (isRool)
        {
            // The start value is parsed from the label, so the roll runs from what the player last
            // saw to the new BattlePower.
            UIMgr.NumRoll(text_BattlePower, int.Parse(text_BattlePower.text), pet.BattlePower, 0.3f);
        }
        else
        {
            text_BattlePower.text = pet.BattlePower.ToString();
        }

        // Wraps the phase number in ordinal text; phase 3 shows 第3阶.
        text_Phases.text = "第" + pet.Phases + "阶";
        // Any gender byte other than MALE gets the female label.
        text_Gender.text = pet.Gender == (byte)Gender.MALE ? "男" : "女";

        if (isRool)
        {
            // HP is parsed as long; the other whole-number stats are parsed as int, and the
            // percentage and elemental stats as float.
            UIMgr.NumRoll(text_HP, long.Parse(text_HP.text), completePet.At_MaxHP, rollTime);
            UIMgr.NumRoll(text_Speed, int.Parse(text_Speed.text), completePet.At_Speed, rollTime);
            UIMgr.NumRoll(text_Atk, int.Parse(text_Atk.text), completePet.At_Atk, rollTime);
            UIMgr.NumRoll(text_BAtk, int.Parse( text_BAtk.text), completePet.At_BAtk, rollTime);
            UIMgr.NumRoll(text_Def, int.Parse(text_Def.text), completePet.At_Def, rollTime);
            UIMgr.NumRoll(text_BDef, int.Parse(text_BDef.text), completePet.At_BDef, rollTime);
            // Percentage values pass through Tools.FloatPercentage both as roll targets here and
            // as direct text in the else branch, so rolled and unrolled displays use the same
            // scale.
            UIMgr.NumRoll(text_Hit, float.Parse(text_Hit.text), Tools.FloatPercentage( completePet.At_Hit), rollTime);
            UIMgr.NumRoll(text_BHit, float.Parse(text_BHit.text), Tools.FloatPercentage( completePet.At_BHit), rollTime);
            UIMgr.NumRoll(text_Dodge, float.Parse(text_Dodge.text), Tools.FloatPercentage( completePet.At_Dodge), rollTime);
            UIMgr.NumRoll(text_Withstand, float.Parse(text_Withstand.text), Tools.FloatPercentage( completePet.At_Withstand), rollTime);
            UIMgr.NumRoll(text_Crit, float.Parse(text_Crit.text), Tools.FloatPercentage( completePet.At_Crit), rollTime);
            UIMgr.NumRoll(text_BCrit, float.Parse(text_BCrit.text), Tools.FloatPercentage( completePet.At_BCrit), rollTime);
            UIMgr.NumRoll(text_CritPow, float.Parse(text_CritPow.text), Tools.FloatPercentage( completePet.At_CritPow), rollTime);
            UIMgr.NumRoll(text_BCritPow, float.Parse(text_BCritPow.text), Tools.FloatPercentage( completePet.At_BCritPow), rollTime);
            UIMgr.NumRoll(text_OceanHurt, float.Parse(text_OceanHurt.text), Tools.FloatPercentage( completePet.OceanHurt), rollTime);
            UIMgr.NumRoll(text_OceanResist, float.Parse(text_OceanResist.text), Tools.FloatPercentage(completePet.OceanResist), rollTime);
            UIMgr.NumRoll(text_LandHurt, float.Parse(text_LandHurt.text), Tools.FloatPercentage(completePet.LandHurt), rollTime);
            UIMgr.NumRoll(text_LandResist, float.Parse(text_LandResist.text), Tools.FloatPercentage(completePet.LandResist), rollTime);
            UIMgr.NumRoll(text_ForestHurt, float.Parse(text_ForestHurt.text), Tools.FloatPercentage(completePet.ForestHurt), rollTime);
            UIMgr.NumRoll(text_ForestResist, float.Parse(text_ForestResist.text), Tools.FloatPercentage(completePet.ForestResist), rollTime);
            UIMgr.NumRoll(text_LightHurt, float.Parse(text_LightHurt.text), Tools.FloatPercentage(completePet.LightHurt), rollTime);
            UIMgr.NumRoll(text_LightResist, float.Parse( text_LightResist.text), Tools.FloatPercentage( completePet.LightResist), rollTime);
            UIMgr.NumRoll(text_DarkHurt, float.Parse(text_DarkHurt.text), Tools.FloatPercentage( completePet.DarkHurt), rollTime);
            UIMgr.NumRoll(text_DarkResist, float.Parse(text_DarkResist.text), Tools.FloatPercentage( completePet.DarkResist), rollTime);
        }
        else
        {
            // These direct writes produce the text that a later rolled update parses as its
            // starting value.
            text_HP.text = completePet.At_MaxHP.ToString();
            text_Speed.text = completePet.At_Speed.ToString();
            text_Atk.text = completePet.At_Atk.ToString();
            text_BAtk.text = completePet.At_BAtk.ToString();
            text_Def.text = completePet.At_Def.ToString();
            text_BDef.text = completePet.At_BDef.ToString();
            text_Hit.text = Tools.FloatPercentage( completePet.At_Hit).ToString();
            text_BHit.text = Tools.FloatPercentage( completePet.At_BHit).ToString();
            text_Dodge.text = Tools.FloatPercentage( completePet.At_Dodge).ToString();
            text_Withstand.text = Tools.FloatPercentage( completePet.At_Withstand).ToString();
            text_Crit.text = Tools.FloatPercentage( completePet.At_Crit).ToString();
            text_BCrit.text = Tools.FloatPercentage( completePet.At_BCrit).ToString();
            text_CritPow.text = Tools.FloatPercentage( completePet.At_CritPow).ToString();
            text_BCritPow.text = Tools.FloatPercentage( completePet.At_BCritPow).ToString();
            text_OceanHurt.text = Tools.FloatPercentage( completePet.OceanHurt).ToString();
            text_OceanResist.text = Tools.FloatPercentage( completePet.OceanResist).ToString();
            text_LandHurt.text = Tools.FloatPercentage( completePet.LandHurt).ToString();
            text_LandResist.text = Tools.FloatPercentage( completePet.LandResist).ToString();
            text_ForestHurt.text = Tools.FloatPercentage( completePet.ForestHurt).ToString();
            text_ForestResist.text = Tools.FloatPercentage( completePet.ForestResist).ToString();
            text_LightHurt.text = Tools.FloatPercentage( completePet.LightHurt).ToString();
            text_LightResist.text = Tools.FloatPercentage( completePet.LightResist).ToString();
            text_DarkHurt.text = Tools.FloatPercentage( completePet.DarkHurt).ToString();
            text_DarkResist.text = Tools.FloatPercentage( completePet.DarkResist).ToString();
        }
    }

    /// <summary>
    /// Plays the close sound, then calls the overridden Hide, which also refreshes the pet list
    /// window.
    /// </summary>
    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }

    /// <summary>
    /// Hides all three tab frames so that each toggle handler can then show exactly one.
    /// </summary>
    private void CloseAllFrame()
    {
        baseFrame.Hide();
        equipFrame.Hide();
        skillFrame.Hide();
    }

    public void OnBaseToggle(bool isOn)
    {
        // Acts only when the toggle turns on and the frame is not already active, so off events
        // and repeated on events neither play a sound nor redraw.
        if (isOn && !baseFrame.gameObject.activeSelf)
        {
            AudioMgr.Instance.PlaySE(SE.Button2);
            CloseAllFrame();
            baseFrame.Show();
        }
    }

    public void OnEquipToggle(bool isOn)
    {
        // Same guard as OnBaseToggle, applied to the equipment frame.
        if (isOn && !equipFrame.gameObject.activeSelf)
        {
            AudioMgr.Instance.PlaySE(SE.Button2);
            CloseAllFrame();
            equipFrame.Show();
        }
    }

    public void OnSkillToggle(bool isOn)
    {
        // Same guard as OnBaseToggle, applied to the skill frame.
        if (isOn && !skillFrame.gameObject.activeSelf)
        {
            AudioMgr.Instance.PlaySE(SE.Button2);
            CloseAllFrame();
            skillFrame.Show();
        }
    }

    private void EventCall_Pet_UpLv(EventData eventData)
    {
        // Rolls every label from its current value to the levelled-up stats, then plays the
        // level-up text effect at the screen centre.
        UpdateUI(true);
        var pos = mapPetSlotGo.transform.position;
        pos.y += 15;
        EffectMgr.Instance.CreateTextEffect(TextEffectType.UpLv, new Vector3(Screen.width / 2, Screen.height / 2));
    }
}
