/*
 * Guide overlay whose end button reports the explore-battle-end step complete and fades the
 * overlay out.
 */
using DG.Tweening;
using Module_Lib.Define;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GuideUI_ExploreBattleEnd : GuideUIBase
{
	public void OnClick_End()
	{
		Cmd_Guide.Complete(GuideType.G080_ExploreBattleEnd, null);
		Hide();
	}
}
