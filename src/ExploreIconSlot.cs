/*
 * Draws one explore checkpoint: the monster icon and name, plus a mask showing its state against
 * the player's progress, with the next checkpoint pulsing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Module_Lib;
using Module_Lib.Define;

public class ExploreIconSlot : MonoBehaviour 
{
	private short checkPoint;
	public Image image_icon;
	public Text text_checkpoint;
	public GameObject lockMask;
	public GameObject passMask;
	public CanvasGroup twinkleMask;
	private bool isTwinkleMask;
	private float timeCount;

	void Update()
	{
		if(isTwinkleMask)
		{
			// The alpha follows |sin(2t)|, which repeats about every 1.57 s.
			timeCount += Time.deltaTime * 2;
			twinkleMask.alpha = Mathf.Abs(Mathf.Sin(timeCount));
		}
	}

	public void Init(short checkPoint)
	{
		this.checkPoint = checkPoint;
		Module_Lib.Define.Explore explore = LocalData_PVE.Instance.GetExplore(checkPoint);
		List<int> monsterList = Tools.ToObject<List<int>>(explore.MonsterArr);
		Pet monster = LocalData_Monster.Instance.GetMonster(monsterList[explore.IconIndex]);
		// The sprite path uses the PetEvaluate name for the value Phases*100 + Evaluate; for
		// example, Phases 2 and Evaluate 3 give 203.
		this.image_icon.sprite = Resources.Load<Sprite>("Pet/" + monster.Race + "/M48_" + (PetEvaluate)(monster.Phases * 100 + (int)monster.Evaluate));
		// Every checkpoint divisible by 7 is labelled as a boss.
		if(checkPoint % 7 == 0)
		{
			this.text_checkpoint.text = monster.Name + "(BOSS)";
		}
		else
		{
			this.text_checkpoint.text = monster.Name;
		}
		
		Module_Lib.Define.ExploreInfo exploreInfo = UIMgr.Instance.exploreWindow.ExploreInfo;

		// With progress 4, checkpoints 1–4 are passed, 5 twinkles without a lock, and 6 onward are
		// locked.
		this.lockMask.SetActive(checkPoint > exploreInfo.Checkpoint + 1);
		this.passMask.SetActive(checkPoint <= exploreInfo.Checkpoint);

		if(checkPoint == exploreInfo.Checkpoint + 1)
		{
			this.timeCount = 0;
			this.isTwinkleMask = true;
			this.twinkleMask.gameObject.SetActive(true);
		}
		else
		{
			this.isTwinkleMask = false;
			this.twinkleMask.gameObject.SetActive(false);
		}
	}

	public void OnButton()
	{
		AudioMgr.Instance.PlaySE(SE.Button2);
	}
}
