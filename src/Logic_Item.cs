/*
 * Scene-bound helper that builds full items from server data and formats numeric amounts for
 * display.
 */
using Module_Lib;
using Module_Lib.Define;
using System.Collections.Generic;
using UnityEngine;

public class Logic_Item : LogicBase
{
    private static Logic_Item _instance;

    public Logic_Item()
    {
    }

    public static Logic_Item Instance
    {
        get
        {
            if (_instance == null)
            {
                // Requires an object at Logic/Logic_Item carrying this component; GameObject.Find
                // returns null otherwise.
                _instance = GameObject.Find("Logic/Logic_Item").GetComponent<Logic_Item>();
            }
            return _instance;
        }
    }

    public Item CreateItem(Item dynamicData)
    {
        if (dynamicData == null)
        {
            return null;
        }
        // Clones the template that LocalData_Item holds for this ItemId, then FullData fills the
        // received data into the clone.
        Item item = LocalData_Item.Instance.GetItem(dynamicData.ItemId).Clone();
        item.FullData(dynamicData);
        return item;
    }

    /// <summary>
    /// Splits an amount into millions, thousands and units; for example 1234567890 gives 1234, 567
    /// and 890.
    /// </summary>
    public List<int> ConverGoldList(long n)
    {
        long millions = n / 1000000;
        n -= millions * 1000000;
        long thousands = n / 1000;
        long units = n - thousands * 1000;
        List<int> list = new List<int>();
        list.Add((int)millions);
        list.Add((int)thousands);
        list.Add((int)units);
        return list;
    }

    public string ConverGem(long n)
    {
        string text = n.ToString();
        // Puts a comma before every four digits counted from the right, because j also counts the
        // commas already inserted and so reaches a multiple of five after each group of four:
        // 123456789 becomes 1,2345,6789.
        for (int i = text.Length, j = 1; j <= i; j++)
        {
            if (j % 5 == 0)
            {
                text = text.Insert(i - j + 1, ",");
                i++;
            }
        }
        return text;
    }

    public long DeconvertGold(string text)
    {
        // Reverses the comma grouping by stripping commas; long.Parse throws on any other
        // non-digit text.
        return long.Parse(text.Replace(",", string.Empty));
    }

    public string ConverCount(int count)
    {
        if (count < 10000)
        {
            return count.ToString();
        }
        if (count < 10000000)
        {
            // Integer division truncates, so 12345 shows as 12K and 9999999 as 9999K.
            return count / 1000 + "K";
        }
        // From ten million up, millions are shown instead: 25000000 shows as 25M.
        return count / 1000000 + "M";
    }
}
