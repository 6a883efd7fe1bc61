/*
 * Reusable text-entry dialog. Show sets the title, the character limit, the content type and the
 * confirm callback, and clears the field. Confirm passes the typed text to that callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Module_Lib;
using Module_Lib.Define;
using Random = UnityEngine.Random;

public class Modal_Input : ModalPanelBase
{
	#region 字段
	
	public InputField input;

	public Text text_title;

	public GameObject btn_Random;

    private System.Action<string> e_confirm;

	#endregion

	#region 方法

    public void Show(string title, System.Action<string> e_confirm, int limitMaxCount = 0, InputField.ContentType contentType = InputField.ContentType.Standard, bool randomBtn = false)
    {
        this.Show();

		this.text_title.text = title;
		// In Unity's InputField a limit of 0 means no limit, so the default allows any length.
		this.input.characterLimit = limitMaxCount;
		this.input.contentType = contentType;
		this.input.text = string.Empty;
        this.e_confirm = e_confirm;

		// The random-name button appears only when the caller asks for it.
		this.btn_Random.SetActive (randomBtn);
    }

    public void OnConfirmButton()
    {
        AudioMgr.Instance.PlaySE (SE.Button);

        // The panel is hidden first, so the callback can open another panel.
        this.Hide ();
        e_confirm.Invoke (this.input.text);
    }

    public void OnCancelButton()
    {
        AudioMgr.Instance.PlaySE (SE.Button);
        this.Hide ();
    }

    public void OnRandomButton()
    {
        AudioMgr.Instance.PlaySE (SE.Button);

		//随机名字
		this.input.text =  LocalData_Player.Instance.GetNamingPrefix () + LocalData_Player.Instance.GetNamingSuffix ();
    }
	#endregion
}
