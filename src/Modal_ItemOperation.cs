/*
 * Chooses how many of an item to use, sell or buy. Show sets the title and the price display for
 * the operation, and starts the count at 1. The plus, minus and max buttons and typed input all
 * keep curCount between 1 and LimitMaxCount, and each change refreshes the price. Confirm passes
 * the final count to the caller's callback.
 */
using UnityEngine;
using UnityEngine.UI;
using Module_Lib;
using Module_Lib.Define;
using Module_Lib.Logger;

public class Modal_ItemOperation : ModalPanelBase
{
	#region 嵌套

	public enum OperateType
	{
		Use,  //使用
		Sell, //出售
		Buy,  //购买
	}

	#endregion

	#region 字段

	public ItemSlot itemSlot;

	public Text text_title;

	public InputField input_count;

	public GoldFrame goldFrame;

	public GameObject go_item_count;

    public GameObject gemFrame;

    public Text text_gem;

    public GameObject countOperate;

	/// <summary>
	/// The chosen amount. Every path keeps it at 1 or more and no higher than LimitMaxCount.
	/// </summary>
	private int curCount;

	private System.Action<int> confirmCall;

	/// <summary>
	/// Picks which branch of LimitMaxCount applies.
	/// </summary>
	private OperateType operateType;

	#endregion

	#region 方法

	private void OnDisable()
	{
		// Resets the gold display and hides both currency frames, so the next Show starts with
		// neither frame showing.
		this.goldFrame.SetValue (0,false,0.3f);
		this.goldFrame.gameObject.SetActive (false);
        this.gemFrame.SetActive(false);
		this.itemSlot.Clear ();
	}

	public void Show(ItemBase itemBase, OperateType type, System.Action<int> confirmCall)
	{
		this.Show ();
		
		this.confirmCall = confirmCall;
		this.operateType = type;

		this.itemSlot.Init (itemBase);
		this.curCount = 1;
		this.input_count.text = this.curCount.ToString ();

		// Use shows the count row and no price.
		if (type == OperateType.Use)
		{
			this.text_title.text = "使用道具";
			this.go_item_count.SetActive (true);
		}
		else if (type == OperateType.Sell)
		{
			this.text_title.text = "出售道具";

            // A gold price hides the count row and shows the gold frame. A gem price shows a
            // formatted gem amount instead.
            if (itemBase.SellType == CurrencyType.Gold)
            {
                this.goldFrame.gameObject.SetActive (true);
                this.go_item_count.SetActive (false);
                this.goldFrame.SetValue (this.curCount * itemBase.SellPrice,false,0.3f);
            }
            else if (itemBase.SellType == CurrencyType.Gem)
            {
                this.gemFrame.SetActive(true);
                this.text_gem.text = Logic_Item.Instance.ConverGem(this.curCount * itemBase.SellPrice);
            }
		}
		else if (type == OperateType.Buy)
		{
			this.text_title.text = "购买道具";

			if (itemBase.SellType == CurrencyType.Gold)
            {
                this.goldFrame.gameObject.SetActive (true);
                this.go_item_count.SetActive (false);
                this.goldFrame.SetValue (this.curCount * itemBase.SellPrice,false,0.3f);
            }
            else if (itemBase.SellType == CurrencyType.Gem)
            {
                this.gemFrame.SetActive(true);
                this.text_gem.text = Logic_Item.Instance.ConverGem(this.curCount * itemBase.SellPrice);
            }
		}

		// The count buttons appear only for MainType.Item, so eggs and equipment stay at a count
		// of 1.
		this.countOperate.SetActive(itemBase.Type == MainType.Item);
	}

	public void OnAddCountButton()
	{
        AudioMgr.Instance.PlaySE (SE.Button2);

		// Stops at the limit; for example, at 8 with a limit of 8, nothing changes.
		if (this.curCount < this.LimitMaxCount())
		{
			this.curCount++;
			this.input_count.text = this.curCount.ToString ();

			this.UpdatePriceValue ();
		}
	}

    public void OnAddMaxCountButton()
    {
        AudioMgr.Instance.PlaySE (SE.Button2);

		// Starts from the item's count (the amount owned, or the 9999 that a shop slot gives a buy)
		// and then clamps it, so a Buy limit lower than that still wins.
		this.curCount = this.itemSlot.itemBase.Count;
		int limitMaxCount = LimitMaxCount ();
		if (this.curCount > limitMaxCount)
		{
			this.curCount = limitMaxCount;
		}

		this.input_count.text = this.curCount.ToString ();

		this.UpdatePriceValue ();
    }

    public void OnReduceCountButton()
    {
        AudioMgr.Instance.PlaySE (SE.Button2);
        // Never goes below 1.
        if (this.curCount > 1)
		{
			this.curCount--;
			this.input_count.text = this.curCount.ToString ();

			this.UpdatePriceValue ();
		}
    }

    public void OnReduceMaxCountButton()
    {
        AudioMgr.Instance.PlaySE (SE.Button2);
        this.curCount = 1;
		this.input_count.text = this.curCount.ToString ();

		this.UpdatePriceValue ();
    }

	private void UpdatePriceValue()
	{
		ItemBase itemBase = this.itemSlot.itemBase;
		// Gold passes true to SetValue (Show passes false), so after Show the amount changes with
		// the 0.3 s setting. Gem rewrites the text at once. Any other currency shows no price.
		if (itemBase.SellType == CurrencyType.Gold)
		{
			this.goldFrame.SetValue (this.curCount * itemBase.SellPrice,true,0.3f);
		}
        else if (itemBase.SellType == CurrencyType.Gem)
        {   
            this.text_gem.text = Logic_Item.Instance.ConverGem(this.curCount * itemBase.SellPrice);
        }
    }

    public void OnConfirmButton()
    {
        AudioMgr.Instance.PlaySE (SE.Button2);

        if (this.confirmCall != null)
        {
	        this.confirmCall.Invoke (this.curCount);
        }

        this.Hide ();
    }

    public void OnCancelButton()
    {
        AudioMgr.Instance.PlaySE (SE.Close);
        this.Hide ();
    }

	public void OnInputChange(string info)
	{
		// Empty input, a lone minus sign or a value below 1 is reset to 1. A number too large for
		// int is read as the largest int, so the limit below applies.
		if (info == string.Empty || info == "-" || double.Parse(info) < 1)
		{
			this.input_count.text = "1";
		}

		this.curCount = (int)System.Math.Min(double.Parse(this.input_count.text), int.MaxValue);

		// For example, a limit of 5 and typed input of 8 set curCount to 5 and change the field to
		// "5".
		int limitMaxCount = LimitMaxCount ();
		if (this.curCount > limitMaxCount)
		{
			this.curCount = limitMaxCount;
			this.input_count.text = this.curCount.ToString ();
		}

        UpdatePriceValue ();
	}

	/// <summary>
	/// The highest allowed count for the current operation and item. Any case not matched below,
	/// such as Use on equipment or Buy of a non-Item, falls through to 1.
	/// </summary>
	private int LimitMaxCount()
	{
		ItemBase itemBase = this.itemSlot.itemBase;
		switch (this.operateType)
		{
		case OperateType.Use:
				switch (itemBase.Type)
				{
				case MainType.Item:
						// Backpack-expansion items whose StaticPar_2 is "0" can be used only once;
						// other items can be used up to the amount owned.
						switch ((ItemType)itemBase.SubType)
						{
						case ItemType.KnapsackAdd:
						case ItemType.EggKnapsackAdd:
							//设置了参数化且等于0的这种扩充格子的道具，只能使用1次
							if (itemBase.StaticPar_2 == "0")
							{
								return 1;
							}
							break;
						}
						return itemBase.Count;

				case MainType.Equip:

						break;

				case MainType.Egg:
						return 1;//精灵蛋只能使用1次
				}

			break;

		case OperateType.Sell:

				return itemBase.Count;

		// Buying is limited by what the player can afford. For example, 2500 gold at a price of
		// 300 gives 8. The limit is capped at 9999 and never below 1, so a player who cannot
		// afford one still sees 1.
		case OperateType.Buy:
				Player player = GameData_Player.Instance.Player;
				if (this.itemSlot.itemBase.Type == MainType.Item)
				{
					if (this.itemSlot.itemBase.SellType == CurrencyType.Gold)
					{
						int noSelfLimitMaxCount = (int)(player.Gold / this.itemSlot.itemBase.SellPrice);
						if (noSelfLimitMaxCount > 9999)
						{
							noSelfLimitMaxCount = 9999;
						}
						return noSelfLimitMaxCount < 1 ? 1 : noSelfLimitMaxCount;
					}
					else if (this.itemSlot.itemBase.SellType == CurrencyType.Gem)
					{
						int noSelfLimitMaxCount = (int)(player.Gem / this.itemSlot.itemBase.SellPrice);
						if (noSelfLimitMaxCount > 9999)
						{
							noSelfLimitMaxCount = 9999;
						}
						return noSelfLimitMaxCount < 1 ? 1 : noSelfLimitMaxCount;
					}
				}
				return 1;
		}
		return 1;
	}

	#endregion

}
