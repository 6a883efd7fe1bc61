/*
 * Shows one pet in a battle: its icon, name, level, department, HP and AP bars, and buff icons.
 * Init builds a local Pet from the server data. The animation coroutines and AddAP then change
 * that Pet's HP and AP and tween the sliders from it. Every animation time is divided by the
 * battle panel's playSpeed, so a faster battle shortens each effect. Buff icons live in
 * battleBuffDict, keyed by buff id, until they are removed or the pet dies.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using Module_Lib.Simple;
using Module_Lib.Define;
using System.Collections.Generic;

public class BattlePetSlot : MonoBehaviour
{
    private Pet pet;

    public CanvasGroup cg;
    public RectTransform shadow;
    public Image petIcon;
    public Text text_PlayerName;
    public Image departmentIcon;
    public Slider slider_hp;
    public Slider slider_ap;
    public PetAnimationCtl petAnimationCtl;//宠物的动作控制。
    /// <summary>
    /// 战斗Buff容器
    /// </summary>
    public Transform battleBuffContainer;
    public Image highlightMask;

    public Transform centrePoint;

    private Dictionary<int, GameObject> battleBuffDict = new Dictionary<int, GameObject>();

	public void Init(Simple_Pet simplePet, string petName)
	{
        // This local Pet is the copy that PlayAnimation_Damage and AddAP change later, so the bars
        // track it rather than simplePet.
        pet = new Pet(simplePet);

        // The file name is the PetEvaluate enum name of Phases*100 + Evaluate; for example Phases
        // 2 with Evaluate 3 gives enum value 203.
        petIcon.sprite = Resources.Load<Sprite>("Pet/" + pet.Race + "/" + (PetEvaluate)(pet.Phases * 100 + (int)pet.Evaluate));

        petIcon.SetNativeSize();
        // The shadow is kept 20 units wider than the icon's native size and keeps its own height.
        shadow.sizeDelta = new Vector2(petIcon.rectTransform.sizeDelta.x + 20, shadow.sizeDelta.y);

        petAnimationCtl.Init(LocalData_Pet.Instance.GetPetTerrain(pet));

        text_PlayerName.text = petName + "(" + simplePet.Lv + ")";
        departmentIcon.sprite = Resources.Load<Sprite>("UI/Icon/Icon_MinDepartment_" + (int)simplePet.Department);

        // Both bars are float ratios; for example 30 of 120 HP gives 0.25.
        slider_hp.value = (float)simplePet.At_HP / (float)simplePet.At_MaxHP;
        slider_ap.value = (float)simplePet.AP / (float)pet.MaxAP;
	}

    /// <summary>
    /// 释放主动技时的动画
    /// </summary>
    public IEnumerator PlayAnimation_ActiveSkill()
    {
        highlightMask.color = Color.white;
        highlightMask.DOFade(0, 1);

        Vector2 oldSize = petIcon.rectTransform.sizeDelta;
        // The icon grows to 1.5x and then shrinks back, each half taking 0.2 / playSpeed seconds;
        // at playSpeed 2 each half takes 0.1 s.
        petIcon.rectTransform.DOSizeDelta(oldSize*1.5f, 0.2f / UIMgr.Instance.battlePanel.playSpeed);

        yield return new WaitForSeconds(0.2f / UIMgr.Instance.battlePanel.playSpeed);
        petIcon.rectTransform.DOSizeDelta(oldSize, 0.2f / UIMgr.Instance.battlePanel.playSpeed);
        yield return new WaitForSeconds(0.2f / UIMgr.Instance.battlePanel.playSpeed);
    }

    /// <summary>
    /// 播放受伤动画。
    /// </summary>
    /// <param name="damage"></param>
    public IEnumerator PlayAnimation_Damage(int damage)
    {
        highlightMask.color = Color.red;
        highlightMask.DOFade(0, 1);
        AudioMgr.Instance.PlaySE(SE.Battle_Damage);

        // HP is floored at 0, so the bar's target ratio never goes below zero.
        pet.At_HP -= damage;
        if (pet.At_HP < 0)
        {
            pet.At_HP = 0;
        }
        slider_hp.DOValue((float)pet.At_HP / (float)pet.At_MaxHP, 0.5f / UIMgr.Instance.battlePanel.playSpeed);

        // Ten toggles 0.05 / playSpeed apart flash the icon for 0.5 s at speed 1. Because the
        // count is even, an icon that starts white ends white.
        for (int i = 0; i < 10; i++)
        {
            petIcon.color = petIcon.color == Color.clear ? Color.white : Color.clear;
            yield return new WaitForSeconds(0.05f / UIMgr.Instance.battlePanel.playSpeed);
        }
    }

    /// <summary>
    /// 播放死亡动画。
    /// </summary>
    /// <returns></returns>
    public IEnumerator PlayAnimation_Die()
    {
        AudioMgr.Instance.PlaySE(SE.Battle_Die);
        cg.DOFade(0, 2/ UIMgr.Instance.battlePanel.playSpeed);
        yield return new WaitForSeconds(2 / UIMgr.Instance.battlePanel.playSpeed);

        // Buff icons are destroyed only after the 2 / playSpeed fade, so they fade out with the
        // slot first.
        foreach (var item in battleBuffDict)
        {
            Destroy(item.Value);
        }
        battleBuffDict.Clear();
    }

    public void AddBuff(int buffId)
    {
        // One icon per buff id: adding an id that is already shown does nothing.
        if (battleBuffDict.ContainsKey(buffId) == false)
        {
            GameObject buff = Instantiate(Resources.Load<GameObject>("Prefab/Battle/BattleBuff"), battleBuffContainer);
            buff.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Battle/Battle_State_" + buffId);
            battleBuffDict.Add(buffId, buff);
        }
    }

    public void RemoveBuff(int buffId)
    {
        // Removing an id that is not shown does nothing.
        if (battleBuffDict.ContainsKey(buffId))
        {
            Destroy(battleBuffDict[buffId]);
            battleBuffDict.Remove(buffId);
        }
    }

    public void AddAP(short n)
    {
        pet.AP += n;
        slider_ap.DOValue((float)pet.AP / (float)pet.MaxAP, 0.5f / UIMgr.Instance.battlePanel.playSpeed);
    }


}
