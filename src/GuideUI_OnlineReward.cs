/*
 * Guide overlay for the online reward: claiming reports the step, fades the overlay out and opens
 * the use-item guide.
 */
using DG.Tweening;
using Module_Lib.Define;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GuideUI_OnlineReward : GuideUIBase
{
	public void OnClick_ClaimReward()
	{
		Cmd_Guide.Complete(GuideType.G020_OnlineReward, null);
		Hide();
		GuideMgr.Instance.Show(GuideType.G030_UseItem);
	}
}
