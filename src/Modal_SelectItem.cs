/*
 * A grid for picking one item. Show sorts the list, creates one slot per item and sizes the
 * container. A click passes the item to the caller's callback and closes the panel. OnDisable
 * destroys the slots, so each Show builds a new grid.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Module_Lib;
using Module_Lib.Define;
using Random = UnityEngine.Random;
using System.Collections.Generic;
using System.Linq;
using Module_Lib.CmdKit;
using Module_Lib.Msg;
using Module_Lib.Proxy.Msg;

public class Modal_SelectItem : ModalPanelBase
{
	#region 嵌套

	public enum OrderType
	{
		None,
		ItemId_Order,
		ItemId_Descending,
		Lv_Order,
		Lv_Descending,
		Quality_Order,
		Quality_Descending,
		LvQuality_Order,
		LvQuality_Descending,
	}

	#endregion

	#region 字段

	public GameObject itemSlotPrefab;

	public RectTransform itemSlotContainer;

	private List<ItemSlot> itemSlotList = new List<ItemSlot>();

	private System.Action<ItemBase> selectSlotCall;

	#endregion

	#region 方法

	private void OnDisable()
	{
		// The callback is cleared and every slot destroyed, so nothing from this list is carried
		// into the next Show.
		this.selectSlotCall = null;
		for (int i = 0; i < this.itemSlotList.Count; i++)
		{
			Destroy (this.itemSlotList[i].gameObject);
		}
		this.itemSlotList.Clear ();
	}

	public void Show(List<ItemBase> itemBaseList,System.Action<ItemBase> selectSlotCall, OrderType orderType = OrderType.None)
	{
		this.Show ();

		this.selectSlotCall = selectSlotCall;

		if (orderType == OrderType.ItemId_Order)
		{
			itemBaseList = itemBaseList.OrderBy(x => x.ItemId).ToList();
		}
		else if (orderType == OrderType.ItemId_Descending)
		{
			itemBaseList = itemBaseList.OrderByDescending(x => x.ItemId).ToList();
		}
		else if (orderType == OrderType.Lv_Order)
		{
			itemBaseList = itemBaseList.OrderBy(x => x.Lv).ToList();
		}
		else if (orderType == OrderType.Lv_Descending)
		{
			itemBaseList = itemBaseList.OrderByDescending(x => x.Lv).ToList();
		}
		else if (orderType == OrderType.Quality_Order)
		{
			itemBaseList = itemBaseList.OrderBy(x => x.Quality).ToList();
		}
		else if (orderType == OrderType.Quality_Descending)
		{
			itemBaseList = itemBaseList.OrderByDescending(x => x.Quality).ToList();
		}
		else if (orderType == OrderType.LvQuality_Order)
		{
			// LINQ's OrderBy is stable, so the second sort, by level, is the main one, and quality
			// breaks ties.
			itemBaseList = itemBaseList.OrderBy(x => x.Quality).OrderBy(x => x.Lv).ToList();
		}
		else if (orderType == OrderType.LvQuality_Descending)
		{
			itemBaseList = itemBaseList.OrderByDescending (x => x.Quality).OrderByDescending (x => x.Lv).ToList();
		}

        for (int i = 0; i < itemBaseList.Count; i++)
		{
			ItemSlot slot = GameObject.Instantiate (this.itemSlotPrefab, this.itemSlotContainer).GetComponent<ItemSlot>();
			slot.Init (itemBaseList [i], this.SelectSlotCall);
			this.itemSlotList.Add (slot);
		}
		// Rows of 7 at 72 units each, plus 13. For example, 15 items make 3 rows, 229. An empty
		// list still counts as one row, because -1/7 is 0 in C#.
		this.itemSlotContainer.sizeDelta = new Vector2 (0,((itemBaseList.Count - 1) / 7 + 1) * 72 + 13);
	}

	/// <summary>
	/// Copies a List&lt;Item&gt; into a List&lt;ItemBase&gt; for the main Show; the order and
	/// sorting stay the same.
	/// </summary>
	public void Show(List<Item> itemList,System.Action<ItemBase> e, OrderType orderType = OrderType.None)
	{
		List<ItemBase> items = new List<ItemBase>();
		for (int i = 0; i < itemList.Count; i++)
        {
			items.Add (itemList [i]);
        }
        this.Show(items,e,orderType);
	}

	private void SelectSlotCall(ItemSlot slot)
	{
        AudioMgr.Instance.PlaySE(SE.Button2);
        
	   // The callback is optional; the panel closes either way.
	   if (this.selectSlotCall != null)
       {
           this.selectSlotCall.Invoke (slot.itemBase);
       }
       this.Hide ();
	}

	public void OnCloseButton()
	{
        AudioMgr.Instance.PlaySE (SE.Close);
		this.Hide ();
	}

	#endregion
}
