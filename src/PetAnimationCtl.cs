/*
 * Loops an idle tween on this RectTransform, chosen by terrain. Ground pets squash vertically, and
 * air pets bob around a raised base. Each tween's OnComplete calls AnimationHandler again, so the
 * loop keeps itself running. twList holds the live tween so a terrain change can kill it before a
 * new loop starts.
 */
using DG.Tweening;
using Module_Lib.Define;
using System.Collections.Generic;
using UnityEngine;

public class PetAnimationCtl : MonoBehaviour
{
	private RectTransform rectTransform;
	private int action;
	private PetTerrain terrain;
	private Vector2 oldPos;
	private Vector2 pos;

	/// <summary>
	/// 補間清單
	/// </summary>
	private List<Tweener> twList = new List<Tweener>();

	/// <summary>
	/// 是否執行過Awake
	/// </summary>
	private bool isAwake = false;

	void Awake()
	{
		// The flag lets Init run Awake first when Unity has not yet done so, and keeps the base
		// position from being captured twice.
		if (!isAwake)
		{
			rectTransform = GetComponent<RectTransform>();
			oldPos = rectTransform.anchoredPosition;
			isAwake = true;
		}
	}

	public void Init(PetTerrain terrain)
	{
		if (!isAwake)
			Awake();

		// A repeat call with the same terrain leaves the running loop and the current position
		// untouched.
		if (this.terrain == terrain)
			return;

		ClearAllTweener();

		this.terrain = terrain;
		rectTransform.anchoredPosition = oldPos;
		pos = oldPos;

		if (terrain == PetTerrain.Air)
		{
			// Air pets rest 15 above the base, and the bob moves between pos.y + 12 and pos.y -
			// 12, that is, 27 and 3 above the base.
			pos.y += 15;
			rectTransform.anchoredPosition = pos;
		}

		AnimationHandler();
	}

	/// <summary>
	/// 清除補間
	/// </summary>
	private void ClearAllTweener()
	{
		// 清除補間
		for (int i = 0; i < twList.Count; i++)
			twList[i].Kill(false);
		twList.Clear();
	}

	/// <summary>
	/// 動畫處理
	/// </summary>
	private void AnimationHandler()
	{
		// 清除補間
		ClearAllTweener();

		if (terrain == PetTerrain.Ground)
		{
			// 地面

			twList.Add(rectTransform.DOScaleY(action == 0 ? 0.94f : 1, Random.Range(1.5f, 1.8f)).OnComplete(() => { action = action == 0 ? 1 : 0; AnimationHandler(); }));
		}
		else if (terrain == PetTerrain.Air)
		{
			// 空中

			if (action == 0)
			{
				// 下
				action = 1;
				// action is flipped before the tween starts, so the next completion goes the other
				// way.
				twList.Add(rectTransform.DOAnchorPosY(pos.y + 12, 2, false).OnComplete(() => { AnimationHandler(); }));
			}
			else
			{
				// 上
				action = 0;
				twList.Add(rectTransform.DOAnchorPosY(pos.y - 12, Random.Range(2, 2.3f), false).SetEase(Ease.Linear).OnComplete(() => { AnimationHandler(); }));
			}
		}
	}
}
