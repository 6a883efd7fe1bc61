/*
 * Modal that shows one given message; Hide only calls the base Hide.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Modal_Prompt : ModalPanelBase
{
	#region 控件绑定

	public Text text_info;

	#endregion

	#region 方法

	public void Show(string info)
	{
		this.Show ();
		this.text_info.text = info;
	}

	public override float Hide ()
	{
		return base.Hide ();
	}

	#endregion
}
