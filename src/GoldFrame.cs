/*
 * Shows an amount of money split into three currency texts, gold, silver and copper, from
 * Logic_Item.ConverGoldList. The split can be written directly or rolled from the values the texts
 * show now. With isShowAllIcon off, any currency with a zero part is hidden. SetColor tints all
 * three texts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Module_Lib;

public class GoldFrame : MonoBehaviour
{
    public Text text_jin;
    public Text text_yin;
    public Text text_tong;

    /// <summary>
    /// 是不是三个货币种类都要显示出来。
    /// </summary>
    public bool isShowAllIcon = true;

    /// <summary>
    /// 设置值。
    /// </summary>
    /// <param name="value">要设置的金额数</param>
    /// <param name="isRoll">是否动画效果。</param>
    /// <param name="time">滚动时间</param>
	public void SetValue(long value, bool isRoll = false, float time = 0.3f)
	{
        // This code reads entries 0, 1 and 2 as the values for text_jin, text_yin and text_tong.
        List<int> newList = Logic_Item.Instance.ConverGoldList(value);

        if (isShowAllIcon==false)
        {//如果只显示有钱的货币类型。如果金额为0，就隐藏那个类型。
            // The text's parent object, which holds the icon and the text, is what gets hidden.
            text_jin.transform.parent.gameObject.SetActive(newList[0] != 0);
            text_yin.transform.parent.gameObject.SetActive(newList[1] != 0);
            text_tong.transform.parent.gameObject.SetActive(newList[2] != 0);
        }

        if (isRoll)
        {//滚动
            // Rolling starts from what the texts show now, so they must already hold plain
            // integers or int.Parse throws; call SetValue without rolling first.
            int goldVal = int.Parse(text_jin.text);
            int silverVal = int.Parse(text_yin.text);
            int copperVal = int.Parse(text_tong.text);

            UIMgr.NumRoll(text_jin, goldVal, newList[0], time, string.Empty);
            UIMgr.NumRoll(text_yin, silverVal, newList[1], time, string.Empty);
            UIMgr.NumRoll(text_tong, copperVal, newList[2], time, string.Empty);
        }
        else
        {//不滚动。
            text_jin.text = newList[0].ToString();
            text_yin.text = newList[1].ToString();
            text_tong.text = newList[2].ToString();
        }
	}

    public void SetColor(Color color)
    {
        text_jin.color = color;
        text_yin.color = color;
        text_tong.color = color;
    }


}
