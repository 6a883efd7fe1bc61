/*
 * Makes a guide hand bob between its starting anchored position and a point 10 units lower and 10
 * units to one side. Every 0.2 seconds it starts a linear DOTween move toward whichever end it is
 * not heading to.
 */
using DG.Tweening;
using Module_Lib;
using UnityEngine;

public class GuideHandCtl : MonoBehaviour
{
	private RectTransform rectTransform;

	private Vector2 oldPos;

	private Vector2 bobPos;

	private float timeCount;

	private int action;

	private float timeInterval = 0.2f;

	private void Awake()
	{
		rectTransform = GetComponent<RectTransform>();
		oldPos = rectTransform.anchoredPosition;
		// A hand turned 180 degrees about Y points the other way, so its sideways offset goes left
		// instead of right.
		if (Tools.FloatEqual(rectTransform.rotation.eulerAngles.y, 180f))
		{
			bobPos = new Vector2(oldPos.x - 10f, oldPos.y - 10f);
		}
		else
		{
			bobPos = new Vector2(oldPos.x + 10f, oldPos.y - 10f);
		}
		// Starting the counter at the interval makes the first Update begin a move at once.
		timeCount = timeInterval;
	}

	private void Update()
	{
		timeCount += Time.deltaTime;
		if (timeCount < timeInterval)
		{
			return;
		}
		timeCount = 0f;
		if (action == 0)
		{
			action = 1;
			rectTransform.DOAnchorPos(bobPos, timeInterval, false).SetEase(Ease.Linear);
		}
		else
		{
			action = 0;
			rectTransform.DOAnchorPos(oldPos, timeInterval, false).SetEase(Ease.Linear);
		}
	}
}
