/*
 * Connecting spinner: Show resets the counters, then each frame rotates the spinner. Every 0.2
 * seconds the connecting text cycles through zero to three trailing dots.
 */
using UnityEngine;
using UnityEngine.UI;

public class Modal_Connect : ModalPanelBase
{
	private int index;

	private float timeCount;

	public Text text_info;

	public RectTransform turnAroundRect;

	public override float Show()
	{
		index = 0;
		timeCount = 0f;
		text_info.text = "正在连接服务器";
		return base.Show();
	}

	private void Update()
	{
		timeCount += Time.deltaTime;
		turnAroundRect.Rotate(-Vector3.forward * 1.5f);
		if (timeCount < 0.2f)
		{
			return;
		}
		timeCount = 0f;
		index++;
		// index wraps from 3 to 0, so the dot pattern repeats every 0.8 seconds.
		if (index >= 4)
		{
			index = 0;
		}
		if (index == 0)
		{
			text_info.text = "正在连接服务器";
		}
		else if (index == 1)
		{
			text_info.text = "正在连接服务器.";
		}
		else if (index == 2)
		{
			text_info.text = "正在连接服务器..";
		}
		else if (index == 3)
		{
			text_info.text = "正在连接服务器...";
		}
	}
}
