/*
 * First guide step: shows three candidate pets with their six aptitudes and lets the player pick
 * one. A pick sends the chosen index to the server and fades the content out at once. The
 * guide-complete reply handler is registered only while the overlay is enabled. A Success reply
 * moves on to the online-reward guide 2.5 seconds later.
 */
using System.Collections.Generic;
using DG.Tweening;
using ExitGames.Client.Photon;
using Module_Lib;
using Module_Lib.Define;
using UnityEngine;
using UnityEngine.UI;

public class GuideUI_SelectPet : GuideUIBase
{
	public CanvasGroup contentCG;

	public List<MapPetSlot> mapPetSlotList;

	public List<Text> apTextList;

	public List<Text> text_Name;

	private void OnEnable()
	{
		CmdEvent.Add(Command.Guide_Complete, CmdCall_Guide_Complete);
		// Exactly three pets are read from the guide data, so SelectPetList and each of the three
		// UI lists must hold at least three entries.
		for (int i = 0; i < 3; i++)
		{
			Pet pet = Whole.Whole_Guide.SelectPetList[i];
			mapPetSlotList[i].Init(pet, true);
			// The text is cleared and rebuilt with one line per aptitude. Each line gives the
			// value and then a label wrapped in the colour LocalData_Pet returns for that value.
			apTextList[i].text = string.Empty;
			apTextList[i].text += "生命资质 " + pet.Ap_HP + " <color=" + LocalData_Pet.Instance.GetPetAptitudeColorH(pet.Ap_HP) + ">" + LocalData_Pet.Instance.GetPetAptitudeDesc(pet.Ap_HP) + "</color>\n";
			apTextList[i].text += "速度资质 " + pet.Ap_Speed + " <color=" + LocalData_Pet.Instance.GetPetAptitudeColorH(pet.Ap_Speed) + ">" + LocalData_Pet.Instance.GetPetAptitudeDesc(pet.Ap_Speed) + "</color>\n";
			apTextList[i].text += "物攻资质 " + pet.Ap_Atk + " <color=" + LocalData_Pet.Instance.GetPetAptitudeColorH(pet.Ap_Atk) + ">" + LocalData_Pet.Instance.GetPetAptitudeDesc(pet.Ap_Atk) + "</color>\n";
			apTextList[i].text += "魔攻资质 " + pet.Ap_BAtk + " <color=" + LocalData_Pet.Instance.GetPetAptitudeColorH(pet.Ap_BAtk) + ">" + LocalData_Pet.Instance.GetPetAptitudeDesc(pet.Ap_BAtk) + "</color>\n";
			apTextList[i].text += "物防资质 " + pet.Ap_Def + " <color=" + LocalData_Pet.Instance.GetPetAptitudeColorH(pet.Ap_Def) + ">" + LocalData_Pet.Instance.GetPetAptitudeDesc(pet.Ap_Def) + "</color>\n";
			apTextList[i].text += "魔防资质 " + pet.Ap_BDef + " <color=" + LocalData_Pet.Instance.GetPetAptitudeColorH(pet.Ap_BDef) + ">" + LocalData_Pet.Instance.GetPetAptitudeDesc(pet.Ap_BDef) + "</color>\n";
			text_Name[i].text = LocalData_Pet.Instance.GetPetName(pet.Race, 1);
		}
	}

	private void OnDisable()
	{
		CmdEvent.Remove(Command.Guide_Complete, CmdCall_Guide_Complete);
	}

	public void OnSelectPetButton(int index)
	{
		AudioMgr.Instance.PlaySE(SE.Button);
		Cmd_Guide.Complete(GuideType.G010_SelectPet, index.ToString());
		// Turning off raycasts stops a second pick while the reply is pending.
		contentCG.blocksRaycasts = false;
		contentCG.DOFade(0f, 0.2f);
	}

	private void GotoNextGuide()
	{
		Hide();
		GuideMgr.Instance.Show(GuideType.G020_OnlineReward);
	}

	/// <summary>
	/// Only a Success return code moves on; any other code leaves the faded overlay in place with no
	/// way forward.
	/// </summary>
	private void CmdCall_Guide_Complete(OperationResponse operationResponse)
	{
		if (operationResponse.ReturnCode == (short)ReturnCode.Success)
		{
			// Invoke finds the method by its name string, so renaming GotoNextGuide stops the
			// delayed step without any compile error.
			Invoke("GotoNextGuide", 2.5f);
		}
	}
}
