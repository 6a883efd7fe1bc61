/*
 * Guide overlay where levelling up reports the step and closing moves on to the pet level-up
 * guide.
 */
using Module_Lib.Define;
using UnityEngine;
using UnityEngine.UI;

public class GuideUI_PlayerUpLv : GuideUIBase
{
	public void OnClick_UpLv()
	{
		Cmd_Guide.Complete(GuideType.G050_PlayerUpLv, null);
	}

	public void OnClick_Close()
	{
		Hide();
		GuideMgr.Instance.Show(GuideType.G060_PetUpLv);
	}
}
