/*
 * Shows the global notice text and sizes its scroll container to fit the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Modal_Notice : ModalPanelBase
{
	#region 字段

	public Text text_content;

	public RectTransform container;

	#endregion

	#region 方法

	private void OnEnable()
	{
		this.UpdateUI ();
	}

	private void UpdateUI()
	{
		this.text_content.text = GameData_Whole.Instance.GetNotice ();
		// The delay means the height is read later, not in the same frame the text was set.
		this.Invoke ("SetContainerSize", 0.1f);
	}

	private void SetContainerSize()
	{
		// The container gets the text's height plus 20 of padding.
		this.container.sizeDelta = new Vector2(0,this.text_content.rectTransform.sizeDelta.y + 20);
	}

	public void OnCloseButton()
	{
        AudioMgr.Instance.PlaySE(SE.Close);
		this.Hide ();
	}

	#endregion
}
