/*
 * Guide overlay for using an item that relays each guided click to the knapsack and item modals.
 * In order, it opens the knapsack, selects its first slot, uses the item, takes the maximum count
 * and confirms. The use, max-count and confirm relays act only when their target modal is active.
 */
using DG.Tweening;
using Module_Lib.Define;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GuideUI_UseItem : GuideUIBase
{
	public void OnClick_Icon()
	{
		AudioMgr.Instance.PlaySE(SE.Button);
		UIMgr.Instance.knapsackWindow.Show();
	}

	public void OnClick_ItemSlot()
	{
		ItemSlot itemSlot = UIMgr.Instance.knapsackWindow.GetItemSlot(0);
		if (itemSlot != null)
		{
			itemSlot.OnSelect();
		}
	}

	public void OnClick_Use()
	{
		if (!UIMgr.Instance.modal_ItemTips.gameObject.activeSelf)
		{
			return;
		}
		// When the tips modal shows no use button, the click just hides it.
		if (UIMgr.Instance.modal_ItemTips.button_use.activeSelf)
		{
			UIMgr.Instance.modal_ItemTips.OnUseButton();
		}
		else
		{
			UIMgr.Instance.modal_ItemTips.Hide();
		}
	}

	public void OnClick_MaxCount()
	{
		if (UIMgr.Instance.modal_ItemOperation.gameObject.activeSelf)
		{
			UIMgr.Instance.modal_ItemOperation.OnAddMaxCountButton();
		}
	}

	public void OnClick_ConfirmUse()
	{
		if (UIMgr.Instance.modal_ItemOperation.gameObject.activeSelf)
		{
			UIMgr.Instance.modal_ItemOperation.OnConfirmButton();
		}
		// Completion is reported whether or not the operation modal was open.
		Cmd_Guide.Complete(GuideType.G030_UseItem, null);
	}

	public void OnClick_Close()
	{
		Hide();
		// Closing moves on to the market-buy guide.
		GuideMgr.Instance.Show(GuideType.G040_MarketBuy);
	}
}
