/*
 * A waiting overlay shared by overlapping requests. Each Show adds one to a counter and each Hide
 * takes one away, and the overlay turns off only when the counter reaches zero. While it is on, it
 * stays invisible for one second, then fades in and spins its icon.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class Modal_Request : ModalPanelBase
{
	#region 字段

	/// <summary>
	/// In test mode the overlay is tinted red and made 80% visible straight away.
	/// </summary>
	public bool isTest;  

	private float time;

	private bool showTurnAround;

	public RectTransform turnAroundRect;

	#endregion

	#region 方法

	private int count;
	public void Show()
	{
		if (this.isTest)
		{
			this.GetComponent<Image> ().color = Color.red;
			this.cg.alpha = 0.8f;	
		}
		this.gameObject.SetActive (true);
		count++;
	}

	public void Hide()
	{
		count--;
		// Only the last matching Hide turns the overlay off; for example, two Shows need two
		// Hides.
		if (count == 0)
        {
			this.gameObject.SetActive (false);
		}
    }

    private void OnDisable()
    {
        // Tweens are finished and the timer reset, so the next Show waits its full second again.
        for (int i = 0; i < twList.Count; i++)
        {
            twList[i].Kill(true);
        }
        twList.Clear();
        this.cg.alpha = 0;
        time = 0;
        showTurnAround = false;
    }

    private void Update()
    {
        if (showTurnAround == false)
        {
            time += Time.deltaTime;
            if (time >= 1)
            {
                showTurnAround = true;
                twList.Add(cg.DOFade(1, 0.3f));
            }
        }
		else
        {
			// Turns the icon 1.5 degrees each frame, so its speed depends on frame rate.
			this.turnAroundRect.Rotate (-Vector3.forward*1.5f);
        }
    }

    private List<Tweener> twList = new List<Tweener>();

	#endregion
}
