/*
 * Shows a countdown to endTime as HH:MM:SS, measured against the server time. The text refreshes
 * every 0.2 s. At zero it shows 00:00:00, runs the callback once and, if endAutoHide is set, hides
 * itself. Show starts or restarts the countdown and Hide stops it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CountDownCtl : MonoBehaviour
{
    public Text text_ui;

    private float interval;

    private DateTime curTime;
    private DateTime endTime;
    private Action call;
    private bool isEnd;

    public bool endAutoHide = true;

	void Update ()
	{
	    interval += Time.deltaTime;
	    // The text is refreshed every 0.2 s instead of every frame.
	    if (interval >= 0.2f)
	    {
	        interval = 0;
            UpdateUI();
                
	    }
	}

    private void UpdateUI()
    {
        if (isEnd)
        {//倒计时结束不刷新UI.
            return;
        }

        curTime = TimeMgr.Instance.ServerTime;
        TimeSpan span = endTime - curTime;
        if (span.TotalSeconds > 0)
        {
            // Hours are total hours, so spans over a day are not wrapped: 93909 s shows as
            // 26:05:09.
            text_ui.text = ((int)span.TotalHours).ToString("00") + ":" + span.Minutes.ToString("00") + ":" + span.Seconds.ToString("00");
        }
        else
        {
            EndHandler();
        }
    }

    public void Show(DateTime endTime, Action call)
    {
        text_ui.gameObject.SetActive(true);
        isEnd = false;
        curTime = TimeMgr.Instance.ServerTime;
        this.call = call;
        this.endTime = endTime;
        // If endTime has already passed, the callback fires at once and no time is shown.
        if (curTime >= endTime)
        {
            EndHandler();
            return;
        }
        
        UpdateUI();
        
    }

    public void Hide()
    {
        text_ui.gameObject.SetActive(false);
        isEnd = true;
        call = null;
    }

    private void EndHandler()
    {
        // isEnd is set first so later Updates stop. The callback runs before Hide, because Hide
        // clears call.
        isEnd = true;
        text_ui.text = "00:00:00";
        if (call != null)
        {
            call();
        }
        if (endAutoHide)
        {
            Hide();
        }
    }

}
