/*
 * An item reward panel. Init stores item id and count pairs. Play builds one ItemSlot for each
 * pair from the LocalData_Item definition with the stored count, and sizes the panel to its rows.
 * It reveals the slots one every 0.1 seconds with a bounce and a sound, then fades and destroys
 * itself.
 */
using DG.Tweening;
using Module_Lib.Define;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Prompt_Item : PromptBase
{
	public CanvasGroup cg_frame;
	public GameObject itemSlotPrefab;
	public Transform itemSlotContainer;
	public RectTransform rect;

	private List<KeyValue> kvList;
	private List<ItemSlot> itemSlotList = new List<ItemSlot>();

	/// <summary>
	/// 初始化
	/// </summary>
	/// <param name="kvList"></param>
	public void Init(List<KeyValue> kvList)
	{
		this.kvList = kvList;

		gameObject.SetActive(false);
		cg_frame.alpha = 0;
	}

	public override IEnumerator Play()
	{
		RectTransform rect = GetComponent<RectTransform>();
		rect.DOAnchorPosY(rect.anchoredPosition.y + 120, 1.8f).SetEase(Ease.Linear);
		gameObject.SetActive(true);
		cg_frame.DOFade(1, 0.4f);

		for (int i = 0; i < kvList.Count; i++)
		{
			ItemSlot slot = Instantiate(itemSlotPrefab, itemSlotContainer).GetComponent<ItemSlot>();
			Item item = LocalData_Item.Instance.GetItem(kvList[i].key).Clone();
			item.Count = kvList[i].value;
			slot.Init(item);
			// Slots start transparent so each stays hidden until its turn in the reveal loop.
			slot.cg.alpha = 0;
			itemSlotList.Add(slot);
		}

		// Rows hold 8 slots at 74 high plus 20 padding: 9 items give (8 / 8 + 1) = 2 rows, so the
		// height is 168. An empty list still gives one row, 94, because -1 / 8 truncates to 0.
		rect.sizeDelta = new Vector2(720, ((kvList.Count - 1) / 8 + 1) * 74 + 20);

		for (int i = 0; i < itemSlotList.Count; i++)
		{
			// Reveal time grows with the count, so 9 items give 0.9 + 1.5 + 0.5 = 2.9 seconds in
			// all.
			yield return new WaitForSeconds(0.1f);
			itemSlotList[i].transform.localScale = Vector3.zero;
			itemSlotList[i].transform.DOScale(1, 0.5f).SetEase(Ease.OutBounce);
			itemSlotList[i].cg.DOFade(1, 0.8f);
			AudioMgr.Instance.PlaySE(SE.Item);
		}

		yield return new WaitForSeconds(1.5f);

		cg_frame.DOFade(0, 0.5f);
		yield return new WaitForSeconds(0.5f);
		Destroy(gameObject);
	}
}
