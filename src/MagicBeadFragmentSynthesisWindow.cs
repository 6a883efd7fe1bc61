/*
 * Lets the player choose how many times to combine the fragment item into one result. The count is
 * bounded by both the fragments held and the free slots in the equipment bag. The parsed
 * StaticPar_2 value acts as the fragment cost of one synthesis. GetMaxCount and the count text
 * both multiply or divide by it. Show seeds the input, the add, reduce and typing paths keep it
 * within 0..max, and the synthesis button sends the chosen count.
 */
using Module_Lib;
using Module_Lib.Define;
using UnityEngine;
using UnityEngine.UI;

public class MagicBeadFragmentSynthesisWindow : WindowBase
{
    public ItemSlot itemSlot;
    public Text text_name;
    public Text text_count;
    public InputField input_count;

    private ItemBase itemBase;

    public void Show(ItemBase itemBase)
    {
        base.Show();
        this.itemBase = itemBase;
        itemSlot.Init(itemBase);
        text_name.text = "<color=" + LocalData_Item.Instance.GetQualityColorH(itemBase.Quality) + ">" + itemBase.Name + "</color>";

        int maxCount = GetMaxCount();
        // The input starts at 1 when at least one synthesis is possible, and at 0 otherwise.
        input_count.text = maxCount >= 1 ? "1" : "0";

        UpdateUI_Count();
    }

    public void OnCloseButton()
    {
        AudioMgr.Instance.PlaySE(SE.Close);
        Hide();
    }

    public void OnSynthesisButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);
        int count = int.Parse(input_count.text);
        // A zero count is refused here, so the request never carries a count below 1.
        if (count <= 0)
        {
            Prompt.Instance.ShowMessage("合成的数量不能为0");
            return;
        }
        Cmd_Item.MagicBeadFragmentSynthesis(itemBase.Id, count);
        Hide();
    }

    public void OnAddButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);
        int count = int.Parse(input_count.text);
        // Adding is refused once the count already reaches the free equipment slots, with a hint
        // about the bag.
        if (count >= GameData_Knapsack.Instance.GetEquipKnapsackSurplusCount())
        {
            Prompt.Instance.ShowMessage("请检查<color=#0f0>装备背包</color>是否容纳得下合成的神器数量");
            return;
        }
        int maxCount = GetMaxCount();
        count++;
        if (count > maxCount)
        {
            count = maxCount;
        }
        input_count.text = count.ToString();
        UpdateUI_Count();
    }

    public void OnReduceButton()
    {
        AudioMgr.Instance.PlaySE(SE.Button2);
        int count = int.Parse(input_count.text);
        count--;
        if (count < 0)
        {
            count = 0;
        }
        input_count.text = count.ToString();
        UpdateUI_Count();
    }

    public void OnInputChange(string text)
    {
        // Empty or a lone minus sign reset to 0 before parsing, since the parse would throw on
        // them; a number too large for int is cut to the most below.
        if (text == string.Empty || text == "-" || double.Parse(text) < 0)
        {
            input_count.text = "0";
        }

        // Typed values above the maximum are lowered to it. For example, typing 9 with a max of 3
        // turns the field into 3.
        int maxCount = GetMaxCount();
        if (double.Parse(input_count.text) > maxCount)
        {
            input_count.text = maxCount.ToString();
        }
        UpdateUI_Count();
    }

    private void UpdateUI_Count()
    {
        // Shows held versus needed. For example, 25 held at a cost of 10 with an input of 2 shows
        // "25/20".
        text_count.text = itemBase.Count + "/" + int.Parse(itemBase.StaticPar_2) * int.Parse(input_count.text);
    }

    private int GetMaxCount()
    {
        // The limit is the lower of the fragment-based and bag-based limits. For example, 25
        // fragments at 10 each allow 2, and with 1 free slot that becomes 1.
        int maxCount = itemBase.Count / int.Parse(itemBase.StaticPar_2);
        short count = GameData_Knapsack.Instance.GetEquipKnapsackSurplusCount();
        if (maxCount > count)
        {
            maxCount = count;
        }
        return maxCount;
    }
}
