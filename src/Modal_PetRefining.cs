/*
 * Confirms a refining that raises one of a pet's six aptitudes, using a helper egg item. Show
 * works out the largest possible gain from the item's values and builds the prompt. Confirm sends
 * the pet Id, item Id and aptitude index, which OnDisable clears.
 */
using UnityEngine;
using Module_Lib;
using Module_Lib.Define;
using System.Collections.Generic;
using Module_Lib.CmdKit;
using Module_Lib.Msg;
using Module_Lib.Proxy.Msg;

public class Modal_PetRefining : ModalPanelBase
{
	#region 字段

	public UnityEngine.UI.Text text_prompt;

	private Pet pet;
	private Item item;
	private int index;

	#endregion

	#region 方法

	private void OnDisable()
	{
		this.pet = null;
		this.item = null;
		this.index = 0;
	}

	public void Show(Pet pet, Item item, int index)
	{
        this.Show ();

		this.pet = pet;
		this.item = item;
		this.index = index;
		// The item holds six aptitudes, in order HP, speed, physical attack, magic attack,
		// physical defense and magic defense; index picks one.
		List<short> ap = Tools.ToObject<List<short>>(item.DynamicPar_1);
		short v = 0;
		string attr = string.Empty;
		if (index == 0)
		{
			// The possible gain is the item's value minus the pet's. For example, 30 against 25
			// gives 5.
			v = (short)(ap[index] - pet.Ap_HP);
			attr = "生命";
		}
		else if (index == 1)
		{
			v = (short)(ap[index] - pet.Ap_Speed);
			attr = "速度";
		}
        else if (index == 2)
        {
			v = (short)(ap[index] - pet.Ap_Atk);
			attr = "物攻";
        }
        else if (index == 3)
        {
			v = (short)(ap[index] - pet.Ap_BAtk);
			attr = "魔攻";
        }
        else if (index == 4)
        {
			v = (short)(ap[index] - pet.Ap_Def);
			attr = "物防";
        }
        else if (index == 5)
        {
			v = (short)(ap[index] - pet.Ap_BDef);
			attr = "魔防";
        }

		// A gain of exactly 1 is stated as fixed; otherwise the prompt gives a range, such as
		// "1~5". An index outside 0–5 leaves v at 0 and no attribute name.
		if (v == 1)
		{
			this.text_prompt.text = "炼化提升 <color=#0f0>1</color> 点" + attr + "资质\n辅助精灵蛋将消失，确认进行炼化吗？";
		}
		else
		{
			this.text_prompt.text = "炼化随机提升 <color=#0f0>1~" + v + "</color> 点" + attr + "资质\n辅助精灵蛋将消失，确认进行炼化吗？";
		}
	}

	public void OnConfirmButton()
	{
        AudioMgr.Instance.PlaySE (SE.Button);

		Cmd_Pet.Refining (this.pet.Id,this.item.Id, this.index);
		this.Hide ();
	}

    public void OnCancelButton()
    {
        AudioMgr.Instance.PlaySE (SE.Close);
        this.Hide ();
    }

	#endregion
}
