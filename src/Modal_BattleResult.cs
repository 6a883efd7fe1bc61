/*
 * Battle result popup. Show fades the panel in and runs the win animation when the player's camp
 * won, otherwise the fail animation. Each coroutine resets its frame's pieces and tweens them in
 * step by step, then enables interaction and the confirm button. The win path rolls up experience
 * and gold and spawns one item slot per reward entry. OnDisable destroys those slots and resets
 * the counters, so the next result starts from zero.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Module_Lib;
using UnityEngine;
using Module_Lib.Define;
using UnityEngine.UI;

public class Modal_BattleResult : ModalPanelBase
{
	public GameObject rect_winFrame;

	public GameObject rect_failFrame;

	/// <summary>
	/// Kept from Show so the win coroutine can read the exp, gold and item rewards.
	/// </summary>
	private Define.BattleResult result;

	private List<ItemSlot> itemSlotList = new List<ItemSlot>();

	public GameObject itemSlotPrefab;

	public RectTransform win_logo;

	public Image win_logoText;

	public CanvasGroup win_cg;

	public CanvasGroup win_cg_reward;

	public GameObject win_button_confirm;

	public Transform itemSlotContainer;

	public Text text_exp;

	public GoldFrame goldFrame;

	public Transform ef_light;

	public Image fail_logo;

	public Image fail_logoText;

	public Text fail_info;

	public CanvasGroup fail_cg;

	public GameObject fail_button_confirm;

	/// <summary>
	/// Runs whenever the panel deactivates, including at the end of this class's Hide fade.
	/// </summary>
	private void OnDisable()
	{
		text_exp.text = "0";
		goldFrame.SetValue(0L, false, 0.3f);
		for (int i = 0; i < itemSlotList.Count; i++)
		{
			Object.Destroy(itemSlotList[i].gameObject);
		}
		itemSlotList.Clear();
		rect_winFrame.SetActive(false);
		rect_failFrame.SetActive(false);
	}

	public void Show(Define.BattleResult result)
	{
		Show();
		this.result = result;
		if (result.winner == Define.Camp.Player)
		{
			StartCoroutine(PlayWinFrame());
		}
		else
		{
			StartCoroutine(PlayFailFrame());
		}
	}

	/// <summary>
	/// This private Hide hides the base one inside this class. It fades from full alpha over 0.2
	/// seconds and deactivates at the end, which triggers OnDisable's reset.
	/// </summary>
	private void Hide()
	{
		cg.interactable = false;
		cg.alpha = 1f;
		cg.DOFade(0f, 0.2f).OnComplete(delegate
		{
			cg.interactable = true;
			gameObject.SetActive(false);
		});
	}

	private void Update()
	{
		// Spins the light effect one degree about Z per frame, so its speed follows the frame
		// rate.
		ef_light.Rotate(Vector3.forward);
	}

	private IEnumerator PlayWinFrame()
	{
		rect_winFrame.SetActive(true);
		Color color = win_logoText.color;
		color.a = 0f;
		win_logoText.color = color;
		// The text starts invisible at five times its size and shrinks to normal from 0.2 seconds
		// in, while the logo bounces up from zero scale.
		win_logoText.transform.localScale = Vector3.one * 5f;
		win_logo.localScale = Vector3.zero;
		win_cg.alpha = 0f;
		win_cg_reward.alpha = 0f;
		win_button_confirm.SetActive(false);
		win_cg.DOFade(1f, 1f);
		win_logo.DOScale(1f, 1f).SetEase(Ease.OutBounce);
		yield return new WaitForSeconds(0.2f);
		win_logoText.transform.DOScale(1f, 0.5f).SetEase(Ease.InQuad);
		win_logoText.DOFade(1f, 1f);
		yield return new WaitForSeconds(0.8f);
		win_cg_reward.DOFade(1f, 2f);
		UIMgr.NumRoll(text_exp, 0L, result.win_exp, 1.5f, string.Empty);
		goldFrame.SetValue(result.win_gold, true, 1.5f);
		// A null or empty reward string skips the slots. Otherwise KeyValue.ToList gives item id
		// and count pairs, one slot per pair.
		if (result.win_item != null && result.win_item != string.Empty)
		{
			List<KeyValue> kvList = KeyValue.ToList(result.win_item);
			for (int i = 0; i < kvList.Count; i++)
			{
				// The wait comes before each slot, so three items finish 0.3 seconds after the
				// reward fade starts.
				yield return new WaitForSeconds(0.1f);
				Item data = new Item
				{
					ItemId = kvList[i].key,
					Count = kvList[i].value
				};
				Item item = Logic_Item.Instance.CreateItem(data);
				ItemSlot itemSlot = Object.Instantiate(itemSlotPrefab, itemSlotContainer).GetComponent<ItemSlot>();
				itemSlot.Init(item, SelectItemSlotCall);
				itemSlotList.Add(itemSlot);
				AudioMgr.Instance.PlaySE(SE.Button2);
			}
		}
		cg.interactable = true;
		win_button_confirm.SetActive(true);
	}

	private IEnumerator PlayFailFrame()
	{
		rect_failFrame.SetActive(true);
		Color logo_color = new Color(1f, 1f, 1f, 0f);
		fail_logo.color = logo_color;
		fail_logo.transform.localScale = Vector3.one * 3f;
		fail_logoText.color = logo_color;
		// The info text set in the scene is saved and later typed back in with DOText over one
		// second.
		string info = fail_info.text;
		fail_info.text = string.Empty;
		fail_button_confirm.SetActive(false);
		Vector2 logoText_Pos = fail_logoText.rectTransform.anchoredPosition;
		float logoText_Y = logoText_Pos.y;
		// The fail text starts at y 350 and bounces down to its saved y.
		logoText_Pos.y = 350f;
		fail_logoText.rectTransform.anchoredPosition = logoText_Pos;
		AudioMgr.Instance.PlayME(ME.Fail);
		fail_cg.DOFade(1f, 2f);
		fail_logo.DOFade(1f, 1.2f);
		fail_logo.transform.DOScale(Vector3.one, 1f).SetEase(Ease.OutBounce);
		yield return new WaitForSeconds(0.5f);
		fail_logoText.rectTransform.DOAnchorPosY(logoText_Y, 1f).SetEase(Ease.OutBounce);
		fail_logoText.DOFade(1f, 1f);
		yield return new WaitForSeconds(0.5f);
		yield return new WaitForSeconds(0.1f);
		fail_info.DOText(info, 1f, true, ScrambleMode.None, null);
		yield return new WaitForSeconds(0.5f);
		cg.interactable = true;
		fail_button_confirm.SetActive(true);
	}

	private void SelectItemSlotCall(ItemSlot slot)
	{
		UIMgr.Instance.modal_ItemTips.Show(slot.itemBase, Modal_ItemTips.TipsOperate.None);
	}

	public void OnConfirmButton()
	{
		AudioMgr.Instance.PlaySE(SE.Button);
		Hide();
		// Confirming also hides the battle panel and lets the explore window trigger its guide.
		UIMgr.Instance.battlePanel.Hide();
		UIMgr.Instance.exploreWindow.TriggerGuide();
	}
}
