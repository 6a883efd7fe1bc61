/*
 * Closes the help panel with a sound.
 */
using UnityEngine;

public class Modal_Help : ModalPanelBase
{
	#region 方法

	public void OnCloseButton()
	{
        AudioMgr.Instance.PlaySE(SE.Close);
		this.Hide ();
	}

	#endregion
}
